using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Xml;
using CALLAZA.Base.DataSupply;
using CALLAZA.Base.Form;

namespace CALLAZA.Base.AddOn
{
	/// <summary>
	/// Base of an add-on: its names, codes and directories, the connection to the client (UI API) and to the company
	/// (DI API), the company tests, the licence state, the forms it opens and the dispatch of the client's events.
	/// </summary>
	public abstract partial class CALLAZA_AddOn
	{
		#region Declaration
		private static readonly string[] callaza_c_asRecordMenus = { "1281", "1282", "1283", "1288", "1289", "1290", "1291", "1292", "1293"};

		private string callaza_i_sAddOnName, callaza_i_sAddOnPrefix, callaza_i_sAddOnStartUpPath;
		private string callaza_i_sFormsDirectoryPath, callaza_i_sMenuDirectoryPath, callaza_i_sCodeListDirectoryPath;
		private string callaza_i_sMessagesDirectoryPath, callaza_i_sReportsDirectoryPath, callaza_i_sRptDirectoryPath, callaza_i_sSchemaDirectoryPath;
		private string callaza_i_sSqlSourceDirectoryPath, callaza_i_sImagesDirectoryPath, callaza_i_sTemplatesDirectoryPath;
		private string callaza_i_sPrefixNamespace2, callaza_i_sAddOnCode;
		private int callaza_i_iTablePrefix;
		private string callaza_i_sApplicationMode = "RELEASE";

		private SAPbouiCOM.Application callaza_i_SboApplication;
		private SAPbobsCOM.Company callaza_i_SboCompany;
		private CALLAZA.Base.Bussiness.CALLAZA_Bussiness callaza_i_clsBussiness;
		private CALLAZA.Base.Menu.CALLAZA_Menu callaza_i_clsMenu;
		private CALLAZA_Form callaza_i_clsForm;

		private bool callaza_i_bHandleUserForms;
		private int callaza_i_iFormCounter;
		private Dictionary<string, CALLAZA_Form> callaza_i_dForms = new Dictionary<string, CALLAZA_Form>();
		private Dictionary<CALLAZA_Form, string> callaza_i_dUserFormHandlers = new Dictionary<CALLAZA_Form, string>();
		private Dictionary<string, string> callaza_i_dModalChildren = new Dictionary<string, string>();
		private Hashtable callaza_i_htModuls = new Hashtable();
		private Hashtable callaza_i_htSubModuls = new Hashtable();
		#endregion

		/// <summary>
		/// Stores the names and the directories (start-up path + directory, each ending in a separator), connects to
		/// the client with the connection string it gave (callaza_a_sConnectMode) and to its company, and loads the
		/// message texts for the client's language.
		/// </summary>
		/// <param name="callaza_a_iTablePrefix">2007 Database 2004</param>
		protected CALLAZA_AddOn( string callaza_a_sAddOnName, string callaza_a_sAddOnPrefix, string callaza_a_sConnectMode, string callaza_a_sApplicationStartUpPath, string callaza_a_sFormsDirectory, string callaza_a_sMenuDirectory, string callaza_a_sCodeListDirectory, string callaza_a_sHelpDirectory, string callaza_a_sMessagesDirectory, string callaza_a_sReportsDirectory, string callaza_a_sRptDirectory, string callaza_a_sSchemaDirectory, string callaza_a_sSqlSourceDirectory, string callaza_a_sImagesDirectory, string callaza_a_sTemplatesDirectory, string callaza_a_sPrefixNamespace2, string callaza_a_sAddOnCode, int callaza_a_iTablePrefix)
		{
			callaza_i_sAddOnName = callaza_a_sAddOnName;
			callaza_i_sAddOnPrefix = callaza_a_sAddOnPrefix;
			callaza_i_sAddOnStartUpPath = CALLAZA_m_DirPath( callaza_a_sApplicationStartUpPath, "");
			callaza_i_sFormsDirectoryPath = CALLAZA_m_DirPath( callaza_i_sAddOnStartUpPath, callaza_a_sFormsDirectory);
			callaza_i_sMenuDirectoryPath = CALLAZA_m_DirPath( callaza_i_sAddOnStartUpPath, callaza_a_sMenuDirectory);
			callaza_i_sCodeListDirectoryPath = CALLAZA_m_DirPath( callaza_i_sAddOnStartUpPath, callaza_a_sCodeListDirectory);
			callaza_i_sMessagesDirectoryPath = CALLAZA_m_DirPath( callaza_i_sAddOnStartUpPath, callaza_a_sMessagesDirectory);
			callaza_i_sReportsDirectoryPath = CALLAZA_m_DirPath( callaza_i_sAddOnStartUpPath, callaza_a_sReportsDirectory);
			callaza_i_sRptDirectoryPath = CALLAZA_m_DirPath( callaza_i_sAddOnStartUpPath, callaza_a_sRptDirectory);
			callaza_i_sSchemaDirectoryPath = CALLAZA_m_DirPath( callaza_i_sAddOnStartUpPath, callaza_a_sSchemaDirectory);
			callaza_i_sSqlSourceDirectoryPath = CALLAZA_m_DirPath( callaza_i_sAddOnStartUpPath, callaza_a_sSqlSourceDirectory);
			callaza_i_sImagesDirectoryPath = CALLAZA_m_DirPath( callaza_i_sAddOnStartUpPath, callaza_a_sImagesDirectory);
			callaza_i_sTemplatesDirectoryPath = CALLAZA_m_DirPath( callaza_i_sAddOnStartUpPath, callaza_a_sTemplatesDirectory);
			callaza_i_sPrefixNamespace2 = callaza_a_sPrefixNamespace2 ?? string.Empty;
			callaza_i_sAddOnCode = callaza_a_sAddOnCode;
			callaza_i_iTablePrefix = callaza_a_iTablePrefix;

			callaza_i_SboApplication = CALLAZA.Base.Connection.CALLAZA_Connection.CALLAZA_m_ConnectUI( callaza_a_sConnectMode);
			callaza_i_SboCompany = CALLAZA.Base.Connection.CALLAZA_Connection.CALLAZA_m_ConnectDI( callaza_i_SboApplication);
			AppDomain.CurrentDomain.UnhandledException += CALLAZA_m_UnhandledException;
			this.CALLAZA_m_HandleVseobecneNastavenia();
		}

		private static string CALLAZA_m_DirPath( string callaza_a_sBase, string callaza_a_sDir)
		{
			string callaza_l_sPath = callaza_a_sBase + ( callaza_a_sDir ?? string.Empty);
			return callaza_l_sPath.EndsWith( Path.DirectorySeparatorChar.ToString()) || callaza_l_sPath.EndsWith( "/") || callaza_l_sPath.EndsWith( "\\") ? callaza_l_sPath : callaza_l_sPath + Path.DirectorySeparatorChar;
		}

		#region Properties
		public string CALLAZA_p_AddOnName { get{ return callaza_i_sAddOnName;}}
		public string CALLAZA_p_AddOnPrefix { get{ return callaza_i_sAddOnPrefix;}}
		public string CALLAZA_p_AddOnCode { get{ return callaza_i_sAddOnCode;}}
		/// <summary>Prefix of the framework's names (tables, fields, menu UIDs).</summary>
		public string CALLAZA_p_PrefixNamespace { get{ return "CALLAZA_";}}
		/// <summary>Second prefix given by the add-on ("" for none).</summary>
		public string CALLAZA_p_PrefixNamespace2 { get{ return callaza_i_sPrefixNamespace2;}}
		public int CALLAZA_p_TablePrefix { get{ return callaza_i_iTablePrefix;}}
		public string CALLAZA_p_ApplicationMode { get{ return callaza_i_sApplicationMode;} set{ callaza_i_sApplicationMode = value;}}
		public string CALLAZA_p_AddOnStartUpPath { get{ return callaza_i_sAddOnStartUpPath;}}
		public string CALLAZA_p_MenuDirectoryPath { get{ return callaza_i_sMenuDirectoryPath;}}
		public string CALLAZA_p_CodeListDirectoryPath { get{ return callaza_i_sCodeListDirectoryPath;}}
		/// <summary>Code-list UDF files are kept with the code lists.</summary>
		public string CALLAZA_p_CodeListUdfDirectoryPath { get{ return callaza_i_sCodeListDirectoryPath;}}
		public string CALLAZA_p_ReportsDirectoryPath { get{ return callaza_i_sReportsDirectoryPath;}}
		public string CALLAZA_p_RptDirectoryPath { get{ return callaza_i_sRptDirectoryPath;}}
		public string CALLAZA_p_SchemaDirectoryPath { get{ return callaza_i_sSchemaDirectoryPath;}}
		public string CALLAZA_p_SqlSourceDirectoryPath { get{ return callaza_i_sSqlSourceDirectoryPath;}}
		public string CALLAZA_p_ImagesDirectoryPath { get{ return callaza_i_sImagesDirectoryPath;}}
		public string CALLAZA_p_TemplatesDirectoryPath { get{ return callaza_i_sTemplatesDirectoryPath;}}
		public string CALLAZA_p_FormsExtension { get{ return ".srf";}}
		public string CALLAZA_p_MenuExtension { get{ return ".xml";}}
		public string CALLAZA_p_SqlSourceExtension { get{ return ".xml";}}
		public string CALLAZA_p_SchemaExtension { get{ return ".xsd";}}
		public string CALLAZA_p_CodeListExtension { get{ return ".xml";}}
		public string CALLAZA_p_RptExtension { get{ return ".rpt";}}
		public string CALLAZA_p_MessagesExtension { get{ return ".xml";}}
		/// <summary>Framework settings table (name without '@').</summary>
		public string CALLAZA_p_TableNAS { get{ return CALLAZA_p_PrefixNamespace + "NAS";}}
		/// <summary>Modules table (name without '@').</summary>
		public string CALLAZA_p_TableMODUL { get{ return CALLAZA_p_PrefixNamespace + "MODUL";}}

		public bool CALLAZA_p_Sec { get; set;}
		public StreamWriter CALLAZA_p_LogDEBUGDF { get; set;}
		public string CALLAZA_p_AddOnOwner { get; set;}
		public string CALLAZA_p_AddOnVersion { get; set;}
		public string CALLAZA_p_CompanyFileVersion { get; set;}
		public string CALLAZA_p_CompanySPFileVersion { get; set;}
		public string CALLAZA_p_CompanyOBFileVersion { get; set;}
		public bool CALLAZA_p_AddonVersionChanged { get; set;}
		public string CALLAZA_p_LngSpecCL { get; set;}
		public string CALLAZA_p_CompanyCLVersionRef { get; set;}
		/// <summary>Code-list version stored in the company (set by TestCodeList and the import).</summary>
		public string CALLAZA_p_CompanyCLVersionCur { get; set;}
		public bool CALLAZA_p_CompanyTestOK { get; set;}
		public bool CALLAZA_p_CompanySPTestOK { get; set;}
		public bool CALLAZA_p_CompanyOBTestOK { get; set;}
		public bool CALLAZA_p_CompanyCLTestOK { get; set;}
		public bool CALLAZA_p_LngSpecTestOK { get; set;}
		public string CALLAZA_p_LngSpecTestError { get; set;}
		public bool CALLAZA_p_AddOnAllOK { get; set;}
		public bool CALLAZA_p_VerifyLicence { get; set;}
		/// <summary>Modules: code → "free;demo;description".</summary>
		public Hashtable CALLAZA_p_Moduls { get{ return callaza_i_htModuls;} set{ callaza_i_htModuls = value ?? new Hashtable();}}
		/// <summary>Submodules: "code;subcode" → "free;demo;description".</summary>
		public Hashtable CALLAZA_p_SubModuls { get{ return callaza_i_htSubModuls;} set{ callaza_i_htSubModuls = value ?? new Hashtable();}}
		/// <summary>Text the next CALLAZA_m_SetStatusBarMessage shows.</summary>
		public string CALLAZA_p_Message { get; set;}

		public SAPbouiCOM.Application CALLAZA_p_SboApplication { get{ return callaza_i_SboApplication;}}
		public SAPbobsCOM.Company CALLAZA_p_SboCompany { get{ return callaza_i_SboCompany;}}
		/// <summary>The add-on's business helper (it registers itself when created).</summary>
		public CALLAZA.Base.Bussiness.CALLAZA_Bussiness CALLAZA_p_Bussiness { get{ return callaza_i_clsBussiness;} internal set{ callaza_i_clsBussiness = value;}}
		public CALLAZA.Base.Menu.CALLAZA_Menu CALLAZA_p_Menu { get{ return callaza_i_clsMenu;} set{ callaza_i_clsMenu = value;}}
		/// <summary>The form created last.</summary>
		public CALLAZA_Form CALLAZA_p_Form { get{ return callaza_i_clsForm;} set{ callaza_i_clsForm = value;}}
		/// <summary>UID of the form being created; the form binds to it in its constructor.</summary>
		internal string CALLAZA_p_LoadingFormUID { get; set;}
		#endregion

		#region Overridables
		/// <summary>Creates the add-on's menu object.</summary>
		protected abstract CALLAZA.Base.Menu.CALLAZA_Menu CALLAZA_m_LoaderCallazaMenu( string callaza_a_sMenuName);
		/// <summary>Creates the class of a form whose definition was just loaded.</summary>
		protected abstract CALLAZA_Form CALLAZA_m_LoaderCallazaForms( string callaza_a_sFormName, object callaza_a_ParentObject);
		/// <summary>Adapts a form definition before it is loaded.</summary>
		protected virtual string CALLAZA_m_AssignSboFormEvent( string callaza_a_sFormSRF) { return callaza_a_sFormSRF;}
		/// <summary>The client switched to another company.</summary>
		protected virtual void CALLAZA_m_CompanyChanged() { CALLAZA_m_CompanyDisconnect(); CALLAZA_m_CompanyTestConnectivity();}
		/// <summary>The client shuts down.</summary>
		protected virtual void CALLAZA_m_ShutDown() { CALLAZA_m_CompanyDisconnect(); System.Windows.Forms.Application.Exit();}
		/// <summary>The client's server connection ended.</summary>
		protected virtual void CALLAZA_m_ServerTerminition() { CALLAZA_m_CompanyDisconnect(); System.Windows.Forms.Application.Exit();}
		/// <summary>The client's language changed: the messages are read again and the menu is removed to be built in the new language.</summary>
		protected virtual void CALLAZA_m_LanguageChanged()
		{
			CALLAZA_Lang.CALLAZA_m_LoadMessages( callaza_i_sAddOnCode, callaza_i_sMessagesDirectoryPath, CALLAZA_p_MessagesExtension, callaza_i_SboApplication.Language);
			if( callaza_i_clsMenu != null) callaza_i_clsMenu.CALLAZA_m_UnLoadCallazaMenu();
		}
		/// <summary>Demo state from the licences.</summary>
		public abstract void CALLAZA_m_UseDemoSetting();
		public abstract void CALLAZA_m_UseDemoSettingT();
		public abstract void CALLAZA_m_UseDemoSettingF();
		#endregion

		#region Connection, settings
		public void CALLAZA_m_CompanyDisconnect()
		{
			CALLAZA.Base.Connection.CALLAZA_Connection.CALLAZA_m_DisconnectDI( callaza_i_SboCompany);
		}

		/// <summary>Connects again to the company the client is connected to now.</summary>
		public void CALLAZA_m_CompanyTestConnectivity()
		{
			callaza_i_SboCompany = CALLAZA.Base.Connection.CALLAZA_Connection.CALLAZA_m_ConnectDI( callaza_i_SboApplication);
		}

		/// <summary>General settings: message language and the client's licence numbers.</summary>
		public void CALLAZA_m_HandleVseobecneNastavenia()
		{
			CALLAZA_Lang.CALLAZA_m_LoadMessages( callaza_i_sAddOnCode, callaza_i_sMessagesDirectoryPath, CALLAZA_p_MessagesExtension, callaza_i_SboApplication.Language);
			CALLAZA_m_GetSboLicence( false);
		}

		public void CALLAZA_m_SetCultureInfoUS()
		{
			Thread.CurrentThread.CurrentCulture = new CultureInfo( "en-US");
		}

		public void CALLAZA_m_SetStatusBarMessage( SAPbouiCOM.BoMessageTime callaza_a_Time)
		{
			CALLAZA_m_SetStatusBarMessage( callaza_a_Time, true);
		}
		/// <summary>Shows CALLAZA_p_Message in the client's status bar.</summary>
		public void CALLAZA_m_SetStatusBarMessage( SAPbouiCOM.BoMessageTime callaza_a_Time, bool callaza_a_bIsError)
		{
			callaza_i_SboApplication.SetStatusBarMessage( CALLAZA_p_Message ?? string.Empty, callaza_a_Time, callaza_a_bIsError);
		}

		/// <summary>Status-bar notice of a failure in the add-on.</summary>
		internal void CALLAZA_m_ReportError( string callaza_a_sWhat, Exception callaza_a_ex)
		{
			// An unreadable menu description (it is encrypted) is said plainly.
			if( callaza_a_ex.Message.StartsWith( "Menu File or Schema not found")) callaza_a_sWhat = "the menu description cannot be read here (encrypted resource), the menu is not built";
			try{ callaza_i_SboApplication.SetStatusBarMessage( callaza_i_sAddOnName + ": " + callaza_a_sWhat + ": " + callaza_a_ex.Message, SAPbouiCOM.BoMessageTime.bmt_Short, true);}
			catch( Exception) {}
		}

		/// <summary>A failure that ended one of the add-on's threads is shown in the status bar.</summary>
		private void CALLAZA_m_UnhandledException( object sender, UnhandledExceptionEventArgs e)
		{
			Exception callaza_l_ex = e.ExceptionObject as Exception;
			if( callaza_l_ex != null) CALLAZA_m_ReportError( "failed", callaza_l_ex);
		}
		#endregion

		#region Menu
		/// <summary>Builds the add-on's menu again (creating the menu object the first time).</summary>
		public void CALLAZA_m_RefreshMenu()
		{
			try
			{
				if( callaza_i_clsMenu == null)
				{
					callaza_i_clsMenu = CALLAZA_m_LoaderCallazaMenu( CALLAZA_p_PrefixNamespace + callaza_i_sAddOnCode + "_Menu");
					callaza_i_clsMenu.CALLAZA_m_SetMenuInfoGroups();
				}
				else
				{
					callaza_i_clsMenu.CALLAZA_m_UnLoadCallazaMenu();
				}
				callaza_i_clsMenu.CALLAZA_m_LoadCallazaMenu();
			}
			catch( Exception ex)
			{
				CALLAZA_m_ReportError( "menu", ex);
			}
		}

		/// <summary>Removes the add-on's menu; the next refresh creates a new menu object.</summary>
		public void CALLAZA_m_DeleteMenu()
		{
			if( callaza_i_clsMenu == null) return;
			try{ callaza_i_clsMenu.CALLAZA_m_UnLoadCallazaMenu();}
			finally{ callaza_i_clsMenu = null;}
		}
		#endregion

		#region Forms
		/// <summary>Loads a form definition and creates its class; see the 3-argument form.</summary>
		public CALLAZA_Form CALLAZA_m_CreateForm( string callaza_a_sFormName, object callaza_a_ParentObject)
		{
			return CALLAZA_m_CreateForm( callaza_a_sFormName, callaza_a_ParentObject, false);
		}

		/// <summary>
		/// Reads &lt;forms dir&gt;&lt;name&gt;.srf, adapts it (CALLAZA_m_AssignSboFormEvent), gives it a unique UID, loads it
		/// into the client, creates its class and runs its load event. A modal form blocks its parent form until it closes.
		/// </summary>
		public CALLAZA_Form CALLAZA_m_CreateForm( string callaza_a_sFormName, object callaza_a_ParentObject, bool callaza_a_bModal)
		{
			string callaza_l_sXml = CALLAZA_m_AssignSboFormEvent( File.ReadAllText( callaza_i_sFormsDirectoryPath + callaza_a_sFormName + CALLAZA_p_FormsExtension));
			string callaza_l_sUID = callaza_a_sFormName + "_" + Interlocked.Increment( ref callaza_i_iFormCounter);
			XmlDocument callaza_l_Doc = new XmlDocument();
			callaza_l_Doc.LoadXml( callaza_l_sXml);
			foreach( XmlElement callaza_l_Form in callaza_l_Doc.GetElementsByTagName( "form")) callaza_l_Form.SetAttribute( "uid", callaza_l_sUID);
			callaza_l_sXml = callaza_l_Doc.OuterXml;
			callaza_i_SboApplication.LoadBatchActions( ref callaza_l_sXml);

			CALLAZA_p_LoadingFormUID = callaza_l_sUID;
			CALLAZA_Form callaza_l_clsForm = CALLAZA_m_LoaderCallazaForms( callaza_a_sFormName, callaza_a_ParentObject);
			if( callaza_l_clsForm == null || CALLAZA_m_FindForm( callaza_l_sUID) != callaza_l_clsForm) return callaza_l_clsForm;
			// An item marked callaza_mandatory="1" is mandatory; its text is the caption of the label linked to it, and a colon.
			// A combo whose definition names a select of the form's SQL file (callaza_validvalues="n") gets its values from it.
			foreach( XmlElement callaza_l_Item in callaza_l_Doc.GetElementsByTagName( "item"))
			{
				if( callaza_l_Item.GetAttribute( "callaza_mandatory") == "1")
				{
					CALLAZA_Item callaza_l_clsItem = callaza_l_clsForm.CALLAZA_p_Items[callaza_l_Item.GetAttribute( "uid")];
					XmlElement callaza_l_Label = (XmlElement)callaza_l_Doc.SelectSingleNode( "//item[@type='8' and @linkto='" + callaza_l_Item.GetAttribute( "uid") + "']");
					callaza_l_clsItem.CALLAZA_p_Mandatory = true;
					if( callaza_l_Label != null) callaza_l_clsItem.CALLAZA_p_MandatoryErrMsg = callaza_l_clsForm.CALLAZA_p_Items[callaza_l_Label.GetAttribute( "uid")].CALLAZA_p_SboStaticText.Caption + ":";
				}
				if( callaza_l_Item.GetAttribute( "callaza_validvalues") == string.Empty) continue;
				callaza_l_clsForm.CALLAZA_m_SetItemValidValuesDB( (SAPbouiCOM.ComboBox)callaza_l_clsForm.CALLAZA_p_SboForm.Items.Item( callaza_l_Item.GetAttribute( "uid")).Specific,
					CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml( callaza_l_clsForm.CALLAZA_p_SqlSourceFileName, int.Parse( callaza_l_Item.GetAttribute( "callaza_validvalues"))), false);
			}

			if( callaza_a_ParentObject == (object)this) lock( callaza_i_dUserFormHandlers) callaza_i_dUserFormHandlers[callaza_l_clsForm] = callaza_a_sFormName;
			CALLAZA_Form callaza_l_clsParent = callaza_a_ParentObject as CALLAZA_Form;
			if( callaza_a_bModal && callaza_l_clsParent != null)
			{
				foreach( KeyValuePair<string, CALLAZA_Form> callaza_l_Entry in CALLAZA_m_GetForms())
				{
					if( callaza_l_Entry.Value == callaza_l_clsParent) lock( callaza_i_dModalChildren) callaza_i_dModalChildren[callaza_l_Entry.Key] = callaza_l_sUID;
				}
			}
			callaza_l_clsForm.CALLAZA_m_RaiseFormLoad();
			return callaza_l_clsForm;
		}

		private List<KeyValuePair<string, CALLAZA_Form>> CALLAZA_m_GetForms()
		{
			lock( callaza_i_dForms) return new List<KeyValuePair<string, CALLAZA_Form>>( callaza_i_dForms);
		}

		/// <summary>A form class registers itself under the UID being loaded.</summary>
		internal void CALLAZA_m_RegisterForm( CALLAZA_Form callaza_a_clsForm)
		{
			lock( callaza_i_dForms) callaza_i_dForms[CALLAZA_p_LoadingFormUID] = callaza_a_clsForm;
		}

		internal void CALLAZA_m_UnregisterForm( CALLAZA_Form callaza_a_clsForm)
		{
			foreach( KeyValuePair<string, CALLAZA_Form> callaza_l_Entry in CALLAZA_m_GetForms())
			{
				if( callaza_l_Entry.Value != callaza_a_clsForm) continue;
				lock( callaza_i_dForms) callaza_i_dForms.Remove( callaza_l_Entry.Key);
				lock( callaza_i_dModalChildren)
				{
					callaza_i_dModalChildren.Remove( callaza_l_Entry.Key);
					foreach( string callaza_l_sParent in new List<string>( callaza_i_dModalChildren.Keys))
						if( callaza_i_dModalChildren[callaza_l_sParent] == callaza_l_Entry.Key) callaza_i_dModalChildren.Remove( callaza_l_sParent);
				}
			}
			lock( callaza_i_dUserFormHandlers) callaza_i_dUserFormHandlers.Remove( callaza_a_clsForm);
		}

		/// <summary>The add-on's form class of a client form UID, null for other forms.</summary>
		internal CALLAZA_Form CALLAZA_m_FindForm( string callaza_a_sFormUID)
		{
			CALLAZA_Form callaza_l_clsForm;
			lock( callaza_i_dForms) return callaza_a_sFormUID != null && callaza_i_dForms.TryGetValue( callaza_a_sFormUID, out callaza_l_clsForm) ? callaza_l_clsForm : null;
		}

		/// <summary>Events of the client's own forms go (true) to the add-on's forms created with the add-on as parent.</summary>
		public void CALLAZA_m_HandleUserForms( bool callaza_a_bHandle)
		{
			callaza_i_bHandleUserForms = callaza_a_bHandle;
		}

		/// <summary>
		/// Closes the forms that handle the client's forms and creates them again, so that they take the company's
		/// current state (used after the database was generated).
		/// </summary>
		public void CALLAZA_m_DeleteUserForms()
		{
			List<KeyValuePair<CALLAZA_Form, string>> callaza_l_lHandlers;
			lock( callaza_i_dUserFormHandlers) callaza_l_lHandlers = new List<KeyValuePair<CALLAZA_Form, string>>( callaza_i_dUserFormHandlers);
			foreach( KeyValuePair<CALLAZA_Form, string> callaza_l_Entry in callaza_l_lHandlers)
			{
				CALLAZA_m_UnregisterForm( callaza_l_Entry.Key);
				try{ callaza_l_Entry.Key.CALLAZA_p_SboForm.Close();}
				catch( Exception) {}
				CALLAZA_m_CreateForm( callaza_l_Entry.Value, this);
			}
		}
		#endregion
	}
}
