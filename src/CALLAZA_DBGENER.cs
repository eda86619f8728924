/*
 * Checks and upgrades an add-on's database parts in a SAP Business One company from one form: user
 * tables and fields, stored procedures, functions and indexes, user-defined objects, and a batch
 * stored procedure. The constructor loads nine SQL templates and the OK/error result texts. On
 * form load, four embedded XML resources give the target versions, and the company's version table
 * is probed in two layouts to find the installed ones. Pressing item 1 in update mode starts a
 * worker thread that runs each stage and then records the new versions. Progress arrives through
 * the generator's Inserting event, and the stop button flags the generator in use.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Xml.XPath;
using SAPbouiCOM;
using CALLAZA.Base;
using CALLAZA.Base.AddOn;
using CALLAZA.Base.Bussiness;
using CALLAZA.Base.DataSupply;
using CALLAZA.Base.DBGenerSql;
using CALLAZA.Base.Form;
using CALLAZA.Base.ProgressBar;
using CALLAZA.Base.Record;
using CALLAZA.Base.StoredProcs;

namespace CALLAZA.AUTOMOBILY
{
    public class CALLAZA_DBGENER : CALLAZA_Form
    {
        #region CALLAZA_DBGENER - DEFINICIE

        #region Private

        /// <summary>
        /// Add-on context passed to the constructor; the CALLAZA_p_Bussiness property reads through
        /// it, so it must be set before any business call.
        /// </summary>
        private CALLAZA_AddOn callaza_i_clsAddOn                            = null;
        /// <summary>
        /// Generator for the stage now running; it is non-null only while one of the three Generate
        /// methods runs, which is the only time the stop button has any effect.
        /// </summary>
        private CALLAZA_DBGenerSQL callaza_i_clsDBGener                     = null;
        /// <summary>
        /// Progress bar bound to form item CALLAZA_EPB in CALLAZA_m_LoadForm and reset before each
        /// run.
        /// </summary>
        private CALLAZA_ProgressBar callaza_i_clsProgressBar                = null;

        /// <summary>
        /// False until the first resize event has captured the original item layout into
        /// callaza_i_htResize.
        /// </summary>
        private bool callaza_i_bResize                                  = false;
        /// <summary>
        /// Original Top/Left/Width values of the resized items, keyed as item ID plus _T, _L or _W,
        /// filled once on the first resize.
        /// </summary>
        private Hashtable callaza_i_htResize                            = new Hashtable();
        private string callaza_i_sFormName                              = "CALLAZA_DBGENER";
        private string callaza_i_sErrMsg                                = String.Empty;

        /// <summary>
        /// Stage results, preset to true so that a skipped stage counts as a success in the final
        /// checks of CALLAZA_m_AktualizaciaDbSpOb.
        /// </summary>
        private bool callaza_i_bGenResultDB                             = true;
        private bool callaza_i_bGenResultSP                             = true;
        private bool callaza_i_bGenResultOB                             = true;
        private bool callaza_i_bResultBA                                = true;

        /// <summary>
        /// Width hint passed to each generator, computed from the CALLAZA_TPS item width just
        /// before a run.
        /// </summary>
        private int callaza_i_iProcessMessageWidth                      = 0;

        /// <summary>
        /// Add-on identity and target versions read from the Addon resource; they stay empty when
        /// that resource is absent.
        /// </summary>
        private string callaza_i_sAddOnName                             = String.Empty;
        private string callaza_i_sAddOnPrefix                           = String.Empty;
        private string callaza_i_sAddOnCode                             = String.Empty;
        /// <summary>
        /// Name of the version table; the two-layout probe in CALLAZA_m_LoadForm changes it, but it
        /// always ends as prefix namespace plus VER, and the new rows are written there.
        /// </summary>
        private string callaza_i_sAddOnVersionTable                     = String.Empty;
        /// <summary>
        /// Language spec from the Addon resource; the field below holds the one stored in the
        /// company's version table.
        /// </summary>
        private string callaza_i_sAddOnLngSpec                          = String.Empty;
        private string callaza_i_sAddOnLngSpecEx                        = String.Empty;
        private string callaza_i_sAddOnVersion                          = String.Empty;
        /// <summary>
        /// Versions found in the Company, SP and OB resources; an empty SP or OB version makes the
        /// run skip that stage.
        /// </summary>
        private string callaza_i_sCompanyFileVersion                    = String.Empty;
        private string callaza_i_sSPFileVersion                         = String.Empty;
        private string callaza_i_sOBFileVersion                         = String.Empty;
        private string callaza_i_sBAVersion                             = String.Empty;

        /// <summary>
        /// Manifest resource names relative to the namespace of the entry-point type;
        /// CALLAZA_m_InitializeResources prefixes that namespace.
        /// </summary>
        private string callaza_i_sResourceAddOn                         = "Resources.CALLAZA_Addon.xml";
        private string callaza_i_sResourceCompany                       = "Resources.CALLAZA_Company.xml";
        private string callaza_i_sResourceSP                            = "Resources.CALLAZA_SP.xml";
        private string callaza_i_sResourceOB                            = "Resources.CALLAZA_OB.xml";

        /// <summary>
        /// Log text box (full history) and status box (latest message only), fetched in
        /// CALLAZA_m_InitItems and written by CALLAZA_m_ProgressMessage.
        /// </summary>
        private EditText callaza_DBGENER_sboTPS;
        private EditText callaza_DBGENER_sboEPS;

        /// <summary>
        /// Worker that runs CALLAZA_m_AktualizaciaDbSpOb; closing the form aborts it if it is still
        /// running.
        /// </summary>
        private Thread callaza_i_WorkThread                             = null;

        /// <summary>
        /// Parsed resources; each stays null when its resource stream is missing.
        /// </summary>
        private DataSet callaza_i_dsAddonDataSet                        = null;
        private DataSet callaza_i_dsCompanyDataSet                      = null;
        private DataSet callaza_i_dsStoredProceduresDataSet             = null;
        private DataSet callaza_i_dsObjectsDataSet                      = null;
        /// <summary>
        /// Item counts used to size the progress bar; a stage adds its count only when the company
        /// test for that stage has not passed.
        /// </summary>
        private int callaza_i_iTablesFieldsCount                        = 0;
        private int callaza_i_iSPCount                                  = 0;
        private int callaza_i_iOBCount                                  = 0;
        private string callaza_i_sVysledokGenerovaniaDB             = String.Empty;
        private int callaza_i_iAddOnNum                                 = 0;
        private int callaza_i_iProjectNum                               = 0;
        /// <summary>
        /// True when the company's version table stored a non-empty language spec; only then does
        /// CALLAZA_m_VerifyLngSpec compare specs.
        /// </summary>
        private bool callaza_i_bAddOnLngSpec                            = false;
        /// <summary>
        /// Separator appended after each stage heading in the log box.
        /// </summary>
        private string callaza_i_sPodciarknutie                     = "********************************************";
        /// <summary>
        /// Localized OK and error suffixes appended to each stage's closing line.
        /// </summary>
        private string callaza_i_sResultOK                              = "";
        private string callaza_i_sResultChyba                           = "";
        /// <summary>
        /// Ten version strings passed to each CALLAZA_DBGenerSQL: five installed values (or five
        /// empty strings) followed by five target values, in the order of the Add calls in
        /// CALLAZA_m_LoadForm.
        /// </summary>
        private ArrayList callaza_i_alVersions                          = new ArrayList();
        /// <summary>
        /// Full contents of an old-layout version table, kept only when that layout was detected,
        /// so that CALLAZA_m_WriteResultToCompany can copy its rows into the current table.
        /// </summary>
        private DataTable callaza_i_dtVer2004                           = null;

        /// <summary>
        /// SQL templates taken by index 1 to 9 from the SQL source XML; placeholders named
        /// callaza_parameter... are replaced by plain string Replace before each query.
        /// </summary>
        private string callaza_i_sSelect2007_1                          = "";
        private string callaza_i_sSelect2007_2                          = "";
        private string callaza_i_sSelect2004_1                          = "";
        private string callaza_i_sSelect2004_2                          = "";
        private string callaza_i_sSelect2004_3                          = "";
        private string callaza_i_sSelect2004_4                          = "";
        private string callaza_i_sSelect2004_5                          = "";
        private string callaza_i_sSelect2004_6                          = "";
        private string callaza_i_sSelect2004_7                          = "";
        /// <summary>
        /// Log file path; it is passed by ref to each generator, which can assign it, and is shown
        /// in the failure message box and appended to by the batch step.
        /// </summary>
        private string callaza_i_sLogFile                               = "";

        #endregion

        #region Public

        #endregion

        #endregion

        #region CALLAZA_DBGENER - SYSTEM

        /// <summary>
        /// The base constructor runs first; the add-on must be stored before the template loads
        /// because CALLAZA_p_Bussiness dereferences callaza_i_clsAddOn.
        /// </summary>
        public CALLAZA_DBGENER( CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, Object callaza_a_ParentObject ) : base( callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject )
        {
            callaza_i_clsAddOn          = callaza_a_clsAddOn;

            // Indexes 1 and 2 feed the current-layout probe and indexes 3 to 9 the old-layout
            // probe, matching the field names.
            callaza_i_sSelect2007_1 = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml( CALLAZA_p_SqlSourceFileName, 1 );
            callaza_i_sSelect2007_2 = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml( CALLAZA_p_SqlSourceFileName, 2 );
            callaza_i_sSelect2004_1 = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml( CALLAZA_p_SqlSourceFileName, 3 );
            callaza_i_sSelect2004_2 = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml( CALLAZA_p_SqlSourceFileName, 4 );
            callaza_i_sSelect2004_3 = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml( CALLAZA_p_SqlSourceFileName, 5 );
            callaza_i_sSelect2004_4 = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml( CALLAZA_p_SqlSourceFileName, 6 );
            callaza_i_sSelect2004_5 = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml( CALLAZA_p_SqlSourceFileName, 7 );
            callaza_i_sSelect2004_6 = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml( CALLAZA_p_SqlSourceFileName, 8 );
            callaza_i_sSelect2004_7 = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml( CALLAZA_p_SqlSourceFileName, 9 );

            // Result suffixes are fetched once per form instance, keyed by form name and message
            // ID.
            callaza_i_sResultOK         = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm( callaza_i_sFormName, "CALLAZA_DBGENER_01" );
            callaza_i_sResultChyba      = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm( callaza_i_sFormName, "CALLAZA_DBGENER_02" );
        }


        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get { return callaza_i_clsAddOn; }
        }


        /// <summary>
        /// Delegates to the add-on's business object each time, so it reflects whatever the add-on
        /// holds now.
        /// </summary>
        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get { return callaza_i_clsAddOn.CALLAZA_p_Bussiness; }
        }

        #endregion

        #region CALLAZA_DBGENER - CALLAZA

        /// <summary>
        /// The form content is prepared before the base load handling runs.
        /// </summary>
        protected override void CALLAZA_m_FormLoadEvent()
        {
            CALLAZA_m_LoadForm();

            base.CALLAZA_m_FormLoadEvent();
        }


        /// <summary>
        /// Fills the form and detects installed versions. Resources are read first because the
        /// old-layout table name and the add-on code come from them. The current layout is tried
        /// first; only when it yields no row is the old layout tried. Exceptions are rethrown to
        /// the load event.
        /// </summary>
        private void CALLAZA_m_LoadForm()
        {
            try
            {
                //pomocne
                string callaza_v_sSelect            = "";
                string callaza_v_sSelectVer         = "";
                string callaza_v_sSelectVerAll      = "";

                string callaza_v_sAD_d              = "";
                string callaza_v_sDB_d              = "";
                string callaza_v_sSP_d              = "";
                string callaza_v_sOB_d              = "";

                //pomocne
                CALLAZA_DataSupply  callaza_v_clsDataSupply     = null;

                // These flags record which layout supplied installed versions; at most one becomes
                // true, because the old-layout probe runs only when the current one failed.
                bool isVer2007  = false;
                bool isVer2004  = false;
                callaza_v_clsDataSupply  = null;

                // All six toolbar icons are switched off for this form.
                CALLAZA_m_SwitchToolBarIcons( false, false, false, false, false, false );

                // The progress bar must exist before any generator raises Inserting, which writes
                // to it.
                callaza_i_clsProgressBar    = new CALLAZA_ProgressBar( base.CALLAZA_p_SboForm, "CALLAZA_EPB" );

                CALLAZA_m_InitializeResources();

                //naplnenie komponent
                CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue( base.CALLAZA_p_SboForm, "CALLAZA_EAN", callaza_i_sAddOnName );
                base.CALLAZA_p_Items["CALLAZA_CTS"].CALLAZA_p_SboComboBox.ValidValues.Add(SAPbobsCOM.BoDataServerTypes.dst_MSSQL.ToString(), "MSSQL");
                base.CALLAZA_p_Items["CALLAZA_CTS"].CALLAZA_p_SboComboBox.ValidValues.Add(SAPbobsCOM.BoDataServerTypes.dst_DB_2.ToString(), "DB2");
                base.CALLAZA_p_Items["CALLAZA_CTS"].CALLAZA_p_SboComboBox.ValidValues.Add(SAPbobsCOM.BoDataServerTypes.dst_SYBASE.ToString(), "SYBASE");
                base.CALLAZA_p_Items["CALLAZA_CTS"].CALLAZA_p_SboComboBox.ValidValues.Add(SAPbobsCOM.BoDataServerTypes.dst_MSSQL2005.ToString(), "MSSQL_2005");
                base.CALLAZA_p_Items["CALLAZA_CTS"].CALLAZA_p_SboComboBox.ValidValues.Add(SAPbobsCOM.BoDataServerTypes.dst_MAXDB.ToString(), "MAXDB");
                base.CALLAZA_p_Items["CALLAZA_CTS"].CALLAZA_p_SboComboBox.ValidValues.Add(SAPbobsCOM.BoDataServerTypes.dst_MSSQL2008.ToString(), "MSSQL_2008");
                base.CALLAZA_p_Items["CALLAZA_CTS"].CALLAZA_p_Value = ((SAPbobsCOM.Company)base.CALLAZA_p_SboCompany).DbServerType.ToString();
                CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue( base.CALLAZA_p_SboForm, "CALLAZA_EAS", ((SAPbobsCOM.Company)base.CALLAZA_p_SboCompany).Server );
                CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue( base.CALLAZA_p_SboForm, "CALLAZA_ENF", ((SAPbobsCOM.Company)base.CALLAZA_p_SboCompany).CompanyName );
                CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue( base.CALLAZA_p_SboForm, "CALLAZA_END", ((SAPbobsCOM.Company)base.CALLAZA_p_SboCompany).CompanyDB );
                CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue( base.CALLAZA_p_SboForm, "CALLAZA_EVD", ((SAPbobsCOM.Company)base.CALLAZA_p_SboCompany).Version.ToString() );

                // First candidate table for the current layout: prefix namespace plus VER, without
                // the add-on prefix.
                callaza_i_sAddOnVersionTable = CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + "VER";

                //Pokus sa identifkovat pouzivatelsku tabulku ver
                //1.krok - overim, ze nazov tabulky je v skupine 5
                callaza_v_sSelect = callaza_i_sSelect2007_1;
                // The 2007_1 probe is accepted only when it returns exactly one row whose pocet
                // column equals the text 5.
                callaza_v_sSelect = callaza_v_sSelect.Replace( "callaza_parameter", callaza_i_sAddOnVersionTable );

                callaza_v_clsDataSupply    = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply( callaza_v_sSelect );

                if( callaza_v_clsDataSupply.CALLAZA_p_Rows.Count == 1 && callaza_v_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["pocet"].CALLAZA_p_Value == "5" )
                {
                    //2.krok - ak ano, realne data zo skupiny 5
                    callaza_v_sSelect = callaza_i_sSelect2007_2;
                    callaza_v_sSelect = callaza_v_sSelect.Replace( "callaza_parameter1", callaza_i_sAddOnVersionTable );
                    // The 2007_2 query is filtered by add-on code; only the first returned row is
                    // read.
                    callaza_v_sSelect = callaza_v_sSelect.Replace( "callaza_parameter2", callaza_i_sAddOnCode );

                    callaza_v_clsDataSupply    = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply( callaza_v_sSelect );

                    if( callaza_v_clsDataSupply.CALLAZA_p_Rows.Count > 0 )
                    {
                        callaza_v_sAD_d = callaza_v_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["ad"].CALLAZA_p_Value;
                        callaza_v_sDB_d = callaza_v_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["db"].CALLAZA_p_Value;
                        callaza_v_sSP_d = callaza_v_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["sp"].CALLAZA_p_Value;
                        callaza_v_sOB_d = callaza_v_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["ob"].CALLAZA_p_Value;
                        isVer2007   = true;

                        // The stored language spec; an empty value leaves callaza_i_bAddOnLngSpec
                        // false, which makes the language check pass.
                        callaza_i_sAddOnLngSpecEx   = callaza_v_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["ln"].CALLAZA_p_Value;

                        callaza_i_bAddOnLngSpec     = callaza_i_sAddOnLngSpecEx == "" ? false : true;
                    }
                }

                if( !isVer2007 )
                {
                    //Pokus sa identifkovat pouzivatelsku tabulku ver
                    //1.krok - overim, ze nazov tabulky je v skupine 3
                    callaza_i_sAddOnVersionTable    = CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + callaza_i_sAddOnPrefix + "VER";

                    callaza_v_sSelect = callaza_i_sSelect2004_1;
                    callaza_v_sSelect = callaza_v_sSelect.Replace( "callaza_parameter", callaza_i_sAddOnVersionTable );

                    callaza_v_clsDataSupply    = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply( callaza_v_sSelect );

                    // The first old-layout check needs one row with a non-zero pocet; the second
                    // needs pocet equal to the text 2.
                    if( callaza_v_clsDataSupply.CALLAZA_p_Rows.Count == 1 && callaza_v_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["pocet"].CALLAZA_p_Value != "0" )
                    {
                        //2.krok - overim, ze to je tabulka
                        callaza_v_sSelect = callaza_i_sSelect2004_2;
                        callaza_v_sSelect = callaza_v_sSelect.Replace( "callaza_parameter", callaza_i_sAddOnVersionTable );

                        callaza_v_clsDataSupply    = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply( callaza_v_sSelect );

                        if( callaza_v_clsDataSupply.CALLAZA_p_Rows.Count == 1 && callaza_v_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["pocet"].CALLAZA_p_Value == "2" )
                        {
                            //sestavim select
                            callaza_v_sSelectVer        = callaza_i_sSelect2004_6.Replace( "callaza_parameter1", callaza_i_sAddOnVersionTable );

                            callaza_v_sSelectVerAll     = callaza_i_sSelect2004_7.Replace( "callaza_parameter1", callaza_i_sAddOnVersionTable );

                            //3.krok - najdem pole v tabulke - U_CALLAZA_VRCL
                            callaza_v_sSelect = callaza_i_sSelect2004_3;
                            callaza_v_sSelect = callaza_v_sSelect.Replace( "callaza_parameter1", callaza_i_sAddOnVersionTable );
                            callaza_v_sSelect = callaza_v_sSelect.Replace( "callaza_parameter2", CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace );

                            callaza_v_clsDataSupply    = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply( callaza_v_sSelect );

                            // When the U_CALLAZA_VRCL field is missing, the placeholder becomes
                            // the SQL literal '' so both queries still run and return an empty
                            // value for that column.
                            if( callaza_v_clsDataSupply.CALLAZA_p_Rows.Count == 1 && callaza_v_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["pocet"].CALLAZA_p_Value != "0" )
                            {
                                callaza_v_sSelectVer        = callaza_v_sSelectVer.Replace( "callaza_parameter2", "U_CALLAZA_VRCL" );
                                callaza_v_sSelectVerAll     = callaza_v_sSelectVerAll.Replace( "callaza_parameter2", "U_CALLAZA_VRCL" );
                            }
                            else
                            {
                                callaza_v_sSelectVer        = callaza_v_sSelectVer.Replace( "callaza_parameter2", "''" );
                                callaza_v_sSelectVerAll     = callaza_v_sSelectVerAll.Replace( "callaza_parameter2", "''" );
                            }

                            //4.krok - najdem pole v tabulke - U_CALLAZA_VSP
                            callaza_v_sSelect = callaza_i_sSelect2004_4;
                            callaza_v_sSelect = callaza_v_sSelect.Replace( "callaza_parameter1", callaza_i_sAddOnVersionTable );
                            callaza_v_sSelect = callaza_v_sSelect.Replace( "callaza_parameter2", CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace );

                            callaza_v_clsDataSupply    = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply( callaza_v_sSelect );

                            // Same substitution for U_CALLAZA_VSP as for placeholder 2.
                            if( callaza_v_clsDataSupply.CALLAZA_p_Rows.Count == 1 && callaza_v_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["pocet"].CALLAZA_p_Value != "0" )
                            {
                                callaza_v_sSelectVer        = callaza_v_sSelectVer.Replace( "callaza_parameter3", "U_CALLAZA_VSP" );
                                callaza_v_sSelectVerAll     = callaza_v_sSelectVerAll.Replace( "callaza_parameter3", "U_CALLAZA_VSP" );
                            }
                            else
                            {
                                callaza_v_sSelectVer        = callaza_v_sSelectVer.Replace( "callaza_parameter3", "''" );
                                callaza_v_sSelectVerAll     = callaza_v_sSelectVerAll.Replace( "callaza_parameter3", "''" );
                            }

                            //5.krok - najdem pole v tabulke - U_CALLAZA_LNGM
                            callaza_v_sSelect = callaza_i_sSelect2004_5;
                            callaza_v_sSelect = callaza_v_sSelect.Replace( "callaza_parameter1", callaza_i_sAddOnVersionTable );
                            callaza_v_sSelect = callaza_v_sSelect.Replace( "callaza_parameter2", CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace );

                            callaza_v_clsDataSupply    = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply( callaza_v_sSelect );

                            // Same substitution for U_CALLAZA_LNGM as for placeholder 2.
                            if( callaza_v_clsDataSupply.CALLAZA_p_Rows.Count == 1 && callaza_v_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["pocet"].CALLAZA_p_Value != "0" )
                            {
                                callaza_v_sSelectVer        = callaza_v_sSelectVer.Replace( "callaza_parameter4", "U_CALLAZA_LNGM" );
                                callaza_v_sSelectVerAll     = callaza_v_sSelectVerAll.Replace( "callaza_parameter4", "U_CALLAZA_LNGM" );
                            }
                            else
                            {
                                callaza_v_sSelectVer        = callaza_v_sSelectVer.Replace( "callaza_parameter4", "''" );
                                callaza_v_sSelectVerAll     = callaza_v_sSelectVerAll.Replace( "callaza_parameter4", "''" );
                            }

                            //sestavim select
                            callaza_v_sSelect = callaza_v_sSelectVer;
                            callaza_v_clsDataSupply    = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply( callaza_v_sSelect );

                            if( callaza_v_clsDataSupply.CALLAZA_p_Rows.Count > 0 )
                            {
                                callaza_v_sAD_d = callaza_v_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["ad"].CALLAZA_p_Value;
                                callaza_v_sDB_d = callaza_v_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["db"].CALLAZA_p_Value;
                                callaza_v_sSP_d = callaza_v_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["sp"].CALLAZA_p_Value;
                                // The old layout has no object version, so the OB installed value
                                // is shown and stored as empty.
                                callaza_v_sOB_d = "";
                                isVer2004   = true;

                                callaza_i_sAddOnLngSpecEx   = callaza_v_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["ln"].CALLAZA_p_Value;

                                callaza_i_bAddOnLngSpec     = callaza_i_sAddOnLngSpecEx == "" ? false : true;
                            }
                        }
                    }
                }

                // Whichever old-layout result was found, new rows go to the current-layout table
                // name.
                if( !isVer2007 )
                {
                    if( isVer2004 )
                    {
                        //zapamatam si komplet DataTable
                        callaza_i_dtVer2004    = CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable( callaza_v_sSelectVerAll );
                    }

                    callaza_i_sAddOnVersionTable    = CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + "VER"; //uzijem pouzivatelsku
                }

                // The fields ending in 2 show the target versions from the resources plus the
                // code-list reference version.
                CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue( base.CALLAZA_p_SboForm, "CALLAZA_EAD2", callaza_i_sAddOnVersion );
                CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue( base.CALLAZA_p_SboForm, "CALLAZA_EDB2", callaza_i_sCompanyFileVersion );
                CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue( base.CALLAZA_p_SboForm, "CALLAZA_ESP2", callaza_i_sSPFileVersion );
                CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue( base.CALLAZA_p_SboForm, "CALLAZA_EOB2", callaza_i_sOBFileVersion );
                CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue( base.CALLAZA_p_SboForm, "CALLAZA_ECL2", CALLAZA_p_AddOn.CALLAZA_p_CompanyCLVersionRef );

                // The fields ending in 1 show the installed versions, but only when one of the
                // layouts returned a row.
                if( isVer2007 || isVer2004 )
                {
                    CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue( base.CALLAZA_p_SboForm, "CALLAZA_EAD1", callaza_v_sAD_d );
                    CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue( base.CALLAZA_p_SboForm, "CALLAZA_EDB1", callaza_v_sDB_d );
                    CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue( base.CALLAZA_p_SboForm, "CALLAZA_ESP1", callaza_v_sSP_d );
                    CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue( base.CALLAZA_p_SboForm, "CALLAZA_EOB1", callaza_v_sOB_d );
                    CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue( base.CALLAZA_p_SboForm, "CALLAZA_ECL1", CALLAZA_p_AddOn.CALLAZA_p_CompanyCLVersionCur );

                    // Positions 0 to 4 hold installed versions: add-on, DB, SP, OB, code list.
                    // Example: an old-layout hit gives an empty string at position 3.
                    callaza_i_alVersions.Add( callaza_v_sAD_d );
                    callaza_i_alVersions.Add( callaza_v_sDB_d );
                    callaza_i_alVersions.Add( callaza_v_sSP_d );
                    callaza_i_alVersions.Add( callaza_v_sOB_d );
                    callaza_i_alVersions.Add( CALLAZA_p_AddOn.CALLAZA_p_CompanyCLVersionCur );
                }
                else
                {
                    // Five placeholders keep target versions at positions 5 to 9 even when nothing
                    // is installed.
                    callaza_i_alVersions.Add( "" );
                    callaza_i_alVersions.Add( "" );
                    callaza_i_alVersions.Add( "" );
                    callaza_i_alVersions.Add( "" );
                    callaza_i_alVersions.Add( "" );
                }

                // Positions 5 to 9 hold the targets in the same order: add-on, company file, SP
                // file, OB file, code-list reference.
                callaza_i_alVersions.Add( callaza_i_sAddOnVersion );
                callaza_i_alVersions.Add( callaza_i_sCompanyFileVersion );
                callaza_i_alVersions.Add( callaza_i_sSPFileVersion );
                callaza_i_alVersions.Add( callaza_i_sOBFileVersion );
                callaza_i_alVersions.Add( CALLAZA_p_AddOn.CALLAZA_p_CompanyCLVersionRef );

                //osetrenie FormMode
                if( CALLAZA_p_AddOn.CALLAZA_p_AddOnAllOK )
                {
                    CALLAZA_m_ModeOk();
                }
                else
                {
                    CALLAZA_m_ModeUpdate();
                }
            }
            catch( Exception callaza_a_excError )
            {
                throw callaza_a_excError;
            }
        }

        #endregion

        #region CALLAZA_DBGENER - UDALOSTI

        /// <summary>
        /// On the first resize the original positions are only recorded. On later resizes three
        /// label/edit pairs and the log box are restored, and the log box height is stretched to
        /// the status box. Errors are swallowed, and the freeze is always released.
        /// </summary>
        protected override void CALLAZA_m_FORM_RESIZE_BeforeActionFALSE( ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent )
        {
            bool bFreeze    = false;
            try
            {
                if( callaza_i_bResize )
                {
                    base.CALLAZA_p_SboForm.Freeze( true );
                    bFreeze = true;

                    // Labels return to their recorded spots, and each edit sits 15 pixels below
                    // its label with the same Left.
                    base.CALLAZA_p_SboForm.Items.Item( "CALLAZA_LNF" ).Top    = (int)callaza_i_htResize["CALLAZA_LNF_T"];
                    base.CALLAZA_p_SboForm.Items.Item( "CALLAZA_LNF" ).Left   = (int)callaza_i_htResize["CALLAZA_LNF_L"];

                    base.CALLAZA_p_SboForm.Items.Item( "CALLAZA_ENF" ).Top    = base.CALLAZA_p_SboForm.Items.Item( "CALLAZA_LNF" ).Top + 15;
                    base.CALLAZA_p_SboForm.Items.Item( "CALLAZA_ENF" ).Left   = base.CALLAZA_p_SboForm.Items.Item( "CALLAZA_LNF" ).Left;

                    base.CALLAZA_p_SboForm.Items.Item( "CALLAZA_LND" ).Top    = (int)callaza_i_htResize["CALLAZA_LND_T"];
                    base.CALLAZA_p_SboForm.Items.Item( "CALLAZA_LND" ).Left   = (int)callaza_i_htResize["CALLAZA_LND_L"];

                    base.CALLAZA_p_SboForm.Items.Item( "CALLAZA_END" ).Top    = base.CALLAZA_p_SboForm.Items.Item( "CALLAZA_LND" ).Top + 15;
                    base.CALLAZA_p_SboForm.Items.Item( "CALLAZA_END" ).Left   = base.CALLAZA_p_SboForm.Items.Item( "CALLAZA_LND" ).Left;

                    base.CALLAZA_p_SboForm.Items.Item( "CALLAZA_LVD" ).Top    = (int)callaza_i_htResize["CALLAZA_LVD_T"];
                    base.CALLAZA_p_SboForm.Items.Item( "CALLAZA_LVD" ).Left   = (int)callaza_i_htResize["CALLAZA_LVD_L"];

                    base.CALLAZA_p_SboForm.Items.Item( "CALLAZA_EVD" ).Top    = base.CALLAZA_p_SboForm.Items.Item( "CALLAZA_LVD" ).Top + 15;
                    base.CALLAZA_p_SboForm.Items.Item( "CALLAZA_EVD" ).Left   = base.CALLAZA_p_SboForm.Items.Item( "CALLAZA_LVD" ).Left;

                    base.CALLAZA_p_SboForm.Items.Item( "CALLAZA_TPS" ).Top    = (int)callaza_i_htResize["CALLAZA_TPS_T"];
                    base.CALLAZA_p_SboForm.Items.Item( "CALLAZA_TPS" ).Left   = (int)callaza_i_htResize["CALLAZA_TPS_L"];
                    base.CALLAZA_p_SboForm.Items.Item( "CALLAZA_TPS" ).Width  = (int)callaza_i_htResize["CALLAZA_TPS_W"];
                    // Height is set so the log box ends 5 pixels above the status box. Example:
                    // TPS Top 100 and EPS Top 400 give a height of 295.
                    base.CALLAZA_p_SboForm.Items.Item( "CALLAZA_TPS" ).Height = base.CALLAZA_p_SboForm.Items.Item( "CALLAZA_EPS" ).Top - base.CALLAZA_p_SboForm.Items.Item( "CALLAZA_TPS" ).Top - 5;
                }
                else
                {
                    // Recorded before callaza_i_bResize is set, so the restore branch always finds
                    // all nine keys.
                    callaza_i_htResize.Add( "CALLAZA_LNF_T",    base.CALLAZA_p_SboForm.Items.Item( "CALLAZA_LNF" ).Top);
                    callaza_i_htResize.Add( "CALLAZA_LNF_L",    base.CALLAZA_p_SboForm.Items.Item( "CALLAZA_LNF" ).Left);
                    callaza_i_htResize.Add( "CALLAZA_LND_T",    base.CALLAZA_p_SboForm.Items.Item( "CALLAZA_LND" ).Top);
                    callaza_i_htResize.Add( "CALLAZA_LND_L",    base.CALLAZA_p_SboForm.Items.Item( "CALLAZA_LND" ).Left);
                    callaza_i_htResize.Add( "CALLAZA_LVD_T",    base.CALLAZA_p_SboForm.Items.Item( "CALLAZA_LVD" ).Top);
                    callaza_i_htResize.Add( "CALLAZA_LVD_L",    base.CALLAZA_p_SboForm.Items.Item( "CALLAZA_LVD" ).Left);
                    callaza_i_htResize.Add( "CALLAZA_TPS_T",    base.CALLAZA_p_SboForm.Items.Item( "CALLAZA_TPS" ).Top);
                    callaza_i_htResize.Add( "CALLAZA_TPS_L",    base.CALLAZA_p_SboForm.Items.Item( "CALLAZA_TPS" ).Left);
                    callaza_i_htResize.Add( "CALLAZA_TPS_W",    base.CALLAZA_p_SboForm.Items.Item( "CALLAZA_TPS" ).Width);

                    callaza_i_bResize       = true;
                }
            }
            catch
            {
            }
            finally
            {
                if( bFreeze )
                {
                    base.CALLAZA_p_SboForm.Freeze( false );
                }
            }

            base.CALLAZA_m_FORM_RESIZE_BeforeActionFALSE( ref pVal,  out BubbleEvent );
        }


        /// <summary>
        /// Item 1 in update mode starts a run if the company is connected and cancels the event
        /// otherwise. The stop button sets the cancel flag on the generator in use. The base
        /// handler runs only while BubbleEvent stays true.
        /// </summary>
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE( ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent )
        {
            BubbleEvent = true;

            try
            {
                switch( pVal.ItemUID )
                {
                    case "1":
                        if( pVal.FormMode == (int)BoFormMode.fm_UPDATE_MODE )
                        {
                            // The worker thread is started before the base handler runs, so the
                            // run proceeds while the press event finishes.
                            if( CALLAZA_m_GetDBAccess() )
                            {
                                CALLAZA_m_DBGenerator();
                            }
                            else
                            {
                                BubbleEvent = false;
                            }
                        }
                    break;

                    case "CALLAZA_BST":
                        // Between stages or during the batch step the generator field is null, and
                        // the press has no effect.
                        if( callaza_i_clsDBGener != null )
                        {
                            callaza_i_clsDBGener.CALLAZA_p_Storno    = true;
                        }
                    break;
                }
            }
            catch
            {
            }

            if( BubbleEvent )
            {
                base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE( ref pVal, out BubbleEvent );
            }
        }


        /// <summary>
        /// Stops the worker, then re-tests the code list when all three company tests passed and
        /// reports the result. Metadata auto-refresh, which the run turned off, is switched back on
        /// even when the earlier steps throw.
        /// </summary>
        protected override void CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            try
            {
                if( callaza_i_WorkThread != null && callaza_i_WorkThread.ThreadState != ThreadState.Aborted )
                {
                    callaza_i_WorkThread.Abort();
                }

                if (CALLAZA_p_AddOn.CALLAZA_p_CompanyTestOK && CALLAZA_p_AddOn.CALLAZA_p_CompanySPTestOK && CALLAZA_p_AddOn.CALLAZA_p_CompanyOBTestOK)
                {
                    // The test uses the code-list reference version and the current-layout table
                    // name held in callaza_i_sAddOnVersionTable.
                    CALLAZA_p_AddOn.CALLAZA_p_CompanyCLTestOK = CALLAZA_p_AddOn.CALLAZA_m_TestCodeList(CALLAZA_p_AddOn.CALLAZA_p_CompanyCLVersionRef, this.callaza_i_sAddOnVersionTable, true, false);
                    if (CALLAZA_p_AddOn.CALLAZA_p_CompanyCLTestOK)
                    {
                        callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_FORM_CLOSE_BeforeActionFALSE_01");
                    }
                    else
                    {
                        callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_FORM_CLOSE_BeforeActionFALSE_02");
                    }

                    callaza_i_clsAddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "OK", "", "");
                }
            }
            catch
            {
            }

            callaza_i_clsAddOn.CALLAZA_p_SboApplication.MetadataAutoRefresh = true;

            base.CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        #endregion

        #region CALLAZA_DBGENER - METHODS

        /// <summary>
        /// Reads four embedded resources: Addon, Company, SP and OB. Each resource is optional;
        /// when one is missing, its dataset stays null and its version string stays empty. The SP
        /// and OB resources are decrypted first when CALLAZA_p_Sec is set.
        /// </summary>
        private void CALLAZA_m_InitializeResources()
        {
            //addOn
            Assembly myAssembly         = Assembly.GetExecutingAssembly();
            String resourceName         = String.Empty;
            Stream resourceStreamMap    = null;

            // The resource name is the namespace of the type declaring the assembly entry point,
            // plus the relative name. Example: namespace N gives N.Resources.CALLAZA_Addon.xml.
            resourceName                = myAssembly.EntryPoint.DeclaringType.Namespace + "." + callaza_i_sResourceAddOn;
            resourceStreamMap           = myAssembly.GetManifestResourceStream(resourceName);

            if (resourceStreamMap != null)
            {
                callaza_i_dsAddonDataSet    = new DataSet();

                callaza_i_dsAddonDataSet.ReadXml(resourceStreamMap, XmlReadMode.Auto);
                resourceStreamMap.Close();

                // Only the first row of the Addon table is read.
                callaza_i_sAddOnName            = callaza_i_dsAddonDataSet.Tables["Addon"].Rows[0]["name"].ToString();
                callaza_i_iAddOnNum             = callaza_i_sAddOnName.Length;
                callaza_i_sAddOnPrefix          = callaza_i_dsAddonDataSet.Tables["Addon"].Rows[0]["prefix"].ToString();
                // The project number is the character code of the prefix's first character,
                // truncated to a byte. Example: prefix "A" gives 65.
                char[] x                    = (callaza_i_sAddOnPrefix.ToCharArray());
                byte z                      = (byte)x[0];
                int y                       = System.Convert.ToInt32(z);
                callaza_i_iProjectNum           = base.CALLAZA_m_ParseInt(y.ToString());
                callaza_i_sAddOnCode            = callaza_i_dsAddonDataSet.Tables["Addon"].Rows[0]["addoncode"].ToString();
                callaza_i_sAddOnVersion         = callaza_i_dsAddonDataSet.Tables["Addon"].Rows[0]["addonversion"].ToString();
                callaza_i_sAddOnLngSpec         = callaza_i_dsAddonDataSet.Tables["Addon"].Rows[0]["lngspec"].ToString();
                callaza_i_sBAVersion            = callaza_i_dsAddonDataSet.Tables["Addon"].Rows[0]["baversion"].ToString();
            }

            //company structure
            resourceName            = myAssembly.EntryPoint.DeclaringType.Namespace + "." + callaza_i_sResourceCompany;
            resourceStreamMap       = myAssembly.GetManifestResourceStream(resourceName);

            if (resourceStreamMap != null)
            {
                callaza_i_dsCompanyDataSet  = new DataSet();

                callaza_i_dsCompanyDataSet.ReadXml(resourceStreamMap, XmlReadMode.Auto);
                resourceStreamMap.Close();

                // The item count must be taken from the parsed dataset before the progress maximum
                // is computed in the run.
                callaza_i_iTablesFieldsCount    = CALLAZA_m_GetPocetPoloziekDB(callaza_i_dsCompanyDataSet);
                callaza_i_sCompanyFileVersion   = callaza_i_dsCompanyDataSet.Tables["Company"].Rows[0]["version"].ToString();
            }

            //stored procedures
            resourceName            = myAssembly.EntryPoint.DeclaringType.Namespace + "." + callaza_i_sResourceSP;
            resourceStreamMap       = myAssembly.GetManifestResourceStream(resourceName);

            if (resourceStreamMap != null)
            {
                if (CALLAZA_p_AddOn.CALLAZA_p_Sec)
                {
                    // The encrypted stream is decrypted into a string, which is then parsed
                    // through a StringReader instead of the raw stream.
                    string callaza_v_sTemp = CALLAZA_p_Bussiness.CALLAZA_p_GlobalCrypting.CALLAZA_m_DecryptDataG("A", resourceStreamMap);
                    resourceStreamMap.Close();
                    StringReader sr = new StringReader(callaza_v_sTemp);
                    callaza_i_dsStoredProceduresDataSet = new DataSet();
                    callaza_i_dsStoredProceduresDataSet.ReadXml(sr, XmlReadMode.Auto);
                    sr.Close();
                }
                else
                {
                    callaza_i_dsStoredProceduresDataSet = new DataSet();
                    callaza_i_dsStoredProceduresDataSet.ReadXml(resourceStreamMap, XmlReadMode.Auto);
                    resourceStreamMap.Close();
                }

                //vypocita sa pocet SP/F/I na pocitanie progress bar
                if(callaza_i_dsStoredProceduresDataSet.Tables.Contains("procedure"))
                {
                    callaza_i_iSPCount += callaza_i_dsStoredProceduresDataSet.Tables["procedure"].Rows.Count;
                }
                if( callaza_i_dsStoredProceduresDataSet.Tables.Contains( "function" ) )
                {
                    callaza_i_iSPCount += callaza_i_dsStoredProceduresDataSet.Tables["function"].Rows.Count;
                }
                if( callaza_i_dsStoredProceduresDataSet.Tables.Contains( "index" ) )
                {
                    callaza_i_iSPCount += callaza_i_dsStoredProceduresDataSet.Tables["index"].Rows.Count;
                }

                // The SP version comes from the first row of the SP table; an empty value makes
                // the run skip the stored-procedure stage.
                callaza_i_sSPFileVersion    = callaza_i_dsStoredProceduresDataSet.Tables["SP"].Rows[0]["version"].ToString();
            }

            //objekty
            resourceName            = myAssembly.EntryPoint.DeclaringType.Namespace + "." + callaza_i_sResourceOB;
            resourceStreamMap       = myAssembly.GetManifestResourceStream(resourceName);

            if (resourceStreamMap != null)
            {
                if ( CALLAZA_p_AddOn.CALLAZA_p_Sec )
                {
                    string callaza_v_sTemp = CALLAZA_p_Bussiness.CALLAZA_p_GlobalCrypting.CALLAZA_m_DecryptDataG("A", resourceStreamMap);
                    resourceStreamMap.Close();
                    StringReader sr         = new StringReader(callaza_v_sTemp);
                    callaza_i_dsObjectsDataSet  = new DataSet();

                    // An optional schema file from the add-on's schema directory is loaded before
                    // the data, so the XML is read against that schema instead of an inferred one.
                    if( File.Exists( CALLAZA_p_AddOn.CALLAZA_p_SchemaDirectoryPath + "CALLAZA_OB" + CALLAZA_p_AddOn.CALLAZA_p_SchemaExtension  ) )
                    {
                        callaza_i_dsObjectsDataSet.ReadXmlSchema( CALLAZA_p_AddOn.CALLAZA_p_SchemaDirectoryPath + "CALLAZA_OB" + CALLAZA_p_AddOn.CALLAZA_p_SchemaExtension  );
                    }

                    callaza_i_dsObjectsDataSet.ReadXml(sr, XmlReadMode.Auto);
                    sr.Close();
                }
                else
                {
                    callaza_i_dsObjectsDataSet  = new DataSet();

                    if( File.Exists( CALLAZA_p_AddOn.CALLAZA_p_SchemaDirectoryPath + "CALLAZA_OB" + CALLAZA_p_AddOn.CALLAZA_p_SchemaExtension  ) )
                    {
                        callaza_i_dsObjectsDataSet.ReadXmlSchema( CALLAZA_p_AddOn.CALLAZA_p_SchemaDirectoryPath + "CALLAZA_OB" + CALLAZA_p_AddOn.CALLAZA_p_SchemaExtension  );
                    }

                    callaza_i_dsObjectsDataSet.ReadXml(resourceStreamMap, XmlReadMode.Auto);
                    resourceStreamMap.Close();
                }

                //vypocita sa ten pocet UDOs
                callaza_i_iOBCount          = callaza_i_dsObjectsDataSet.Tables["Object"].Rows.Count;

                callaza_i_sOBFileVersion    = callaza_i_dsObjectsDataSet.Tables["OB"].Rows[0]["version"].ToString();
            }
        }


        /// <summary>
        /// Counts one step per Table row plus one per child column row reached through the
        /// Table_Column relation. Example: three tables with 4, 0 and 2 columns give 3 + 6 = 9. The
        /// relation must exist in the dataset, otherwise GetChildRows throws.
        /// </summary>
        private int CALLAZA_m_GetPocetPoloziekDB( DataSet callaza_a_dsCompanyDataSet )
        {
            int callaza_v_iReturn                   = 0;
            string callaza_v_sColumnRelationName    = "Table_Column";
            DataRowCollection callaza_v_clsTable    = callaza_a_dsCompanyDataSet.Tables["Table"].Rows;
            foreach( DataRow callaza_v_dataTable in callaza_v_clsTable )
            {
                DataRow[]  entiretyRows         = callaza_v_dataTable.GetChildRows( callaza_v_sColumnRelationName );

                for( int count = 0; count < entiretyRows.Length; count++ )
                {
                    callaza_v_iReturn++;
                }

                callaza_v_iReturn++;
            }

            return callaza_v_iReturn;
        }


        /// <summary>
        /// Clears the output boxes and resets the progress bar on the UI thread, then hands the
        /// work to a new thread and returns at once.
        /// </summary>
        private void CALLAZA_m_DBGenerator()
        {
            try
            {
                CALLAZA_m_InitItems();

                callaza_i_WorkThread  = new Thread( CALLAZA_m_AktualizaciaDbSpOb );
                callaza_i_WorkThread.Start();
            }
            catch( Exception callaza_a_excError )
            {
                throw callaza_a_excError;
            }
        }


        /// <summary>
        /// Reports the DI company's Connected flag; the press handler cancels the event when it is
        /// false.
        /// </summary>
        private bool CALLAZA_m_GetDBAccess()
        {
            bool callaza_v_bReturn = ((SAPbobsCOM.Company)base.CALLAZA_p_SboCompany).Connected;
            return callaza_v_bReturn;
        }


        /// <summary>
        /// The edit texts are cached here because CALLAZA_m_ProgressMessage writes to them and
        /// would fail if they were still null; this must run before any progress message of a run.
        /// </summary>
        private void CALLAZA_m_InitItems()
        {
            try
            {
                callaza_DBGENER_sboTPS  = (EditText)base.CALLAZA_p_SboForm.Items.Item( "CALLAZA_TPS" ).Specific;
                callaza_DBGENER_sboTPS.String    = "";

                callaza_DBGENER_sboEPS  = (EditText)base.CALLAZA_p_SboForm.Items.Item( "CALLAZA_EPS" ).Specific;
                callaza_DBGENER_sboEPS.String   = "";

                callaza_i_clsProgressBar.CALLAZA_m_Restore();
            }
            catch( Exception callaza_a_excError )
            {
                throw callaza_a_excError;
            }
        }


        /// <summary>
        /// Worker body. It locks OK and Cancel, enables Stop, checks the language spec, then runs
        /// only the stages whose company test has not passed. Objects and procedures run after a
        /// successful structure step, the batch step runs after all three succeed, and the version
        /// rows are written only after all four succeed. OK and Cancel are re-enabled on every
        /// exit, including exceptions.
        /// </summary>
        private void CALLAZA_m_AktualizaciaDbSpOb()
        {
            try
            {
                string    callaza_v_sLngSpecError           = String.Empty;
                base.CALLAZA_m_SwitchItemEnable( "1", false );
                base.CALLAZA_m_SwitchItemEnable( "2", false );
                base.CALLAZA_m_SwitchItemEnable( "CALLAZA_BST", true );

                //test jazykovej specifikacie doplnku s nastevenim spolocnosti
                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm( callaza_i_sFormName, "CALLAZA_m_AktualizaciaDbSpOb_01" );
                CALLAZA_m_ProgressMessage( callaza_i_sErrMsg );
                if( CALLAZA_m_VerifyLngSpec( out callaza_v_sLngSpecError ) )
                {
                    int     callaza_v_iMaxCounter       = 0;
                    // The progress maximum covers only the stages that will run. Example: tables
                    // 9, SP 5, OB 3 with only the SP test passed gives 12.
                    if( !CALLAZA_p_AddOn.CALLAZA_p_CompanyTestOK)
                    {
                        callaza_v_iMaxCounter += callaza_i_iTablesFieldsCount;
                    }
                    if( !CALLAZA_p_AddOn.CALLAZA_p_CompanySPTestOK)
                    {
                        callaza_v_iMaxCounter += callaza_i_iSPCount;
                    }
                    if( !CALLAZA_p_AddOn.CALLAZA_p_CompanyOBTestOK )
                    {
                        callaza_v_iMaxCounter += callaza_i_iOBCount;
                    }
                    int     callaza_v_iIncrementCount   = 0;
                    Item oItem          = base.CALLAZA_p_SboForm.Items.Item( "CALLAZA_TPS" );
                    int callaza_v_iTempInt  = 0;
                    // One fifth of the log box width, minus 10. Example: width 400 gives 80 - 10 =
                    // 70.
                    callaza_i_iProcessMessageWidth = Math.DivRem(oItem.Width, 5, out callaza_v_iTempInt) - 10;

                    // Auto-refresh stays off until the form closes, where it is switched back on.
                    callaza_i_clsAddOn.CALLAZA_p_SboApplication.MetadataAutoRefresh = false;

                    //Vygenerovanie DB struktry
                    if( !CALLAZA_p_AddOn.CALLAZA_p_CompanyTestOK)
                    {
                        callaza_i_bGenResultDB   = CALLAZA_m_GenerateStructureDB( callaza_v_iMaxCounter, ref callaza_v_iIncrementCount );
                    }
                    else
                    {
                        callaza_i_bGenResultDB   = true;
                    }

                    //vytvorenie struktury SP/F/I
                    if( callaza_i_bGenResultDB )
                    {
                        // An empty SP version means the SP resource was missing, so the stage is
                        // treated as successful without running.
                        if( callaza_i_sSPFileVersion != String.Empty && !CALLAZA_p_AddOn.CALLAZA_p_CompanySPTestOK)
                        {
                            callaza_i_bGenResultSP  = CALLAZA_m_GenerateStoredProcedures( callaza_v_iMaxCounter, ref callaza_v_iIncrementCount );
                        }
                        else
                        {
                            callaza_i_bGenResultSP  = true;
                        }

                        //vytvorenie struktury OB
                        if( callaza_i_sOBFileVersion != String.Empty && !CALLAZA_p_AddOn.CALLAZA_p_CompanyOBTestOK )
                        {
                            callaza_i_bGenResultOB  = CALLAZA_m_GenerateObjects( callaza_v_iMaxCounter, ref callaza_v_iIncrementCount );
                        }
                        else
                        {
                            callaza_i_bGenResultOB  = true;
                        }
                    }

                    //vygenerovanie DB, SP, OB a vykonavanie SP na davkove operacie
                    if( callaza_i_bGenResultDB && callaza_i_bGenResultSP && callaza_i_bGenResultOB )
                    {
                        // The batch result starts true and changes only here, so a run that stops
                        // earlier leaves it at its last value.
                        callaza_i_bResultBA     = CALLAZA_m_BatchActions();
                    }

                    if( callaza_i_bGenResultDB && callaza_i_bGenResultSP && callaza_i_bGenResultOB && callaza_i_bResultBA)
                    {
                        CALLAZA_m_WriteResultToCompany( callaza_i_sAddOnVersionTable);
                    }
                    else
                    {
                        // On failure the log box gets a closing note, and a message box shows a
                        // localized text followed by the log file path.
                        callaza_i_sErrMsg   = "\r\n" + "\r\n" + CALLAZA_Lang.CALLAZA_m_GetErrMsgForm( callaza_i_sFormName, "CALLAZA_m_AktualizaciaDbSpOb_02" );
                        CALLAZA_m_ProgressMessage( callaza_i_sErrMsg );
                        callaza_i_sErrMsg   = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm( callaza_i_sFormName, "CALLAZA_m_AktualizaciaDbSpOb_03" ) + "\r\n" + callaza_i_sLogFile;
                        callaza_i_clsAddOn.CALLAZA_p_SboApplication.MessageBox( callaza_i_sErrMsg, 1, "OK", "", "" );
                    }
                }
                else
                {
                    CALLAZA_m_ProgressMessage(callaza_v_sLngSpecError);
                }

                base.CALLAZA_m_SwitchItemEnable( "1", true );
                base.CALLAZA_m_SwitchItemEnable( "2", true );
                base.CALLAZA_m_SwitchItemEnable( "CALLAZA_BST", false );
            }
            catch( Exception callaza_a_excError )
            {
                // The inner try keeps an error while reporting, for example when writing to the
                // form, from escaping the thread.
                try
                {
                    CALLAZA_m_ProgressMessage( "\r\n" + callaza_a_excError.Message );
                    base.CALLAZA_m_SwitchItemEnable( "1", true );
                    base.CALLAZA_m_SwitchItemEnable( "2", true );
                    base.CALLAZA_m_SwitchItemEnable( "CALLAZA_BST", false );
                }
                catch
                {
                }
            }
        }


        /// <summary>
        /// Passes when the company stored no language spec or the resource has none. Otherwise the
        /// stored code is normalized (SVK to SK, CZE to CZ) in the field itself and must equal the
        /// resource spec exactly. Example: resource SK with stored SVK passes. On a mismatch,
        /// %par1% in the message is replaced by the stored code.
        /// </summary>
        private bool CALLAZA_m_VerifyLngSpec( out string callaza_a_sErrorMessage )
        {
            bool callaza_v_bReturn      = false;
            callaza_a_sErrorMessage     = String.Empty;

            if( callaza_i_bAddOnLngSpec )
            {
                if( !callaza_i_sAddOnLngSpec.Equals( String.Empty ) )
                {
                    switch( callaza_i_sAddOnLngSpecEx )
                    {
                        case "SVK":
                            callaza_i_sAddOnLngSpecEx = "SK";
                    break;

                        case "CZE":
                            callaza_i_sAddOnLngSpecEx = "CZ";
                    break;
                    }

                    if( callaza_i_sAddOnLngSpec == callaza_i_sAddOnLngSpecEx )
                    {
                        callaza_v_bReturn   = true;
                    }
                    else
                    {
                        callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm( callaza_i_sFormName, "CALLAZA_m_VerifyLngSpec_01" );
                        callaza_a_sErrorMessage = callaza_a_sErrorMessage.Replace("%par1%", callaza_i_sAddOnLngSpecEx);
                    }
                }
                else
                {
                    callaza_v_bReturn = true;
                }
            }
            else
            {
                callaza_v_bReturn = true;
            }

            return callaza_v_bReturn;
        }


        /// <summary>
        /// Runs the table and field stage with a fresh generator and reports through the Inserting
        /// event. The finally block unsubscribes the handler, clears the field so the stop button
        /// goes idle, and prints the closing OK or error line before any exception continues up to
        /// the worker's catch.
        /// </summary>
        private bool CALLAZA_m_GenerateStructureDB( int callaza_a_iMaxCounter, ref int callaza_a_iIncrementCount )
        {
            bool callaza_v_bResult          = false;
            callaza_i_clsDBGener            = null;
            try
            {
                callaza_i_sErrMsg   = "\r\n" + "\r\n" + CALLAZA_Lang.CALLAZA_m_GetErrMsgForm( callaza_i_sFormName, "CALLAZA_m_GenerateStructureDB_01" );
                CALLAZA_m_ProgressMessage( callaza_i_sErrMsg + callaza_i_sPodciarknutie );
                callaza_i_clsDBGener   = new CALLAZA_DBGenerSQL( callaza_i_clsAddOn, base.CALLAZA_p_SboCompany, ref callaza_i_sLogFile, callaza_i_alVersions);
                // The cancel flag is reset on each new generator, so a stop pressed in an earlier
                // stage does not carry over.
                callaza_i_clsDBGener.CALLAZA_p_Storno = false;
                callaza_i_clsDBGener.CALLAZA_p_ProcessMessageWidth = callaza_i_iProcessMessageWidth;
                // The shared progress counter is passed by ref, so each stage continues from where
                // the previous one ended.
                callaza_i_clsDBGener.callaza_Inserting += new callaza_InsertingEventHandler( CALLAZA_m_OnInserting );
                callaza_v_bResult      = callaza_i_clsDBGener.CALLAZA_m_DBGenerCompany( callaza_i_dsCompanyDataSet, callaza_a_iMaxCounter, ref callaza_a_iIncrementCount );
            }
            catch( Exception callaza_a_excError )
            {
                callaza_v_bResult   = false;
                throw callaza_a_excError;
            }
            finally
            {
                if( callaza_i_clsDBGener != null )
                {
                    // Removing a new delegate instance works because delegates compare equal by
                    // target and method.
                    callaza_i_clsDBGener.callaza_Inserting     -= new callaza_InsertingEventHandler( CALLAZA_m_OnInserting );
                }
                callaza_i_clsDBGener    = null;
                GC.Collect();

                callaza_i_sErrMsg   = "\r\n" + "\r\n" + CALLAZA_Lang.CALLAZA_m_GetErrMsgForm( callaza_i_sFormName, "CALLAZA_m_GenerateStructureDB_02" );

                if( callaza_v_bResult )
                {
                    CALLAZA_m_ProgressMessage( callaza_i_sErrMsg + callaza_i_sResultOK );
                }
                else
                {
                    CALLAZA_m_ProgressMessage( callaza_i_sErrMsg + callaza_i_sResultChyba );
                }
            }

            return callaza_v_bResult;
        }


        /// <summary>
        /// Same pattern as the structure stage, for the stored procedures, functions and indexes in
        /// the SP dataset. The generator can also return a step description, which is overwritten
        /// on exception.
        /// </summary>
        private bool CALLAZA_m_GenerateStoredProcedures( int callaza_a_iMaxCounter, ref int callaza_a_iIncrementCount )
        {
            bool callaza_v_bResult          = false;
            string callaza_v_sStepInfo      = string.Empty;
            callaza_i_clsDBGener            = null;

            try
            {
                callaza_i_sErrMsg   = "\r\n" + "\r\n" + CALLAZA_Lang.CALLAZA_m_GetErrMsgForm( callaza_i_sFormName, "CALLAZA_m_GenerateStoredProcedures_01" );
                CALLAZA_m_ProgressMessage( callaza_i_sErrMsg + callaza_i_sPodciarknutie );
                callaza_i_clsDBGener   = new CALLAZA_DBGenerSQL( callaza_i_clsAddOn, base.CALLAZA_p_SboCompany, ref callaza_i_sLogFile, callaza_i_alVersions);
                callaza_i_clsDBGener.CALLAZA_p_Storno = false;
                callaza_i_clsDBGener.CALLAZA_p_ProcessMessageWidth = callaza_i_iProcessMessageWidth;
                callaza_i_clsDBGener.callaza_Inserting += new callaza_InsertingEventHandler( CALLAZA_m_OnInserting );
                callaza_v_bResult      = callaza_i_clsDBGener.CALLAZA_m_DBGenerStoredProcedures( callaza_i_dsStoredProceduresDataSet, callaza_a_iMaxCounter, ref callaza_a_iIncrementCount, ref callaza_v_sStepInfo );
            }
            catch( Exception callaza_a_excError )
            {
                callaza_v_bResult       = false;
                callaza_v_sStepInfo     = callaza_a_excError.Message;
                // Only the text after the last closing bracket of the exception message is shown.
                // Example: "[A][B] bad name" gives " bad name"; a message without a bracket is
                // shown whole.
                int callaza_v_Index      = callaza_v_sStepInfo.LastIndexOf("]");
                callaza_v_sStepInfo     = callaza_v_sStepInfo.Substring(callaza_v_Index + 1);
                CALLAZA_m_ProgressMessage(callaza_v_sStepInfo);
                throw callaza_a_excError;
            }
            finally
            {
                if( callaza_i_clsDBGener != null )
                {
                    callaza_i_clsDBGener.callaza_Inserting     -= new callaza_InsertingEventHandler( CALLAZA_m_OnInserting );
                }
                callaza_i_clsDBGener    = null;
                GC.Collect();

                callaza_i_sErrMsg   = "\r\n" + "\r\n" + CALLAZA_Lang.CALLAZA_m_GetErrMsgForm( callaza_i_sFormName, "CALLAZA_m_GenerateStoredProcedures_03" );
                if( callaza_v_bResult )
                {
                    CALLAZA_m_ProgressMessage( callaza_i_sErrMsg + callaza_i_sResultOK );
                }
                else
                {
                    CALLAZA_m_ProgressMessage( callaza_i_sErrMsg + callaza_i_sResultChyba );
                }
            }

            return callaza_v_bResult;
        }


        /// <summary>
        /// Same pattern as the structure stage, applied to the user-defined objects dataset.
        /// </summary>
        private bool CALLAZA_m_GenerateObjects( int callaza_a_iMaxCounter, ref int callaza_a_iIncrementCount )
        {
            bool callaza_v_bResult          = false;
            callaza_i_clsDBGener            = null;

            try
            {
                callaza_i_sErrMsg   = "\r\n" + "\r\n" + CALLAZA_Lang.CALLAZA_m_GetErrMsgForm( callaza_i_sFormName, "CALLAZA_m_GenerateObjects_01" );
                CALLAZA_m_ProgressMessage( callaza_i_sErrMsg + callaza_i_sPodciarknutie );
                callaza_i_clsDBGener   = new CALLAZA_DBGenerSQL( callaza_i_clsAddOn, base.CALLAZA_p_SboCompany, ref callaza_i_sLogFile, callaza_i_alVersions);
                callaza_i_clsDBGener.CALLAZA_p_Storno = false;
                callaza_i_clsDBGener.CALLAZA_p_ProcessMessageWidth = callaza_i_iProcessMessageWidth;
                callaza_i_clsDBGener.callaza_Inserting += new callaza_InsertingEventHandler(CALLAZA_m_OnInserting);
                callaza_v_bResult      = callaza_i_clsDBGener.CALLAZA_m_DBGenerObjects(callaza_i_dsObjectsDataSet, callaza_a_iMaxCounter, ref callaza_a_iIncrementCount);
            }
            catch( Exception callaza_a_excError )
            {
                callaza_v_bResult   = false;
                throw callaza_a_excError;
            }
            finally
            {
                if( callaza_i_clsDBGener != null )
                {
                    callaza_i_clsDBGener.callaza_Inserting     -= new callaza_InsertingEventHandler( CALLAZA_m_OnInserting );
                }
                callaza_i_clsDBGener    = null;
                GC.Collect();

                callaza_i_sErrMsg   = "\r\n" + "\r\n" + CALLAZA_Lang.CALLAZA_m_GetErrMsgForm( callaza_i_sFormName, "CALLAZA_m_GenerateObjects_02" );
                if( callaza_v_bResult )
                {
                    CALLAZA_m_ProgressMessage( callaza_i_sErrMsg + callaza_i_sResultOK);
                }
                else
                {
                    CALLAZA_m_ProgressMessage( callaza_i_sErrMsg + callaza_i_sResultChyba);
                }
            }

            return callaza_v_bResult;
        }


        /// <summary>
        /// Runs the optional batch stored procedure. A missing procedure counts as success and
        /// prints nothing. A failure logs the error code and description, shows them, and returns
        /// false. After a success, CALLAZA_DBEXEC runs its batch; its text result is not used here.
        /// </summary>
        private bool CALLAZA_m_BatchActions()
        {
            bool callaza_v_bReturn      = false;
            bool callaza_v_bStartOfWork = false;
            // Example: prefix namespace P and add-on code C give sp_PC_BatchActions.
            string callaza_v_sNameSP    = "sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + this.callaza_i_sAddOnCode + "_BatchActions";
            try
            {
                if( CALLAZA_m_VerifySP( callaza_v_sNameSP ) )
                {
                    callaza_v_bStartOfWork  = true;
                    callaza_i_sErrMsg       = "\r\n" + "\r\n" + CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_BatchActions_01");
                    CALLAZA_m_ProgressMessage( callaza_i_sErrMsg + callaza_i_sPodciarknutie );

                    CALLAZA_StoredProc      callaza_v_clsStoredProc     = new CALLAZA_StoredProc( callaza_i_clsAddOn, base.CALLAZA_p_SboCompany );
                    CALLAZA_ResultSP        callaza_v_callazaResultSP       = null;

                    ArrayList callaza_i_Param = new ArrayList();
                    // The four positional parameters are: second namespace (or the first when the
                    // second is empty), add-on code, add-on prefix, and then code or prefix
                    // depending on whether the table-prefix setting equals 2.
                    callaza_i_Param.Add(CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace2 != "" ? CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace2 : CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace);
                    callaza_i_Param.Add(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode);
                    callaza_i_Param.Add(CALLAZA_p_AddOn.CALLAZA_p_AddOnPrefix);
                    callaza_i_Param.Add(CALLAZA_p_AddOn.CALLAZA_p_TablePrefix == 2 ? CALLAZA_p_AddOn.CALLAZA_p_AddOnCode : CALLAZA_p_AddOn.CALLAZA_p_AddOnPrefix);

                    callaza_v_callazaResultSP       = callaza_v_clsStoredProc.CALLAZA_m_RunSP( callaza_v_sNameSP, callaza_i_Param );

                    if( callaza_v_callazaResultSP.CALLAZA_p_IsError )
                    {
                        callaza_v_bReturn           = false;
                        string callaza_v_sErrCode   = "";
                        // The error code is read only from the first result row, and only when the
                        // CALLAZA_LogErrCode column exists; it is shown as "Step=" plus the code
                        // and a line break.
                        if (callaza_v_callazaResultSP.CALLAZA_p_ResultTable.Rows.Count > 0)
                        {
                            if (callaza_v_callazaResultSP.CALLAZA_p_ResultTable.Columns.Contains("CALLAZA_LogErrCode"))
                            {
                                callaza_v_sErrCode = callaza_v_callazaResultSP.CALLAZA_p_ResultTable.Rows[0]["CALLAZA_LogErrCode"].ToString();
                            }

                            if (callaza_v_sErrCode != "")
                            {
                                callaza_v_sErrCode = "Step=" + callaza_v_sErrCode +"\r\n";
                            }

                            //zaloguje do log suboru
                            if (callaza_i_sLogFile != "")
                            {
                                // The error is appended to the run's log file in UTF-8, but only
                                // when a log path was set.
                                StreamWriter callaza_v_clsStreamWriter = new StreamWriter( callaza_i_sLogFile, true, System.Text.Encoding.UTF8 );
                                callaza_v_clsStreamWriter.WriteLine("");
                                callaza_v_clsStreamWriter.WriteLine( callaza_v_sNameSP + ":" );
                                callaza_v_clsStreamWriter.WriteLine( callaza_v_sErrCode + callaza_v_callazaResultSP.CALLAZA_p_ErrorDescription );
                                callaza_v_clsStreamWriter.Flush();
                                callaza_v_clsStreamWriter.Close();
                            }
                        }
                        callaza_i_clsAddOn.CALLAZA_p_SboApplication.MessageBox(callaza_v_sErrCode + callaza_v_callazaResultSP.CALLAZA_p_ErrorDescription, 1, "", "", "");
                    }
                    else
                    {
                        callaza_v_bReturn   = true;
                    }
                }
                else
                {
                    callaza_v_bReturn   = true;
                }
            }
            catch(Exception callaza_a_excError)
            {
                callaza_v_bReturn           = false;
                callaza_i_clsAddOn.CALLAZA_p_SboApplication.MessageBox(callaza_a_excError.Message, 1, "", "", "");
            }
            finally
            {
                // The closing line is printed only when the procedure existed, matching the
                // heading printed at the start of the work.
                if( callaza_v_bStartOfWork )
                {
                    callaza_i_sErrMsg   = "\r\n" + "\r\n" + CALLAZA_Lang.CALLAZA_m_GetErrMsgForm( callaza_i_sFormName, "CALLAZA_m_BatchActions_02" );
                    if( callaza_v_bReturn )
                    {
                        string callaza_v_sVysledokGenerovaniaDB;
                        CALLAZA_DBEXEC.CALLAZA_m_ExecBatch(CALLAZA_p_AddOn, this, out callaza_v_sVysledokGenerovaniaDB);
                        CALLAZA_m_ProgressMessage( callaza_i_sErrMsg + callaza_i_sResultOK );
                    }
                    else
                    {
                        CALLAZA_m_ProgressMessage( callaza_i_sErrMsg + callaza_i_sResultChyba );
                    }
                }
            }

            return callaza_v_bReturn;
        }


        /// <summary>
        /// Looks the name up in the SQL Server sysobjects catalog and returns true when a row
        /// flagged as a procedure exists. Query errors are rethrown with a fixed prefix, and the
        /// data supply is always disposed.
        /// </summary>
        private bool CALLAZA_m_VerifySP( string callaza_a_sNameSP )
        {
            bool callaza_v_bResult                  = false;
            CALLAZA_DataSupply callaza_v_clsDataSupply  = null;
            string callaza_v_sSelect                = "select * from dbo.sysobjects where id = object_id(N'[dbo].[callaza_parameter]') and OBJECTPROPERTY(id, N'IsProcedure') = 1";
            try
            {
                callaza_v_sSelect       = callaza_v_sSelect.Replace( "callaza_parameter", callaza_a_sNameSP );
                callaza_v_clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply( callaza_v_sSelect );

                if( callaza_v_clsDataSupply.CALLAZA_p_Rows.Count > 0 )
                {
                    callaza_v_bResult   = true;
                }
            }
            catch( Exception callaza_a_excError )
            {
                throw new Exception( "CALLAZA_StroredProc :: VerifySP :: " + callaza_a_excError.Message );
            }
            finally
            {
                if (callaza_v_clsDataSupply != null)
                {
                    callaza_v_clsDataSupply.Dispose();
                }
            }

            return callaza_v_bResult;
        }


        /// <summary>
        /// Inserts one row for each kept old-layout row, then one row with the current target
        /// versions. Each row gets a new key queried just before its insert, so rows added in one
        /// run get consecutive keys. Success requires the final insert and every copied row to
        /// succeed; only then are the add-on's test flags set, the menu refreshed and the user
        /// forms deleted. Exceptions print the error line and are not rethrown.
        /// </summary>
        private void CALLAZA_m_WriteResultToCompany( string callaza_a_sVersionUserTable)
        {
            CALLAZA_Record          callaza_v_clsRecord         = null;
            CALLAZA_RecordResult    callaza_v_clsRecordResult   = null;
            bool                    callaza_v_bVer2004OK        = true;
            callaza_i_sErrMsg       = "\r\n" + "\r\n" + CALLAZA_Lang.CALLAZA_m_GetErrMsgForm( callaza_i_sFormName, "CALLAZA_m_WriteResultToCompany_01" );
            try
            {
                //Ver2004
                if (callaza_i_dtVer2004 != null)
                {
                    // A failed copy only clears callaza_v_bVer2004OK and the loop continues, so
                    // later rows are still copied.
                    foreach (DataRow callaza_v_clsDataRow in callaza_i_dtVer2004.Rows)
                    {
                        callaza_v_clsRecord = new CALLAZA_Record(base.CALLAZA_p_SboCompany, callaza_a_sVersionUserTable);

                        string callaza_v_sPrimaryKeyValue = CALLAZA_m_GetVersionTableNewPrimaryKey(callaza_a_sVersionUserTable);
                        CALLAZA_m_SetVersionTablePrimaryKey(callaza_a_sVersionUserTable, callaza_v_sPrimaryKeyValue, callaza_v_clsRecord);

                        // Code and Name are the key left-padded to eight characters. Example: key
                        // 42 gives 00000042.
                        callaza_v_clsRecord.CALLAZA_p_Code = CALLAZA_m_DoplnNaPocetZnakov(callaza_v_sPrimaryKeyValue, 8);
                        callaza_v_clsRecord.CALLAZA_p_Name = callaza_v_clsRecord.CALLAZA_p_Code;
                        callaza_v_clsRecord.CALLAZA_m_SetUserFieldAndValue("U_CALLAZA_VRDB", callaza_v_clsDataRow["db"].ToString());
                        callaza_v_clsRecord.CALLAZA_m_SetUserFieldAndValue("U_CALLAZA_VRAD", callaza_v_clsDataRow["ad"].ToString());
                        callaza_v_clsRecord.CALLAZA_m_SetUserFieldAndValue("U_CALLAZA_VRCL", callaza_v_clsDataRow["cl"].ToString());
                        // The old date value is reformatted through the business helper before
                        // being stored.
                        callaza_v_clsRecord.CALLAZA_m_SetUserFieldAndValue("U_CALLAZA_DTIN", CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToSqlSeparated(callaza_v_clsDataRow["dt"].ToString()));
                        callaza_v_clsRecord.CALLAZA_m_SetUserFieldAndValue("U_CALLAZA_VSP", callaza_v_clsDataRow["sp"].ToString());
                        callaza_v_clsRecord.CALLAZA_m_SetUserFieldAndValue("U_CALLAZA_LNGM", callaza_v_clsDataRow["ln"].ToString());
                        callaza_v_clsRecord.CALLAZA_m_SetUserFieldAndValue("U_CALLAZA_ACOD", callaza_i_sAddOnCode);

                        callaza_v_clsRecordResult = callaza_v_clsRecord.CALLAZA_m_Add();
                        if (callaza_v_clsRecordResult.CALLAZA_p_IsError)
                        {
                            callaza_v_bVer2004OK = false;
                        }
                        callaza_v_clsRecord.Dispose();
                        callaza_v_clsRecord = null;
                    }
                }

                //Ver2007
                callaza_v_clsRecord = new CALLAZA_Record(base.CALLAZA_p_SboCompany, callaza_a_sVersionUserTable);

                string callaza_v_sPrimaryKeyValue2 = CALLAZA_m_GetVersionTableNewPrimaryKey(callaza_a_sVersionUserTable);
                CALLAZA_m_SetVersionTablePrimaryKey(callaza_a_sVersionUserTable, callaza_v_sPrimaryKeyValue2, callaza_v_clsRecord);

                callaza_v_clsRecord.CALLAZA_p_Code = CALLAZA_m_DoplnNaPocetZnakov(callaza_v_sPrimaryKeyValue2, 8);
                callaza_v_clsRecord.CALLAZA_p_Name = callaza_v_clsRecord.CALLAZA_p_Code;
                callaza_v_clsRecord.CALLAZA_m_SetUserFieldAndValue("U_CALLAZA_VRAD", callaza_i_sAddOnVersion);
                callaza_v_clsRecord.CALLAZA_m_SetUserFieldAndValue("U_CALLAZA_VRDB", callaza_i_sCompanyFileVersion);
                callaza_v_clsRecord.CALLAZA_m_SetUserFieldAndValue("U_CALLAZA_VRBA", callaza_i_sBAVersion);
                callaza_v_clsRecord.CALLAZA_m_SetUserFieldAndValue("U_CALLAZA_VRCL", CALLAZA_p_AddOn.CALLAZA_p_CompanyCLVersionCur);
                callaza_v_clsRecord.CALLAZA_m_SetUserFieldAndValue("U_CALLAZA_VSP", callaza_i_sSPFileVersion);
                callaza_v_clsRecord.CALLAZA_m_SetUserFieldAndValue("U_CALLAZA_VOB", callaza_i_sOBFileVersion);
                callaza_v_clsRecord.CALLAZA_m_SetUserFieldAndValue("U_CALLAZA_DTIN", CALLAZA_p_Bussiness.CALLAZA_m_GetCurrentDateForSQL("-"));
                //nastavi jazykovu specifikaciu z resource alebo dynamicky
                if( !callaza_i_sAddOnLngSpec.Equals( String.Empty ) )
                {
                    callaza_v_clsRecord.CALLAZA_m_SetUserFieldAndValue( "U_CALLAZA_LNGM", callaza_i_sAddOnLngSpec );
                }
                else
                {
                    callaza_v_clsRecord.CALLAZA_m_SetUserFieldAndValue( "U_CALLAZA_LNGM", callaza_i_sAddOnLngSpecEx );
                }
                callaza_v_clsRecord.CALLAZA_m_SetUserFieldAndValue("U_CALLAZA_ACOD", callaza_i_sAddOnCode);

                callaza_v_clsRecordResult = callaza_v_clsRecord.CALLAZA_m_Add();

                if(!callaza_v_clsRecordResult.CALLAZA_p_IsError && callaza_v_bVer2004OK)
                {
                    CALLAZA_m_ProgressMessage( callaza_i_sErrMsg + callaza_i_sResultOK );
                    CALLAZA_p_AddOn.CALLAZA_p_CompanyTestOK             = true;
                    CALLAZA_p_AddOn.CALLAZA_p_CompanySPTestOK           = true;
                    CALLAZA_p_AddOn.CALLAZA_p_CompanyOBTestOK           = true;

                    CALLAZA_p_AddOn.CALLAZA_p_AddonVersionChanged       = false;
                    CALLAZA_p_AddOn.CALLAZA_p_AddOnAllOK                = true;

                    CALLAZA_p_AddOn.CALLAZA_m_RefreshMenu();
                    CALLAZA_p_AddOn.CALLAZA_m_DeleteUserForms();
                }
                else
                {
                    CALLAZA_m_ProgressMessage( callaza_i_sErrMsg + callaza_i_sResultChyba );
                }

            }
            catch (Exception)
            {
                CALLAZA_m_ProgressMessage( callaza_i_sErrMsg + callaza_i_sResultChyba );
            }
            finally
            {
                // Disposes the last record; records of copied rows were already disposed inside
                // the loop.
                if( callaza_v_clsRecord != null )
                {
                    callaza_v_clsRecord.Dispose();
                }
            }
        }


        /// <summary>
        /// The key field name is U_CALLAZA_ plus the text after the table name's last underscore;
        /// its maximum plus one is returned. Example: table X_VER with maximum 41 gives field
        /// U_CALLAZA_VER and result "42". With no returned row the result is "0". A name without an
        /// underscore uses the whole name, because -1 is incremented to 0.
        /// </summary>
        private string CALLAZA_m_GetVersionTableNewPrimaryKey( string callaza_a_sUserTableName )
        {
            int callaza_v_iReturn                   = 0;
            CALLAZA_DataSupply callaza_v_clsDataSupply  = null;
            try
            {
                int callaza_v_iIndex                = callaza_a_sUserTableName.LastIndexOf( "_" );
                string callaza_v_sLastPrimaryKey    = "U_CALLAZA_" + callaza_a_sUserTableName.Substring( ++callaza_v_iIndex );
                string callaza_v_sSelectMax     = "SELECT MAX(" + callaza_v_sLastPrimaryKey + ") FROM [@" + callaza_a_sUserTableName + "]";
                callaza_v_clsDataSupply     = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply( callaza_v_sSelectMax );

                if( callaza_v_clsDataSupply.CALLAZA_p_Rows.Count > 0 )
                {
                    callaza_v_iReturn   = base.CALLAZA_m_ParseInt( callaza_v_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value );
                    callaza_v_iReturn++;
                }
            }
            catch( Exception callaza_a_excError )
            {
                throw callaza_a_excError;
            }
            finally
            {
                if( callaza_v_clsDataSupply != null )
                {
                    callaza_v_clsDataSupply.Dispose();
                }
            }

            return callaza_v_iReturn.ToString();
        }


        /// <summary>
        /// Derives the key field name the same way as CALLAZA_m_GetVersionTableNewPrimaryKey; the
        /// two must agree so that the stored key matches the queried maximum.
        /// </summary>
        private void CALLAZA_m_SetVersionTablePrimaryKey( string callaza_a_sUserTableName, string callaza_a_sValuePrimaryKey, CALLAZA_Record callaza_a_clsRecord )
        {
            try
            {
                int callaza_v_iIndex            = callaza_a_sUserTableName.LastIndexOf( "_" );
                string callaza_v_sPrimaryKey    ="U_CALLAZA_" + callaza_a_sUserTableName.Substring( ++callaza_v_iIndex );
                callaza_a_clsRecord.CALLAZA_m_SetUserFieldAndValue( callaza_v_sPrimaryKey, callaza_a_sValuePrimaryKey );
            }
            catch( Exception callaza_a_excError )
            {
                throw callaza_a_excError;
            }
        }

        #endregion

        #region CALLAZA_DBGENER - HANDLERS

        /// <summary>
        /// Called by the generator for each processed item: copies its maximum and current values
        /// to the progress bar, redraws it, and appends the message on a new line of the log box.
        /// Exceptions are rethrown into the generator.
        /// </summary>
        private void CALLAZA_m_OnInserting( object sender, CALLAZA_InsertingEventArgs callaza_EventArgs )
        {
            try
            {
                callaza_i_clsProgressBar.CALLAZA_p_ProgressMaxValue        = callaza_EventArgs.CALLAZA_p_InsertingProgressMaxValue;
                callaza_i_clsProgressBar.CALLAZA_p_ProgressCurrentValue    = callaza_EventArgs.CALLAZA_p_InsertingProgressCurrentValue;
                callaza_i_clsProgressBar.CALLAZA_m_Refresh();
                string callaza_v_sCurrentObject     = callaza_EventArgs.CALLAZA_p_InsertingCurrentObject;
                string callaza_v_sCurrentMessage    = callaza_EventArgs.CALLAZA_p_InsertingCurrentMessage;

                CALLAZA_m_ProgressMessage("\r\n" + callaza_v_sCurrentMessage);
            }
            catch( Exception callaza_a_excError )
            {
                throw callaza_a_excError;
            }
            finally
            {
                callaza_EventArgs   = null;
                sender          = null;
                GC.Collect();
            }
        }

        #endregion

        #region CALLAZA_DBGENER - HELPERS

        /// <summary>
        /// Appends the message to the log box and puts a cleaned copy into the status box, with
        /// line breaks removed, tabs turned into two spaces and ends trimmed. When the log reaches
        /// 16384 characters, it keeps the tail starting at the first line break past the cut point,
        /// prefixed with "&gt;&gt;&gt; ".
        /// </summary>
        private void CALLAZA_m_ProgressMessage( string callaza_a_sMessage )
        {
            int callaza_v_iMaxLebgth    = 16384;
            string callaza_v_sMess1     = CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue( base.CALLAZA_p_SboForm, "CALLAZA_TPS" ).ToString();
            string callaza_v_sMess2     = callaza_a_sMessage.Replace( "\r\n", "" ).Replace( "\t", "  " ).Trim();
            callaza_v_sMess1            += callaza_a_sMessage;

            if( callaza_v_sMess1.Length >= callaza_v_iMaxLebgth )
            {
                // The extra 4 + 1 leaves room for the 4-character prefix. Example: length 16500
                // gives a start of 121; with no line break after it, 16379 characters plus the
                // prefix make 16383, just under the limit.
                int callaza_v_iIndexStart  = callaza_v_sMess1.Length - callaza_v_iMaxLebgth + 4 + 1;

                int callaza_v_iIndexFound  = callaza_v_sMess1.IndexOf( "\r\n", callaza_v_iIndexStart ); //prve najdene

                if( callaza_v_iIndexFound > -1 )
                {
                    // The kept text starts with the line break itself, so the prefix stands alone
                    // on the first line.
                    callaza_v_sMess1    = ">>> " + callaza_v_sMess1.Substring( callaza_v_iIndexFound );
                }
                else
                {
                    callaza_v_sMess1    = ">>> " + callaza_v_sMess1.Substring( callaza_v_iIndexStart );
                }
            }

            callaza_DBGENER_sboTPS.String    = callaza_v_sMess1;
            callaza_DBGENER_sboEPS.String    = callaza_v_sMess2;
        }


        /// <summary>
        /// Formats the DI company's last error as "ErrorCode: n; Description: text".
        /// </summary>
        private string CALLAZA_m_CompanyGetLastErrorMessage()
        {
            string callaza_v_sReturn    = "";
            int callaza_v_iErrCode;
            string callaza_v_sErrDescr;
            ((SAPbobsCOM.Company)base.CALLAZA_p_SboCompany).GetLastError( out callaza_v_iErrCode, out callaza_v_sErrDescr );
            callaza_v_sReturn           = "ErrorCode: " + callaza_v_iErrCode.ToString() + "; Description: " + callaza_v_sErrDescr;

            return callaza_v_sReturn;
        }


        /// <summary>
        /// Integer overload; it formats the number and pads it with the string overload below.
        /// </summary>
        private string CALLAZA_m_DoplnNaPocetZnakov( int callaza_a_iInputValue, int callaza_a_iPocetZnakov )
        {
            string callaza_v_sReturn    = "";
            callaza_v_sReturn           = CALLAZA_m_DoplnNaPocetZnakov( callaza_a_iInputValue.ToString(), callaza_a_iPocetZnakov );

            return callaza_v_sReturn;
        }


        /// <summary>
        /// Left-pads with zeros up to the given length, counting the trimmed length but prefixing
        /// the untrimmed input. Example: "7" with 8 gives "00000007". An input as long as the limit
        /// or longer is returned unchanged.
        /// </summary>
        private string CALLAZA_m_DoplnNaPocetZnakov( string callaza_a_sInputString, int callaza_a_iPocetZnakov )
        {
            string callaza_v_sReturn    = "";
            try
            {
                int callaza_v_iDlzkaPovodnejHodnoty = callaza_a_sInputString.Trim().Length;
                int callaza_v_iDoplnitLenZatialCo0  = callaza_a_iPocetZnakov - callaza_v_iDlzkaPovodnejHodnoty;
                string callaza_v_sPlnac             = "";
                if( callaza_v_iDoplnitLenZatialCo0 > 0 )
                {
                    for( int callaza_v_iCounter = 1; callaza_v_iCounter <= callaza_v_iDoplnitLenZatialCo0; callaza_v_iCounter++ )
                    {
                        callaza_v_sPlnac        += "0";
                    }

                    callaza_v_sReturn   = callaza_v_sPlnac + callaza_a_sInputString;
                }
                else
                {
                    callaza_v_sReturn   = callaza_a_sInputString;
                }
            }
            catch( Exception callaza_a_excError )
            {
                throw callaza_a_excError;
            }

            return callaza_v_sReturn;
        }
        #endregion
    }
}
