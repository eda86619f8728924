using System;
using System.Collections;
using System.Collections.Generic;
using CALLAZA.Base.DataSupply;
using CALLAZA.Base.Form;

namespace CALLAZA.Base.Document
{
	/// <summary>
	/// What a loaded form definition says about its record, read from its main table (the form's first DB data source):
	/// the primary-key item (the item whose UID ends in "@", else the item bound to the main table's key field) and the
	/// foreign-key items (items bound to main-table fields that are other user tables' key fields), in item order.
	/// </summary>
	public class CALLAZA_FormDefinition
	{
		private CALLAZA_Item callaza_i_clsPrimaryKeyItem;
		private List<CALLAZA_Item> callaza_i_lForeignKeysItems = new List<CALLAZA_Item>();

		public CALLAZA_FormDefinition( SAPbouiCOM.Form callaza_a_SboForm, SAPbobsCOM.Company callaza_a_SboCompany, CALLAZA_Items callaza_a_Items)
		{
			string callaza_l_sMainTable = string.Empty;
			if( callaza_a_SboForm.DataSources.DBDataSources.Count > 0)
				callaza_l_sMainTable = callaza_a_SboForm.DataSources.DBDataSources.Item( 0).TableName.TrimStart( '@');
			foreach( CALLAZA_Item callaza_l_Item in callaza_a_Items)
			{
				if( callaza_l_Item.CALLAZA_p_ItemUID.EndsWith( "@")) { callaza_i_clsPrimaryKeyItem = callaza_l_Item; break;}
			}
			if( callaza_l_sMainTable == string.Empty || callaza_a_SboCompany == null) return;
			string callaza_l_sKeyField = CALLAZA.Base.User.CALLAZA_UserTables.CALLAZA_m_GetKeyField( callaza_a_SboCompany, callaza_l_sMainTable);
			foreach( CALLAZA_Item callaza_l_Item in callaza_a_Items)
			{
				string callaza_l_sField = CALLAZA.Base.Adapter.CALLAZA_RecordAdapter.CALLAZA_m_FieldOf( callaza_a_SboCompany, callaza_l_Item, callaza_l_sMainTable);
				if( callaza_l_sField == string.Empty) continue;
				if( string.Equals( callaza_l_sField, callaza_l_sKeyField, StringComparison.OrdinalIgnoreCase))
				{
					if( callaza_i_clsPrimaryKeyItem == null) callaza_i_clsPrimaryKeyItem = callaza_l_Item;
				}
				else if( callaza_l_Item != callaza_i_clsPrimaryKeyItem && CALLAZA.Base.User.CALLAZA_UserTables.CALLAZA_m_IsForeignKey( callaza_a_SboCompany, callaza_l_sMainTable, callaza_l_sField))
					callaza_i_lForeignKeysItems.Add( callaza_l_Item);
			}
		}

		public CALLAZA_Item CALLAZA_p_PrimaryKeyItem { get{ return callaza_i_clsPrimaryKeyItem;}}
		public List<CALLAZA_Item> CALLAZA_p_ForeignKeysItems { get{ return callaza_i_lForeignKeysItems;}}
	}
}

namespace CALLAZA.Base.Documents
{
	/// <summary>The records a form browses: the query text, its rows and the 0-based current record.</summary>
	public class CALLAZA_RecordSet
	{
		private SAPbobsCOM.Company callaza_i_SboCompany;
		private string callaza_i_sSelect;
		private CALLAZA_DataSupply callaza_i_clsDataSupply;
		private int callaza_i_iCurrent;

		public CALLAZA_RecordSet( SAPbobsCOM.Company callaza_a_SboCompany)
		{
			callaza_i_SboCompany = callaza_a_SboCompany;
		}

		public CALLAZA_DataSupply CALLAZA_p_DataSupply { get{ return callaza_i_clsDataSupply;}}
		public int CALLAZA_p_Count { get{ return callaza_i_clsDataSupply == null ? 0 : callaza_i_clsDataSupply.CALLAZA_p_Rows.Count;}}
		public int CALLAZA_p_Current { get{ return callaza_i_iCurrent;} set{ callaza_i_iCurrent = Math.Max( 0, Math.Min( value, CALLAZA_p_Count - 1));}}

		/// <summary>Runs a new query; the cursor goes to the first record.</summary>
		public CALLAZA_DataSupply CALLAZA_m_Load( string callaza_a_sSelect)
		{
			callaza_i_sSelect = callaza_a_sSelect;
			callaza_i_iCurrent = 0;
			CALLAZA_m_Reload();
			return callaza_i_clsDataSupply;
		}

		/// <summary>Runs the query again; the cursor stays (within the new count).</summary>
		public void CALLAZA_m_Reload()
		{
			if( callaza_i_sSelect == null) return;
			if( callaza_i_clsDataSupply != null) callaza_i_clsDataSupply.Dispose();
			callaza_i_clsDataSupply = new CALLAZA_DataSupply( callaza_i_SboCompany, callaza_i_sSelect);
			CALLAZA_p_Current = callaza_i_iCurrent;
		}

		public CALLAZA_Row CALLAZA_m_Row( int callaza_a_iIndex)
		{
			return callaza_a_iIndex >= 0 && callaza_a_iIndex < CALLAZA_p_Count ? callaza_i_clsDataSupply.CALLAZA_p_Rows[callaza_a_iIndex] : null;
		}
	}
}

namespace CALLAZA.Base.Adapter
{
	/// <summary>Maps a form's items and additive values to the fields of a user-table record.</summary>
	public static class CALLAZA_RecordAdapter
	{
		/// <summary>
		/// The field of the table an item holds: its bound field when it is bound to the table, else (user data source
		/// or unbound) the field the UID names, CALLAZA_&lt;kind&gt;&lt;X&gt; → U_CALLAZA_&lt;X&gt; ('@' and pane digits dropped), when the
		/// table has it; empty otherwise.
		/// </summary>
		public static string CALLAZA_m_FieldOf( SAPbobsCOM.Company callaza_a_SboCompany, CALLAZA_Item callaza_a_Item, string callaza_a_sTable)
		{
			CALLAZA.Base.Struct.CALLAZA_ItemInfo callaza_l_Info = callaza_a_Item.CALLAZA_p_ItemInfo;
			if( callaza_l_Info.CALLAZA_m_IsBoundTo( callaza_a_sTable))
				return callaza_l_Info.CALLAZA_p_Alias.StartsWith( "U_", StringComparison.OrdinalIgnoreCase) ? callaza_l_Info.CALLAZA_p_Alias : string.Empty;
			if( callaza_l_Info.CALLAZA_p_DataBound && callaza_l_Info.CALLAZA_p_TableName != string.Empty) return string.Empty;
			// Labels, buttons, folders and the like hold no value of the record (CALLAZA_LUJ, CALLAZA_BUJ are not U_CALLAZA_UJ).
			switch( callaza_l_Info.CALLAZA_p_Type)
			{
				case SAPbouiCOM.BoFormItemTypes.it_EDIT: case SAPbouiCOM.BoFormItemTypes.it_EXTEDIT: case SAPbouiCOM.BoFormItemTypes.it_COMBO_BOX:
				case SAPbouiCOM.BoFormItemTypes.it_CHECK_BOX: case SAPbouiCOM.BoFormItemTypes.it_OPTION_BUTTON: break;
				default: return string.Empty;
			}
			string callaza_l_sUID = callaza_a_Item.CALLAZA_p_ItemUID;
			const string callaza_c_sPrefix = "CALLAZA_";
			if( !callaza_l_sUID.StartsWith( callaza_c_sPrefix) || callaza_l_sUID.Length < callaza_c_sPrefix.Length + 2) return string.Empty;
			string callaza_l_sName = callaza_l_sUID.Substring( callaza_c_sPrefix.Length + 1).TrimEnd( '@');
			List<string> callaza_l_lFields = CALLAZA.Base.User.CALLAZA_UserTables.CALLAZA_m_GetFields( callaza_a_SboCompany, callaza_a_sTable);
			foreach( string callaza_l_sCandidate in new string[] { callaza_l_sName, callaza_l_sName.TrimEnd( '0', '1', '2', '3', '4', '5', '6', '7', '8', '9')})
			{
				string callaza_l_sField = "U_CALLAZA_" + callaza_l_sCandidate;
				if( callaza_l_lFields.Exists( x => string.Equals( x, callaza_l_sField, StringComparison.OrdinalIgnoreCase))) return callaza_l_sField;
			}
			return string.Empty;
		}

		/// <summary>Puts the items' neutral values and the table's additive values into the record (the key field excepted).</summary>
		public static void CALLAZA_m_Fill( SAPbobsCOM.Company callaza_a_SboCompany, CALLAZA.Base.Record.CALLAZA_Record callaza_a_Record, string callaza_a_sTable, string callaza_a_sKeyField, CALLAZA_Items callaza_a_Items, CALLAZA_AdditiveValues callaza_a_Additive)
		{
			if( callaza_a_Items != null)
			{
				foreach( CALLAZA_Item callaza_l_Item in callaza_a_Items)
				{
					string callaza_l_sField = CALLAZA_m_FieldOf( callaza_a_SboCompany, callaza_l_Item, callaza_a_sTable);
					if( callaza_l_sField == string.Empty || string.Equals( callaza_l_sField, callaza_a_sKeyField, StringComparison.OrdinalIgnoreCase)) continue;
					callaza_a_Record.CALLAZA_m_SetUserFieldAndValue( callaza_l_sField, callaza_l_Item.CALLAZA_p_ValueConverted);
				}
			}
			if( callaza_a_Additive == null) return;
			foreach( CALLAZA_AdditiveValue callaza_l_Value in callaza_a_Additive)
			{
				if( string.Equals( callaza_l_Value.CALLAZA_p_UserTable.TrimStart( '@'), callaza_a_sTable.TrimStart( '@'), StringComparison.OrdinalIgnoreCase))
					callaza_a_Record.CALLAZA_m_SetUserFieldAndValue( callaza_l_Value.CALLAZA_p_FieldName, callaza_l_Value.CALLAZA_p_Value);
			}
		}
	}
}
