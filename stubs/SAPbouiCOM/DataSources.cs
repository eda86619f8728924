// Stand-in for the SAP Business One client UI API (SAPbouiCOM): a form's data sources (DBDataSources read the company
// database through the DI stand-in's Recordset; UserDataSources hold values) and the client's query conditions.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace SAPbouiCOM
{
	public partial class DataSources
	{
		internal DataSources() { DBDataSources = new DBDataSources(); UserDataSources = new UserDataSources(); }
		public DBDataSources DBDataSources { get; private set; }
		public UserDataSources UserDataSources { get; private set; }
	}

	public partial class DBDataSources : System.Collections.IEnumerable
	{
		internal readonly List<DBDataSource> list = new List<DBDataSource>();
		public int Count { get { return list.Count; } }
		public DBDataSource Add(string TableName)
		{
			DBDataSource d = Find(TableName);
			if (d != null) return d;
			d = new DBDataSource(TableName); list.Add(d); return d;
		}
		internal DBDataSource Find(string table) { return list.Find(x => string.Equals(x.TableName, table, StringComparison.OrdinalIgnoreCase)); }
		public DBDataSource Item(object Index)
		{
			DBDataSource d = Index is string ? Find((string)Index) : list[Convert.ToInt32(Index)];
			if (d == null) throw new Exception("Data source not found: " + Index);
			return d;
		}
		public System.Collections.IEnumerator GetEnumerator() { return list.GetEnumerator(); }
	}

	/// <summary>A table's records as the client holds them: every value as the client's text.</summary>
	public partial class DBDataSource
	{
		internal readonly List<string> cols = new List<string>();
		internal readonly List<string[]> rows = new List<string[]>();
		int offset;
		internal DBDataSource(string table) { TableName = table; }
		public string TableName { get; private set; }
		public int Size { get { return rows.Count; } }
		public int Offset { get { return offset; } set { if (value < 0 || (value >= rows.Count && rows.Count > 0)) throw new Exception("Offset out of range: " + value); offset = value; } }

		/// <summary>Reads the table's records matching the conditions (all records when null).</summary>
		public void Query(Conditions Conditions = null)
		{
			string sql = "SELECT * FROM [" + TableName + "]";
			List<object> args = new List<object>();
			string where = Conditions == null ? "" : Conditions.ToSql(args);
			if (where.Length > 0) sql += " WHERE " + where;
			List<string> c; List<string[]> r;
			Run(sql, out c, out r, args.ToArray());
			cols.Clear(); cols.AddRange(c); rows.Clear(); rows.AddRange(r); offset = 0;
		}

		/// <summary>Reads a query through the DI stand-in, the values bound to @p0, @p1...</summary>
		internal static void Run(string sql, out List<string> c, out List<string[]> r, params object[] args)
		{
			SAPbobsCOM.Recordset rs = (SAPbobsCOM.Recordset)Application.DICompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);
			rs.DoQuery(sql, args);
			c = new List<string>(); r = new List<string[]>();
			int n = rs.Fields.Count;
			for (int i = 0; i < n; i++) c.Add(rs.Fields.Item(i).Name);
			while (!rs.EoF)
			{
				string[] row = new string[n];
				for (int i = 0; i < n; i++) row[i] = Text(rs.Fields.Item(i).Value);
				r.Add(row); rs.MoveNext();
			}
		}

		/// <summary>A database value as the client shows it: dates yyyyMMdd, decimals with six places, invariant.</summary>
		internal static string Text(object v)
		{
			if (v == null || v is DBNull) return "";
			if (v is DateTime) { DateTime d = (DateTime)v; return d.Year < 1901 ? "" : d.ToString("yyyyMMdd", CultureInfo.InvariantCulture); }
			if (v is double || v is decimal || v is float) return Convert.ToDecimal(v, CultureInfo.InvariantCulture).ToString("0.000000", CultureInfo.InvariantCulture);
			return Convert.ToString(v, CultureInfo.InvariantCulture);
		}

		void Schema()
		{
			if (cols.Count > 0 || Application.DICompany == null) return;
			List<string> c; List<string[]> r;
			try { Run("SELECT * FROM [" + TableName + "] WHERE 1=0", out c, out r); cols.AddRange(c); } catch { }
		}

		/// <summary>Whether the table's field is a date field (a date typed into it is kept as yyyyMMdd).</summary>
		internal bool IsDate(string alias)
		{
			SAPbobsCOM.Recordset rs = (SAPbobsCOM.Recordset)Application.DICompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);
			rs.DoQuery("SELECT [" + alias.Replace("]", "]]") + "] FROM [" + TableName + "] WHERE 1=0");
			return rs.Fields.Item(0).Type == SAPbobsCOM.BoFieldTypes.db_Date;
		}

		internal int Col(object index)
		{
			Schema();
			if (!(index is string)) { int i = Convert.ToInt32(index); if (i < 0 || i >= cols.Count) throw new Exception("Field index out of range: " + index); return i; }
			int k = cols.FindIndex(x => string.Equals(x, (string)index, StringComparison.OrdinalIgnoreCase));
			if (k < 0) throw new Exception("Field '" + index + "' not found in " + TableName);
			return k;
		}

		public string GetValue(object Index, int RecordNumber)
		{
			int c = Col(Index);
			if (RecordNumber < 0 || RecordNumber >= rows.Count) throw new Exception("Record " + RecordNumber + " out of range in " + TableName);
			return rows[RecordNumber][c] ?? "";
		}
		public void SetValue(object Index, int RecordNumber, string NewVal)
		{
			int c = Col(Index);
			if (RecordNumber < 0 || RecordNumber >= rows.Count) throw new Exception("Record " + RecordNumber + " out of range in " + TableName);
			rows[RecordNumber][c] = NewVal ?? "";
		}
		public void Clear() { rows.Clear(); offset = 0; }
		public void InsertRecord(int RecordNumber)
		{
			Schema();
			string[] r = new string[cols.Count];
			for (int i = 0; i < r.Length; i++) r[i] = "";
			rows.Insert(Math.Max(0, Math.Min(RecordNumber, rows.Count)), r);
		}
		/// <summary>Value at the current offset, empty when the source holds no record.</summary>
		internal string Current(string alias) { return rows.Count == 0 ? "" : GetValue(alias, Math.Min(offset, rows.Count - 1)); }
		internal void SetCurrent(string alias, string v) { if (rows.Count == 0) InsertRecord(0); SetValue(alias, Math.Min(offset, rows.Count - 1), v); }
		/// <summary>The client's empty record (add and find mode).</summary>
		internal void Blank() { Clear(); InsertRecord(0); }
	}

	public partial class UserDataSources : System.Collections.IEnumerable
	{
		internal readonly List<UserDataSource> list = new List<UserDataSource>();
		/// <summary>
		/// The Length argument is ignored here. In the SDK it sets the length of the user data
		/// source.
		/// </summary>
		public UserDataSource Add(string UID, BoDataType DataType, int Length = 10)
		{
			if (Find(UID) != null) throw new Exception("User data source already exists: " + UID);
			UserDataSource u = new UserDataSource { UID = UID, DataType = DataType };
			list.Add(u); return u;
		}
		internal UserDataSource Find(string uid) { return list.Find(x => x.UID == uid); }
		public UserDataSource Item(object Index)
		{
			UserDataSource u = Index is string ? Find((string)Index) : list[Convert.ToInt32(Index)];
			if (u == null) throw new Exception("User data source not found: " + Index);
			return u;
		}
		public System.Collections.IEnumerator GetEnumerator() { return list.GetEnumerator(); }
	}

	public partial class UserDataSource
	{
		string val = "";
		public string UID { get; internal set; }
		public BoDataType DataType { get; internal set; }
		public string Value { get { return val; } set { val = value ?? ""; } }
		public string ValueEx { get { return val; } set { val = value ?? ""; } }
	}

	/// <summary>The client's query conditions for DBDataSource.Query, joined by AND: equal, from, to and starts with.</summary>
	public partial class Conditions
	{
		readonly List<Condition> list = new List<Condition>();
		public Condition Add() { Condition c = new Condition(); list.Add(c); return c; }

		/// <summary>The WHERE text; each value is added to args and bound as a parameter.</summary>
		internal string ToSql(List<object> args)
		{
			List<string> parts = new List<string>();
			foreach (Condition c in list)
			{
				string v = c.CondVal ?? "", op;
				switch (c.Operation)
				{
					case BoConditionOperation.co_EQUAL: op = " = "; break;
					case BoConditionOperation.co_GRATER_EQUAL: op = " >= "; break;
					case BoConditionOperation.co_LESS_EQUAL: op = " <= "; break;
					case BoConditionOperation.co_START: op = " LIKE "; v += "%"; break;
					default: throw new NotSupportedException("The client stand-in does not provide the condition " + c.Operation);
				}
				parts.Add("[" + c.Alias + "]" + op + "@p" + args.Count);
				args.Add(v);
			}
			return string.Join(" AND ", parts);
		}
	}

	public partial class Condition
	{
		public Condition() { Operation = BoConditionOperation.co_EQUAL; CondVal = ""; }
		public string Alias { get; set; }
		public BoConditionOperation Operation { get; set; }
		public string CondVal { get; set; }
		/// <summary>
		/// Relationship is never read. Conditions.ToSql joins every condition with AND, while the
		/// SDK can also join conditions by OR.
		/// </summary>
		public BoConditionRelationship Relationship { get; set; }
	}
}
