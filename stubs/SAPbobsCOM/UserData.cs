// Stand-in for the SAP Business One DI API (SAPbobsCOM): the user-defined meta data and records.
// UserTablesMD keeps OUTB and creates the table "@NAME"; UserFieldsMD keeps CUFD (and UFD1 for valid values)
// and adds the column "U_<Name>" to the table; UserTables/UserTable read and write user-table records,
// the values bound as SQL parameters.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace SAPbobsCOM
{
	/// <summary>A user table's definition (OUTB).</summary>
	public partial class UserTablesMD
	{
		private readonly Company co;
		internal UserTablesMD(Company company) { co = company; }

		public string TableName { get; set; } = "";
		public string TableDescription { get; set; } = "";
		public BoUTBTableType TableType { get; set; } = BoUTBTableType.bott_NoObject;

		public int Add()
		{
			return co.Atomic(() =>
			{
				string name = (TableName ?? "").TrimStart('@');
				if (name == "" || name.Length > 19) return co.Fail(-5002, "Invalid table name '" + name + "'");
				if (co.Exists("SELECT 1 FROM sqlite_master WHERE name=@p0", "@" + name) || co.Exists("SELECT 1 FROM OUTB WHERE TableName=@p0", name))
					return co.Fail(-2035, "This entry already exists in the following tables: '@" + name + "' (OUTB)");
				co.Exec("CREATE TABLE \"@" + name + "\" (Code NVARCHAR(50) COLLATE NOCASE NOT NULL PRIMARY KEY, Name NVARCHAR(100) COLLATE NOCASE)");
				co.Exec("INSERT INTO OUTB (TableName, Descr, ObjectType) VALUES (@p0, @p1, @p2)", name, TableDescription ?? "", TableType);
				co.SchemaChanged();
				co.SetNewObject(name);
				return 0;
			});
		}
	}

	/// <summary>A user field's definition (CUFD, valid values in UFD1).</summary>
	public partial class UserFieldsMD
	{
		private readonly Company co;
		internal UserFieldsMD(Company company) { co = company; ValidValues = new ValidValuesMD(); }

		public string TableName { get; set; } = "";
		public string Name { get; set; } = "";
		public string Description { get; set; } = "";
		public BoFieldTypes Type { get; set; } = BoFieldTypes.db_Alpha;
		public BoFldSubTypes SubType { get; set; } = BoFldSubTypes.st_None;
		public int EditSize { get; set; } = 10;
		public string DefaultValue { get; set; } = "";
		public BoYesNoEnum Mandatory { get; set; } = BoYesNoEnum.tNO;
		public string LinkedTable { get; set; } = "";
		public int FieldID { get; private set; } = -1;
		public ValidValuesMD ValidValues { get; private set; }

		/// <summary>The CUFD TableID of a table name: "@X" for user tables (with or without the '@').</summary>
		private string TableId()
		{
			string n = TableName ?? "";
			if (!n.StartsWith("@") && co.Exists("SELECT 1 FROM OUTB WHERE TableName=@p0", n)) n = "@" + n;
			return co.Exists("SELECT 1 FROM sqlite_master WHERE type='table' AND name=@p0", n) ? n : null;
		}

		public bool GetByKey(string TableName, int FieldID)
		{
			co.Clear();
			this.TableName = TableName;
			List<Dictionary<string, object>> r = co.Rows("SELECT * FROM CUFD WHERE TableID=@p0 AND FieldID=@p1", TableId() ?? TableName, FieldID);
			if (r.Count == 0) { co.Fail(-2028, "No matching records found (CUFD)"); return false; }
			Func<string, string> s = n => Convert.ToString(r[0][n]);
			this.FieldID = FieldID; Name = s("AliasID"); Description = s("Descr"); Type = TypeOf(s("TypeID"));
			string sub = s("EditType").Trim();
			SubType = sub == "" ? BoFldSubTypes.st_None : (BoFldSubTypes)sub[0];
			EditSize = Convert.ToInt32(r[0]["EditSize"]); DefaultValue = s("Dflt"); LinkedTable = s("RTable");
			Mandatory = s("NotNull") == "Y" ? BoYesNoEnum.tYES : BoYesNoEnum.tNO;
			ValidValues = new ValidValuesMD();
			foreach (Dictionary<string, object> v in co.Rows("SELECT FldValue, Descr FROM UFD1 WHERE TableID=@p0 AND FieldID=@p1 ORDER BY IndexID", r[0]["TableID"], FieldID))
			{
				if (ValidValues.Value != "") ValidValues.Add();
				ValidValues.Value = Convert.ToString(v["FldValue"]); ValidValues.Description = Convert.ToString(v["Descr"]);
			}
			return true;
		}

		public int Add()
		{
			return co.Atomic(() =>
			{
				string table = TableId();
				if (table == null) return co.Fail(-5002, "Invalid table name '" + TableName + "'");
				if (string.IsNullOrEmpty(Name) || Name.Length > 18) return co.Fail(-5002, "Invalid field name '" + Name + "'");
				if (co.Exists("SELECT 1 FROM CUFD WHERE TableID=@p0 AND AliasID=@p1", table, Name))
					return co.Fail(-2035, "This entry already exists in the following tables: '" + table + "." + Name + "' (CUFD)");
				string sql = "ALTER TABLE \"" + table + "\" ADD COLUMN \"U_" + Name + "\" " + SqlType();
				if (!string.IsNullOrEmpty(DefaultValue)) sql += " DEFAULT '" + DefaultValue.Replace("'", "''") + "'";
				co.Exec(sql);
				FieldID = Convert.ToInt32(co.Scalar("SELECT IFNULL(MAX(FieldID),-1)+1 FROM CUFD WHERE TableID=@p0", table));
				co.Exec("INSERT INTO CUFD (TableID, FieldID, AliasID, Descr, TypeID, EditType, EditSize, SizeID, Dflt, \"NotNull\", RTable) VALUES (@p0,@p1,@p2,@p3,@p4,@p5,@p6,@p6,@p7,@p8,@p9)",
					table, FieldID, Name, Description ?? "", "AMNDB".Substring((int)Type, 1), SubType == BoFldSubTypes.st_None ? " " : ((char)SubType).ToString(),
					EditSize, DefaultValue ?? "", Mandatory == BoYesNoEnum.tYES ? "Y" : "N", LinkedTable ?? "");
				SaveValidValues(table);
				co.SchemaChanged();
				co.SetNewObject(table + "\t" + FieldID);
				return 0;
			});
		}

		public int Update()
		{
			return co.Atomic(() =>
			{
				string table = TableId();
				if (co.Exec("UPDATE CUFD SET Descr=@p0, EditSize=@p1, SizeID=@p1, Dflt=@p2, \"NotNull\"=@p3, RTable=@p4 WHERE TableID=@p5 AND FieldID=@p6",
					Description ?? "", EditSize, DefaultValue ?? "", Mandatory == BoYesNoEnum.tYES ? "Y" : "N", LinkedTable ?? "", table, FieldID) == 0)
					return co.Fail(-2028, "No matching records found (CUFD)");
				SaveValidValues(table);
				return 0;
			});
		}

		private void SaveValidValues(string table)
		{
			co.Exec("DELETE FROM UFD1 WHERE TableID=@p0 AND FieldID=@p1", table, FieldID);
			int index = 0;
			foreach (string[] v in ValidValues.Lines)
				if (!string.IsNullOrEmpty(v[0])) co.Exec("INSERT INTO UFD1 (TableID, FieldID, IndexID, FldValue, Descr) VALUES (@p0,@p1,@p2,@p3,@p4)", table, FieldID, index++, v[0], v[1] ?? "");
		}

		private string SqlType()
		{
			switch (Type)
			{
				case BoFieldTypes.db_Memo: return "NTEXT";
				case BoFieldTypes.db_Numeric: return "INT";
				case BoFieldTypes.db_Date: return Field.DateType;
				case BoFieldTypes.db_Float: return "NUMERIC(19,6)";
				// SQLite does not enforce the declared length, so this column stores a value
				// longer than EditSize whole and the stub raises no error. A SQL Server
				// nvarchar(n) column holds at most n characters. The same applies to the Code and
				// Name columns created by UserTablesMD.Add.
				default: return "NVARCHAR(" + (EditSize > 0 ? EditSize : 10) + ") COLLATE NOCASE";
			}
		}

		internal static BoFieldTypes TypeOf(string typeId) { return (BoFieldTypes)Math.Max(0, "AMNDB".IndexOf(typeId)); }
	}

	/// <summary>The valid values of a user field definition: set Value/Description, Add() opens the next line.</summary>
	public partial class ValidValuesMD
	{
		internal readonly List<string[]> Lines = new List<string[]> { new[] { "", "" } };
		private int current;
		public string Value { get { return Lines[current][0]; } set { Lines[current][0] = value; } }
		public string Description { get { return Lines[current][1]; } set { Lines[current][1] = value; } }
		public int Count { get { return Lines.Count; } }
		public void Add() { Lines.Add(new[] { "", "" }); current = Lines.Count - 1; }
		public void SetCurrentLine(int LineNum) { current = LineNum; }
	}

	/// <summary>The user tables of the company, by name (without '@').</summary>
	public partial class UserTables
	{
		private readonly Company co;
		internal UserTables(Company company) { co = company; }
		public UserTable Item(object Index)
		{
			string name = Index is string ? ((string)Index).TrimStart('@') : Convert.ToString(co.Scalar("SELECT TableName FROM OUTB ORDER BY TableName LIMIT 1 OFFSET @p0", Convert.ToInt32(Index)));
			if (string.IsNullOrEmpty(name) || !co.Exists("SELECT 1 FROM OUTB WHERE TableName=@p0", name))
				throw co.Error(-2028, "User table '" + Index + "' does not exist");
			return new UserTable(co, name);
		}
	}

	/// <summary>The user fields of a record.</summary>
	public partial class UserFields
	{
		public Fields Fields { get; private set; }

		/// <summary>The record's user fields from CUFD, holding their default values.</summary>
		internal UserFields(Company co, string tableId)
		{
			Fields = new Fields();
			foreach (Dictionary<string, object> r in co.Rows("SELECT * FROM CUFD WHERE TableID=@p0 ORDER BY FieldID", tableId))
			{
				var f = new Field("U_" + r["AliasID"], UserFieldsMD.TypeOf(Convert.ToString(r["TypeID"])));
				string dflt = Convert.ToString(r["Dflt"]);
				f.Value = dflt == "" ? null : dflt;
				Fields.List.Add(f);
			}
		}

		internal void Load(Dictionary<string, object> row) { foreach (Field f in Fields.List) f.Value = row[f.Name]; }
		internal void AddTo(List<string> cols, List<object> vals) { foreach (Field f in Fields.List) { cols.Add(f.Name); vals.Add(f.Value); } }
	}

	/// <summary>One record of a user table (Code, Name and the user fields).</summary>
	public partial class UserTable
	{
		private readonly Company co;
		private readonly string table;
		internal UserTable(Company company, string name) { co = company; table = "@" + name; UserFields = new UserFields(co, table); }

		public string Code { get; set; } = "";
		public string Name { get; set; } = "";
		public UserFields UserFields { get; private set; }

		public bool GetByKey(string Code)
		{
			co.Clear();
			List<Dictionary<string, object>> r = co.Rows("SELECT * FROM \"" + table + "\" WHERE Code=@p0", Code);
			if (r.Count == 0) { co.Fail(-2028, "No matching records found (" + table + ")"); return false; }
			this.Code = Convert.ToString(r[0]["Code"]);
			Name = Convert.ToString(r[0]["Name"]);
			UserFields.Load(r[0]);
			return true;
		}

		public int Add()
		{
			return co.Atomic(() =>
			{
				if (string.IsNullOrEmpty(Code)) return co.Fail(-5002, "Enter a code (" + table + ".Code)");
				if (co.Exists("SELECT 1 FROM \"" + table + "\" WHERE Code=@p0", Code))
					return co.Fail(-2035, "This entry already exists in the following tables: '" + table + "' (Code '" + Code + "')");
				var cols = new List<string> { "Code", "Name" };
				var vals = new List<object> { Code, Name ?? "" };
				UserFields.AddTo(cols, vals);
				co.Insert(table, cols, vals);
				co.SetNewObject(Code);
				return 0;
			});
		}

		public int Update()
		{
			return co.Atomic(() =>
			{
				var cols = new List<string> { "Name" };
				var vals = new List<object> { Name ?? "" };
				UserFields.AddTo(cols, vals);
				var set = new string[cols.Count];
				for (int i = 0; i < set.Length; i++) set[i] = "\"" + cols[i] + "\"=@p" + i;
				vals.Add(Code);
				return co.Exec("UPDATE \"" + table + "\" SET " + string.Join(",", set) + " WHERE Code=@p" + cols.Count, vals.ToArray()) == 1 ? 0
					: co.Fail(-2028, "No matching records found (" + table + ", Code '" + Code + "')");
			});
		}

		public int Remove()
		{
			return co.Atomic(() => co.Exec("DELETE FROM \"" + table + "\" WHERE Code=@p0", Code) == 1 ? 0
				: co.Fail(-2028, "No matching records found (" + table + ", Code '" + Code + "')"));
		}
	}
}
