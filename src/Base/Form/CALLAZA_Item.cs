/*
 * Wraps the client's form items, matrices and extra record values for the add-on's forms. An item
 * keeps its binding info from construction and reads and writes its value through
 * CALLAZA_Component, raising its changed flag when a write differs from what the client holds. The
 * item collection keeps insertion order with case-insensitive UID lookup, can gather the changed
 * items and clear their flags. A matrix wrapper fills rows from a query or a DataTable, matching
 * columns by UID, alias or position, and reads rows back into a DataTable. Additive values keep
 * one entry per name, and both enumerators walk a snapshot.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using CALLAZA.Base.Component;
using CALLAZA.Base.DataSupply;
using CALLAZA.Base.Struct;

namespace CALLAZA.Base.Form
{
	/// <summary>An item of an add-on form: its value (as shown and neutral), changed and mandatory flags, the client item.</summary>
	public class CALLAZA_Item
	{
		private CALLAZA_Form callaza_i_clsForm;
		private SAPbouiCOM.Item callaza_i_SboItem;
		/// <summary>
		/// Read once in the constructor, so a binding changed on the client item afterwards is not
		/// seen by Value, ValueConverted or the record mapping.
		/// </summary>
		private CALLAZA_ItemInfo callaza_i_Info;

		public CALLAZA_Item( CALLAZA_Form callaza_a_clsForm, SAPbouiCOM.Item callaza_a_SboItem)
		{
			callaza_i_clsForm = callaza_a_clsForm;
			callaza_i_SboItem = callaza_a_SboItem;
			callaza_i_Info = new CALLAZA_ItemInfo( callaza_a_SboItem);
			// Starts empty rather than null, so a check on the message does not need a null test.
			CALLAZA_p_MandatoryErrMsg = string.Empty;
		}

		public string CALLAZA_p_ItemUID { get{ return callaza_i_Info.CALLAZA_p_ItemUID;}}
		public CALLAZA_ItemInfo CALLAZA_p_ItemInfo { get{ return callaza_i_Info;}}
		public SAPbouiCOM.Item CALLAZA_p_SboItem { get{ return callaza_i_SboItem;}}
		/// <summary>
		/// Each of these reads Specific again and casts with as, so it gives null when the item is
		/// of another kind.
		/// </summary>
		public SAPbouiCOM.EditText CALLAZA_p_SboEditText { get{ return callaza_i_SboItem.Specific as SAPbouiCOM.EditText;}}
		public SAPbouiCOM.ComboBox CALLAZA_p_SboComboBox { get{ return callaza_i_SboItem.Specific as SAPbouiCOM.ComboBox;}}
		public SAPbouiCOM.CheckBox CALLAZA_p_SboCheckBox { get{ return callaza_i_SboItem.Specific as SAPbouiCOM.CheckBox;}}
		public SAPbouiCOM.StaticText CALLAZA_p_SboStaticText { get{ return callaza_i_SboItem.Specific as SAPbouiCOM.StaticText;}}
		/// <summary>The user data source the item is bound to; null for other items.</summary>
		public SAPbouiCOM.UserDataSource CALLAZA_p_SboUserDataSource
		{
			get
			{
				// Bound with no table name means a user data source, found by its alias. Items
				// bound to a DB table, and unbound ones, give null.
				return callaza_i_Info.CALLAZA_p_DataBound && callaza_i_Info.CALLAZA_p_TableName == string.Empty
					? callaza_i_clsForm.CALLAZA_p_SboForm.DataSources.UserDataSources.Item( callaza_i_Info.CALLAZA_p_Alias) : null;
			}
		}
		/// <summary>UID of the item a linked button points to.</summary>
		public string CALLAZA_p_LinkTo { get{ return callaza_i_SboItem.LinkTo;}}
		/// <summary>
		/// Raised only by the Value setter and never lowered there;
		/// CALLAZA_Items.CALLAZA_m_ResetItemsChangedProperty clears it.
		/// </summary>
		public bool CALLAZA_p_ValueChanged { get; set;}
		public bool CALLAZA_p_Mandatory { get; set;}
		public string CALLAZA_p_MandatoryErrMsg { get; set;}

		/// <summary>The value as the client holds it (dates yyyyMMdd, a combo's value, a check box's ValOn/ValOff).</summary>
		public string CALLAZA_p_Value
		{
			get{ return CALLAZA_Component.CALLAZA_m_GetValue( callaza_i_clsForm.CALLAZA_p_SboForm, callaza_i_Info);}
			set
			{
				string callaza_l_sValue = value ?? string.Empty;
				// Only a real check box takes the true/false mapping. Other kinds get the text as
				// it stands.
				SAPbouiCOM.CheckBox callaza_l_Check = callaza_i_Info.CALLAZA_p_Type == SAPbouiCOM.BoFormItemTypes.it_CHECK_BOX ? CALLAZA_p_SboCheckBox : null;
				// bool.Parse ignores case, so "TRUE" on a box whose ValOn is "Y" writes "Y", and
				// "false" writes ValOff.
				if( callaza_l_Check != null && (string.Equals( callaza_l_sValue, bool.TrueString, StringComparison.OrdinalIgnoreCase) || string.Equals( callaza_l_sValue, bool.FalseString, StringComparison.OrdinalIgnoreCase)))
					callaza_l_sValue = bool.Parse( callaza_l_sValue) ? callaza_l_Check.ValOn : callaza_l_Check.ValOff;
				// Compares the mapped text with the current value, ordinal, before writing. "1.0"
				// against "1" counts as a change, and writing the old value back later leaves the
				// flag raised.
				if( callaza_l_sValue != CALLAZA_p_Value) CALLAZA_p_ValueChanged = true;
				// An unbound combo ignores a value missing from its valid values, and an option
				// button is only selected when the value equals its ValOn. The changed flag is
				// raised even so.
				CALLAZA_Component.CALLAZA_m_SetValue( callaza_i_clsForm.CALLAZA_p_SboForm, callaza_i_Info, callaza_l_sValue);
			}
		}

		/// <summary>The value in neutral form: numbers invariant, dates yyyyMMdd (by the user data source's type).</summary>
		public string CALLAZA_p_ValueConverted
		{
			get
			{
				// Only items on a user data source are converted, by that source's data type.
				// DB-bound and unbound items return the client text unchanged.
				SAPbouiCOM.UserDataSource callaza_l_UDS = CALLAZA_p_SboUserDataSource;
				// Numeric types go through TryDecimal: "1,5" has a comma and no dot, becomes "1.5"
				// and is written invariant. A date such as "2.3.2024" becomes "20240302".
				// Unreadable text is returned as is.
				return callaza_l_UDS == null ? CALLAZA_p_Value : CALLAZA.Base.Data.CALLAZA_Convert.CALLAZA_m_ToNeutral( CALLAZA_p_Value, callaza_l_UDS.DataType);
			}
			// Does not convert back: the text is written through Value as given.
			set{ CALLAZA_p_Value = value;}
		}

		/// <summary>Clicks the item as the user would (the client raises its click and press events).</summary>
		public void CALLAZA_m_Click()
		{
			// A regular single click, so the client raises the same events as a user's click.
			callaza_i_SboItem.Click( SAPbouiCOM.BoCellClickType.ct_Regular);
		}
	}

	/// <summary>Items of a form by UID (any case).</summary>
	public class CALLAZA_Items : IEnumerable
	{
		/// <summary>
		/// The list keeps insertion order for enumeration and the dictionary gives lookup by UID in
		/// any case. Only CALLAZA_m_Add writes them, keeping both in step.
		/// </summary>
		private List<CALLAZA_Item> callaza_i_lItems = new List<CALLAZA_Item>();
		private Dictionary<string, CALLAZA_Item> callaza_i_dItems = new Dictionary<string, CALLAZA_Item>( StringComparer.OrdinalIgnoreCase);

		public CALLAZA_Items()
		{
		}

		public void CALLAZA_m_Add( CALLAZA_Item callaza_a_clsItem)
		{
			// A second item with the same UID, in any case, is dropped, and the first one stays.
			if( callaza_i_dItems.ContainsKey( callaza_a_clsItem.CALLAZA_p_ItemUID)) return;
			callaza_i_lItems.Add( callaza_a_clsItem);
			callaza_i_dItems[callaza_a_clsItem.CALLAZA_p_ItemUID] = callaza_a_clsItem;
		}

		/// <summary>The item of that UID; null when the form has none.</summary>
		public CALLAZA_Item this[string callaza_a_sItemUID]
		{
			get
			{
				CALLAZA_Item callaza_l_clsItem;
				// A null UID gives null instead of reaching the dictionary, which would throw.
				return callaza_a_sItemUID != null && callaza_i_dItems.TryGetValue( callaza_a_sItemUID, out callaza_l_clsItem) ? callaza_l_clsItem : null;
			}
		}

		public int Count { get{ return callaza_i_lItems.Count;}}

		/// <summary>The items whose value changed since the last reset.</summary>
		public CALLAZA_Items CALLAZA_p_ItemsChanged
		{
			get
			{
				CALLAZA_Items callaza_l_Changed = new CALLAZA_Items();
				// The new collection holds the same item objects, so flags changed through it
				// change the items here too.
				foreach( CALLAZA_Item callaza_l_clsItem in callaza_i_lItems) if( callaza_l_clsItem.CALLAZA_p_ValueChanged) callaza_l_Changed.CALLAZA_m_Add( callaza_l_clsItem);
				return callaza_l_Changed;
			}
		}

		public void CALLAZA_m_ResetItemsChangedProperty()
		{
			foreach( CALLAZA_Item callaza_l_clsItem in callaza_i_lItems) callaza_l_clsItem.CALLAZA_p_ValueChanged = false;
		}

		/// <summary>
		/// Enumerates a copy, so adding items during a foreach does not break the loop.
		/// </summary>
		public IEnumerator GetEnumerator() { return callaza_i_lItems.ToArray().GetEnumerator();}
	}

	/// <summary>A column of a matrix.</summary>
	public class CALLAZA_ColumnMtx
	{
		private SAPbouiCOM.Column callaza_i_SboColumn;
		/// <summary>
		/// A thin holder; every indexer of CALLAZA_ColumnsMtx makes a new one.
		/// </summary>
		public CALLAZA_ColumnMtx( SAPbouiCOM.Column callaza_a_SboColumn) { callaza_i_SboColumn = callaza_a_SboColumn;}
		public SAPbouiCOM.Column CALLAZA_p_SboColumn { get{ return callaza_i_SboColumn;}}
	}

	/// <summary>The columns of a matrix by UID or by position.</summary>
	public class CALLAZA_ColumnsMtx
	{
		private SAPbouiCOM.Matrix callaza_i_SboMatrix;
		public CALLAZA_ColumnsMtx( SAPbouiCOM.Matrix callaza_a_SboMatrix) { callaza_i_SboMatrix = callaza_a_SboMatrix;}
		public int Count { get{ return callaza_i_SboMatrix.Columns.Count;}}
		public CALLAZA_ColumnMtx this[string callaza_a_sColUID] { get{ return new CALLAZA_ColumnMtx( callaza_i_SboMatrix.Columns.Item( callaza_a_sColUID));}}
		/// <summary>
		/// Index is passed straight to the client's Columns.Item, so it counts from 0.
		/// </summary>
		public CALLAZA_ColumnMtx this[int callaza_a_iIndex] { get{ return new CALLAZA_ColumnMtx( callaza_i_SboMatrix.Columns.Item( callaza_a_iIndex));}}
	}

	/// <summary>A matrix of an add-on form: cells, filling from a query or a table, selection mode, records.</summary>
	public class CALLAZA_Matrix
	{
		private CALLAZA_Form callaza_i_clsForm;
		private SAPbouiCOM.Item callaza_i_SboItem;

		public CALLAZA_Matrix( CALLAZA_Form callaza_a_clsForm, SAPbouiCOM.Item callaza_a_SboItem)
		{
			callaza_i_clsForm = callaza_a_clsForm;
			callaza_i_SboItem = callaza_a_SboItem;
		}

		/// <summary>
		/// A direct cast, so a wrapper built on an item that is not a matrix throws on first use.
		/// </summary>
		public SAPbouiCOM.Matrix CALLAZA_p_SboMatrix { get{ return (SAPbouiCOM.Matrix)callaza_i_SboItem.Specific;}}
		public CALLAZA_ColumnsMtx CALLAZA_p_ColumnsMtx { get{ return new CALLAZA_ColumnsMtx( CALLAZA_p_SboMatrix);}}

		private static string CALLAZA_m_CellGet( SAPbouiCOM.Column callaza_a_Column, int callaza_a_iRow)
		{
			// The row is passed to Cells.Item as given, so it counts from 1, as the matrix's
			// RowCount does.
			object callaza_l_Specific = callaza_a_Column.Cells.Item( callaza_a_iRow).Specific;
			if( callaza_l_Specific is SAPbouiCOM.EditText) return ((SAPbouiCOM.EditText)callaza_l_Specific).Value;
			if( callaza_l_Specific is SAPbouiCOM.ComboBox) return ((SAPbouiCOM.ComboBox)callaza_l_Specific).Value;
			if( callaza_l_Specific is SAPbouiCOM.CheckBox) { SAPbouiCOM.CheckBox c = (SAPbouiCOM.CheckBox)callaza_l_Specific; return c.Checked ? c.ValOn : c.ValOff;}
			// Cells of other kinds, such as linked buttons or pictures, read as empty.
			return string.Empty;
		}

		private static void CALLAZA_m_CellSet( SAPbouiCOM.Column callaza_a_Column, int callaza_a_iRow, string callaza_a_sValue)
		{
			string callaza_l_sValue = callaza_a_sValue ?? string.Empty;
			object callaza_l_Specific = callaza_a_Column.Cells.Item( callaza_a_iRow).Specific;
			// Unlike the item setter, a check box cell is checked only by its exact ValOn; "true"
			// leaves it unchecked.
			if( callaza_l_Specific is SAPbouiCOM.EditText) ((SAPbouiCOM.EditText)callaza_l_Specific).Value = callaza_l_sValue;
			else if( callaza_l_Specific is SAPbouiCOM.CheckBox) { SAPbouiCOM.CheckBox c = (SAPbouiCOM.CheckBox)callaza_l_Specific; c.Checked = callaza_l_sValue == c.ValOn;}
			else if( callaza_l_Specific is SAPbouiCOM.ComboBox)
			{
				SAPbouiCOM.ComboBox callaza_l_Combo = (SAPbouiCOM.ComboBox)callaza_l_Specific;
				// A value missing from the combo's valid values leaves the cell as it was.
				foreach( SAPbouiCOM.ValidValue callaza_l_VV in callaza_l_Combo.ValidValues)
					if( callaza_l_VV.Value == callaza_l_sValue) { callaza_l_Combo.Select( callaza_l_sValue, SAPbouiCOM.BoSearchKey.psk_ByValue); break;}
			}
		}

		/// <summary>Value of a cell (rows from 1).</summary>
		public string CALLAZA_m_GetCellValue( string callaza_a_sColUID, int callaza_a_iRow) { return CALLAZA_m_CellGet( CALLAZA_p_SboMatrix.Columns.Item( callaza_a_sColUID), callaza_a_iRow);}
		/// <summary>
		/// Column by position from 0; the row counts from 1.
		/// </summary>
		public string CALLAZA_m_GetCellValue( int callaza_a_iColIndex, int callaza_a_iRow) { return CALLAZA_m_CellGet( CALLAZA_p_SboMatrix.Columns.Item( callaza_a_iColIndex), callaza_a_iRow);}
		public void CALLAZA_m_SetCellValue( string callaza_a_sColUID, int callaza_a_iRow, string callaza_a_sValue) { CALLAZA_m_CellSet( CALLAZA_p_SboMatrix.Columns.Item( callaza_a_sColUID), callaza_a_iRow, callaza_a_sValue);}
		public int CALLAZA_m_RowsCount() { return CALLAZA_p_SboMatrix.RowCount;}
		/// <summary>
		/// Removes all rows. The fill methods only clear when asked, else they append.
		/// </summary>
		public void CALLAZA_m_Clear() { CALLAZA_p_SboMatrix.Clear();}
		public void CALLAZA_m_SelectionModeAuto() { CALLAZA_p_SboMatrix.SelectionMode = SAPbouiCOM.BoMatrixSelect.ms_Auto;}
		public void CALLAZA_m_SelectionModeSingle() { CALLAZA_p_SboMatrix.SelectionMode = SAPbouiCOM.BoMatrixSelect.ms_Single;}
		/// <summary>Repaints the matrix (the client redraws the form).</summary>
		public void CALLAZA_m_Update() { callaza_i_clsForm.CALLAZA_p_SboForm.Update();}

		/// <summary>
		/// Appends one row per result row. A column takes the result column named as its UID or as its bound alias;
		/// when no column matches by name, the result columns fill the matrix columns in order.
		/// </summary>
		public void CALLAZA_m_SetMatrixFromDataSupply( string callaza_a_sSelect)
		{
			// The table gets its columns from the first result row only, so an empty result gives
			// a table with no columns and no rows, and the matrix is left unchanged.
			DataTable callaza_l_dt = new DataTable();
			using( CALLAZA_DataSupply callaza_l_Data = new CALLAZA_DataSupply( callaza_i_clsForm.CALLAZA_p_SboCompany, callaza_a_sSelect))
			{
				foreach( CALLAZA_Row callaza_l_Row in callaza_l_Data.CALLAZA_p_Rows)
				{
					if( callaza_l_dt.Columns.Count == 0)
						foreach( CALLAZA_Column callaza_l_Col in callaza_l_Row.CALLAZA_p_Columns) callaza_l_dt.Columns.Add( callaza_l_dt.Columns.Contains( callaza_l_Col.CALLAZA_p_Name) ? "" : callaza_l_Col.CALLAZA_p_Name);
					DataRow callaza_l_dr = callaza_l_dt.NewRow();
					// Reads as many columns as the first row had from every row.
					for( int i = 0; i < callaza_l_dt.Columns.Count; i++) callaza_l_dr[i] = callaza_l_Row.CALLAZA_p_Columns[i].CALLAZA_p_Value;
					callaza_l_dt.Rows.Add( callaza_l_dr);
				}
			}
			// Passes false, so result rows are appended after any rows the matrix already holds.
			CALLAZA_m_SetMatrixFromDataTable( callaza_l_dt, false);
		}

		/// <summary>Fills the matrix from a table (cleared first when asked); columns are matched as in CALLAZA_m_SetMatrixFromDataSupply.</summary>
		public void CALLAZA_m_SetMatrixFromDataTable( DataTable callaza_a_dt, bool callaza_a_bClear)
		{
			SAPbouiCOM.Matrix callaza_l_Matrix = CALLAZA_p_SboMatrix;
			if( callaza_a_bClear) callaza_l_Matrix.Clear();
			// The map holds, for each matrix column, the index of the table column feeding it, or
			// -1 for none.
			int callaza_l_iCols = callaza_l_Matrix.Columns.Count;
			int[] callaza_l_aiSource = new int[callaza_l_iCols];
			bool callaza_l_bByName = false;
			for( int k = 0; k < callaza_l_iCols; k++)
			{
				SAPbouiCOM.Column callaza_l_Col = callaza_l_Matrix.Columns.Item( k);
				callaza_l_aiSource[k] = callaza_a_dt.Columns.IndexOf( callaza_l_Col.UniqueID);
				// A bound column that misses by UID is tried by its alias, so a query can name its
				// fields by table field.
				if( callaza_l_aiSource[k] < 0 && callaza_l_Col.DataBind.DataBound) callaza_l_aiSource[k] = callaza_a_dt.Columns.IndexOf( callaza_l_Col.DataBind.Alias);
				// One match by name is enough to turn off the positional fallback. Matrix columns
				// "A","B" with table columns "B","X" fill only B, from table column 0.
				callaza_l_bByName |= callaza_l_aiSource[k] >= 0;
			}
			// No column matched: table columns "X","Y" fill matrix columns 0 and 1 in order, and a
			// third matrix column gets -1 and stays empty.
			if( !callaza_l_bByName) for( int k = 0; k < callaza_l_iCols; k++) callaza_l_aiSource[k] = k < callaza_a_dt.Columns.Count ? k : -1;
			foreach( DataRow callaza_l_dr in callaza_a_dt.Rows)
			{
				// AddRow(1, -1) appends one row at the end, so RowCount right after it is that
				// row's 1-based number.
				callaza_l_Matrix.AddRow( 1, -1);
				int callaza_l_iRow = callaza_l_Matrix.RowCount;
				// Convert.ToString with the invariant culture turns DBNull into "" and writes
				// numbers with a dot.
				for( int k = 0; k < callaza_l_iCols; k++)
					if( callaza_l_aiSource[k] >= 0) CALLAZA_m_CellSet( callaza_l_Matrix.Columns.Item( k), callaza_l_iRow, Convert.ToString( callaza_l_dr[callaza_l_aiSource[k]], System.Globalization.CultureInfo.InvariantCulture));
			}
		}

		/// <summary>The matrix rows as a table whose columns are named by the matrix column UIDs.</summary>
		public DataTable CALLAZA_m_GetRecords()
		{
			SAPbouiCOM.Matrix callaza_l_Matrix = CALLAZA_p_SboMatrix;
			// The table is named by the matrix's item UID, and its columns are named by the column
			// UIDs.
			DataTable callaza_l_dt = new DataTable( callaza_i_SboItem.UniqueID);
			for( int k = 0; k < callaza_l_Matrix.Columns.Count; k++) callaza_l_dt.Columns.Add( callaza_l_Matrix.Columns.Item( k).UniqueID);
			// Rows run from 1 to RowCount, as the client numbers them.
			for( int r = 1; r <= callaza_l_Matrix.RowCount; r++)
			{
				DataRow callaza_l_dr = callaza_l_dt.NewRow();
				for( int k = 0; k < callaza_l_Matrix.Columns.Count; k++) callaza_l_dr[k] = CALLAZA_m_CellGet( callaza_l_Matrix.Columns.Item( k), r);
				callaza_l_dt.Rows.Add( callaza_l_dr);
			}
			return callaza_l_dt;
		}
	}

	/// <summary>The matrices of a form by UID.</summary>
	public class CALLAZA_Matrixes
	{
		private Dictionary<string, CALLAZA_Matrix> callaza_i_dMatrixes = new Dictionary<string, CALLAZA_Matrix>( StringComparer.OrdinalIgnoreCase);
		/// <summary>
		/// A second matrix under the same UID replaces the first, unlike CALLAZA_Items, which keeps
		/// the first.
		/// </summary>
		internal void CALLAZA_m_Add( string callaza_a_sUID, CALLAZA_Matrix callaza_a_clsMatrix) { callaza_i_dMatrixes[callaza_a_sUID] = callaza_a_clsMatrix;}
		public CALLAZA_Matrix this[string callaza_a_sUID]
		{
			get
			{
				CALLAZA_Matrix callaza_l_clsMatrix;
				// An unknown UID gives null, not an exception.
				return callaza_i_dMatrixes.TryGetValue( callaza_a_sUID, out callaza_l_clsMatrix) ? callaza_l_clsMatrix : null;
			}
		}
		public int Count { get{ return callaza_i_dMatrixes.Count;}}
	}

	/// <summary>A value written with a record besides the items (key, table, field, value).</summary>
	public class CALLAZA_AdditiveValue
	{
		public CALLAZA_AdditiveValue( string callaza_a_sName, string callaza_a_sUserTable, string callaza_a_sFieldName, string callaza_a_sValue)
		{
			// A null table or value becomes empty, so CALLAZA_RecordAdapter.CALLAZA_m_Fill can
			// trim and compare the table without a null check. Name and field are kept as given.
			CALLAZA_p_Name = callaza_a_sName; CALLAZA_p_UserTable = callaza_a_sUserTable ?? string.Empty;
			CALLAZA_p_FieldName = callaza_a_sFieldName; CALLAZA_p_Value = callaza_a_sValue ?? string.Empty;
		}
		public string CALLAZA_p_Name { get; private set;}
		public string CALLAZA_p_UserTable { get; private set;}
		public string CALLAZA_p_FieldName { get; private set;}
		public string CALLAZA_p_Value { get; private set;}
	}

	/// <summary>The additive values of a form, one per name (a later one replaces it).</summary>
	public class CALLAZA_AdditiveValues : IEnumerable
	{
		private List<CALLAZA_AdditiveValue> callaza_i_lValues = new List<CALLAZA_AdditiveValue>();

		public void CALLAZA_m_Add( string callaza_a_sName, string callaza_a_sUserTable, string callaza_a_sFieldName, string callaza_a_sValue)
		{
			// Names are compared ordinal and case-sensitive, so "Key" and "key" are two entries.
			// The replacement goes to the end of the list.
			callaza_i_lValues.RemoveAll( x => x.CALLAZA_p_Name == callaza_a_sName);
			callaza_i_lValues.Add( new CALLAZA_AdditiveValue( callaza_a_sName, callaza_a_sUserTable, callaza_a_sFieldName, callaza_a_sValue));
		}
		public void Clear() { callaza_i_lValues.Clear();}
		public int Count { get{ return callaza_i_lValues.Count;}}
		/// <summary>
		/// Enumerates a copy, as CALLAZA_Items does, so the values can be changed during a loop.
		/// </summary>
		public IEnumerator GetEnumerator() { return callaza_i_lValues.ToArray().GetEnumerator();}
	}
}
