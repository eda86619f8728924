/*
 * Shows one print form for six reports in SAP Business One, choosing which report by a code read
 * from the parent menu object. The constructor reads the code. Form load uses it to pick the pane,
 * the title, the mandatory date fields and the default date range. The print button runs the
 * mandatory and range checks and then calls one of six print methods. Each print method stores the
 * report name, location and parameters in instance fields and starts a background thread that
 * shows the report. A shared counter and flag stop the form from closing while a print thread is
 * running.
 */
using System;
using System.Threading;
using System.Collections;

using CALLAZA.Base;

using SAPbouiCOM;

namespace CALLAZA.AUTOMOBILY
{
    /// <summary>
    /// Builds on the base form and overrides three of its handlers: form load, item press after the
    /// action, and form close before the action.
    /// </summary>
    public class CALLAZA_FTLAC : CALLAZA.Base.Form.CALLAZA_Form
    {

        #region Vlastnosti
        /// <summary>
        /// Add-on passed to the constructor. The AddOn and Bussiness properties read through this
        /// field, so it must be set before form load runs.
        /// </summary>
        private CALLAZA_AddOn callaza_i_clsAddOn = null;
        #endregion
        #region Atributy
        /// <summary>
        /// A print thread sets this when it starts and recomputes it when it ends. The close
        /// handler reads it together with the thread counter.
        /// </summary>
        private bool callaza_i_bThread = false;
        /// <summary>
        /// Number of print threads started and not yet finished. It is changed only through
        /// Interlocked and read with VolatileRead, because both the UI thread and the print threads
        /// touch it.
        /// </summary>
        private int callaza_i_iThreads = 0;

        /// <summary>
        /// Parent menu object. It is set only when the parent's full type name matches exactly;
        /// otherwise it stays null.
        /// </summary>
        private CALLAZA_SAPMENU callaza_i_clsSAPMENU;

        /// <summary>
        /// Form key used to look up localized titles and messages.
        /// </summary>
        private string callaza_i_sFormName = "CALLAZA_FTLAC";
        /// <summary>
        /// Receives the error text from the mandatory check and the range check, and is shown in a
        /// message box when either fails.
        /// </summary>
        private string callaza_i_sErrMsg = string.Empty;

        /// <summary>
        /// Print code that selects the pane, defaults, validation and report. If the parent is not
        /// the menu class it stays empty, every switch falls to default, and pressing print starts
        /// no report.
        /// </summary>
        private string callaza_i_sKodTlace = "";
        private string callaza_i_sMsgStart = "";
        private string callaza_i_sMsgNoRow = "";
        /// <summary>
        /// The print methods fill the report name, location and parameter table just before
        /// starting a thread, and the thread reads them from here. They are fields, not thread
        /// arguments.
        /// </summary>
        private string callaza_i_sNameRpt = "";
        private string callaza_i_sLocation = "";
        private Hashtable callaza_i_htParams = new Hashtable();
        #endregion
        #region Konstruktory

        //konstruktor CALLAZA_FTLAC
        ///<param name="callaza_a_clsAddOn">CALLAZA_AddOn</param>
        ///<param name="callaza_a_sFormName">Nazov formulara (z UID v SBO)</param>
        ///<param name="callaza_a_ParentObject">Rodicovsky objekt</param>
        public CALLAZA_FTLAC(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject)
            : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            callaza_i_clsAddOn = callaza_a_clsAddOn;

            // Must run in the constructor so the print code is known before the form-load event
            // chooses the pane from it.
            CALLAZA_m_SettingParentObjects();
            CALLAZA_m_SettingFormSelects();
        }
        #endregion
        #region Procedury
        /// <summary>
        /// Reads the print code from the parent only when the parent is the menu class. The check
        /// compares the full type name as a string, so any other type leaves the code empty.
        /// </summary>
        private void CALLAZA_m_SettingParentObjects()
        {
            if (this.CALLAZA_p_ParentObject != null)
            {
                if (this.CALLAZA_p_ParentObject.GetType().FullName == "CALLAZA.AUTOMOBILY.CALLAZA_SAPMENU")
                {
                    callaza_i_clsSAPMENU = (CALLAZA_SAPMENU)this.CALLAZA_p_ParentObject;
                    callaza_i_sKodTlace = callaza_i_clsSAPMENU.CALLAZA_p_KodCiselnika;
                }
            }
        }

        private void CALLAZA_m_SettingFormSelects()
        {
        }
        #endregion
        #region Funkcie
        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get { return callaza_i_clsAddOn; }
        }

        /// <summary>
        /// Business helper of the add-on. It supplies the default month ranges and the date
        /// conversions used for the report parameters.
        /// </summary>
        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get { return this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness; }
        }
        #endregion
        #region VIRTUALS EVENTS
        /// <summary>
        /// Sets the pane, mandatory fields and defaults first, then lets the base load handler run.
        /// </summary>
        protected override void CALLAZA_m_FormLoadEvent()
        {
            this.CALLAZA_m_LoadForm();

            base.CALLAZA_m_FormLoadEvent();
        }

        /// <summary>
        /// Acts only on item "3", the print button. Every press, including this one, then goes on
        /// to the base handler, which also sets BubbleEvent.
        /// </summary>
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            if (pVal.ItemUID == "3") //btn_Tlac
            {
                // The mandatory check runs first, so an empty date field reports its label
                // caption, set in LoadForm, before the range check runs. Either failure shows the
                // message and starts no report.
                if (this.CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(out callaza_i_sErrMsg))
                {
                    if (this.CALLAZA_m_ValidateItems(out callaza_i_sErrMsg))
                    {
                        // Switches on the same code that chose the pane. An unknown code passes
                        // validation and starts nothing.
                        switch (callaza_i_sKodTlace)
                        {
                            case "TVYN":
                                this.CALLAZA_m_TlacVYN();
                                break;
                            case "TVSN":
                                this.CALLAZA_m_TlacVSN();
                                break;
                            case "TDDN":
                                this.CALLAZA_m_TlacDDN();
                                break;
                            case "TPMN":
                                this.CALLAZA_m_TlacPMN();
                                break;
                            case "TNAN":
                                this.CALLAZA_m_TlacNAN();
                                break;
                            case "TCPN":
                                this.CALLAZA_m_TlacCPN();
                                break;
                            default:
                                break;
                        }
                    }
                    else
                    {
                        this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                    }
                }
                else
                {
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                }
            }

            base.CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Before the form closes, refuses the close while any print thread is counted or running.
        /// </summary>
        protected override void CALLAZA_m_FORM_CLOSE_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            BubbleEvent = true;
            
            try
            {
                // The flag alone is not enough: a thread that has been counted but has not yet run
                // has not set it. The counter covers that gap.
                if (callaza_i_bThread || Thread.VolatileRead(ref callaza_i_iThreads) > 0)
                    BubbleEvent = false;
            }
            catch { }

            // The base close handler runs, and may change BubbleEvent, only when closing is
            // allowed. If the check above throws, the close is allowed.
            if (BubbleEvent)
                base.CALLAZA_m_FORM_CLOSE_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }
        #endregion
        #region FORM EVENTS
        #endregion
        #region CUSTOM EVENTS
        /// <summary>
        /// Sets up the form for the print code. It hides all six toolbar icons, sets the title and
        /// pane, makes that pane's two date fields mandatory, and fills their defaults. Pane
        /// numbers 1 to 6 match the item suffixes; for example, TPMN uses pane 4 and the items
        /// ending in 4.
        /// </summary>
        private void CALLAZA_m_LoadForm()
        {
            this.CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);

            callaza_i_sMsgStart = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_LoadForm_00");
            callaza_i_sMsgNoRow = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_LoadForm_99");

            switch (callaza_i_sKodTlace)
            {
                case "TVYN":
                    this.CALLAZA_p_SboForm.Title = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_LoadForm_01");
                    this.CALLAZA_p_SboForm.PaneLevel = 1;

                    // The label caption becomes the mandatory error text, so a missing date is
                    // reported by its field's name.
                    this.CALLAZA_p_Items["CALLAZA_EDOD1"].CALLAZA_p_MandatoryErrMsg = this.CALLAZA_p_Items["CALLAZA_LDOD1"].CALLAZA_p_SboStaticText.Caption;
                    this.CALLAZA_p_Items["CALLAZA_EDOD1"].CALLAZA_p_Mandatory = true;

                    this.CALLAZA_p_Items["CALLAZA_EDDO1"].CALLAZA_p_MandatoryErrMsg = this.CALLAZA_p_Items["CALLAZA_LDDO1"].CALLAZA_p_SboStaticText.Caption;
                    this.CALLAZA_p_Items["CALLAZA_EDDO1"].CALLAZA_p_Mandatory = true;

                    //nastavim datum vetsi nez 15. D.M. tak aktualny mesiac, menej nez 15tedy min mesiac
                    DateTime dtNew = DateTime.Now;

                    // Days 1 to 14 default to the whole previous month, and day 15 onward to the
                    // current month. On day 14 the range is the previous month's first to last
                    // day; on day 15 it is this month's first to last day. Panes 2, 4, 5 and 6
                    // repeat this rule.
                    if (dtNew.Day < 15)
                    {
                        this.CALLAZA_p_Items["CALLAZA_EDOD1"].CALLAZA_p_ValueConverted = this.CALLAZA_p_Bussiness.CALLAZA_m_GetFirstDayOfPreviousMonth();
                        this.CALLAZA_p_Items["CALLAZA_EDDO1"].CALLAZA_p_ValueConverted = this.CALLAZA_p_Bussiness.CALLAZA_m_GetLastDayOfPreviousMonth();
                    }
                    else
                    {
                        this.CALLAZA_p_Items["CALLAZA_EDOD1"].CALLAZA_p_ValueConverted = this.CALLAZA_p_Bussiness.CALLAZA_m_GetFirstDayOfCurrentMonth();
                        this.CALLAZA_p_Items["CALLAZA_EDDO1"].CALLAZA_p_ValueConverted = this.CALLAZA_p_Bussiness.CALLAZA_m_GetLastDayOfCurrentMonth();
                    }
                    break;
                case "TVSN":
                    this.CALLAZA_p_SboForm.Title = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_LoadForm_02");
                    this.CALLAZA_p_SboForm.PaneLevel = 2;

                    this.CALLAZA_p_Items["CALLAZA_EDOD2"].CALLAZA_p_MandatoryErrMsg = this.CALLAZA_p_Items["CALLAZA_LDOD2"].CALLAZA_p_SboStaticText.Caption;
                    this.CALLAZA_p_Items["CALLAZA_EDOD2"].CALLAZA_p_Mandatory = true;

                    this.CALLAZA_p_Items["CALLAZA_EDDO2"].CALLAZA_p_MandatoryErrMsg = this.CALLAZA_p_Items["CALLAZA_LDDO2"].CALLAZA_p_SboStaticText.Caption;
                    this.CALLAZA_p_Items["CALLAZA_EDDO2"].CALLAZA_p_Mandatory = true;

                    //nastavim datum vetsi nez 15. D.M. tak aktualny mesiac, menej nez 15tedy min mesiac
                    DateTime dtNew2 = DateTime.Now;

                    if (dtNew2.Day < 15)
                    {
                        this.CALLAZA_p_Items["CALLAZA_EDOD2"].CALLAZA_p_ValueConverted = this.CALLAZA_p_Bussiness.CALLAZA_m_GetFirstDayOfPreviousMonth();
                        this.CALLAZA_p_Items["CALLAZA_EDDO2"].CALLAZA_p_ValueConverted = this.CALLAZA_p_Bussiness.CALLAZA_m_GetLastDayOfPreviousMonth();
                    }
                    else
                    {
                        this.CALLAZA_p_Items["CALLAZA_EDOD2"].CALLAZA_p_ValueConverted = this.CALLAZA_p_Bussiness.CALLAZA_m_GetFirstDayOfCurrentMonth();
                        this.CALLAZA_p_Items["CALLAZA_EDDO2"].CALLAZA_p_ValueConverted = this.CALLAZA_p_Bussiness.CALLAZA_m_GetLastDayOfCurrentMonth();
                    }
                    break;
                case "TDDN":
                    this.CALLAZA_p_SboForm.Title = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_LoadForm_03");
                    this.CALLAZA_p_SboForm.PaneLevel = 3;

                    this.CALLAZA_p_Items["CALLAZA_EDOD3"].CALLAZA_p_MandatoryErrMsg = this.CALLAZA_p_Items["CALLAZA_LDOD3"].CALLAZA_p_SboStaticText.Caption;
                    this.CALLAZA_p_Items["CALLAZA_EDOD3"].CALLAZA_p_Mandatory = true;

                    this.CALLAZA_p_Items["CALLAZA_EDDO3"].CALLAZA_p_MandatoryErrMsg = this.CALLAZA_p_Items["CALLAZA_LDDO3"].CALLAZA_p_SboStaticText.Caption;
                    this.CALLAZA_p_Items["CALLAZA_EDDO3"].CALLAZA_p_Mandatory = true;

                    // The daily report defaults both ends to the current date from the business
                    // helper, so the default range is a single day.
                    this.CALLAZA_p_Items["CALLAZA_EDOD3"].CALLAZA_p_ValueConverted = this.CALLAZA_p_Bussiness.CALLAZA_m_GetCurrentDateForSQL(false);
                    this.CALLAZA_p_Items["CALLAZA_EDDO3"].CALLAZA_p_ValueConverted = this.CALLAZA_p_Bussiness.CALLAZA_m_GetCurrentDateForSQL(false);
                    break;
                case "TPMN":
                    this.CALLAZA_p_SboForm.Title = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_LoadForm_04");
                    this.CALLAZA_p_SboForm.PaneLevel = 4;

                    this.CALLAZA_p_Items["CALLAZA_EDOD4"].CALLAZA_p_MandatoryErrMsg = this.CALLAZA_p_Items["CALLAZA_LDOD4"].CALLAZA_p_SboStaticText.Caption;
                    this.CALLAZA_p_Items["CALLAZA_EDOD4"].CALLAZA_p_Mandatory = true;

                    this.CALLAZA_p_Items["CALLAZA_EDDO4"].CALLAZA_p_MandatoryErrMsg = this.CALLAZA_p_Items["CALLAZA_LDDO4"].CALLAZA_p_SboStaticText.Caption;
                    this.CALLAZA_p_Items["CALLAZA_EDDO4"].CALLAZA_p_Mandatory = true;

                    //nastavim datum vetsi nez 15. D.M. tak aktualny mesiac, menej nez 15tedy min mesiac
                    DateTime dtNew4 = DateTime.Now;

                    if (dtNew4.Day < 15)
                    {
                        this.CALLAZA_p_Items["CALLAZA_EDOD4"].CALLAZA_p_ValueConverted = this.CALLAZA_p_Bussiness.CALLAZA_m_GetFirstDayOfPreviousMonth();
                        this.CALLAZA_p_Items["CALLAZA_EDDO4"].CALLAZA_p_ValueConverted = this.CALLAZA_p_Bussiness.CALLAZA_m_GetLastDayOfPreviousMonth();
                    }
                    else
                    {
                        this.CALLAZA_p_Items["CALLAZA_EDOD4"].CALLAZA_p_ValueConverted = this.CALLAZA_p_Bussiness.CALLAZA_m_GetFirstDayOfCurrentMonth();
                        this.CALLAZA_p_Items["CALLAZA_EDDO4"].CALLAZA_p_ValueConverted = this.CALLAZA_p_Bussiness.CALLAZA_m_GetLastDayOfCurrentMonth();
                    }

                    // The pane's flag item defaults to "Y". The print method for this code sends
                    // it as @p_Mode.
                    this.CALLAZA_p_Items["CALLAZA_HVYP4"].CALLAZA_p_ValueConverted = "Y";
                    break;
                case "TNAN":
                    this.CALLAZA_p_SboForm.Title = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_LoadForm_05");
                    this.CALLAZA_p_SboForm.PaneLevel = 5;

                    this.CALLAZA_p_Items["CALLAZA_EDOD5"].CALLAZA_p_MandatoryErrMsg = this.CALLAZA_p_Items["CALLAZA_LDOD5"].CALLAZA_p_SboStaticText.Caption;
                    this.CALLAZA_p_Items["CALLAZA_EDOD5"].CALLAZA_p_Mandatory = true;

                    this.CALLAZA_p_Items["CALLAZA_EDDO5"].CALLAZA_p_MandatoryErrMsg = this.CALLAZA_p_Items["CALLAZA_LDDO5"].CALLAZA_p_SboStaticText.Caption;
                    this.CALLAZA_p_Items["CALLAZA_EDDO5"].CALLAZA_p_Mandatory = true;

                    //nastavim datum vetsi nez 15. D.M. tak aktualny mesiac, menej nez 15tedy min mesiac
                    DateTime dtNew5 = DateTime.Now;

                    if (dtNew5.Day < 15)
                    {
                        this.CALLAZA_p_Items["CALLAZA_EDOD5"].CALLAZA_p_ValueConverted = this.CALLAZA_p_Bussiness.CALLAZA_m_GetFirstDayOfPreviousMonth();
                        this.CALLAZA_p_Items["CALLAZA_EDDO5"].CALLAZA_p_ValueConverted = this.CALLAZA_p_Bussiness.CALLAZA_m_GetLastDayOfPreviousMonth();
                    }
                    else
                    {
                        this.CALLAZA_p_Items["CALLAZA_EDOD5"].CALLAZA_p_ValueConverted = this.CALLAZA_p_Bussiness.CALLAZA_m_GetFirstDayOfCurrentMonth();
                        this.CALLAZA_p_Items["CALLAZA_EDDO5"].CALLAZA_p_ValueConverted = this.CALLAZA_p_Bussiness.CALLAZA_m_GetLastDayOfCurrentMonth();
                    }

                    // Defaults to "Y" and is sent as @p_Vod2HC.
                    this.CALLAZA_p_Items["CALLAZA_HVYP5"].CALLAZA_p_ValueConverted = "Y";
                    break;
                case "TCPN":
                    this.CALLAZA_p_SboForm.Title = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_LoadForm_06");
                    this.CALLAZA_p_SboForm.PaneLevel = 6;

                    this.CALLAZA_p_Items["CALLAZA_EDOD6"].CALLAZA_p_MandatoryErrMsg = this.CALLAZA_p_Items["CALLAZA_LDOD6"].CALLAZA_p_SboStaticText.Caption;
                    this.CALLAZA_p_Items["CALLAZA_EDOD6"].CALLAZA_p_Mandatory = true;

                    this.CALLAZA_p_Items["CALLAZA_EDDO6"].CALLAZA_p_MandatoryErrMsg = this.CALLAZA_p_Items["CALLAZA_LDDO6"].CALLAZA_p_SboStaticText.Caption;
                    this.CALLAZA_p_Items["CALLAZA_EDDO6"].CALLAZA_p_Mandatory = true;

                    //nastavim datum vetsi nez 15. D.M. tak aktualny mesiac, menej nez 15tedy min mesiac
                    DateTime dtNew6 = DateTime.Now;

                    if (dtNew6.Day < 15)
                    {
                        this.CALLAZA_p_Items["CALLAZA_EDOD6"].CALLAZA_p_ValueConverted = this.CALLAZA_p_Bussiness.CALLAZA_m_GetFirstDayOfPreviousMonth();
                        this.CALLAZA_p_Items["CALLAZA_EDDO6"].CALLAZA_p_ValueConverted = this.CALLAZA_p_Bussiness.CALLAZA_m_GetLastDayOfPreviousMonth();
                    }
                    else
                    {
                        this.CALLAZA_p_Items["CALLAZA_EDOD6"].CALLAZA_p_ValueConverted = this.CALLAZA_p_Bussiness.CALLAZA_m_GetFirstDayOfCurrentMonth();
                        this.CALLAZA_p_Items["CALLAZA_EDDO6"].CALLAZA_p_ValueConverted = this.CALLAZA_p_Bussiness.CALLAZA_m_GetLastDayOfCurrentMonth();
                    }

                    this.CALLAZA_p_Items["CALLAZA_HVYP6"].CALLAZA_p_ValueConverted = "Y";
                    break;
                default:
                    break;
            }

        }

        /// <summary>
        /// Prepares the first report and starts its print thread. The next five methods follow the
        /// same steps and differ only in report name, location, pane items and extra parameters.
        /// </summary>
        private void CALLAZA_m_TlacVYN()
        {
            try
            {
                //slide 1
                callaza_i_sNameRpt = "VykonyN";
                callaza_i_sLocation = "SP";
                //1. parametre
                callaza_i_htParams = new Hashtable();

                // Both dates are converted by the business helper before being sent as @p_DOD and
                // @p_DDO. The daily report is the one print method that sends them unconverted.
                callaza_i_htParams.Add("@p_DOD", this.CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToSqlSeparated(this.CALLAZA_p_Items["CALLAZA_EDOD1"].CALLAZA_p_ValueConverted));
                callaza_i_htParams.Add("@p_DDO", this.CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToSqlSeparated(this.CALLAZA_p_Items["CALLAZA_EDDO1"].CALLAZA_p_ValueConverted));

                //3. thread
                Thread callaza_l_thrPrint = new Thread(new ThreadStart(this.CALLAZA_m_ThreadTlac));
                // The apartment state has to be set before Start; the thread runs in a
                // single-threaded apartment.
                callaza_l_thrPrint.SetApartmentState(ApartmentState.STA);
                // Counted before Start, so the close check sees the thread at once. The decrement
                // in the thread's finally block balances it.
                Interlocked.Increment(ref callaza_i_iThreads);
                callaza_l_thrPrint.Start();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // LoadingEnd runs whether or not the thread started. It does not wait for the
                // report.
                this.CALLAZA_m_LoadingEnd();
            }
        }

        private void CALLAZA_m_TlacVSN()
        {
            try
            {
                //zavolam report
                callaza_i_sNameRpt = "VyhSpotrN";
                callaza_i_sLocation = "SP";
                //1. parametre
                callaza_i_htParams = new Hashtable();

                callaza_i_htParams.Add("@p_DOD", this.CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToSqlSeparated(this.CALLAZA_p_Items["CALLAZA_EDOD2"].CALLAZA_p_ValueConverted));
                callaza_i_htParams.Add("@p_DDO", this.CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToSqlSeparated(this.CALLAZA_p_Items["CALLAZA_EDDO2"].CALLAZA_p_ValueConverted));

                //3. thread
                Thread callaza_l_thrPrint = new Thread(new ThreadStart(this.CALLAZA_m_ThreadTlac));
                callaza_l_thrPrint.SetApartmentState(ApartmentState.STA);
                Interlocked.Increment(ref callaza_i_iThreads);
                callaza_l_thrPrint.Start();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                this.CALLAZA_m_LoadingEnd();
            }
        }

        private void CALLAZA_m_TlacDDN()
        {
            try
            {
                //slide 3
                callaza_i_sNameRpt = "DenDispN";
                // Empty location for this report, while the other five use "SP". The viewer
                // receives it unchanged.
                callaza_i_sLocation = "";
                //1. parametre
                callaza_i_htParams = new Hashtable();

                // Raw field values are passed without the separated-date conversion used by the
                // other reports.
                callaza_i_htParams.Add("@p_DOD", this.CALLAZA_p_Items["CALLAZA_EDOD3"].CALLAZA_p_ValueConverted);
                callaza_i_htParams.Add("@p_DDO", this.CALLAZA_p_Items["CALLAZA_EDDO3"].CALLAZA_p_ValueConverted);

                //3. thread
                Thread callaza_l_thrPrint = new Thread(new ThreadStart(this.CALLAZA_m_ThreadTlac));
                callaza_l_thrPrint.SetApartmentState(ApartmentState.STA);
                Interlocked.Increment(ref callaza_i_iThreads);
                callaza_l_thrPrint.Start();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                this.CALLAZA_m_LoadingEnd();
            }
        }

        private void CALLAZA_m_TlacPMN()
        {
            try
            {
                //slide 4
                callaza_i_sNameRpt = "PodklMzdyN";
                callaza_i_sLocation = "SP";
                //1. parametre
                callaza_i_htParams = new Hashtable();

                callaza_i_htParams.Add("@p_DOD", this.CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToSqlSeparated(this.CALLAZA_p_Items["CALLAZA_EDOD4"].CALLAZA_p_ValueConverted));
                callaza_i_htParams.Add("@p_DDO", this.CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToSqlSeparated(this.CALLAZA_p_Items["CALLAZA_EDDO4"].CALLAZA_p_ValueConverted));
                // Extra parameter taken from the pane 4 flag item, which load sets to "Y".
                callaza_i_htParams.Add("@p_Mode", this.CALLAZA_p_Items["CALLAZA_HVYP4"].CALLAZA_p_ValueConverted);

                //3. thread
                Thread callaza_l_thrPrint = new Thread(new ThreadStart(this.CALLAZA_m_ThreadTlac));
                callaza_l_thrPrint.SetApartmentState(ApartmentState.STA);
                Interlocked.Increment(ref callaza_i_iThreads);
                callaza_l_thrPrint.Start();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                this.CALLAZA_m_LoadingEnd();
            }
        }

        private void CALLAZA_m_TlacNAN()
        {
            try
            {
                //slide 5
                callaza_i_sNameRpt = "NahradyN";
                callaza_i_sLocation = "SP";
                //1. parametre
                callaza_i_htParams = new Hashtable();

                callaza_i_htParams.Add("@p_DOD", this.CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToSqlSeparated(this.CALLAZA_p_Items["CALLAZA_EDOD5"].CALLAZA_p_ValueConverted));
                callaza_i_htParams.Add("@p_DDO", this.CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToSqlSeparated(this.CALLAZA_p_Items["CALLAZA_EDDO5"].CALLAZA_p_ValueConverted));
                // Taken from the pane 5 flag item, which load sets to "Y".
                callaza_i_htParams.Add("@p_Vod2HC", this.CALLAZA_p_Items["CALLAZA_HVYP5"].CALLAZA_p_ValueConverted);

                //3. thread
                Thread callaza_l_thrPrint = new Thread(new ThreadStart(this.CALLAZA_m_ThreadTlac));
                callaza_l_thrPrint.SetApartmentState(ApartmentState.STA);
                Interlocked.Increment(ref callaza_i_iThreads);
                callaza_l_thrPrint.Start();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                this.CALLAZA_m_LoadingEnd();
            }
        }

        private void CALLAZA_m_TlacCPN()
        {
            try
            {
                //slide 6
                callaza_i_sNameRpt = "CestPrikN";
                callaza_i_sLocation = "SP";
                //1. parametre
                callaza_i_htParams = new Hashtable();

                callaza_i_htParams.Add("@p_DOD", this.CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToSqlSeparated(this.CALLAZA_p_Items["CALLAZA_EDOD6"].CALLAZA_p_ValueConverted));
                callaza_i_htParams.Add("@p_DDO", this.CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToSqlSeparated(this.CALLAZA_p_Items["CALLAZA_EDDO6"].CALLAZA_p_ValueConverted));
                // Taken from the pane 6 flag item, which load sets to "Y".
                callaza_i_htParams.Add("@p_Vod2HC", this.CALLAZA_p_Items["CALLAZA_HVYP6"].CALLAZA_p_ValueConverted);

                //3. thread
                Thread callaza_l_thrPrint = new Thread(new ThreadStart(this.CALLAZA_m_ThreadTlac));
                callaza_l_thrPrint.SetApartmentState(ApartmentState.STA);
                Interlocked.Increment(ref callaza_i_iThreads);
                callaza_l_thrPrint.Start();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                this.CALLAZA_m_LoadingEnd();
            }
        }

        /// <summary>
        /// Body of the print thread. It reads the report name, location and parameters from the
        /// instance fields and shows the report through a new report viewer. Errors are shown in a
        /// message box prefixed with the form name and method, and do not leave the thread.
        /// </summary>
        private void CALLAZA_m_ThreadTlac()
        {
            try
            {
                // Marks a print in progress for the close handler.
                callaza_i_bThread = true;

                CALLAZA_ReportView callaza_l_clsReportView = new CALLAZA_ReportView(this.CALLAZA_p_AddOn);

                callaza_l_clsReportView.CALLAZA_m_ShowReport(callaza_i_sNameRpt, callaza_i_sLocation, callaza_i_htParams);
            }
            catch (Exception ex)
            {
                this.CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_FormName + ".CALLAZA_m_ThreadTlac: " + ex.Message);
            }
            finally
            {
                // Decrements the counter and recomputes the flag in one step. With two prints
                // running, the first to finish leaves the count at 1 and the flag true; the last
                // leaves 0 and false, and the form can close again.
                callaza_i_bThread = Interlocked.Decrement(ref callaza_i_iThreads) > 0;
            }
        }

        /// <summary>
        /// Checks that the end field is not before the start field for the current pane by parsing
        /// both values to integers and comparing them. Equal values pass, so a one-day range is
        /// accepted. An unknown code returns true with an empty message.
        /// </summary>
        private bool CALLAZA_m_ValidateItems(out string callaza_a_sErrMsg)
        {
            bool callaza_l_bTest = true;
            callaza_a_sErrMsg = "";

            switch (callaza_i_sKodTlace)
            {
                case "TVYN":
                    // The end value must be greater than or equal to the start value; a larger
                    // start value fails.
                    callaza_l_bTest = (this.CALLAZA_m_ParseInt(this.CALLAZA_p_Items["CALLAZA_EDDO1"].CALLAZA_p_ValueConverted) >= this.CALLAZA_m_ParseInt(this.CALLAZA_p_Items["CALLAZA_EDOD1"].CALLAZA_p_ValueConverted));

                    // Only the start field's label goes into the message, followed by a colon and
                    // a space.
                    if (!callaza_l_bTest)
                        callaza_a_sErrMsg = this.CALLAZA_p_Items["CALLAZA_LDOD1"].CALLAZA_p_SboStaticText.Caption + ": ";
                    break;
                case "TVSN":
                    callaza_l_bTest = (this.CALLAZA_m_ParseInt(this.CALLAZA_p_Items["CALLAZA_EDDO2"].CALLAZA_p_ValueConverted) >= this.CALLAZA_m_ParseInt(this.CALLAZA_p_Items["CALLAZA_EDOD2"].CALLAZA_p_ValueConverted));

                    if (!callaza_l_bTest)
                        callaza_a_sErrMsg = this.CALLAZA_p_Items["CALLAZA_LDOD2"].CALLAZA_p_SboStaticText.Caption + ": ";
                    break;
                case "TDDN":
                    callaza_l_bTest = (this.CALLAZA_m_ParseInt(this.CALLAZA_p_Items["CALLAZA_EDDO3"].CALLAZA_p_ValueConverted) >= this.CALLAZA_m_ParseInt(this.CALLAZA_p_Items["CALLAZA_EDOD3"].CALLAZA_p_ValueConverted));

                    if (!callaza_l_bTest)
                        callaza_a_sErrMsg = this.CALLAZA_p_Items["CALLAZA_LDOD3"].CALLAZA_p_SboStaticText.Caption + ": ";
                    break;
                case "TPMN":
                    callaza_l_bTest = (this.CALLAZA_m_ParseInt(this.CALLAZA_p_Items["CALLAZA_EDDO4"].CALLAZA_p_ValueConverted) >= this.CALLAZA_m_ParseInt(this.CALLAZA_p_Items["CALLAZA_EDOD4"].CALLAZA_p_ValueConverted));

                    if (!callaza_l_bTest)
                        callaza_a_sErrMsg = this.CALLAZA_p_Items["CALLAZA_LDOD4"].CALLAZA_p_SboStaticText.Caption + ": ";
                    break;
                case "TNAN":
                    callaza_l_bTest = (this.CALLAZA_m_ParseInt(this.CALLAZA_p_Items["CALLAZA_EDDO5"].CALLAZA_p_ValueConverted) >= this.CALLAZA_m_ParseInt(this.CALLAZA_p_Items["CALLAZA_EDOD5"].CALLAZA_p_ValueConverted));

                    if (!callaza_l_bTest)
                        callaza_a_sErrMsg = this.CALLAZA_p_Items["CALLAZA_LDOD5"].CALLAZA_p_SboStaticText.Caption + ": ";
                    break;
                case "TCPN":
                    callaza_l_bTest = (this.CALLAZA_m_ParseInt(this.CALLAZA_p_Items["CALLAZA_EDDO6"].CALLAZA_p_ValueConverted) >= this.CALLAZA_m_ParseInt(this.CALLAZA_p_Items["CALLAZA_EDOD6"].CALLAZA_p_ValueConverted));

                    if (!callaza_l_bTest)
                        callaza_a_sErrMsg = this.CALLAZA_p_Items["CALLAZA_LDOD6"].CALLAZA_p_SboStaticText.Caption + ": ";
                    break;
                default:
                    break;
            }

            // Puts the localized lead text in front, giving the lead text, then the start label,
            // then ": ".
            if (!callaza_l_bTest)
                callaza_a_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_ValidateItems_01") + callaza_a_sErrMsg;

            return callaza_l_bTest;
        }
        #endregion
    }
}
