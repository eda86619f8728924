using System;

namespace CALLAZA.Base.BaseForm
{
	/// <summary>
	/// The program's own window: the root of the add-on's form classes and, used directly, the window that hosts the
	/// report viewer.
	/// </summary>
	public class CALLAZA_BaseForm : System.Windows.Forms.Form
	{
	}
}

namespace CALLAZA.Base.VirtualForm
{
	/// <summary>The layer between the program's window and CALLAZA_Form.</summary>
	public class CALLAZA_VirtualForm : CALLAZA.Base.BaseForm.CALLAZA_BaseForm
	{
	}
}

namespace CALLAZA.Base.SubForm
{
	/// <summary>The form that opened a picker or find window (one for the whole add-on, as only one is open at a time).</summary>
	public static class CALLAZA_CallerForms
	{
		private static CALLAZA.Base.Form.CALLAZA_Form callaza_i_clsCallerForm;

		public static CALLAZA.Base.Form.CALLAZA_Form CALLAZA_p_CallerForm
		{
			get{ return callaza_i_clsCallerForm;}
			set{ callaza_i_clsCallerForm = value;}
		}
	}
}

namespace CALLAZA.Base.Report
{
	/// <summary>Messages of the form machinery in the client's status bar.</summary>
	public static class CALLAZA_StatusBar
	{
		public static void CALLAZA_m_Show( SAPbouiCOM.Application callaza_a_SboApplication, string callaza_a_sText, bool callaza_a_bIsError)
		{
			if( callaza_a_SboApplication == null || string.IsNullOrEmpty( callaza_a_sText)) return;
			callaza_a_SboApplication.SetStatusBarMessage( callaza_a_sText, SAPbouiCOM.BoMessageTime.bmt_Short, callaza_a_bIsError);
		}
	}
}

namespace CALLAZA.Base.Error
{
	/// <summary>The DI API's last error as a record result.</summary>
	public static class CALLAZA_DIError
	{
		public static CALLAZA.Base.Record.CALLAZA_RecordResult CALLAZA_m_Result( SAPbobsCOM.Company callaza_a_SboCompany, int callaza_a_iRetCode)
		{
			if( callaza_a_iRetCode == 0) return new CALLAZA.Base.Record.CALLAZA_RecordResult( false, string.Empty);
			int callaza_l_iCode;
			string callaza_l_sMsg;
			callaza_a_SboCompany.GetLastError( out callaza_l_iCode, out callaza_l_sMsg);
			if( string.IsNullOrEmpty( callaza_l_sMsg)) callaza_l_sMsg = "DI API error " + callaza_a_iRetCode;
			return new CALLAZA.Base.Record.CALLAZA_RecordResult( true, callaza_l_iCode + ": " + callaza_l_sMsg);
		}
	}
}
