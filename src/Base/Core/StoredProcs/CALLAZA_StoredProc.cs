using System;
using System.Collections;
using System.Data;

namespace CALLAZA.Base.StoredProcs
{
	/// <summary>
	/// Runs a stored procedure with EXEC through the DI Recordset; the parameters are positional texts.
	/// </summary>
	public class CALLAZA_StoredProc
	{
		private CALLAZA.Base.AddOn.CALLAZA_AddOn callaza_i_clsAddOn;
		private SAPbobsCOM.Company callaza_i_SboCompany;

		public CALLAZA_StoredProc( CALLAZA.Base.AddOn.CALLAZA_AddOn callaza_a_clsAddOn, SAPbobsCOM.Company callaza_a_SboCompany)
		{
			callaza_i_clsAddOn = callaza_a_clsAddOn;
			callaza_i_SboCompany = callaza_a_SboCompany;
		}

		/// <summary>Runs the procedure; a refusal of the database gives IsError with its text and an empty result table.</summary>
		public CALLAZA_ResultSP CALLAZA_m_RunSP( string callaza_a_sName, ArrayList callaza_a_alParameters)
		{
			return CALLAZA_m_RunSP( callaza_a_sName, callaza_a_alParameters, true);
		}

		/// <summary>As above; with callaza_a_bTableOnError false the result table stays null when the database refuses.</summary>
		public CALLAZA_ResultSP CALLAZA_m_RunSP( string callaza_a_sName, ArrayList callaza_a_alParameters, bool callaza_a_bTableOnError)
		{
			CALLAZA_ResultSP callaza_l_Result = new CALLAZA_ResultSP();
			string callaza_l_sExec = "EXEC " + callaza_a_sName;
			if( callaza_a_alParameters != null)
			{
				for( int i = 0; i < callaza_a_alParameters.Count; i++)
				{
					object callaza_l_Par = callaza_a_alParameters[i];
					callaza_l_sExec += ( i == 0 ? " " : ", ") + ( callaza_l_Par == null ? "NULL" : "N'" + CALLAZA.Base.DataSupply.CALLAZA_DataSupply.CALLAZA_m_ToText( callaza_l_Par).Replace( "'", "''") + "'");
				}
			}
			try
			{
				SAPbobsCOM.Recordset callaza_l_rs = (SAPbobsCOM.Recordset)callaza_i_SboCompany.GetBusinessObject( SAPbobsCOM.BoObjectTypes.BoRecordset);
				callaza_l_rs.DoQuery( callaza_l_sExec);
				callaza_l_Result.CALLAZA_p_ResultTable = CALLAZA.Base.DataBase.CALLAZA_Bussiness.CALLAZA_m_RecordsetToTable( callaza_l_rs);
				// A procedure that reports its own failure returns a non-zero CALLAZA_LogErrCode.
				DataTable callaza_l_dt = callaza_l_Result.CALLAZA_p_ResultTable;
				if( callaza_l_dt.Rows.Count > 0 && callaza_l_dt.Columns.Contains( "CALLAZA_LogErrCode") && callaza_l_dt.Rows[0]["CALLAZA_LogErrCode"].ToString() != "0" && callaza_l_dt.Rows[0]["CALLAZA_LogErrCode"].ToString() != "")
				{
					callaza_l_Result.CALLAZA_p_IsError = true;
					callaza_l_Result.CALLAZA_p_ErrorDescription = callaza_l_dt.Columns.Contains( "CALLAZA_LogErrMsg") ? callaza_l_dt.Rows[0]["CALLAZA_LogErrMsg"].ToString() : callaza_l_dt.Rows[0]["CALLAZA_LogErrCode"].ToString();
				}
			}
			catch( Exception ex)
			{
				callaza_l_Result.CALLAZA_p_IsError = true;
				callaza_l_Result.CALLAZA_p_ErrorDescription = callaza_a_sName + ": " + ex.Message;
				callaza_l_Result.CALLAZA_p_ResultTable = callaza_a_bTableOnError ? new DataTable( callaza_a_sName) : null;
				// The database's refusal is shown to the user whatever the caller (or its thread) does with the result.
				callaza_i_clsAddOn.CALLAZA_m_ReportError( "stored procedure " + callaza_a_sName, ex);
			}
			return callaza_l_Result;
		}
	}

	/// <summary>Result of a stored procedure: error flag and text, and the rows it returned.</summary>
	public class CALLAZA_ResultSP
	{
		private bool callaza_i_bIsError;
		private string callaza_i_sErrorDescription = string.Empty;
		private DataTable callaza_i_dtResult;

		public bool CALLAZA_p_IsError { get{ return callaza_i_bIsError;} set{ callaza_i_bIsError = value;}}
		public string CALLAZA_p_ErrorDescription { get{ return callaza_i_sErrorDescription;} set{ callaza_i_sErrorDescription = value;}}
		/// <summary>Same text as CALLAZA_p_ErrorDescription.</summary>
		public string CALLAZA_p_ErrorMsg { get{ return callaza_i_sErrorDescription;}}
		public DataTable CALLAZA_p_ResultTable { get{ return callaza_i_dtResult;} set{ callaza_i_dtResult = value;}}
	}
}
