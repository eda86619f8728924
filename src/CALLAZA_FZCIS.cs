/*
 * Shows the records of one user code list in a matrix on an SAP Business One form, and from there
 * opens the form CALLAZA_FDCIS to create or modify a record, or deletes one. The constructor reads
 * the list code from a parent CALLAZA_SAPMENU object and loads two SQL selects from the XML
 * source: one fills the matrix, and the other is run before a delete to choose the confirmation
 * text. On load the code picks the pane, the caption, the user table name and the matrix UID, then
 * refreshes the matrix. A row click stores the row's ID, code and flag in fields that the modify
 * and delete steps read. A delete attempt clears those fields again, so each delete needs a fresh
 * click on a row.
 */
using System;
using SAPbobsCOM;
using SAPbouiCOM;
using CALLAZA.Base;
using CALLAZA.Base.DataSupply;
using CALLAZA.Base.Form;

namespace CALLAZA.AUTOMOBILY
{
    /// <summary>
    /// Nine list codes are handled. Each code maps to a user table "CALLAZA_A" + code, a matrix
    /// "CALLAZA_M" + code and one pane level, so this one form serves all nine lists.
    /// </summary>
    public class CALLAZA_FZCIS : CALLAZA_Form
    {
        /// <summary>
        /// Typed reference to the add-on passed to the constructor; the base class receives the
        /// same object cast to the base add-on type.
        /// </summary>
        private CALLAZA_AddOn callaza_i_clsAddOn;

        /// <summary>
        /// Form name used as the key for every language text that this class looks up through
        /// CALLAZA_Lang.
        /// </summary>
        private string callaza_i_sFormName = "CALLAZA_FZCIS";
        /// <summary>
        /// Holds the last looked-up message text; the delete step cuts button labels off its end in
        /// place.
        /// </summary>
        private string callaza_i_sErrMsg = string.Empty;
        private string callaza_i_sAno = string.Empty;
        private string callaza_i_sNie = string.Empty;

        /// <summary>
        /// Flag read from column Col4 of the clicked row. It stays null until a row is clicked and
        /// is set back to null after each delete attempt; the delete step treats null as "no row
        /// chosen". The value "" means a row was clicked in a list whose flag is not read.
        /// </summary>
        private string callaza_i_sPriznakCALLAZA;

        /// <summary>
        /// Built in the load step as "CALLAZA_A" + list code, for example "CALLAZA_AXPAL" for code
        /// XPAL; the delete and update calls target this table.
        /// </summary>
        private string callaza_i_sUserTableName = "";
        /// <summary>
        /// List code copied from the parent menu object in the constructor. It stays "" when the
        /// parent is not a CALLAZA_SAPMENU, and then no select, pane or matrix is set up.
        /// </summary>
        private string callaza_i_sKodCiselnika = "";
        /// <summary>
        /// Built as "CALLAZA_M" + list code, matching the matrix item UIDs handled in the click
        /// events; it stays "" until the form loads.
        /// </summary>
        private string callaza_i_sMtxUID = "";
        /// <summary>
        /// Value of Col1 of the chosen row; it becomes the primary key value used by the modify and
        /// delete steps.
        /// </summary>
        private string callaza_i_sIDCiselnik = "";
        /// <summary>
        /// Value of Col2 of the chosen row; the delete step puts it into the usage select.
        /// </summary>
        private string callaza_i_sKODCiselnik = "";

        /// <summary>
        /// Select that the refresh step uses to fill the matrix.
        /// </summary>
        private string callaza_i_sSelectMatrix = "";
        /// <summary>
        /// Select run before a delete. It must contain the text callaza_parameter, which the delete
        /// step replaces with the quoted code.
        /// </summary>
        private string callaza_i_sSelectExistUdaje = "";

        //Oprava: Zruseni tlacitek Add a Modify u polozek Ciselniku za strely v lista Ciselniky
        private bool callaza_i_bPressed_ADD;
        /// <summary>
        /// These two flags record which action opened CALLAZA_FDCIS: the Create button sets ADD and
        /// clears MODIFY, and the modify step does the reverse. They are public through properties,
        /// so other objects can read or reset them.
        /// </summary>
        private bool callaza_i_bPressed_MODIFY;
        private CALLAZA_SAPMENU callaza_i_clsSAPMENU;
        //Oprava: Zruseni tlacitek Add a Modify u polozek Ciselniku za strely v lista Ciselniky ukonceno

        public CALLAZA_FZCIS(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName
            , object callaza_a_ParentObject)
            : base((CALLAZA.Base.AddOn.CALLAZA_AddOn)callaza_a_clsAddOn
                , callaza_a_sFormName, callaza_a_ParentObject)
        {
            // Set before the two setup calls, because the selects are read through the business
            // layer, which is reached through this field.
            callaza_i_clsAddOn = callaza_a_clsAddOn;

            // Must run before the selects are set, because that step reads the list code from the
            // parent menu found here.
            CALLAZA_m_SettingParentObjects();
            CALLAZA_m_SettingFormSelects();
        }

        #region CALLAZA_Base_VLASTNOSTI

        /// <summary>
        /// Vlastnost pro pristup k AddOnu
        /// </summary>
        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get { return callaza_i_clsAddOn; }
        }

        /// <summary>
        /// Vlastnost pro pristup k Bussiness vrstve
        /// </summary>
        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            // Goes through the add-on, so it works only after the constructor has stored it.
            get { return this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness; }
        }
        #endregion

        //Oprava: Zruseni tlacitek Add a Modify u polozek Ciselniku za strely v lista Ciselniky

        //Prenos udaju o Ciselniku z daneho programu na formular
        #region CALLAZA_FZCIS_VLASTNOSTI
        /// <summary>
        /// Vlastnost pro odchyceni parenta SAPMENU
        /// </summary>
        public CALLAZA_SAPMENU CALLAZA_p_ParentObjectSAPMENU
        {
            // Null when the form was opened by any other parent; the setup and load steps then do
            // nothing.
            get { return callaza_i_clsSAPMENU; }
        }

        /// <summary>
        /// Vlastnost redukce volani "new CALLAZA_F_...." - setting kodCiselnika
        /// </summary>
        public string CALLAZA_p_KodCiselnika
        {
            get { return callaza_i_sKodCiselnika; }
        }

        /// <summary>
        /// Vlastnost pro ID Ciselniku
        /// </summary>
        public string CALLAZA_p_IDCiselnik
        {
            get { return callaza_i_sIDCiselnik; }
            set { callaza_i_sIDCiselnik = value; }
        }

        /// <summary>
        /// Vlasnost pro osetreni stisku tlacitka ADD, ktere se stalo aktivni pri volani
        /// z UDCIS (ParentObject CALLAZA_SAPMENU)
        /// </summary>
        public bool CALLAZA_p_PressedADD
        {
            get { return callaza_i_bPressed_ADD; }
            set { callaza_i_bPressed_ADD = value; }
        }

        /// <summary>
        /// Vlasnost pro osetreni stisku tlacitka MODIFY, ktere se stalo aktivni pri volani
        /// z UDCIS (ParentObject CALLAZA_SAPMENU)
        /// </summary>
        public bool CALLAZA_p_PressedMODIFY
        {
            get { return callaza_i_bPressed_MODIFY; }
            set { callaza_i_bPressed_MODIFY = value; }
        }
        #endregion

        #region CALLAZA_FZCIS_METODY
        /// <summary>
        /// Metoda nastavujici nutná klíčová pole ParentFormu
        /// </summary>
        private void CALLAZA_m_SettingParentObjects()
        {
            // The parent is matched by its full type name rather than by a type test, so a
            // subclass of CALLAZA_SAPMENU would not match and the menu reference would stay null.
            if (this.CALLAZA_p_ParentObject != null
                && this.CALLAZA_p_ParentObject.GetType().FullName
                == "CALLAZA.AUTOMOBILY.CALLAZA_SAPMENU")
            {
                callaza_i_clsSAPMENU = (CALLAZA_SAPMENU)this.CALLAZA_p_ParentObject;
            }
        }

        /// <summary>
        /// Metoda nastavujici SQL selecty pro zobrazeni Ciselniku (list) podle vybrane
        /// Ciselnikove tabulky udaju a pro kontrolu validity pro vymaz Ciselniku,
        /// pokud je data v Ciselniku pouzivana ve formulářich
        /// </summary>
        private void CALLAZA_m_SettingFormSelects()
        {
            if (this.CALLAZA_p_ParentObjectSAPMENU != null)
            {
                // The code is copied once here; a later change to the menu's code does not change
                // this form.
                callaza_i_sKodCiselnika = this.CALLAZA_p_ParentObjectSAPMENU.CALLAZA_p_KodCiselnika;

                // Each list has a pair of select IDs in the SQL source file. The matrix select
                // ends in 1 and the usage select in 2: XDV uses 1 and 2, XPAL uses 11 and 12, and
                // XNA uses 81 and 82. An unknown code matches no case, and both selects stay "".
                switch (callaza_i_sKodCiselnika)
                {
                    case "XDV": //CALLAZA_A_XDV - Ciselnik DRUH VOZU
                        callaza_i_sSelectMatrix =
                            this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName
                                                                        , 1);
                        callaza_i_sSelectExistUdaje =
                            this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName
                                                                        , 2);
                        break;

                    case "XPAL": //CALLAZA_A_XPAL - Ciselnik PALIVA
                        callaza_i_sSelectMatrix =
                            this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName
                                                                        , 11);
                        callaza_i_sSelectExistUdaje =
                            this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName
                                                                        , 12);
                        break;

                    case "XUO": //CALLAZA_A_XUO - Ciselnik UCEL ODPISOVANI
                        callaza_i_sSelectMatrix =
                            this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName
                                                                        , 21);
                        callaza_i_sSelectExistUdaje =
                            this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName
                                                                        , 22);
                        break;

                    case "XVOD": //CALLAZA_A_XVOD - Ciselnik VELKOST OBJEMU DVOUKOLEK
                        callaza_i_sSelectMatrix =
                            this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName
                                                                        , 31);
                        callaza_i_sSelectExistUdaje =
                            this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName
                                                                        , 32);
                        break;

                    case "XM": //CALLAZA_A_XM - Ciselnik MISTA
                        callaza_i_sSelectMatrix =
                           this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName
                                                                       , 41);
                        callaza_i_sSelectExistUdaje =
                            this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName
                                                                        , 42);
                        break;

                    case "XUJ": //CALLAZA_A_XUJ - Ciselnik UCEL JIZDY
                        callaza_i_sSelectMatrix =
                            this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName
                                                                        , 51);
                        callaza_i_sSelectExistUdaje =
                            this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName
                                                                        , 52);
                        break;

                    case "XKM": //CALLAZA_A_XKM - Ciselnik KONTROLNI MIRA
                        callaza_i_sSelectMatrix =
                            this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName
                                                                        , 61);
                        callaza_i_sSelectExistUdaje =
                            this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName
                                                                        , 62);
                        break;

                    case "XOD": //CALLAZA_A_XOD - Ciselnik ODJEZD
                        callaza_i_sSelectMatrix =
                            this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName
                                                                        , 71);
                        callaza_i_sSelectExistUdaje =
                            this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName
                                                                        , 72);
                        break;

                    case "XNA": //CALLAZA_A_XNA - Ciselnik NAVAZ NA DOPRAVU
                        callaza_i_sSelectMatrix =
                            this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName
                                                                        , 81);
                        callaza_i_sSelectExistUdaje =
                            this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName
                                                                        , 82);
                        break;
                }
            }
        }
        #endregion

        #region CALLAZA_Base_UDALOSTI

        /// <summary>
        /// The form is set up before the base handler runs, so the base sees the pane, matrix and
        /// data already in place.
        /// </summary>
        protected override void CALLAZA_m_FormLoadEvent()
        {
            //Vlastni obsloha udalosti pri aktivaci formulare
            this.CALLAZA_m_LoadForm();

            //Vyvolani metody nadtridy
            base.CALLAZA_m_FormLoadEvent();
        }

        /// <summary>
        /// Runs after the resize has taken effect, so the matrix columns are fitted to the new
        /// size.
        /// </summary>
        protected override void CALLAZA_m_FORM_RESIZE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            // Any exception from the matrix lookup or the resize is ignored, and the base handler
            // still runs.
            try
            {
                this.CALLAZA_p_Matrixes[this.callaza_i_sMtxUID].CALLAZA_p_SboMatrix.AutoResizeColumns();
            }
            catch
            { }

            //Vyvolani metody nadtridy
            base.CALLAZA_m_FORM_RESIZE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Stores the clicked row's values so that a later Delete button press knows which record
        /// to act on.
        /// </summary>
        protected override void CALLAZA_m_CLICK_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            //Vlastni obsloha udalosti stisku v ramci formulare pro kontrolu
            //validity Ciselniku pokud je smazan - priznakCALLAZA
            switch (pVal.ItemUID)
            {
                case "CALLAZA_MXDV":	//CALLAZA_A_XDV - Ciselnik DRUH VOZU
                case "CALLAZA_MXPAL":	//CALLAZA_A_XPAL - Ciselnik PALIVA
                case "CALLAZA_MXUO":	//CALLAZA_A_XUO - Ciselnik UCEL ODPISOVANI
                case "CALLAZA_MXVOD":	//CALLAZA_A_XVOD - Ciselnik VELKOST OBJEMU DVOUKOLEK
                case "CALLAZA_MXM":		//CALLAZA_A_XM - Ciselnik MISTA
                case "CALLAZA_MXUJ":	//CALLAZA_A_XUJ - Ciselnik UCEL JIZDY
                case "CALLAZA_MXKM":	//CALLAZA_A_XKM - Ciselnik KONTROLNI MIRA
                case "CALLAZA_MXOD":	//CALLAZA_A_XOD - Ciselnik ODJEZD
                case "CALLAZA_MXNA":	//CALLAZA_A_XNA - Ciselnik NAVAZ NA DOPRAVY
                    // Only rows above 0 are read, so a click with Row 0 or below changes nothing.
                    if (pVal.Row > 0)
                    {
                        // The ID and code are taken only when column Col0 is clicked. Clicks on
                        // other columns of a row keep the previously stored ID and code, but they
                        // still set the flag below.
                        if (pVal.ColUID == "Col0")
                        {
                            callaza_i_sIDCiselnik =
                                this.CALLAZA_p_Matrixes[pVal.ItemUID].CALLAZA_m_GetCellValue("Col1", pVal.Row);

                            callaza_i_sKODCiselnik =
                                this.CALLAZA_p_Matrixes[pVal.ItemUID].CALLAZA_m_GetCellValue("Col2", pVal.Row);
                        }

                        // For these six lists the flag is set to "". That value is non-null, which
                        // passes the delete check, and it never equals "CALLAZA", so their records
                        // are always removed rather than updated.
                        if (pVal.ItemUID == "CALLAZA_MXVOD" || pVal.ItemUID == "CALLAZA_MXM" || pVal.ItemUID == "CALLAZA_MXUJ"
                            || pVal.ItemUID == "CALLAZA_MXKM" || pVal.ItemUID == "CALLAZA_MXOD" || pVal.ItemUID == "CALLAZA_MXNA")
                        {
                            callaza_i_sPriznakCALLAZA = "";
                        }
                        else
                        {
                            // For XDV, XPAL and XUO the flag comes from Col4; the value "CALLAZA"
                            // makes the delete step update the record instead of removing it.
                            callaza_i_sPriznakCALLAZA =
                                this.CALLAZA_p_Matrixes[pVal.ItemUID].CALLAZA_m_GetCellValue("Col4", pVal.Row);
                        }
                    }
                    break;

                default:
                    break;
            }

            //Vyvolani metody nadtridy
            base.CALLAZA_m_CLICK_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Runs after the double click has been handled, and opens CALLAZA_FDCIS for the clicked
        /// row.
        /// </summary>
        protected override void CALLAZA_m_DOUBLE_CLICK_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            //Vlastni obsloha udalosti dvojiteho kliknuti v ramci formulare pro spusteni
            //okna modifikace daneho Ciselniku z listu
            switch (pVal.ItemUID)
            {
                case "CALLAZA_MXDV":	//CALLAZA_A_XDV - Ciselnik DRUH VOZU
                case "CALLAZA_MXPAL":	//CALLAZA_A_XPAL - Ciselnik PALIVA
                case "CALLAZA_MXUO":	//CALLAZA_A_XUO - Ciselnik UCEL ODPISOVANI
                case "CALLAZA_MXVOD":	//CALLAZA_A_XVOD - Ciselnik VELKOST OBJEMU DVOUKOLEK
                case "CALLAZA_MXM":		//CALLAZA_A_XM - Ciselnik MISTA
                case "CALLAZA_MXUJ":	//CALLAZA_A_XUJ - Ciselnik UCEL JIZDY
                case "CALLAZA_MXKM":	//CALLAZA_A_XKM - Ciselnik KONTROLNI MIRA
                case "CALLAZA_MXOD":	//CALLAZA_A_XOD - Ciselnik ODJEZD
                case "CALLAZA_MXNA":	//CALLAZA_A_XNA - Ciselnik NAVAZ NA DOPRAVY
                    if (pVal.Row > 0)
                    {
                        if (pVal.ColUID == "Col0")
                        {
                            var callaza_f_Mtx = this.CALLAZA_p_Matrixes[pVal.ItemUID];
                            callaza_f_Mtx.CALLAZA_p_SboMatrix.ClearSelections();

                            // Only the ID is read here; the code and flag used by the delete step
                            // come from the single-click handler.
                            callaza_i_sIDCiselnik = callaza_f_Mtx
                                    .CALLAZA_m_GetCellValue("Col1", pVal.Row);

                            // If Col1 is empty, the modify step shows a message instead of opening
                            // a form.
                            this.CALLAZA_m_MODIFYCiselnik();
                        }
                    }
                    break;

                default:
                    break;
            }

            //Vyvolani metody nadtridy
            base.CALLAZA_m_DOUBLE_CLICK_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Item "6" opens CALLAZA_FDCIS for a new record and item "5" runs the delete step; both
        /// run before the base handler sees the press.
        /// </summary>
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            //Vlastni obsloha udalosti stisku v ramci formulare
            switch (pVal.ItemUID)
            {
                case "6": //Create
                    callaza_i_bPressed_ADD = true;
                    callaza_i_bPressed_MODIFY = false;
                    // The ADD flag is set before the form is created, and this form is passed as
                    // the parent object, as in the modify step.
                    this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDCIS", this);
                    break;

                case "5": //Delete test
                    this.CALLAZA_m_DELETECiselnik();
                    break;

                default:
                    break;
            }

            //Vyvolani metody nadtridy
            base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }
        #endregion

        /// <summary>
        /// Metoda načítající vstupní data Formu
        /// </summary>
        private void CALLAZA_m_LoadForm()
        {
            this.CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false); //jen nacteni

            // Nothing is set up when the form was not opened from a CALLAZA_SAPMENU, so the matrix
            // UID stays "".
            if (this.CALLAZA_p_ParentObjectSAPMENU != null)
            {
                switch (callaza_i_sKodCiselnika)
                {
                    case "XDV": //CALLAZA_A_XDV - Ciselnik DRUH VOZU
                        this.CALLAZA_p_Items["CALLAZA_ECIS"].CALLAZA_p_Value =
                                                          CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName,
                                                                                       "CALLAZA_m_LoadForm_01");
                        // Each code shows its own pane: XDV is pane 1 and XNA is pane 9, in the
                        // same order as the text keys CALLAZA_m_LoadForm_01 to _09.
                        this.CALLAZA_p_SboForm.PaneLevel = 1;
                        break;

                    case "XPAL": //CALLAZA_A_XPAL - Ciselnik PALIVA
                        this.CALLAZA_p_Items["CALLAZA_ECIS"].CALLAZA_p_Value =
                                                          CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName,
                                                                                       "CALLAZA_m_LoadForm_02");
                        this.CALLAZA_p_SboForm.PaneLevel = 2;
                        break;

                    case "XUO": //CALLAZA_A_XUO - Ciselnik UCEL ODPISOVANI
                        this.CALLAZA_p_Items["CALLAZA_ECIS"].CALLAZA_p_Value =
                                                          CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName,
                                                                                       "CALLAZA_m_LoadForm_03");
                        this.CALLAZA_p_SboForm.PaneLevel = 3;
                        break;

                    case "XVOD": //CALLAZA_A_XVOD - Ciselnik VELKOST OBJEMU DVOUKOLEK
                        this.CALLAZA_p_Items["CALLAZA_ECIS"].CALLAZA_p_Value =
                                                          CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName,
                                                                                       "CALLAZA_m_LoadForm_04");
                        this.CALLAZA_p_SboForm.PaneLevel = 4;
                        break;

                    case "XM": //CALLAZA_A_XM - Ciselnik MISTA
                        this.CALLAZA_p_Items["CALLAZA_ECIS"].CALLAZA_p_Value =
                                                          CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName,
                                                                                       "CALLAZA_m_LoadForm_05");
                        this.CALLAZA_p_SboForm.PaneLevel = 5;
                        break;

                    case "XUJ": //CALLAZA_A_XUJ - Ciselnik UCEL JIZDY
                        this.CALLAZA_p_Items["CALLAZA_ECIS"].CALLAZA_p_Value =
                                                          CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName,
                                                                                       "CALLAZA_m_LoadForm_06");
                        this.CALLAZA_p_SboForm.PaneLevel = 6;
                        break;

                    case "XKM": //CALLAZA_A_XKM - Ciselnik KONTROLNI MIRA
                        this.CALLAZA_p_Items["CALLAZA_ECIS"].CALLAZA_p_Value =
                                                          CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName,
                                                                                       "CALLAZA_m_LoadForm_07");
                        this.CALLAZA_p_SboForm.PaneLevel = 7;
                        break;

                    case "XOD": //CALLAZA_A_XOD - Ciselnik ODJEZD
                        this.CALLAZA_p_Items["CALLAZA_ECIS"].CALLAZA_p_Value =
                                                          CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName,
                                                                                       "CALLAZA_m_LoadForm_08");
                        this.CALLAZA_p_SboForm.PaneLevel = 8;
                        break;

                    case "XNA": //CALLAZA_A_XNA - Ciselnik NAVAZ NA DOPRAVU
                        this.CALLAZA_p_Items["CALLAZA_ECIS"].CALLAZA_p_Value =
                                                          CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName,
                                                                                       "CALLAZA_m_LoadForm_09");
                        this.CALLAZA_p_SboForm.PaneLevel = 9;
                        break;
                }

                // For code XKM this gives the table "CALLAZA_AXKM" and the matrix "CALLAZA_MXKM",
                // which is one of the matrix UIDs the click handlers check.
                callaza_i_sUserTableName = "CALLAZA_A" + callaza_i_sKodCiselnika;
                callaza_i_sMtxUID = "CALLAZA_M" + callaza_i_sKodCiselnika;

                // The form settings are pointed at the matrix only when settings are enabled for
                // this form.
                if (this.CALLAZA_p_SboForm.Settings.Enabled)
                {
                    this.CALLAZA_p_SboForm.Settings.MatrixUID = callaza_i_sMtxUID;
                }

                var callaza_f_Mtx = this.CALLAZA_p_Matrixes[callaza_i_sMtxUID];
                // Single selection mode is set here; the refresh below then sets auto selection
                // mode after filling the matrix.
                callaza_f_Mtx.CALLAZA_m_SelectionModeSingle();

                this.CALLAZA_m_Refresh();
            }
        }

        /// <summary>
        /// Metoda pro modifikaci pozadovaneho Ciselniku (formular)
        /// </summary>
        private void CALLAZA_m_MODIFYCiselnik()
        {
            // Marks the coming CALLAZA_FDCIS form as a modify, the reverse of what the Create
            // button sets.
            callaza_i_bPressed_MODIFY = true;
            callaza_i_bPressed_ADD = false;

            //ASSIGN TO PK_FORM 
            //Probehne klonovani a ulozeni reference Formu do ParentObject (CALLAZA_SAPMENU)
            this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value = "";

            // The primary key item was cleared just above, so with an empty ID it stays "" and
            // only a message is shown.
            if (callaza_i_sIDCiselnik != "")
            {
                this.CALLAZA_p_PrimaryKeyItem
                    .CALLAZA_p_Value = callaza_i_sIDCiselnik;

                // The primary key item carries the ID while CALLAZA_FDCIS is created with this
                // form as its parent.
                this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDCIS", this);
            }
            else
            {
                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_MODIFYCiselnik_01");
                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
            }
        }

        /// <summary>
        /// Metoda pro vymazani pozadovaneho Ciselniku (UDT)
        /// </summary>
        private void CALLAZA_m_DELETECiselnik()
        {
            // Cleared first, so a failed check leaves no old key in the primary key item.
            this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value = "";

            // The delete goes ahead only after a row click has stored a non-empty ID, a non-empty
            // code and a non-null flag; otherwise message _03 is shown.
            if (callaza_i_sIDCiselnik != "" && callaza_i_sKODCiselnik != ""
                && callaza_i_sPriznakCALLAZA != null)
            {
                try
                {
                    this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value = callaza_i_sIDCiselnik;

                    string callaza_f_sBtn1, callaza_f_sBtn2;
                    int callaza_f_iReturn;
                    var callaza_f_bEnabled = false;

                    // overeni vazeb na X -- tlacitko ne

                    var callaza_f_sSelect = callaza_i_sSelectExistUdaje
                            .Replace("callaza_parameter", (callaza_i_sKODCiselnik ?? string.Empty).Replace("'", "''"));

                    // The select built above has callaza_parameter replaced by the code with each
                    // ' doubled, so code A'B becomes A''B inside the SQL text; that select is run
                    // here.
                    var callaza_f_isExist = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_f_sSelect);

                    // A first value other than "0" chooses text _01. An empty result or "0"
                    // chooses text _02. Both paths then ask the same two-button question.
                    if (callaza_f_isExist.CALLAZA_p_Rows.Count > 0
                        && callaza_f_isExist.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value != "0")
                    {
                        callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName,
                                                            "CALLAZA_m_DELETECiselnik_01");
                        // The message text ends with two labels separated by "%", such as
                        // "Text%#Yes%#No". The part after the last "%" becomes the second button,
                        // with "#" turned into "&", here "&No", and the text is cut to
                        // "Text%#Yes". With fewer than two "%", LastIndexOf returns -1 and
                        // Substring(0, -1) throws.
                        callaza_f_sBtn2 = callaza_i_sErrMsg.Substring(
                                                    callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&");
                        callaza_i_sErrMsg =
                            callaza_i_sErrMsg.Substring(0, callaza_i_sErrMsg.LastIndexOf("%"));


                        // The same cut again gives the first button, "&Yes", and leaves "Text" as
                        // the message.
                        callaza_f_sBtn1 = callaza_i_sErrMsg.Substring(
                                                    callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&");
                        callaza_i_sErrMsg =
                            callaza_i_sErrMsg.Substring(0, callaza_i_sErrMsg.LastIndexOf("%"));

                        // Button 2 is the default. MessageBox returns the 1-based number of the
                        // clicked button, so only the first button lets the delete go ahead.
                        callaza_f_iReturn = this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg,
                                                            2, callaza_f_sBtn1, callaza_f_sBtn2, "");
                        callaza_f_bEnabled = (callaza_f_iReturn == 1);
                    }
                    else
                    {
                        // Same parsing as above, applied to the text used when the check found no
                        // use.
                        callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName,
                                                            "CALLAZA_m_DELETECiselnik_02");
                        callaza_f_sBtn2 = callaza_i_sErrMsg.Substring(
                                                    callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&");
                        callaza_i_sErrMsg =
                            callaza_i_sErrMsg.Substring(0, callaza_i_sErrMsg.LastIndexOf("%"));


                        callaza_f_sBtn1 = callaza_i_sErrMsg.Substring(
                                                    callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&");
                        callaza_i_sErrMsg =
                            callaza_i_sErrMsg.Substring(0, callaza_i_sErrMsg.LastIndexOf("%"));

                        callaza_f_iReturn = this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg,
                                                            2, callaza_f_sBtn1, callaza_f_sBtn2, "");
                        callaza_f_bEnabled = (callaza_f_iReturn == 1);
                    }

                    if (callaza_f_bEnabled)
                    {
                        CALLAZA.Base.Record.CALLAZA_RecordResult callaza_f_clsRes;
                        // Rows flagged "CALLAZA" are not removed; instead, field U_CALLAZA_CALLAZA
                        // is set to "DFD" by an update. Every other flag, including "", removes
                        // the row.
                        if (callaza_i_sPriznakCALLAZA == "CALLAZA")
                        {
                            // The additive values are cleared first, so values from an earlier
                            // call do not join this update.
                            this.CALLAZA_p_AdditiveValues.Clear();

                            this.CALLAZA_p_AdditiveValues
                                .CALLAZA_m_Add("CALLAZA_CALLAZA", callaza_i_sUserTableName
                                            , "U_CALLAZA_CALLAZA", "DFD");
                            // No form items are passed, so only the additive value is written to
                            // the record whose key is in the primary key item.
                            callaza_f_clsRes = this.CALLAZA_p_FormDataProcess
                                .CALLAZA_m_RecordUpdate(callaza_i_sUserTableName
                                , this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value
                                , (CALLAZA_Items)null
                                , this.CALLAZA_p_AdditiveValues);
                        }
                        else
                        {
                            callaza_f_clsRes = this.CALLAZA_p_FormDataProcess
                                .CALLAZA_m_RecordDelete(callaza_i_sUserTableName
                                , this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
                        }

                        // A failed update or delete is shown to the user; nothing is thrown, and
                        // the refresh below still runs.
                        if (callaza_f_clsRes.CALLAZA_p_IsError)
                        {
                            this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(
                                          callaza_f_clsRes.CALLAZA_p_ErrorDescription, 1, "", "", "");
                        }
                    }
                }
                catch (Exception callaza_f_err)
                {
                    // Exceptions from the check or the delete pass on to the caller; the refresh
                    // and the reset after this block are then skipped.
                    throw callaza_f_err;
                }
            }
            else
            {
                // Reached when no row has been clicked since the last delete attempt.
                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName,
                                                        "CALLAZA_m_DELETECiselnik_03");

                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(
                                                callaza_i_sErrMsg, 1, "", "", "");
            }

            // Runs on every path that does not throw, so the matrix shows the result of the
            // delete.
            this.CALLAZA_m_Refresh(); //refresh Matrixu

            // The chosen row is forgotten. Setting the flag back to null makes the next delete
            // fail the check until a row is clicked again.
            callaza_i_sIDCiselnik = "";
            callaza_i_sKODCiselnik = "";
            callaza_i_sPriznakCALLAZA = null;
        }

        /// <summary>
        /// Metoda pro nacteni matrix stromu zaznamu Ciselniku a zobrazeni ve formu
        /// </summary>
        public void CALLAZA_m_Refresh()
        {
            // Tracks whether this method froze the form, so the error path unfreezes only in that
            // case.
            var callaza_f_bFrozen = false;
            try
            {
                // The matrix is looked up before freezing, so a failed lookup leaves the form
                // unfrozen.
                var callaza_f_Mtx = this.CALLAZA_p_Matrixes[callaza_i_sMtxUID];

                // Freezing stops redrawing while the matrix is cleared and reloaded.
                this.CALLAZA_p_SboForm.Freeze(true);
                callaza_f_bFrozen = true;

                callaza_f_Mtx.CALLAZA_m_Clear();
                // Fills the rows from the matrix select that the constructor set for the list
                // code.
                callaza_f_Mtx.CALLAZA_m_SetMatrixFromDataSupply(callaza_i_sSelectMatrix);
                callaza_f_Mtx.CALLAZA_m_SelectionModeAuto();
                callaza_f_Mtx.CALLAZA_p_SboMatrix.AutoResizeColumns();

                // The form is unfrozen before the matrix update call, so an error in that call
                // finds the flag false and does not unfreeze again.
                this.CALLAZA_p_SboForm.Freeze(false);
                callaza_f_bFrozen = false;
                callaza_f_Mtx.CALLAZA_m_Update();
            }
            catch (Exception err)
            {
                // The form is unfrozen before the exception is rethrown, so a failed load does not
                // leave the form frozen.
                if (callaza_f_bFrozen)
                {
                    this.CALLAZA_p_SboForm.Freeze(false);
                }
                throw err;
            }
        }

        //Oprava: Zruseni tlacitek Add a Modify u polozek Ciselniku za strely v lista Ciselniky ukonceno
    }
}
