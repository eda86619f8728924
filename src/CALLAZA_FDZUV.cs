/*
 * Drives one vehicle-record form. It loads its SQL templates once, shows records through the base
 * form's data supply, and turns toolbar menus and button presses into establish, update, delete
 * and browse steps on the CALLAZA_AZUV user table. A new record is established in the table as
 * soon as the add menu runs, filled in and written when item "1" is pressed, and deleted again on
 * close if it was never saved. Other buttons open linked forms with this instance as parent, after
 * storing the vehicle key, ECV, flags and norms in fields that public properties expose. Every SQL
 * template carries the token callaza_parameter, which is replaced by a key or text just before the
 * query runs.
 */
using System;
using System.Collections;
using System.Data;
using SAPbouiCOM;
using CALLAZA.Base;
using CALLAZA.Base.AddOn;
using CALLAZA.Base.Bussiness;
using CALLAZA.Base.DataSupply;
using CALLAZA.Base.Form;
using CALLAZA.Base.StoredProcs;
using CALLAZA.Base.Record;

namespace CALLAZA.AUTOMOBILY
{
    /// <summary>
    /// Form class whose overrides receive the item and menu events passed on by the base
    /// CALLAZA_Form. Each override does its own work first and then always calls the base handler,
    /// which sets BubbleEvent.
    /// </summary>
    public class CALLAZA_FDZUV : CALLAZA_Form
    {
        #region CALLAZA_FDZUV - Definice property
        /// <summary>
        /// Add-on passed to the constructor. CALLAZA_p_AddOn returns it, and CALLAZA_p_Bussiness
        /// reads through it, so neither works until the constructor body has stored it.
        /// </summary>
        private CALLAZA_AddOn callaza_i_clsAddOn;
        private decimal callaza_i_dNormaM = 0;
        private decimal callaza_i_dNormaI = 0;
        private decimal callaza_i_dNormaK = 0;
        private decimal callaza_i_dNormaP = 0;
        private decimal callaza_i_dNormaR = 0;
        /// <summary>
        /// Value of CALLAZA_EON, cached by CALLAZA_m_ExistMandatoryItems only when every mandatory
        /// item is filled. It is exposed as CALLAZA_p_Nadrz.
        /// </summary>
        private decimal callaza_i_dON = 0;
        /// <summary>
        /// Set to true just before the matching form is created or the matching link is followed.
        /// The shown code never sets them back to false; only the public setters can.
        /// </summary>
        private bool callaza_i_bPressed_Poist = false;
        private bool callaza_i_bPressed_Opravy = false;
        private bool callaza_i_bPressed_KnihaJazd = false;
        private bool callaza_i_bPressed_SklKarta = false;
        private bool callaza_i_bPressed_Majetok = false;
        /// <summary>
        /// True only when, at load, the ExistMaj1 query returns "Y" and the ExistMaj2 query then
        /// returns "2". It gates the CALLAZA_BICM and CALLAZA_NICM buttons.
        /// </summary>
        private bool callaza_i_bExistAddOnMaj = false;
        /// <summary>
        /// Key for CurrentFormName and for every localized message lookup in this class, so it must
        /// match the name the language file uses.
        /// </summary>
        private string callaza_i_sFormName = "CALLAZA_FDZUV";
        /// <summary>
        /// Shared scratch for the last localized message. Many methods overwrite it, so its value
        /// is only meaningful right after it is set.
        /// </summary>
        private string callaza_i_sErrMsg = String.Empty;
        /// <summary>
        /// Table name passed to establish, update and delete. The find form gets it with an "@"
        /// prefix.
        /// </summary>
        private string callaza_i_sUserTableName = "CALLAZA_AZUV";
        /// <summary>
        /// Vehicle key and ECV, copied from the shown record when one of the three child-form
        /// buttons passes its checks. They keep that record's values even if the form later browses
        /// elsewhere.
        /// </summary>
        private string callaza_i_sIDVozidlo = "";
        private string callaza_i_sIDOprava = "";
        private string callaza_i_sECV = "";
        /// <summary>
        /// Written into CALLAZA_CKNS for every new record and used as the U_CALLAZA_KNS filter in
        /// the find form. Because of this, the find list only shows records created with this same
        /// value.
        /// </summary>
        private string callaza_i_sKAT = "O";
        /// <summary>
        /// True by default. CALLAZA_m_ExistMandatoryItems sets it to whether CALLAZA_CKS is "Y".
        /// </summary>
        private bool callaza_i_bIsNormaK = true;
        /// <summary>
        /// Value of the item named by the pressed link button's LinkTo. It is stored just before
        /// CALLAZA_FZMAJ is created.
        /// </summary>
        private string callaza_i_sValueOfLinkedTo = "";
        /// <summary>
        /// One of "M", "D", "MN" or "M3". It records which of the four account buttons or account
        /// links was used last.
        /// </summary>
        private string callaza_i_sPressed_Ucet = "";
        /// <summary>
        /// Cached from CALLAZA_ESK and CALLAZA_EUD only when the mandatory check passes. A failed
        /// check leaves the earlier values in place.
        /// </summary>
        private string callaza_i_sSklKarta = "";
        private string callaza_i_sUcetZasob = "";
        /// <summary>
        /// Copied from CALLAZA_CXVOD in CALLAZA_m_ACTIVEKnihaJazd before the later checks run, so
        /// it is set even when those checks fail.
        /// </summary>
        private string callaza_i_sXVOD = "";
        /// <summary>
        /// SQL texts read once in the constructor, each by a fixed position 0 to 16 in the form's
        /// XML source. Reordering the XML entries changes which query each feature runs.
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

        #region CALLAZA_FDZUV - Constructors
        /// <summary>
        /// The base constructor runs first with the same arguments. This body then stores the
        /// add-on and loads all templates, so they are ready before any event arrives.
        /// </summary>
        public CALLAZA_FDZUV(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject) : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            // This assignment must stay first. CALLAZA_p_Bussiness reads through CALLAZA_p_AddOn,
            // which returns this field, so the template loads below would hit a null reference
            // without it.
            this.callaza_i_clsAddOn = callaza_a_clsAddOn;
            // Positions used here: 0 header check, 1 form data, 2 duplicate ECV, 3 norms, 4
            // settings row, 5 stock item, 6 item group, 7 and 8 the CALLAZA_CKS checks, 9 and 10
            // the ExistMaj checks, 11 to 14 the delete checks.
            this.callaza_i_sSelectHeader = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 0);
            this.callaza_i_sSelectUdajeVozidla = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 1);
            this.callaza_i_sSelectExistVozidlo = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 2);
            this.callaza_i_sSelectNormySpotreby = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 3);
            this.callaza_i_sSelectNAS = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 4);
            this.callaza_i_sSelectMaterial = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 5);
            this.callaza_i_sSelectSkupinaMat = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 6);
            this.callaza_i_sSelectNeuctJazdaK = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 7);
            this.callaza_i_sSelectNeuctJazdaNotK = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 8);
            this.callaza_i_sSelectExistMaj1 = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 9);
            this.callaza_i_sSelectExistMaj2 = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 10);
            this.callaza_i_sSelectExistKJ = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 11);
            this.callaza_i_sSelectExistUKJ = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 12);
            this.callaza_i_sSelectExistUO = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 13);
            this.callaza_i_sSelectExistPOI = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 14);
            this.callaza_i_sSelectNeuctJazdaKatO = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 15);
            this.callaza_i_sSelectNeuctJazdaKatN = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 16);
        }
        #endregion

        #region CALLAZA_FDZUV - Properties
        /// <summary>
        /// CALLAZA_p_Bussiness is fetched through the add-on on every access rather than cached in
        /// a field.
        /// </summary>
        public CALLAZA_AddOn CALLAZA_p_AddOn { get { return callaza_i_clsAddOn; } }
        public CALLAZA_Bussiness CALLAZA_p_Bussiness { get { return CALLAZA_p_AddOn.CALLAZA_p_Bussiness; } }
        /// <summary>
        /// Public setters let code outside this class reset the flags and replace the captured key,
        /// repair ID and ECV.
        /// </summary>
        public bool CALLAZA_p_PressedPoist { get { return callaza_i_bPressed_Poist; } set { callaza_i_bPressed_Poist = value; } }
        public bool CALLAZA_p_PressedOpravy { get { return this.callaza_i_bPressed_Opravy; } set { this.callaza_i_bPressed_Opravy = value;  } }
        public bool CALLAZA_p_PressedKnihaJazd { get { return this.callaza_i_bPressed_KnihaJazd; } set { this.callaza_i_bPressed_KnihaJazd = value; } }
        public string CALLAZA_p_IDVozidlo { get { return callaza_i_sIDVozidlo; } set { this.callaza_i_sIDVozidlo = value; } }
        public string CALLAZA_p_IDOprava { get { return this.callaza_i_sIDOprava; } set { this.callaza_i_sIDOprava = value; } }
        public string CALLAZA_p_ECV { get { return callaza_i_sECV; } set { this.callaza_i_sECV = value; } }
        /// <summary>
        /// Read-only results of CALLAZA_m_GetNormySpotreby and CALLAZA_m_ExistMandatoryItems. They
        /// hold what the last run left, not necessarily the shown record's values.
        /// </summary>
        public decimal CALLAZA_p_NormaM { get { return this.callaza_i_dNormaM; } }
        public decimal CALLAZA_p_NormaI { get { return this.callaza_i_dNormaI; } }
        public decimal CALLAZA_p_NormaK { get { return this.callaza_i_dNormaK; } }
        public decimal CALLAZA_p_NormaP { get { return this.callaza_i_dNormaP; } }
        public decimal CALLAZA_p_NormaR { get { return this.callaza_i_dNormaR; } }
        public string CALLAZA_p_KAT { get { return this.callaza_i_sKAT; } }
        public bool CALLAZA_p_IsNormaK { get { return this.callaza_i_bIsNormaK; } }
        public decimal CALLAZA_p_Nadrz { get { return callaza_i_dON; } }
        public string CALLAZA_p_ValueOfLinkedTo { get { return this.callaza_i_sValueOfLinkedTo; } set { this.callaza_i_sValueOfLinkedTo = value; } }
        public bool CALLAZA_p_PressedMajetok { get { return this.callaza_i_bPressed_Majetok; } set { this.callaza_i_bPressed_Majetok = value; } }
        public bool CALLAZA_p_PressedSklKarta { get { return this.callaza_i_bPressed_SklKarta; } set { this.callaza_i_bPressed_SklKarta = value; } }
        public string CALLAZA_p_PressedUcet { get { return this.callaza_i_sPressed_Ucet; } set { this.callaza_i_sPressed_Ucet = value; } }
        public string CALLAZA_p_SklKarta { get { return this.callaza_i_sSklKarta; } }
        public string CALLAZA_p_UcetZasob { get { return this.callaza_i_sUcetZasob; } }
        public string CALLAZA_p_XVOD { get { return this.callaza_i_sXVOD; } }
        #endregion

        #region CALLAZA_FDZUV - Override events
        /// <summary>
        /// Loads this form's data before the base load event runs.
        /// </summary>
        protected override void CALLAZA_m_FormLoadEvent()
        {
            this.CALLAZA_m_LoadForm();
            base.CALLAZA_m_FormLoadEvent();
        }
        /// <summary>
        /// Marks this form as current in the add-on. The four navigation handlers compare
        /// CurrentFormName with this name and do nothing when another form was activated last.
        /// </summary>
        protected override void CALLAZA_m_FORM_ACTIVATE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            this.CALLAZA_p_AddOn.CALLAZA_p_CurrentFormName = this.callaza_i_sFormName;
            base.CALLAZA_m_FORM_ACTIVATE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            switch (pVal.ItemUID)
            {
                // Item "1" in update mode writes the changes before the press is processed. In add
                // mode the save happens after the action instead, in the BeforeActionFALSE
                // handler.
                case "1":
                    if (pVal.FormMode == (int)BoFormMode.fm_UPDATE_MODE)
                    {
                        this.CALLAZA_m_MODIFYUdajeVozidla();
                    }
                    break;
                // Item "5" deletes only while the form is in OK mode.
                case "5":
                    if (pVal.FormMode == (int)BoFormMode.fm_OK_MODE)
                    {
                        this.CALLAZA_m_DELETEUdajeVozidla();
                    }
                    break;
                // The three folder items switch the form to pane level 1, 2 or 3.
                case "CALLAZA_FTU":
                    this.CALLAZA_p_SboForm.PaneLevel = 1;
                    break;
                case "CALLAZA_FLE":
                    this.CALLAZA_p_SboForm.PaneLevel = 2;
                    break;
                case "CALLAZA_FUC":
                    this.CALLAZA_p_SboForm.PaneLevel = 3;
                    break;
                // Buttons that open other windows act only when CALLAZA_EECV has a value.
                // CALLAZA_BICM also needs the flag computed in CALLAZA_m_LoadForm.
                case "CALLAZA_BICM":
                    if (this.callaza_i_bExistAddOnMaj)
                    {
                        if (this.CALLAZA_p_Items["CALLAZA_EECV"].CALLAZA_p_Value != "")
                        {
                            this.CALLAZA_m_HandleICMajetok();
                        }
                    }
                    break;
                case "CALLAZA_BSK":
                    if (this.CALLAZA_p_Items["CALLAZA_EECV"].CALLAZA_p_Value != "")
                    {
                        this.CALLAZA_m_HandleSkladoveKarty();
                    }
                    break;
                // The four account buttons differ only in the code they pass. That code lands in
                // CALLAZA_p_PressedUcet before the account window opens.
                case "CALLAZA_BUM":
                    if (this.CALLAZA_p_Items["CALLAZA_EECV"].CALLAZA_p_Value != "")
                    {
                        this.CALLAZA_m_HandleUcty("M");
                    }
                    break;
                case "CALLAZA_BUD":
                    if (this.CALLAZA_p_Items["CALLAZA_EECV"].CALLAZA_p_Value != "")
                    {
                        this.CALLAZA_m_HandleUcty("D");
                    }
                    break;
                case "CALLAZA_BUMN":
                    if (this.CALLAZA_p_Items["CALLAZA_EECV"].CALLAZA_p_Value != "")
                    {
                        this.CALLAZA_m_HandleUcty("MN");
                    }
                    break;
                case "CALLAZA_BUM3":
                    if (this.CALLAZA_p_Items["CALLAZA_EECV"].CALLAZA_p_Value != "")
                    {
                        this.CALLAZA_m_HandleUcty("M3");
                    }
                    break;
                // The three child-form buttons act only in OK mode. Each one still runs its own
                // key and header checks before opening anything.
                case "CALLAZA_BPO":
                    if (pVal.FormMode == (int)BoFormMode.fm_OK_MODE)
                    {
                        this.CALLAZA_m_ACTIVEPoist();
                    }
                    break;
                case "CALLAZA_BUO":
                    if (pVal.FormMode == (int)BoFormMode.fm_OK_MODE)
                    {
                        this.CALLAZA_m_ACTIVEOpravy();
                    }
                    break;
                case "CALLAZA_BKJ":
                    if (pVal.FormMode == (int)BoFormMode.fm_OK_MODE)
                    {
                        this.CALLAZA_m_ACTIVEKnihaJazd();
                    }
                    break;
                // The link for CALLAZA_NICM is gated by the same load-time flag as CALLAZA_BICM.
                case "CALLAZA_NICM":
                    if (this.callaza_i_bExistAddOnMaj)
                    {
                        this.CALLAZA_m_HandleLinkICMajetok(pVal.ItemUID);
                    }
                    break;
                // Link buttons set this form as caller and set the flag or account code first.
                // Only then do they open the linked SAP object of the given type through
                // CALLAZA_m_LinkToBObject.
                case "CALLAZA_NSK":
                    this.CALLAZA_p_CallerForm = this;
                    this.CALLAZA_p_PressedSklKarta = true;
                    this.CALLAZA_p_Bussiness.CALLAZA_m_LinkToBObject(this.CALLAZA_p_SboForm,pVal.ItemUID,BoLinkedObject.lf_Items);
                    break;
                case "CALLAZA_NUM":
                    this.CALLAZA_p_CallerForm = this;
                    this.CALLAZA_p_PressedUcet = "M";
                    this.CALLAZA_p_Bussiness.CALLAZA_m_LinkToBObject(this.CALLAZA_p_SboForm, pVal.ItemUID, BoLinkedObject.lf_GLAccounts);
                    break;
                case "CALLAZA_NUD":
                    this.CALLAZA_p_CallerForm = this;
                    this.CALLAZA_p_PressedUcet = "D";
                    this.CALLAZA_p_Bussiness.CALLAZA_m_LinkToBObject(this.CALLAZA_p_SboForm, pVal.ItemUID, BoLinkedObject.lf_GLAccounts);
                    break;
                case "CALLAZA_NUMN":
                    this.CALLAZA_p_CallerForm = this;
                    this.CALLAZA_p_PressedUcet = "MN";
                    this.CALLAZA_p_Bussiness.CALLAZA_m_LinkToBObject(this.CALLAZA_p_SboForm, pVal.ItemUID, BoLinkedObject.lf_GLAccounts);
                    break;
                case "CALLAZA_NUM3":
                    this.CALLAZA_p_CallerForm = this;
                    this.CALLAZA_p_PressedUcet = "M3";
                    this.CALLAZA_p_Bussiness.CALLAZA_m_LinkToBObject(this.CALLAZA_p_SboForm, pVal.ItemUID, BoLinkedObject.lf_GLAccounts);
                    break;
                default:
                    break;
            }
            base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            switch (pVal.ItemUID)
            {
                // Adding runs after SAP has processed the press of item "1" in add mode. Updating,
                // by contrast, runs before the press.
                case "1":
                    if (pVal.FormMode == (int)BoFormMode.fm_ADD_MODE)
                    {
                        this.CALLAZA_m_ADDUdajeVozidla();
                    }
                    break;
                default:
                    break;
            }
            base.CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }
        protected override void CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            // doReset true means the combo is marked changed at the end. It becomes false only
            // when a CALLAZA_CKS change is refused and reverted.
            bool doReset = true;

            // Without a primary key there is no record to check, so any combo is simply marked
            // changed.
            if (this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value != "")
            {
                switch (pVal.ItemUID)
                {
                    // The new value picks the query. "Y" uses template 7 and anything else uses
                    // template 8; both are filled with the record key.
                    case "CALLAZA_CKS":
                        #region CALLAZA_CKS
                        try
                        {
                            string selectNeuctJazda = "";

                            if (this.CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_Value == "Y")
                            {
                                // tankovacia karta
                                selectNeuctJazda = this.callaza_i_sSelectNeuctJazdaK.Replace("callaza_parameter", this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
                            }
                            else
                            {
                                // nakladni karta
                                selectNeuctJazda = this.callaza_i_sSelectNeuctJazdaNotK.Replace("callaza_parameter", this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
                            }

                            CALLAZA_DataSupply dsNeuctJazda = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(selectNeuctJazda);
                            // A first cell other than "0" refuses the change, while an empty
                            // result or "0" accepts it. For example, a cell of "3" shows the
                            // message and flips the combo back, so CALLAZA_CKS is not marked
                            // changed.
                            if (dsNeuctJazda.CALLAZA_p_Rows.Count > 0)
                            {
                                if (dsNeuctJazda.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value != "0")
                                {
                                    doReset = false;

                                    this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_COMBO_SELECT_BeforeActionFALSE_01");
                                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg);

                                    // Reverting sets the opposite of the value just chosen: "Y"
                                    // becomes "N" and anything else becomes "Y".
                                    if (this.CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_Value == "Y")
                                    {
                                        // nakladni karta
                                        this.CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(pVal.FormUID, pVal.ItemUID, "N");
                                    }
                                    else
                                    {
                                        // tankovacia karta
                                        this.CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(pVal.FormUID, pVal.ItemUID, "Y");
                                    }
                                }
                            }
                            dsNeuctJazda.Dispose();

                        }
                        catch (Exception ex)
                        {
                            throw ex;
                        }
                        #endregion
                        break;
                    default:
                        break;
                }
            }

            // Flags the item so the next add or update includes it among the changed items.
            if (doReset)
            {
                this.CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged = true;
            }

            base.CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }
        protected override void CALLAZA_m_VALIDATE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            // Every validated item is flagged changed whether or not its text differs, so it is
            // counted among the changed items sent by the add and modify paths.
            this.CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged = true;
            base.CALLAZA_m_VALIDATE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }
        protected override void CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            // A record that the add menu only established and the user never saved is deleted on
            // close. This removes the row created by CALLAZA_m_RecordEstablish.
            if (this.CALLAZA_p_FormDataProcess.CALLAZA_p_RecordOnlyEstablished)
            {
                this.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordDelete(this.callaza_i_sUserTableName, this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
            }
            // Cleared on close so the caller reference does not outlive the form.
            this.CALLAZA_p_CallerForm = null;

            base.CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }
        protected override void CALLAZA_m_RecordAdd_BeforeActionTRUE(ref MenuEvent pVal, out bool BubbleEvent)
        {
            string errMsg = "";

            // When the demo check fails, errMsg carries its text and no record is established.
            if (CALLAZA_DEMO.CALLAZA_m_CheckDemo(this, this.CALLAZA_p_Bussiness, out errMsg))
            {
                // All six toolbar icons are switched off while the new record is prepared.
                this.CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);

                // Clicking the first folder runs this form's own item-press handler, which sets
                // pane level 1.
                this.CALLAZA_p_Items["CALLAZA_FTU"].CALLAZA_m_Click();

                // Freezing stops repaints while every item is blanked. The changed flags are then
                // cleared so the blanking itself does not count as an edit.
                this.CALLAZA_p_SboForm.Freeze(true);
                foreach (CALLAZA_Item Item in this.CALLAZA_p_Items)
                {
                    Item.CALLAZA_p_Value = "";
                }

                this.CALLAZA_p_Items.CALLAZA_m_ResetItemsChangedProperty();

                this.CALLAZA_m_ResetMatrixes();

                this.CALLAZA_p_SboForm.Freeze(false);
                #region navrat k poslednej het. next/nas
                {
                    try
                    {
                        // Defaults come from the settings query only when it returns exactly one
                        // row. With no rows or several, the new record keeps its blank items.
                        CALLAZA_DataSupply dsNAS = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(this.callaza_i_sSelectNAS);

                        if (dsNAS.CALLAZA_p_Rows.Count == 1)
                        {
                            // An empty EXDV leaves CALLAZA_CXDV blank. EXPAL is copied as read,
                            // CALLAZA_CKNS gets callaza_i_sKAT, and CALLAZA_CKS starts as "Y".
                            if (dsNAS.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_EXDV"].CALLAZA_p_Value != "")
                            {
                                this.CALLAZA_p_Items["CALLAZA_CXDV"].CALLAZA_p_Value = dsNAS.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_EXDV"].CALLAZA_p_Value;
                            }
                            this.CALLAZA_p_Items["CALLAZA_CXPAL"].CALLAZA_p_Value = dsNAS.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_EXPAL"].CALLAZA_p_Value;
                            this.CALLAZA_p_Items["CALLAZA_CKNS"].CALLAZA_p_Value = callaza_i_sKAT;
                            // KS - Karta tankovacia
                            this.CALLAZA_p_Items["CALLAZA_CKS"].CALLAZA_p_Value = "Y";

                            // Puts the cursor on CALLAZA_EECV, the item the form browses by.
                            this.CALLAZA_p_Items["CALLAZA_EECV"].CALLAZA_p_SboItem.Click(BoCellClickType.ct_Regular);
                        }
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                }
                #endregion
                string errorMsg = "";
                // The row is created now, before the user types anything. On success the out
                // string holds the new key, which becomes the primary key used by later updates,
                // checks and the close handler.
                CALLAZA_RecordResult result = this.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordEstablish(this.callaza_i_sUserTableName, out errorMsg, this.CALLAZA_p_ItemsChanged, this.CALLAZA_p_AdditiveValues);
                if (!result.CALLAZA_p_IsError)
                {
                    this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value = errorMsg;

                    // Cleared so additive values from before the establish are not sent again with
                    // the later update.
                    this.CALLAZA_p_AdditiveValues.Clear();

                    this.CALLAZA_m_SetEnabledMode();

                    this.CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshDataSupply();
                }
                else
                {
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(result.CALLAZA_p_ErrorDescription);
                }
            }
            else
            {
                // we are in demo mode and we just exceeded the permitted number of records
                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(errMsg);
                // On a failed demo check the second toolbar icon stays off and the form returns to
                // OK mode.
                this.CALLAZA_m_SwitchToolBarIcons(true, false, true, true, true, true);
                this.CALLAZA_m_ModeOk();
            }
            base.CALLAZA_m_RecordAdd_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }
        protected override void CALLAZA_m_RecordFirst_BeforeActionTRUE(ref MenuEvent pVal, out bool BubbleEvent)
        {
            // Navigation acts only for the current form. It freezes the form, moves, unfreezes,
            // recomputes which link fields are enabled from the new record, and redraws.
            if (this.CALLAZA_p_AddOn.CALLAZA_p_CurrentFormName == this.callaza_i_sFormName)
            {
                this.CALLAZA_m_ResetMatrixes();
                this.CALLAZA_p_SboForm.Freeze(true);

                this.CALLAZA_p_FormDataSupply.CALLAZA_m_MoveFirst();

                this.CALLAZA_p_SboForm.Freeze(false);

                this.CALLAZA_m_SetEnabledMode();
                this.CALLAZA_p_SboForm.Update();
            }

            base.CALLAZA_m_RecordFirst_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }
        protected override void CALLAZA_m_RecordPrevious_BeforeActionTRUE(ref MenuEvent pVal, out bool BubbleEvent)
        {
            if (this.CALLAZA_p_AddOn.CALLAZA_p_CurrentFormName == this.callaza_i_sFormName)
            {
                this.CALLAZA_m_ResetMatrixes();
                this.CALLAZA_p_SboForm.Freeze(true);

                // Records are indexed from 0. At index 0 the move is refused and the BOF text is
                // shown in the status bar.
                if (this.CALLAZA_p_FormDataSupply.CALLAZA_p_CurrentRecord == 0)
                {
                    this.CALLAZA_p_AddOn.CALLAZA_p_Message = this.CALLAZA_p_Bussiness.CALLAZA_p_MessageBOF;
                    this.CALLAZA_p_AddOn.CALLAZA_m_SetStatusBarMessage(BoMessageTime.bmt_Short);
                }
                else
                {
                    this.CALLAZA_p_FormDataSupply.CALLAZA_m_MovePrevious();
                }

                this.CALLAZA_p_SboForm.Freeze(false);

                this.CALLAZA_m_SetEnabledMode();
                this.CALLAZA_p_SboForm.Update();
            }

            base.CALLAZA_m_RecordPrevious_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }
        protected override void CALLAZA_m_RecordNext_BeforeActionTRUE(ref MenuEvent pVal, out bool BubbleEvent)
        {
            if (this.CALLAZA_p_AddOn.CALLAZA_p_CurrentFormName == this.callaza_i_sFormName)
            {
                this.CALLAZA_m_ResetMatrixes();
                this.CALLAZA_p_SboForm.Freeze(true);

                // With 5 records the last index is 4, so Next at index 4 shows the EOF text and
                // stays on that record.
                if (this.CALLAZA_p_FormDataSupply.CALLAZA_p_CurrentRecord == this.CALLAZA_p_FormDataSupply.CALLAZA_p_RecordCount - 1)
                {
                    this.CALLAZA_p_AddOn.CALLAZA_p_Message = this.CALLAZA_p_Bussiness.CALLAZA_p_MessageEOF;
                    this.CALLAZA_p_AddOn.CALLAZA_m_SetStatusBarMessage(BoMessageTime.bmt_Short);
                }
                else
                {
                    this.CALLAZA_p_FormDataSupply.CALLAZA_m_MoveNext();
                }

                this.CALLAZA_p_SboForm.Freeze(false);

                this.CALLAZA_m_SetEnabledMode();
                this.CALLAZA_p_SboForm.Update();
            }

            base.CALLAZA_m_RecordNext_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }
        protected override void CALLAZA_m_RecordLast_BeforeActionTRUE(ref MenuEvent pVal, out bool BubbleEvent)
        {
            if (this.CALLAZA_p_AddOn.CALLAZA_p_CurrentFormName == this.callaza_i_sFormName)
            {
                this.CALLAZA_m_ResetMatrixes();
                this.CALLAZA_p_SboForm.Freeze(true);

                this.CALLAZA_p_FormDataSupply.CALLAZA_m_MoveLast();

                this.CALLAZA_p_SboForm.Freeze(false);

                this.CALLAZA_m_SetEnabledMode();
                this.CALLAZA_p_SboForm.Update();
            }

            base.CALLAZA_m_RecordLast_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }
        protected override void CALLAZA_m_RecordFind_BeforeActionFALSE(ref MenuEvent pVal, out bool BubbleEvent)
        {
            // pre povodny mod (ok) zastav update - iba find bude upraveny
            this.CALLAZA_m_ModeOk();

            this.CALLAZA_p_CallerForm = this;

            // The find form gets this form as parent. Its key column "ID" maps to U_CALLAZA_ZUV,
            // and three captions from the language file map to U_CALLAZA_ECV, U_CALLAZA_TZN and
            // U_CALLAZA_XVOD.
            CALLAZA_FIND1 objFind1 = (CALLAZA_FIND1)this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FIND1", this);
            objFind1.CALLAZA_p_fndColNamePrimaryKey = "ID";
            objFind1.CALLAZA_p_fndColName2 = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_RecordFind_BeforeActionFALSE_01");
            objFind1.CALLAZA_p_fndColName3 = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_RecordFind_BeforeActionFALSE_02");
            objFind1.CALLAZA_p_fndColName4 = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_RecordFind_BeforeActionFALSE_03");
            objFind1.CALLAZA_p_fndColMappingPrimaryKey = "U_CALLAZA_ZUV";
            objFind1.CALLAZA_p_fndColMapping2 = "U_CALLAZA_ECV";
            objFind1.CALLAZA_p_fndColMapping3 = "U_CALLAZA_TZN";
            objFind1.CALLAZA_p_fndColMapping4 = "U_CALLAZA_XVOD";
            // SAP Business One addresses user tables with an "@" prefix in SQL. The single
            // condition limits the list to rows whose U_CALLAZA_KNS equals callaza_i_sKAT.
            objFind1.CALLAZA_p_fndTableName = "@" + this.callaza_i_sUserTableName;
            objFind1.CALLAZA_p_fndConditions.Clear();
            objFind1.CALLAZA_p_fndConditions.Add("U_CALLAZA_KNS", callaza_i_sKAT);
            // Records are loaded only after the table, columns and conditions are all set.
            objFind1.CALLAZA_m_fndLoadRecords();

            base.CALLAZA_m_RecordFind_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }
        #endregion

        #region CALLAZA_FDZUV - Form methods
        private void CALLAZA_m_LoadForm()
        {
            try
            {
                // The second toolbar icon is on only while the demo check passes. The other five
                // are always on after loading.
                this.CALLAZA_m_SwitchToolBarIcons(true, CALLAZA_DEMO.CALLAZA_m_CheckDemo(this, this.CALLAZA_p_Bussiness), true, true, true, true);
                this.CALLAZA_p_AddOn.CALLAZA_m_SetFormFocus(this.callaza_i_sFormName, this.CALLAZA_p_Items["CALLAZA_FOCUS"]);

                // Two queries run in order. The first must return "Y", and only then is the second
                // run; it must return "2". Any other result leaves the flag false.
                this.callaza_i_bExistAddOnMaj = this.CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(this.callaza_i_sSelectExistMaj1) == "Y";
                if (this.callaza_i_bExistAddOnMaj)
                {
                    this.callaza_i_bExistAddOnMaj = this.CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(this.callaza_i_sSelectExistMaj2) == "2";
                }

                // aby ked DataBrowser bol pouzity (odoslany do Window Manager-a) kurzor aktivity bol vo formulari
                if (!this.CALLAZA_p_SboForm.Selected)
                {
                    this.CALLAZA_p_SboForm.Select();
                }
                // Focus goes to CALLAZA_FOCUS, the same item registered with
                // CALLAZA_m_SetFormFocus above.
                this.CALLAZA_p_SboForm.ActiveItem = "CALLAZA_FOCUS";
                // pouzije sa tabelarny element pre nastavenie poradia zobrazenia 
                this.CALLAZA_p_SboForm.DataBrowser.BrowseBy = "CALLAZA_EECV";

                // reset matrixov
                this.CALLAZA_m_ResetMatrixes();

                // display custom description
                this.CALLAZA_p_Bussiness.CALLAZA_m_SetItemDisplayDesc("CALLAZA_CXVOD");

                // zobraz prvy zaznam
                // loadne sa prvy zaznam a inicializuje sa Enabled/Disableds
                this.CALLAZA_p_FormDataSupply.CALLAZA_m_GetDataSupply(this.callaza_i_sSelectUdajeVozidla);
                this.CALLAZA_m_ModeOk();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Each of the six linked fields is enabled only while it holds a value and disabled while
        /// empty. For example, CALLAZA_ESK empty and CALLAZA_EUM "A100" gives ESK disabled and EUM
        /// enabled. It runs after every move, add, modify and delete, so the state follows the
        /// shown record.
        /// </summary>
        public void CALLAZA_m_SetEnabledMode()
        {
            ArrayList enableFields = new ArrayList();
            ArrayList disableFields = new ArrayList();

            if (CALLAZA_p_Items["CALLAZA_EICM"].CALLAZA_p_Value != "")
            {
                enableFields.Add("CALLAZA_EICM");
            }
            else
            {
                disableFields.Add("CALLAZA_EICM");
            }

            if (CALLAZA_p_Items["CALLAZA_ESK"].CALLAZA_p_Value != "")
            {
                enableFields.Add("CALLAZA_ESK");
            }
            else
            {
                disableFields.Add("CALLAZA_ESK");
            }

            if (CALLAZA_p_Items["CALLAZA_EUM"].CALLAZA_p_Value != "")
            {
                enableFields.Add("CALLAZA_EUM");
            }
            else
            {
                disableFields.Add("CALLAZA_EUM");
            }

            if (CALLAZA_p_Items["CALLAZA_EUD"].CALLAZA_p_Value != "")
            {
                enableFields.Add("CALLAZA_EUD");
            }
            else
            {
                disableFields.Add("CALLAZA_EUD");
            }

            if (CALLAZA_p_Items["CALLAZA_EUMN"].CALLAZA_p_Value != "")
            {
                enableFields.Add("CALLAZA_EUMN");
            }
            else
            {
                disableFields.Add("CALLAZA_EUMN");
            }

            if (CALLAZA_p_Items["CALLAZA_EUM3"].CALLAZA_p_Value != "")
            {
                enableFields.Add("CALLAZA_EUM3");
            }
            else
            {
                disableFields.Add("CALLAZA_EUM3");
            }

            // Each item lands in exactly one of the two lists. The disabled list is applied before
            // the enabled one.
            this.CALLAZA_m_SwitchItemsEnable(disableFields, false);
            this.CALLAZA_m_SwitchItemsEnable(enableFields, true);
        }
        private void CALLAZA_m_TlacUdajeVozidla()
        { }
        /// <summary>
        /// Deletes through sp_CALLAZA_AU_DeleteUdajeVozidla with the integer key as its only
        /// parameter. It returns text for the caller to show: the localized success message, or the
        /// procedure's error description.
        /// </summary>
        private string CALLAZA_m_VymazUdajeVozidla(int callaza_a_sVozidloID)
        {
            string result = "";

            try
            {
                // spusti stored procedure 
                ArrayList paramValues = new ArrayList();
                paramValues.Add(callaza_a_sVozidloID);

                CALLAZA_ResultSP resultSP = this.CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_CALLAZA_AU_DeleteUdajeVozidla", paramValues);
                if (!resultSP.CALLAZA_p_IsError)
                {
                    this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_VymazUdajeVozidla_01");
                    result = this.callaza_i_sErrMsg;
                }
                else
                {
                    result = resultSP.CALLAZA_p_ErrorDescription;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return result;
        }
        private void CALLAZA_m_ADDUdajeVozidla()
        {
            string errMsg = "";
            // The ECV is passed through CALLAZA_m_AlphaNum and upper-cased once. That same string
            // is used for the duplicate check and written to U_CALLAZA_ECVZ, so both see the same
            // form of the value.
            string sECV = this.CALLAZA_p_Bussiness.CALLAZA_m_AlphaNum(this.CALLAZA_p_Items["CALLAZA_EECV"].CALLAZA_p_Value).ToUpper();

            // Mandatory items are checked first, then duplicates. The first failing step's message
            // is shown and nothing is written.
            if (this.CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(out errMsg))
            {
                if (!this.CALLAZA_m_ExistVozidlo(sECV, out errMsg))
                {
                    this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_ECVZ", this.callaza_i_sUserTableName, "U_CALLAZA_ECVZ", sECV);
                    // This is an update, not an insert: the row already exists because the add
                    // menu established it, and its key is the current primary key.
                    CALLAZA_RecordResult result = this.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(this.callaza_i_sUserTableName, this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value, this.CALLAZA_p_Items.CALLAZA_p_ItemsChanged, this.CALLAZA_p_AdditiveValues);
                    if (result.CALLAZA_p_IsError)
                    {
                        this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(result.CALLAZA_p_ErrorDescription);
                    }
                    else
                    {
                        this.CALLAZA_p_AdditiveValues.Clear();
                        this.CALLAZA_m_ModeOk();

                        // Icons are restored with the second one following the demo check again,
                        // since the new row may have used up the allowed count.
                        this.CALLAZA_m_SwitchToolBarIcons(true, CALLAZA_DEMO.CALLAZA_m_CheckDemo(this, CALLAZA_p_Bussiness), true, true, true, true);

                        this.CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshDataSupply();

                        this.CALLAZA_p_SboForm.Freeze(true);
                        // After the refresh, the saved record is located by its CALLAZA_EECV. A
                        // result of -1 means it was not found, and the last record is shown
                        // instead.
                        int rowNumber = this.CALLAZA_p_Bussiness.CALLAZA_m_GetFormDataSupplyRecordNumber(this, "CALLAZA_EECV");
                        if (rowNumber > -1)
                        {
                            this.CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshItemsValues(rowNumber);
                        }
                        else
                        {
                            this.CALLAZA_p_FormDataSupply.CALLAZA_m_MoveLast();
                        }
                        this.CALLAZA_p_SboForm.Freeze(false);

                        this.CALLAZA_m_SetEnabledMode();
                        this.CALLAZA_p_SboForm.Update();
                    }
                }
                else
                {
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(errMsg);
                }
            }
            else
            {
                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(errMsg);
            }
        }
        private void CALLAZA_m_MODIFYUdajeVozidla()
        {
            string errMsg = "";
            // Clearing first leaves the ECVZ entry as the only additive value sent with this
            // update.
            this.CALLAZA_p_AdditiveValues.Clear();
            String sECV = this.CALLAZA_p_Bussiness.CALLAZA_m_AlphaNum(this.CALLAZA_p_Items["CALLAZA_EECV"].CALLAZA_p_Value).ToUpper();

            if (this.CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(out errMsg))
            {
                if (!this.CALLAZA_m_ExistVozidlo(sECV, out errMsg))
                {
                    this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_ECVZ", this.callaza_i_sUserTableName, "U_CALLAZA_ECVZ", sECV);
                    // After a successful update the data supply is refreshed and the enable state is
                    // recomputed from the current items.
                    CALLAZA_RecordResult result = this.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(this.callaza_i_sUserTableName, this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value, this.CALLAZA_p_Items.CALLAZA_p_ItemsChanged, this.CALLAZA_p_AdditiveValues);
                    if (result.CALLAZA_p_IsError)
                    {
                        this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(result.CALLAZA_p_ErrorDescription);
                    }
                    else
                    {
                        this.CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshDataSupply();
                        this.CALLAZA_m_SetEnabledMode();
                    }
                }
                else
                {
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(errMsg);
                }
            }
            else
            {
                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(errMsg);
            }
        }
        private void CALLAZA_m_DELETEUdajeVozidla()
        {
            string errMsg = "";

            // A primary key is needed. Four queries then run with that key, and a first cell other
            // than "0" marks that kind of related data as present.
            if (this.CALLAZA_m_ExistPrimaryKey(out errMsg))
            {
                string titleMsg;
                string allowMsg;
                bool allow = false;

                bool existKJ = false;
                bool existUKJ = false;
                bool existUO = false;
                bool existPOI = false;
                try
                {
                    #region Kniha jazd
                    string selectExist = this.callaza_i_sSelectExistKJ.Replace("callaza_parameter", this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
                    CALLAZA_DataSupply dsExist = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(selectExist);
                    if (dsExist.CALLAZA_p_Rows.Count > 0)
                    {
                        if (dsExist.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value != "0")
                        {
                            existKJ = true;
                        }
                    }
                    #endregion

                    #region Uctovne knihy jazd
                    dsExist.Dispose();
                    selectExist = this.callaza_i_sSelectExistUKJ.Replace("callaza_parameter", this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
                    dsExist = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(selectExist);
                    if (dsExist.CALLAZA_p_Rows.Count > 0)
                    {
                        if (dsExist.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value != "0")
                        {
                            existUKJ = true;
                        }
                    }
                    #endregion

                    #region Uctovne operacie
                    dsExist.Dispose();
                    selectExist = this.callaza_i_sSelectExistUO.Replace("callaza_parameter", this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
                    dsExist = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(selectExist);
                    if (dsExist.CALLAZA_p_Rows.Count > 0)
                    {
                        if (dsExist.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value != "0")
                        {
                            existUO = true;
                        }
                    }
                    #endregion

                    #region Poistne obdobia
                    dsExist.Dispose();
                    selectExist = this.callaza_i_sSelectExistPOI.Replace("callaza_parameter", this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
                    dsExist = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(selectExist);
                    if (dsExist.CALLAZA_p_Rows.Count > 0)
                    {
                        if (dsExist.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value != "0")
                        {
                            existPOI = true;
                        }
                    }
                    #endregion
                    dsExist.Dispose();

                }
                catch (Exception ex)
                {
                    throw ex;
                }

                // The ExistUKJ warning comes first. Each later warning (KJ, UO, POI) is asked only
                // while every earlier one was accepted. For example, if UKJ and UO exist,
                // accepting the first and refusing the second stops the delete, and the POI check
                // is never asked.
                if (existUKJ)
                {
                    this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_DELETEUdajeVozidla_02");

                    // The text is laid out as body, first caption, second caption, split on "%"
                    // from the end. "Delete?%#Yes%#No" gives body "Delete?", allowMsg "&Yes" and
                    // titleMsg "&No". The text needs at least two "%" characters, or Substring(0,
                    // -1) throws.
                    titleMsg = this.callaza_i_sErrMsg.Substring(this.callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&");
                    this.callaza_i_sErrMsg = this.callaza_i_sErrMsg.Substring(0, this.callaza_i_sErrMsg.LastIndexOf("%"));
                    allowMsg = this.callaza_i_sErrMsg.Substring(this.callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&");
                    this.callaza_i_sErrMsg = this.callaza_i_sErrMsg.Substring(0, this.callaza_i_sErrMsg.LastIndexOf("%"));

                    // The default button is 2. A result of 1 means the first button, allowMsg, was
                    // pressed and the delete may go on.
                    int result = this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 2, allowMsg, titleMsg);
                    allow = result == 1;
                }
                else
                {
                    allow = true;
                }

                if (allow)
                {
                    if (existKJ)
                    {
                        this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_DELETEUdajeVozidla_03");

                        titleMsg = this.callaza_i_sErrMsg.Substring(this.callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&");
                        this.callaza_i_sErrMsg = this.callaza_i_sErrMsg.Substring(0, this.callaza_i_sErrMsg.LastIndexOf("%"));
                        allowMsg = this.callaza_i_sErrMsg.Substring(this.callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&");
                        this.callaza_i_sErrMsg = this.callaza_i_sErrMsg.Substring(0, this.callaza_i_sErrMsg.LastIndexOf("%"));

                        int result = this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 2, allowMsg, titleMsg);
                        allow = result == 1;

                    }
                }

                if (allow)
                {
                    if (existUO)
                    {
                        this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_DELETEUdajeVozidla_04");

                        titleMsg = this.callaza_i_sErrMsg.Substring(this.callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&");
                        this.callaza_i_sErrMsg = this.callaza_i_sErrMsg.Substring(0, this.callaza_i_sErrMsg.LastIndexOf("%"));
                        allowMsg = this.callaza_i_sErrMsg.Substring(this.callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&");
                        this.callaza_i_sErrMsg = this.callaza_i_sErrMsg.Substring(0, this.callaza_i_sErrMsg.LastIndexOf("%"));

                        int result = this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 2, allowMsg, titleMsg);
                        allow = result == 1;

                    }
                }

                if (allow)
                {
                    if (existPOI)
                    {
                        this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_DELETEUdajeVozidla_05");

                        titleMsg = this.callaza_i_sErrMsg.Substring(this.callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&");
                        this.callaza_i_sErrMsg = this.callaza_i_sErrMsg.Substring(0, this.callaza_i_sErrMsg.LastIndexOf("%"));
                        allowMsg = this.callaza_i_sErrMsg.Substring(this.callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&");
                        this.callaza_i_sErrMsg = this.callaza_i_sErrMsg.Substring(0, this.callaza_i_sErrMsg.LastIndexOf("%"));

                        int result = this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 2, allowMsg, titleMsg);
                        allow = result == 1;
                    }
                }

                // When no related data exists, a plain confirmation is still asked, so every
                // delete needs at least one explicit acceptance.
                if (!existUKJ && !existKJ && !existUO && !existPOI)
                {
                    this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_DELETEUdajeVozidla_01");

                    titleMsg = this.callaza_i_sErrMsg.Substring(this.callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&");
                    this.callaza_i_sErrMsg = this.callaza_i_sErrMsg.Substring(0, this.callaza_i_sErrMsg.LastIndexOf("%"));
                    allowMsg = this.callaza_i_sErrMsg.Substring(this.callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&");
                    this.callaza_i_sErrMsg = this.callaza_i_sErrMsg.Substring(0, this.callaza_i_sErrMsg.LastIndexOf("%"));

                    int result = this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 2, allowMsg, titleMsg);
                    allow = result == 1;
                }

                if (allow)
                {
                    // The key is parsed to an int for the procedure. The returned text is shown
                    // whether the procedure succeeded or failed, and the form then refreshes and
                    // steps back one record.
                    string infoMsg = this.CALLAZA_m_VymazUdajeVozidla(this.CALLAZA_m_ParseInt(this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value));
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(infoMsg);
                    this.CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshDataSupply();
                    this.CALLAZA_m_ResetMatrixes();
                    this.CALLAZA_p_SboForm.Freeze(true);

                    this.CALLAZA_p_FormDataSupply.CALLAZA_m_MovePrevious();

                    // Icons are restored with the second one following the demo check, since a
                    // delete can bring the count back under the limit.
                    this.CALLAZA_m_SwitchToolBarIcons(true, CALLAZA_DEMO.CALLAZA_m_CheckDemo(this, CALLAZA_p_Bussiness), true, true, true, true);
                    this.CALLAZA_m_SetEnabledMode();
                    this.CALLAZA_p_SboForm.Freeze(false);
                    this.CALLAZA_p_SboForm.Update();
                }
            }
            else
            {
                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(errMsg);
            }
        }
        /// <summary>
        /// Opens CALLAZA_FDZUVP for the shown record when it has a key and the header query
        /// confirms it. The flag, key and ECV are stored before the form is created with this
        /// instance as parent.
        /// </summary>
        private void CALLAZA_m_ACTIVEPoist()
        {
            string errMsg = "";

            if (this.CALLAZA_m_ExistPrimaryKey(out errMsg))
            {
                if (this.CALLAZA_m_ExistHeader(out errMsg))
                {
                    callaza_i_bPressed_Poist = true;
                    callaza_i_sIDVozidlo = this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value;
                    callaza_i_sECV = this.CALLAZA_p_Items["CALLAZA_EECV"].CALLAZA_p_Value;
                    this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDZUVP", this);
                }
                else
                {
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(errMsg);
                }
            }
            else
            {
                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(errMsg);
            }
        }
        /// <summary>
        /// Same checks and captured values as CALLAZA_m_ACTIVEPoist, but opens CALLAZA_FDZUVU.
        /// </summary>
        private void CALLAZA_m_ACTIVEOpravy()
        {
            string errMsg = "";

            if (this.CALLAZA_m_ExistPrimaryKey(out errMsg))
            {
                if (this.CALLAZA_m_ExistHeader(out errMsg))
                {
                    callaza_i_bPressed_Opravy = true;
                    callaza_i_sIDVozidlo = this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value;
                    callaza_i_sECV = this.CALLAZA_p_Items["CALLAZA_EECV"].CALLAZA_p_Value;
                    this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDZUVU", this);
                }
                else
                {
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(errMsg);
                }
            }
            else
            {
                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(errMsg);
            }
        }
        /// <summary>
        /// Needs the key and header like the other two buttons, and also the mandatory fields and
        /// three positive norms. Any failing step shows its message and CALLAZA_FDZUVK is not
        /// created, though the flag, key, ECV and XVOD stay stored.
        /// </summary>
        private void CALLAZA_m_ACTIVEKnihaJazd()
        {
            string errMsg = "";

            if (this.CALLAZA_m_ExistPrimaryKey(out errMsg))
            {
                if (this.CALLAZA_m_ExistHeader(out errMsg))
                {
                    this.callaza_i_bPressed_KnihaJazd = true;
                    this.callaza_i_sIDVozidlo = this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value;
                    this.callaza_i_sECV = this.CALLAZA_p_Items["CALLAZA_EECV"].CALLAZA_p_Value;
                    this.callaza_i_sXVOD = this.CALLAZA_p_Items["CALLAZA_CXVOD"].CALLAZA_p_Value;

                    // Success is judged by the message text, not a return value. An empty errMsg
                    // means all mandatory items were present and their values were cached.
                    this.CALLAZA_m_ExistMandatoryItems(out errMsg);
                    if (errMsg == "")
                    {
                        // Loads the norms for the captured key. They must be loaded before
                        // CALLAZA_FDZUVK is created, because the norm properties are filled here.
                        this.CALLAZA_m_GetNormySpotreby(this.callaza_i_sIDVozidlo,out errMsg);
                        if (errMsg == "")
                        {
                            this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDZUVK", this);
                        }
                        else
                        {
                            this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(errMsg);
                        }
                    }
                    else
                    {
                        this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(errMsg);
                    }

                }
                else
                {
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(errMsg);
                }
            }
            else
            {
                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(errMsg);
            }
        }
        /// <summary>
        /// Runs template 0 with the record key and reads the first cell. "1" is success, "0" gives
        /// message _01, and any other text gives message _02. With no rows the result is false and
        /// the message stays empty.
        /// </summary>
        private bool CALLAZA_m_ExistHeader(out string callaza_a_sErrorMessage)
        {
            bool isOK = false;
            callaza_a_sErrorMessage = "";

            string selectExist = this.callaza_i_sSelectHeader.Replace("callaza_parameter", this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
            CALLAZA_DataSupply dsExist = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(selectExist);
            if (dsExist.CALLAZA_p_Rows.Count > 0)
            {
                string recorExist = dsExist.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value;
                if (recorExist == "0")
                {
                    this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_ExistHeader_01");
                    callaza_a_sErrorMessage = this.callaza_i_sErrMsg;
                }
                else
                {
                    if (recorExist == "1")
                    {
                        isOK = true;
                    }
                    else if (recorExist != "1" || recorExist != "0")
                    {
                        this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_ExistHeader_02");
                        callaza_a_sErrorMessage = this.callaza_i_sErrMsg;
                    }
                }
            }
            dsExist.Dispose();

            return isOK;
        }
        /// <summary>
        /// Only checks that the key item is non-empty; it does not query the table.
        /// </summary>
        private bool CALLAZA_m_ExistPrimaryKey(out string callaza_a_sErrorMessage)
        {
            bool isOK = false;

            #region set isOK and CALLAZA_newRef
            if (this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value == "")
            {
                this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_ExistPrimaryKey_01");
                callaza_a_sErrorMessage = this.callaza_i_sErrMsg;
            }
            else
            {
                isOK = true;
                callaza_a_sErrorMessage = "";
            }
            #endregion set isOK and CALLAZA_newRef
            return isOK;
        }
        /// <summary>
        /// Template 2 gets the normalized ECV, and its first cell is the key of a record using that
        /// ECV. A match on the current key is this record itself, so saving without changing the
        /// ECV passes. For example, with current key 12, a result of 7 is a duplicate, while 12 or
        /// no rows returns false.
        /// </summary>
        private bool CALLAZA_m_ExistVozidlo(string callaza_a_sECV,out string callaza_a_sErrorMessage)
        {
            bool isInfo = false;
            callaza_a_sErrorMessage = "";

            string selectExist = this.callaza_i_sSelectExistVozidlo.Replace("callaza_parameter",callaza_a_sECV);
            CALLAZA_DataSupply dsExist = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(selectExist);
            if (dsExist.CALLAZA_p_Rows.Count > 0)
            {
                string recordId = dsExist.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value;
                if (recordId != this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value)
                {
                    isInfo = true;
                    this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_ExistVozidlo_01");
                    callaza_a_sErrorMessage = this.callaza_i_sErrMsg;
                }
            }
            dsExist.Dispose();

            return isInfo;
        }
        private void CALLAZA_m_ResetMatrixes()
        {}
        private void CALLAZA_m_RefreshForm()
        {
            this.CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshDataSupply();
            this.CALLAZA_m_ResetMatrixes();
            this.CALLAZA_p_SboForm.Freeze(true);

            this.CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshCurrentItemsValues();

            this.CALLAZA_p_SboForm.Freeze(false);
            this.CALLAZA_p_SboForm.Update();
        }

        /// <summary>
        /// Uses template 3 with the vehicle key. EPHM, EPHI and EPHK are parsed and divided by 100,
        /// so 650 becomes 6.5. With no rows all five norms become 0. Any of the three at or below
        /// 0, including the no-row case, produces message _01, and the values stay in the fields
        /// either way.
        /// </summary>
        private void CALLAZA_m_GetNormySpotreby(string callaza_a_sIDVozidlo,out string callaza_a_sErrorMessage)
        {
            callaza_a_sErrorMessage = "";
            // nacitaj prisl normy spotreby pre vozidlo
            string selectNormySpotreby = this.callaza_i_sSelectNormySpotreby.Replace("callaza_parameter", callaza_a_sIDVozidlo);
            CALLAZA_DataSupply dsNormySpotreby = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(selectNormySpotreby);
            if (dsNormySpotreby.CALLAZA_p_Rows.Count > 0)
            {
                this.callaza_i_dNormaM = this.CALLAZA_m_ParseDecimal(dsNormySpotreby.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_EPHM"].CALLAZA_p_Value);
                this.callaza_i_dNormaM = this.callaza_i_dNormaM / 100;
                this.callaza_i_dNormaI = this.CALLAZA_m_ParseDecimal(dsNormySpotreby.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_EPHI"].CALLAZA_p_Value);
                this.callaza_i_dNormaI = this.callaza_i_dNormaI / 100;
                this.callaza_i_dNormaK = this.CALLAZA_m_ParseDecimal(dsNormySpotreby.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_EPHK"].CALLAZA_p_Value);
                this.callaza_i_dNormaK = this.callaza_i_dNormaK / 100;
            }
            else
            {
                this.callaza_i_dNormaM = 0;
                this.callaza_i_dNormaI = 0;
                this.callaza_i_dNormaK = 0;
                this.callaza_i_dNormaP = 0;
                this.callaza_i_dNormaR = 0;
            }

            if (this.callaza_i_dNormaM <= 0 || this.callaza_i_dNormaI <= 0 || this.callaza_i_dNormaK <= 0)
            {
                callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_GetNormySpotreby_01");
            }
            dsNormySpotreby.Dispose();
        }


        private void CALLAZA_m_HandleICMajetok()
        {
            // Opens CALLAZA_FZMAJ with this instance as parent. Unlike the link path, it sets no
            // flag and no linked value first.
            this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZMAJ", this);
        }
        private void CALLAZA_m_HandleLinkICMajetok(string callaza_a_sItemUID)
        {
            // The link button's LinkTo names the item whose value is passed on. The flag and value
            // are set before CALLAZA_FZMAJ is created.
            this.CALLAZA_p_CallerForm = this;
            this.CALLAZA_p_PressedMajetok = true;
            String linkedToItem = this.CALLAZA_p_Items[callaza_a_sItemUID].CALLAZA_p_LinkTo;
            this.callaza_i_sValueOfLinkedTo = this.CALLAZA_p_Items[linkedToItem].CALLAZA_p_Value;

            this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZMAJ", this);
        }
        /// <summary>
        /// Builds the stock item name from the settings row as ESK1 + CALLAZA_EECV as typed + ESK2,
        /// so "V-" + "AB123" + "" gives "V-AB123". It then either loads that item or starts a new
        /// one pre-filled from settings. Errors go to a message box here rather than being thrown.
        /// </summary>
        private void CALLAZA_m_HandleSkladoveKarty()
        {
            try
            {
                CALLAZA_DataSupply dsNAS = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(this.callaza_i_sSelectNAS);
                // Nothing happens unless the settings query returns exactly one row.
                if (dsNAS.CALLAZA_p_Rows.Count == 1)
                {

                    #region casti SKU pre nazov karty
                    string SKUPred = dsNAS.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_ESK1"].CALLAZA_p_Value;
                    string SKUZa = dsNAS.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_ESK2"].CALLAZA_p_Value;
                    string skupinaMat = dsNAS.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_ESM"].CALLAZA_p_Value;
                    string cislo1 = dsNAS.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_CSU"].CALLAZA_p_Value;
                    string cislo2 = dsNAS.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_CMO"].CALLAZA_p_Value;
                    #endregion
                    // nazov karty
                    String SKU = SKUPred + this.CALLAZA_p_Items["CALLAZA_EECV"].CALLAZA_p_Value + SKUZa;

                    #region kontrola ci existuje skladova karta
                    // Apostrophes are doubled before substitution, the SQL escape for a quote
                    // inside a string literal. Exactly one returned row counts as the item
                    // existing.
                    string selectMaterial = this.callaza_i_sSelectMaterial.Replace("callaza_parameter", SKU.Replace("'", "''"));
                    dsNAS = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(selectMaterial);
                    bool existsSKU = dsNAS.CALLAZA_p_Rows.Count == 1;
                    bool existsSM = false;
                    string kategoriaSKU = "";

                    // The group is looked up only when settings name one. Its first column is kept
                    // as the category only when exactly one row comes back.
                    if (skupinaMat != "")
                    {
                        // ak skupinaMat je nastavena
                        selectMaterial = this.callaza_i_sSelectSkupinaMat.Replace("callaza_parameter", skupinaMat);
                        dsNAS = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(selectMaterial);
                        if (dsNAS.CALLAZA_p_Rows.Count == 1)
                        {
                            // get Kategorie hodnoty zo skupiny
                            kategoriaSKU = dsNAS.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value; 
                            existsSM = true;
                        }
                    }
                    #endregion

                    #region open the SAP window for item master data
                    // The caller and flag are set before menu 3073 runs, so they are in place once
                    // the window is open.
                    this.CALLAZA_p_CallerForm = this;
                    this.CALLAZA_p_PressedSklKarta = true;
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.ActivateMenuItem("3073");

                    // For an existing item, its name goes into item "5" of form type 150, count 0,
                    // and then item "1" is clicked.
                    if (existsSKU)
                    {
                        // update
                        this.CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(150, 0, "5", SKU);
                        this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.Forms.GetFormByTypeAndCount(150, 0).Items
                                                         .Item("1")                 // OK
                                                         .Click();
                    }
                    else
                    {
                        // existMesto is true when either number is set, and it decides whether
                        // item "26" is clicked. cislo1 and cislo2 are written to items "80" and
                        // "248" independently.
                        bool existMesto = cislo1 != "" || cislo2 != "";
                        bool existCislo1 = cislo1 != "";

                        // The user is told before the new-record menu runs and the fields are
                        // filled.
                        this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_HandleSkladoveKarty_01");
                        this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg);

                        // add new 
                        this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.ActivateMenuItem("1282"); // Adding new record
                        this.CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(150, 0, "5", SKU);

                        if (existsSM)
                        {
                            this.CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(150, 0, "39", kategoriaSKU);
                        }
                        // Item "13" is always set to "N" for a new item. Item "39" gets the
                        // category only when the group lookup succeeded.
                        this.CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(150, 0, "13", "N");
                        if (existMesto)
                        {
                            this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.Forms.GetFormByTypeAndCount(150, 0).Items
                                                             .Item("26")
                                                             .Click();
                        }
                        if (existCislo1)
                        {
                            // nastavenie Cislo 1
                            this.CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(150, 0, "80", cislo1);
                        }
                        if (cislo2 != "")
                        {
                            // nastavenie Cislo 2
                            this.CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(150, 0, "248", cislo2);
                        }
                    }
                    #endregion
                }
            }
            catch (Exception ex)
            {
                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(ex.Message);
            }
        }
        private void CALLAZA_m_HandleUcty(string callaza_a_sDruhUctu)
        {
            // Stores the caller and account code before opening menu 1538. It then clicks item "5"
            // and then item "1" on form type 751, count 0, in that order.
            this.CALLAZA_p_CallerForm = this;
            this.CALLAZA_p_PressedUcet = callaza_a_sDruhUctu;

            #region open the SAP window
            this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.ActivateMenuItem("1538");
            this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.Forms.GetFormByTypeAndCount(751, 0).Items
                                            .Item("5")
                                            .Click();
            this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.Forms.GetFormByTypeAndCount(751, 0).Items
                                          .Item("1")
                                          .Click();
            #endregion
        }

        /// <summary>
        /// Collects one label per missing value, each as a space, the label and a colon, and
        /// prefixes message _01 when any is missing. For example, empty CALLAZA_ESK and CALLAZA_EON
        /// equal to 0 gives _01 + " " + label _02 + ":" + " " + label _07 + ":".
        /// </summary>
        private void CALLAZA_m_ExistMandatoryItems(out string callaza_a_sErrorMessage)
        {
            callaza_a_sErrorMessage = "";

            // SK - Skladova karta
            if (this.CALLAZA_p_Items["CALLAZA_ESK"].CALLAZA_p_Value == "")
            {
                callaza_a_sErrorMessage = callaza_a_sErrorMessage + " " + CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_ExistMandatoryItems_02") + ":";
            }

            if (this.CALLAZA_p_Items["CALLAZA_EUM"].CALLAZA_p_Value == "")
            {
                callaza_a_sErrorMessage = callaza_a_sErrorMessage + " " + CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_ExistMandatoryItems_03") + ":";
            }

            if (this.CALLAZA_p_Items["CALLAZA_EUD"].CALLAZA_p_Value == "")
            {
                callaza_a_sErrorMessage = callaza_a_sErrorMessage + " " + CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_ExistMandatoryItems_04") + ":";
            }

            if (this.CALLAZA_p_Items["CALLAZA_EUMN"].CALLAZA_p_Value == "")
            {
                callaza_a_sErrorMessage = callaza_a_sErrorMessage + " " + CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_ExistMandatoryItems_05") + ":";
            }

            // CALLAZA_EON counts as missing when its converted value parses to 0, not only when it
            // is empty.
            if (this.CALLAZA_m_ParseDecimal(this.CALLAZA_p_Items["CALLAZA_EON"].CALLAZA_p_ValueConverted) == 0)
            {
                callaza_a_sErrorMessage = callaza_a_sErrorMessage + " " + CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_ExistMandatoryItems_07") + ":";
            }

            // KS
            if (this.CALLAZA_p_Items["CALLAZA_CKS"].CALLAZA_p_Value == "")
            {
                callaza_a_sErrorMessage = callaza_a_sErrorMessage + " " + CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_ExistMandatoryItems_09") + ":";
            }


            if (callaza_a_sErrorMessage != "")
            {
                this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_ExistMandatoryItems_01");
                callaza_a_sErrorMessage = this.callaza_i_sErrMsg + callaza_a_sErrorMessage;
            }
            else
            {
                // Only when nothing is missing are ESK, EUD and EON cached for CALLAZA_p_SklKarta,
                // CALLAZA_p_UcetZasob and CALLAZA_p_Nadrz, and IsNormaK set from CALLAZA_CKS. A
                // failed check leaves the previous values.
                this.callaza_i_sSklKarta = this.CALLAZA_p_Items["CALLAZA_ESK"].CALLAZA_p_Value;
                this.callaza_i_sUcetZasob = this.CALLAZA_p_Items["CALLAZA_EUD"].CALLAZA_p_Value;
                this.callaza_i_dON = this.CALLAZA_m_ParseDecimal(this.CALLAZA_p_Items["CALLAZA_EON"].CALLAZA_p_ValueConverted);

                if (this.CALLAZA_p_Items["CALLAZA_CKS"].CALLAZA_p_Value == "Y")
                {
                    // tankovacia karta
                    this.callaza_i_bIsNormaK = true;
                }
                else
                {
                    // nakladni karta
                    this.callaza_i_bIsNormaK = false;
                }
            }
        }
        #endregion
    }
}
