// Stand-in for the SAP Business One DI API (SAPbobsCOM): Recordset, Fields and Field. DoQuery runs the T-SQL
// the add-on sends (translated by SboSql) on the company's SQLite file; field values are typed as the client
// types them: DateTime for date columns (stored as yyyyMMdd text), int, double, string; an expression's column
// takes its type from its values (a fraction in any row makes it a number with decimals).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Mono.Data.Sqlite;

// The client stand-in binds its query conditions as parameters (DoQuery with values).
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("SAPbouiCOM")]

namespace SAPbobsCOM
{
	/// <summary>The result of one query, read in full, with a current row.</summary>
	public partial class Recordset
	{
		private readonly Company co;
		private readonly List<object[]> rows = new List<object[]>();
		internal string[] Names = new string[0];
		private BoFieldTypes[] types = new BoFieldTypes[0];
		private int pos;

		internal Recordset(Company company) { co = company; Fields = new Fields(this); }

		public Fields Fields { get; private set; }
		public bool EoF { get { return pos >= rows.Count; } }
		public void MoveNext() { if (pos < rows.Count) pos++; }

		/// <summary>Runs a T-SQL statement (or batch); a server error is thrown as a COMException.</summary>
		public void DoQuery(string QueryStr) { DoQuery(QueryStr, new object[0]); }

		/// <summary>The same, with values bound to @p0, @p1... (the client stand-in's query conditions).</summary>
		internal void DoQuery(string QueryStr, object[] args)
		{
			co.Clear();
			rows.Clear();
			Names = new string[0];
			pos = 0;
			try
			{
				using (SqliteCommand cmd = co.Cmd(SboSql.Translate(QueryStr, co.TextColumns), args))
				using (SqliteDataReader r = cmd.ExecuteReader())
				{
					Names = new string[r.FieldCount];
					types = new BoFieldTypes[r.FieldCount];
					var decl = new string[r.FieldCount];
					for (int i = 0; i < Names.Length; i++) { Names[i] = r.GetName(i); decl[i] = r.GetDataTypeName(i); }
					while (r.Read())
					{
						var row = new object[Names.Length];
						r.GetValues(row);
						rows.Add(row);
					}
					for (int i = 0; i < Names.Length; i++)
					{
						// SQLite keeps a whole amount as an integer: a fraction in any row makes an expression's column decimal
						types[i] = Field.TypeOf(decl[i], rows.Count > 0 ? rows[0][i] : null);
						if (types[i] == BoFieldTypes.db_Numeric && rows.Exists(x => x[i] is double)) types[i] = BoFieldTypes.db_Float;
						foreach (object[] row in rows) row[i] = Field.Typed(row[i], types[i]);
					}
				}
			}
			catch (SqlError ex) { throw co.Error(-ex.Code, ex.Message); }
			catch (SqliteException ex) { throw co.Error(-1, SboSql.Message(ex)); }
			catch (FormatException ex) { throw co.Error(-1, ex.Message); }
			finally
			{
				string up = QueryStr.ToUpperInvariant();
				if (up.Contains("CREATE ") || up.Contains("ALTER ") || up.Contains("DROP ")) co.SchemaChanged();
			}
		}

		internal Field FieldAt(int i)
		{
			return new Field(Names[i], types[i]) { RawValue = EoF ? Field.Typed(null, types[i]) : rows[pos][i] };
		}
	}

	/// <summary>The fields of a recordset's current row, or of a user table or document record.</summary>
	public partial class Fields : IEnumerable
	{
		private readonly Recordset rs;
		internal readonly List<Field> List = new List<Field>();
		internal Fields(Recordset recordset) { rs = recordset; }
		internal Fields() { }

		public int Count { get { return rs != null ? rs.Names.Length : List.Count; } }

		/// <summary>A field by position or by name (case-insensitive; user fields also without "U_").</summary>
		public Field Item(object Index)
		{
			int i = -1;
			if (Index is string)
			{
				string n = (string)Index;
				for (int k = 0; k < Count && i < 0; k++)
				{
					string name = rs != null ? rs.Names[k] : List[k].Name;
					if (string.Equals(name, n, StringComparison.OrdinalIgnoreCase) || (rs == null && string.Equals(name, "U_" + n, StringComparison.OrdinalIgnoreCase))) i = k;
				}
			}
			else i = Convert.ToInt32(Index);
			if (i < 0 || i >= Count) throw new ArgumentException("Field not found: " + Index);
			return rs != null ? rs.FieldAt(i) : List[i];
		}

		public IEnumerator GetEnumerator() { for (int i = 0; i < Count; i++) yield return Item(i); }
	}

	/// <summary>One field: name, type and typed value.</summary>
	public partial class Field
	{
		internal const string DateType = "DATETEXT";
		internal static readonly DateTime NoDate = new DateTime(1899, 12, 30);
		internal object RawValue;

		internal Field(string name, BoFieldTypes type) { Name = name; Type = type; RawValue = Typed(null, type); }

		public string Name { get; private set; }
		public BoFieldTypes Type { get; private set; }
		public object Value { get { return RawValue; } set { RawValue = Typed(value, Type); } }

		/// <summary>The client's type for a column's declared type, or for an expression's value.</summary>
		internal static BoFieldTypes TypeOf(string decl, object v)
		{
			string d = (decl ?? "").ToUpperInvariant();
			if (d == DateType) return BoFieldTypes.db_Date;
			if (d.Contains("INT")) return BoFieldTypes.db_Numeric;
			if (d.Contains("NUM") || d.Contains("DEC") || d.Contains("REAL") || d.Contains("FLOA") || d.Contains("DOUB")) return BoFieldTypes.db_Float;
			if (d == "NTEXT") return BoFieldTypes.db_Memo;
			if (d != "") return BoFieldTypes.db_Alpha;
			if (v is long || v is int) return BoFieldTypes.db_Numeric;
			return v is double || v is decimal ? BoFieldTypes.db_Float : BoFieldTypes.db_Alpha;
		}

		/// <summary>A value converted to the client's type (empty values: "", 0, 1899-12-30).</summary>
		internal static object Typed(object v, BoFieldTypes type)
		{
			CultureInfo inv = CultureInfo.InvariantCulture;
			if (v is DBNull) v = null;
			string s = v as string;
			switch (type)
			{
				case BoFieldTypes.db_Date:
					if (v is DateTime) return v;
					s = Convert.ToString(v, inv);
					if (string.IsNullOrEmpty(s)) return NoDate;
					DateTime d;
					if (DateTime.TryParseExact(s, new[] { "yyyyMMdd", "yyyy-MM-dd", "yyyy-MM-dd HH:mm:ss", "dd.MM.yyyy" }, inv, DateTimeStyles.None, out d) || DateTime.TryParse(s, out d)) return d;
					return s;
				case BoFieldTypes.db_Numeric:
					if (v == null || (s != null && s.Trim() == "")) return 0;
					if (v is long && ((long)v > int.MaxValue || (long)v < int.MinValue)) return (double)(long)v;
					return Convert.ToInt32(Math.Truncate(Number(v)));
				case BoFieldTypes.db_Float:
					return v == null || (s != null && s.Trim() == "") ? 0.0 : Number(v);
				default:
					if (v == null) return "";
					if (v is DateTime) return ((DateTime)v).ToString("yyyyMMdd", inv);
					return Convert.ToString(v, inv);
			}
		}

		private static double Number(object v)
		{
			double n;
			if (!(v is string)) return Convert.ToDouble(v, CultureInfo.InvariantCulture);
			if (double.TryParse((string)v, NumberStyles.Float, CultureInfo.InvariantCulture, out n)) return n;
			return double.Parse((string)v, NumberStyles.Float, CultureInfo.CurrentCulture);
		}
	}
}
