/*
 * Builds and sends a licence request for the add-on: it fills a form with client, system and
 * sender data, checks the user's input, writes the data as an XML file with the .dflr extension
 * and can email that file over SMTP. On load, CALLAZA_m_LoadForm creates the shared parameter
 * table, fills the fields and chooses which buttons start enabled; CALLAZA_m_EnableOBJ also runs
 * the configured query for the start date and licence count. Button presses toggle the SMTP
 * controls, show the PDF template, or open the FDLICM and FDLICP child forms with this form as
 * parent. The request button starts a worker thread that picks an output folder and then calls
 * CALLAZA_m_SendLicenceRequest, which validates in stages and writes the file through
 * CALLAZA_m_CreateLR_File. The thread flag stays set while that thread runs, and the close handler
 * refuses to close the form while it is set.
 */
using System;
using System.Collections;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using System.Xml;
using SAPbobsCOM;
using SAPbouiCOM;
using CALLAZA.Base;
using CALLAZA.Base.Form;
using DataTable = System.Data.DataTable;

namespace CALLAZA.AUTOMOBILY
{
    /// <summary>
    /// Form handler for the licence request screen. Every event override does its own work first
    /// and then calls the base implementation, so base behaviour still runs even when the local
    /// step fails and its exception is swallowed.
    /// </summary>
    public class CALLAZA_FDLICR : CALLAZA_Form
    {
        #region "Private class variables"

        /// <summary>
        /// Add-on this form belongs to. It supplies the business layer, the templates path, the
        /// module list and the SAP licence numbers.
        /// </summary>
        private CALLAZA_AddOn callaza_i_clsAddOn;
        /// <summary>
        /// Form name used as the key when localized messages are looked up through CALLAZA_Lang.
        /// </summary>
        private string callaza_i_sFormName = "CALLAZA_FDLICR";
        /// <summary>
        /// Parameters shared with the child forms. This stays null until CALLAZA_m_LoadForm creates
        /// it with eight keys. CALLAZA_m_EnableOBJ later sets File and Licencia, and the
        /// CALLAZA_BOBJ press fills ClientName through SenderT.
        /// </summary>
        private Hashtable callaza_i_htParams;

        /// <summary>
        /// Acceptance state taken from the CALLAZA_HYES checkbox, which can also be set from
        /// outside through CALLAZA_p_Accept. The CALLAZA_HYES press copies it onto the Enabled
        /// state of the CALLAZA_BDFLR button.
        /// </summary>
        private bool callaza_i_bAccept;
        /// <summary>
        /// True only while CALLAZA_m_ThreadSetFolder runs; the close handler checks it to keep the
        /// form open during that time.
        /// </summary>
        private bool callaza_i_bThread;
        /// <summary>
        /// False until the first resize event has recorded the logo position. After that, every
        /// resize event lays the items out again.
        /// </summary>
        private bool callaza_i_bResize;

        /// <summary>
        /// Holds the last localized message. It is reused for each message box and also receives
        /// the error text from the SMTP send.
        /// </summary>
        private string callaza_i_sErrMsg = string.Empty;
        /// <summary>
        /// Written into the FileVersion column of each request file.
        /// </summary>
        private string callaza_i_sDFLRVer = "8.80.03.03";
        /// <summary>
        /// Password built up key by key through CALLAZA_m_CitajHeslo rather than read from the edit
        /// field. Only this value is checked and passed to SMTP when domain credentials are on.
        /// </summary>
        private string callaza_i_sPassword = "";
        /// <summary>
        /// Start date read from the first row of the parameter query in CALLAZA_m_EnableOBJ; it is
        /// written into the StartDate column.
        /// </summary>
        private string callaza_i_sStartDate = "";

        /// <summary>
        /// File name template in which CALLAZA_m_LoadForm replaces %par% with CZ or SK. After that
        /// replacement, the name is joined to the templates path.
        /// </summary>
        private string callaza_i_sFileLP = "LicencnaZmluva-EULA%par%.pdf";
        private string callaza_i_sFileOBJ = "Objednavka%par%.txt";
        /// <summary>
        /// Text supplied from outside through CALLAZA_p_TextOBJ. It is used both as the email body
        /// and as the TextOBJ column of the file.
        /// </summary>
        private string callaza_i_sTextOBJ = "";

        /// <summary>
        /// Module table supplied through CALLAZA_p_Moduls. The filters in this class expect the
        /// string columns CALLAZA_REQ, CALLAZA_FREE, CALLAZA_CODE and CALLAZA_SCODE, with 'Y'
        /// marking a requested module.
        /// </summary>
        private DataTable callaza_i_dtModuls = new DataTable();
        /// <summary>
        /// Label IDs that were last coloured as errors. Each button handler first resets them to
        /// normal, then may refill the list.
        /// </summary>
        private ArrayList callaza_i_alHighLight = new ArrayList();
        /// <summary>
        /// Stores the logo's first top and left values under the keys CALLAZA_LAD_T and
        /// CALLAZA_LAD_L, so every later resize puts the logo back at that point.
        /// </summary>
        private Hashtable callaza_i_htResize = new Hashtable();

        /// <summary>
        /// Parent form, set only when this form was opened from a CALLAZA_FDLIC; otherwise it stays
        /// null.
        /// </summary>
        private CALLAZA_FDLIC callaza_i_clsFDLIC;

        /// <summary>
        /// SQL read from the form's XML source at index 1. It still holds the SGCODE and NAS
        /// placeholders, which CALLAZA_m_EnableOBJ replaces.
        /// </summary>
        private string callaza_i_sSelectParam = "";
        /// <summary>
        /// SQL read from index 2. When it is not empty, CALLAZA_m_CreateLR_File adds its result to
        /// the file as the specificinfo table.
        /// </summary>
        private string callaza_i_sSelectSpecificInfo = "";

        #endregion

        #region "Constructors and Destructors"

        /// <summary>
        /// The base constructor runs first, so CALLAZA_p_ParentObject and
        /// CALLAZA_p_SqlSourceFileName are already available here. Both SQL texts are loaded once,
        /// when the form is created.
        /// </summary>
        public CALLAZA_FDLICR(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject) : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            callaza_i_clsAddOn = callaza_a_clsAddOn;

            if (callaza_a_ParentObject != null)
            {
                // The parent is matched by the full name of its type, so a parent of any other
                // type is ignored and the parent field stays null.
                string callaza_local_Type = CALLAZA_p_ParentObject.GetType().FullName as string;
                switch (callaza_local_Type)
                {
                    case "CALLAZA.AUTOMOBILY.CALLAZA_FDLIC":
                        callaza_i_clsFDLIC = (CALLAZA_FDLIC)CALLAZA_p_ParentObject;
                        break;
                }
            }

            callaza_i_sSelectParam = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 1);
            callaza_i_sSelectSpecificInfo = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 2);
        }

        #endregion

        #region "Public properties"

        /// <summary>
        /// Add-on passed to the constructor.
        /// </summary>
        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get { return callaza_i_clsAddOn; }
        }
        /// <summary>
        /// Business layer of the add-on. Every database lookup, item read and item write in this
        /// class goes through it.
        /// </summary>
        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get { return CALLAZA_p_AddOn.CALLAZA_p_Bussiness; }
        }
        /// <summary>
        /// Shared parameter table; it is null until the form has loaded.
        /// </summary>
        public Hashtable CALLAZA_p_Params
        {
            get { return callaza_i_htParams; }
        }

        /// <summary>
        /// Write-only; it sets the same flag that the CALLAZA_HYES press sets.
        /// </summary>
        public bool CALLAZA_p_Accept
        {
            set { callaza_i_bAccept = value; }
        }
        /// <summary>
        /// Write-only; it sets the text used as the email body and as the TextOBJ column.
        /// </summary>
        public string CALLAZA_p_TextOBJ
        {
            set { callaza_i_sTextOBJ = value; }
        }
        /// <summary>
        /// Module selection that CALLAZA_m_ModulCount and CALLAZA_m_CreateLR_File filter by
        /// CALLAZA_REQ.
        /// </summary>
        public DataTable CALLAZA_p_Moduls
        {
            get { return callaza_i_dtModuls; }
            set { callaza_i_dtModuls = value; }
        }

        #endregion

        #region "Static methods"

        #endregion

        #region "Public methods"

        #endregion

        #region "Protected methods"

        /// <summary>
        /// The form's own fields are filled before the base load event runs.
        /// </summary>
        protected override void CALLAZA_m_FormLoadEvent()
        {
            CALLAZA_m_LoadForm();

            base.CALLAZA_m_FormLoadEvent();
        }

        /// <summary>
        /// The first resize only records the logo's top and left values. Each later resize puts the
        /// logo back there and places the other items relative to it. Example: logo at top 10, left
        /// 20, width 80 puts the add-on edit at top 25, left 20, the version label at top 10, left
        /// 100, and the version edit at top 25, left 100.
        /// </summary>
        protected override void CALLAZA_m_FORM_RESIZE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            // zmena velkosti formulara
            bool callaza_local_FrameFreeze = false;
            try
            {
                if (callaza_i_bResize)
                {
                    // The flag records that the form was frozen, so the finally block unfreezes it
                    // only in that case, even when a lookup fails partway through.
                    CALLAZA_p_SboForm.Freeze(true); callaza_local_FrameFreeze = true;
                    // Logo
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_LAD").Top = (int)callaza_i_htResize["CALLAZA_LAD_T"];
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_LAD").Left = (int)callaza_i_htResize["CALLAZA_LAD_L"];
                    // label Addon
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_EAD").Top = CALLAZA_p_SboForm.Items.Item("CALLAZA_LAD").Top + 15;
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_EAD").Left = CALLAZA_p_SboForm.Items.Item("CALLAZA_LAD").Left;
                    // label verzie
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_LVAD").Top = CALLAZA_p_SboForm.Items.Item("CALLAZA_LAD").Top;
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_LVAD").Left = CALLAZA_p_SboForm.Items.Item("CALLAZA_LAD").Left + CALLAZA_p_SboForm.Items.Item("CALLAZA_LAD").Width;
                    // edit verzie
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_EVAD").Top = CALLAZA_p_SboForm.Items.Item("CALLAZA_EAD").Top;
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_EVAD").Left = CALLAZA_p_SboForm.Items.Item("CALLAZA_LVAD").Left;
                    // label host
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_LSMHO").Top = CALLAZA_p_SboForm.Items.Item("CALLAZA_LEMP").Top + 30;
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_LSMHO").Left = CALLAZA_p_SboForm.Items.Item("CALLAZA_LEMP").Left;
                    // edit host
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_ESMHO").Top = CALLAZA_p_SboForm.Items.Item("CALLAZA_LSMHO").Top;
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_ESMHO").Left = CALLAZA_p_SboForm.Items.Item("CALLAZA_LSMHO").Left + CALLAZA_p_SboForm.Items.Item("CALLAZA_LSMHO").Width;
                    // titulok port
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_LSMPO").Top = CALLAZA_p_SboForm.Items.Item("CALLAZA_LSMHO").Top;
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_LSMPO").Left = CALLAZA_p_SboForm.Items.Item("CALLAZA_ESMHO").Left + CALLAZA_p_SboForm.Items.Item("CALLAZA_ESMHO").Width + 2;
                    // edit port
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_ESMPO").Top = CALLAZA_p_SboForm.Items.Item("CALLAZA_LSMHO").Top;
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_ESMPO").Left = CALLAZA_p_SboForm.Items.Item("CALLAZA_LSMPO").Left + CALLAZA_p_SboForm.Items.Item("CALLAZA_LSMPO").Width;
                    // SSL
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_HSMSS").Top = CALLAZA_p_SboForm.Items.Item("CALLAZA_LSMHO").Top;
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_HSMSS").Left = CALLAZA_p_SboForm.Items.Item("CALLAZA_ESMPO").Left + CALLAZA_p_SboForm.Items.Item("CALLAZA_ESMPO").Width + 2;

                    // sietovy ucet
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_LSMUS").Top = CALLAZA_p_SboForm.Items.Item("CALLAZA_LSMHO").Top + 30;
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_LSMUS").Left = CALLAZA_p_SboForm.Items.Item("CALLAZA_LSMHO").Left;
                    // edit user
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_ESMUS").Top = CALLAZA_p_SboForm.Items.Item("CALLAZA_LSMUS").Top;
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_ESMUS").Left = CALLAZA_p_SboForm.Items.Item("CALLAZA_LSMUS").Left + CALLAZA_p_SboForm.Items.Item("CALLAZA_LSMUS").Width;
                    // titulok password
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_LSMPA").Top = CALLAZA_p_SboForm.Items.Item("CALLAZA_LSMUS").Top;
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_LSMPA").Left = CALLAZA_p_SboForm.Items.Item("CALLAZA_ESMUS").Left + CALLAZA_p_SboForm.Items.Item("CALLAZA_ESMUS").Width + 2;
                    // edit password
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_ESMPA").Top = CALLAZA_p_SboForm.Items.Item("CALLAZA_LSMUS").Top;
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_ESMPA").Left = CALLAZA_p_SboForm.Items.Item("CALLAZA_LSMPA").Left + CALLAZA_p_SboForm.Items.Item("CALLAZA_LSMPA").Width;
                    // titulok domain
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_LSMDO").Top = CALLAZA_p_SboForm.Items.Item("CALLAZA_LSMUS").Top;
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_LSMDO").Left = CALLAZA_p_SboForm.Items.Item("CALLAZA_ESMPA").Left + CALLAZA_p_SboForm.Items.Item("CALLAZA_ESMPA").Width + 2;
                    // edit domain
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_ESMDO").Top = CALLAZA_p_SboForm.Items.Item("CALLAZA_LSMUS").Top;
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_ESMDO").Left = CALLAZA_p_SboForm.Items.Item("CALLAZA_LSMDO").Left + CALLAZA_p_SboForm.Items.Item("CALLAZA_LSMDO").Width;
                }
                else
                {
                    // Hashtable.Add throws on a key that is already present. This branch adds the
                    // keys once, because the flag is set right after.
                    callaza_i_htResize.Add("CALLAZA_LAD_T", CALLAZA_p_SboForm.Items.Item("CALLAZA_LAD").Top);
                    callaza_i_htResize.Add("CALLAZA_LAD_L", CALLAZA_p_SboForm.Items.Item("CALLAZA_LAD").Left);

                    callaza_i_bResize = true;
                }
            }
            catch
            {
            }
            finally
            {
                // Unfreezes the form only if this call froze it.
                if (callaza_local_FrameFreeze) { CALLAZA_p_SboForm.Freeze(false); }
            }

            base.CALLAZA_m_FORM_RESIZE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Remembers the focused item for the base class. Items whose ID contains "CALLAZA_M"
        /// anywhere are skipped. Any failure of the lookup is swallowed.
        /// </summary>
        protected override void CALLAZA_m_GOT_FOCUS_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            try
            {
                if (CALLAZA_p_Items.Count > 0 && pVal.ItemUID.IndexOf("CALLAZA_M") < 0)
                {
                    CALLAZA_p_FocusedItem = CALLAZA_p_Items[pVal.ItemUID];
                }
            }
            catch
            {
            }

            base.CALLAZA_m_GOT_FOCUS_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Only keystrokes in the password field are handled here; every key still reaches the base
        /// handler.
        /// </summary>
        protected override void CALLAZA_m_KEY_DOWN_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            try
            {
                switch (pVal.ItemUID)
                {
                    case "CALLAZA_ESMPA":
                        CALLAZA_m_CitajHeslo(pVal);
                        break;
                }
            }
            catch
            {
            }
            
            base.CALLAZA_m_KEY_DOWN_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Handles button and checkbox presses before the action runs. Every exception is
        /// swallowed, so a failed step just ends the handling of that press.
        /// </summary>
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            try
            {
                switch (pVal.ItemUID)
                {
                    // SMTP checkbox. When checked, it enables host, port, SSL and the domain
                    // checkbox, and the three credential fields follow the domain checkbox. When
                    // unchecked, it disables all seven controls.
                    case "CALLAZA_HSMYN":
                        bool callaza_local_Yes = (bool)CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(CALLAZA_p_SboForm, "CALLAZA_HSMYN");
                        if (callaza_local_Yes)
                        {
                            ArrayList callaza_local_Items = new ArrayList();

                            callaza_local_Items.Clear();
                            callaza_local_Items.Add("CALLAZA_ESMHO");
                            callaza_local_Items.Add("CALLAZA_ESMPO");
                            callaza_local_Items.Add("CALLAZA_HSMSS");
                            callaza_local_Items.Add("CALLAZA_HSMDC");
                            CALLAZA_m_SwitchItemsEnable(callaza_local_Items, true);

                            bool callaza_local_userdomain = (bool)CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(CALLAZA_p_SboForm, "CALLAZA_HSMDC");
                            callaza_local_Items.Clear();
                            callaza_local_Items.Add("CALLAZA_ESMUS");
                            callaza_local_Items.Add("CALLAZA_ESMPA");
                            callaza_local_Items.Add("CALLAZA_ESMDO");
                            CALLAZA_m_SwitchItemsEnable(callaza_local_Items, callaza_local_userdomain);
                        }
                        else
                        {
                            ArrayList callaza_local_Items = new ArrayList();

                            callaza_local_Items.Clear();
                            callaza_local_Items.Add("CALLAZA_ESMHO");
                            callaza_local_Items.Add("CALLAZA_ESMPO");
                            callaza_local_Items.Add("CALLAZA_HSMSS");
                            callaza_local_Items.Add("CALLAZA_HSMDC");
                            callaza_local_Items.Add("CALLAZA_ESMUS");
                            callaza_local_Items.Add("CALLAZA_ESMPA");
                            callaza_local_Items.Add("CALLAZA_ESMDO");
                            CALLAZA_m_SwitchItemsEnable(callaza_local_Items, false);
                        }
                        break;
                    // The domain checkbox alone enables or disables the user, password and domain
                    // fields.
                    case "CALLAZA_HSMDC":
                        bool callaza_local_Domain = (bool)CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(CALLAZA_p_SboForm, "CALLAZA_HSMDC");
                        ArrayList callaza_local_Itms = new ArrayList();

                        callaza_local_Itms.Clear();
                        callaza_local_Itms.Add("CALLAZA_ESMUS");
                        callaza_local_Itms.Add("CALLAZA_ESMPA");
                        callaza_local_Itms.Add("CALLAZA_ESMDO");
                        CALLAZA_m_SwitchItemsEnable(callaza_local_Itms, callaza_local_Domain);
                        break;
                    // Opens the FDLICM child form with this form as parent.
                    case "CALLAZA_BMOD":
                        CALLAZA_m_HighlightItems(ref callaza_i_alHighLight, "normal");

                        CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDLICM", this, true);
                        break;
                    // Shows the language-specific PDF from the templates folder, if that file
                    // exists.
                    case "CALLAZA_BLP":
                        CALLAZA_m_HighlightItems(ref callaza_i_alHighLight, "normal");

                        CALLAZA_m_ShowPDF(CALLAZA_p_AddOn.CALLAZA_p_TemplatesDirectoryPath + callaza_i_sFileLP);
                        break;
                    // Requires six fields to be filled before opening FDLICP; otherwise it colours
                    // the labels of the empty fields.
                    case "CALLAZA_BOBJ":
                        CALLAZA_m_HighlightItems(ref callaza_i_alHighLight, "normal");

                        if (CALLAZA_p_Items["CALLAZA_EICON"].CALLAZA_p_ValueConverted != "" && CALLAZA_p_Items["CALLAZA_EDO"].CALLAZA_p_ValueConverted != "" && CALLAZA_p_Items["CALLAZA_EPARN"].CALLAZA_p_ValueConverted != "" && CALLAZA_p_Items["CALLAZA_EODO"].CALLAZA_p_ValueConverted != "" && CALLAZA_p_Items["CALLAZA_EEMO"].CALLAZA_p_ValueConverted != "" && CALLAZA_p_Items["CALLAZA_ETELO"].CALLAZA_p_ValueConverted != "")
                        {
                            bool callaza_local_ModulRequest = true;
                            // Only a result of exactly 0 asks the user. CALLAZA_m_ModulCount
                            // returns -1 when the add-on has no modules, so in that case the
                            // request goes on without a prompt.
                            if (CALLAZA_m_ModulCount("REQ") == 0)
                            {
                                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE_02");
                                // MessageBox returns 1 for the first button, the Yes caption, and
                                // only that answer lets the request go on.
                                callaza_local_ModulRequest = (CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 2, CALLAZA_p_Bussiness.CALLAZA_p_MessageYes, CALLAZA_p_Bussiness.CALLAZA_p_MessageNo, "") == 1);
                            }

                            if (callaza_local_ModulRequest)
                            {
                                callaza_i_htParams["ClientName"] = CALLAZA_p_Items["CALLAZA_EICON"].CALLAZA_p_ValueConverted;
                                string callaza_local_LStop = CALLAZA_p_Items["CALLAZA_EDO"].CALLAZA_p_ValueConverted;
                                // Turns the eight-character CALLAZA_EDO value laid out as year,
                                // month, day (characters 0-3, 4-5, 6-7) into day.month.year. A
                                // shorter value throws, and the outer catch then ends the handler
                                // before FDLICP opens.
                                callaza_i_htParams["LStop"] = callaza_local_LStop.Substring(6, 2) + "." + callaza_local_LStop.Substring(4, 2) + "." + callaza_local_LStop.Substring(0, 4);
                                callaza_i_htParams["PartnerN"] = CALLAZA_p_Items["CALLAZA_EPARN"].CALLAZA_p_ValueConverted;
                                callaza_i_htParams["SenderN"] = CALLAZA_p_Items["CALLAZA_EODO"].CALLAZA_p_ValueConverted;
                                callaza_i_htParams["SenderE"] = CALLAZA_p_Items["CALLAZA_EEMO"].CALLAZA_p_ValueConverted;
                                callaza_i_htParams["SenderT"] = CALLAZA_p_Items["CALLAZA_ETELO"].CALLAZA_p_ValueConverted;

                                // The child form is opened only after the shared parameters are
                                // filled.
                                CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDLICP", this, true);
                            }
                        }
                        else
                        {
                            // Collects the label of each empty field, so only those labels turn
                            // the error colour.
                            callaza_i_alHighLight.Clear();
                            if (CALLAZA_p_Items["CALLAZA_EICON"].CALLAZA_p_ValueConverted == "") { callaza_i_alHighLight.Add("CALLAZA_LICON"); }
                            if (CALLAZA_p_Items["CALLAZA_EDO"].CALLAZA_p_ValueConverted == "") { callaza_i_alHighLight.Add("CALLAZA_LDO"); }
                            if (CALLAZA_p_Items["CALLAZA_EPARN"].CALLAZA_p_ValueConverted == "") { callaza_i_alHighLight.Add("CALLAZA_LPARN"); }
                            if (CALLAZA_p_Items["CALLAZA_EODO"].CALLAZA_p_ValueConverted == "") { callaza_i_alHighLight.Add("CALLAZA_LODO"); }
                            if (CALLAZA_p_Items["CALLAZA_EEMO"].CALLAZA_p_ValueConverted == "") { callaza_i_alHighLight.Add("CALLAZA_LEMO"); }
                            if (CALLAZA_p_Items["CALLAZA_ETELO"].CALLAZA_p_ValueConverted == "") { callaza_i_alHighLight.Add("CALLAZA_LTELO"); }
                            CALLAZA_m_HighlightItems(ref callaza_i_alHighLight, "error");

                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE_01");
                            CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                        }
                        break;
                    // Starts the worker thread that picks the folder and sends the request.
                    case "CALLAZA_BDFLR":
                        CALLAZA_m_HighlightItems(ref callaza_i_alHighLight, "normal");
                        CALLAZA_m_SetFolder();
                        break;
                    // Copies the acceptance checkbox into the flag and enables the request button
                    // only while it is checked.
                    case "CALLAZA_HYES":
                        callaza_i_bAccept = (bool)CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(CALLAZA_p_SboForm, "CALLAZA_HYES");
                        CALLAZA_p_Items["CALLAZA_BDFLR"].CALLAZA_p_SboItem.Enabled = callaza_i_bAccept;
                        break;
                }
            }
            catch
            {
            }
            
            base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// While the worker thread runs, the base close handler is still called, but BubbleEvent is
        /// then forced to false and the close is cancelled.
        /// </summary>
        protected override void CALLAZA_m_FORM_CLOSE_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            // Uzavretie formulara
            BubbleEvent = true;
            bool callaza_local_Close = true;
            try
            {
                if (callaza_i_bThread)
                {
                    callaza_local_Close = false;
                }
            }
            catch
            {
            }

            base.CALLAZA_m_FORM_CLOSE_BeforeActionTRUE(ref pVal, out BubbleEvent);
            if (!callaza_local_Close) { BubbleEvent = false; }
        }

        #endregion

        #region "Private methods"

        /// <summary>
        /// Fills the form on load. Any exception is rethrown to the load event.
        /// </summary>
        private void CALLAZA_m_LoadForm()
        {
            try
            {
                // Turns off six toolbar icons for this form.
                CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);

                string callaza_local_sValue = "";

                // The table is created here, before CALLAZA_m_EnableOBJ near the end writes File
                // and Licencia into it. Licencia starts as false, so CALLAZA_m_CreateLR_File can
                // always cast it to bool.
                callaza_i_htParams = new Hashtable();
                callaza_i_htParams.Add("File", "");
                callaza_i_htParams.Add("Licencia", false);
                callaza_i_htParams.Add("ClientName", "");
                callaza_i_htParams.Add("LStop", "");
                callaza_i_htParams.Add("PartnerN", "");
                callaza_i_htParams.Add("SenderN", "");
                callaza_i_htParams.Add("SenderE", "");
                callaza_i_htParams.Add("SenderT", "");

                CALLAZA_p_Items["CALLAZA_EAD"].CALLAZA_p_ValueConverted = CALLAZA_p_AddOn.CALLAZA_p_AddOnName;
                CALLAZA_p_Items["CALLAZA_EVAD"].CALLAZA_p_ValueConverted = CALLAZA_p_AddOn.CALLAZA_p_AddOnVersion;

                // Loads the SAP licence data before the installation, system and hardware key
                // numbers are read.
                CALLAZA_p_AddOn.CALLAZA_m_GetSboLicence(false);
                CALLAZA_p_Items["CALLAZA_ECI"].CALLAZA_p_ValueConverted = CALLAZA_p_AddOn.CALLAZA_p_SBOInstallationNumber;
                CALLAZA_p_Items["CALLAZA_ECS"].CALLAZA_p_ValueConverted = CALLAZA_p_AddOn.CALLAZA_p_SBOSystemNumber;
                CALLAZA_p_Items["CALLAZA_EHWK"].CALLAZA_p_ValueConverted = CALLAZA_p_AddOn.CALLAZA_p_SBOHardwareKeyNumber;
                // The client name comes from the printing header, or from the company name when
                // the header is empty.
                CALLAZA_p_Bussiness.CALLAZA_m_GetAdminInfo("PrintingHeader", ref callaza_local_sValue);
                if (callaza_local_sValue == "")
                {
                    CALLAZA_p_Bussiness.CALLAZA_m_GetAdminInfo("CompanyName", ref callaza_local_sValue);
                }
                CALLAZA_p_Items["CALLAZA_EICO"].CALLAZA_p_ValueConverted = CALLAZA_p_AddOn.CALLAZA_p_CompanyICO;
                CALLAZA_p_Items["CALLAZA_EICON"].CALLAZA_p_ValueConverted = callaza_local_sValue;

                // Each key read below is pre-seeded with an empty string before the employee
                // lookup.
                Hashtable callaza_local_htTypes = new Hashtable();
                callaza_local_htTypes.Add("FIRSTNAME", "");
                callaza_local_htTypes.Add("LASTNAME", "");
                callaza_local_htTypes.Add("OFFICETEL", "");
                callaza_local_htTypes.Add("MOBILE", "");
                callaza_local_htTypes.Add("EMAIL", "");
                CALLAZA_p_Bussiness.CALLAZA_m_GetEmployeeInfo(CALLAZA_p_SboCompany.UserSignature, ref callaza_local_htTypes);
                // An employee record counts as found only when its last name is not empty.
                bool callaza_local_Employee = (callaza_local_htTypes["LASTNAME"].ToString() != "");
                // User contact data used as the fallback for phone and email. The code reads its
                // MobilePhoneNumber and eMail keys.
                Hashtable callaza_local_htType = CALLAZA_p_Bussiness.CALLAZA_m_GetUserContact(CALLAZA_p_SboCompany.UserSignature);

                callaza_local_sValue = "";
                // Sender name is "first last", or the last name alone when the first name is
                // blank. Example: first "A", last "B" gives "A B". With no employee record, or an
                // empty result, the user name is used instead.
                if (callaza_local_Employee)
                {
                    if (callaza_local_htTypes["FIRSTNAME"].ToString().Trim() == "")
                    {
                        callaza_local_sValue = callaza_local_htTypes["LASTNAME"].ToString().Trim();
                    }
                    else
                    {
                        callaza_local_sValue = callaza_local_htTypes["FIRSTNAME"].ToString().Trim() + " " + callaza_local_htTypes["LASTNAME"].ToString().Trim();
                    }
                }
                if (callaza_local_sValue == "")
                {
                    CALLAZA_p_Bussiness.CALLAZA_m_GetUserName(CALLAZA_p_SboCompany.UserSignature, ref callaza_local_sValue);
                }
                CALLAZA_p_Items["CALLAZA_EODO"].CALLAZA_p_ValueConverted = callaza_local_sValue;

                callaza_local_sValue = "";
                // The company phone from admin data goes into CALLAZA_ETELF, one of the fields the
                // request requires.
                CALLAZA_p_Bussiness.CALLAZA_m_GetAdminInfo("PhoneNumber1", ref callaza_local_sValue);
                CALLAZA_p_Items["CALLAZA_ETELF"].CALLAZA_p_ValueConverted = callaza_local_sValue;
                callaza_local_sValue = "";
                // Sender phone: the employee's office phone, else the employee's mobile, else the
                // user contact's mobile.
                if (callaza_local_Employee)
                {
                    if (callaza_local_htTypes["OFFICETEL"].ToString() != "")
                    {
                        callaza_local_sValue = callaza_local_htTypes["OFFICETEL"].ToString();
                    }
                    else
                    {
                        callaza_local_sValue = callaza_local_htTypes["MOBILE"].ToString();
                    }
                }
                if (callaza_local_sValue == "")
                {
                    callaza_local_sValue = callaza_local_htType["MobilePhoneNumber"].ToString();
                }
                CALLAZA_p_Items["CALLAZA_ETELO"].CALLAZA_p_ValueConverted = callaza_local_sValue;

                callaza_local_sValue = "";
                // Sender email: the employee's email, else the user contact's email.
                if (callaza_local_Employee)
                {
                    callaza_local_sValue = callaza_local_htTypes["EMAIL"].ToString();
                }
                if (callaza_local_sValue == "")
                {
                    callaza_local_sValue = callaza_local_htType["eMail"].ToString();
                }
                CALLAZA_p_Items["CALLAZA_EEMO"].CALLAZA_p_ValueConverted = callaza_local_sValue;

                // Recipient address taken from the settings value U_CALLAZA_SUPE. It is both the
                // email's To address and a required field.
                CALLAZA_p_Items["CALLAZA_EEMP"].CALLAZA_p_ValueConverted = CALLAZA_p_Bussiness.CALLAZA_m_GetNastavenia("U_CALLAZA_SUPE");

                // Sets up the SMTP controls to match the checkbox. When it is on, the port
                // defaults to 25 and both SSL and the domain checkbox are unchecked. The domain
                // state is then read back to decide whether the credential fields are enabled.
                bool callaza_local_OwnSMTP = (bool)CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(CALLAZA_p_SboForm, "CALLAZA_HSMYN");
                bool callaza_local_Domain = false;
                if (callaza_local_OwnSMTP)
                {
                    CALLAZA_p_Items["CALLAZA_ESMHO"].CALLAZA_p_SboItem.Enabled = true;
                    CALLAZA_p_Items["CALLAZA_ESMPO"].CALLAZA_p_SboItem.Enabled = true;
                    CALLAZA_p_Items["CALLAZA_HSMSS"].CALLAZA_p_SboItem.Enabled = true;
                    CALLAZA_p_Items["CALLAZA_ESMPO"].CALLAZA_p_ValueConverted = "25";
                    CALLAZA_p_Items["CALLAZA_HSMSS"].CALLAZA_p_SboCheckBox.Checked = false;
                    CALLAZA_p_Items["CALLAZA_HSMDC"].CALLAZA_p_SboItem.Enabled = true;
                    CALLAZA_p_Items["CALLAZA_HSMDC"].CALLAZA_p_SboCheckBox.Checked = false;

                    callaza_local_Domain = (bool)CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(CALLAZA_p_SboForm, "CALLAZA_HSMDC");

                    if (callaza_local_Domain)
                    {
                        CALLAZA_p_Items["CALLAZA_ESMUS"].CALLAZA_p_SboItem.Enabled = true;
                        CALLAZA_p_Items["CALLAZA_ESMPA"].CALLAZA_p_SboItem.Enabled = true;
                        CALLAZA_p_Items["CALLAZA_ESMDO"].CALLAZA_p_SboItem.Enabled = true;
                    }
                    else
                    {
                        CALLAZA_p_Items["CALLAZA_ESMUS"].CALLAZA_p_SboItem.Enabled = false;
                        CALLAZA_p_Items["CALLAZA_ESMPA"].CALLAZA_p_SboItem.Enabled = false;
                        CALLAZA_p_Items["CALLAZA_ESMDO"].CALLAZA_p_SboItem.Enabled = false;
                    }
                }
                else
                {
                    CALLAZA_p_Items["CALLAZA_ESMHO"].CALLAZA_p_SboItem.Enabled = false;
                    CALLAZA_p_Items["CALLAZA_ESMPO"].CALLAZA_p_SboItem.Enabled = false;
                    CALLAZA_p_Items["CALLAZA_HSMSS"].CALLAZA_p_SboItem.Enabled = false;
                    CALLAZA_p_Items["CALLAZA_HSMDC"].CALLAZA_p_SboItem.Enabled = false;
                    CALLAZA_p_Items["CALLAZA_ESMUS"].CALLAZA_p_SboItem.Enabled = false;
                    CALLAZA_p_Items["CALLAZA_ESMPA"].CALLAZA_p_SboItem.Enabled = false;
                    CALLAZA_p_Items["CALLAZA_ESMDO"].CALLAZA_p_SboItem.Enabled = false;
                    CALLAZA_p_Items["CALLAZA_HSMDC"].CALLAZA_p_SboCheckBox.Checked = false;
                }

                // Clearing the output directory makes the worker thread open the folder dialog on
                // its first run.
                CALLAZA_p_Items["CALLAZA_EODIR"].CALLAZA_p_ValueConverted = "";
                // CZ selects the CZ templates; any other language code selects SK.
                if (CALLAZA_p_AddOn.CALLAZA_p_LngSpecCL == "CZ")
                {
                    callaza_i_sFileOBJ = callaza_i_sFileOBJ.Replace("%par%", "CZ");
                    callaza_i_sFileLP = callaza_i_sFileLP.Replace("%par%", "CZ");
                }
                else
                {
                    callaza_i_sFileOBJ = callaza_i_sFileOBJ.Replace("%par%", "SK");
                    callaza_i_sFileLP = callaza_i_sFileLP.Replace("%par%", "SK");
                }

                // CALLAZA_BDFLR starts with the opposite Enabled state of CALLAZA_BOBJ, so exactly
                // one of the two starts enabled. The CALLAZA_HYES press can change CALLAZA_BDFLR
                // later.
                CALLAZA_p_Items["CALLAZA_BMOD"].CALLAZA_p_SboItem.Enabled = (CALLAZA_p_AddOn.CALLAZA_p_Moduls.Count > 0);
                CALLAZA_p_Items["CALLAZA_BLP"].CALLAZA_p_SboItem.Enabled = CALLAZA_m_EnableLP();
                CALLAZA_p_Items["CALLAZA_BOBJ"].CALLAZA_p_SboItem.Enabled = CALLAZA_m_EnableOBJ();
                CALLAZA_p_Items["CALLAZA_BDFLR"].CALLAZA_p_SboItem.Enabled = !CALLAZA_p_Items["CALLAZA_BOBJ"].CALLAZA_p_SboItem.Enabled;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Validates in stages and stops at the first stage that fails, colouring the related
        /// labels and showing a localized message. The stages are: eight required fields, the date
        /// range, the SMTP host, the domain credentials, and the module prompt. On success it
        /// writes the file, then emails it or tells the user to send it. Any exception is shown in
        /// a message box.
        /// </summary>
        private void CALLAZA_m_SendLicenceRequest(SAPbouiCOM.Form callaza_a_sParentForm)
        {
            try
            {
                bool callaza_local_Request = true;

                if (CALLAZA_p_Items["CALLAZA_EOD"].CALLAZA_p_ValueConverted != "" && CALLAZA_p_Items["CALLAZA_EDO"].CALLAZA_p_ValueConverted != "" && CALLAZA_p_Items["CALLAZA_EPARN"].CALLAZA_p_ValueConverted != "" && CALLAZA_p_Items["CALLAZA_ETELF"].CALLAZA_p_ValueConverted != "" && CALLAZA_p_Items["CALLAZA_EODO"].CALLAZA_p_ValueConverted != "" && CALLAZA_p_Items["CALLAZA_EEMO"].CALLAZA_p_ValueConverted != "" && CALLAZA_p_Items["CALLAZA_ETELO"].CALLAZA_p_ValueConverted != "" && CALLAZA_p_Items["CALLAZA_EEMP"].CALLAZA_p_ValueConverted != "")
                {
                    // Dates are compared as integers of the form yearmonthday, where a later day
                    // always gives a larger number. The start must not be after the end, and the
                    // end must not be before the current date.
                    if (CALLAZA_m_ParseInt(CALLAZA_p_Items["CALLAZA_EOD"].CALLAZA_p_ValueConverted) <= CALLAZA_m_ParseInt(CALLAZA_p_Items["CALLAZA_EDO"].CALLAZA_p_ValueConverted) && CALLAZA_m_ParseInt(CALLAZA_p_Items["CALLAZA_EDO"].CALLAZA_p_ValueConverted) >= CALLAZA_m_ParseInt(CALLAZA_p_Bussiness.CALLAZA_m_GetCurrentDateForSQL(false)))
                    {
                        bool callaza_local_OwnSMTP = (bool)CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(CALLAZA_p_SboForm, "CALLAZA_HSMYN");

                        if (callaza_local_OwnSMTP)
                        {
                            callaza_local_Request = (CALLAZA_p_Items["CALLAZA_ESMHO"].CALLAZA_p_ValueConverted != "");
                        }
                        if (callaza_local_Request)
                        {
                            // The domain checkbox is read even when own SMTP is off, and when
                            // checked it requires a user and the stored password.
                            bool callaza_local_Domain = (bool)CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(CALLAZA_p_SboForm, "CALLAZA_HSMDC");
                            if (callaza_local_Domain)
                            {
                                callaza_local_Request = (CALLAZA_p_Items["CALLAZA_ESMUS"].CALLAZA_p_ValueConverted != "" && callaza_i_sPassword != "");
                            }

                            if (callaza_local_Request)
                            {
                                // Same module prompt as the CALLAZA_BOBJ press: only a count of 0
                                // asks, and only Yes continues.
                                if (CALLAZA_m_ModulCount("REQ") == 0)
                                {
                                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_SendLicenceRequest_09");
                                    callaza_local_Request = (CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 2, CALLAZA_p_Bussiness.CALLAZA_p_MessageYes, CALLAZA_p_Bussiness.CALLAZA_p_MessageNo, "") == 1);
                                }

                                if (callaza_local_Request)
                                {
                                    string callaza_local_sPath = CALLAZA_p_Items["CALLAZA_EODIR"].CALLAZA_p_ValueConverted;
                                    // Name is the add-on name, an underscore, the CALLAZA_EICO
                                    // value and ".dflr". The path comes from CALLAZA_EODIR, which
                                    // the worker thread has already ended with a backslash.
                                    string callaza_local_sFile = CALLAZA_p_AddOn.CALLAZA_p_AddOnName + "_" + CALLAZA_p_Items["CALLAZA_EICO"].CALLAZA_p_ValueConverted + ".dflr";

                                    // Nothing more happens when the file could not be written;
                                    // CALLAZA_m_CreateLR_File has already shown the error.
                                    if (CALLAZA_m_CreateLR_File(CALLAZA_p_Items["CALLAZA_EODO"].CALLAZA_p_ValueConverted, callaza_i_sStartDate, callaza_local_sPath, callaza_local_sFile))
                                    {
                                        callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_SendLicenceRequest_03");
                                        CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg + "\r\n" + callaza_local_sPath + callaza_local_sFile, 1, "", "", "");

                                        // With own SMTP, the file is sent as an attachment.
                                        // Default credentials are used exactly when the domain
                                        // checkbox is off; otherwise the user, stored password and
                                        // domain are set.
                                        if (callaza_local_OwnSMTP)
                                        {
                                            string callaza_local_sMessageSubject = "SAP-" + CALLAZA_p_AddOn.CALLAZA_p_AddOnOwner + "_Licence Request: " + CALLAZA_p_AddOn.CALLAZA_p_AddOnName;
                                            string callaza_local_sMessageBody = callaza_i_sTextOBJ;

                                            CALLAZA_EmailViaSMTP callaza_local_obj = new CALLAZA_EmailViaSMTP();
                                            callaza_local_obj.CALLAZA_p_From = CALLAZA_p_Items["CALLAZA_EEMO"].CALLAZA_p_ValueConverted;
                                            callaza_local_obj.CALLAZA_p_To = CALLAZA_p_Items["CALLAZA_EEMP"].CALLAZA_p_ValueConverted;
                                            callaza_local_obj.CALLAZA_p_Subject = callaza_local_sMessageSubject;
                                            callaza_local_obj.CALLAZA_p_Body = callaza_local_sMessageBody;
                                            callaza_local_obj.CALLAZA_p_AttachmentFile = callaza_local_sPath + callaza_local_sFile;
                                            callaza_local_obj.CALLAZA_p_Host = CALLAZA_p_Items["CALLAZA_ESMHO"].CALLAZA_p_ValueConverted;
                                            callaza_local_obj.CALLAZA_p_Port = CALLAZA_m_ParseInt(CALLAZA_p_Items["CALLAZA_ESMPO"].CALLAZA_p_ValueConverted);
                                            callaza_local_obj.CALLAZA_p_EnableSsl = (bool)CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(CALLAZA_p_SboForm, "CALLAZA_HSMSS");
                                            callaza_local_obj.CALLAZA_p_UseDefaultCredentials = !callaza_local_Domain;
                                            if (callaza_local_Domain)
                                            {
                                                callaza_local_obj.CALLAZA_p_User = CALLAZA_p_Items["CALLAZA_ESMUS"].CALLAZA_p_ValueConverted;
                                                callaza_local_obj.CALLAZA_p_Password = callaza_i_sPassword;
                                                callaza_local_obj.CALLAZA_p_Domain = CALLAZA_p_Items["CALLAZA_ESMDO"].CALLAZA_p_ValueConverted;
                                            }

                                            // The send reports through its out message; an empty
                                            // message counts as success.
                                            callaza_local_obj.CALLAZA_m_SendEmail(out callaza_i_sErrMsg);

                                            if (callaza_i_sErrMsg == "")
                                            {
                                                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_SendLicenceRequest_04");
                                                CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg + "\r\n" + CALLAZA_p_Items["CALLAZA_EEMP"].CALLAZA_p_ValueConverted, 1, "", "", "");
                                            }
                                            else
                                            {
                                                // On failure it shows the send error, then the same
                                                // _06 message as the no-SMTP branch, with the
                                                // recipient address appended.
                                                CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");

                                                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_SendLicenceRequest_06");
                                                CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg + "\r\n" + CALLAZA_p_Items["CALLAZA_EEMP"].CALLAZA_p_ValueConverted, 1, "", "", "");
                                            }
                                        }
                                        else
                                        {
                                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_SendLicenceRequest_06");
                                            CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg + "\r\n" + CALLAZA_p_Items["CALLAZA_EEMP"].CALLAZA_p_ValueConverted, 1, "", "", "");
                                        }

                                        // The form closes once the file exists, whether or not the
                                        // email went out.
                                        CALLAZA_p_SboForm.Close();
                                    }
                                }
                            }
                            else
                            {
                                // Colours only the credential labels that are empty.
                                callaza_i_alHighLight.Clear();
                                if (CALLAZA_p_Items["CALLAZA_ESMUS"].CALLAZA_p_ValueConverted == "") { callaza_i_alHighLight.Add("CALLAZA_LSMUS"); }
                                if (callaza_i_sPassword == "") { callaza_i_alHighLight.Add("CALLAZA_LSMPA"); }
                                CALLAZA_m_HighlightItems(ref callaza_i_alHighLight, "error");

                                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_SendLicenceRequest_08");
                                CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                            }
                        }
                        else
                        {
                            // Own SMTP is on but the host is empty.
                            callaza_i_alHighLight.Clear();
                            callaza_i_alHighLight.Add("CALLAZA_LSMHO");
                            CALLAZA_m_HighlightItems(ref callaza_i_alHighLight, "error");

                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_SendLicenceRequest_07");
                            CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                        }
                    }
                    else
                    {
                        // The date check failed, so both date labels are coloured.
                        callaza_i_alHighLight.Clear();
                        callaza_i_alHighLight.Add("CALLAZA_LOD");
                        callaza_i_alHighLight.Add("CALLAZA_LDO");
                        CALLAZA_m_HighlightItems(ref callaza_i_alHighLight, "error");

                        callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_SendLicenceRequest_02");
                        CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                    }
                }
                else
                {
                    // Colours the label of each of the eight required fields that is empty.
                    callaza_i_alHighLight.Clear();
                    if (CALLAZA_p_Items["CALLAZA_EOD"].CALLAZA_p_ValueConverted == "") { callaza_i_alHighLight.Add("CALLAZA_LOD"); }
                    if (CALLAZA_p_Items["CALLAZA_EDO"].CALLAZA_p_ValueConverted == "") { callaza_i_alHighLight.Add("CALLAZA_LDO"); }
                    if (CALLAZA_p_Items["CALLAZA_EPARN"].CALLAZA_p_ValueConverted == "") { callaza_i_alHighLight.Add("CALLAZA_LPARN"); }
                    if (CALLAZA_p_Items["CALLAZA_ETELF"].CALLAZA_p_ValueConverted == "") { callaza_i_alHighLight.Add("CALLAZA_LTELF"); }
                    if (CALLAZA_p_Items["CALLAZA_EODO"].CALLAZA_p_ValueConverted == "") { callaza_i_alHighLight.Add("CALLAZA_LODO"); }
                    if (CALLAZA_p_Items["CALLAZA_EEMO"].CALLAZA_p_ValueConverted == "") { callaza_i_alHighLight.Add("CALLAZA_LEMO"); }
                    if (CALLAZA_p_Items["CALLAZA_ETELO"].CALLAZA_p_ValueConverted == "") { callaza_i_alHighLight.Add("CALLAZA_LTELO"); }
                    if (CALLAZA_p_Items["CALLAZA_EEMP"].CALLAZA_p_ValueConverted == "") { callaza_i_alHighLight.Add("CALLAZA_LEMP"); }
                    CALLAZA_m_HighlightItems(ref callaza_i_alHighLight, "error");

                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_SendLicenceRequest_01");
                    CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                }
            }
            catch (Exception ex)
            {
                CALLAZA_p_SboApplication.MessageBox(ex.Message, 1, "", "", "");
            }
        }

        /// <summary>
        /// Writes the request as XML and returns true only when writing completes; any error is
        /// shown and false is returned. The data set holds a "row" table with one row of 23
        /// columns, a "modul" table with the requested modules, and, when configured and not empty,
        /// a "specificinfo" table.
        /// </summary>
        private bool CALLAZA_m_CreateLR_File(string callaza_a_sUserName, string callaza_a_sStartDate, string callaza_a_sPath, string callaza_a_sFile)
        {
            bool callaza_local_Result = false;

            try
            {
                // When written, the data set name becomes the root element and each table name
                // becomes the element name of its rows.
                DataSet callaza_local_dsDFLR = new DataSet("LicenceRequest");

                DataTable callaza_local_dtRow = new DataTable("row");
                callaza_local_dtRow.Columns.Add("FileVersion", typeof(string));
                callaza_local_dtRow.Columns.Add("File", typeof(string));
                callaza_local_dtRow.Columns.Add("Date", typeof(string));
                callaza_local_dtRow.Columns.Add("StartDate", typeof(string));
                callaza_local_dtRow.Columns.Add("AddOnOwner", typeof(string));
                callaza_local_dtRow.Columns.Add("AddOnName", typeof(string));
                callaza_local_dtRow.Columns.Add("AddOnVersion", typeof(string));
                callaza_local_dtRow.Columns.Add("LngSpec", typeof(string));
                callaza_local_dtRow.Columns.Add("ClientID", typeof(string));
                callaza_local_dtRow.Columns.Add("ClientName", typeof(string));
                callaza_local_dtRow.Columns.Add("ClientTel", typeof(string));
                callaza_local_dtRow.Columns.Add("InstNr", typeof(string));
                callaza_local_dtRow.Columns.Add("SystemNr", typeof(string));
                callaza_local_dtRow.Columns.Add("HWKey", typeof(string));
                callaza_local_dtRow.Columns.Add("DBVersion", typeof(string));
                callaza_local_dtRow.Columns.Add("PartnerN", typeof(string));
                callaza_local_dtRow.Columns.Add("SenderN", typeof(string));
                callaza_local_dtRow.Columns.Add("SenderE", typeof(string));
                callaza_local_dtRow.Columns.Add("SenderT", typeof(string));
                callaza_local_dtRow.Columns.Add("TextOBJ", typeof(string));
                callaza_local_dtRow.Columns.Add("LStart", typeof(string));
                callaza_local_dtRow.Columns.Add("LStop", typeof(string));
                callaza_local_dtRow.Columns.Add("Lic", typeof(string));
                callaza_local_dsDFLR.Tables.Add(callaza_local_dtRow);

                DataRow callaza_local_dtR = callaza_local_dtRow.NewRow();

                callaza_local_dtR["FileVersion"] = callaza_i_sDFLRVer;
                callaza_local_dtR["File"] = callaza_a_sFile;
                // Date of writing, in the same format the date check in
                // CALLAZA_m_SendLicenceRequest parses.
                callaza_local_dtR["Date"] = CALLAZA_p_Bussiness.CALLAZA_m_GetCurrentDateForSQL(false);
                callaza_local_dtR["StartDate"] = callaza_a_sStartDate;
                callaza_local_dtR["AddOnOwner"] = CALLAZA_p_AddOn.CALLAZA_p_AddOnOwner;
                callaza_local_dtR["AddOnName"] = CALLAZA_p_AddOn.CALLAZA_p_AddOnName;
                callaza_local_dtR["AddOnVersion"] = CALLAZA_p_AddOn.CALLAZA_p_AddOnVersion;
                callaza_local_dtR["LngSpec"] = CALLAZA_p_AddOn.CALLAZA_p_LngSpecCL;
                callaza_local_dtR["ClientID"] = CALLAZA_p_Items["CALLAZA_EICO"].CALLAZA_p_ValueConverted;
                callaza_local_dtR["ClientName"] = CALLAZA_p_Items["CALLAZA_EICON"].CALLAZA_p_ValueConverted;
                callaza_local_dtR["ClientTel"] = CALLAZA_p_Items["CALLAZA_ETELF"].CALLAZA_p_ValueConverted;
                callaza_local_dtR["InstNr"] = CALLAZA_p_AddOn.CALLAZA_p_SBOInstallationNumber;
                callaza_local_dtR["SystemNr"] = CALLAZA_p_AddOn.CALLAZA_p_SBOSystemNumber;
                callaza_local_dtR["HWKey"] = CALLAZA_p_AddOn.CALLAZA_p_SBOHardwareKeyNumber;
                callaza_local_dtR["DBVersion"] = CALLAZA_p_AddOn.CALLAZA_p_SboCompany.Version.ToString();
                callaza_local_dtR["PartnerN"] = CALLAZA_p_Items["CALLAZA_EPARN"].CALLAZA_p_ValueConverted;
                // Sender name comes from the argument; the caller passes the CALLAZA_EODO value.
                callaza_local_dtR["SenderN"] = callaza_a_sUserName;
                callaza_local_dtR["SenderE"] = CALLAZA_p_Items["CALLAZA_EEMO"].CALLAZA_p_ValueConverted;
                callaza_local_dtR["SenderT"] = CALLAZA_p_Items["CALLAZA_ETELO"].CALLAZA_p_ValueConverted;
                callaza_local_dtR["TextOBJ"] = callaza_i_sTextOBJ;
                callaza_local_dtR["LStart"] = CALLAZA_p_Items["CALLAZA_EOD"].CALLAZA_p_ValueConverted;
                callaza_local_dtR["LStop"] = CALLAZA_p_Items["CALLAZA_EDO"].CALLAZA_p_ValueConverted;
                // "Y" when CALLAZA_m_EnableOBJ found a licence count of 0, otherwise "N".
                callaza_local_dtR["Lic"] = ((bool)callaza_i_htParams["Licencia"] ? "Y" : "N");
                callaza_local_dtRow.Rows.Add(callaza_local_dtR);

                DataTable callaza_local_dtModul = new DataTable("modul");
                callaza_local_dtModul.Columns.Add("code", typeof(string));
                callaza_local_dtModul.Columns.Add("subcode", typeof(string));
                callaza_local_dtModul.Columns.Add("free", typeof(string));
                callaza_local_dsDFLR.Tables.Add(callaza_local_dtModul);

                DataRow callaza_local_dtM;

                // Only module rows with CALLAZA_REQ='Y' are copied, with their code, subcode and
                // free flag. With no requested rows, the modul table stays empty.
                if (callaza_i_dtModuls.Rows.Count > 0)
                {
                    DataRow[] callaza_local_drRequest = callaza_i_dtModuls.Select("CALLAZA_REQ='Y'");
                    if (callaza_local_drRequest.Length > 0)
                    {
                        foreach (DataRow callaza_local_dr in callaza_local_drRequest)
                        {
                            callaza_local_dtM = callaza_local_dtModul.NewRow();

                            callaza_local_dtM["code"] = callaza_local_dr["CALLAZA_CODE"];
                            callaza_local_dtM["subcode"] = callaza_local_dr["CALLAZA_SCODE"];
                            callaza_local_dtM["free"] = callaza_local_dr["CALLAZA_FREE"];

                            callaza_local_dtModul.Rows.Add(callaza_local_dtM);
                        }
                    }
                }

                // The query result is renamed so its rows are written under the element name
                // specificinfo; a result with no rows is left out.
                if (callaza_i_sSelectSpecificInfo != "")
                {
                    DataTable callaza_local_dtSpecificInfo = CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(callaza_i_sSelectSpecificInfo);
                    if (callaza_local_dtSpecificInfo.Rows.Count > 0)
                    {
                        callaza_local_dtSpecificInfo.TableName = "specificinfo";
                        callaza_local_dsDFLR.Tables.Add(callaza_local_dtSpecificInfo);
                    }
                }

                // Indented UTF-8 output.
                XmlWriterSettings callaza_local_Settings = new XmlWriterSettings();
                callaza_local_Settings.Indent = true;
                callaza_local_Settings.Encoding = Encoding.UTF8;

                using (XmlWriter callaza_local_DFLR = XmlWriter.Create(callaza_a_sPath + callaza_a_sFile, callaza_local_Settings))
                {
                    callaza_local_dsDFLR.WriteXml(callaza_local_DFLR);
                }
                callaza_local_Result = true;
            }
            catch (Exception ex)
            {
                CALLAZA_p_SboApplication.MessageBox(ex.Message, 1, "", "", "");
            }

            return callaza_local_Result;
        }

        /// <summary>
        /// Passes the key, its modifiers, the field and the stored password to the business layer,
        /// which updates the password by reference. The result is kept in the field that SMTP uses.
        /// </summary>
        private void CALLAZA_m_CitajHeslo(ItemEvent pVal)
        {
            string callaza_local_Pass = callaza_i_sPassword;

            CALLAZA_p_Bussiness.CALLAZA_m_CitajHeslo(pVal.CharPressed, pVal.Modifiers, CALLAZA_p_Items[pVal.ItemUID], ref callaza_local_Pass);

            callaza_i_sPassword = callaza_local_Pass;
        }

        /// <summary>
        /// The button that shows the PDF is enabled only when the language-specific PDF exists in
        /// the templates folder.
        /// </summary>
        private bool CALLAZA_m_EnableLP()
        {
            bool callaza_local_LP = false;

            string callaza_local_sFileLP = CALLAZA_p_AddOn.CALLAZA_p_TemplatesDirectoryPath + callaza_i_sFileLP;
            callaza_local_LP = File.Exists(callaza_local_sFileLP);

            return callaza_local_LP;
        }

        /// <summary>
        /// True when the template exists and the parameter query and count parse succeed. It
        /// replaces the SGCODE and NAS placeholders, reads StartDate and LicCnt from the first row,
        /// and stores the file path and licence flag. With no rows the count stays "0", so Licencia
        /// becomes true; a count of "3" gives false. A non-numeric count throws and returns false,
        /// and File and Licencia are then not set.
        /// </summary>
        private bool CALLAZA_m_EnableOBJ()
        {
            bool callaza_local_OBJ = false;

            string callaza_local_sFileOBJ = CALLAZA_p_AddOn.CALLAZA_p_TemplatesDirectoryPath + callaza_i_sFileOBJ;
            if (File.Exists(callaza_local_sFileOBJ))
            {
                callaza_local_OBJ = true;

                try
                {
                    bool callaza_local_bLic = false;
                    string callaza_local_sLicCnt = "0";

                    string callaza_local_sSqlText = callaza_i_sSelectParam.Replace("callaza_parameter(SGCODE)", CALLAZA_p_AddOn.CALLAZA_p_AddOnCode);
                    callaza_local_sSqlText = callaza_local_sSqlText.Replace("callaza_parameter(NAS)", CALLAZA_p_AddOn.CALLAZA_p_TableNAS);

                    DataTable callaza_local_dtResult = CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(callaza_local_sSqlText);
                    if (callaza_local_dtResult.Rows.Count > 0)
                    {
                        callaza_i_sStartDate = callaza_local_dtResult.Rows[0]["StartDate"].ToString();

                        callaza_local_sLicCnt = callaza_local_dtResult.Rows[0]["LicCnt"].ToString();
                    }

                    callaza_local_bLic = (int.Parse(callaza_local_sLicCnt) == 0);

                    callaza_i_htParams["File"] = callaza_local_sFileOBJ;
                    callaza_i_htParams["Licencia"] = callaza_local_bLic;
                }
                catch
                {
                    callaza_local_OBJ = false;
                }
            }

            return callaza_local_OBJ;
        }

        /// <summary>
        /// Does nothing when the file is missing. The path is quoted so that a path with spaces
        /// reaches the reader as a single argument. A start failure is shown in a message box.
        /// </summary>
        private void CALLAZA_m_ShowPDF(string callaza_a_sFilePath)
        {
            if (File.Exists(callaza_a_sFilePath))
            {
                try
                {
                    Process.Start("AcroRd32.exe", "\"" + callaza_a_sFilePath + "\"");
                }
                catch (Exception ex)
                {
                    CALLAZA_p_SboApplication.MessageBox(ex.Message, 1, "", "", "");
                }
            }
        }

        /// <summary>
        /// Sets the background colour of each listed item; the list itself is not changed. "normal"
        /// and "error" pick the two colours; any other mode leaves -9, so nothing is recoloured. An
        /// empty list returns at once.
        /// </summary>
        private void CALLAZA_m_HighlightItems(ref ArrayList callaza_a_alItems, string callaza_a_sMode)
        {
            if (callaza_a_alItems.Count > 0)
            {
                int callaza_local_Color = -9;
                switch (callaza_a_sMode)
                {
                    case "normal":
                        callaza_local_Color = -1;
                        break;
                    case "error":
                        callaza_local_Color = 8421631;
                        break;
                }
                if (callaza_local_Color > -9)
                {
                    foreach (string callaza_local_sItem in callaza_a_alItems)
                    {
                        CALLAZA_p_Items[callaza_local_sItem].CALLAZA_p_SboItem.BackColor = callaza_local_Color;
                    }
                }
            }
        }

        /// <summary>
        /// Runs the folder pick and the request on a new thread set to a single-threaded apartment,
        /// which the folder dialog it may open requires.
        /// </summary>
        private void CALLAZA_m_SetFolder()
        {
            try
            {
                // Nove vlakno
                Thread callaza_local_Thread = new Thread(CALLAZA_m_ThreadSetFolder);
                callaza_local_Thread.SetApartmentState(ApartmentState.STA);
                callaza_local_Thread.Start();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Worker thread body. It sets the thread flag, uses the directory already in CALLAZA_EODIR
        /// or asks for one starting at the desktop, and ends the path with a backslash. It then
        /// stores the path, switches the form to update mode and sends the request. A cancelled
        /// dialog gives an empty path, and nothing is sent. The finally block always clears the
        /// flag.
        /// </summary>
        private void CALLAZA_m_ThreadSetFolder()
        {
            // VLAKNO
            try
            {
                callaza_i_bThread = true;

                // This lookup also passes the add-on code, unlike the two-argument lookups
                // elsewhere; the message becomes the dialog text.
                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_ThreadSetFolder_01");
                string callaza_local_sDir = CALLAZA_p_Items["CALLAZA_EODIR"].CALLAZA_p_ValueConverted;
                if (callaza_local_sDir == "")
                {
                    callaza_local_sDir = CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_m_FolderBrowserDialog(Environment.SpecialFolder.Desktop, callaza_i_sErrMsg);
                }
                if (callaza_local_sDir != "")
                {
                    if (!callaza_local_sDir.EndsWith("\\"))
                        callaza_local_sDir += "\\";
                    CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(CALLAZA_p_SboForm, "CALLAZA_EODIR", callaza_local_sDir);

                    CALLAZA_m_ModeUpdate();

                    CALLAZA_m_SendLicenceRequest(CALLAZA_p_SboForm);
                }
            }
            catch (Exception ex)
            {
                CALLAZA_p_SboApplication.MessageBox(ex.Message, 1, "", "", "");
            }
            finally
            {
                callaza_i_bThread = false;
            }
        }

        /// <summary>
        /// Counts module rows for a mode. It returns -1 when the add-on has no modules or the mode
        /// is neither "REQ" nor "REQ_NOT_FREE", and 0 when the module table has no rows. Example:
        /// with three rows, two having CALLAZA_REQ 'Y' and one of those having CALLAZA_FREE 'N',
        /// "REQ" gives 2 and "REQ_NOT_FREE" gives 1.
        /// </summary>
        public int CALLAZA_m_ModulCount(string callaza_a_sMode)
        {
            int callaza_local_Cnt = -1;

            try
            {
                if (CALLAZA_p_AddOn.CALLAZA_p_Moduls.Count > 0)
                {
                    if (callaza_i_dtModuls.Rows.Count > 0)
                    {
                        switch (callaza_a_sMode)
                        {
                            case "REQ":
                                callaza_local_Cnt = callaza_i_dtModuls.Select("CALLAZA_REQ='Y'").Length;
                                break;
                            case "REQ_NOT_FREE":
                                callaza_local_Cnt = callaza_i_dtModuls.Select("CALLAZA_REQ='Y' AND CALLAZA_FREE='N'").Length;
                                break;
                        }
                    }
                    else
                    {
                        callaza_local_Cnt = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return callaza_local_Cnt;
        }

        #endregion

        #region "Events"

        #endregion

        #region "Interface members"

        #endregion
    }
}
