using System;
using System.Text;
using SAPbouiCOM;
using CALLAZA.Base.DataSupply;
using CALLAZA.Base.Record;

namespace CALLAZA.Base.Form
{
	/// <summary>
	/// The records a form shows: the rows of a query, a 0-based current record and its display, each result column
	/// going into the form's item of the same UID.
	/// </summary>
	public class CALLAZA_FormDataSupply
	{
		private CALLAZA_Form callaza_i_clsForm;
		private CALLAZA.Base.Documents.CALLAZA_RecordSet callaza_i_clsRecords;

		public CALLAZA_FormDataSupply( CALLAZA_Form callaza_a_clsForm)
		{
			callaza_i_clsForm = callaza_a_clsForm;
			callaza_i_clsRecords = new CALLAZA.Base.Documents.CALLAZA_RecordSet( callaza_a_clsForm.CALLAZA_p_SboCompany);
		}

		/// <summary>The query rows (null before the first query).</summary>
		public CALLAZA_DataSupply CALLAZA_p_DataSupply { get{ return callaza_i_clsRecords.CALLAZA_p_DataSupply;}}
		public int CALLAZA_p_RecordCount { get{ return callaza_i_clsRecords.CALLAZA_p_Count;}}
		public int CALLAZA_p_CurrentRecord { get{ return callaza_i_clsRecords.CALLAZA_p_Current;}}
		/// <summary>When true, every move and display runs the query again first, so the record shown is the stored one.</summary>
		public bool CALLAZA_p_AlwaysRefreshRecord { get; set;}

		/// <summary>Runs the query, keeps it for CALLAZA_m_RefreshDataSupply and shows the first record.</summary>
		public CALLAZA_DataSupply CALLAZA_m_GetDataSupply( string callaza_a_sSelect)
		{
			CALLAZA_DataSupply callaza_l_Data = callaza_i_clsRecords.CALLAZA_m_Load( callaza_a_sSelect);
			if( callaza_i_clsRecords.CALLAZA_p_Count > 0) CALLAZA_m_Show( 0);
			return callaza_l_Data;
		}

		/// <summary>Runs the kept query again without touching the items; the current record stays.</summary>
		public void CALLAZA_m_RefreshDataSupply()
		{
			callaza_i_clsRecords.CALLAZA_m_Reload();
		}

		public void CALLAZA_m_MoveFirst() { CALLAZA_m_RefreshItemsValues( 0);}
		public void CALLAZA_m_MovePrevious() { CALLAZA_m_RefreshItemsValues( callaza_i_clsRecords.CALLAZA_p_Current - 1);}
		public void CALLAZA_m_MoveNext() { CALLAZA_m_RefreshItemsValues( callaza_i_clsRecords.CALLAZA_p_Current + 1);}
		public void CALLAZA_m_MoveLast() { CALLAZA_m_RefreshItemsValues( callaza_i_clsRecords.CALLAZA_p_Count - 1);}

		/// <summary>Makes a record current (kept within the records) and shows it.</summary>
		public void CALLAZA_m_RefreshItemsValues( int callaza_a_iRecord)
		{
			if( CALLAZA_p_AlwaysRefreshRecord) callaza_i_clsRecords.CALLAZA_m_Reload();
			if( callaza_i_clsRecords.CALLAZA_p_Count == 0) return;
			CALLAZA_m_Show( callaza_a_iRecord);
		}

		public void CALLAZA_m_RefreshItemsValues() { CALLAZA_m_RefreshCurrentItemsValues();}
		public void CALLAZA_m_RefreshCurrentItemsValues() { CALLAZA_m_RefreshItemsValues( callaza_i_clsRecords.CALLAZA_p_Current);}

		/// <summary>Runs a query and writes its first row into the items (the form's records and cursor stay).</summary>
		public void CALLAZA_m_SetItemsValuesFromRecord( string callaza_a_sSelect)
		{
			using( CALLAZA_DataSupply callaza_l_Data = new CALLAZA_DataSupply( callaza_i_clsForm.CALLAZA_p_SboCompany, callaza_a_sSelect))
			{
				if( callaza_l_Data.CALLAZA_p_Rows.Count > 0) CALLAZA_m_SetItems( callaza_l_Data.CALLAZA_p_Rows[0]);
			}
		}

		private void CALLAZA_m_Show( int callaza_a_iRecord)
		{
			callaza_i_clsRecords.CALLAZA_p_Current = callaza_a_iRecord;
			CALLAZA_m_SetItems( callaza_i_clsRecords.CALLAZA_m_Row( callaza_i_clsRecords.CALLAZA_p_Current));
			callaza_i_clsForm.CALLAZA_p_Items.CALLAZA_m_ResetItemsChangedProperty();
			// A stored record is shown unchanged.
			if( callaza_i_clsForm.CALLAZA_p_SboForm.Mode != BoFormMode.fm_OK_MODE) callaza_i_clsForm.CALLAZA_m_ModeOk();
		}

		private void CALLAZA_m_SetItems( CALLAZA_Row callaza_a_Row)
		{
			if( callaza_a_Row == null) return;
			foreach( CALLAZA_Column callaza_l_Column in callaza_a_Row.CALLAZA_p_Columns)
			{
				CALLAZA_Item callaza_l_clsItem = callaza_i_clsForm.CALLAZA_p_Items[callaza_l_Column.CALLAZA_p_Name];
				if( callaza_l_clsItem != null) callaza_l_clsItem.CALLAZA_p_ValueConverted = callaza_l_Column.CALLAZA_p_Value;
			}
		}
	}

	/// <summary>
	/// Writes a form's record through the DI user-table object: establish (a row with a new key before editing),
	/// insert, update, delete, and the mandatory test. Keys: the table's key field (its first user field) holds the key,
	/// Code holds it zero-padded to 8 digits and Name = Code.
	/// </summary>
	public class CALLAZA_FormDataProcess
	{
		private CALLAZA_Form callaza_i_clsForm;

		public CALLAZA_FormDataProcess( CALLAZA_Form callaza_a_clsForm)
		{
			callaza_i_clsForm = callaza_a_clsForm;
		}

		/// <summary>True while the form's row exists only because it was established and not yet updated.</summary>
		public bool CALLAZA_p_RecordOnlyEstablished { get; private set;}

		private SAPbobsCOM.Company CALLAZA_p_SboCompany { get{ return callaza_i_clsForm.CALLAZA_p_SboCompany;}}

		private string CALLAZA_m_KeyField( string callaza_a_sTable)
		{
			return CALLAZA.Base.User.CALLAZA_UserTables.CALLAZA_m_GetKeyField( CALLAZA_p_SboCompany, callaza_a_sTable);
		}

		private CALLAZA_Record CALLAZA_m_NewRecord( string callaza_a_sTable, string callaza_a_sKey)
		{
			CALLAZA_Record callaza_l_Record = new CALLAZA_Record( CALLAZA_p_SboCompany, callaza_a_sTable);
			callaza_l_Record.CALLAZA_p_Code = CALLAZA.DODB.CALLAZA_Keys.CALLAZA_m_Code( callaza_a_sKey);
			return callaza_l_Record;
		}

		public CALLAZA_RecordResult CALLAZA_m_RecordEstablish( string callaza_a_sTable, out string callaza_a_sNewKey)
		{
			return CALLAZA_m_RecordEstablish( callaza_a_sTable, out callaza_a_sNewKey, null, null);
		}

		/// <summary>Adds a row with a new key and the given items and additive values; it counts as only established.</summary>
		public CALLAZA_RecordResult CALLAZA_m_RecordEstablish( string callaza_a_sTable, out string callaza_a_sNewKey, CALLAZA_Items callaza_a_Items, CALLAZA_AdditiveValues callaza_a_Additive)
		{
			CALLAZA_RecordResult callaza_l_Result = CALLAZA_m_RecordInsert( callaza_a_sTable, out callaza_a_sNewKey, callaza_a_Items, callaza_a_Additive);
			if( !callaza_l_Result.CALLAZA_p_IsError) CALLAZA_p_RecordOnlyEstablished = true;
			return callaza_l_Result;
		}

		/// <summary>Adds a row with a new key and the given items and additive values.</summary>
		public CALLAZA_RecordResult CALLAZA_m_RecordInsert( string callaza_a_sTable, out string callaza_a_sNewKey, CALLAZA_Items callaza_a_Items, CALLAZA_AdditiveValues callaza_a_Additive)
		{
			callaza_a_sNewKey = string.Empty;
			try
			{
				string callaza_l_sKeyField = CALLAZA_m_KeyField( callaza_a_sTable);
				string callaza_l_sKey = CALLAZA.DODB.CALLAZA_Keys.CALLAZA_m_NextKey( CALLAZA_p_SboCompany, callaza_a_sTable, callaza_l_sKeyField == string.Empty ? "Code" : callaza_l_sKeyField);
				using( CALLAZA_Record callaza_l_Record = CALLAZA_m_NewRecord( callaza_a_sTable, callaza_l_sKey))
				{
					if( callaza_l_sKeyField != string.Empty) callaza_l_Record.CALLAZA_m_SetUserFieldAndValue( callaza_l_sKeyField, callaza_l_sKey);
					// A new row is tied to its parent records: the form's foreign keys go with it, changed or not.
					CALLAZA_Items callaza_l_Keys = new CALLAZA_Items();
					foreach( CALLAZA_Item callaza_l_Item in callaza_i_clsForm.CALLAZA_p_ForeignKeysItems) callaza_l_Keys.CALLAZA_m_Add( callaza_l_Item);
					CALLAZA.Base.Adapter.CALLAZA_RecordAdapter.CALLAZA_m_Fill( CALLAZA_p_SboCompany, callaza_l_Record, callaza_a_sTable, callaza_l_sKeyField, callaza_l_Keys, null);
					CALLAZA.Base.Adapter.CALLAZA_RecordAdapter.CALLAZA_m_Fill( CALLAZA_p_SboCompany, callaza_l_Record, callaza_a_sTable, callaza_l_sKeyField, callaza_a_Items, callaza_a_Additive);
					CALLAZA_RecordResult callaza_l_Result = callaza_l_Record.CALLAZA_m_Add();
					if( !callaza_l_Result.CALLAZA_p_IsError) callaza_a_sNewKey = callaza_l_sKey;
					return callaza_l_Result;
				}
			}
			catch( Exception ex)
			{
				return new CALLAZA_RecordResult( true, ex.Message);
			}
		}

		public CALLAZA_RecordResult CALLAZA_m_RecordUpdate( string callaza_a_sTable, string callaza_a_sKey, CALLAZA_Items callaza_a_Items)
		{
			return CALLAZA_m_RecordUpdate( callaza_a_sTable, callaza_a_sKey, callaza_a_Items, null);
		}

		/// <summary>Writes the given items and the table's additive values into the row of the key; it is then a saved row.</summary>
		public CALLAZA_RecordResult CALLAZA_m_RecordUpdate( string callaza_a_sTable, string callaza_a_sKey, CALLAZA_Items callaza_a_Items, CALLAZA_AdditiveValues callaza_a_Additive)
		{
			try
			{
				using( CALLAZA_Record callaza_l_Record = CALLAZA_m_NewRecord( callaza_a_sTable, callaza_a_sKey))
				{
					CALLAZA.Base.Adapter.CALLAZA_RecordAdapter.CALLAZA_m_Fill( CALLAZA_p_SboCompany, callaza_l_Record, callaza_a_sTable, CALLAZA_m_KeyField( callaza_a_sTable), callaza_a_Items, callaza_a_Additive);
					CALLAZA_RecordResult callaza_l_Result = callaza_l_Record.CALLAZA_m_Update();
					if( !callaza_l_Result.CALLAZA_p_IsError) CALLAZA_p_RecordOnlyEstablished = false;
					return callaza_l_Result;
				}
			}
			catch( Exception ex)
			{
				return new CALLAZA_RecordResult( true, ex.Message);
			}
		}

		/// <summary>Removes the row of the key.</summary>
		public CALLAZA_RecordResult CALLAZA_m_RecordDelete( string callaza_a_sTable, string callaza_a_sKey)
		{
			using( CALLAZA_Record callaza_l_Record = CALLAZA_m_NewRecord( callaza_a_sTable, callaza_a_sKey))
			{
				CALLAZA_RecordResult callaza_l_Result = callaza_l_Record.CALLAZA_m_Remove();
				if( !callaza_l_Result.CALLAZA_p_IsError) CALLAZA_p_RecordOnlyEstablished = false;
				return callaza_l_Result;
			}
		}

		/// <summary>False, with one line per empty mandatory item (its message, else its UID), when one is empty.</summary>
		public bool CALLAZA_m_TestMandatoryItems( out string callaza_a_sErrorMessage)
		{
			StringBuilder callaza_l_sb = new StringBuilder();
			foreach( CALLAZA_Item callaza_l_clsItem in callaza_i_clsForm.CALLAZA_p_Items)
			{
				if( !callaza_l_clsItem.CALLAZA_p_Mandatory || callaza_l_clsItem.CALLAZA_p_Value.Trim() != string.Empty) continue;
				if( callaza_l_sb.Length > 0) callaza_l_sb.Append( "\r\n");
				callaza_l_sb.Append( callaza_l_clsItem.CALLAZA_p_MandatoryErrMsg != string.Empty ? callaza_l_clsItem.CALLAZA_p_MandatoryErrMsg : callaza_l_clsItem.CALLAZA_p_ItemUID);
			}
			callaza_a_sErrorMessage = callaza_l_sb.ToString();
			return callaza_l_sb.Length == 0;
		}
	}
}
