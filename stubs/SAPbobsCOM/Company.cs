// Stand-in for the SAP Business One DI API (SAPbobsCOM): the company connection. Each company database is one
// SQLite file "<CompanyDB>.sqlite" in the folder named by the environment variable SBO_DATA_DIR (default:
// "companies" under the current directory). The company name comes from CompanyDB, else SBO_COMPANY, else
// "SBODEMOSK". A company that does not exist yet is created from Schema/company.sql shipped next to this dll.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using Mono.Data.Sqlite;

namespace SAPbobsCOM
{
	/// <summary>The company (DI API connection) on its SQLite file.</summary>
	public partial class Company
	{
		internal SqliteConnection Db;
		private int lastErrCode;
		private string lastErrMsg = "";
		private string newObjectCode = "";
		private HashSet<string> textColumns;

		/// <summary>
		/// Server and DbServerType are stored, but Connect ignores them and opens the SQLite file,
		/// while the real DI API uses them to reach the database server.
		/// </summary>
		public string Server { get; set; } = "localhost";
		public string CompanyDB { get; set; } = "";
		public string UserName { get; set; } = "manager";
		public BoDataServerTypes DbServerType { get; set; } = BoDataServerTypes.dst_MSSQL2008;
		public bool Connected { get { return Db != null; } }
		public bool InTransaction { get; private set; }
		public string CompanyName { get { return Db == null ? "" : Convert.ToString(Scalar("SELECT CompnyName FROM OADM")); } }
		public int Version { get { return Db == null ? 0 : Convert.ToInt32(Scalar("SELECT Version FROM CINF")); } }
		public int UserSignature { get { return Db == null ? 0 : Convert.ToInt32(Scalar("SELECT USERID FROM OUSR WHERE USER_CODE=@p0", UserName) ?? 0); } }
		public UserTables UserTables { get { return new UserTables(this); } }

		/// <summary>Opens the company file, creating it from the stand-in's schema and demo data when missing.</summary>
		public int Connect()
		{
			// No user or password is checked here, while the real DI API logs on as UserName and
			// rejects a wrong password.
			Clear();
			if (Db != null) return 0;
			string dir = Environment.GetEnvironmentVariable("SBO_DATA_DIR");
			if (string.IsNullOrEmpty(dir)) dir = "companies";
			if (string.IsNullOrEmpty(CompanyDB)) CompanyDB = Environment.GetEnvironmentVariable("SBO_COMPANY");
			if (string.IsNullOrEmpty(CompanyDB)) CompanyDB = "SBODEMOSK";
			string file = Path.Combine(Path.GetFullPath(dir), CompanyDB + ".sqlite");
			bool create = !File.Exists(file);
			try
			{
				string script = create ? File.ReadAllText(SchemaFile()) : null;
				Directory.CreateDirectory(Path.GetDirectoryName(file));
				SboSql.Register();
				Db = new SqliteConnection("Data Source=" + file + ";Version=3;Default Timeout=10");
				Db.Open();
				Exec("PRAGMA busy_timeout=10000");
				if (create) Exec("BEGIN;" + script + ";COMMIT;");
				return 0;
			}
			catch (Exception ex)
			{
				if (Db != null) { Db.Dispose(); Db = null; }
				if (create && File.Exists(file)) File.Delete(file);
				return Fail(-1, "Connection to the company database '" + CompanyDB + "' failed: " + ex.Message);
			}
		}

		private static string SchemaFile()
		{
			string rel = Path.Combine("SAPbobsCOM", Path.Combine("Schema", "company.sql"));
			foreach (string dir in new[] { Path.GetDirectoryName(typeof(Company).Assembly.Location), AppDomain.CurrentDomain.BaseDirectory })
				if (!string.IsNullOrEmpty(dir) && File.Exists(Path.Combine(dir, rel))) return Path.Combine(dir, rel);
			throw new FileNotFoundException("The DI stand-in's company schema is missing", rel);
		}

		public void Disconnect()
		{
			if (Db == null) return;
			if (InTransaction) EndTransaction(BoWfTransOpt.wf_RollBack);
			Db.Dispose();
			Db = null;
		}

		public void StartTransaction()
		{
			if (InTransaction) throw Error(-8006, "The transaction is already started");
			Exec("BEGIN");
			InTransaction = true;
		}

		public void EndTransaction(BoWfTransOpt endType)
		{
			if (!InTransaction) throw Error(-8007, "No transaction is active");
			InTransaction = false;
			Exec(endType == BoWfTransOpt.wf_Commit ? "COMMIT" : "ROLLBACK");
		}

		public void GetLastError(out int errCode, out string errMsg) { errCode = lastErrCode; errMsg = lastErrMsg; }
		public string GetLastErrorDescription() { return lastErrMsg; }
		public void GetNewObjectCode(out string objectCode) { objectCode = newObjectCode; }

		public object GetBusinessObject(BoObjectTypes objectType)
		{
			Clear();
			switch (objectType)
			{
				case BoObjectTypes.BoRecordset: return new Recordset(this);
				case BoObjectTypes.oUserTables: return new UserTablesMD(this);
				case BoObjectTypes.oUserFields: return new UserFieldsMD(this);
				case BoObjectTypes.oUserObjectsMD: return new UserObjectsMD(this);
				case BoObjectTypes.oItems: return new Items(this);
				case BoObjectTypes.oCurrencies: return new Currencies(this);
				case BoObjectTypes.oInventoryGenExit: return new Documents(this);
			}
			// Object types not listed throw a COMException here, while the real DI API returns
			// objects for far more types.
			throw Error(-1, "Object type " + objectType + " is not provided by the DI stand-in");
		}

		public CompanyService GetCompanyService() { return new CompanyService(this); }

		// ---- internal helpers shared by the stand-in's objects ----
		internal void Clear() { lastErrCode = 0; lastErrMsg = ""; }
		internal int Fail(int code, string msg) { lastErrCode = code; lastErrMsg = msg; return code; }
		internal COMException Error(int code, string msg) { Fail(code, msg); return new COMException(msg, code); }
		internal void SetNewObject(string code) { newObjectCode = code; }

		/// <summary>A command on the company connection; args bind to @p0, @p1... (dates as yyyyMMdd text).</summary>
		internal SqliteCommand Cmd(string sql, params object[] args)
		{
			if (Db == null) throw Error(-1, "You are not connected to a company");
			SqliteCommand cmd = Db.CreateCommand();
			cmd.CommandText = sql;
			for (int i = 0; i < args.Length; i++) cmd.Parameters.Add(new SqliteParameter("@p" + i, DbValue(args[i])));
			return cmd;
		}

		internal static object DbValue(object v)
		{
			if (v == null) return DBNull.Value;
			if (v is DateTime) return (DateTime)v <= Field.NoDate ? (object)DBNull.Value : ((DateTime)v).ToString("yyyyMMdd", CultureInfo.InvariantCulture);
			if (v is Enum) return Convert.ToInt32(v);
			return v;
		}

		internal int Exec(string sql, params object[] args) { using (SqliteCommand c = Cmd(sql, args)) return c.ExecuteNonQuery(); }
		internal object Scalar(string sql, params object[] args)
		{
			using (SqliteCommand c = Cmd(sql, args)) { object v = c.ExecuteScalar(); return v is DBNull ? null : v; }
		}
		internal bool Exists(string sql, params object[] args) { return Scalar(sql, args) != null; }

		/// <summary>All rows of a query as name/value maps (names case-insensitive, NULL as null).</summary>
		internal List<Dictionary<string, object>> Rows(string sql, params object[] args)
		{
			var list = new List<Dictionary<string, object>>();
			using (SqliteCommand c = Cmd(sql, args))
			using (SqliteDataReader r = c.ExecuteReader())
				while (r.Read())
				{
					var row = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
					for (int i = 0; i < r.FieldCount; i++) row[r.GetName(i)] = r.IsDBNull(i) ? null : r.GetValue(i);
					list.Add(row);
				}
			return list;
		}

		/// <summary>Inserts one row, the values bound as parameters.</summary>
		internal void Insert(string table, List<string> cols, List<object> vals)
		{
			var ps = new string[cols.Count];
			for (int i = 0; i < ps.Length; i++) ps[i] = "@p" + i;
			Exec("INSERT INTO \"" + table + "\" (\"" + string.Join("\",\"", cols) + "\") VALUES (" + string.Join(",", ps) + ")", vals.ToArray());
		}

		/// <summary>Column names whose type is text in the company's tables (for T-SQL '+' on text).</summary>
		internal HashSet<string> TextColumns
		{
			get
			{
				if (textColumns != null) return textColumns;
				var text = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
				var other = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
				var tables = new List<string>();
				using (SqliteCommand c = Cmd("SELECT name FROM sqlite_master WHERE type='table'"))
				using (SqliteDataReader r = c.ExecuteReader()) while (r.Read()) tables.Add(r.GetString(0));
				foreach (string t in tables)
					using (SqliteCommand c = Cmd("PRAGMA table_info(\"" + t + "\")"))
					using (SqliteDataReader r = c.ExecuteReader())
						while (r.Read())
						{
							string type = Convert.ToString(r["type"]).ToUpperInvariant();
							bool isText = (type.Contains("CHAR") || type.Contains("TEXT")) && type != Field.DateType;
							(isText ? text : other).Add(Convert.ToString(r["name"]));
						}
				text.ExceptWith(other);
				return textColumns = text;
			}
		}
		internal void SchemaChanged() { textColumns = null; }

		/// <summary>Next key of a table's integer column.</summary>
		internal int NextKey(string table, string column)
		{
			return Convert.ToInt32(Scalar("SELECT IFNULL(MAX(" + column + "),0)+1 FROM " + table));
		}

		/// <summary>Runs work inside a savepoint: committed when it returns 0, rolled back otherwise.</summary>
		internal int Atomic(Func<int> work)
		{
			Clear();
			Exec("SAVEPOINT di");
			int rc;
			try { rc = work(); }
			catch (SqliteException ex) { rc = Fail(-1, SboSql.Message(ex)); }
			catch (Exception) { Exec("ROLLBACK TO di"); Exec("RELEASE di"); throw; }
			if (rc != 0) Exec("ROLLBACK TO di");
			Exec("RELEASE di");
			return rc;
		}
	}

	/// <summary>The company service: only the administration data.</summary>
	public partial class CompanyService
	{
		private readonly Company company;
		internal CompanyService(Company company) { this.company = company; }
		public AdminInfo GetAdminInfo() { return new AdminInfo(company); }
	}

	/// <summary>The company's administration data, read from OADM.</summary>
	public partial class AdminInfo
	{
		internal AdminInfo(Company company)
		{
			List<Dictionary<string, object>> rows = company.Rows("SELECT * FROM OADM");
			if (rows.Count == 0) throw company.Error(-2028, "No matching records found (OADM)");
			Func<string, string> s = n => Convert.ToString(rows[0][n]);
			Func<string, int> i = n => Convert.ToInt32(rows[0][n]);
			CompanyName = s("CompnyName"); Address = s("CompnyAddr"); Country = s("Country");
			PrintingHeader = s("PrintHeadr"); PhoneNumber1 = s("Phone1"); FederalTaxID = s("TaxIdNum"); LocalCurrency = s("MainCurncy");
			DirectIndirectRate = s("DirectRate") == "Y" ? BoYesNoEnum.tYES : BoYesNoEnum.tNO;
			TotalsAccuracy = i("SumDec"); PriceAccuracy = i("PriceDec"); AccuracyofQuantities = i("QtyDec"); RateAccuracy = i("RateDec");
		}
		/// <summary>
		/// These are read-only here, while the real AdminInfo's properties can be set and saved
		/// through the company service.
		/// </summary>
		public string CompanyName { get; private set; }
		public string Address { get; private set; }
		public string Country { get; private set; }
		public string PrintingHeader { get; private set; }
		public string PhoneNumber1 { get; private set; }
		public string FederalTaxID { get; private set; }
		public string LocalCurrency { get; private set; }
		public BoYesNoEnum DirectIndirectRate { get; private set; }
		public int TotalsAccuracy { get; private set; }
		public int PriceAccuracy { get; private set; }
		public int AccuracyofQuantities { get; private set; }
		public int RateAccuracy { get; private set; }
	}
}
