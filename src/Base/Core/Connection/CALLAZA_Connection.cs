using System;

namespace CALLAZA.Base.Connection
{
	/// <summary>
	/// Connection to the client (UI API, by the connection string the client gave the add-on) and, through it,
	/// to the company database (DI API, the client's own connected company).
	/// </summary>
	public static class CALLAZA_Connection
	{
		/// <summary>Connects to the running client and returns its Application.</summary>
		public static SAPbouiCOM.Application CALLAZA_m_ConnectUI( string callaza_a_sConnectionString)
		{
			SAPbouiCOM.SboGuiApi callaza_l_GuiApi = new SAPbouiCOM.SboGuiApi();
			callaza_l_GuiApi.Connect( callaza_a_sConnectionString);
			return callaza_l_GuiApi.GetApplication( -1);
		}

		/// <summary>The DI company the client is connected to (single sign-on).</summary>
		public static SAPbobsCOM.Company CALLAZA_m_ConnectDI( SAPbouiCOM.Application callaza_a_SboApplication)
		{
			SAPbobsCOM.Company callaza_l_Company = (SAPbobsCOM.Company)callaza_a_SboApplication.Company.GetDICompany();
			if( callaza_l_Company == null) throw new Exception( "The client gave the add-on no company");
			// A company object the add-on disconnected before (company change) is connected again.
			if( !callaza_l_Company.Connected && callaza_l_Company.Connect() != 0) throw new Exception( "The add-on could not connect to the company database: " + callaza_l_Company.GetLastErrorDescription());
			return callaza_l_Company;
		}

		/// <summary>Disconnects the DI company if it is connected.</summary>
		public static void CALLAZA_m_DisconnectDI( SAPbobsCOM.Company callaza_a_SboCompany)
		{
			if( callaza_a_SboCompany != null && callaza_a_SboCompany.Connected) callaza_a_SboCompany.Disconnect();
		}
	}
}
