/*
 * Lets the user pick a code-list XML file and loads it into the company database on a background
 * thread, showing progress in edit boxes and a log text box on the form. The browse button starts
 * a separate thread that fills CALLAZA_EC with the chosen path. The first press of button "3"
 * checks that path, binds the edit boxes, clears the log and starts a worker thread. That thread
 * deletes the existing code-list data and then inserts the new data through CALLAZA_CodeListSQL,
 * whose Deleting and Inserting events update the on-form counters. A successful insert is followed
 * by UDF processing, an update of the version record, a default-setup stored procedure and module
 * setup. The shared flag callaza_i_bThread blocks closing the form while either thread runs, and
 * once an import has started, button "3" closes the form instead.
 */
using System;
using SAPbouiCOM;
using SAPbobsCOM;
using System.Collections;
using System.Threading;
using System.Windows.Forms;
using CALLAZA;
using CALLAZA.Base;
using CALLAZA.Base.AddOn;
using CALLAZA.Base.Bussiness;
using CALLAZA.Base.CodeListSql;
using CALLAZA.Base.Form;
using CALLAZA.Base.ProgressBar;
using CALLAZA.Base.UdfProcessor;
using System.IO;

namespace CALLAZA.AUTOMOBILY
{
    /// <summary>
    /// Each overridden hook does its own work and then passes the event to the base implementation,
    /// except the close hook, which skips the base while a worker thread is running.
    /// </summary>
    public class CALLAZA_FDIC : CALLAZA_Form
    {
        #region Vlastnosti CLASS

        #region Globalne premenne - callaza_i_

        /// <summary>
        /// Nazov formulara
        /// </summary>
        private string callaza_i_sFormName = "CALLAZA_FDIC";

        /// <summary>
        /// Odkaz na Global Add-On
        /// </summary>
        private CALLAZA_AddOn callaza_i_clsAddOn;

        /// <summary>
        /// Premenna na chybove spravy
        /// </summary>
        private string callaza_i_sErrMsg = string.Empty;

        /// <summary>
        /// Kolekcia hodnot okna pri zmene velkosti
        /// </summary>
        private Hashtable callaza_i_htResize = new Hashtable();

        /// <summary>
        /// Stav okna
        /// </summary>
        private bool callaza_i_bResize;

        #region Kodovy zoznam - Import

        /// <summary>
        /// Progress bar
        /// </summary>
        private CALLAZA_ProgressBar callaza_loc_clsProgressBar;

        /// <summary>
        /// Cesta + nazov kodoveho zoznamu XML
        /// </summary>
        private string callaza_i_sCodeListPathAndNameXML = "";

        /// <summary>
        /// Cesta + nazov kodoveho zoznamu XSD
        /// </summary>
        private string callaza_i_sCodeListPathAndNameXSD = "";

        /// <summary>
        /// Aktualna tabulka kodoveho zoznamu XML
        /// </summary>
        private string callaza_i_sCurrentTable = "";

        /// <summary>
        /// Pocet polozok v tabulke kodoveho zoznamu XML
        /// </summary>
        private string callaza_i_sCurrentTableRowsCount = "";

        /// <summary>
        /// Pocitadlo kresliacich znakov
        /// </summary>
        private long callaza_i_lCountOfLastDrawingSigns;

        /// <summary>
        /// Prvykrat ?
        /// </summary>
        private bool callaza_i_bFirstTime = true;

        /// <summary>
        /// SELECT pre ziskanie nastavenia jazyka podla LangCode databazy
        /// </summary>
        private string callaza_i_sSelectNastavenieJazyka = "";

        #endregion

        #region Matrix

        #endregion

        #region Thread

        /// <summary>
        /// Premenna na thread
        /// </summary>
        private bool callaza_i_bThread;

        #endregion

        #endregion

        #region Nase prvky na forme

        /// <summary>
        /// These six edit box references stay null until CALLAZA_m_SetItems binds them at the start
        /// of an import; the Deleting and Inserting handlers and CALLAZA_m_RestoreTextBoxes write
        /// to them, so they must not be used before that call.
        /// </summary>
        private EditText callaza_FDIC_sboENT;
        private EditText callaza_FDIC_sboEPR;
        private EditText callaza_FDIC_sboEAR;
        private EditText callaza_FDIC_sboECPZ;
        private EditText callaza_FDIC_sboEAPZ;
        private EditText callaza_FDIC_sboTPS;

        #endregion

        #endregion

        #region Konstruktor

        /// <summary>
        /// Konstruktor objektu
        /// </summary>
        /// <param name="callaza_a_clsAddOn"></param>
        /// <param name="callaza_a_sFormName"></param>
        /// <param name="callaza_a_ParentObject"></param>
        public CALLAZA_FDIC(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject) :
            base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            // Kept so the CALLAZA_p_AddOn and CALLAZA_p_Bussiness properties can reach the add-on;
            // the base constructor also receives it.
            this.callaza_i_clsAddOn = callaza_a_clsAddOn;
            // Reads statement number 1 from the form's SQL source file; this SELECT is later
            // handed to the importer as its language query in CALLAZA_m_FillCodeList.
            this.callaza_i_sSelectNastavenieJazyka = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 1);
            // Replaces the placeholder callaza_parameter1 with the add-on code, so the stored
            // query is ready to run without further substitution.
            this.callaza_i_sSelectNastavenieJazyka = callaza_i_sSelectNastavenieJazyka.Replace("callaza_parameter1", callaza_i_clsAddOn.CALLAZA_p_AddOnCode);
        }

        #endregion

        #region Public vlastnosti - CALLAZA_p_

        /// <summary>
        /// Globalny AddOn
        /// </summary>
        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get { return callaza_i_clsAddOn; }
        }

        /// <summary>
        /// Interface business trieda
        /// </summary>
        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            // Delegates to the add-on on every read, so it always returns the business object the
            // add-on holds at that moment.
            get { return callaza_i_clsAddOn.CALLAZA_p_Bussiness; }
        }

        #endregion

        #region Abstraktne metody BASE triedy

        #region SAP eventy

        /// <summary>
        /// Reakcia na udalost pri zmene velkosti okna, pred spracovanim CellSelectForRowOpen = false
        /// </summary>
        /// <param name="pVal">udalost</param>
        /// <param name="BubbleEvent">true/false</param>
        protected override void CALLAZA_m_FORM_RESIZE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            // Records whether Freeze(true) actually ran, so the finally block unfreezes only a
            // frozen form, even when an item lookup throws partway through the layout.
            bool locFreeze = false;
            try
            {
                // The first resize event only records the original Top and Left of CALLAZA_LC;
                // every later resize restores that position and lays out the row relative to it.
                if (callaza_i_bResize == true)
                {
                    this.CALLAZA_p_SboForm.Freeze(true);
                    locFreeze = true;

                    // The casts to int rely on the values boxed by the else branch below, which
                    // stores the Top and Left properties of CALLAZA_LC.
                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LC").Top = (int)callaza_i_htResize["CALLAZA_LC_T"];
                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LC").Left = (int)callaza_i_htResize["CALLAZA_LC_L"];

                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_EC").Top = this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LC").Top;
                    // CALLAZA_EC starts at the right edge of the label, on the same line.
                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_EC").Left = this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LC").Left +
                        this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LC").Width;
                    // Example: ClientWidth 500, label width 100 and button width 30 give an edit
                    // width of 500 - 100 - 30 - 10 = 360, so the three items fit with 10 units
                    // left over.
                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_EC").Width = (this.CALLAZA_p_SboForm.ClientWidth -
                        this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LC").Width - this.CALLAZA_p_SboForm.Items.Item("CALLAZA_BC").Width) - 10;

                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_BC").Top = this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LC").Top;
                    // The button follows the right edge of the edit box, completing the row label,
                    // path and button.
                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_BC").Left = this.CALLAZA_p_SboForm.Items.Item("CALLAZA_EC").Left +
                        this.CALLAZA_p_SboForm.Items.Item("CALLAZA_EC").Width;

                    // The progress item CALLAZA_ESPR is kept 15 units below CALLAZA_LASS after
                    // every resize.
                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_ESPR").Top = this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LASS").Top + 15;
                }
                else
                {
                    // Hashtable.Add throws on a duplicate key; the flag set just below keeps this
                    // branch from running twice, and any exception is swallowed by the empty
                    // catch.
                    callaza_i_htResize.Add("CALLAZA_LC_T", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LC").Top);
                    callaza_i_htResize.Add("CALLAZA_LC_L", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LC").Left);

                    callaza_i_bResize = true;
                }
            }
            catch
            {
            }
            finally
            {
                if (locFreeze == true)
                {
                    this.CALLAZA_p_SboForm.Freeze(false);
                }
            }
            // Called whatever happened above; the base hook is what assigns the out parameter
            // BubbleEvent.
            base.CALLAZA_m_FORM_RESIZE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Reakcia na udalost pri stlaceni tlacidla, pred spracovanim CellSelectForRowOpen = false
        /// </summary>
        /// <param name="pVal">udalost</param>
        /// <param name="BubbleEvent">true/false</param>
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            try
            {
                // Events are dispatched by item UID; other items fall through to the base hook
                // only.
                switch (pVal.ItemUID)
                {
                    case "CALLAZA_BC":
                        // The browse button opens the file selection on its own thread and returns
                        // at once.
                        CALLAZA_m_SetFile();
                        break;
                    case "3":
                        // The first press runs the import; CALLAZA_m_RestoreTextBoxes clears
                        // callaza_i_bFirstTime once the file check passes, so every later press
                        // closes the form.
                        if (callaza_i_bFirstTime)
                        {
                            CALLAZA_m_ImportCodeList();
                        }
                        else
                        {
                            this.CALLAZA_p_SboForm.Close();
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                // Exceptions rethrown from the browse or import start-up paths end here as a
                // message box, and the base hook is still called afterward.
                this.CALLAZA_p_SboApplication.MessageBox(ex.Message, 1, CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel, "", "");
            }
            base.CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Reakcia na udalost pri programovom zatvarani formulara, pred spracovanim CellSelectForRowOpen = true
        /// </summary>
        /// <param name="pVal">udalost</param>
        /// <param name="BubbleEvent">true/false</param>
        protected override void CALLAZA_m_FORM_CLOSE_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            // Closing is allowed by default and refused only while a worker thread is active.
            BubbleEvent = true;
            try
            {
                // The flag is set by both the file-selection thread and the import thread, so a
                // close request during either is cancelled.
                if (this.callaza_i_bThread == true)
                {
                    BubbleEvent = false;
                }
            }
            catch
            {
            }
            if (BubbleEvent)
            {
                // The base close logic runs only when closing has not been blocked here.
                base.CALLAZA_m_FORM_CLOSE_BeforeActionTRUE(ref pVal, out BubbleEvent);
            }
        }

        /// <summary>
        /// Udalos, ktora sa vykona raz po zobrazeni formulara
        /// </summary>
        protected override void CALLAZA_m_FormLoadEvent()
        {
            // Globalna inicializacia
            this.callaza_loc_clsProgressBar = new CALLAZA_ProgressBar(this.CALLAZA_p_SboForm, "CALLAZA_ESPR");

            // The progress bar bound to CALLAZA_ESPR is created above before the base load runs;
            // CALLAZA_m_ImportCodeList and CALLAZA_m_OnInserting both use it, so it must exist
            // before any import starts.
            base.CALLAZA_m_FormLoadEvent();
        }

        #endregion

        #region Subor

        /// <summary>
        /// Subor - vlozenie
        /// </summary>
        private void CALLAZA_m_SetFile()
        {
            try
            {
                Thread locThread = new Thread(new ThreadStart(CALLAZA_m_ThreadSetFile));
                // SetApartmentState must be called before Start; the thread runs
                // CALLAZA_m_ThreadSetFile in a single-threaded apartment.
                locThread.SetApartmentState(ApartmentState.STA);
                // The thread is not joined, so the item-pressed hook returns while the selection
                // is still open.
                locThread.Start();
            }
            catch (Exception ex)
            {
                // Rethrown to CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE, which shows the message.
                throw ex;
            }
        }

        /// <summary>
        /// Subor - vlozenie - thread
        /// </summary>
        private void CALLAZA_m_ThreadSetFile()
        {
            try
            {
                // Set first so that a close request while the selection is open is refused by the
                // close hook.
                this.callaza_i_bThread = true;
                // The prompt text is looked up in the language resources by add-on code, form name
                // and message key.
                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_SetFile_01");
                // Selection starts in the add-on's code-list directory and is limited to XML.
                string locFilePathAndName = CALLAZA_p_AddOn.CALLAZA_m_OpenFileDialog(CALLAZA_p_AddOn.CALLAZA_p_CodeListDirectoryPath, callaza_i_sErrMsg, "XML");
                // The returned path goes into CALLAZA_EC, which CALLAZA_m_TestFile later reads as
                // the XML file to import.
                CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(this.CALLAZA_p_SboForm, "CALLAZA_EC", locFilePathAndName);
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.SendKeys("{END}");
            }
            catch (Exception ex)
            {
                // Nothing else catches on this thread, so errors are reported here.
                this.CALLAZA_p_SboApplication.MessageBox(ex.Message, 1, CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel, "", "");
            }
            finally
            {
                // Cleared in finally so the form can be closed again even after a failure.
                this.callaza_i_bThread = false;
            }
        }

        #endregion

        #region Kodovy zoznam - import

        /// <summary>
        /// Kodovy zoznam - import a vlozenie do databazy, krok 1
        /// </summary>
        private void CALLAZA_m_ImportCodeList()
        {
            try
            {
                // CALLAZA_m_TestFile also stores the path in callaza_i_sCodeListPathAndNameXML,
                // which the delete and fill steps read; on false nothing changes and the button
                // stays in first-press mode so the user can correct the path.
                if (CALLAZA_m_TestFile())
                {
                    // Binding must come first because CALLAZA_m_RestoreTextBoxes writes to the log
                    // box.
                    CALLAZA_m_SetItems();

                    // Vynulovane hodnoty
                    CALLAZA_m_RestoreTextBoxes();

                    // refresh formulara
                    this.CALLAZA_p_SboForm.Refresh();
                    // Resets the progress bar before the new run reports values.
                    this.callaza_loc_clsProgressBar.CALLAZA_m_Restore();

                    // vlozenie
                    System.Threading.Thread locThreadFillCodeList = new System.Threading.Thread(new System.Threading.ThreadStart(CALLAZA_m_FillCodeListThread));
                    // The flag is raised before Start, so there is no moment when the thread runs
                    // while closing is still allowed.
                    this.callaza_i_bThread = true;
                    // The thread is not joined; the button handler returns and progress arrives
                    // through the event handlers.
                    locThreadFillCodeList.Start();
                }
            }
            catch (Exception ex)
            {
                // Rethrown to the item-pressed hook for display.
                throw ex;
            }
        }

        /// <summary>
        /// Kodovy zoznam - import a vlozenie do databazy, krok 2 - thread
        /// </summary>
        private void CALLAZA_m_FillCodeListThread()
        {
            try
            {
                // Deletion must run first: besides clearing old data it sets
                // callaza_i_sCodeListPathAndNameXSD, which CALLAZA_m_FillCodeList passes to the
                // importer.
                CALLAZA_m_DeleteCodeList();
                CALLAZA_m_FillCodeList();
            }
            catch (Exception ex)
            {
                // A failure in either step stops the sequence, so a failed delete means no insert.
                this.CALLAZA_p_SboApplication.MessageBox(ex.Message, 1, CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel, "", "");
            }
            finally
            {
                // Cleared in finally so the form can be closed after success or failure.
                this.callaza_i_bThread = false;
            }
        }


        /// <summary>
        /// Kodovy zoznam - import a vlozenie do databazy, krok 2
        /// </summary>
        private void CALLAZA_m_FillCodeList()
        {
            CALLAZA_CodeListSQL locCodeListSQL = null;
            try
            {
                // Reset so the first Inserting event, whose count is compared against this value,
                // can update the text fields.
                this.callaza_i_lCountOfLastDrawingSigns = 0;

                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_FillCodeList_01");
                // Shows the start-of-insert status text in CALLAZA_LPSS.
                this.CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(this.CALLAZA_p_SboForm, "CALLAZA_LPSS", callaza_i_sErrMsg);
                string locLog = this.CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(this.CALLAZA_p_SboForm, "CALLAZA_TPS").ToString();
                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_FillCodeList_02");
                // The delete log already in the box is kept and the insert header with a dashed
                // separator is appended after a blank line.
                this.callaza_FDIC_sboTPS.String = locLog + "\r\n\r\n" + callaza_i_sErrMsg + "\r\n--------------------";

                // Uses the schema path set earlier by CALLAZA_m_DeleteCodeList.
                locCodeListSQL = new CALLAZA_CodeListSQL(CALLAZA_p_AddOn, CALLAZA_p_AddOn.CALLAZA_p_SboCompany, callaza_i_sCodeListPathAndNameXSD);
                // Hands over the language SELECT prepared in the constructor.
                locCodeListSQL.CALLAZA_p_SelectVERLanguage = this.callaza_i_sSelectNastavenieJazyka;
                // Subscribed for progress reporting; the finally block removes the handler again.
                locCodeListSQL.callaza_Inserting += new callaza_InsertingEventHandler(this.CALLAZA_m_OnInserting);

                // Success is read from CALLAZA_p_InsertCodeListOK afterward; a failed insert takes
                // the else branch.
                locCodeListSQL.CALLAZA_m_InsertCodeListToSQL(callaza_i_sCodeListPathAndNameXML);

                if (locCodeListSQL.CALLAZA_p_InsertCodeListOK)
                {
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_FillCodeList_03");
                    this.CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(this.CALLAZA_p_SboForm, "CALLAZA_LPSS", callaza_i_sErrMsg);

                    #region UDF vytvaranie pre CALLAZA_PRV
                    CALLAZA_UdfProcessor locUdfProcessor = new CALLAZA_UdfProcessor(this.CALLAZA_p_Bussiness);
                    // Default UDF definition file; the lines below swap in a language-specific
                    // file when one exists.
                    string locUdfFilePathAndName = CALLAZA_p_AddOn.CALLAZA_p_CodeListUdfDirectoryPath + @"CALLAZA_ComboUdf" + CALLAZA_p_AddOn.CALLAZA_p_CodeListExtension;

                    // Example: with imported language xx and extension .ext, the file
                    // CALLAZA_ComboUdf_xx.ext is used if present, otherwise CALLAZA_ComboUdf.ext.
                    if (locCodeListSQL.CALLAZA_p_ImportedCodeListLng != "")
                    {
                        if (File.Exists(CALLAZA_p_AddOn.CALLAZA_p_CodeListUdfDirectoryPath + "CALLAZA_ComboUdf_" + locCodeListSQL.CALLAZA_p_ImportedCodeListLng + CALLAZA_p_AddOn.CALLAZA_p_CodeListExtension))
                        {
                            locUdfFilePathAndName = CALLAZA_p_AddOn.CALLAZA_p_CodeListUdfDirectoryPath + "CALLAZA_ComboUdf_" + locCodeListSQL.CALLAZA_p_ImportedCodeListLng + CALLAZA_p_AddOn.CALLAZA_p_CodeListExtension;
                        }
                    }

                    // The schema file has no language variant; the same XSD validates either UDF
                    // file.
                    string locUdfFilePathAndNameXSD = CALLAZA_p_AddOn.CALLAZA_p_SchemaDirectoryPath + @"CALLAZA_ComboUdf" + CALLAZA_p_AddOn.CALLAZA_p_SchemaExtension;
                  
                    // Metadata auto-refresh is off during UDF processing; it is switched back on
                    // in both branches and again in finally, so it is restored even when an
                    // exception escapes.
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MetadataAutoRefresh = false;
                    locUdfProcessor.CALLAZA_m_StartUdfProcessing(locUdfFilePathAndName, locUdfFilePathAndNameXSD);
                    #endregion

                    // Nastavenie CL
                    if (locCodeListSQL.CALLAZA_p_UpdateVERRecord != null)
                    {
                        // Stays empty if the record has no U_CALLAZA_VRCL field.
                        string locClVersion = "";
                        // CALLAZA_p_UserFields and CALLAZA_p_UserValues are read as parallel
                        // lists, so the index of the field name gives its value.
                        for (int i = 0; i < locCodeListSQL.CALLAZA_p_UpdateVERRecord.CALLAZA_p_UserFields.Count; i++)
                        {
                            if (locCodeListSQL.CALLAZA_p_UpdateVERRecord.CALLAZA_p_UserFields[i].ToString() == "U_CALLAZA_VRCL")
                            {
                                locClVersion = locCodeListSQL.CALLAZA_p_UpdateVERRecord.CALLAZA_p_UserValues[i].ToString();
                                break;
                            }
                        }

                        CALLAZA.Base.Record.CALLAZA_RecordResult locUpdateVERRecord = null;
                        // The add-on's current code-list version changes only after this update
                        // succeeds; an error result becomes an exception.
                        locUpdateVERRecord = locCodeListSQL.CALLAZA_p_UpdateVERRecord.CALLAZA_m_Update();
                        if (locUpdateVERRecord.CALLAZA_p_IsError == false)
                        {
                            this.callaza_i_clsAddOn.CALLAZA_p_CompanyCLVersionCur = locClVersion;
                        }
                        else
                        {
                            throw new Exception(locUpdateVERRecord.CALLAZA_p_ErrorMsg);
                        }
                    }

                    // Nastavenie defaultov
                    CALLAZA_m_DefaultSetup();

                    // Nastavenie modulov + submodulov
                    CALLAZA_m_SetModuls();

                    // Test vykonany
                    CALLAZA_p_AddOn.CALLAZA_p_CompanyCLTestOK = true;

                    // Reached only after UDF processing, the version update, default setup and
                    // module setup all completed, since each of them throws on error.
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_FillCodeList_04");
                    this.CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(this.CALLAZA_p_SboForm, "CALLAZA_LPSS", callaza_i_sErrMsg);
                    // The final message box tells the user the import is finished.
                    this.CALLAZA_p_SboApplication.MessageBox(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_FillCodeList_06"), 1, "", "", "");
                   
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MetadataAutoRefresh = true;
                }
                else
                {
                    // A failed insert only sets a status text and throws nothing, so the thread
                    // method shows no message box and the UDF, version and setup steps are
                    // skipped.
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_FillCodeList_05");
                    this.CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(this.CALLAZA_p_SboForm, "CALLAZA_LPSS", callaza_i_sErrMsg);
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MetadataAutoRefresh = true;
                }
            }
            catch (Exception ex)
            {
                // Rethrown to CALLAZA_m_FillCodeListThread, which reports it.
                throw ex;
            }
            finally
            {
                // The null check covers a failure in the importer's constructor, before the
                // handler was added.
                if (locCodeListSQL != null)
                {
                    locCodeListSQL.callaza_Inserting -= new callaza_InsertingEventHandler(CALLAZA_m_OnInserting);
                }
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MetadataAutoRefresh = true;
                locCodeListSQL = null;
                // Forces a collection once the importer reference has been dropped.
                GC.Collect();
            }
        }

        /// <summary>
        /// Udalost pri insertovani do SQL Db
        /// </summary>
        private void CALLAZA_m_OnInserting(object sender, CALLAZA_InsertingEventArgs callaza_EventArgs)
        {
            try
            {
                #region Progress

                // The progress bar is refreshed on every event, unlike the text fields below.
                callaza_loc_clsProgressBar.CALLAZA_p_ProgressCurrentValue = callaza_EventArgs.CALLAZA_p_InsertingProgressCurrentValue;
                callaza_loc_clsProgressBar.CALLAZA_p_ProgressMaxValue = callaza_EventArgs.CALLAZA_p_InsertingProgressMaxValue;
                callaza_loc_clsProgressBar.CALLAZA_m_Refresh();

                #region text

                // Text fields update only when the progress bar's drawing-sign count has grown
                // past the last recorded count, or at a table's final row; for example, events
                // while the count stays at 3 are skipped until it reaches 4 or a table ends.
                if (callaza_loc_clsProgressBar.CALLAZA_p_CountOfDrawingSigns > this.callaza_i_lCountOfLastDrawingSigns ||
                    callaza_EventArgs.CALLAZA_p_InsertingTableRowsCount == callaza_EventArgs.CALLAZA_p_InsertingTableCurrentRow)
                {
                    callaza_i_sCurrentTable = callaza_EventArgs.CALLAZA_p_InsertingCurrentTable;
                    callaza_i_lCountOfLastDrawingSigns = callaza_loc_clsProgressBar.CALLAZA_p_CountOfDrawingSigns;
                    callaza_i_sCurrentTableRowsCount = callaza_EventArgs.CALLAZA_p_InsertingTableRowsCount.ToString();

                    // At a table's final row one log line is appended; a table of 120 rows adds
                    // its name followed by ..... 120.
                    if (callaza_EventArgs.CALLAZA_p_InsertingTableRowsCount == callaza_EventArgs.CALLAZA_p_InsertingTableCurrentRow)
                    {
                        string locLog = this.CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(this.CALLAZA_p_SboForm, "CALLAZA_TPS").ToString();
                        this.callaza_FDIC_sboTPS.String += "\r\n" + this.callaza_i_sCurrentTable + "  ..... " + this.callaza_i_sCurrentTableRowsCount;
                    }                   
                    // CALLAZA_EPR and CALLAZA_EAR show the table's row count and current row,
                    // CALLAZA_ECPZ and CALLAZA_EAPZ the overall progress maximum and current
                    // value.
                    this.callaza_FDIC_sboENT.String = callaza_EventArgs.CALLAZA_p_InsertingCurrentTable;
                    this.callaza_FDIC_sboEPR.String = callaza_EventArgs.CALLAZA_p_InsertingTableRowsCount.ToString();
                    this.callaza_FDIC_sboEAR.String = callaza_EventArgs.CALLAZA_p_InsertingTableCurrentRow.ToString();
                    this.callaza_FDIC_sboECPZ.String = callaza_EventArgs.CALLAZA_p_InsertingProgressMaxValue.ToString();
                    this.callaza_FDIC_sboEAPZ.String = callaza_EventArgs.CALLAZA_p_InsertingProgressCurrentValue.ToString();
                }

                #endregion
                #endregion
            }
            catch (Exception ex)
            {
                // Clears the progress item before the exception is rethrown to whatever raised the
                // event.
                this.CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(this.CALLAZA_p_SboForm, "CALLAZA_ESPR", "");
                throw ex;
            }
            finally
            {
                callaza_EventArgs = null;
                sender = null;
                // Forces a collection after every Inserting event.
                GC.Collect();
            }
        }

        /// <summary>
        /// Kodovy zoznam - Delete   - from callaza_deletesetup ->
        /// </summary>
        private void CALLAZA_m_DeleteCodeList()
        {           
            CALLAZA_CodeListSQL locCodeListSQL = null;
           
            try
            {
                // Set here rather than in the fill step; both the delete and the insert importers
                // use this schema path.
                callaza_i_sCodeListPathAndNameXSD = CALLAZA_p_AddOn.CALLAZA_p_SchemaDirectoryPath + @"CALLAZA_CodeList" + CALLAZA_p_AddOn.CALLAZA_p_SchemaExtension;

                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_DeleteCodeList_01");
                // CALLAZA_ESPR shows the delete message for the duration of the step and is
                // cleared in finally.
                this.CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(this.CALLAZA_p_SboForm, "CALLAZA_ESPR", callaza_i_sErrMsg);

                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_DeleteCodeList_02");
                this.CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(this.CALLAZA_p_SboForm, "CALLAZA_LPSS", callaza_i_sErrMsg);
                string locLog = this.CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(this.CALLAZA_p_SboForm, "CALLAZA_TPS").ToString();
                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_DeleteCodeList_03");
                // The log is replaced, not appended, so each import starts with a fresh log
                // beginning with the delete header.
                this.callaza_FDIC_sboTPS.String = callaza_i_sErrMsg + "\r\n--------------------";

                locCodeListSQL = new CALLAZA_CodeListSQL(CALLAZA_p_AddOn, CALLAZA_p_AddOn.CALLAZA_p_SboCompany, callaza_i_sCodeListPathAndNameXSD);

                // Subscribed for progress; removed in finally.
                locCodeListSQL.callaza_Deleting += new callaza_DeletingEventHandler(this.CALLAZA_m_OnDeleting);

                // The non-empty second namespace takes precedence, the same rule
                // CALLAZA_m_DefaultSetup applies; with a prefix P the first argument becomes
                // U_PCALLAZA.
                if (CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace2 != "")
                {
                    locCodeListSQL.CALLAZA_m_DeleteCodeListFromSQL("U_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace2 + "CALLAZA", "CALLAZA", callaza_i_sCodeListPathAndNameXML);
                }
                else
                {
                    locCodeListSQL.CALLAZA_m_DeleteCodeListFromSQL("U_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + "CALLAZA", "CALLAZA", callaza_i_sCodeListPathAndNameXML);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (locCodeListSQL != null)
                {
                    // The null check covers a failure in the importer's constructor.
                    locCodeListSQL.callaza_Deleting -= new callaza_DeletingEventHandler(this.CALLAZA_m_OnDeleting);
                }
                // Clears the delete message from the progress item whether the step succeeded or
                // failed.
                this.CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(this.CALLAZA_p_SboForm, "CALLAZA_ESPR", "");
            }
        }

        /// <summary>
        /// Udalost pri mazani z SQL Db
        /// </summary>
        private void CALLAZA_m_OnDeleting(object sender, CALLAZA_DeletingEventArgs callaza_EventArgs)
        {
            #region Progress

            // CALLAZA_ENT holds the previous event's table because it is overwritten below on
            // every event, so this detects a change of table and adds one log line per table.
            if (this.CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(this.CALLAZA_p_SboForm, "CALLAZA_ENT").ToString() != callaza_EventArgs.CALLAZA_p_DeletingCurrentTable)
            {
                callaza_i_sCurrentTable = callaza_EventArgs.CALLAZA_p_DeletingCurrentTable;
                string locLog = this.CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(this.CALLAZA_p_SboForm, "CALLAZA_TPS").ToString();
                this.callaza_FDIC_sboTPS.String += "\r\n" + this.callaza_i_sCurrentTable;
            }

            this.callaza_FDIC_sboENT.String = callaza_EventArgs.CALLAZA_p_DeletingCurrentTable;
            // During deletion the row fields repeat the overall progress, so EPR matches ECPZ and
            // EAR matches EAPZ.
            this.callaza_FDIC_sboEPR.String = callaza_EventArgs.CALLAZA_p_DeletingProgressMaxValue.ToString();
            this.callaza_FDIC_sboEAR.String = callaza_EventArgs.CALLAZA_p_DeletingProgressCurrentValue.ToString();
            this.callaza_FDIC_sboECPZ.String = callaza_EventArgs.CALLAZA_p_DeletingProgressMaxValue.ToString();
            this.callaza_FDIC_sboEAPZ.String = callaza_EventArgs.CALLAZA_p_DeletingProgressCurrentValue.ToString();

            #endregion
        }

        /// <summary>
        /// Vynuluje texty v hodnotach
        /// </summary>
        private void CALLAZA_m_RestoreTextBoxes()
        {
            try
            {
                // Empties the log before the new run.
                this.callaza_FDIC_sboTPS.String = "";             

                // Button "3" gets the caption OK and the first-press flag is cleared, so its next
                // press closes the form instead of importing again.
                SAPbouiCOM.Button locBtn = (SAPbouiCOM.Button)this.CALLAZA_p_SboForm.Items.Item("3").Specific;
                locBtn.Caption = "OK";
                this.callaza_i_bFirstTime = false;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Nastavenie premenne vlozenych prvkov
        /// </summary>
        private void CALLAZA_m_SetItems()
        {
            try
            {
                // Each cast assumes an item with that UID exists on the form and is an edit box;
                // otherwise the exception goes back through CALLAZA_m_ImportCodeList.
                this.callaza_FDIC_sboENT = (EditText)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_ENT").Specific;
                this.callaza_FDIC_sboEPR = (EditText)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_EPR").Specific;
                this.callaza_FDIC_sboEAR = (EditText)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_EAR").Specific;
                this.callaza_FDIC_sboECPZ = (EditText)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_ECPZ").Specific;
                this.callaza_FDIC_sboEAPZ = (EditText)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_EAPZ").Specific;
                this.callaza_FDIC_sboTPS = (EditText)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_TPS").Specific;

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Defaultne hodnoty uzivatelskych tabuliek
        /// </summary>
        private void CALLAZA_m_DefaultSetup()
        {
            try
            {
                // The first parameter is the second namespace when non-empty, otherwise the first
                // namespace.
                ArrayList locParameters = new ArrayList();
                locParameters.Add(CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace2 != "" ? CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace2 : CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace);
                // The second parameter is the add-on code when CALLAZA_p_TablePrefix is 2,
                // otherwise the add-on prefix.
                locParameters.Add(CALLAZA_p_AddOn.CALLAZA_p_TablePrefix == 2 ? CALLAZA_p_AddOn.CALLAZA_p_AddOnCode : CALLAZA_p_AddOn.CALLAZA_p_AddOnPrefix);
                // The procedure name always uses CALLAZA_p_PrefixNamespace; with namespace N and
                // code C it is sp_NC_DefaultSetup.
                CALLAZA.Base.StoredProcs.CALLAZA_ResultSP locResult = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_DefaultSetup", locParameters);
                // An error result is turned into an exception, which stops CALLAZA_m_FillCodeList
                // before module setup.
                if (locResult.CALLAZA_p_IsError)
                {
                    throw new Exception(locResult.CALLAZA_p_ErrorMsg);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Nastavenie Modulov a Submodulov podla hodnot formulara, podla callaza_setup
        /// </summary>
        private void CALLAZA_m_SetModuls()
        {
            try
            {
                // Nothing is set when the add-on has no modules.
                if (this.CALLAZA_p_AddOn.CALLAZA_p_Moduls.Count > 0)
                {
                    ArrayList locModuls = new ArrayList();
                    foreach (DictionaryEntry Item in this.CALLAZA_p_AddOn.CALLAZA_p_SubModuls)
                    {
                        // Each submodule key has the form module;submodule, and the module part
                        // looks up the module entry; example: key M1;S1, module value a;b;X and
                        // submodule value c;d;Y pass the list M1, S1, X, Y.
                        string[] variable = Item.Key.ToString().Split(';');
                        string[] value = CALLAZA_p_AddOn.CALLAZA_p_Moduls[variable[0]].ToString().Split(';');
                        string[] value2 = Item.Value.ToString().Split(';');
                        // The list is reused, cleared each iteration and passed to
                        // CALLAZA_m_SetModuls once per submodule.
                        locModuls.Clear();
                        locModuls.Add(variable[0]);
                        locModuls.Add(variable[1]);
                        locModuls.Add(value[2]);
                        locModuls.Add(value2[2]);
                        CALLAZA_p_Bussiness.CALLAZA_m_SetModuls(locModuls);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #endregion

        #region Test
        #region Povinne polia
        /// <summary>
        /// Test suboru XML
        /// </summary>
        private bool CALLAZA_m_TestFile()
        {
            // Starts true; each failed check shows a message and sets it false instead of
            // throwing.
            bool locVrat = true;

            try
            {
                // The path is read through the base class item collection and stored for the
                // delete and insert steps, even when it fails the checks below.
                this.callaza_i_sCodeListPathAndNameXML = this.CALLAZA_p_Items["CALLAZA_EC"].CALLAZA_p_Value;
                // An empty path shows the first message.
                if (this.callaza_i_sCodeListPathAndNameXML == string.Empty)
                {
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_TestFile_01");
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "OK", "", "");
                    locVrat = false;
                }
                else
                {
                    // A path that does not point to an existing file shows the second message.
                    if (!File.Exists(this.callaza_i_sCodeListPathAndNameXML))
                    {
                        callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_TestFile_02");
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "OK", "", "");
                        locVrat = false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception is rewrapped with the form name and the TestFile label prefixed to
                // the message.
                throw new Exception(this.callaza_i_sFormName + " :: TestFile :: " + ex.Message);
            }
            return locVrat;
        }

        #endregion
        #endregion
        #endregion
    }
}
