/*
 * Checks the current company database when the add-on starts or the company changes, and records
 * the results in the base add-on's status flags. The constructor first reads the embedded Addon
 * resource and sets the security and debug-log mode, then creates the business helper that every
 * later query goes through. It then runs GeneralCompanyInfo0, which probes the version table and
 * tests the tables, language, stored procedures, user objects and code lists. Next it applies the
 * licence and demo setting, and finally runs GeneralCompanyInfo, which loads modules, rates,
 * currency and country and refreshes the menu. GetDBInfo must run before the language and
 * code-list steps, because it sets the version-table name and the 2007/2004 flags they read.
 * LoaderCallazaForms maps a form name to its form class on request.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Reflection;
using SAPbouiCOM;
using SAPbobsCOM;
using CALLAZA.Base;
using CALLAZA.Base.AddOn;
using CALLAZA.Base.DataSupply;
using CALLAZA.Base.Form;
using CALLAZA.Base.Menu;

namespace CALLAZA.AUTOMOBILY
{
	/// <summary>
	/// CALLAZA_AddOn - Classe d'objet AddOn
	/// </summary>
	public class CALLAZA_AddOn: CALLAZA.Base.AddOn.CALLAZA_AddOn
	{
		/// <summary>
		/// Set by GetDBInfo: true only when the version table holds a non-empty language value.
		/// When false, VerifyLngSpec skips the database language check and succeeds at once.
		/// </summary>
		private bool callaza_i_bAddOnLngSpec;
		/// <summary>
		/// Records which layout of version table GetDBInfo found. The 2007 layout is prefix + "VER"
		/// and is filtered by add-on code; the 2004 layout is prefix + add-on prefix + "VER". Both
		/// are reset to false before each probe.
		/// </summary>
		private bool callaza_i_bExist2007, callaza_i_bExist2004;
		/// <summary>
		/// True only when the company's DirectIndirectRate admin value equals the DI API name of
		/// tYES. It is refreshed each time GeneralCompanyInfo runs.
		/// </summary>
		private bool callaza_i_bDirectRate;
		/// <summary>
		/// Assigned in the constructor after GetAddOnInfo has already run. GetAddOnInfo passes
		/// false for decryption, and decryption is the only path in GetResourceDataset that uses
		/// this object.
		/// </summary>
		private CALLAZA_Bussiness callaza_i_clsBussiness;

		/// <summary>callaza_i_sFormName
		/// </summary>
		private string callaza_i_sFormName = "CALLAZA_AddOn";

		/// <summary>
		/// Holds the localized text loaded by TestLngSpec; it is used only to build that method's
		/// out message.
		/// </summary>
		private string callaza_i_sErrMsg = string.Empty;
		/// <summary>
		/// Resource names are appended to the entry-point namespace in GetResourceDataset. The
		/// Company resource is read without decryption.
		/// </summary>
		private string callaza_i_sResourceCompany = "Resources.CALLAZA_Company.xml";
		/// <summary>
		/// Read twice: once in the constructor for versions and the default language, and again in
		/// GetCLInfo for the "clversion" table.
		/// </summary>
		private string callaza_i_sResourceAddOn = "Resources.CALLAZA_Addon.xml";
		/// <summary>
		/// The only resource requested with decryption, so reading it needs the business helper to
		/// exist.
		/// </summary>
		private string callaza_i_sResourceModul = "Resources.CALLAZA_Modul.xml";
		/// <summary>
		/// Set by SetFormFocus before it clicks an item.
		/// </summary>
		private string callaza_i_sCurrentFormName = string.Empty;
		/// <summary>
		/// Version table name without the leading '@', as chosen by GetDBInfo. It is empty until
		/// GetDBInfo runs, and is passed to the stored-procedure, user-object and code-list tests.
		/// </summary>
		private string callaza_i_sAddOnVersionTable = string.Empty;
		/// <summary>
		/// Default language code taken from the "lngspec" column of the Addon resource.
		/// </summary>
		private string callaza_i_sAddOnLngSpec = string.Empty;
		/// <summary>
		/// Language code read from the database version table. GetCLInfo gives it priority over the
		/// resource default.
		/// </summary>
		private string callaza_i_sAddOnLngSpecEx = string.Empty;
		/// <summary>
		/// Always true here. Whenever the add-on is not fully ready, CompanyTestOK is therefore
		/// cleared, even if the company tables passed.
		/// </summary>
		private bool callaza_i_bCompanyForceGen = true;

		/// <summary>
		/// Filled by AddOnSpecific through admin info. It is empty until GeneralCompanyInfo first
		/// runs.
		/// </summary>
		private string callaza_i_sLocalCurrency = "";
		private string callaza_i_sHomeCountry = "";



		/// <summary>CALLAZA_AddOn
		/// </summary>
		/// <param name="callaza_a_sAddOnName">callaza_a_sAddOnName</param>
		/// <param name="callaza_a_sAddOnPrefix">callaza_a_sAddOnPrefix</param>
		/// <param name="callaza_a_sConnectMode">callaza_a_sConnectMode</param>
		/// <param name="callaza_a_sApplicationStartUpPath">callaza_a_sApplicationStartUpPath</param>
		/// <param name="callaza_a_sFormsDirectory">callaza_a_sFormsDirectory</param>
		/// <param name="callaza_a_sMenuDirectory">callaza_a_sMenuDirectory</param>
		/// <param name="callaza_a_sCodeListDirectory">callaza_a_sCodeListDirectory</param>
		/// <param name="callaza_a_sHelpDirectory">callaza_a_sHelpDirectory</param>
		/// <param name="callaza_a_sMessagesDirectory">callaza_a_sMessagesDirectory</param>
		/// <param name="callaza_a_sReportsDirectory">callaza_a_sReportsDirectory</param>
		/// <param name="callaza_a_sRptDirectory">callaza_a_sRptDirectory</param>
		/// <param name="callaza_a_sSchemaDirectory">callaza_a_sSchemaDirectory</param>
		/// <param name="callaza_a_sSqlSourceDirectory">callaza_a_sSqlSourceDirectory</param>
		/// <param name="callaza_a_sImagesDirectory">callaza_a_sImagesDirectory</param>
		/// <param name="callaza_a_sTemplatesDirectory">callaza_a_sTemplatesDirectory</param>
		/// <param name="callaza_a_sPrefixNamespace2">callaza_a_sPrefixNamespace2</param>
		/// <param name="callaza_a_sAddOnCode">callaza_a_sAddOnCode</param>
		/// <param name="callaza_a_iTablePrefix">2007 Database 2004</param>
		/// <returns>Instancie et retourne un objet CALLAZA_AddOn {void}</returns>
		public CALLAZA_AddOn(string callaza_a_sAddOnName, string callaza_a_sAddOnPrefix, string callaza_a_sConnectMode, string callaza_a_sApplicationStartUpPath, string callaza_a_sFormsDirectory, string callaza_a_sMenuDirectory, string callaza_a_sCodeListDirectory, string callaza_a_sHelpDirectory, string callaza_a_sMessagesDirectory, string callaza_a_sReportsDirectory, string callaza_a_sRptDirectory, string callaza_a_sSchemaDirectory, string callaza_a_sSqlSourceDirectory, string callaza_a_sImagesDirectory, string callaza_a_sTemplatesDirectory, string callaza_a_sPrefixNamespace2, string callaza_a_sAddOnCode, int callaza_a_iTablePrefix) : base(callaza_a_sAddOnName, callaza_a_sAddOnPrefix, callaza_a_sConnectMode, callaza_a_sApplicationStartUpPath, callaza_a_sFormsDirectory, callaza_a_sMenuDirectory, callaza_a_sCodeListDirectory, callaza_a_sHelpDirectory, callaza_a_sMessagesDirectory, callaza_a_sReportsDirectory, callaza_a_sRptDirectory, callaza_a_sSchemaDirectory, callaza_a_sSqlSourceDirectory, callaza_a_sImagesDirectory, callaza_a_sTemplatesDirectory, callaza_a_sPrefixNamespace2, callaza_a_sAddOnCode, callaza_a_iTablePrefix)
		{
			//Récupère l.information de l.AddOn
			this.CALLAZA_m_GetAddOnInfo();

			//Mode sécurité
			this.CALLAZA_m_SetSecurity( true);

			//Handle tous les Forms de l.utilisateur
			this.CALLAZA_m_HandleUserForms( true);

			//Sets your private variable of the initial values as default
			this.callaza_i_clsBussiness = new CALLAZA_Bussiness(this);

			//Information initial
			this.CALLAZA_m_GeneralCompanyInfo0();

			//L.AddOn vérifie si la limite of modules or users est atteint
			this.CALLAZA_p_VerifyLicence = true;

			//Setup demo
			this.CALLAZA_m_UseDemoSetting();

			// Must follow UseDemoSetting. It fills the module tables, rates, currency and country,
			// then refreshes the menu. Because it runs before CreateForm, the invisible form
			// created next gets its "€€€" placeholders replaced with the currency read here.
			this.CALLAZA_m_GeneralCompanyInfo();


            // Create invisible Form
			this.CALLAZA_m_CreateForm("CALLAZA_SAPFORM", this);

			//AddOn event
			this.CALLAZA_m_RegistryEvents( true, true, true, false, false);

			//ItemState startup event
			this.CALLAZA_m_RegistryEvents_StatusBarEvent( false);

            // Find standard messages
            CALLAZA_p_Bussiness.CALLAZA_m_ReadStandardMessages();
		}

		/// <summary>
		/// Shared helper used for every database query and admin lookup here. It is null until the
		/// constructor assigns it.
		/// </summary>
		public CALLAZA_Bussiness CALLAZA_p_Bussiness
		{
			get{ return this.callaza_i_clsBussiness;}
		}
		/// <summary>
		/// Written by SetFormFocus and readable by other code holding this add-on.
		/// </summary>
		public string CALLAZA_p_CurrentFormName
		{
			get{ return this.callaza_i_sCurrentFormName;}
			set{ this.callaza_i_sCurrentFormName = value;}
		}
		/// <summary>
		/// Meaningful only after GeneralCompanyInfo has run DirectIndirectRate; before that it is
		/// false.
		/// </summary>
		public bool CALLAZA_p_DirectRate
		{
			get{ return this.callaza_i_bDirectRate;}
		}

		/// <summary>
		/// Company local currency code, read from admin info in AddOnSpecific.
		/// </summary>
		public string CALLAZA_p_LocalCurrency
		{
			get{ return this.callaza_i_sLocalCurrency;}
		}
		/// <summary>
		/// Company country code, read from admin info in AddOnSpecific.
		/// </summary>
		public string CALLAZA_p_HomeCountry
		{
			get{ return this.callaza_i_sHomeCountry;}
		}



		/// <summary>CALLAZA_m_LoaderCallazaMenu
		/// </summary>
		/// <param name="callaza_a_sMenuName">callaza_a_sMenuName</param>
		/// <returns>Retourne l.objet CALLAZA_Menu spécialisé {CALLAZA_Menu}</returns>
		protected override CALLAZA_Menu CALLAZA_m_LoaderCallazaMenu( string callaza_a_sMenuName)
		{
			// The new menu is stored in the base property, so LanguageChanged later reloads this
			// same instance through base.CALLAZA_p_Menu.
			this.CALLAZA_p_Menu = new CALLAZA_SAPMENU( this, callaza_a_sMenuName);

			return this.CALLAZA_p_Menu;
		}

		/// <summary>CALLAZA_m_CompanyChanged
		/// </summary>
		/// <returns>Procédure - Déconnexion et reconnexion of l.AddOn {void}</returns>
		protected override void CALLAZA_m_CompanyChanged()
		{
			// Repeats the constructor's company sequence after tearing down the menu and
			// reconnecting. The version table, flags and test results are recomputed for the new
			// company. Any failure is passed on to the caller.
			try
			{
				//Delete menu of l.ADDON
				this.CALLAZA_m_DeleteMenu();

				//Disconnect l.actual DI-API
				this.CALLAZA_m_CompanyDisconnect();

				//Reconnect l.actual DI-API
				this.CALLAZA_m_CompanyTestConnectivity();

				//Handle normal setup of add-on
				this.CALLAZA_m_HandleVseobecneNastavenia();

				// Must run after reconnecting, so that the version table and test flags describe
				// the new company and not the previous one.
				this.CALLAZA_m_GeneralCompanyInfo0();

				//L.AddOn vérifie si la limite of modules or users est atteint
				this.CALLAZA_p_VerifyLicence = true;

				//Setup demo
				this.CALLAZA_m_UseDemoSetting();

				// Also refreshes the menu, which was deleted at the start of this method.
				this.CALLAZA_m_GeneralCompanyInfo();
			}
			catch( Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>CALLAZA_m_ServerTerminition
		/// </summary>
		/// <returns>Procédure - Fermeture et déconnexion of l.AddOn par force {void}</returns>
		protected override void CALLAZA_m_ServerTerminition()
		{
			// Same steps as ShutDown. The DI API is disconnected before the log is closed and the
			// process exits.
			this.CALLAZA_m_CompanyDisconnect();

			// The log writer exists only when SetSecurity saw DEBUGDF mode, hence the null check.
			// The closing line is an invariant timestamp (yyyy.MM.dd HH:mm:ss), a tab, "Stop
			// Add-on" padded to 16 characters, a tab and 20 dashes. It pairs with the 20 equals
			// signs written at start.
			if( base.CALLAZA_p_LogDEBUGDF != null)
			{
				//Write END in application-log
				this.CALLAZA_p_LogDEBUGDF.WriteLine( System.DateTime.Now.ToString("yyyy.MM.dd HH:mm:ss", System.Globalization.DateTimeFormatInfo.InvariantInfo) + "\t" + "Stop Add-on".PadRight(16) + "\t" + "".PadRight(20,'-'));

				//Close log-file
				this.CALLAZA_p_LogDEBUGDF.Close();
			}
			//Close this application and of all its forms and libraries which are in memory
			System.Windows.Forms.Application.Exit();
		}

		/// <summary>CALLAZA_m_ShutDown
		/// </summary>
		/// <returns>Procédure - Fermeture et déconnexion of l.AddOn {void}</returns>
		protected override void CALLAZA_m_ShutDown()
		{
			// Disconnects first, then writes the stop line and closes the log, and only then exits
			// the Windows Forms application.
			this.CALLAZA_m_CompanyDisconnect();

			if( base.CALLAZA_p_LogDEBUGDF != null)
			{
				//Write END in application-log
				this.CALLAZA_p_LogDEBUGDF.WriteLine( System.DateTime.Now.ToString("yyyy.MM.dd HH:mm:ss", System.Globalization.DateTimeFormatInfo.InvariantInfo) + "\t" + "Stop Add-on".PadRight(16) + "\t" + "".PadRight(20,'-'));

				//Close log-file
				this.CALLAZA_p_LogDEBUGDF.Close();
			}
			//Close this application and of all its forms and libraries which are in memory
			System.Windows.Forms.Application.Exit();
		}

		/// <summary>CALLAZA_m_LanguageChanged
		/// </summary>
		/// <returns>Procédure - Change l.language of l.AddOn {void}</returns>
		protected override void CALLAZA_m_LanguageChanged()
		{
			// The base language change runs first, so the menu reload and message reload below
			// pick up the new language.
			base.CALLAZA_m_LanguageChanged();

			//Reload menu + header
			base.CALLAZA_p_Menu.CALLAZA_m_LoadCallazaMenu();

            // Find standard messages
			CALLAZA_p_Bussiness.CALLAZA_m_ReadStandardMessages();
		}



		/// <summary>CALLAZA_m_SetSecurity
		/// </summary>
		/// <param name="callaza_a_bSecurity">callaza_a_bSecurity</param>
		/// <returns>Procédure - Chiffrer of fichier resourçe si la sécurité est Actif {void}</returns>
		private void CALLAZA_m_SetSecurity( bool callaza_a_bSecurity)
		{
			// The path is uppercased, so the test ignores case. A start-up path such as
			// "...\bin\Debug\" matches and sets the mode to "DEBUG". That replaces any DEBUGDF
			// setting, so the next test then fails and no extended log is opened.
			if( base.CALLAZA_p_AddOnStartUpPath.ToUpper().IndexOf( @"\DEBUG\") > -1)
			{
				//Check if this is a test-application-directory
				base.CALLAZA_p_ApplicationMode = "DEBUG";
			}

			// The log file is opened in append mode, and its path is built by plain concatenation,
			// so the reports directory path must end with a separator.
			if( base.CALLAZA_p_ApplicationMode == "DEBUGDF")
			{
				//Write extended log-file
				this.CALLAZA_p_LogDEBUGDF = new System.IO.StreamWriter( base.CALLAZA_p_ReportsDirectoryPath + "DEBUGDF.LOG", true);
				//Write START in application-log
				this.CALLAZA_p_LogDEBUGDF.WriteLine( System.DateTime.Now.ToString("yyyy.MM.dd HH:mm:ss", System.Globalization.DateTimeFormatInfo.InvariantInfo) + "\t" + "Start Add-on".PadRight(16) + "\t" + "".PadRight(20,'='));
				// Writes the start line out at once instead of leaving it buffered until Close.
				this.CALLAZA_p_LogDEBUGDF.Flush();
			}

			// The constructor always passes true, so Sec is always switched on here. The RELEASE
			// test matters only for a call with false.
			if( callaza_a_bSecurity || base.CALLAZA_p_ApplicationMode == "RELEASE")
			{
				//Setup crypting and decrypting of files
				base.CALLAZA_p_Sec = true;
			}
		}

		/// <summary>CALLAZA_m_GetResourceDataset
		/// </summary>
		/// <param name="callaza_a_sResourceName">callaza_a_sResourceName</param>
		/// <param name="callaza_a_bCrypted">callaza_a_bCrypted</param>
		/// <returns>Retourne le dataset of tables resources dans XML format {DataSet}</returns>
		private DataSet CALLAZA_m_GetResourceDataset( string callaza_a_sResourceName, bool callaza_a_bCrypted)
		{
			// Returns null when no resource has the requested name. Every caller checks for that.
			string callaza_l_sResourceName = string.Empty;
			DataSet callaza_l_dsResource = null;
			Stream callaza_l_SResource = null;
			Assembly callaza_l_Assembly = null;

			try
			{
				//Récupère l.assembly actuel (.exe), déclare .Namespace comme préfixe
				callaza_l_Assembly = Assembly.GetExecutingAssembly();
				// The resource name is the namespace of the entry point's declaring type plus the
				// relative name, e.g. "N" + "." + "Resources.CALLAZA_Addon.xml". The executing
				// assembly must therefore have an entry point.
				callaza_l_sResourceName = callaza_l_Assembly.EntryPoint.DeclaringType.Namespace + "." + callaza_a_sResourceName;

				//Extraire le file embedded à l.aide du namespace
				//Memory of fichier resource of tables valeurs
				callaza_l_SResource = callaza_l_Assembly.GetManifestResourceStream( callaza_l_sResourceName);

				//Vérifier s.il est vide
				if( callaza_l_SResource != null)
				{
					// Decrypts only when the caller asks for it and Sec is on; otherwise the
					// stream is parsed as plain XML. After the constructor Sec is always on, so
					// the Modul resource always takes this path.
					if( callaza_a_bCrypted && base.CALLAZA_p_Sec)
					{
						//Déchiffrer le file
						string callaza_l_sEncryptedFile = CALLAZA_p_Bussiness.CALLAZA_p_GlobalCrypting.CALLAZA_m_DecryptDataG( "A", callaza_l_SResource);
						// The decrypted content is held as a string, so the stream can be closed
						// before parsing.
						callaza_l_SResource.Close();

						//Crée le reader of tables ressources
						StringReader callaza_l_sr = new StringReader( callaza_l_sEncryptedFile);
						callaza_l_dsResource = new DataSet();
						// XmlReadMode.Auto infers the schema, so table and column names come from
						// the XML element names that callers index, such as "Addon" and "modul".
						callaza_l_dsResource.ReadXml( callaza_l_sr, XmlReadMode.Auto);
						callaza_l_sr.Close();
					}
					else
					{
						// Plain path: the XML is read straight from the resource stream, which is
						// closed afterwards.
						callaza_l_dsResource = new DataSet();
						callaza_l_dsResource.ReadXml( callaza_l_SResource, XmlReadMode.Auto);
						callaza_l_SResource.Close();
					}
				}
			}
			catch( Exception ex)
			{
				throw ex;
			}
			finally
			{
				// Only clears the local reference; exceptions from any step above reach the
				// caller.
				callaza_l_Assembly = null;
			}

			// Null when the resource was not found.
			return callaza_l_dsResource;
		}

		/// <summary>CALLAZA_m_GetAddOnInfo
		/// </summary>
		/// <returns>Procédure - S.assurer of récupérer tables valeurs en fonction of code chargé {void}</returns>
		private void CALLAZA_m_GetAddOnInfo()
		{
			// Copies version and language data from the first row of the Addon resource into the
			// base properties and fields. Those values drive the version comparisons and tests in
			// GeneralCompanyInfo0.
			try
			{
				//Fichier resource
				DataSet callaza_l_dsAddOn = this.CALLAZA_m_GetResourceDataset( callaza_i_sResourceAddOn, false);
				// If the resource is absent, the base properties keep whatever values the base
				// class gave them.
				if( callaza_l_dsAddOn != null)
				{
					//Lecture - table resource Addon
					base.CALLAZA_p_AddOnOwner				= callaza_l_dsAddOn.Tables["Addon"].Rows[0]["owner"].ToString();

					//File resource Addon
					base.CALLAZA_p_AddOnVersion				= callaza_l_dsAddOn.Tables["Addon"].Rows[0]["addonversion"].ToString();
					// Expected versions for company tables, stored procedures and user objects.
					// The SP and OB versions are passed to their tests in GeneralCompanyInfo0.
					base.CALLAZA_p_CompanyFileVersion		= callaza_l_dsAddOn.Tables["Addon"].Rows[0]["cmpversion"].ToString();
					base.CALLAZA_p_CompanySPFileVersion	= callaza_l_dsAddOn.Tables["Addon"].Rows[0]["spversion"].ToString();
					base.CALLAZA_p_CompanyOBFileVersion	= callaza_l_dsAddOn.Tables["Addon"].Rows[0]["obversion"].ToString();
					// Default language, later used by VerifyLngSpec and as the second choice in
					// GetCLInfo.
					this.callaza_i_sAddOnLngSpec				= callaza_l_dsAddOn.Tables["Addon"].Rows[0]["lngspec"].ToString();

					//Dispose () resource
					callaza_l_dsAddOn.Dispose();
					callaza_l_dsAddOn = null;
				}
			}
			catch( Exception ex)
			{
				throw ex;
			}
		}
		/// <summary>CALLAZA_m_GetDBInfo
		/// </summary>
		/// <returns>Procédure - S.assurer of récupérer tables valeurs en database SAP {void}</returns>
		private void CALLAZA_m_GetDBInfo()
		{
			//Information par défaut
			this.callaza_i_bExist2004 = false;
			// Reset before probing, so a company change starts clean. AddonVersionChanged starts
			// true, so a company with no readable version table counts as changed and AddOnAllOK
			// becomes false.
			this.callaza_i_bExist2007 = false;
			this.callaza_i_bAddOnLngSpec = false;
			this.callaza_i_sAddOnLngSpecEx = string.Empty;
			base.CALLAZA_p_AddonVersionChanged = true;

			try
			{
				//Tables USER for counter database
				this.callaza_i_sAddOnVersionTable = base.CALLAZA_p_PrefixNamespace + "VER"; //- SAP2007
				// Counts how many of five expected user fields exist on the 2007-style table. OUTB
				// lists user tables without the '@' that CUFD stores in TableID, hence the '@'+
				// join.
				string callaza_l_sRequest = @"SELECT COUNT(CUFD.AliasID) AS pocet FROM OUTB LEFT JOIN CUFD ON '@'+OUTB.TableName=CUFD.TableID " +
					@"WHERE OUTB.TableName='" + this.callaza_i_sAddOnVersionTable + @"' AND CUFD.TableID='@" + this.callaza_i_sAddOnVersionTable + @"' AND CUFD.AliasID IN ('CALLAZA_VRAD','CALLAZA_VRDB','CALLAZA_VSP','CALLAZA_VOB','CALLAZA_LNGM')";
				CALLAZA_DataSupply callaza_l_Data = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply( callaza_l_sRequest);

				// All five fields must exist. The count comes back as text, so it is compared with
				// "5".
				if( callaza_l_Data.CALLAZA_p_Rows.Count == 1 && callaza_l_Data.CALLAZA_p_Rows[0].CALLAZA_p_Columns["pocet"].CALLAZA_p_Value == "5")
				{
					// Picks the row with the highest U_CALLAZA_VER among rows for this add-on
					// code, and returns its language and stored add-on version.
					callaza_l_sRequest = @"SELECT U_CALLAZA_LNGM AS ln,U_CALLAZA_VRAD AS ad FROM [@" + this.callaza_i_sAddOnVersionTable + @"] WHERE U_CALLAZA_VER=(SELECT MAX(U_CALLAZA_VER) FROM [@" + this.callaza_i_sAddOnVersionTable + @"] WHERE U_CALLAZA_ACOD='" + base.CALLAZA_p_AddOnCode + "')"; //- SAP2007
					callaza_l_Data = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply( callaza_l_sRequest);
					if( callaza_l_Data.CALLAZA_p_Rows.Count > 0)
					{
						// The 2007 layout is confirmed only when at least one row exists for this
						// add-on code.
						this.callaza_i_bExist2007 = true;
						this.callaza_i_sAddOnLngSpecEx = callaza_l_Data.CALLAZA_p_Rows[0].CALLAZA_p_Columns["ln"].CALLAZA_p_Value;
						// An empty stored language turns off the database language check in
						// VerifyLngSpec.
						this.callaza_i_bAddOnLngSpec = this.callaza_i_sAddOnLngSpecEx != string.Empty ? true : false;

						string callaza_l_sCurrentVersion = callaza_l_Data.CALLAZA_p_Rows[0].CALLAZA_p_Columns["ad"].CALLAZA_p_Value;
						// Example: stored "2.1" against resource "2.2" gives true, which later
						// makes AddOnAllOK false. Only an exact string match counts as unchanged.
						base.CALLAZA_p_AddonVersionChanged = callaza_l_sCurrentVersion != base.CALLAZA_p_AddOnVersion;
					}
				}

				// The older layout is probed only when the 2007 probe found no usable row.
				if( !this.callaza_i_bExist2007)
				{
					// This table name includes the add-on prefix, and only two fields are required
					// on it.
					this.callaza_i_sAddOnVersionTable = base.CALLAZA_p_PrefixNamespace + base.CALLAZA_p_AddOnPrefix + "VER"; //- SAP2004
					callaza_l_sRequest = @"SELECT COUNT(CUFD.AliasID) AS pocet FROM OUTB LEFT JOIN CUFD ON '@'+OUTB.TableName=CUFD.TableID " +
						@"WHERE OUTB.TableName='" + this.callaza_i_sAddOnVersionTable + @"' AND CUFD.TableID='@" + this.callaza_i_sAddOnVersionTable + @"' AND CUFD.AliasID IN ('CALLAZA_VRAD','CALLAZA_VRDB')";//- SAP2004
					callaza_l_Data = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply( callaza_l_sRequest);
					// Both version fields must exist, so the count must be "2".
					if( callaza_l_Data.CALLAZA_p_Rows.Count == 1 && callaza_l_Data.CALLAZA_p_Rows[0].CALLAZA_p_Columns["pocet"].CALLAZA_p_Value == "2")
					{
						//Verify of UDF< CALLAZA_LNGM > of AddOn an this table
						callaza_l_sRequest = @"SELECT COUNT(*) AS pocet FROM CUFD WHERE TableID='@" + this.callaza_i_sAddOnVersionTable + @"' AND AliasID='" + base.CALLAZA_p_PrefixNamespace + @"LNGM'"; //- SAP2004
						callaza_l_Data = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply( callaza_l_sRequest);
						// Checks for the language field, whose alias is the namespace prefix +
						// "LNGM".
						if( callaza_l_Data.CALLAZA_p_Rows.Count == 1 && callaza_l_Data.CALLAZA_p_Rows[0].CALLAZA_p_Columns["pocet"].CALLAZA_p_Value != "0")
						{
							// This layout has no add-on code filter, so the latest row of the
							// whole table is used.
							callaza_l_sRequest = @"SELECT U_CALLAZA_LNGM AS ln FROM [@" + this.callaza_i_sAddOnVersionTable + @"] WHERE U_CALLAZA_VER=(SELECT MAX(U_CALLAZA_VER) FROM [@" + this.callaza_i_sAddOnVersionTable + @"])";//- SAP2004
							callaza_l_Data = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply( callaza_l_sRequest);
							if( callaza_l_Data.CALLAZA_p_Rows.Count > 0)
							{
								// Set only when a row exists; the language value then decides
								// whether the language check runs.
								this.callaza_i_bExist2004 = true;
								this.callaza_i_sAddOnLngSpecEx = callaza_l_Data.CALLAZA_p_Rows[0].CALLAZA_p_Columns["ln"].CALLAZA_p_Value;
								this.callaza_i_bAddOnLngSpec = this.callaza_i_sAddOnLngSpecEx != string.Empty ? true : false;
							}
						}
						else
						{
							//Will be based on the one found in database in any case
							callaza_l_sRequest = @"SELECT COUNT(*) AS pocet FROM CUFD WHERE TableID='@" + this.callaza_i_sAddOnVersionTable + @"'"; //- SAP2004
							// The table has no language field; any user field on it is enough to
							// count it as a 2004 table.
							callaza_l_Data = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply( callaza_l_sRequest);
							// Here the layout is accepted without a language, so the database
							// language check is turned off.
							if( callaza_l_Data.CALLAZA_p_Rows.Count == 1 && callaza_l_Data.CALLAZA_p_Rows[0].CALLAZA_p_Columns["pocet"].CALLAZA_p_Value != "0")
							{
								//Otherwise read version of database if exists
								this.callaza_i_bExist2004 = true;
								this.callaza_i_bAddOnLngSpec = false;
							}
						}
						// The version comparison for this layout reads the first value of the
						// latest row; it works as in the 2007 case.
						if( this.callaza_i_bExist2004)
						{
							//Vérifier si la version of l.AddOn est changée
							callaza_l_sRequest = @"SELECT U_CALLAZA_VRAD AS ad FROM [@" + this.callaza_i_sAddOnVersionTable + @"] WHERE U_CALLAZA_VER=(SELECT MAX(U_CALLAZA_VER) FROM [@" + this.callaza_i_sAddOnVersionTable + @"])";//- SAP2004
							string callaza_l_sCurrentVersion = this.CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord( callaza_l_sRequest);
							base.CALLAZA_p_AddonVersionChanged = callaza_l_sCurrentVersion != base.CALLAZA_p_AddOnVersion;
						}
					}
				}
			}
			catch( Exception ex)
			{
				throw ex;
			}
		}
		/// <summary>CALLAZA_m_GetCLInfo
		/// </summary>
		/// <returns>Procédure - S.assurer of récupérer of code language {void}</returns>
		private void CALLAZA_m_GetCLInfo()
		{
			// Chooses the language code for code lists, then finds that language's expected
			// code-list version in the Addon resource.
			try
			{
				//code langue available into of l.AddOn
				base.CALLAZA_p_LngSpecCL = string.Empty;
				// Priority: database language, then resource default, then message language.
				// Example: database empty and resource "SK" gives "SK".
				if( this.callaza_i_sAddOnLngSpecEx != string.Empty)
				{
					//Oui ==> Utiliser code langue of l.AddOn
					base.CALLAZA_p_LngSpecCL = this.callaza_i_sAddOnLngSpecEx;
				}
				else
				{
					if( this.callaza_i_sAddOnLngSpec != string.Empty)
					{
						//Oui ==> Utiliser code langue by default en fonction of l.AddOn
						base.CALLAZA_p_LngSpecCL = this.callaza_i_sAddOnLngSpec;
					}
					else
					{
						//Non ==> Utiliser code langue des messages
						base.CALLAZA_p_LngSpecCL = CALLAZA_Lang.CALLAZA_p_MessagesLng;
					}
				}

				//Fichier resource AddOn
				base.CALLAZA_p_CompanyCLVersionRef = string.Empty;
				// The Addon resource is read again here; the constructor's copy was already
				// disposed.
				DataSet callaza_l_dsAddOn = this.CALLAZA_m_GetResourceDataset( callaza_i_sResourceAddOn, false );
				if( callaza_l_dsAddOn != null)
				{
					// The "clversion" table is optional. Without it, or without a matching row,
					// CompanyCLVersionRef stays empty.
					if( callaza_l_dsAddOn.Tables.Contains( "clversion"))
					{
						foreach( DataRow callaza_l_drLngSpec in callaza_l_dsAddOn.Tables["clversion"].Rows)
						{
							// The first row whose language equals the chosen code wins.
							if( callaza_l_drLngSpec["lngspec"].ToString() == base.CALLAZA_p_LngSpecCL)
							{
								base.CALLAZA_p_CompanyCLVersionRef = callaza_l_drLngSpec["version"].ToString();
								break;
							}
						}
					}

					//Dispose () resource
					callaza_l_dsAddOn.Dispose();
					callaza_l_dsAddOn = null;
				}
			}
			catch( Exception ex)
			{
				throw ex;
			}
		}



		/// <summary>CALLAZA_m_VerifyLngSpec
		/// </summary>
		/// <param name="callaza_a_sErrorMessage">callaza_a_sErrorMessage</param>
		/// <returns>Retourne l.état of fichier(s) code de language {bool}</returns>
		private bool CALLAZA_m_VerifyLngSpec( out string callaza_a_sErrorMessage)
		{
			// Returns true when no check is needed or the languages match. The out message is
			// filled only by TestLngSpec on a mismatch.
			bool callaza_l_bIs_OK = false;
			CALLAZA_DataSupply callaza_l_Data = null;
			callaza_a_sErrorMessage = string.Empty;

			try
			{
				// A database check happens only when GetDBInfo found a non-empty stored language.
				if( this.callaza_i_bAddOnLngSpec)
				{
					//Verify of UDF< CALLAZA_LNGM >
					string callaza_l_sRequest = @"SELECT TableID,AliasID FROM CUFD WHERE AliasID='CALLAZA_LNGM'"; //- SAP2007 SAP2004
					// Looks for a field with alias CALLAZA_LNGM on any table. This query uses a
					// DataSupply built on SboCompany directly and is disposed in finally.
					callaza_l_Data = new CALLAZA_DataSupply( this.CALLAZA_p_SboCompany, callaza_l_sRequest);
					// If no such field exists anywhere, the result stays false with an empty
					// message.
					if( callaza_l_Data.CALLAZA_p_Rows.Count > 0)
					{
						// With a resource default language the stored value must match it; without
						// one, any stored value is accepted.
						if( !this.callaza_i_sAddOnLngSpec.Equals( string.Empty))
						{
							//Check it to see whether a database location is made of the compatibility add-on with
							callaza_l_bIs_OK = this.CALLAZA_m_TestLngSpec( this.callaza_i_sAddOnLngSpec, out callaza_a_sErrorMessage);
						}
						else
						{
							callaza_l_bIs_OK = true;
						}
					}
				}
				else
				{
					//No by default of language code into file resource Addon
					callaza_l_bIs_OK = true;
				}
			}
			catch( Exception ex)
			{
				throw ex;
			}
			finally
			{
				// Releases the query object on both the success and exception paths.
				if( callaza_l_Data != null)
				{
					callaza_l_Data.Dispose();
					callaza_l_Data = null;
				}
			}

			return callaza_l_bIs_OK;
		}
		/// <summary>CALLAZA_m_TestLngSpec
		/// </summary>
		/// <param name="callaza_a_sAddOnLngSpec">callaza_a_sAddOnLngSpec</param>
		/// <param name="callaza_a_sErrorMessage">callaza_a_sErrorMessage</param>
		/// <returns>Retourne si le code language of database correspond à l.AddOn {bool}</returns>
		private bool CALLAZA_m_TestLngSpec( string callaza_a_sAddOnLngSpec, out string callaza_a_sErrorMessage)
		{
			bool callaza_l_bIs_OK = false;
			CALLAZA_DataSupply callaza_l_Data = null;
			callaza_a_sErrorMessage = string.Empty;

			try
			{
				string callaza_l_sRequest = "";
				// Same table and filter choice as GetDBInfo, decided by the layout flag it set.
				if( this.callaza_i_bExist2007)
				{
					callaza_l_sRequest = @"SELECT U_CALLAZA_LNGM AS ln FROM [@" + this.callaza_i_sAddOnVersionTable + @"] WHERE U_CALLAZA_VER=(SELECT MAX(U_CALLAZA_VER) FROM [@" + this.callaza_i_sAddOnVersionTable + @"] WHERE U_CALLAZA_ACOD='" + base.CALLAZA_p_AddOnCode + "')"; //- SAP2007
				}
				else if( this.callaza_i_bExist2004)
				{
					callaza_l_sRequest = @"SELECT U_CALLAZA_LNGM AS ln FROM [@" + this.callaza_i_sAddOnVersionTable + @"] WHERE U_CALLAZA_VER=(SELECT MAX(U_CALLAZA_VER) FROM [@" + this.callaza_i_sAddOnVersionTable + @"])";//- SAP2004
				}

				callaza_l_Data = new CALLAZA_DataSupply( this.CALLAZA_p_SboCompany, callaza_l_sRequest);
				// If there are no rows the result stays false and the message stays empty.
				if( callaza_l_Data != null && callaza_l_Data.CALLAZA_p_Rows.Count > 0)
				{
					string callaza_l_sLngSpec = callaza_l_Data.CALLAZA_p_Rows[0].CALLAZA_p_Columns["ln"].CALLAZA_p_Value;

					//Code langue de la database en code court
					switch( callaza_l_sLngSpec)
					{
						// Three-letter database codes are shortened before comparing, e.g. "SVK"
						// becomes "SK" and matches a resource "SK". Other codes are compared
						// unchanged.
						case "SVK":
							callaza_l_sLngSpec = "SK";
							break;
						case "CZE":
							callaza_l_sLngSpec = "CZ";
							break;
					}

					// Exact, case-sensitive string comparison.
					if( callaza_l_sLngSpec == callaza_a_sAddOnLngSpec)
					{
						callaza_l_bIs_OK = true;
					}
					else
					{
						// The message is the localized text for this form and key, followed by the
						// database code and " !". Example: database "CZE" against resource "SK"
						// ends with "CZ !".
						this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness( this.callaza_i_sFormName, "CALLAZA_m_TestLngSpec_01");
						callaza_a_sErrorMessage = this.callaza_i_sErrMsg + callaza_l_sLngSpec + " !";
					}
				}
			}
			catch( Exception ex)
			{
				throw ex;
			}
			finally
			{
				if( callaza_l_Data != null)
				{
					callaza_l_Data.Dispose();
				}
			}

			return callaza_l_bIs_OK;
		}
		/// <summary>CALLAZA_m_DirectIndirectRate
		/// </summary>
		/// <returns>Procédure - Méthode of Calcul of taux of TVA {void}</returns>
		private void CALLAZA_m_DirectIndirectRate()
		{
			string callaza_l_sDirectIndirectRate = string.Empty;
			this.CALLAZA_p_Bussiness.CALLAZA_m_GetAdminInfo( "DirectIndirectRate", ref callaza_l_sDirectIndirectRate);
			// Compared with the enum name "tYES", so any other value, including an empty one,
			// gives false.
			this.callaza_i_bDirectRate = callaza_l_sDirectIndirectRate == SAPbobsCOM.BoYesNoEnum.tYES.ToString();
		}



		/// <summary>CALLAZA_m_GeneralCompanyInfo0
		/// </summary>
		/// <returns>Procédure - S.assurer of récupérer tables valeurs in fonction of code chargé {void}</returns>
		private void CALLAZA_m_GeneralCompanyInfo0()
		{
			//Récupère information of database SAP de l.AddOn pour callaza_i_sAddOnVersionTable
			this.CALLAZA_m_GetDBInfo();

			//Vérifier que nous avons les bonnes table gouvernements chargés
			base.CALLAZA_p_CompanyTestOK = false;
			// The Company resource only has to be present. When the stored version equals the
			// resource version, the tables are taken as correct without running TestCompany.
			DataSet callaza_l_dsCompany = this.CALLAZA_m_GetResourceDataset( this.callaza_i_sResourceCompany, false);
			if( callaza_l_dsCompany != null)
			{
				if( !base.CALLAZA_p_AddonVersionChanged)
				{
					//Test les table gouvernements chargés
					base.CALLAZA_p_CompanyTestOK = true;
				}
				else
				{
					//Test les table gouvernements chargés
					base.CALLAZA_p_CompanyTestOK = this.CALLAZA_m_TestCompany( callaza_l_dsCompany);
				}

				//Dispose () resource
				callaza_l_dsCompany.Dispose();
				callaza_l_dsCompany = null;
			}

			//Vérifier que l.AddOn activé le code langue EN/FR/SK/CZ
			//Vérifier que la version of la localisation est compatible avec l.AddOn
			string callaza_l_sErrorMessage = string.Empty;
			// Depends on the version table and layout flags set by GetDBInfo above.
			base.CALLAZA_p_LngSpecTestOK = this.CALLAZA_m_VerifyLngSpec( out callaza_l_sErrorMessage);
			base.CALLAZA_p_LngSpecTestError = callaza_l_sErrorMessage;

			//Vérifier si les codes langues existent
			this.CALLAZA_m_GetCLInfo();

			//Vérifier que les procédures stockées sont chargées
			base.CALLAZA_p_CompanySPTestOK = this.CALLAZA_m_TestStoredProcedures( base.CALLAZA_p_CompanySPFileVersion, this.callaza_i_sAddOnVersionTable, this.callaza_i_bExist2007, this.callaza_i_bExist2004);

			//Vérifier que les Objets-utilisateurs sont chargés
			base.CALLAZA_p_CompanyOBTestOK = this.CALLAZA_m_TestUserObjects( base.CALLAZA_p_CompanyOBFileVersion, this.callaza_i_sAddOnVersionTable, this.callaza_i_bExist2007, this.callaza_i_bExist2004);

            //Vérifier que les table code langues sont chargés
            DateTime[] callaza_l_dtFileChangeDate = CALLAZA_p_Bussiness.CALLAZA_m_GetNonUserObject( "CALLAZA_FJCLAC");
            // GetNonUserObject must return at least two dates, used as [0] and [1]. The code-list
            // test uses the version reference set by GetCLInfo, so GetCLInfo must run before it.
            base.CALLAZA_p_CompanyCLTestOK = this.CALLAZA_m_TestCodeList( base.CALLAZA_p_CompanyCLVersionRef, this.callaza_i_sAddOnVersionTable, this.callaza_i_bExist2007, this.callaza_i_bExist2004, callaza_l_dtFileChangeDate[0], callaza_l_dtFileChangeDate[1]);

			//Check whether the AddOn is ready to be executed
			base.CALLAZA_p_AddOnAllOK = base.CALLAZA_p_CompanyTestOK && base.CALLAZA_p_CompanySPTestOK && base.CALLAZA_p_CompanyOBTestOK && base.CALLAZA_p_LngSpecTestOK && !base.CALLAZA_p_AddonVersionChanged;
			if( !base.CALLAZA_p_AddOnAllOK)
			{
				if( base.CALLAZA_p_CompanyTestOK)
				{
					// With the force flag always true, any readiness failure also marks the
					// company tables as failed.
					if( this.callaza_i_bCompanyForceGen)
					{
						base.CALLAZA_p_CompanyTestOK = false;
					}
				}
			}
		}
		/// <summary>CALLAZA_m_GeneralCompanyInfo
		/// </summary>
		/// <returns>Procédure - S.assurer of récupérer valeurs depuis fichier resource Add-on and Global configuration variable {void}</returns>
		private void CALLAZA_m_GeneralCompanyInfo()
		{
			//Charge les information in fonction of code clé déjà connus pour l.AddOn
			Hashtable callaza_l_Moduls = new Hashtable();
			// Keys are "code;subcode" for submodules, or "code;" for a module without them.
			Hashtable callaza_l_SubModuls = new Hashtable();

			//Fichier resource Modul
			DataSet callaza_l_dsModul = this.CALLAZA_m_GetResourceDataset( this.callaza_i_sResourceModul, true);
			if( callaza_l_dsModul != null)
			{
				//Modul
				if( callaza_l_dsModul.Tables.Contains( "modul"))
				{
					//Boucle sur language courant
					DataRow[] rows = callaza_l_dsModul.Tables["modul"].Select( "lng='" + CALLAZA_Lang.CALLAZA_p_MessagesLng + "'", "id");
					foreach( DataRow drModul in rows)
					{
						// The value has the form "free;demo;description", keyed by module code. A
						// code repeated for the same language makes Hashtable.Add throw.
						callaza_l_Moduls.Add( drModul["code"].ToString(), drModul["free"].ToString() + ";" + drModul["demo"].ToString() + ";" + drModul["description"].ToString());
						if( callaza_l_dsModul.Tables.Contains( "submodul"))
						{
							//Vérifer si au moins un create a été saisi
							DataRow[] rowsSub = callaza_l_dsModul.Tables["submodul"].Select( "code='" + drModul["code"].ToString() + "' AND lng='" + CALLAZA_Lang.CALLAZA_p_MessagesLng + "'", "id");
							// A module without submodules gets one entry keyed "code;" with value
							// "free;demo;" and no description. Example: code "A", free "Y", demo
							// "N" gives key "A;" and value "Y;N;".
							if( rowsSub.Length > 0)
							{
								//Boucle sur language courant
								foreach( DataRow drSubModul in rowsSub)
								{
									// Key "code;subcode" with value "free;demo;description". A
									// repeated pair throws as above.
									callaza_l_SubModuls.Add( drSubModul["code"].ToString() + ";" + drSubModul["subcode"].ToString(), drSubModul["free"].ToString() + ";" + drSubModul["demo"].ToString() + ";" + drSubModul["description"].ToString());
								}
							}
							else
							{
								//un create
								callaza_l_SubModuls.Add( drModul["code"].ToString() + ";", drModul["free"].ToString() + ";" + drModul["demo"].ToString() + ";");
							}
						}
						else
						{
							//un create
							callaza_l_SubModuls.Add( drModul["code"].ToString() + ";", drModul["free"].ToString() + ";" + drModul["demo"].ToString() + ";");
						}
					}
				}

				//Dispose () resource
				callaza_l_dsModul.Dispose();
				callaza_l_dsModul = null;
			}
			// The base tables are replaced wholesale, and are empty if the resource is absent.
			base.CALLAZA_p_Moduls = callaza_l_Moduls;
			base.CALLAZA_p_SubModuls = callaza_l_SubModuls;

			//Direct and Indirect Rates
			this.CALLAZA_m_DirectIndirectRate();

			//Global configuration variables
			this.CALLAZA_m_AddOnSpecific();

			//Refresh AddOn main menu
			this.CALLAZA_m_RefreshMenu();
		}



		/// <summary>CALLAZA_m_UseDemoSetting
		/// </summary>
		/// <returns>Procédure - Setup demo al.AddOn {void}</returns>
		public override void CALLAZA_m_UseDemoSetting()
		{
			// Demo is off when licence checking is disabled or the licences verify. It is on only
			// when checking is on and verification fails.
			if( !base.CALLAZA_p_VerifyLicence || base.CALLAZA_m_VerifyLicences())
			{
				CALLAZA.AUTOMOBILY.CALLAZA_DEMO.CALLAZA_p_UseDemo = false;
			}
			else
			{
				CALLAZA.AUTOMOBILY.CALLAZA_DEMO.CALLAZA_p_UseDemo = true;
			}
		}
		/// <summary>CALLAZA_m_UseDemoSettingT
		/// </summary>
		/// <returns>Procédure - Setup demo al.AddOn forcé en vrai {void}</returns>
		public override void CALLAZA_m_UseDemoSettingT()
		{
			// Demo follows the VerifyLicence flag directly, without verifying licences.
			CALLAZA.AUTOMOBILY.CALLAZA_DEMO.CALLAZA_p_UseDemo = base.CALLAZA_p_VerifyLicence;
		}
		/// <summary>CALLAZA_m_UseDemoSettingF
		/// </summary>
		/// <returns>Procédure - Setup demo al.AddOn forcé en fax {void}</returns>
		public override void CALLAZA_m_UseDemoSettingF()
		{
			// Demo is switched off regardless of licence state.
			CALLAZA.AUTOMOBILY.CALLAZA_DEMO.CALLAZA_p_UseDemo = false;
		}
		/// <summary>CALLAZA_m_SetFormFocus
		/// </summary>
		/// <param name="callaza_a_sFormName">callaza_a_sFormName</param>
		/// <param name="callaza_a_clsItem">callaza_a_clsItem</param>
		/// <returns>Procédure - Setup initial Arrière plan étant critique {void}</returns>
		public void CALLAZA_m_SetFormFocus( string callaza_a_sFormName, CALLAZA_Item callaza_a_clsItem)
		{
			// The form name is recorded before the click, so it stays set even if the click
			// throws.
			this.CALLAZA_p_CurrentFormName = callaza_a_sFormName;
			try
			{
				// A regular click on the item moves the focus to it.
				callaza_a_clsItem.CALLAZA_p_SboItem.Click( BoCellClickType.ct_Regular);
			}
			catch( Exception ex)
			{
				throw ex;
			}
		}



		/// <summary>CALLAZA_m_LoaderCallazaForms
		/// </summary>
		/// <param name="callaza_a_sFormName">callaza_a_sFormName</param>
		/// <param name="callaza_a_ParentObject">callaza_a_ParentObject</param>
		/// <returns>Retourne l.objet CALLAZA_Form spécialisé {CALLAZA_Form}</returns>
		protected override CALLAZA_Form CALLAZA_m_LoaderCallazaForms( string callaza_a_sFormName, object callaza_a_ParentObject)
		{
			try
			{
				// Matching ignores case because the name is uppercased. An unknown name creates
				// nothing and returns the form currently held in CALLAZA_p_Form.
				switch( callaza_a_sFormName.ToUpper())
				{
					// The invisible form that the constructor creates.
					case "CALLAZA_SAPFORM":
						this.CALLAZA_p_Form = new CALLAZA_SAPFORM( this, callaza_a_sFormName, callaza_a_ParentObject);
						break;
				
					case "CALLAZA_FDZUV":
						this.CALLAZA_p_Form = new CALLAZA_FDZUV( this, callaza_a_sFormName, callaza_a_ParentObject);
						break;				
					case "CALLAZA_FDZUVN":
						this.CALLAZA_p_Form = new CALLAZA_FDZUVN( this, callaza_a_sFormName, callaza_a_ParentObject);
						break;	
					case "CALLAZA_FDZUVP":
						this.CALLAZA_p_Form = new CALLAZA_FDZUVP( this, callaza_a_sFormName, callaza_a_ParentObject);
						break;						
					case "CALLAZA_FZZUVP":
						this.CALLAZA_p_Form = new CALLAZA_FZZUVP( this, callaza_a_sFormName, callaza_a_ParentObject);
						break;						
					case "CALLAZA_FDZUVU":
						this.CALLAZA_p_Form = new CALLAZA_FDZUVU( this, callaza_a_sFormName, callaza_a_ParentObject);
						break;						
					case "CALLAZA_FZZUVU":
						this.CALLAZA_p_Form = new CALLAZA_FZZUVU( this, callaza_a_sFormName, callaza_a_ParentObject);
						break;					
					case "CALLAZA_FDZUVK":
						this.CALLAZA_p_Form = new CALLAZA_FDZUVK( this, callaza_a_sFormName, callaza_a_ParentObject);
						break;					
					case "CALLAZA_FDHKN":
						this.CALLAZA_p_Form = new CALLAZA_FDHKN( this, callaza_a_sFormName, callaza_a_ParentObject);
						break;					
					case "CALLAZA_FDZUVKN":
						this.CALLAZA_p_Form = new CALLAZA_FDZUVKN( this, callaza_a_sFormName, callaza_a_ParentObject);
						break;					
					case "CALLAZA_FZZUVKI":
						this.CALLAZA_p_Form = new CALLAZA_FZZUVKI( this, callaza_a_sFormName, callaza_a_ParentObject);
						break;						
					case "CALLAZA_FZZUVKU":
						this.CALLAZA_p_Form = new CALLAZA_FZZUVKU( this, callaza_a_sFormName, callaza_a_ParentObject);
						break;						
					case "CALLAZA_FDUCS":
						this.CALLAZA_p_Form = new CALLAZA_FDUCS( this, callaza_a_sFormName, callaza_a_ParentObject);
						break;
					case "CALLAZA_FZNAK":
						this.CALLAZA_p_Form = new CALLAZA_FZNAK( this, callaza_a_sFormName, callaza_a_ParentObject);
						break;						
					case "CALLAZA_FZMAJ":
						this.CALLAZA_p_Form = new CALLAZA_FZMAJ( this, callaza_a_sFormName, callaza_a_ParentObject);
						break;						
					case "CALLAZA_FDCIS":
						this.CALLAZA_p_Form = new CALLAZA_FDCIS( this, callaza_a_sFormName, callaza_a_ParentObject);
						break;						
					case "CALLAZA_FZCIS":
						this.CALLAZA_p_Form = new CALLAZA_FZCIS( this, callaza_a_sFormName, callaza_a_ParentObject);
						break;						
					case "CALLAZA_FTLAC":
						this.CALLAZA_p_Form = new CALLAZA_FTLAC( this, callaza_a_sFormName, callaza_a_ParentObject);
						break;						
					case "CALLAZA_FIND":
						this.CALLAZA_p_Form = new CALLAZA_FIND( this, callaza_a_sFormName, callaza_a_ParentObject);
						break;						
					case "CALLAZA_FIND1":
						this.CALLAZA_p_Form = new CALLAZA_FIND1( this, callaza_a_sFormName, callaza_a_ParentObject);
						break;					
					case "CALLAZA_FDNAS":
						this.CALLAZA_p_Form = new CALLAZA_FDNAS( this, callaza_a_sFormName, callaza_a_ParentObject);
						break;					
					case "CALLAZA_FDNASX":
						this.CALLAZA_p_Form = new CALLAZA_FDNASX( this, callaza_a_sFormName, callaza_a_ParentObject);
						break;						
					case "CALLAZA_FDIC":
						this.CALLAZA_p_Form = new CALLAZA_FDIC( this, callaza_a_sFormName, callaza_a_ParentObject);
						break;						
					case "CALLAZA_FDLIC":
						this.CALLAZA_p_Form = new CALLAZA_FDLIC( this, callaza_a_sFormName, callaza_a_ParentObject);
						break;						
					case "CALLAZA_FDLICR":
						this.CALLAZA_p_Form = new CALLAZA_FDLICR( this, callaza_a_sFormName, callaza_a_ParentObject);
						break;						
					case "CALLAZA_FDLICP":
						this.CALLAZA_p_Form = new CALLAZA_FDLICP( this, callaza_a_sFormName, callaza_a_ParentObject);
						break;						
					case "CALLAZA_FDLICM":
						this.CALLAZA_p_Form = new CALLAZA_FDLICM( this, callaza_a_sFormName, callaza_a_ParentObject);
						break;					
					case "CALLAZA_DBGENER":
						this.CALLAZA_p_Form = new CALLAZA_DBGENER( this, callaza_a_sFormName, callaza_a_ParentObject);
						break;
				}
			}
			catch( Exception ex)
			{
				throw ex;
			}

			// Returns the base property, so the form created here also becomes the current base
			// form.
			return this.CALLAZA_p_Form;
		}
		
		/// <summary>CALLAZA_m_AssignSboFormEvent
		/// </summary>
		/// <param name="callaza_a_sFormSRF">callaza_a_sFormSRF</param>
		/// <returns>Procédure - Installe les événements actifs au Form créé {string}</returns>
		protected override string CALLAZA_m_AssignSboFormEvent( string callaza_a_sFormSRF)
		{
			// Every "€€€" in the form definition text is replaced by the local currency code. If
			// no currency has been read yet, the placeholders are removed.
			string callaza_l_sFormSRF = callaza_a_sFormSRF.Replace( "€€€", this.callaza_i_sLocalCurrency);

			return callaza_l_sFormSRF;
		}

		/// <summary>CALLAZA_m_AddOnSpecific
		/// </summary>
		/// <returns>Procédure - Global configuration variables {void}</returns>
		private void CALLAZA_m_AddOnSpecific()
		{
			//Check prefix in SAP
			this.CALLAZA_p_Bussiness.CALLAZA_m_GetAdminInfo( "LocalCurrency", ref this.callaza_i_sLocalCurrency);
			// Both values are read by admin field name and written straight into the fields
			// through ref.
			this.CALLAZA_p_Bussiness.CALLAZA_m_GetAdminInfo( "Country", ref this.callaza_i_sHomeCountry);
		}

	}
}
