using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using CALLAZA.Base.DataSupply;

namespace CALLAZA.Base.AddOn
{
	/// <summary>Company tests, licence values and the file dialogs of the add-on.</summary>
	public abstract partial class CALLAZA_AddOn
	{
		public string CALLAZA_p_SBOInstallationNumber { get; private set;}
		public string CALLAZA_p_SBOSystemNumber { get; private set;}
		public string CALLAZA_p_SBOHardwareKeyNumber { get; private set;}
		/// <summary>Identification number of the company (the administration's tax number).</summary>
		public string CALLAZA_p_CompanyICO { get; private set;}
		/// <summary>Values of the licence file read last (CALLAZA_m_ParseLicenceDFL).</summary>
		public string CALLAZA_p_DFLicenceFrom { get; private set;}
		public string CALLAZA_p_DFLicenceTo { get; private set;}
		public string CALLAZA_p_DFLicenceICO { get; private set;}
		public string CALLAZA_p_DFLicenceACOD { get; private set;}

		#region Company tests
		private CALLAZA_DataSupply CALLAZA_m_Query( string callaza_a_sSelect)
		{
			return new CALLAZA_DataSupply( callaza_i_SboCompany, callaza_a_sSelect);
		}

		/// <summary>
		/// True when every table and field CALLAZA_Company.xml lists exists in OUTB/CUFD: Table rows (name without '@';
		/// system="Y" for a client table that only carries user fields) with their nested Column rows (name without 'U_').
		/// </summary>
		public bool CALLAZA_m_TestCompany( DataSet callaza_a_dsCompany)
		{
			if( callaza_a_dsCompany == null || !callaza_a_dsCompany.Tables.Contains( "Table")) return false;
			HashSet<string> callaza_l_hsTables = new HashSet<string>();
			foreach( CALLAZA_Row callaza_l_Row in CALLAZA_m_Query( "SELECT TableName FROM OUTB").CALLAZA_p_Rows) callaza_l_hsTables.Add( callaza_l_Row.CALLAZA_p_Columns[0].CALLAZA_p_Value);
			HashSet<string> callaza_l_hsFields = new HashSet<string>();
			foreach( CALLAZA_Row callaza_l_Row in CALLAZA_m_Query( "SELECT TableID, AliasID FROM CUFD").CALLAZA_p_Rows) callaza_l_hsFields.Add( callaza_l_Row.CALLAZA_p_Columns[0].CALLAZA_p_Value + "." + callaza_l_Row.CALLAZA_p_Columns[1].CALLAZA_p_Value);
			bool callaza_l_bRelation = callaza_a_dsCompany.Relations.Contains( "Table_Column");
			bool callaza_l_bSystemColumn = callaza_a_dsCompany.Tables["Table"].Columns.Contains( "system");
			foreach( DataRow callaza_l_drTable in callaza_a_dsCompany.Tables["Table"].Rows)
			{
				string callaza_l_sTable = callaza_l_drTable["name"].ToString();
				bool callaza_l_bSystem = callaza_l_bSystemColumn && callaza_l_drTable["system"].ToString() == "Y";
				if( !callaza_l_bSystem && !callaza_l_hsTables.Contains( callaza_l_sTable)) return false;
				if( !callaza_l_bRelation) continue;
				foreach( DataRow callaza_l_drColumn in callaza_l_drTable.GetChildRows( "Table_Column"))
				{
					if( !callaza_l_hsFields.Contains( ( callaza_l_bSystem ? "" : "@") + callaza_l_sTable + "." + callaza_l_drColumn["name"])) return false;
				}
			}
			return true;
		}

		/// <summary>A field of the latest version record (2007 layout: of this add-on's code); "" when there is none.</summary>
		private string CALLAZA_m_GetVersionValue( string callaza_a_sVersionTable, bool callaza_a_bExist2007, bool callaza_a_bExist2004, string callaza_a_sField)
		{
			if( !callaza_a_bExist2007 && !callaza_a_bExist2004) return string.Empty;
			CALLAZA_Row callaza_l_Latest = null;
			int callaza_l_iLatest = int.MinValue;
			foreach( CALLAZA_Row callaza_l_Row in CALLAZA_m_Query( "SELECT * FROM [@" + callaza_a_sVersionTable + "]").CALLAZA_p_Rows)
			{
				if( callaza_a_bExist2007 && callaza_l_Row.CALLAZA_p_Columns.Contains( "U_CALLAZA_ACOD") && callaza_l_Row.CALLAZA_p_Columns["U_CALLAZA_ACOD"].CALLAZA_p_Value != callaza_i_sAddOnCode) continue;
				int callaza_l_iVer;
				int.TryParse( callaza_l_Row.CALLAZA_p_Columns.Contains( "U_CALLAZA_VER") ? callaza_l_Row.CALLAZA_p_Columns["U_CALLAZA_VER"].CALLAZA_p_Value : "0", out callaza_l_iVer);
				if( callaza_l_iVer >= callaza_l_iLatest) { callaza_l_iLatest = callaza_l_iVer; callaza_l_Latest = callaza_l_Row;}
			}
			return callaza_l_Latest != null && callaza_l_Latest.CALLAZA_p_Columns.Contains( callaza_a_sField) ? callaza_l_Latest.CALLAZA_p_Columns[callaza_a_sField].CALLAZA_p_Value : string.Empty;
		}

		/// <summary>An encrypted embedded resource of the add-on (name relative to the entry point's namespace); null when absent.</summary>
		private DataSet CALLAZA_m_GetHiddenResource( string callaza_a_sName)
		{
			Assembly callaza_l_Assembly = Assembly.GetEntryAssembly();
			if( callaza_l_Assembly == null || callaza_l_Assembly.EntryPoint == null) return null;
			using( Stream callaza_l_Stream = callaza_l_Assembly.GetManifestResourceStream( callaza_l_Assembly.EntryPoint.DeclaringType.Namespace + "." + callaza_a_sName))
			{
				if( callaza_l_Stream == null) return null;
				DataSet callaza_l_ds = new DataSet();
				callaza_l_ds.ReadXml( new StringReader( CALLAZA_p_Bussiness.CALLAZA_p_GlobalCrypting.CALLAZA_m_DecryptDataG( "A", callaza_l_Stream)), XmlReadMode.Auto);
				return callaza_l_ds;
			}
		}

		/// <summary>
		/// Version stored in the company equals the expected one, and every object the hidden resource lists exists
		/// (an absent resource lists none; one that cannot be read fails the test, said in the status bar).
		/// </summary>
		private bool CALLAZA_m_TestObjects( string callaza_a_sVersion, string callaza_a_sVersionTable, bool callaza_a_bExist2007, bool callaza_a_bExist2004, string callaza_a_sVersionField, string callaza_a_sResource, string[] callaza_a_asTables, string callaza_a_sExisting)
		{
			if( callaza_a_sVersion == string.Empty) return true;
			if( CALLAZA_m_GetVersionValue( callaza_a_sVersionTable, callaza_a_bExist2007, callaza_a_bExist2004, callaza_a_sVersionField) != callaza_a_sVersion) return false;
			try
			{
				DataSet callaza_l_ds = CALLAZA_m_GetHiddenResource( callaza_a_sResource);
				if( callaza_l_ds == null) return true;
				HashSet<string> callaza_l_hsExisting = new HashSet<string>();
				foreach( CALLAZA_Row callaza_l_Row in CALLAZA_m_Query( callaza_a_sExisting).CALLAZA_p_Rows) callaza_l_hsExisting.Add( callaza_l_Row.CALLAZA_p_Columns[0].CALLAZA_p_Value);
				foreach( string callaza_l_sTable in callaza_a_asTables)
				{
					if( !callaza_l_ds.Tables.Contains( callaza_l_sTable)) continue;
					foreach( DataRow callaza_l_dr in callaza_l_ds.Tables[callaza_l_sTable].Rows)
						if( !callaza_l_hsExisting.Contains( callaza_l_dr[callaza_l_dr.Table.Columns.Contains( "name") ? "name" : "code"].ToString())) return false;
				}
				return true;
			}
			catch( Exception ex)
			{
				CALLAZA_m_ReportError( callaza_a_sResource + " cannot be checked", ex);
				return false;
			}
		}

		/// <summary>The company holds the stored procedures of the expected version.</summary>
		public bool CALLAZA_m_TestStoredProcedures( string callaza_a_sSPVersion, string callaza_a_sVersionTable, bool callaza_a_bExist2007, bool callaza_a_bExist2004)
		{
			return CALLAZA_m_TestObjects( callaza_a_sSPVersion, callaza_a_sVersionTable, callaza_a_bExist2007, callaza_a_bExist2004, "U_CALLAZA_VSP", "Resources.CALLAZA_SP.xml", new string[] { "procedure", "function"}, "SELECT name FROM dbo.sysobjects");
		}

		/// <summary>The company holds the user objects of the expected version.</summary>
		public bool CALLAZA_m_TestUserObjects( string callaza_a_sOBVersion, string callaza_a_sVersionTable, bool callaza_a_bExist2007, bool callaza_a_bExist2004)
		{
			return CALLAZA_m_TestObjects( callaza_a_sOBVersion, callaza_a_sVersionTable, callaza_a_bExist2007, callaza_a_bExist2004, "U_CALLAZA_VOB", "Resources.CALLAZA_OB.xml", new string[] { "Object"}, "SELECT Code FROM OUDO");
		}

		/// <summary>The code lists imported into the company have the expected version (none expected: true).</summary>
		public bool CALLAZA_m_TestCodeList( string callaza_a_sCLVersionRef, string callaza_a_sVersionTable, bool callaza_a_bExist2007, bool callaza_a_bExist2004)
		{
			CALLAZA_p_CompanyCLVersionCur = CALLAZA_m_GetVersionValue( callaza_a_sVersionTable, callaza_a_bExist2007, callaza_a_bExist2004, "U_CALLAZA_VRCL");
			return ( callaza_a_sCLVersionRef ?? string.Empty) == string.Empty || CALLAZA_p_CompanyCLVersionCur == callaza_a_sCLVersionRef;
		}

		/// <summary>As above; the dates of the code-list database object (CALLAZA_m_GetNonUserObject) are not needed for the version test.</summary>
		public bool CALLAZA_m_TestCodeList( string callaza_a_sCLVersionRef, string callaza_a_sVersionTable, bool callaza_a_bExist2007, bool callaza_a_bExist2004, DateTime callaza_a_dtCreated, DateTime callaza_a_dtChanged)
		{
			return CALLAZA_m_TestCodeList( callaza_a_sCLVersionRef, callaza_a_sVersionTable, callaza_a_bExist2007, callaza_a_bExist2004);
		}
		#endregion

		#region Licence
		/// <summary>Reads the client's licence numbers and the company's identification number.</summary>
		public void CALLAZA_m_GetSboLicence( bool callaza_a_bReport)
		{
			try
			{
				CALLAZA_p_SBOInstallationNumber = callaza_i_SboApplication.Company.InstallationId;
				CALLAZA_p_SBOSystemNumber = callaza_i_SboApplication.Company.SystemId;
				CALLAZA_p_SBOHardwareKeyNumber = callaza_i_SboApplication.Company.SystemId;
				string callaza_l_sICO = string.Empty;
				CALLAZA.Base.DataBase.CALLAZA_Bussiness.CALLAZA_m_ReadAdminInfo( callaza_i_SboCompany, "FederalTaxID", ref callaza_l_sICO);
				CALLAZA_p_CompanyICO = callaza_l_sICO;
			}
			catch( Exception ex)
			{
				if( callaza_a_bReport) CALLAZA_m_ReportError( "licence numbers", ex);
			}
		}

		/// <summary>Path of the licence key file: &lt;start-up&gt;&lt;add-on name&gt;_&lt;company ICO&gt;.lic.</summary>
		public string CALLAZA_m_GetLicenceKeyFilePath()
		{
			return callaza_i_sAddOnStartUpPath + callaza_i_sAddOnName + "_" + CALLAZA_p_CompanyICO + ".lic";
		}

		/// <summary>
		/// Name of the licence key file ("" when absent); whether it exists and whether its line is the licence key stored in
		/// the company (U_CALLAZA_LICF, the keyed hash of the stored licence).
		/// </summary>
		public string CALLAZA_m_GetLicenceKeyFile( ref bool callaza_a_bExists, ref bool callaza_a_bSameAsDB)
		{
			string callaza_l_sPath = CALLAZA_m_GetLicenceKeyFilePath();
			callaza_a_bExists = File.Exists( callaza_l_sPath);
			callaza_a_bSameAsDB = false;
			if( !callaza_a_bExists) return string.Empty;
			using( StreamReader callaza_l_sr = new StreamReader( callaza_l_sPath)) callaza_a_bSameAsDB = ( callaza_l_sr.ReadLine() ?? "") == CALLAZA_p_Bussiness.CALLAZA_m_GetNastavenia( "U_CALLAZA_LICF");
			return Path.GetFileName( callaza_l_sPath);
		}

		/// <summary>Writes a licence key into the licence key file.</summary>
		public void CALLAZA_m_RegistryLicenceKeyFile( string callaza_a_sKey)
		{
			File.WriteAllText( CALLAZA_m_GetLicenceKeyFilePath(), callaza_a_sKey + Environment.NewLine);
		}

		/// <summary>Stores a licence key in the company.</summary>
		public void CALLAZA_m_RegistryLicenceKeyDB2( string callaza_a_sKey)
		{
			CALLAZA_p_Bussiness.CALLAZA_m_UpdateLic( callaza_a_sKey, "U_CALLAZA_LICF");
		}

		/// <summary>The licence text: seven fields, each as a 3-digit length and the value.</summary>
		private string CALLAZA_m_LicenceText( string[] callaza_a_asFields)
		{
			StringBuilder callaza_l_sb = new StringBuilder();
			foreach( string callaza_l_s in callaza_a_asFields) callaza_l_sb.Append( ( callaza_l_s ?? "").Length.ToString( "000")).Append( callaza_l_s);
			return callaza_l_sb.ToString();
		}

		/// <summary>The licence key: the keyed hash of the licence's seven fields (key: add-on code letter 1, name, letter 2).</summary>
		private string CALLAZA_m_LicenceKey( string[] callaza_a_asFields)
		{
			byte[] callaza_l_abKey = Encoding.ASCII.GetBytes( callaza_i_sAddOnCode.Substring( 0, 1) + callaza_i_sAddOnName + callaza_i_sAddOnCode.Substring( 1, 1));
			return new CALLAZA.Base.Hash.CALLAZA_Hashing( callaza_l_abKey, Encoding.ASCII).CALLAZA_m_ComputeHash( string.Concat( callaza_a_asFields));
		}

		/// <summary>
		/// Stores the licence of the licence file read last in the company (encrypted): checksum key (the licence file's
		/// checksum, stored as the key just before), name, computer code, database code, company ICO, expiry date, version;
		/// then its licence key (U_CALLAZA_LICF).
		/// </summary>
		public void CALLAZA_m_RegistryLicenceKeyDB()
		{
			string[] callaza_l_asFields = new string[] { CALLAZA_p_Bussiness.CALLAZA_m_GetNastavenia( "U_CALLAZA_LICF"), callaza_i_sAddOnName, CALLAZA_p_SBOInstallationNumber, CALLAZA_p_SBOSystemNumber, CALLAZA_p_DFLicenceICO, CALLAZA_p_DFLicenceTo, CALLAZA_p_AddOnVersion};
			CALLAZA_p_Bussiness.CALLAZA_m_UpdateLic( CALLAZA_p_Bussiness.CALLAZA_p_GlobalCrypting.CALLAZA_m_EncryptDataG( "A", CALLAZA_m_LicenceText( callaza_l_asFields)), "U_CALLAZA_LIC");
			CALLAZA_m_RegistryLicenceKeyDB2( CALLAZA_m_LicenceKey( callaza_l_asFields));
		}

		/// <summary>
		/// True when the company's stored licence (read through the global crypting) is for this add-on and company, not
		/// expired, and its licence key is the one stored in the company (U_CALLAZA_LICF). Any failure: false.
		/// </summary>
		public bool CALLAZA_m_VerifyLicences()
		{
			try
			{
				string callaza_l_sStored = CALLAZA_p_Bussiness.CALLAZA_m_GetNastavenia( "U_CALLAZA_LIC");
				if( callaza_l_sStored == string.Empty) return false;
				string callaza_l_sText = CALLAZA_p_Bussiness.CALLAZA_p_GlobalCrypting.CALLAZA_m_DecryptDataG( "A", callaza_l_sStored);
				string[] callaza_l_asFields = new string[7];
				int callaza_l_iPos = 0;
				for( int i = 0; i < 7; i++)
				{
					int callaza_l_iLen = int.Parse( callaza_l_sText.Substring( callaza_l_iPos, 3), CultureInfo.InvariantCulture);
					callaza_l_asFields[i] = callaza_l_sText.Substring( callaza_l_iPos + 3, callaza_l_iLen);
					callaza_l_iPos += 3 + callaza_l_iLen;
				}
				return callaza_l_asFields[1] == callaza_i_sAddOnName && callaza_l_asFields[4] == CALLAZA_p_CompanyICO
					&& string.CompareOrdinal( callaza_l_asFields[5], DateTime.Today.ToString( "yyyyMMdd", CultureInfo.InvariantCulture)) >= 0
					&& CALLAZA_m_LicenceKey( callaza_l_asFields) == CALLAZA_p_Bussiness.CALLAZA_m_GetNastavenia( "U_CALLAZA_LICF");
			}
			catch( Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Reads a licence file (XML: a licence element with version, from, to, acod, ico; modul elements with code,
		/// subcode, reg): its version, the licence values and the module rows. False, with a message, when it cannot be
		/// read or is not for this add-on.
		/// </summary>
		public bool CALLAZA_m_ParseLicenceDFL( string callaza_a_sPath, SAPbouiCOM.Form callaza_a_Form, out string callaza_a_sVersion, out DataRow[] callaza_a_adrModuls)
		{
			callaza_a_sVersion = string.Empty;
			callaza_a_adrModuls = new DataRow[0];
			try
			{
				DataSet callaza_l_ds = new DataSet();
				callaza_l_ds.ReadXml( callaza_a_sPath, XmlReadMode.Auto);
				DataRow callaza_l_dr = callaza_l_ds.Tables["licence"].Rows[0];
				callaza_a_sVersion = callaza_l_dr["version"].ToString();
				CALLAZA_p_DFLicenceFrom = callaza_l_dr["from"].ToString();
				CALLAZA_p_DFLicenceTo = callaza_l_dr["to"].ToString();
				CALLAZA_p_DFLicenceACOD = callaza_l_dr["acod"].ToString();
				CALLAZA_p_DFLicenceICO = callaza_l_dr["ico"].ToString();
				if( callaza_l_ds.Tables.Contains( "modul")) callaza_a_adrModuls = callaza_l_ds.Tables["modul"].Select();
				if( CALLAZA_p_DFLicenceACOD != callaza_i_sAddOnCode) throw new Exception( "the licence file is not for " + callaza_i_sAddOnName);
				return true;
			}
			catch( Exception ex)
			{
				callaza_i_SboApplication.MessageBox( callaza_i_sAddOnName + ": " + callaza_a_sPath + ": " + ex.Message, 1, "OK", "", "");
				return false;
			}
		}
		#endregion

		#region Files
		/// <summary>Copies the add-on's report files that the user's report folder (setting U_CALLAZA_OUT) lacks into it.</summary>
		public void CALLAZA_m_HandleUserReports()
		{
			string callaza_l_sDir = CALLAZA_p_Bussiness.CALLAZA_m_GetNastavenia( "U_CALLAZA_OUT");
			if( callaza_l_sDir == string.Empty || !Directory.Exists( callaza_l_sDir) || !Directory.Exists( callaza_i_sRptDirectoryPath)) return;
			foreach( string callaza_l_sFile in Directory.GetFiles( callaza_i_sRptDirectoryPath, "*" + CALLAZA_p_RptExtension))
			{
				string callaza_l_sTarget = Path.Combine( callaza_l_sDir, Path.GetFileName( callaza_l_sFile));
				if( !File.Exists( callaza_l_sTarget)) File.Copy( callaza_l_sFile, callaza_l_sTarget);
			}
		}

		/// <summary>Runs a dialog on its own STA thread and waits for it.</summary>
		private static void CALLAZA_m_RunSta( ThreadStart callaza_a_Dialog)
		{
			Thread callaza_l_Thread = new Thread( callaza_a_Dialog);
			callaza_l_Thread.SetApartmentState( ApartmentState.STA);
			callaza_l_Thread.Start();
			callaza_l_Thread.Join();
		}

		/// <summary>Lets the user choose a file of the given kind ("DFL", "XML"); "" when cancelled.</summary>
		public string CALLAZA_m_OpenFileDialog( string callaza_a_sStartDirectory, string callaza_a_sTitle, string callaza_a_sKind)
		{
			string callaza_l_sFile = string.Empty;
			CALLAZA_m_RunSta( delegate
			{
				using( System.Windows.Forms.OpenFileDialog callaza_l_Dialog = new System.Windows.Forms.OpenFileDialog())
				{
					callaza_l_Dialog.InitialDirectory = callaza_a_sStartDirectory;
					callaza_l_Dialog.Title = callaza_a_sTitle;
					callaza_l_Dialog.Filter = callaza_a_sKind + " (*." + callaza_a_sKind + ")|*." + callaza_a_sKind;
					if( callaza_l_Dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK) callaza_l_sFile = callaza_l_Dialog.FileName;
				}
			});
			return callaza_l_sFile;
		}

		/// <summary>Lets the user choose a folder; "" when cancelled.</summary>
		public string CALLAZA_m_FolderBrowserDialog( Environment.SpecialFolder callaza_a_Root, string callaza_a_sDescription)
		{
			string callaza_l_sFolder = string.Empty;
			CALLAZA_m_RunSta( delegate
			{
				using( System.Windows.Forms.FolderBrowserDialog callaza_l_Dialog = new System.Windows.Forms.FolderBrowserDialog())
				{
					callaza_l_Dialog.RootFolder = callaza_a_Root;
					callaza_l_Dialog.Description = callaza_a_sDescription;
					if( callaza_l_Dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK) callaza_l_sFolder = callaza_l_Dialog.SelectedPath;
				}
			});
			return callaza_l_sFolder;
		}
		#endregion
	}
}
