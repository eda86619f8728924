/*
 * Keeps vehicle master records in the user table CALLAZA_AZUV through one SAP Business One form.
 * The constructor loads the SQL texts once; the toolbar handlers browse, establish and find
 * records, and the item handlers save, delete and open linked screens. The toolbar handlers act
 * only while CALLAZA_p_CurrentFormName equals this form's name, which the activate handler sets. A
 * new vehicle is written in two steps: the Add toolbar handler establishes a row to get its key,
 * and the form's Add button later completes that row with CALLAZA_m_RecordUpdate; closing the form
 * deletes a row that is still only established. Before a child screen opens, the vehicle key,
 * CALLAZA_EECV value and other values are stored in fields exposed by public properties, and a
 * flag records which screen or link was requested.
 */
using System;
using SAPbouiCOM;
using CALLAZA.Base;
using CALLAZA.Base.DataSupply;
using CALLAZA.Base.Form;
using CALLAZA.Base.Record;

namespace CALLAZA.AUTOMOBILY
{
    public class CALLAZA_FDZUVN : CALLAZA_Form
    {

        #region premenne formulára

        /// <summary>
        /// Add-on passed to the constructor; every CALLAZA_p_Bussiness access goes through it, so
        /// it must be set before anything else runs.
        /// </summary>
        private CALLAZA_AddOn callaza_i_clsAddOn;
        private decimal callaza_i_dNormaM;
        private decimal callaza_i_dNormaI;
        private decimal callaza_i_dNormaK;
        /// <summary>
        /// Norms P and R are set by CALLAZA_m_GetNormySpotreby from columns CALLAZA_EPHP and
        /// CALLAZA_EPHR divided by 100; both must end up above zero before the trip-log screen
        /// opens.
        /// </summary>
        private decimal callaza_i_dNormaP;
        private decimal callaza_i_dNormaR;
        /// <summary>
        /// Tank value parsed from CALLAZA_EON. It is stored only after
        /// CALLAZA_m_ExistMandatoryItems passes, and that check rejects a zero value, so once
        /// stored it is nonzero.
        /// </summary>
        private decimal callaza_i_dON;
        /// <summary>
        /// Request flags. This class only sets them to true, just before the matching screen or
        /// link is opened with this form as parent. Nothing in this class sets them back to false.
        /// </summary>
        private bool callaza_i_bPressed_Poist;
        private bool callaza_i_bPressed_Opravy;
        private bool callaza_i_bPressed_KnihaJazd;
        private bool callaza_i_bPressed_SklKarta;
        private bool callaza_i_bPressed_Majetok;
        /// <summary>
        /// True only when both asset add-on selects in CALLAZA_m_LoadForm give the expected values;
        /// the CALLAZA_BICM and CALLAZA_NICM presses do nothing while it is false.
        /// </summary>
        private bool callaza_i_bExistAddOnMaj;
        private string callaza_i_sFormName = "CALLAZA_FDZUVN";
        private string callaza_i_sErrMsg = string.Empty;
        /// <summary>
        /// User table for every record write and delete. The find window queries it with an '@'
        /// prefix, as SAP Business One names user tables in SQL.
        /// </summary>
        private string callaza_i_sUserTableName = "CALLAZA_AZUV";
        /// <summary>
        /// Key and raw CALLAZA_EECV value of the current vehicle, copied here each time a child
        /// screen is requested, so the public properties hold them while that screen is open.
        /// </summary>
        private string callaza_i_sIDVozidlo = "";
        private string callaza_i_sIDOprava = "";
        private string callaza_i_sECV = "";
        /// <summary>
        /// Category value. Nothing here changes it from "N". It is written into CALLAZA_CKNS for a
        /// new record, and the find window lists only rows whose U_CALLAZA_KNS is "N".
        /// </summary>
        private string callaza_i_sKAT = "N";
        /// <summary>
        /// Starts true and becomes false once CALLAZA_m_ExistMandatoryItems succeeds; nothing in
        /// this class sets it back to true.
        /// </summary>
        private bool callaza_i_bIsNormaK = true;
        /// <summary>
        /// Value of the item that a pressed link button points to, captured in
        /// CALLAZA_m_HandleLinkICMajetok before the asset form opens.
        /// </summary>
        private string callaza_i_sValueOfLinkedTo = "";
        /// <summary>
        /// Account kind last requested: "M", "D", "MN" or "M3". It is set both by the account tree
        /// buttons and by the account link buttons, and stays empty until the first such press.
        /// </summary>
        private string callaza_i_sPressed_Ucet = "";
        /// <summary>
        /// Copies taken for the trip-log screen. The stock item and stock account are copied from
        /// CALLAZA_ESK and CALLAZA_EUD only when the mandatory check passes; CALLAZA_XVOD is copied
        /// from CALLAZA_CXVOD before that check.
        /// </summary>
        private string callaza_i_sSklKarta = "";
        private string callaza_i_sUcetZasob = "";
        private string callaza_i_sXVOD = "";
        /// <summary>
        /// SQL texts filled by the constructor. Some run as loaded (the NAS, vehicle data and asset
        /// add-on selects). The others contain the token callaza_parameter, which callers replace
        /// with a key, a normalized CALLAZA_EECV value, an item code or a group before running
        /// them.
        /// </summary>
        private string callaza_i_sSelectHeader = "";
        private string callaza_i_sSelectUdajeVozidla = "";
        private string callaza_i_sSelectExistVozidlo = "";
        private string callaza_i_sSelectNormySpotreby = "";
        private string callaza_i_sSelectNAS = "";
        private string callaza_i_sSelectMaterial = "";
        private string callaza_i_sSelectSkupinaMat = "";
        private string callaza_i_sSelectNeuctJazdaK = "";
        private string callaza_i_sSelectNeuctJazdaNotK = "";
        private string callaza_i_sSelectExistMaj1 = "";
        private string callaza_i_sSelectExistMaj2 = "";
        private string callaza_i_sSelectExistKJ = "";
        private string callaza_i_sSelectExistUKJ = "";
        private string callaza_i_sSelectExistUO = "";
        private string callaza_i_sSelectExistPOI = "";
        private string callaza_i_sSelectNeuctJazdaKatO = "";
        private string callaza_i_sSelectNeuctJazdaKatN = "";

        #endregion

        #region konstruktor

        /// <summary>
        /// Konštruktor formulára, načíta selecty zo SQL zdrojového súboru.
        /// </summary>
        public CALLAZA_FDZUVN(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject)
            : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            // Must be assigned first: the loads below reach CALLAZA_p_Bussiness through
            // CALLAZA_p_AddOn, which reads this field.
            callaza_i_clsAddOn = callaza_a_clsAddOn;

            // Each select is taken by its position in the SQL source, 0 to 16, so the order of
            // entries there has to match these assignments. For example, position 2 is the
            // duplicate check run by CALLAZA_m_ExistVozidlo, and position 3 holds the norms read
            // by CALLAZA_m_GetNormySpotreby.
            callaza_i_sSelectHeader = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 0);
            callaza_i_sSelectUdajeVozidla = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 1);
            callaza_i_sSelectExistVozidlo = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 2);
            callaza_i_sSelectNormySpotreby = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 3);
            callaza_i_sSelectNAS = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 4);
            callaza_i_sSelectMaterial = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 5);
            callaza_i_sSelectSkupinaMat = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 6);
            callaza_i_sSelectNeuctJazdaK = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 7);
            callaza_i_sSelectNeuctJazdaNotK = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 8);
            callaza_i_sSelectExistMaj1 = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 9);
            callaza_i_sSelectExistMaj2 = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 10);
            callaza_i_sSelectExistKJ = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 11);
            callaza_i_sSelectExistUKJ = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 12);
            callaza_i_sSelectExistUO = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 13);
            callaza_i_sSelectExistPOI = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 14);
            callaza_i_sSelectNeuctJazdaKatO = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 15);
            callaza_i_sSelectNeuctJazdaKatN = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 16);
        }

        #endregion

        #region vlastnosti CALLAZA_AddOn, resp. CALLAZA_Bussiness

        /// <summary>
        /// Vlastnosť obsahujúca inštanciu triedy CALLAZA_AddOn.
        /// </summary>
        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get { return callaza_i_clsAddOn; }
        }

        /// <summary>
        /// Vlastnosť obsahujúca inštanciu triedy CALLAZA_Bussiness.
        /// </summary>
        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            // Read from the add-on on every access rather than kept in a field of this class.
            get { return CALLAZA_p_AddOn.CALLAZA_p_Bussiness; }
        }

        #endregion

        #region vlastnosti formulára

        /// <summary>
        /// Vlastnosť zisťujúci či bol stlačený button pre pohyby vozidla.
        /// </summary>
        public bool CALLAZA_p_PressedPoist
        {
            // Set to true by CALLAZA_m_ACTIVEPoist just before CALLAZA_FDZUVP is created.
            get { return callaza_i_bPressed_Poist; }
            set { callaza_i_bPressed_Poist = value; }
        }

        /// <summary>
        /// Vlastnosť zisťujúci či bol stlačený button pre opravy.
        /// </summary>
        public bool CALLAZA_p_PressedOpravy
        {
            // Set to true by CALLAZA_m_ACTIVEOpravy just before CALLAZA_FDZUVU is created.
            get { return callaza_i_bPressed_Opravy; }
            set { callaza_i_bPressed_Opravy = value; }
        }

        /// <summary>
        /// Vlastnosť zisťujúci či bol stlačený button pre knihu jázd.
        /// </summary>
        public bool CALLAZA_p_PressedKnihaJazd
        {
            // Set to true by CALLAZA_m_ACTIVEKnihaJazd before the mandatory and norm checks, so it
            // stays true even when those checks keep the screen from opening.
            get { return callaza_i_bPressed_KnihaJazd; }
            set { callaza_i_bPressed_KnihaJazd = value; }
        }

        /// <summary>
        /// Vlastnosť vracajúci ID vybraného vozidla.
        /// </summary>
        public string CALLAZA_p_IDVozidlo
        {
            // Filled with the primary key value each time one of the three child screens is
            // requested; the setter lets other code overwrite it.
            get { return callaza_i_sIDVozidlo; }
            set { callaza_i_sIDVozidlo = value; }
        }

        /// <summary>
        /// Vlastnosť vracajúci ID opravy.
        /// </summary>
        public string CALLAZA_p_IDOprava
        {
            // No method of this class assigns the backing field, so its value changes only through
            // this setter.
            get { return callaza_i_sIDOprava; }
            set { callaza_i_sIDOprava = value; }
        }

        /// <summary>
        /// Vlastnosť vracajúci EČV.
        /// </summary>
        public string CALLAZA_p_ECV
        {
            // Raw CALLAZA_EECV value, not the normalized, upper-cased value that is saved in
            // U_CALLAZA_ECVZ.
            get { return callaza_i_sECV; }
            set { callaza_i_sECV = value; }
        }

        /// <summary>
        /// Vlastnosť vracajúci NormuM.
        /// </summary>
        public decimal CALLAZA_p_NormaM
        {
            // Reads 0 because the backing field is only ever assigned zero in this class.
            get { return callaza_i_dNormaM; }
        }

        /// <summary>
        /// Vlastnosť vracajúci NormuI.
        /// </summary>
        public decimal CALLAZA_p_NormaI
        {
            // Reads 0 for the same reason as CALLAZA_p_NormaM.
            get { return callaza_i_dNormaI; }
        }

        /// <summary>
        /// Vlastnosť vracajúci NormuK.
        /// </summary>
        public decimal CALLAZA_p_NormaK
        {
            // Reads 0 for the same reason as CALLAZA_p_NormaM.
            get { return callaza_i_dNormaK; }
        }

        /// <summary>
        /// Vlastnosť vracajúci NormuP.
        /// </summary>
        public decimal CALLAZA_p_NormaP
        {
            // Column CALLAZA_EPHP divided by 100; for example, 650 from the select becomes 6.5. It
            // keeps its last value until the norms are read again.
            get { return callaza_i_dNormaP; }
        }

        /// <summary>
        /// Vlastnosť vracajúci NormuR.
        /// </summary>
        public decimal CALLAZA_p_NormaR
        {
            // Column CALLAZA_EPHR divided by 100; for example, 725 becomes 7.25.
            get { return callaza_i_dNormaR; }
        }

        /// <summary>
        /// Vlastnosť vracajúci hodnotu pola Kategória spotrebnej norma.
        /// </summary>
        public string CALLAZA_p_KAT
        {
            // Always "N" in this class.
            get { return callaza_i_sKAT; }
        }

        /// <summary>
        /// Vlastnosť zisťujúci či existuje Norma K.
        /// </summary>
        public bool CALLAZA_p_IsNormaK
        {
            // Reads true until the mandatory check for the trip-log screen passes once.
            get { return callaza_i_bIsNormaK; }
        }

        /// <summary>
        /// Vlastnosť vracajúci nadrž vozidla.
        /// </summary>
        public decimal CALLAZA_p_Nadrz
        {
            // Tank value parsed from CALLAZA_EON; it stays 0 until the trip-log checks pass.
            get { return callaza_i_dON; }
        }

        /// <summary>
        /// Vlastnosť obsahujúci hodnotu pohľadu z hlavného okna.
        /// </summary>
        public string CALLAZA_p_ValueOfLinkedTo
        {
            // Set in CALLAZA_m_HandleLinkICMajetok from the item that the pressed link points to.
            get { return callaza_i_sValueOfLinkedTo; }
            set { callaza_i_sValueOfLinkedTo = value; }
        }

        /// <summary>
        /// Vlastnosť zisťujúci či bolo vyžiadane pohľad na hlavka majetku.
        /// </summary>
        public bool CALLAZA_p_PressedMajetok
        {
            // Set to true only on the CALLAZA_NICM path. The CALLAZA_BICM path opens the same
            // CALLAZA_FZMAJ form but leaves this flag at its previous value.
            get { return callaza_i_bPressed_Majetok; }
            set { callaza_i_bPressed_Majetok = value; }
        }

        /// <summary>
        /// Vlastnosť zisťujúci či bolo vyžiadane pohľad na skladové karty.
        /// </summary>
        public bool CALLAZA_p_PressedSklKarta
        {
            // Set to true both when CALLAZA_BSK opens a stock item and when the CALLAZA_NSK link
            // is followed.
            get { return callaza_i_bPressed_SklKarta; }
            set { callaza_i_bPressed_SklKarta = value; }
        }

        /// <summary>
        /// Vlastnosť zisťujúci či bolo vyžiadane pohľad na účty z hlavného okna.
        /// </summary>
        public string CALLAZA_p_PressedUcet
        {
            // One of "M", "D", "MN" or "M3", matching the account field whose button or link was
            // pressed.
            get { return callaza_i_sPressed_Ucet; }
            set { callaza_i_sPressed_Ucet = value; }
        }

        /// <summary>
        /// Vlastnosť vracajúci hodnotu skladovej karty.
        /// </summary>
        public string CALLAZA_p_SklKarta
        {
            // Copy of CALLAZA_ESK taken when the trip-log checks pass; it stays empty until then.
            get { return callaza_i_sSklKarta; }
        }

        /// <summary>
        /// Vlastnosť vracajúci hodnotu účtu zásob.
        /// </summary>
        public string CALLAZA_p_UcetZasob
        {
            // Copy of CALLAZA_EUD taken when the same check passes.
            get { return callaza_i_sUcetZasob; }
        }

        /// <summary>
        /// Vlastnosť vracajúci hodnotu Kód vodiča.
        /// </summary>
        public string CALLAZA_p_XVOD
        {
            // Copy of CALLAZA_CXVOD taken whenever the trip-log button passes the key and header
            // checks, even if the later checks fail.
            get { return callaza_i_sXVOD; }
        }

        #endregion

        #region udalosti formulára

        /// <summary>
        /// Form data is loaded before the base handler runs.
        /// </summary>
        protected override void CALLAZA_m_FormLoadEvent()
        {
            //nacitanie udajov formulara
            CALLAZA_m_LoadForm();

            base.CALLAZA_m_FormLoadEvent();
        }

        /// <summary>
        /// Recording this form as current is what lets the toolbar handlers below act, because each
        /// of them first compares CALLAZA_p_CurrentFormName with this form's name.
        /// </summary>
        protected override void CALLAZA_m_FORM_ACTIVATE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            //aktivita formulara
            CALLAZA_p_AddOn.CALLAZA_p_CurrentFormName = callaza_i_sFormName;

            base.CALLAZA_m_FORM_ACTIVATE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// These three buttons open their child screens only in OK mode, that is, when the form
        /// shows a saved record with no pending edits; in any other mode the click does nothing
        /// here.
        /// </summary>
        protected override void CALLAZA_m_CLICK_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            //vyvolanie buttonov
            switch (pVal.ItemUID)
            {
                case "CALLAZA_BPO":
                    if (pVal.FormMode == (int)BoFormMode.fm_OK_MODE)
                    {
                        CALLAZA_m_ACTIVEPoist();
                    }
                    break;
                case "CALLAZA_BUO":
                    if (pVal.FormMode == (int)BoFormMode.fm_OK_MODE)
                    {
                        CALLAZA_m_ACTIVEOpravy();
                    }
                    break;
                case "CALLAZA_BKJ":
                    if (pVal.FormMode == (int)BoFormMode.fm_OK_MODE)
                    {
                        CALLAZA_m_ACTIVEKnihaJazd();
                    }
                    break;
            }

            base.CALLAZA_m_CLICK_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            switch (pVal.ItemUID)
            {
                case "1":
                    // Edits are saved before the standard action of button "1" in update mode.
                    // Adding, handled in the after-action handler, runs only after that action.
                    if (pVal.FormMode == (int)BoFormMode.fm_UPDATE_MODE)
                    {
                        //funkcia pre AKTUALIZOVAT
                        CALLAZA_m_MODIFYUdajeVozidla();
                    }
                    break;

                case "5":
                    // Deleting is offered only in OK mode, when the shown record has no pending
                    // edits.
                    if (pVal.FormMode == (int)BoFormMode.fm_OK_MODE)
                    {
                        CALLAZA_m_DELETEUdajeVozidla();
                    }
                    break;

                case "CALLAZA_FTU":
                    // Three folder buttons set the pane level to 1, 2 and 3, so the items placed
                    // on that pane are shown.
                    base.CALLAZA_p_SboForm.PaneLevel = 1;
                    break;

                case "CALLAZA_FLE":
                    base.CALLAZA_p_SboForm.PaneLevel = 2;
                    break;

                case "CALLAZA_FUC":
                    base.CALLAZA_p_SboForm.PaneLevel = 3;
                    break;
                    
                case "CALLAZA_BICM":
                    // The asset button needs both the asset add-on and a CALLAZA_EECV value;
                    // otherwise the press is ignored.
                    if (callaza_i_bExistAddOnMaj)
                    {
                        if (CALLAZA_p_Items["CALLAZA_EECV"].CALLAZA_p_Value != "")
                        {
                            //vytvorenie hlaviek majetku.
                            CALLAZA_m_HandleICMajetok();
                        }
                    }
                    break;

                case "CALLAZA_BSK":
                    // The stock item code is built from CALLAZA_EECV, so nothing happens while
                    // that value is empty.
                    if (CALLAZA_p_Items["CALLAZA_EECV"].CALLAZA_p_Value != "")
                    {
                        //skladova karta
                        CALLAZA_m_HandleSkladoveKarty();
                    }
                    break;

                // Each account tree button passes its kind code to CALLAZA_m_HandleUcty; an empty
                // CALLAZA_EECV blocks all four buttons.
                case "CALLAZA_BUM":
                    if (CALLAZA_p_Items["CALLAZA_EECV"].CALLAZA_p_Value != "")
                    {
                        //strom ucet MAJETOK
                        CALLAZA_m_HandleUcty("M");
                    }
                    break;

                case "CALLAZA_BUD":
                    if (CALLAZA_p_Items["CALLAZA_EECV"].CALLAZA_p_Value != "")
                    {
                        //strom ucet DOTACIA
                        CALLAZA_m_HandleUcty("D");
                    }
                    break;

                case "CALLAZA_BUMN":
                    if (CALLAZA_p_Items["CALLAZA_EECV"].CALLAZA_p_Value != "")
                    {
                        //strom ucet MATERIAL NA ZASOBE
                        CALLAZA_m_HandleUcty("MN");
                    }
                    break;

                case "CALLAZA_BUM3":
                    if (CALLAZA_p_Items["CALLAZA_EECV"].CALLAZA_p_Value != "")
                    {
                        //strom ucet MATERIAL V SPOTREBE
                        CALLAZA_m_HandleUcty("M3");
                    }
                    break;
                    
                case "CALLAZA_NICM":
                    // The asset link works only when the add-on checks in CALLAZA_m_LoadForm
                    // passed.
                    if (callaza_i_bExistAddOnMaj)
                    {
                        CALLAZA_m_HandleLinkICMajetok(pVal.ItemUID);
                    }
                    break;
                    
                case "CALLAZA_NSK":
                    // Before a business object link opens, each link button records this form as
                    // caller and which target was requested, so both values are already set when
                    // the linked form appears.
                    CALLAZA_p_CallerForm = this;
                    CALLAZA_p_PressedSklKarta = true;
                    CALLAZA_p_Bussiness.CALLAZA_m_LinkToBObject(CALLAZA_p_SboForm, pVal.ItemUID, BoLinkedObject.lf_Items);
                    break;

                case "CALLAZA_NUM":
                    CALLAZA_p_CallerForm = this;
                    // Each account link sets the same kind code as its tree button: CALLAZA_NUM
                    // gives "M", CALLAZA_NUD "D", CALLAZA_NUMN "MN" and CALLAZA_NUM3 "M3".
                    CALLAZA_p_PressedUcet = "M";
                    CALLAZA_p_Bussiness.CALLAZA_m_LinkToBObject(CALLAZA_p_SboForm, pVal.ItemUID, BoLinkedObject.lf_GLAccounts);
                    break;

                case "CALLAZA_NUD":
                    CALLAZA_p_CallerForm = this;
                    CALLAZA_p_PressedUcet = "D";
                    CALLAZA_p_Bussiness.CALLAZA_m_LinkToBObject(CALLAZA_p_SboForm, pVal.ItemUID, BoLinkedObject.lf_GLAccounts);
                    break;

                case "CALLAZA_NUMN":
                    CALLAZA_p_CallerForm = this;
                    CALLAZA_p_PressedUcet = "MN";
                    CALLAZA_p_Bussiness.CALLAZA_m_LinkToBObject(CALLAZA_p_SboForm, pVal.ItemUID, BoLinkedObject.lf_GLAccounts);
                    break;

                case "CALLAZA_NUM3":
                    CALLAZA_p_CallerForm = this;
                    CALLAZA_p_PressedUcet = "M3";
                    CALLAZA_p_Bussiness.CALLAZA_m_LinkToBObject(CALLAZA_p_SboForm, pVal.ItemUID, BoLinkedObject.lf_GLAccounts);
                    break;
                    
            }

            base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            //vyvolanie buttonov
            switch (pVal.ItemUID)
            {
                case "1":
                    // In Add mode the row already exists from the Add toolbar handler, so after
                    // the standard action CALLAZA_m_ADDUdajeVozidla completes that row with an
                    // update.
                    if (pVal.FormMode == (int)BoFormMode.fm_ADD_MODE)
                    {
                        //funkcia pre VYTVORIT
                        CALLAZA_m_ADDUdajeVozidla();
                    }
                    break;

                default:
                    break;
            }
            base.CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            //zmena hodnoty v comboboxi
            CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged = true;

            base.CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_VALIDATE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            //zmena hodnoty v edite
            CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged = true;

            base.CALLAZA_m_VALIDATE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            //odstranenie zaznamov pri zatvaraní okna
            if (CALLAZA_p_FormDataProcess.CALLAZA_p_RecordOnlyEstablished)
            {
                CALLAZA_p_FormDataProcess.CALLAZA_m_RecordDelete(callaza_i_sUserTableName, CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
            }

            //zmazanie premenne pri ze su prazdne
            CALLAZA_p_CallerForm = null;

            base.CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        #endregion

        #region udalosti ToolBar-u

        protected override void CALLAZA_m_RecordAdd_BeforeActionTRUE(ref MenuEvent pVal, out bool BubbleEvent)
        {
            // The handler acts only when this form was the last one activated.
            if (CALLAZA_p_AddOn.CALLAZA_p_CurrentFormName == callaza_i_sFormName)
            {
                string sErrorMessage = "";

                //demo system
                if (CALLAZA_DEMO.CALLAZA_m_CheckDemo(this, CALLAZA_p_Bussiness, out sErrorMessage))
                {
                    // All six toolbar switches stay off while the new record is being prepared.
                    CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);
                    // Clicking the first folder brings the user back to pane 1.
                    CALLAZA_p_Items["CALLAZA_FTU"].CALLAZA_m_Click();

                    // Freezing suspends repainting while every item is blanked. The changed flags
                    // are reset afterwards, so any flag raised by the blanking is cleared before
                    // the defaults are applied.
                    CALLAZA_p_SboForm.Freeze(true);
                    foreach (CALLAZA_Item it in CALLAZA_p_Items)
                    {
                        it.CALLAZA_p_Value = "";
                    }
                    CALLAZA_p_Items.CALLAZA_m_ResetItemsChangedProperty();

                    CALLAZA_m_ResetMatrixes();
                    CALLAZA_p_SboForm.Freeze(false);

                    CALLAZA_DataSupply oDataSupply;
                    try
                    {
                        # region platba na asistenciu

                        // Defaults come from the NAS select and are applied only when it returns
                        // exactly one row. CALLAZA_CXDV is filled only if its source value is
                        // non-empty, while CALLAZA_CXPAL is copied even when its source is empty.
                        oDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_i_sSelectNAS);
                        if (oDataSupply.CALLAZA_p_Rows.Count == 1)
                        {
                            if (oDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_EXDV"].CALLAZA_p_Value != "")
                            {
                                CALLAZA_p_Items["CALLAZA_CXDV"].CALLAZA_p_Value = oDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_EXDV"].CALLAZA_p_Value;
                            }
                            CALLAZA_p_Items["CALLAZA_CXPAL"].CALLAZA_p_Value = oDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_EXPAL"].CALLAZA_p_Value;
                            // The category always starts as "N", which matches the find window's
                            // filter on U_CALLAZA_KNS.
                            CALLAZA_p_Items["CALLAZA_CKNS"].CALLAZA_p_Value = callaza_i_sKAT;

                            // Focus moves to CALLAZA_EECV, the value the form browses by.
                            CALLAZA_p_Items["CALLAZA_EECV"].CALLAZA_p_SboItem.Click();
                        }

                        #endregion
                    }
                    catch (Exception ex)
                    {
                       throw ex;
                    }

                    #region zapis zaznamu

                    // The row is written right away to get its new code, which becomes the primary
                    // key value. The form's Add button later updates this row, and closing the
                    // form deletes it while it is still only established.
                    string sNewCode = "";
                    CALLAZA_RecordResult oRecordResult = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordEstablish(callaza_i_sUserTableName, out sNewCode, CALLAZA_p_ItemsChanged, CALLAZA_p_AdditiveValues);

                    if (!oRecordResult.CALLAZA_p_IsError)
                    {
                        CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value = sNewCode;
                        // Additive values are cleared after a successful write, so they are not
                        // sent again with the next write.
                        CALLAZA_p_AdditiveValues.Clear();

                        CALLAZA_m_SetEnabledMode();
                        // Enabled states are recomputed and the data supply reloaded, so
                        // navigation includes the new row.
                        CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshDataSupply();
                    }
                    else
                    {
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(oRecordResult.CALLAZA_p_ErrorDescription , 1);
                    }
                    #endregion
                }
                else
                {
                    // When the CALLAZA_DEMO check fails, its message is shown, and the toolbar and
                    // OK mode are restored instead of a record being created.
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(sErrorMessage, 1);
                    CALLAZA_m_SwitchToolBarIcons(true, false, true, true, true, true);
                    CALLAZA_m_ModeOk();
                }

            }
            base.CALLAZA_m_RecordAdd_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_RecordFirst_BeforeActionTRUE(ref MenuEvent pVal, out bool BubbleEvent)
        {
            // All four navigation handlers follow the same pattern: reset, freeze, move, unfreeze,
            // recompute enabled states, update.
            if (CALLAZA_p_AddOn.CALLAZA_p_CurrentFormName == callaza_i_sFormName)
            {
                CALLAZA_m_ResetMatrixes();
                CALLAZA_p_SboForm.Freeze(true);
                CALLAZA_p_FormDataSupply.CALLAZA_m_MoveFirst();
                CALLAZA_p_SboForm.Freeze(false);

                // Enabled states are recomputed because they depend on the link fields of the
                // record now shown.
                CALLAZA_m_SetEnabledMode();
                CALLAZA_p_SboForm.Update();
            }

            base.CALLAZA_m_RecordFirst_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_RecordPrevious_BeforeActionTRUE(ref MenuEvent pVal, out bool BubbleEvent)
        {
            if (CALLAZA_p_AddOn.CALLAZA_p_CurrentFormName == callaza_i_sFormName)
            {
                CALLAZA_m_ResetMatrixes();
                CALLAZA_p_SboForm.Freeze(true);

                // CALLAZA_p_CurrentRecord is zero-based. At 0 there is no previous record, so a
                // short status message replaces the move.
                if (CALLAZA_p_FormDataSupply.CALLAZA_p_CurrentRecord == 0)
                {
                    CALLAZA_p_AddOn.CALLAZA_p_Message = CALLAZA_p_Bussiness.CALLAZA_p_MessageBOF;
                    CALLAZA_p_AddOn.CALLAZA_m_SetStatusBarMessage(BoMessageTime.bmt_Short, false);
                }
                else
                {
                    CALLAZA_p_FormDataSupply.CALLAZA_m_MovePrevious();
                }
                CALLAZA_p_SboForm.Freeze(false);

                CALLAZA_m_SetEnabledMode();
                CALLAZA_p_SboForm.Update();
            }
            base.CALLAZA_m_RecordPrevious_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_RecordNext_BeforeActionTRUE(ref MenuEvent pVal, out bool BubbleEvent)
        {
            if (CALLAZA_p_AddOn.CALLAZA_p_CurrentFormName == callaza_i_sFormName)
            {
                CALLAZA_m_ResetMatrixes();
                CALLAZA_p_SboForm.Freeze(true);

                // The last index is RecordCount - 1. For example, with 5 records, Next at index 4
                // shows the end message instead of moving.
                if (CALLAZA_p_FormDataSupply.CALLAZA_p_CurrentRecord == CALLAZA_p_FormDataSupply.CALLAZA_p_RecordCount - 1)
                {
                    CALLAZA_p_AddOn.CALLAZA_p_Message = CALLAZA_p_Bussiness.CALLAZA_p_MessageEOF;
                    CALLAZA_p_AddOn.CALLAZA_m_SetStatusBarMessage(BoMessageTime.bmt_Short, false);
                }
                else
                {
                    CALLAZA_p_FormDataSupply.CALLAZA_m_MoveNext();
                }
                CALLAZA_p_SboForm.Freeze(false);

                CALLAZA_m_SetEnabledMode();
                CALLAZA_p_SboForm.Update();
            }
            base.CALLAZA_m_RecordNext_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_RecordLast_BeforeActionTRUE(ref MenuEvent pVal, out bool BubbleEvent)
        {
            if (CALLAZA_p_AddOn.CALLAZA_p_CurrentFormName == callaza_i_sFormName)
            {
                CALLAZA_m_ResetMatrixes();
                CALLAZA_p_SboForm.Freeze(true);
                CALLAZA_p_FormDataSupply.CALLAZA_m_MoveLast();
                CALLAZA_p_SboForm.Freeze(false);

                CALLAZA_m_SetEnabledMode();
                CALLAZA_p_SboForm.Update();
            }
            base.CALLAZA_m_RecordLast_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_RecordFind_BeforeActionFALSE(ref MenuEvent pVal, out bool BubbleEvent)
        {
            if (CALLAZA_p_AddOn.CALLAZA_p_CurrentFormName == callaza_i_sFormName)
            {
                // The form is put in OK mode before the find window opens.
                CALLAZA_m_ModeOk();

                //urcenie formulara, na ktory sa ma vratit fokus
                CALLAZA_p_CallerForm = this;

                //vytvorenie selection okna
                CALLAZA_FIND1 oForm = (CALLAZA_FIND1)CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FIND1", this);

                // Column 1 of the find window is the key, and columns 2 to 4 get localized
                // headings. Each column is mapped to a user-table column, with U_CALLAZA_ZUV as
                // the key mapping.
                oForm.CALLAZA_p_fndColNamePrimaryKey = "ID";
                oForm.CALLAZA_p_fndColName2 = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_RecordFind_BeforeActionFALSE_01");
                oForm.CALLAZA_p_fndColName3 = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_RecordFind_BeforeActionFALSE_02");
                oForm.CALLAZA_p_fndColName4 = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_RecordFind_BeforeActionFALSE_03");

                oForm.CALLAZA_p_fndColMappingPrimaryKey = "U_CALLAZA_ZUV";
                oForm.CALLAZA_p_fndColMapping2 = "U_CALLAZA_ECV";
                oForm.CALLAZA_p_fndColMapping3 = "U_CALLAZA_TZN";
                oForm.CALLAZA_p_fndColMapping4 = "U_CALLAZA_XVOD";

                // The table name gets the '@' prefix used for user tables in SQL. Conditions are
                // cleared first so only the U_CALLAZA_KNS = "N" filter applies when the records
                // load.
                oForm.CALLAZA_p_fndTableName = "@" + callaza_i_sUserTableName;
                oForm.CALLAZA_p_fndConditions.Clear();
                oForm.CALLAZA_p_fndConditions.Add("U_CALLAZA_KNS", "N");

                oForm.CALLAZA_m_fndLoadRecords();
            }
            base.CALLAZA_m_RecordFind_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        #endregion

        #region funkcie pre tuto formu

        /// <summary>
        /// Metoda načíta údaje formulára.
        /// </summary>
        private void CALLAZA_m_LoadForm()
        {
            try
            {
                // The second toolbar switch follows the CALLAZA_DEMO check; the other five are on.
                CALLAZA_m_SwitchToolBarIcons(true, CALLAZA_DEMO.CALLAZA_m_CheckDemo(this, CALLAZA_p_Bussiness), true, true, true, true);

                //nastavenie focusu požiadavkou
                CALLAZA_p_AddOn.CALLAZA_m_SetFormFocus(callaza_i_sFormName, CALLAZA_p_Items["CALLAZA_FOCUS"]);

                //zistenie či existuje PicMajTE+
                callaza_i_bExistAddOnMaj = CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(callaza_i_sSelectExistMaj1) == "Y";
                // The asset add-on counts as present only when select 9 returns "Y" and then
                // select 10 returns "2". The second select runs only after the first one passes.
                if (callaza_i_bExistAddOnMaj)
                {
                    callaza_i_bExistAddOnMaj = CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(callaza_i_sSelectExistMaj2) == "2";
                }                
                
                if (!CALLAZA_p_SboForm.Selected)
                {
                    // The form is selected if needed, and focus is put on the CALLAZA_FOCUS item.
                    CALLAZA_p_SboForm.Select();
                }
                CALLAZA_p_SboForm.ActiveItem = "CALLAZA_FOCUS";
                // Browsing moves by the CALLAZA_EECV value.
                CALLAZA_p_SboForm.DataBrowser.BrowseBy = "CALLAZA_EECV";
                CALLAZA_m_ResetMatrixes();
                CALLAZA_p_Bussiness.CALLAZA_m_SetItemDisplayDesc("CALLAZA_CXVOD");

                //nacitanie hodnot hlavicky
                CALLAZA_p_FormDataSupply.CALLAZA_m_GetDataSupply(this.callaza_i_sSelectUdajeVozidla);

                // The vehicle data select has filled the data supply before the form goes to OK
                // mode.
                CALLAZA_m_ModeOk();
            }
            catch (Exception ex)
            {
               throw ex;
            }
        }

        /// <summary>
        /// Metóda nastaví správny režim prác.
        /// </summary>
        public void CALLAZA_m_SetEnabledMode()
        {
            // Each of the six link fields is enabled only when it holds a value. For example, with
            // CALLAZA_ESK filled and CALLAZA_EUM empty, ESK goes to the enable list and EUM to the
            // disable list.
            System.Collections.ArrayList oTrueEnabled = new System.Collections.ArrayList();
            System.Collections.ArrayList oFalseEnabled = new System.Collections.ArrayList();

            if (CALLAZA_p_Items["CALLAZA_EICM"].CALLAZA_p_Value != "")
            {
                oTrueEnabled.Add("CALLAZA_EICM");
            }
            else
            { oFalseEnabled.Add("CALLAZA_EICM"); }

            if (CALLAZA_p_Items["CALLAZA_ESK"].CALLAZA_p_Value != "")
            {
                oTrueEnabled.Add("CALLAZA_ESK");
            }
            else
            { oFalseEnabled.Add("CALLAZA_ESK"); }

            if (CALLAZA_p_Items["CALLAZA_EUM"].CALLAZA_p_Value != "")
            {
                oTrueEnabled.Add("CALLAZA_EUM");
            }
            else
            { oFalseEnabled.Add("CALLAZA_EUM"); }

            if (CALLAZA_p_Items["CALLAZA_EUD"].CALLAZA_p_Value != "")
            {
                oTrueEnabled.Add("CALLAZA_EUD");
            }
            else
            { oFalseEnabled.Add("CALLAZA_EUD"); }

            if (CALLAZA_p_Items["CALLAZA_EUMN"].CALLAZA_p_Value != "")
            {
                oTrueEnabled.Add("CALLAZA_EUMN");
            }
            else
            { oFalseEnabled.Add("CALLAZA_EUMN"); }

            if (CALLAZA_p_Items["CALLAZA_EUM3"].CALLAZA_p_Value != "")
            {
                oTrueEnabled.Add("CALLAZA_EUM3");
            }
            else
            { oFalseEnabled.Add("CALLAZA_EUM3"); }

            // Disabling runs before enabling, each as one call for its whole list.
            CALLAZA_m_SwitchItemsEnable(oFalseEnabled, false);
            CALLAZA_m_SwitchItemsEnable(oTrueEnabled, true);
        }

        private void CALLAZA_m_TlacUdajeVozidla()
        {
        }

        /// <summary>
        /// Metóda vymaže vybranú zložku podľa parametrov.
        /// </summary>
        private string CALLAZA_m_VymazUdajeVozidla(int callaza_a_sVozidloID)
        {
            // Returns the localized success text when the stored procedure reports no error, and
            // its error description otherwise; the caller shows whichever text it gets.
            string sMessage = "";

            try
            {
                System.Collections.ArrayList oProcParams = new System.Collections.ArrayList();
                // The only procedure parameter is the vehicle key as an integer.
                oProcParams.Add(callaza_a_sVozidloID);

                CALLAZA.Base.StoredProcs.CALLAZA_ResultSP oResultSP = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_CALLAZA_AU_DeleteUdajeVozidla", oProcParams);

                if (!oResultSP.CALLAZA_p_IsError)
                {
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_VymazUdajeVozidla_01");
                    sMessage = callaza_i_sErrMsg;
                }
                else
                {
                    sMessage = oResultSP.CALLAZA_p_ErrorDescription;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return sMessage;
        }

        /// <summary>
        /// Metóda doplní údaje vybraného vozidla.
        /// </summary>
        private void CALLAZA_m_ADDUdajeVozidla()
        {
            string sErrorMessage = "";
            // The value used for the duplicate check and stored in U_CALLAZA_ECVZ is the result of
            // CALLAZA_m_AlphaNum, upper-cased.
            string sECV = CALLAZA_p_Bussiness.CALLAZA_m_AlphaNum(CALLAZA_p_Items["CALLAZA_EECV"].CALLAZA_p_Value).ToUpper();

            // Mandatory items are checked first, then duplicates. Either failure shows its message
            // and writes nothing.
            if (CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(out sErrorMessage))
            {
                if (!CALLAZA_m_ExistVozidlo(sECV, out sErrorMessage))
                {
                    // Besides the changed items, the update writes the normalized value to
                    // U_CALLAZA_ECVZ and "N" to U_CALLAZA_KS.
                    CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_ECVZ", callaza_i_sUserTableName, "U_CALLAZA_ECVZ", sECV);
                    CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_KS", callaza_i_sUserTableName, "U_CALLAZA_KS", "N");

                    CALLAZA_RecordResult oRecordResult;
                    // The row being updated is the one the Add toolbar handler established, found
                    // by the primary key value.
                    oRecordResult = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(callaza_i_sUserTableName, CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value, CALLAZA_p_Items.CALLAZA_p_ItemsChanged, CALLAZA_p_AdditiveValues);

                    if (oRecordResult.CALLAZA_p_IsError)
                    {
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(oRecordResult.CALLAZA_p_ErrorDescription, 1);
                        // On failure the method returns before the mode switch, so the additive
                        // values stay queued.
                        return;
                    }

                    CALLAZA_p_AdditiveValues.Clear();
                    CALLAZA_m_ModeOk();
                    // The toolbar switches are restored in the same way as in CALLAZA_m_LoadForm.
                    CALLAZA_m_SwitchToolBarIcons(true, CALLAZA_DEMO.CALLAZA_m_CheckDemo(this, CALLAZA_p_Bussiness), true, true, true, true);

                    CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshDataSupply();

                    CALLAZA_p_SboForm.Freeze(true);

                    // After the data supply is reloaded, the new record is located by its
                    // CALLAZA_EECV value. A result of -1 means it was not found, and the last
                    // record is shown instead.
                    int iCurRecord = CALLAZA_p_Bussiness.CALLAZA_m_GetFormDataSupplyRecordNumber(this, "CALLAZA_EECV");
                    if (iCurRecord > -1)
                    {
                        CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshItemsValues(iCurRecord);
                    }
                    else
                    {
                        CALLAZA_p_FormDataSupply.CALLAZA_m_MoveLast();
                    }

                    CALLAZA_p_SboForm.Freeze(false);

                    CALLAZA_m_SetEnabledMode();
                    CALLAZA_p_SboForm.Update();
                }
                else
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(sErrorMessage, 1);
                }
            }
            else
            {
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(sErrorMessage, 1);
            }
        }

        /// <summary>
        /// Metóda updatuje údaje.
        /// </summary>
        private void CALLAZA_m_MODIFYUdajeVozidla()
        {
            string sErrorMessage = "";
            // Starts from an empty additive list, so U_CALLAZA_ECVZ is the only value sent besides
            // the changed items.
            CALLAZA_p_AdditiveValues.Clear();

            string sECV = CALLAZA_p_Bussiness.CALLAZA_m_AlphaNum(CALLAZA_p_Items["CALLAZA_EECV"].CALLAZA_p_Value).ToUpper();

            if (CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(out sErrorMessage))
            {
                // CALLAZA_m_ExistVozidlo ignores a match on the record's own key, so saving with
                // an unchanged value passes.
                if (!CALLAZA_m_ExistVozidlo(sECV, out sErrorMessage))
                {
                    CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_ECVZ", callaza_i_sUserTableName, "U_CALLAZA_ECVZ", sECV);
                    // After a successful update, the data supply is reloaded and the enabled states are
                    // recomputed.
                    CALLAZA_RecordResult oRecordResult = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(callaza_i_sUserTableName, CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value, CALLAZA_p_Items.CALLAZA_p_ItemsChanged, CALLAZA_p_AdditiveValues);

                    if (oRecordResult.CALLAZA_p_IsError)
                    {
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(oRecordResult.CALLAZA_p_ErrorDescription, 1);
                        return;
                    }

                    CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshDataSupply();
                    CALLAZA_m_SetEnabledMode();
                }
                else
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(sErrorMessage, 1);
                }
            }
            else
            {
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(sErrorMessage, 1);
            }
        }

        /// <summary>
        /// Metóda vymaže údaje po dotaz na ne.
        /// </summary>
        private void CALLAZA_m_DELETEUdajeVozidla()
        {
            string sErrorMessage;
            // Nothing is counted or deleted without a primary key value.
            if (CALLAZA_m_ExistPrimaryKey(out sErrorMessage))
            {
                string sTitle;
                string sMessage;
                bool bSucessAns = false;

                //zistenie udaje vo 4och tabulkach, ktore sa ziadaju vymazat
                bool bExistKJ = false,
                     bExistUKJ = false,
                     bExistUO = false,
                     bExistPOI = false;
                try
                {
                    CALLAZA_DataSupply oDataSupply;
                    string sSelect;

                    #region kniha jazd
                    // Each of the four selects gets the key in place of callaza_parameter. A first
                    // column other than "0" in the first row marks dependent rows; no rows counts
                    // as none.
                    sSelect = callaza_i_sSelectExistKJ.Replace("callaza_parameter", CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
                    oDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(sSelect);
                    if (oDataSupply.CALLAZA_p_Rows.Count > 0)
                    {
                        if (oDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value != "0")
                        {
                            bExistKJ = true;
                        }
                    }
                    #endregion

                    #region uzav. knih     
                    sSelect = callaza_i_sSelectExistUKJ.Replace("callaza_parameter", CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
                    oDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(sSelect);
                    if (oDataSupply.CALLAZA_p_Rows.Count > 0)
                    {
                        if (oDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value != "0")
                        {
                            bExistUKJ = true;
                        }
                    }
                    #endregion

                    #region unor oprav     
                    sSelect = callaza_i_sSelectExistUO.Replace("callaza_parameter", CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
                    oDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(sSelect);
                    if (oDataSupply.CALLAZA_p_Rows.Count > 0)
                    {
                        if (oDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value != "0")
                        {
                            bExistUO = true;
                        }
                    }
                    #endregion

                    #region poistna udalost     
                    sSelect = callaza_i_sSelectExistPOI.Replace("callaza_parameter", CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
                    oDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(sSelect);
                    if (oDataSupply.CALLAZA_p_Rows.Count > 0)
                    {
                        if (oDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value != "0")
                        {
                            bExistPOI = true;
                        }
                    }
                    #endregion
                }
                catch (Exception ex)
                {
                    throw ex;
                }

                // Confirmations follow a fixed order: UKJ, KJ, UO, POI. Each is asked only when
                // its rows exist and the previous answer was the first button. One refusal ends
                // the chain, and nothing is deleted.
                if (bExistUKJ)
                {
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_DELETEUdajeVozidla_02");
                    // The resource text is split at '%' from the end: the last part is the second
                    // button caption, the part before it the first caption, and the rest the
                    // message; '#' becomes '&'. For example, "Delete?%Yes%No" gives message
                    // "Delete?" with captions "Yes" and "No". With fewer than two '%',
                    // Substring(0, -1) throws.
                    sTitle = callaza_i_sErrMsg.Substring(callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&");
                    callaza_i_sErrMsg = callaza_i_sErrMsg.Substring(0, callaza_i_sErrMsg.LastIndexOf("%"));
                    sMessage = callaza_i_sErrMsg.Substring(callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&");
                    callaza_i_sErrMsg = callaza_i_sErrMsg.Substring(0, callaza_i_sErrMsg.LastIndexOf("%"));
                    // MessageBox returns the 1-based number of the pressed button and defaults to
                    // the second button; only the first button confirms.
                    int iAnswer = CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 2, sMessage, sTitle);
                    bSucessAns = (iAnswer == 1);
                }
                else
                {
                    // Without UKJ rows, the chain starts as confirmed.
                    bSucessAns = true;
                }

                if (bSucessAns)
                {
                    if (bExistKJ)
                    {
                        callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_DELETEUdajeVozidla_03");
                        sTitle = callaza_i_sErrMsg.Substring(callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&");
                        callaza_i_sErrMsg = callaza_i_sErrMsg.Substring(0, callaza_i_sErrMsg.LastIndexOf("%"));
                        sMessage = callaza_i_sErrMsg.Substring(callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&");
                        callaza_i_sErrMsg = callaza_i_sErrMsg.Substring(0, callaza_i_sErrMsg.LastIndexOf("%"));
                        int iAnswer = CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 2, sMessage, sTitle);
                        bSucessAns = (iAnswer == 1);
                    }
                }

                if (bSucessAns)
                {
                    if (bExistUO)
                    {
                        callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_DELETEUdajeVozidla_04");
                        sTitle = callaza_i_sErrMsg.Substring(callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&");
                 
                        callaza_i_sErrMsg = callaza_i_sErrMsg.Substring(0, callaza_i_sErrMsg.LastIndexOf("%"));
                        sMessage = callaza_i_sErrMsg.Substring(callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&");
                        callaza_i_sErrMsg = callaza_i_sErrMsg.Substring(0, callaza_i_sErrMsg.LastIndexOf("%"));
                        int iAnswer = CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 2, sMessage, sTitle);
                        bSucessAns = (iAnswer == 1);
                    }
                }

                if (bSucessAns)
                { 
                    if (bExistPOI)
                    {
                        callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_DELETEUdajeVozidla_05");
                        sTitle = callaza_i_sErrMsg.Substring(callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&");
                        callaza_i_sErrMsg = callaza_i_sErrMsg.Substring(0, callaza_i_sErrMsg.LastIndexOf("%"));
                        sMessage = callaza_i_sErrMsg.Substring(callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&");
                        callaza_i_sErrMsg = callaza_i_sErrMsg.Substring(0, callaza_i_sErrMsg.LastIndexOf("%"));
                        int iAnswer = CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 2, sMessage, sTitle);
                        bSucessAns = (iAnswer == 1);
                    }
                }

                // When no dependent rows exist, a single general confirmation from resource _01 is
                // asked instead of the chain.
                if (!bExistUKJ && !bExistKJ && !bExistUO && !bExistPOI)
                {
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_DELETEUdajeVozidla_01");
                    sTitle = callaza_i_sErrMsg.Substring(callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&");
                    callaza_i_sErrMsg = callaza_i_sErrMsg.Substring(0, callaza_i_sErrMsg.LastIndexOf("%"));
                    sMessage = callaza_i_sErrMsg.Substring(callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&");
                    callaza_i_sErrMsg = callaza_i_sErrMsg.Substring(0, callaza_i_sErrMsg.LastIndexOf("%"));
                    int iAnswer = CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 2, sMessage, sTitle);
                    bSucessAns = (iAnswer == 1);
                }

                if (bSucessAns)
                {
                    // The key is parsed to an integer for the stored procedure, and its message,
                    // success or error, is shown before the form is refreshed.
                    string sRetVal = CALLAZA_m_VymazUdajeVozidla(CALLAZA_m_ParseInt(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value));
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(sRetVal, 1);

                    CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshDataSupply();
                    CALLAZA_m_ResetMatrixes();

                    CALLAZA_p_SboForm.Freeze(true);
                    // After the deletion, the form moves to the previous record of the reloaded
                    // supply.
                    CALLAZA_p_FormDataSupply.CALLAZA_m_MovePrevious();
                    CALLAZA_m_SwitchToolBarIcons(true, CALLAZA_DEMO.CALLAZA_m_CheckDemo(this, CALLAZA_p_Bussiness), true, true, true, true);
                    CALLAZA_m_SetEnabledMode();
                    CALLAZA_p_SboForm.Freeze(false);
                    CALLAZA_p_SboForm.Update();
                }
            }
            else
            {
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(sErrorMessage, 1);
            }
        }

        /// <summary>
        /// Metóda otvorí formulár CALLAZA_FDZUVP.
        /// </summary>
        private void CALLAZA_m_ACTIVEPoist()
        {
            string sErrorMessage = "";
            // Requires a key and a header check that returns "1"; either failure shows its
            // message, and nothing opens.
            if (CALLAZA_m_ExistPrimaryKey(out sErrorMessage))
            {
                if (CALLAZA_m_ExistHeader(out sErrorMessage))
                {
                    //nacitanie hodnot
                    callaza_i_bPressed_Poist = true;
                    // The flag, key and CALLAZA_EECV value are stored before CreateForm, so they
                    // are already set when CALLAZA_FDZUVP is built with this form as parent.
                    callaza_i_sIDVozidlo = CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value;
                    callaza_i_sECV = CALLAZA_p_Items["CALLAZA_EECV"].CALLAZA_p_Value;

                    CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDZUVP", this);
                }
                else
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(sErrorMessage, 1);
                }
            }
            else
            {
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(sErrorMessage, 1);
            }
        }

        /// <summary>
        /// Metóda otvorí formulár CALLAZA_FDZUVU.
        /// </summary>
        private void CALLAZA_m_ACTIVEOpravy()
        {
            string sErrorMessage = "";
            // Uses the same checks and stores the same values as CALLAZA_m_ACTIVEPoist, but opens
            // CALLAZA_FDZUVU.
            if (CALLAZA_m_ExistPrimaryKey(out sErrorMessage))
            {
                if (CALLAZA_m_ExistHeader(out sErrorMessage))
                {
                    //nacitanie hodnot
                    callaza_i_bPressed_Opravy = true;
                    callaza_i_sIDVozidlo = CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value;
                    callaza_i_sECV = CALLAZA_p_Items["CALLAZA_EECV"].CALLAZA_p_Value;

                    CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDZUVU", this);
                }
                else
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(sErrorMessage, 1);
                }
            }
            else
            {
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(sErrorMessage, 1);
            }
        }

        /// <summary>
        /// Metóda otvorí formulár CALLAZA_FDHKN.
        /// </summary>
        private void CALLAZA_m_ACTIVEKnihaJazd()
        {
            string sErrorMessage = "";
            if (CALLAZA_m_ExistPrimaryKey(out sErrorMessage))
            {
                if (CALLAZA_m_ExistHeader(out sErrorMessage))
                {
                    //nacitanie hodnot
                    callaza_i_bPressed_KnihaJazd = true;
                    callaza_i_sIDVozidlo = CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value;
                    callaza_i_sECV = CALLAZA_p_Items["CALLAZA_EECV"].CALLAZA_p_Value;
                    // Besides the key and CALLAZA_EECV, CALLAZA_CXVOD is copied. All of these are
                    // set before the later checks, so they stay set even if the screen does not
                    // open.
                    callaza_i_sXVOD = CALLAZA_p_Items["CALLAZA_CXVOD"].CALLAZA_p_Value;

                    //obdrzanie hodnot, ktore musia byt naplnene
                    CALLAZA_m_ExistMandatoryItems(out sErrorMessage);
                    // The screen opens only if both the mandatory item check and
                    // CALLAZA_m_GetNormySpotreby leave their messages empty. The message of the
                    // first failing check is shown.
                    if (sErrorMessage == "")
                    {
                        //nacitanie Noriem spotreby
                        CALLAZA_m_GetNormySpotreby(callaza_i_sIDVozidlo, out sErrorMessage);
                        if (sErrorMessage == "")
                        {
                            CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDHKN", this);
                        }
                        else
                        {
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(sErrorMessage, 1);
                        }
                    }
                    else
                    {
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(sErrorMessage, 1);
                    }
                }
                else
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(sErrorMessage, 1);
                }
            }
            else
            {
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(sErrorMessage, 1);
            }
        }

        /// <summary>
        /// Metóda zistí či existuji základné údaje o vozidle.
        /// </summary>
        private bool CALLAZA_m_ExistHeader(out string callaza_a_sErrorMessage)
        {
            bool bRetVal = false;
            callaza_a_sErrorMessage = "";
            // Select 0 runs with the key substituted, and its first column must be "1". "0" gives
            // resource _01, any other value gives _02, and no rows returns false with an empty
            // message.
            string sSQL = callaza_i_sSelectHeader.Replace("callaza_parameter", CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
            CALLAZA_DataSupply oDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(sSQL);

            if (oDataSupply.CALLAZA_p_Rows.Count > 0)
            {
                string result = oDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value;

                if (result == "0")
                {
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_ExistHeader_01");
                    callaza_a_sErrorMessage = callaza_i_sErrMsg;
                }
                else if (result == "1")
                {
                    bRetVal = true;
                }
                else if (result != "1" || result != "0")
                {
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_ExistHeader_02");
                    callaza_a_sErrorMessage = callaza_i_sErrMsg;
                }
            }
            
            oDataSupply.Dispose();
            return bRetVal;
        }
        
        /// <summary>
        /// Metóda zistí či existuje interne číslo vozidla.
        /// </summary>
        private bool CALLAZA_m_ExistPrimaryKey(out string callaza_a_sErrorMessage)
        {
            bool bRetVal = false;
            // An empty primary key value returns false with resource _01; any other value passes.
            if (CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value == "")
            {
                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_ExistPrimaryKey_01");
                callaza_a_sErrorMessage = callaza_i_sErrMsg;
            }
            else
            {
                bRetVal = true;
                callaza_a_sErrorMessage = "";
            }
            return bRetVal;
        }

        /// <summary>
        /// Metóda zistí či existuje UŽ rovnak ECV vozidla.
        /// </summary>
        private bool CALLAZA_m_ExistVozidlo(string callaza_a_sECV, out string callaza_a_sErrorMessage)
        {
            bool bRetVal = false;
            callaza_a_sErrorMessage = "";
            // Select 2 receives the normalized value, and the first column of its first row is
            // compared with the current key. For example, editing key 17 when the value belongs to
            // 17 passes, while editing 23 returns true with resource _01. No rows means no
            // duplicate.
            string sSQL = callaza_i_sSelectExistVozidlo.Replace("callaza_parameter", callaza_a_sECV);

            CALLAZA_DataSupply oDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(sSQL);

            if (oDataSupply.CALLAZA_p_Rows.Count > 0)
            {
                string result = oDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value;

                if (result != CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value)
                {
                    bRetVal = true;
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_ExistVozidlo_01");
                    callaza_a_sErrorMessage = callaza_i_sErrMsg;
                }
            }
            oDataSupply.Dispose();
            return bRetVal;
        }

        private void CALLAZA_m_ResetMatrixes()
        {
        }

        /// <summary>
        /// Metóda obnoví formulár jednotlivé údaje podľa zoznamu v CALLAZA_p_FormDataSupply.
        /// </summary>
        private void CALLAZA_m_RefreshForm()
        {
            CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshDataSupply();
            CALLAZA_m_ResetMatrixes();

            CALLAZA_p_SboForm.Freeze(true);
            CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshCurrentItemsValues();
            CALLAZA_p_SboForm.Freeze(false);

            CALLAZA_p_SboForm.Update();
        }

        /// <summary>
        /// Metóda načíta Normy spotreby podla podmienok.
        /// </summary>
        private void CALLAZA_m_GetNormySpotreby(string callaza_a_sIDVozidlo, out string callaza_a_sErrorMessage)
        {
            callaza_a_sErrorMessage = "";
            // Select 3 runs with the vehicle key; only its first row is used.
            string sSQL = callaza_i_sSelectNormySpotreby.Replace("callaza_parameter", callaza_a_sIDVozidlo);

            CALLAZA_DataSupply oDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(sSQL);

            if (oDataSupply.CALLAZA_p_Rows.Count > 0)
            {
                //po testoch vyuzivanie len P a R

                #region normy
                callaza_i_dNormaP = CALLAZA_m_ParseDecimal(oDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_EPHP"].CALLAZA_p_Value);
                // Stored values are divided by 100, so 725 becomes 7.25.
                callaza_i_dNormaP /= 100;

                callaza_i_dNormaR = CALLAZA_m_ParseDecimal(oDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_EPHR"].CALLAZA_p_Value);
                callaza_i_dNormaR /= 100;
                #endregion
            }
            else
            {
                //tu nemame nastaveni Spotr. noriem. Ziadne, takze nastavime na nuly.
                callaza_i_dNormaM = 0;
                callaza_i_dNormaI = 0;
                callaza_i_dNormaK = 0;
                callaza_i_dNormaP = 0;
                callaza_i_dNormaR = 0;
            }

            // Both P and R must be positive. A missing row leaves them at 0 and so always yields
            // resource _01, which keeps the trip-log screen closed.
            if (callaza_i_dNormaP <= 0 || callaza_i_dNormaR <= 0)
            {
                callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_GetNormySpotreby_01");
            }
            oDataSupply.Dispose();
        }

        /// <summary>
        /// Metóda vytvorí hlavicky majetku.
        /// </summary>
        private void CALLAZA_m_HandleICMajetok()
        {
            // Opens CALLAZA_FZMAJ with this form as parent, without setting
            // CALLAZA_p_PressedMajetok or the linked value.
            CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZMAJ", this);
        }

        /// <summary>
        /// Metóda vyhľadá hlavicky majetku.
        /// </summary>
        private void CALLAZA_m_HandleLinkICMajetok(string callaza_a_sItemUID)
        {
            //urcenie formulara, na ktory sa ma vratit fokus
            CALLAZA_p_CallerForm = this;
            CALLAZA_p_PressedMajetok = true;

            //zistenie s ktorym poľom sa má prácovať
            string sLinkTo = CALLAZA_p_Items[callaza_a_sItemUID].CALLAZA_p_LinkTo;
            // The pressed item's CALLAZA_p_LinkTo gives the UID of another item, and that item's
            // current value is stored for the asset form.
            callaza_i_sValueOfLinkedTo = CALLAZA_p_Items[sLinkTo].CALLAZA_p_Value;

            CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZMAJ", this);
        }
        

        /// <summary>
        /// Metóda otvorí skladovu kartu.
        /// </summary>
        private void CALLAZA_m_HandleSkladoveKarty()
        {
            try
            {
                #region najdenie zaznamu

                CALLAZA_DataSupply oDataSupply;

                // The NAS select must return exactly one row; otherwise the button does nothing.
                oDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_i_sSelectNAS);

                if (oDataSupply.CALLAZA_p_Rows.Count == 1)
                {
                    string sPred1 = oDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_ESK1"].CALLAZA_p_Value;
                    string sPred2 = oDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_ESK2"].CALLAZA_p_Value;
                    string sSkuM = oDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_ESM"].CALLAZA_p_Value;
                    string sSklUm = oDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_CSU"].CALLAZA_p_Value;
                    string sMerna = oDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_CMO"].CALLAZA_p_Value;

                    // The item code is the CALLAZA_ESK1 value + the CALLAZA_EECV value + the
                    // CALLAZA_ESK2 value. For example, "A-", "BA123" and "-B" give "A-BA123-B".
                    // Quotes are doubled before the code goes into select 5 as a literal.
                    string sSklKar = sPred1 + CALLAZA_p_Items["CALLAZA_EECV"].CALLAZA_p_Value + sPred2;

                    string sSelect = callaza_i_sSelectMaterial.Replace("callaza_parameter", sSklKar.Replace("'", "''"));
                    oDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(sSelect);

                    // Exactly one matching row counts as an existing item. No match, or more than
                    // one, leads to the create path.
                    bool bUloz = (oDataSupply.CALLAZA_p_Rows.Count == 1);

                    bool bSkuM = false;
                    string sValSkuM = "";
                    // A group is looked up only when CALLAZA_ESM is set, and it is used only if
                    // select 6 returns exactly one row.
                    if (sSkuM != "")
                    {
                        sSelect = callaza_i_sSelectSkupinaMat.Replace("callaza_parameter", sSkuM);
                        oDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(sSelect);

                        if (oDataSupply.CALLAZA_p_Rows.Count == 1)
                        {
                            sValSkuM = oDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value;
                            bSkuM = true;
                        }
                    }
                    #endregion

                    #region vyvolanie formulara

                    // The caller and the flag are set before the menu item opens the system form.
                    CALLAZA_p_CallerForm = this;
                    CALLAZA_p_PressedSklKarta = true;

                    // Menu item 3073 is activated, and the form of type 150, count 0 is then used.
                    // For an existing item, its item "5" gets the code, and item "1" is clicked.
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.ActivateMenuItem("3073");
                    if (bUloz)
                    {
                        CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(150, 0, "5", sSklKar);
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.Forms.GetFormByTypeAndCount(150, 0).Items.Item("1").Click();
                    }
                    else
                    {
                        // For a missing item, a message is shown and menu item 1282 is activated.
                        // Then the code, the optional group in "39", "N" in "13" and the optional
                        // values in "80" and "248" are filled; item "26" is clicked first whenever
                        // either of the last two values is set.
                        callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_HandleSkladoveKarty_01");
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1);

                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.ActivateMenuItem("1282");
                        CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(150, 0, "5", sSklKar);
                        if (bSkuM)
                        {
                            CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(150, 0, "39", sValSkuM);
                        }
                        CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(150, 0, "13", "N");
                        if (sSklUm != "" || sMerna != "")
                        {
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.Forms.GetFormByTypeAndCount(150, 0).Items.Item("26").Click();
                        }
                        if (sSklUm != "")
                        {
                            CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(150, 0, "80", sSklUm);
                        }
                        if (sMerna != "")
                        {
                            CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(150, 0, "248", sMerna);
                        }
                    }

                    #endregion
                }
            }
            catch (Exception ex)
            {
                // An exception here is shown in a message box instead of being rethrown, unlike
                // the other methods of this form.
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(ex.Message, 1);
            }
        }

        /// <summary>
        /// Metóda otvorí šrtruktúru skupín účtov.
        /// </summary>
        /// <param name="callaza_a_sDruhUctu">Druh účtu (M, D, MN, M3)</param>
        private void CALLAZA_m_HandleUcty(string callaza_a_sDruhUctu)
        {
            CALLAZA_p_CallerForm = this;
            // Stores the caller and the account kind, activates menu item 1538, then clicks items
            // "5" and "1" on the form of type 751, count 0, in that order.
            CALLAZA_p_PressedUcet = callaza_a_sDruhUctu;

            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.ActivateMenuItem("1538");
            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.Forms.GetFormByTypeAndCount(751, 0).Items.Item("5").Click();
            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.Forms.GetFormByTypeAndCount(751, 0).Items.Item("1").Click();
        }

        /// <summary>
        /// Metóda otestuje či existuju hodnoty článkov: CALLAZA_ESK,CALLAZA_EUM,CALLAZA_EUD,CALLAZA_EUMN,CALLAZA_EUM3,CALLAZA_EON.
        /// </summary>
        /// <param name="callaza_a_sErrorMessage">Vracia chybovú hlášku, ak sa nenašli hodnoty článkov</param>
        private void CALLAZA_m_ExistMandatoryItems(out string callaza_a_sErrorMessage)
        {
            callaza_a_sErrorMessage = "";

            // Each empty account field, and a CALLAZA_EON value that parses to 0, appends a space,
            // its localized label and a colon.
            if (CALLAZA_p_Items["CALLAZA_ESK"].CALLAZA_p_Value == "")
            {
                callaza_a_sErrorMessage = callaza_a_sErrorMessage + " " + CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_ExistMandatoryItems_02") + ":";
            }

            if (CALLAZA_p_Items["CALLAZA_EUM"].CALLAZA_p_Value == "")
            {
                callaza_a_sErrorMessage = callaza_a_sErrorMessage + " " + CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_ExistMandatoryItems_03") + ":";
            }

            if (CALLAZA_p_Items["CALLAZA_EUD"].CALLAZA_p_Value == "")
            {
                callaza_a_sErrorMessage = callaza_a_sErrorMessage + " " + CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_ExistMandatoryItems_04") + ":";
            }

            if (CALLAZA_p_Items["CALLAZA_EUMN"].CALLAZA_p_Value == "")
            {
                callaza_a_sErrorMessage = callaza_a_sErrorMessage + " " + CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_ExistMandatoryItems_05") + ":";
            }

            if (CALLAZA_p_Items["CALLAZA_EUM3"].CALLAZA_p_Value == "")
            {
                callaza_a_sErrorMessage = callaza_a_sErrorMessage + " " + CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_ExistMandatoryItems_11") + ":";
            }

            if (CALLAZA_m_ParseDecimal(CALLAZA_p_Items["CALLAZA_EON"].CALLAZA_p_ValueConverted) == 0)
            {
                callaza_a_sErrorMessage = callaza_a_sErrorMessage + " " + CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_ExistMandatoryItems_07") + ":";
            }

            // If anything is missing, header text _01 is put in front. For example, with
            // CALLAZA_ESK and CALLAZA_EON missing, the result is header + " " + label02 + ":" + "
            // " + label07 + ":".
            if (callaza_a_sErrorMessage != "")
            {
                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_ExistMandatoryItems_01");
                callaza_a_sErrorMessage = callaza_i_sErrMsg + callaza_a_sErrorMessage;
            }
            else
            {
                //nastavenie hodnot
                callaza_i_sSklKarta = CALLAZA_p_Items["CALLAZA_ESK"].CALLAZA_p_Value;
                // Only when every check passes are the stock item, the CALLAZA_EUD account and the
                // tank value copied, and CALLAZA_p_IsNormaK set to false. CALLAZA_EUM,
                // CALLAZA_EUMN and CALLAZA_EUM3 are checked but not stored.
                callaza_i_sUcetZasob = CALLAZA_p_Items["CALLAZA_EUD"].CALLAZA_p_Value;
                callaza_i_dON = CALLAZA_m_ParseDecimal(CALLAZA_p_Items["CALLAZA_EON"].CALLAZA_p_ValueConverted);
                callaza_i_bIsNormaK = false;
            }
        }

        #endregion

    }
}
