/*
 * Runs one query when constructed and copies every row into memory as text, so callers read the
 * results after the recordset has been walked. Each row keeps its position and its columns;
 * columns are found by index or by alias with case ignored. Every value passes through
 * CALLAZA_m_ToText, which the stored-procedure runner also uses to quote its parameters. Dispose
 * only swaps in an empty row set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace CALLAZA.Base.DataSupply
{
	/// <summary>
	/// The rows of one query run through the DI Recordset, every value kept as text (dates as yyyyMMdd, numbers
	/// invariant, NULL as ""); columns are found by their alias, lowercased.
	/// </summary>
	public class CALLAZA_DataSupply : IDisposable
	{
		private CALLAZA_Rows callaza_i_Rows = new CALLAZA_Rows();

		public CALLAZA_DataSupply( SAPbobsCOM.Company callaza_a_SboCompany, string callaza_a_sSelect)
		{
			SAPbobsCOM.Recordset callaza_l_rs = (SAPbobsCOM.Recordset)callaza_a_SboCompany.GetBusinessObject( SAPbobsCOM.BoObjectTypes.BoRecordset);
			callaza_l_rs.DoQuery( callaza_a_sSelect);
			// Read once, since every row of one result has the same fields.
			int callaza_l_iFields = callaza_l_rs.Fields.Count;
			while( !callaza_l_rs.EoF)
			{
				// The count before adding is the new row's index, so rows are numbered 0, 1, 2 in
				// query order.
				CALLAZA_Row callaza_l_Row = new CALLAZA_Row( callaza_i_Rows.Count);
				for( int i = 0; i < callaza_l_iFields; i++)
				{
					SAPbobsCOM.Field callaza_l_Field = callaza_l_rs.Fields.Item( i);
					callaza_l_Row.CALLAZA_p_Columns.CALLAZA_m_Add( new CALLAZA_Column( callaza_l_Field.Name, CALLAZA_m_ToText( callaza_l_Field.Value)));
				}
				callaza_i_Rows.CALLAZA_m_Add( callaza_l_Row);
				// Without MoveNext, EoF never turns true and the loop never ends.
				callaza_l_rs.MoveNext();
			}
		}

		/// <summary>A field value as the add-on compares it: dates yyyyMMdd, numbers invariant, NULL "".</summary>
		public static string CALLAZA_m_ToText( object callaza_a_Value)
		{
			// DBNull is how a SQL NULL arrives.
			if( callaza_a_Value == null || callaza_a_Value is DBNull) return string.Empty;
			// The DI API gives an empty date as 1899-12-30.
			if( callaza_a_Value is DateTime) return (DateTime)callaza_a_Value == new DateTime( 1899, 12, 30) ? string.Empty : ((DateTime)callaza_a_Value).ToString( "yyyyMMdd", CultureInfo.InvariantCulture);
			// Numbers use invariant culture, so a decimal 1234.5 gives "1234.5" under any client
			// locale; strings are not IFormattable and come back unchanged through ToString.
			IFormattable callaza_l_Formattable = callaza_a_Value as IFormattable;
			return callaza_l_Formattable != null ? callaza_l_Formattable.ToString( null, CultureInfo.InvariantCulture) : callaza_a_Value.ToString();
		}

		public CALLAZA_Rows CALLAZA_p_Rows
		{
			get{ return callaza_i_Rows;}
		}

		public void Dispose()
		{
			// References obtained earlier through CALLAZA_p_Rows still hold the old rows.
			callaza_i_Rows = new CALLAZA_Rows();
		}
	}

	/// <summary>Rows of a data supply.</summary>
	public class CALLAZA_Rows : IEnumerable
	{
		private List<CALLAZA_Row> callaza_i_lRows = new List<CALLAZA_Row>();
		internal void CALLAZA_m_Add( CALLAZA_Row callaza_a_Row) { callaza_i_lRows.Add( callaza_a_Row);}
		public int Count { get{ return callaza_i_lRows.Count;}}
		/// <summary>
		/// An index outside 0..Count-1 throws from the list.
		/// </summary>
		public CALLAZA_Row this[int callaza_a_iIndex] { get{ return callaza_i_lRows[callaza_a_iIndex];}}
		public IEnumerator GetEnumerator() { return callaza_i_lRows.GetEnumerator();}
	}

	/// <summary>One row: its index and its columns.</summary>
	public class CALLAZA_Row
	{
		private int callaza_i_iIndex;
		private CALLAZA_Columns callaza_i_Columns = new CALLAZA_Columns();
		public CALLAZA_Row( int callaza_a_iIndex) { callaza_i_iIndex = callaza_a_iIndex;}
		public int CALLAZA_p_Index { get{ return callaza_i_iIndex;}}
		public CALLAZA_Columns CALLAZA_p_Columns { get{ return callaza_i_Columns;}}
	}

	/// <summary>Columns of a row, by position or by alias (case ignored).</summary>
	public class CALLAZA_Columns : IEnumerable
	{
		private List<CALLAZA_Column> callaza_i_lColumns = new List<CALLAZA_Column>();
		private Dictionary<string, CALLAZA_Column> callaza_i_dColumns = new Dictionary<string, CALLAZA_Column>();
		internal void CALLAZA_m_Add( CALLAZA_Column callaza_a_Column)
		{
			callaza_i_lColumns.Add( callaza_a_Column);
			// With duplicate aliases such as "Code" and "CODE", both stay reachable by position,
			// but lookup by name returns the first.
			string callaza_l_sKey = callaza_a_Column.CALLAZA_p_Name.ToLower();
			if( !callaza_i_dColumns.ContainsKey( callaza_l_sKey)) callaza_i_dColumns.Add( callaza_l_sKey, callaza_a_Column);
		}
		public int Count { get{ return callaza_i_lColumns.Count;}}
		/// <summary>
		/// A null name throws from ToLower.
		/// </summary>
		public bool Contains( string callaza_a_sName) { return callaza_i_dColumns.ContainsKey( callaza_a_sName.ToLower());}
		public CALLAZA_Column this[int callaza_a_iIndex] { get{ return callaza_i_lColumns[callaza_a_iIndex];}}
		public CALLAZA_Column this[string callaza_a_sName]
		{
			get
			{
				CALLAZA_Column callaza_l_Column;
				// A missing alias throws instead of returning null, so callers unsure of a column
				// should ask Contains first.
				if( !callaza_i_dColumns.TryGetValue( callaza_a_sName.ToLower(), out callaza_l_Column))
					throw new ArgumentException( "Column '" + callaza_a_sName + "' is not in the query result");
				return callaza_l_Column;
			}
		}
		public IEnumerator GetEnumerator() { return callaza_i_lColumns.GetEnumerator();}
	}

	/// <summary>One value of a row, as text.</summary>
	public class CALLAZA_Column
	{
		private string callaza_i_sName;
		private string callaza_i_sValue;
		public CALLAZA_Column( string callaza_a_sName, string callaza_a_sValue) { callaza_i_sName = callaza_a_sName; callaza_i_sValue = callaza_a_sValue;}
		public string CALLAZA_p_Name { get{ return callaza_i_sName;}}
		/// <summary>
		/// The setter lets callers change a value in place after the query has run.
		/// </summary>
		public string CALLAZA_p_Value { get{ return callaza_i_sValue;} set{ callaza_i_sValue = value;}}
	}
}
