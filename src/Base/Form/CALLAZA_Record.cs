using System;
using System.Collections;

namespace CALLAZA.Base.Record
{
	/// <summary>Outcome of a record operation.</summary>
	public class CALLAZA_RecordResult
	{
		private bool callaza_i_bIsError;
		private string callaza_i_sErrorDescription;

		public CALLAZA_RecordResult( bool callaza_a_bIsError, string callaza_a_sErrorDescription)
		{
			callaza_i_bIsError = callaza_a_bIsError;
			callaza_i_sErrorDescription = callaza_a_sErrorDescription ?? string.Empty;
		}

		public bool CALLAZA_p_IsError { get{ return callaza_i_bIsError;}}
		public string CALLAZA_p_ErrorDescription { get{ return callaza_i_sErrorDescription;}}
		public string CALLAZA_p_ErrorMsg { get{ return callaza_i_sErrorDescription;}}
	}

	/// <summary>
	/// One record of a user table written through the DI API's user-table object: Code, Name and the user fields set
	/// with CALLAZA_m_SetUserFieldAndValue (values as the DI object's field values, never inside SQL text).
	/// </summary>
	public class CALLAZA_Record : IDisposable
	{
		private SAPbobsCOM.Company callaza_i_SboCompany;
		private string callaza_i_sUserTableName;
		private string callaza_i_sCode = string.Empty;
		private string callaza_i_sName;
		private ArrayList callaza_i_alUserFields = new ArrayList();
		private ArrayList callaza_i_alUserValues = new ArrayList();

		/// <param name="callaza_a_sUserTableName">user table name without "@"</param>
		public CALLAZA_Record( SAPbobsCOM.Company callaza_a_SboCompany, string callaza_a_sUserTableName)
		{
			callaza_i_SboCompany = callaza_a_SboCompany;
			callaza_i_sUserTableName = callaza_a_sUserTableName.TrimStart( '@');
		}

		public string CALLAZA_p_Code { get{ return callaza_i_sCode;} set{ callaza_i_sCode = value ?? string.Empty;}}
		/// <summary>The Name column; null leaves a stored record's Name as it is.</summary>
		public string CALLAZA_p_Name { get{ return callaza_i_sName;} set{ callaza_i_sName = value;}}
		public ArrayList CALLAZA_p_UserFields { get{ return callaza_i_alUserFields;}}
		public ArrayList CALLAZA_p_UserValues { get{ return callaza_i_alUserValues;}}

		/// <summary>Sets (or replaces) the value a user field gets on Add or Update.</summary>
		public void CALLAZA_m_SetUserFieldAndValue( string callaza_a_sField, string callaza_a_sValue)
		{
			int callaza_l_iIndex = callaza_i_alUserFields.IndexOf( callaza_a_sField);
			if( callaza_l_iIndex >= 0) callaza_i_alUserValues[callaza_l_iIndex] = callaza_a_sValue;
			else
			{
				callaza_i_alUserFields.Add( callaza_a_sField);
				callaza_i_alUserValues.Add( callaza_a_sValue);
			}
		}

		private SAPbobsCOM.UserTable CALLAZA_m_Table()
		{
			return callaza_i_SboCompany.UserTables.Item( callaza_i_sUserTableName);
		}

		private void CALLAZA_m_Fill( SAPbobsCOM.UserTable callaza_a_Table)
		{
			if( callaza_i_sName != null) callaza_a_Table.Name = callaza_i_sName;
			for( int i = 0; i < callaza_i_alUserFields.Count; i++)
				callaza_a_Table.UserFields.Fields.Item( callaza_i_alUserFields[i].ToString()).Value = callaza_i_alUserValues[i];
		}

		/// <summary>Adds the record (Name defaults to Code).</summary>
		public CALLAZA_RecordResult CALLAZA_m_Add()
		{
			try
			{
				SAPbobsCOM.UserTable callaza_l_Table = CALLAZA_m_Table();
				callaza_l_Table.Code = callaza_i_sCode;
				callaza_l_Table.Name = callaza_i_sName ?? callaza_i_sCode;
				CALLAZA_m_Fill( callaza_l_Table);
				return CALLAZA.Base.Error.CALLAZA_DIError.CALLAZA_m_Result( callaza_i_SboCompany, callaza_l_Table.Add());
			}
			catch( Exception ex)
			{
				return new CALLAZA_RecordResult( true, ex.Message);
			}
		}

		/// <summary>Reads the stored record of CALLAZA_p_Code and writes the set fields into it.</summary>
		public CALLAZA_RecordResult CALLAZA_m_Update() { return CALLAZA_m_Stored( false);}

		/// <summary>Removes the stored record of CALLAZA_p_Code.</summary>
		public CALLAZA_RecordResult CALLAZA_m_Remove() { return CALLAZA_m_Stored( true);}

		private CALLAZA_RecordResult CALLAZA_m_Stored( bool callaza_a_bRemove)
		{
			try
			{
				SAPbobsCOM.UserTable callaza_l_Table = CALLAZA_m_Table();
				if( !callaza_l_Table.GetByKey( callaza_i_sCode)) return CALLAZA.Base.Error.CALLAZA_DIError.CALLAZA_m_Result( callaza_i_SboCompany, -1);
				if( !callaza_a_bRemove) CALLAZA_m_Fill( callaza_l_Table);
				return CALLAZA.Base.Error.CALLAZA_DIError.CALLAZA_m_Result( callaza_i_SboCompany, callaza_a_bRemove ? callaza_l_Table.Remove() : callaza_l_Table.Update());
			}
			catch( Exception ex)
			{
				return new CALLAZA_RecordResult( true, ex.Message);
			}
		}

		public void Dispose()
		{
			callaza_i_alUserFields.Clear();
			callaza_i_alUserValues.Clear();
		}
	}
}
