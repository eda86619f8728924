/*
 * Drives a form that edits one vehicle's records in user table CALLAZA_AHKJ. It is opened from a
 * CALLAZA_FDZUVN parent, which supplies the vehicle key and defaults. Queries come from the form's
 * SQL source file, and their callaza_parameter tokens are filled by text replacement. A matrix
 * lists the records while a data-supply cursor feeds the header fields, and every refresh
 * reselects matrix row cursor index + 1. Add writes the row at once through RecordEstablish and
 * the save then updates it; a row that is still only established is deleted on close. Lookups
 * overwrite two shared tables, so each result is read before the next lookup.
 */
using System;
using System.Data;
using System.Collections;
using System.Linq;
using System.Windows.Forms;
using SAPbouiCOM;
using CALLAZA.Base;
using CALLAZA.Base.AddOn;
using CALLAZA.Base.Form;
using CALLAZA.Base.Document;
using CALLAZA.Base.StoredProcs;
using CALLAZA.Base.XML.Document;
using CALLAZA.Base.Record;
using DataTable = System.Data.DataTable;

namespace CALLAZA.AUTOMOBILY
{
    /// <summary>
    /// One instance serves one vehicle. callaza_i_sUct selects the view. "N" lists records whose
    /// uct flag is N in ascending order, with no date filter. "Y" lists uct Y records in descending
    /// order, limited to ED1..ED2 on U_CALLAZA_DDO, and disables the edit, delete and posting
    /// buttons. Every select built in this class repeats the same token substitution. A change to
    /// the view rules must therefore be made in CALLAZA_m_LoadForm, CALLAZA_m_UpdateZPV,
    /// CALLAZA_m_RefreshForm and CALLAZA_m_RefreshMtxHKJ together.
    /// </summary>
    public class CALLAZA_FDHKN : CALLAZA.Base.Form.CALLAZA_Form
    {
        #region Local constants
        /// <summary>
        /// Compared with CALLAZA_p_CurrentFormName so the menu handlers act only while this form is
        /// the current one. It is also the key for every CALLAZA_Lang message lookup.
        /// </summary>
        private string callaza_i_sFormName = "CALLAZA_FDHKN";
        /// <summary>
        /// Shared message buffer. Many checks write to it, either directly or as an out argument,
        /// so its content only means something right after the call that set it.
        /// </summary>
        private string callaza_i_sErrMsg = string.Empty;
        /// <summary>
        /// User table holding the records. It is passed bare to the record-process calls and gets
        /// an '@' prefix when the find form queries it.
        /// </summary>
        private string callaza_i_sUserTableName = "CALLAZA_AHKJ";

        #endregion

        #region Local members

        /// <summary>
        /// Original Top and Left of the pinned items, keyed by item UID plus "_T" or "_L". Filled
        /// on the first resize event and read on every later one.
        /// </summary>
        private System.Collections.Hashtable callaza_i_htResize = new System.Collections.Hashtable();
        private CALLAZA_AddOn callaza_i_clsAddOn;
        /// <summary>
        /// False until the positions have been captured. Once true, the resize handler restores
        /// instead of capturing.
        /// </summary>
        private bool callaza_i_bResize;
        /// <summary>
        /// Assigned in CALLAZA_m_LoadForm. The refresh, navigation and update paths dereference it,
        /// so the form must have loaded before they run.
        /// </summary>
        private CALLAZA_Matrix callaza_i_clsMatrixHKJ;
        /// <summary>
        /// Holds the result of the latest CALLAZA_m_PoslZPV or CALLAZA_m_NastavZPV call. Each call
        /// replaces it, so callers read Rows[0] before starting another lookup.
        /// </summary>
        private DataTable callaza_i_dtRecordHKJ;
        /// <summary>
        /// Holds the result of the latest CALLAZA_m_PoslJazda or CALLAZA_m_NastavJazda call,
        /// replaced in the same way.
        /// </summary>
        private DataTable callaza_i_dtRecordKJ;
        private string callaza_i_sKAT = "";
        /// <summary>
        /// Vehicle key copied from the parent. It is substituted unquoted into the
        /// callaza_parameter tokens and parsed to an int for the stored procedures.
        /// </summary>
        private string callaza_i_sIDVozidlo = "";
        /// <summary>
        /// Key of the record acted on last. It is read from CALLAZA_EHKJ@ before modify, delete and
        /// trip actions, and from the primary key after a successful add.
        /// </summary>
        private string callaza_i_sIDZPV = "";
        /// <summary>
        /// View mode, "N" or "Y" (see the class comment). Toggled only by the CALLAZA_FN and
        /// CALLAZA_FU handlers, and reset to "N" on load and on add.
        /// </summary>
        private string callaza_i_sUct = "N";
        private string callaza_i_sValueOfLinkedTo = "";
        private string callaza_i_sMemoIGE = "";
        private string callaza_i_sCommentsIGE = "";
        /// <summary>
        /// Built by CALLAZA_m_NastavPorUctZPV as "(first-second)" from two zpv codes. It is left
        /// empty when fewer than two codes come back.
        /// </summary>
        private string callaza_i_sCommentsIGE2 = "";
        /// <summary>
        /// Period bounds read by CALLAZA_m_ZadaneObdobie. They stay empty until that call succeeds,
        /// and are then substituted as callaza_parameter2 and callaza_parameter3 into the count and
        /// range queries.
        /// </summary>
        private string callaza_i_sOd = "";
        private string callaza_i_sDo = "";
        /// <summary>
        /// Whether the vehicle has any trip row, as last found by CALLAZA_m_PoslJazda or set
        /// through CALLAZA_p_ExistVS. It is passed to CALLAZA_m_SwitchToolBarIcons as the second
        /// argument.
        /// </summary>
        private bool callaza_i_bExistVS;
        /// <summary>
        /// Value of callaza_i_bExistVS at the last query. A difference found on activation means
        /// the value was set from outside, and it triggers a re-query.
        /// </summary>
        private bool callaza_i_bExistVSPrev;
        /// <summary>
        /// Set by a successful CALLAZA_m_MODIFYZPV. It is consumed after the base item-press
        /// handler, so the refresh runs only after the save has gone through.
        /// </summary>
        private bool callaza_i_bUpdated;
        /// <summary>
        /// While true, any changed combo or validated field marks callaza_i_bDataAdded. It is
        /// cleared after a successful add, so later edits are tracked through update mode instead.
        /// </summary>
        private bool callaza_i_bDataAddStart;
        /// <summary>
        /// Sticky dirty flag. Once true it stays true until navigation, load, add preparation or a
        /// successful add resets it. While set, navigation and find ask before discarding input.
        /// </summary>
        private bool callaza_i_bDataAdded;
        /// <summary>
        /// Set by another form through the write-only properties, then read and cleared on the next
        /// activation. OK triggers a full refresh; Cancel only clears itself.
        /// </summary>
        private bool callaza_i_bOK_FDUCS;
        private bool callaza_i_bCancel_FDUCS;
        /// <summary>
        /// Code-list key ("XM" here), the UID of the combo to fill, and the current combo values
        /// keyed "code:UID". All three are exposed through public properties when CALLAZA_BMOD or
        /// CALLAZA_BMDO opens CALLAZA_FDCIS.
        /// </summary>
        private string callaza_i_sKodCiselnika = "";
        private string callaza_i_sItemCiselnika = "";
        private Hashtable callaza_i_htItemsCiselnika = new Hashtable();
        private bool callaza_i_bDisplayDescVOD = true;
        /// <summary>
        /// Argument table, cleared and refilled just before CALLAZA_FDUCS or CALLAZA_FDZUVKN is
        /// opened, and exposed through CALLAZA_p_Params.
        /// </summary>
        private Hashtable callaza_i_htParams = new Hashtable();
        /// <summary>
        /// por range (por1, por2) found for the period by CALLAZA_m_NastavPorUctZPV. Both must be
        /// non-empty for posting to proceed.
        /// </summary>
        private string callaza_i_sPorOdZPV = "";
        private string callaza_i_sPorDoZPV = "";
        /// <summary>
        /// Accuracy settings read by name from admin info while the form loads.
        /// </summary>
        private string callaza_i_sSumDec = "";
        private string callaza_i_sPriceDec = "";
        private string callaza_i_sQtyDec = "";
        private string callaza_i_sRateDec = "";
        /// <summary>
        /// Query texts read once in the constructor from the form's SQL source file by their
        /// position number. They still hold callaza_parameter tokens, which are replaced by plain
        /// string substitution before each run.
        /// </summary>
        private string callaza_i_sSelectHKJ = "";
        private string callaza_i_sSelectMtxHKJ = "";
        private string callaza_i_sSelectMtxKJ = "";
        private string callaza_i_sSelectPoslZPV = "";
        private string callaza_i_sSelectPoslJazda = "";
        private string callaza_i_sSelectPoslJazdaZPV = "";
        private string callaza_i_sSelectZPVByID = "";
        private string callaza_i_sSelectJazdaByID = "";
        private string callaza_i_sSelectZPVByPor = "";
        private string callaza_i_sSelectJazdaByPor = "";
        private string callaza_i_sSelectDuplZPV = "";
        private string callaza_i_sSelectNAS = "";
        private string callaza_i_sSelectPocetNeuctZPV = "";
        private string callaza_i_sSelectPocetNekonZPV = "";
        private string callaza_i_sSelectPorUctZPV = "";
        private string callaza_i_sSelectKodyZPV = "";
        /// <summary>
        /// Parent form, set only when a parent object is given. Load, add, posting and trip actions
        /// all read vehicle defaults from it.
        /// </summary>
        private CALLAZA_FDZUVN callaza_i_clsFDZUVN;

        #endregion

        #region Global properties

        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get { return this.callaza_i_clsAddOn; }
        }

        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            // Reads through callaza_i_clsAddOn, so it works only after the constructor has stored
            // the add-on.
            get { return this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness; }
        }


        public string CALLAZA_p_IDVozidlo
        {
            get { return this.callaza_i_sIDVozidlo; }
            set { this.callaza_i_sIDVozidlo = value; }
        }

        public string CALLAZA_p_IDZPV
        {
            get { return this.callaza_i_sIDZPV; }
            set { this.callaza_i_sIDZPV = value; }
        }

        /// <summary>
        /// Write-only. Setting it lets the activate handler detect a change against
        /// callaza_i_bExistVSPrev and re-query the trips.
        /// </summary>
        public bool CALLAZA_p_ExistVS
        {
            set { this.callaza_i_bExistVS = value; }
        }

        public string CALLAZA_p_MemoIGE
        {
            get { return this.callaza_i_sMemoIGE; }
        }

        public string CALLAZA_p_CommentsIGE
        {
            get { return this.callaza_i_sCommentsIGE; }
        }

        public string CALLAZA_p_CommentsIGE2
        {
            get { return this.callaza_i_sCommentsIGE2; }
        }

        public string CALLAZA_p_Od
        {
            get { return this.callaza_i_sOd; }
            set { this.callaza_i_sOd = value; }
        }

        public string CALLAZA_p_Do
        {
            get { return this.callaza_i_sDo; }
            set { this.callaza_i_sDo = value; }
        }

        public string CALLAZA_p_PorOdZPV
        {
            get { return this.callaza_i_sPorOdZPV; }
        }

        public string CALLAZA_p_PorDoZPV
        {
            get { return this.callaza_i_sPorDoZPV; }
        }

        /// <summary>
        /// Set by the posting form opened from CALLAZA_m_ACTIVATEUctovanie. The activate handler
        /// reads it and clears it.
        /// </summary>
        public bool CALLAZA_p_OK_FDUCS
        {
            set { this.callaza_i_bOK_FDUCS = value; }
        }

        public bool CALLAZA_p_Cancel_FDUCS
        {
            set { this.callaza_i_bCancel_FDUCS = value; }
        }

        public string CALLAZA_p_ValueOfLinkedTo
        {
            get { return callaza_i_sValueOfLinkedTo; }
            set { this.callaza_i_sValueOfLinkedTo = value; }
        }

        public string CALLAZA_p_KodCiselnika
        {
            get { return callaza_i_sKodCiselnika; }
        }

        public string CALLAZA_p_ItemCiselnika
        {
            get { return callaza_i_sItemCiselnika; }
        }

        /// <summary>
        /// Returned by reference, so callers see and can change the live table. Entries are keyed
        /// code + ":" + combo UID.
        /// </summary>
        public Hashtable CALLAZA_p_ItemsCiselnika
        {
            get { return callaza_i_htItemsCiselnika; }
        }

        public string CALLAZA_p_KAT
        {
            get { return this.callaza_i_sKAT; }
        }

        public CALLAZA_FDZUVN CALLAZA_p_ParentFormZUV
        {
            get { return this.callaza_i_clsFDZUVN; }
        }

        public Hashtable CALLAZA_p_Params
        {
            get { return this.callaza_i_htParams; }
        }

        #endregion

        #region Class constructor and destructor

        /// <summary>
        /// Order matters. The add-on is stored first because CALLAZA_p_Bussiness reads it, then the
        /// parent values are copied, then the queries are loaded.
        /// </summary>
        public CALLAZA_FDHKN(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject) 
            : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            callaza_i_clsAddOn = callaza_a_clsAddOn;
            this.CALLAZA_m_SettingParentForms();
            this.CALLAZA_m_SettingFormSelects();

            // Language texts exposed through CALLAZA_p_MemoIGE and CALLAZA_p_CommentsIGE, loaded
            // once per instance.
            callaza_i_sMemoIGE = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_FDHKN_01");
            callaza_i_sCommentsIGE = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_FDHKN_02");
        }

        /// <summary>
        /// Copies KAT and the vehicle key from the parent. The cast throws InvalidCastException for
        /// a parent of any other type; with no parent the fields keep their empty defaults.
        /// </summary>
        private void CALLAZA_m_SettingParentForms()
        {
            if (this.CALLAZA_p_ParentObject != null)
            {
                this.callaza_i_clsFDZUVN = (CALLAZA_FDZUVN)this.CALLAZA_p_ParentObject;
                this.callaza_i_sKAT = this.callaza_i_clsFDZUVN.CALLAZA_p_KAT;
                this.callaza_i_sIDVozidlo = this.callaza_i_clsFDZUVN.CALLAZA_p_IDVozidlo;
            }
        }

        /// <summary>
        /// Queries are loaded only when a parent exists; without one every select string stays
        /// empty.
        /// </summary>
        private void CALLAZA_m_SettingFormSelects()
        {
            if (this.CALLAZA_p_ParentObject != null)
            {
                this.callaza_i_sSelectHKJ = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 1);
                this.callaza_i_sSelectMtxHKJ = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 2);
                this.callaza_i_sSelectMtxKJ = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 3);
                this.callaza_i_sSelectPoslZPV = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 4);
                this.callaza_i_sSelectPoslJazda = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 5);
                this.callaza_i_sSelectPoslJazdaZPV = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 12);
                this.callaza_i_sSelectZPVByID = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 6);
                this.callaza_i_sSelectJazdaByID = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 7);
                this.callaza_i_sSelectZPVByPor = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 8);
                this.callaza_i_sSelectJazdaByPor = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 9);
                this.callaza_i_sSelectDuplZPV = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 10);
                this.callaza_i_sSelectNAS = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 61);
                this.callaza_i_sSelectPocetNeuctZPV = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 70);
                this.callaza_i_sSelectPocetNekonZPV = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 71);
                this.callaza_i_sSelectPorUctZPV = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 72);
                this.callaza_i_sSelectKodyZPV = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 13);
            }
        }

        #endregion

        #region Local events

        /// <summary>
        /// The local setup runs before the base handler, so fields and data supply are already
        /// filled when the base continues.
        /// </summary>
        protected override void CALLAZA_m_FormLoadEvent()
        {
            this.CALLAZA_m_LoadForm();
            base.CALLAZA_m_FormLoadEvent();
        }

        /// <summary>
        /// Keeps the listed items at the coordinates they had at the first resize. The first event
        /// stores Top and Left, and later events put them back. Freeze stops redraw while the items
        /// move, and the base handler always runs afterwards.
        /// </summary>
        protected override void CALLAZA_m_FORM_RESIZE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            // Records whether Freeze(true) was called, so finally unfreezes only a form this
            // handler froze. The capture branch never freezes.
            bool bFreeze = false;

            try
            {
                // Restore branch. Each (int) cast unboxes a value stored by the capture branch, so
                // every item moved here needs both of its keys in callaza_i_htResize.
                if (this.callaza_i_bResize)
                {
                    this.CALLAZA_p_SboForm.Freeze(true);
                    bFreeze = true;
                    this.CALLAZA_p_Items["CALLAZA_LECV"].CALLAZA_p_SboItem.Top = (int)this.callaza_i_htResize["CALLAZA_LECV_T"];
                    this.CALLAZA_p_Items["CALLAZA_LECV"].CALLAZA_p_SboItem.Left = (int)this.callaza_i_htResize["CALLAZA_LECV_L"];
                    this.CALLAZA_p_Items["CALLAZA_EECV"].CALLAZA_p_SboItem.Top = (int)this.callaza_i_htResize["CALLAZA_EECV_T"];
                    this.CALLAZA_p_Items["CALLAZA_EECV"].CALLAZA_p_SboItem.Left = (int)this.callaza_i_htResize["CALLAZA_EECV_L"];
                    this.CALLAZA_p_Items["CALLAZA_LZUV"].CALLAZA_p_SboItem.Top = (int)this.callaza_i_htResize["CALLAZA_LZUV_T"];
                    this.CALLAZA_p_Items["CALLAZA_LZUV"].CALLAZA_p_SboItem.Left = (int)this.callaza_i_htResize["CALLAZA_LZUV_L"];
                    this.CALLAZA_p_Items["CALLAZA_EZUV"].CALLAZA_p_SboItem.Top = (int)this.callaza_i_htResize["CALLAZA_EZUV_T"];
                    this.CALLAZA_p_Items["CALLAZA_EZUV"].CALLAZA_p_SboItem.Left = (int)this.callaza_i_htResize["CALLAZA_EZUV_L"];
                    this.CALLAZA_p_Items["CALLAZA_LHKJ"].CALLAZA_p_SboItem.Top = (int)this.callaza_i_htResize["CALLAZA_LHKJ_T"];
                    this.CALLAZA_p_Items["CALLAZA_LHKJ"].CALLAZA_p_SboItem.Left = (int)this.callaza_i_htResize["CALLAZA_LHKJ_L"];
                    this.CALLAZA_p_Items["CALLAZA_EHKJ@"].CALLAZA_p_SboItem.Top = (int)this.callaza_i_htResize["CALLAZA_EHKJ@_T"];
                    this.CALLAZA_p_Items["CALLAZA_EHKJ@"].CALLAZA_p_SboItem.Left = (int)this.callaza_i_htResize["CALLAZA_EHKJ@_L"];
                    this.CALLAZA_p_Items["CALLAZA_LZPV"].CALLAZA_p_SboItem.Top = (int)this.callaza_i_htResize["CALLAZA_LZPV_T"];
                    this.CALLAZA_p_Items["CALLAZA_LZPV"].CALLAZA_p_SboItem.Left = (int)this.callaza_i_htResize["CALLAZA_LZPV_L"];
                    this.CALLAZA_p_Items["CALLAZA_EZPV"].CALLAZA_p_SboItem.Top = (int)this.callaza_i_htResize["CALLAZA_EZPV_T"];
                    this.CALLAZA_p_Items["CALLAZA_EZPV"].CALLAZA_p_SboItem.Left = (int)this.callaza_i_htResize["CALLAZA_EZPV_L"];
                    this.CALLAZA_p_Items["CALLAZA_LMOD"].CALLAZA_p_SboItem.Top = (int)this.callaza_i_htResize["CALLAZA_LMOD_T"];
                    this.CALLAZA_p_Items["CALLAZA_LMOD"].CALLAZA_p_SboItem.Left = (int)this.callaza_i_htResize["CALLAZA_LMOD_L"];
                    this.CALLAZA_p_Items["CALLAZA_CMOD"].CALLAZA_p_SboItem.Top = (int)this.callaza_i_htResize["CALLAZA_CMOD_T"];
                    this.CALLAZA_p_Items["CALLAZA_CMOD"].CALLAZA_p_SboItem.Left = (int)this.callaza_i_htResize["CALLAZA_CMOD_L"];
                    this.CALLAZA_p_Items["CALLAZA_BMOD"].CALLAZA_p_SboItem.Top = (int)this.callaza_i_htResize["CALLAZA_BMOD_T"];
                    this.CALLAZA_p_Items["CALLAZA_BMOD"].CALLAZA_p_SboItem.Left = (int)this.callaza_i_htResize["CALLAZA_BMOD_L"];
                    this.CALLAZA_p_Items["CALLAZA_LMDO"].CALLAZA_p_SboItem.Top = (int)this.callaza_i_htResize["CALLAZA_LMDO_T"];
                    this.CALLAZA_p_Items["CALLAZA_LMDO"].CALLAZA_p_SboItem.Left = (int)this.callaza_i_htResize["CALLAZA_LMDO_L"];
                    this.CALLAZA_p_Items["CALLAZA_CMDO"].CALLAZA_p_SboItem.Top = (int)this.callaza_i_htResize["CALLAZA_CMDO_T"];
                    this.CALLAZA_p_Items["CALLAZA_CMDO"].CALLAZA_p_SboItem.Left = (int)this.callaza_i_htResize["CALLAZA_CMDO_L"];
                    this.CALLAZA_p_Items["CALLAZA_BMDO"].CALLAZA_p_SboItem.Top = (int)this.callaza_i_htResize["CALLAZA_BMDO_T"];
                    this.CALLAZA_p_Items["CALLAZA_BMDO"].CALLAZA_p_SboItem.Left = (int)this.callaza_i_htResize["CALLAZA_BMDO_L"];
                    this.CALLAZA_p_Items["CALLAZA_LPOR"].CALLAZA_p_SboItem.Top = (int)this.callaza_i_htResize["CALLAZA_LPOR_T"];
                    this.CALLAZA_p_Items["CALLAZA_LPOR"].CALLAZA_p_SboItem.Left = (int)this.callaza_i_htResize["CALLAZA_LPOR_L"];
                    this.CALLAZA_p_Items["CALLAZA_EPOR"].CALLAZA_p_SboItem.Top = (int)this.callaza_i_htResize["CALLAZA_EPOR_T"];
                    this.CALLAZA_p_Items["CALLAZA_EPOR"].CALLAZA_p_SboItem.Left = (int)this.callaza_i_htResize["CALLAZA_EPOR_L"];
                    this.CALLAZA_p_Items["CALLAZA_LDOD"].CALLAZA_p_SboItem.Top = (int)this.callaza_i_htResize["CALLAZA_LDOD_T"];
                    this.CALLAZA_p_Items["CALLAZA_LDOD"].CALLAZA_p_SboItem.Left = (int)this.callaza_i_htResize["CALLAZA_LDOD_L"];
                    this.CALLAZA_p_Items["CALLAZA_EDOD"].CALLAZA_p_SboItem.Top = (int)this.callaza_i_htResize["CALLAZA_EDOD_T"];
                    this.CALLAZA_p_Items["CALLAZA_EDOD"].CALLAZA_p_SboItem.Left = (int)this.callaza_i_htResize["CALLAZA_EDOD_L"];
                    this.CALLAZA_p_Items["CALLAZA_LKM1"].CALLAZA_p_SboItem.Top = (int)this.callaza_i_htResize["CALLAZA_LKM1_T"];
                    this.CALLAZA_p_Items["CALLAZA_LKM1"].CALLAZA_p_SboItem.Left = (int)this.callaza_i_htResize["CALLAZA_LKM1_L"];
                    this.CALLAZA_p_Items["CALLAZA_EKM1"].CALLAZA_p_SboItem.Top = (int)this.callaza_i_htResize["CALLAZA_EKM1_T"];
                    this.CALLAZA_p_Items["CALLAZA_EKM1"].CALLAZA_p_SboItem.Left = (int)this.callaza_i_htResize["CALLAZA_EKM1_L"];
                    this.CALLAZA_p_Items["CALLAZA_LLT1"].CALLAZA_p_SboItem.Top = (int)this.callaza_i_htResize["CALLAZA_LLT1_T"];
                    this.CALLAZA_p_Items["CALLAZA_LLT1"].CALLAZA_p_SboItem.Left = (int)this.callaza_i_htResize["CALLAZA_LLT1_L"];
                    this.CALLAZA_p_Items["CALLAZA_ELT1"].CALLAZA_p_SboItem.Top = (int)this.callaza_i_htResize["CALLAZA_ELT1_T"];
                    this.CALLAZA_p_Items["CALLAZA_ELT1"].CALLAZA_p_SboItem.Left = (int)this.callaza_i_htResize["CALLAZA_ELT1_L"];
                    this.CALLAZA_p_Items["CALLAZA_HKON"].CALLAZA_p_SboItem.Top = (int)this.callaza_i_htResize["CALLAZA_HKON_T"];
                    this.CALLAZA_p_Items["CALLAZA_HKON"].CALLAZA_p_SboItem.Left = (int)this.callaza_i_htResize["CALLAZA_HKON_L"];
                    this.CALLAZA_p_Items["CALLAZA_LDDO"].CALLAZA_p_SboItem.Top = (int)this.callaza_i_htResize["CALLAZA_LDDO_T"];
                    this.CALLAZA_p_Items["CALLAZA_LDDO"].CALLAZA_p_SboItem.Left = (int)this.callaza_i_htResize["CALLAZA_LDDO_L"];
                    this.CALLAZA_p_Items["CALLAZA_EDDO"].CALLAZA_p_SboItem.Top = (int)this.callaza_i_htResize["CALLAZA_EDDO_T"];
                    this.CALLAZA_p_Items["CALLAZA_EDDO"].CALLAZA_p_SboItem.Left = (int)this.callaza_i_htResize["CALLAZA_EDDO_L"];
                    this.CALLAZA_p_Items["CALLAZA_LKM2"].CALLAZA_p_SboItem.Top = (int)this.callaza_i_htResize["CALLAZA_LKM2_T"];
                    this.CALLAZA_p_Items["CALLAZA_LKM2"].CALLAZA_p_SboItem.Left = (int)this.callaza_i_htResize["CALLAZA_LKM2_L"];
                    this.CALLAZA_p_Items["CALLAZA_EKM2"].CALLAZA_p_SboItem.Top = (int)this.callaza_i_htResize["CALLAZA_EKM2_T"];
                    this.CALLAZA_p_Items["CALLAZA_EKM2"].CALLAZA_p_SboItem.Left = (int)this.callaza_i_htResize["CALLAZA_EKM2_L"];
                    this.CALLAZA_p_Items["CALLAZA_LLT2"].CALLAZA_p_SboItem.Top = (int)this.callaza_i_htResize["CALLAZA_LLT2_T"];
                    this.CALLAZA_p_Items["CALLAZA_LLT2"].CALLAZA_p_SboItem.Left = (int)this.callaza_i_htResize["CALLAZA_LLT2_L"];
                    this.CALLAZA_p_Items["CALLAZA_ELT2"].CALLAZA_p_SboItem.Top = (int)this.callaza_i_htResize["CALLAZA_ELT2_T"];
                    this.CALLAZA_p_Items["CALLAZA_ELT2"].CALLAZA_p_SboItem.Left = (int)this.callaza_i_htResize["CALLAZA_ELT2_L"];
                    this.CALLAZA_p_Items["CALLAZA_HUCT"].CALLAZA_p_SboItem.Top = (int)this.callaza_i_htResize["CALLAZA_HUCT_T"];
                    this.CALLAZA_p_Items["CALLAZA_HUCT"].CALLAZA_p_SboItem.Left = (int)this.callaza_i_htResize["CALLAZA_HUCT_L"];
                    this.CALLAZA_p_Items["CALLAZA_LKM"].CALLAZA_p_SboItem.Top = (int)this.callaza_i_htResize["CALLAZA_LKM_T"];
                    this.CALLAZA_p_Items["CALLAZA_LKM"].CALLAZA_p_SboItem.Left = (int)this.callaza_i_htResize["CALLAZA_LKM_L"];
                    this.CALLAZA_p_Items["CALLAZA_EKM"].CALLAZA_p_SboItem.Top = (int)this.callaza_i_htResize["CALLAZA_EKM_T"];
                    this.CALLAZA_p_Items["CALLAZA_EKM"].CALLAZA_p_SboItem.Left = (int)this.callaza_i_htResize["CALLAZA_EKM_L"];
                    this.CALLAZA_p_Items["CALLAZA_LPS"].CALLAZA_p_SboItem.Top = (int)this.callaza_i_htResize["CALLAZA_LPS_T"];
                    this.CALLAZA_p_Items["CALLAZA_LPS"].CALLAZA_p_SboItem.Left = (int)this.callaza_i_htResize["CALLAZA_LPS_L"];
                    this.CALLAZA_p_Items["CALLAZA_EPS"].CALLAZA_p_SboItem.Top = (int)this.callaza_i_htResize["CALLAZA_EPS_T"];
                    this.CALLAZA_p_Items["CALLAZA_EPS"].CALLAZA_p_SboItem.Left = (int)this.callaza_i_htResize["CALLAZA_EPS_L"];
                    this.CALLAZA_p_Items["CALLAZA_BKJ"].CALLAZA_p_SboItem.Top = (int)this.callaza_i_htResize["CALLAZA_BKJ_T"];
                    this.CALLAZA_p_Items["CALLAZA_BKJ"].CALLAZA_p_SboItem.Left = (int)this.callaza_i_htResize["CALLAZA_BKJ_L"];
                    this.CALLAZA_p_Items["CALLAZA_LD"].CALLAZA_p_SboItem.Top = (int)this.callaza_i_htResize["CALLAZA_LD_T"];
                    this.CALLAZA_p_Items["CALLAZA_LD"].CALLAZA_p_SboItem.Left = (int)this.callaza_i_htResize["CALLAZA_LD_L"];
                    this.CALLAZA_p_Items["CALLAZA_ED1"].CALLAZA_p_SboItem.Top = (int)this.callaza_i_htResize["CALLAZA_ED1_T"];
                    this.CALLAZA_p_Items["CALLAZA_ED1"].CALLAZA_p_SboItem.Left = (int)this.callaza_i_htResize["CALLAZA_ED1_L"];
                    this.CALLAZA_p_Items["CALLAZA_ED2"].CALLAZA_p_SboItem.Top = (int)this.callaza_i_htResize["CALLAZA_ED2_T"];
                    this.CALLAZA_p_Items["CALLAZA_ED2"].CALLAZA_p_SboItem.Left = (int)this.callaza_i_htResize["CALLAZA_ED2_L"];
                    this.CALLAZA_p_Items["CALLAZA_BD"].CALLAZA_p_SboItem.Top = (int)this.callaza_i_htResize["CALLAZA_BD_T"];
                    this.CALLAZA_p_Items["CALLAZA_BD"].CALLAZA_p_SboItem.Left = (int)this.callaza_i_htResize["CALLAZA_BD_L"];
                }
                else
                {
                    // Capture branch. Hashtable.Add rejects a key that already exists, so this
                    // branch may run only while callaza_i_bResize is still false.
                    this.callaza_i_htResize.Add("CALLAZA_LECV_T", this.CALLAZA_p_Items["CALLAZA_LECV"].CALLAZA_p_SboItem.Top);
                    this.callaza_i_htResize.Add("CALLAZA_LECV_L", this.CALLAZA_p_Items["CALLAZA_LECV"].CALLAZA_p_SboItem.Left);
                    this.callaza_i_htResize.Add("CALLAZA_EECV_T", this.CALLAZA_p_Items["CALLAZA_EECV"].CALLAZA_p_SboItem.Top);
                    this.callaza_i_htResize.Add("CALLAZA_EECV_L", this.CALLAZA_p_Items["CALLAZA_EECV"].CALLAZA_p_SboItem.Left);
                    this.callaza_i_htResize.Add("CALLAZA_LZUV_T", this.CALLAZA_p_Items["CALLAZA_LZUV"].CALLAZA_p_SboItem.Top);
                    this.callaza_i_htResize.Add("CALLAZA_LZUV_L", this.CALLAZA_p_Items["CALLAZA_LZUV"].CALLAZA_p_SboItem.Left);
                    this.callaza_i_htResize.Add("CALLAZA_EZUV_T", this.CALLAZA_p_Items["CALLAZA_EZUV"].CALLAZA_p_SboItem.Top);
                    this.callaza_i_htResize.Add("CALLAZA_EZUV_L", this.CALLAZA_p_Items["CALLAZA_EZUV"].CALLAZA_p_SboItem.Left);
                    this.callaza_i_htResize.Add("CALLAZA_LHKJ_T", this.CALLAZA_p_Items["CALLAZA_LHKJ"].CALLAZA_p_SboItem.Top);
                    this.callaza_i_htResize.Add("CALLAZA_LHKJ_L", this.CALLAZA_p_Items["CALLAZA_LHKJ"].CALLAZA_p_SboItem.Left);
                    this.callaza_i_htResize.Add("CALLAZA_EHKJ@_T", this.CALLAZA_p_Items["CALLAZA_EHKJ@"].CALLAZA_p_SboItem.Top);
                    this.callaza_i_htResize.Add("CALLAZA_EHKJ@_L", this.CALLAZA_p_Items["CALLAZA_EHKJ@"].CALLAZA_p_SboItem.Left);
                    this.callaza_i_htResize.Add("CALLAZA_LZPV_T", this.CALLAZA_p_Items["CALLAZA_LZPV"].CALLAZA_p_SboItem.Top);
                    this.callaza_i_htResize.Add("CALLAZA_LZPV_L", this.CALLAZA_p_Items["CALLAZA_LZPV"].CALLAZA_p_SboItem.Left);
                    this.callaza_i_htResize.Add("CALLAZA_EZPV_T", this.CALLAZA_p_Items["CALLAZA_EZPV"].CALLAZA_p_SboItem.Top);
                    this.callaza_i_htResize.Add("CALLAZA_EZPV_L", this.CALLAZA_p_Items["CALLAZA_EZPV"].CALLAZA_p_SboItem.Left);
                    this.callaza_i_htResize.Add("CALLAZA_LMOD_T", this.CALLAZA_p_Items["CALLAZA_LMOD"].CALLAZA_p_SboItem.Top);
                    this.callaza_i_htResize.Add("CALLAZA_LMOD_L", this.CALLAZA_p_Items["CALLAZA_LMOD"].CALLAZA_p_SboItem.Left);
                    this.callaza_i_htResize.Add("CALLAZA_CMOD_T", this.CALLAZA_p_Items["CALLAZA_CMOD"].CALLAZA_p_SboItem.Top);
                    this.callaza_i_htResize.Add("CALLAZA_CMOD_L", this.CALLAZA_p_Items["CALLAZA_CMOD"].CALLAZA_p_SboItem.Left);
                    this.callaza_i_htResize.Add("CALLAZA_BMOD_T", this.CALLAZA_p_Items["CALLAZA_BMOD"].CALLAZA_p_SboItem.Top);
                    this.callaza_i_htResize.Add("CALLAZA_BMOD_L", this.CALLAZA_p_Items["CALLAZA_BMOD"].CALLAZA_p_SboItem.Left);
                    this.callaza_i_htResize.Add("CALLAZA_LMDO_T", this.CALLAZA_p_Items["CALLAZA_LMDO"].CALLAZA_p_SboItem.Top);
                    this.callaza_i_htResize.Add("CALLAZA_LMDO_L", this.CALLAZA_p_Items["CALLAZA_LMDO"].CALLAZA_p_SboItem.Left);
                    this.callaza_i_htResize.Add("CALLAZA_CMDO_T", this.CALLAZA_p_Items["CALLAZA_CMDO"].CALLAZA_p_SboItem.Top);
                    this.callaza_i_htResize.Add("CALLAZA_CMDO_L", this.CALLAZA_p_Items["CALLAZA_CMDO"].CALLAZA_p_SboItem.Left);
                    this.callaza_i_htResize.Add("CALLAZA_BMDO_T", this.CALLAZA_p_Items["CALLAZA_BMDO"].CALLAZA_p_SboItem.Top);
                    this.callaza_i_htResize.Add("CALLAZA_BMDO_L", this.CALLAZA_p_Items["CALLAZA_BMDO"].CALLAZA_p_SboItem.Left);
                    this.callaza_i_htResize.Add("CALLAZA_LPOR_T", this.CALLAZA_p_Items["CALLAZA_LPOR"].CALLAZA_p_SboItem.Top);
                    this.callaza_i_htResize.Add("CALLAZA_LPOR_L", this.CALLAZA_p_Items["CALLAZA_LPOR"].CALLAZA_p_SboItem.Left);
                    this.callaza_i_htResize.Add("CALLAZA_EPOR_T", this.CALLAZA_p_Items["CALLAZA_EPOR"].CALLAZA_p_SboItem.Top);
                    this.callaza_i_htResize.Add("CALLAZA_EPOR_L", this.CALLAZA_p_Items["CALLAZA_EPOR"].CALLAZA_p_SboItem.Left);
                    this.callaza_i_htResize.Add("CALLAZA_LDOD_T", this.CALLAZA_p_Items["CALLAZA_LDOD"].CALLAZA_p_SboItem.Top);
                    this.callaza_i_htResize.Add("CALLAZA_LDOD_L", this.CALLAZA_p_Items["CALLAZA_LDOD"].CALLAZA_p_SboItem.Left);
                    this.callaza_i_htResize.Add("CALLAZA_EDOD_T", this.CALLAZA_p_Items["CALLAZA_EDOD"].CALLAZA_p_SboItem.Top);
                    this.callaza_i_htResize.Add("CALLAZA_EDOD_L", this.CALLAZA_p_Items["CALLAZA_EDOD"].CALLAZA_p_SboItem.Left);
                    this.callaza_i_htResize.Add("CALLAZA_LKM1_T", this.CALLAZA_p_Items["CALLAZA_LKM1"].CALLAZA_p_SboItem.Top);
                    this.callaza_i_htResize.Add("CALLAZA_LKM1_L", this.CALLAZA_p_Items["CALLAZA_LKM1"].CALLAZA_p_SboItem.Left);
                    this.callaza_i_htResize.Add("CALLAZA_EKM1_T", this.CALLAZA_p_Items["CALLAZA_EKM1"].CALLAZA_p_SboItem.Top);
                    this.callaza_i_htResize.Add("CALLAZA_EKM1_L", this.CALLAZA_p_Items["CALLAZA_EKM1"].CALLAZA_p_SboItem.Left);
                    this.callaza_i_htResize.Add("CALLAZA_LLT1_T", this.CALLAZA_p_Items["CALLAZA_LLT1"].CALLAZA_p_SboItem.Top);
                    this.callaza_i_htResize.Add("CALLAZA_LLT1_L", this.CALLAZA_p_Items["CALLAZA_LLT1"].CALLAZA_p_SboItem.Left);
                    this.callaza_i_htResize.Add("CALLAZA_ELT1_T", this.CALLAZA_p_Items["CALLAZA_ELT1"].CALLAZA_p_SboItem.Top);
                    this.callaza_i_htResize.Add("CALLAZA_ELT1_L", this.CALLAZA_p_Items["CALLAZA_ELT1"].CALLAZA_p_SboItem.Left);
                    this.callaza_i_htResize.Add("CALLAZA_HKON_T", this.CALLAZA_p_Items["CALLAZA_HKON"].CALLAZA_p_SboItem.Top);
                    this.callaza_i_htResize.Add("CALLAZA_HKON_L", this.CALLAZA_p_Items["CALLAZA_HKON"].CALLAZA_p_SboItem.Left);
                    this.callaza_i_htResize.Add("CALLAZA_LDDO_T", this.CALLAZA_p_Items["CALLAZA_LDDO"].CALLAZA_p_SboItem.Top);
                    this.callaza_i_htResize.Add("CALLAZA_LDDO_L", this.CALLAZA_p_Items["CALLAZA_LDDO"].CALLAZA_p_SboItem.Left);
                    this.callaza_i_htResize.Add("CALLAZA_EDDO_T", this.CALLAZA_p_Items["CALLAZA_EDDO"].CALLAZA_p_SboItem.Top);
                    this.callaza_i_htResize.Add("CALLAZA_EDDO_L", this.CALLAZA_p_Items["CALLAZA_EDDO"].CALLAZA_p_SboItem.Left);
                    this.callaza_i_htResize.Add("CALLAZA_LKM2_T", this.CALLAZA_p_Items["CALLAZA_LKM2"].CALLAZA_p_SboItem.Top);
                    this.callaza_i_htResize.Add("CALLAZA_LKM2_L", this.CALLAZA_p_Items["CALLAZA_LKM2"].CALLAZA_p_SboItem.Left);
                    this.callaza_i_htResize.Add("CALLAZA_EKM2_T", this.CALLAZA_p_Items["CALLAZA_EKM2"].CALLAZA_p_SboItem.Top);
                    this.callaza_i_htResize.Add("CALLAZA_EKM2_L", this.CALLAZA_p_Items["CALLAZA_EKM2"].CALLAZA_p_SboItem.Left);
                    this.callaza_i_htResize.Add("CALLAZA_LLT2_T", this.CALLAZA_p_Items["CALLAZA_LLT2"].CALLAZA_p_SboItem.Top);
                    this.callaza_i_htResize.Add("CALLAZA_LLT2_L", this.CALLAZA_p_Items["CALLAZA_LLT2"].CALLAZA_p_SboItem.Left);
                    this.callaza_i_htResize.Add("CALLAZA_ELT2_T", this.CALLAZA_p_Items["CALLAZA_ELT2"].CALLAZA_p_SboItem.Top);
                    this.callaza_i_htResize.Add("CALLAZA_ELT2_L", this.CALLAZA_p_Items["CALLAZA_ELT2"].CALLAZA_p_SboItem.Left);
                    this.callaza_i_htResize.Add("CALLAZA_HUCT_T", this.CALLAZA_p_Items["CALLAZA_HUCT"].CALLAZA_p_SboItem.Top);
                    this.callaza_i_htResize.Add("CALLAZA_HUCT_L", this.CALLAZA_p_Items["CALLAZA_HUCT"].CALLAZA_p_SboItem.Left);
                    this.callaza_i_htResize.Add("CALLAZA_LKM_T", this.CALLAZA_p_Items["CALLAZA_LKM"].CALLAZA_p_SboItem.Top);
                    this.callaza_i_htResize.Add("CALLAZA_LKM_L", this.CALLAZA_p_Items["CALLAZA_LKM"].CALLAZA_p_SboItem.Left);
                    this.callaza_i_htResize.Add("CALLAZA_EKM_T", this.CALLAZA_p_Items["CALLAZA_EKM"].CALLAZA_p_SboItem.Top);
                    this.callaza_i_htResize.Add("CALLAZA_EKM_L", this.CALLAZA_p_Items["CALLAZA_EKM"].CALLAZA_p_SboItem.Left);
                    this.callaza_i_htResize.Add("CALLAZA_LPS_T", this.CALLAZA_p_Items["CALLAZA_LPS"].CALLAZA_p_SboItem.Top);
                    this.callaza_i_htResize.Add("CALLAZA_LPS_L", this.CALLAZA_p_Items["CALLAZA_LPS"].CALLAZA_p_SboItem.Left);
                    this.callaza_i_htResize.Add("CALLAZA_EPS_T", this.CALLAZA_p_Items["CALLAZA_EPS"].CALLAZA_p_SboItem.Top);
                    this.callaza_i_htResize.Add("CALLAZA_EPS_L", this.CALLAZA_p_Items["CALLAZA_EPS"].CALLAZA_p_SboItem.Left);
                    this.callaza_i_htResize.Add("CALLAZA_BKJ_T", this.CALLAZA_p_Items["CALLAZA_BKJ"].CALLAZA_p_SboItem.Top);
                    this.callaza_i_htResize.Add("CALLAZA_BKJ_L", this.CALLAZA_p_Items["CALLAZA_BKJ"].CALLAZA_p_SboItem.Left);
                    this.callaza_i_htResize.Add("CALLAZA_LD_T", this.CALLAZA_p_Items["CALLAZA_LD"].CALLAZA_p_SboItem.Top);
                    this.callaza_i_htResize.Add("CALLAZA_LD_L", this.CALLAZA_p_Items["CALLAZA_LD"].CALLAZA_p_SboItem.Left);
                    this.callaza_i_htResize.Add("CALLAZA_ED1_T", this.CALLAZA_p_Items["CALLAZA_ED1"].CALLAZA_p_SboItem.Top);
                    this.callaza_i_htResize.Add("CALLAZA_ED1_L", this.CALLAZA_p_Items["CALLAZA_ED1"].CALLAZA_p_SboItem.Left);
                    this.callaza_i_htResize.Add("CALLAZA_ED2_T", this.CALLAZA_p_Items["CALLAZA_ED2"].CALLAZA_p_SboItem.Top);
                    this.callaza_i_htResize.Add("CALLAZA_ED2_L", this.CALLAZA_p_Items["CALLAZA_ED2"].CALLAZA_p_SboItem.Left);
                    this.callaza_i_htResize.Add("CALLAZA_BD_T", this.CALLAZA_p_Items["CALLAZA_BD"].CALLAZA_p_SboItem.Top);
                    this.callaza_i_htResize.Add("CALLAZA_BD_L", this.CALLAZA_p_Items["CALLAZA_BD"].CALLAZA_p_SboItem.Left);

                    // Set last, after every position has been stored.
                    this.callaza_i_bResize = true;
                }
            }
            catch
            {
            }
            finally
            {
                if (bFreeze)
                {
                    this.CALLAZA_p_SboForm.Freeze(false);
                }
            }

            base.CALLAZA_m_FORM_RESIZE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_FORM_ACTIVATE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            // Marks this form as current, so the navigation and find handlers, which compare this
            // name, accept the next menu events.
            this.CALLAZA_p_AddOn.CALLAZA_p_CurrentFormName = this.callaza_i_sFormName;
            // A difference means CALLAZA_p_ExistVS was set since the last query.
            // CALLAZA_m_PoslJazda re-reads the trips and brings both flags back in line before the
            // toolbar is updated.
            if (this.callaza_i_bExistVS != this.callaza_i_bExistVSPrev)
            {
                this.CALLAZA_m_PoslJazda();
                this.CALLAZA_m_SwitchToolBarIcons(true, this.callaza_i_bExistVS, true, true, true, true);
            }

            // OK from the posting form triggers a full refresh in mode 10; Cancel only resets its
            // flag. Each flag is acted on once and cleared.
            if (this.callaza_i_bOK_FDUCS)
            {
                this.callaza_i_bOK_FDUCS = false;
                this.CALLAZA_m_RefreshForm(10);
            }
            else if (this.callaza_i_bCancel_FDUCS)
            {
                this.callaza_i_bCancel_FDUCS = false;
            }

            base.CALLAZA_m_FORM_ACTIVATE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_CLICK_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            switch (pVal.ItemUID)
            {
                case "CALLAZA_MHKJ":
                    // Matrix rows are 1-based and the data supply is 0-based. Clicking row 3 in
                    // column Col0 loads record index 2 into the header fields; row 0 is ignored.
                    if (pVal.Row > 0 && pVal.ColUID == "Col0")
                    {
                        this.CALLAZA_p_SboForm.Freeze(true);
                        this.CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshItemsValues(pVal.Row-1);
                        this.CALLAZA_p_SboForm.Freeze(false);
                        this.CALLAZA_p_SboForm.Update();
                    }
                    break;
            }
            base.CALLAZA_m_CLICK_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            if (pVal.ItemChanged)
            {
                this.CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged = true;
            }
            // Once callaza_i_bDataAdded is true it is not recomputed here, so a later unchanged
            // event cannot clear it.
            if (!this.callaza_i_bDataAdded)
            {
                this.callaza_i_bDataAdded = this.callaza_i_bDataAddStart && pVal.ItemChanged;
            }
            base.CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_VALIDATE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            // Same dirty tracking as the combo handler, applied to validated edit fields.
            if (pVal.ItemChanged)
            {
                this.CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged = true;
            }
            if (!this.callaza_i_bDataAdded)
            {
                this.callaza_i_bDataAdded = this.callaza_i_bDataAddStart && pVal.ItemChanged;
            }
            base.CALLAZA_m_VALIDATE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            // Starts true. Only a rejected update sets it false, which keeps the base handler and
            // SAP from processing the press.
            BubbleEvent = true;
            switch (pVal.ItemUID)
            {
                case "CALLAZA_BMOD":
                case "CALLAZA_BMDO":
                    // Both buttons open the same code-list form. The target combo UID comes from
                    // swapping the button prefix, so CALLAZA_BMOD targets CALLAZA_CMOD and
                    // CALLAZA_BMDO targets CALLAZA_CMDO.
                    this.callaza_i_sKodCiselnika = "XM";
                    this.callaza_i_sItemCiselnika = pVal.ItemUID.Replace("CALLAZA_B", "CALLAZA_C");
                    // The current values of both combos are stored, whichever button was pressed.
                    this.callaza_i_htItemsCiselnika[this.callaza_i_sKodCiselnika + ":" + "CALLAZA_CMOD"] = this.CALLAZA_p_Items["CALLAZA_CMOD"].CALLAZA_p_Value;
                    this.callaza_i_htItemsCiselnika[this.callaza_i_sKodCiselnika + ":" + "CALLAZA_CMDO"] = this.CALLAZA_p_Items["CALLAZA_CMDO"].CALLAZA_p_Value;
                    this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDCIS", this, true);
                        break;
                case "1":
                    // Only an update-mode press is checked here. Add-mode saves are completed
                    // later, in the after-action handler.
                    if (pVal.FormMode == (int)SAPbouiCOM.BoFormMode.fm_UPDATE_MODE)
                    {
                        if (this.CALLAZA_m_ExistPrimaryKey(out callaza_i_sErrMsg))
                        {
                            // The save goes ahead only when CALLAZA_m_MODIFYZPV returns true; any
                            // failed check returns false and cancels it.
                            BubbleEvent = this.CALLAZA_m_MODIFYZPV();
                        }
                        else
                        {
                            BubbleEvent = false;
                            this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                            // With no key the edits cannot be saved, so the fields are cleared
                            // before the mode is reset.
                            this.CALLAZA_m_ResetItems();
                            this.CALLAZA_m_ModeOk();
                        }
                    }
                    break;
                case "5":
                    // Delete is handled only in OK mode. CALLAZA_m_DELETEZPV runs its own checks
                    // and confirmation, and the event is not cancelled afterwards.
                    if (pVal.FormMode == (int)SAPbouiCOM.BoFormMode.fm_OK_MODE)
                    {
                        this.CALLAZA_m_DELETEZPV();
                    }
                    break;
            }

            if (BubbleEvent)
            {
                base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
            }
        }

        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            switch (pVal.ItemUID)
            {
                // Switches back to the "N" view. It re-enables the buttons that the "Y" view
                // disabled, hides the date-range items and reloads the list. Nothing happens when
                // the view is already "N" or the form is not in OK mode.
                case "CALLAZA_FN":
                    if (pVal.FormMode == (int)BoFormMode.fm_OK_MODE)
                    {
                        if (this.callaza_i_sUct == "Y")
                        {
                            this.callaza_i_sUct = "N";
                            this.CALLAZA_m_SwitchToolBarIcons(true, this.callaza_i_bExistVS, true, true, true, true);
                            // Focus moves to CALLAZA_FOCUS first, so none of the items about to be
                            // hidden holds it.
                            this.CALLAZA_p_Items["CALLAZA_FOCUS"].CALLAZA_p_SboItem.Click();
                            this.CALLAZA_p_Items["CALLAZA_LD"].CALLAZA_p_SboItem.Visible = false;
                            this.CALLAZA_p_Items["CALLAZA_ED1"].CALLAZA_p_SboItem.Visible = false;
                            this.CALLAZA_p_Items["CALLAZA_ED2"].CALLAZA_p_SboItem.Visible = false;
                            this.CALLAZA_p_Items["CALLAZA_BD"].CALLAZA_p_SboItem.Visible = false;
                            this.CALLAZA_p_Items["CALLAZA_BKON"].CALLAZA_p_SboItem.Enabled = true;
                            this.CALLAZA_p_Items["CALLAZA_BKON2"].CALLAZA_p_SboItem.Enabled = true;
                            this.CALLAZA_p_Items["5"].CALLAZA_p_SboItem.Enabled = true;
                            this.CALLAZA_p_Items["CALLAZA_BUCT"].CALLAZA_p_SboItem.Enabled = true;
                            this.CALLAZA_p_Items["CALLAZA_BUO"].CALLAZA_p_SboItem.Enabled = false;
                            this.CALLAZA_m_RefreshForm(10);
                        }
                    }
                    break;
                // Switches to the "Y" view. It disables CALLAZA_BKON, CALLAZA_BKON2, item "5" and
                // CALLAZA_BUCT, enables CALLAZA_BUO, shows the ED1..ED2 range and reloads the list
                // with that filter.
                case "CALLAZA_FU":
                    if (pVal.FormMode == (int)BoFormMode.fm_OK_MODE)
                    {
                        if (this.callaza_i_sUct == "N")
                        {
                            this.callaza_i_sUct = "Y";
                            // In this view the second toolbar argument is forced to false,
                            // whatever callaza_i_bExistVS holds.
                            this.CALLAZA_m_SwitchToolBarIcons(true, false, true, true, true, true);
                            this.CALLAZA_p_Items["CALLAZA_BKON"].CALLAZA_p_SboItem.Enabled = false;
                            this.CALLAZA_p_Items["CALLAZA_BKON2"].CALLAZA_p_SboItem.Enabled = false;
                            this.CALLAZA_p_Items["5"].CALLAZA_p_SboItem.Enabled = false;
                            this.CALLAZA_p_Items["CALLAZA_BUCT"].CALLAZA_p_SboItem.Enabled = false;
                            this.CALLAZA_p_Items["CALLAZA_BUO"].CALLAZA_p_SboItem.Enabled = true;
                            this.CALLAZA_p_Items["CALLAZA_LD"].CALLAZA_p_SboItem.Visible = true;
                            this.CALLAZA_p_Items["CALLAZA_ED1"].CALLAZA_p_SboItem.Visible = true;
                            this.CALLAZA_p_Items["CALLAZA_ED2"].CALLAZA_p_SboItem.Visible = true;
                            this.CALLAZA_p_Items["CALLAZA_BD"].CALLAZA_p_SboItem.Visible = true;
                            this.CALLAZA_m_RefreshForm(10);
                        }
                    }
                    break;
                // CALLAZA_BKON and CALLAZA_BKON2 act on the key shown in CALLAZA_EHKJ@, while
                // their checks read the primary-key item and the header fields.
                case "CALLAZA_BKON":
                    if (pVal.FormMode == (int)BoFormMode.fm_OK_MODE)
                    {
                        this.CALLAZA_m_UzavriZPV(this.CALLAZA_p_Items["CALLAZA_EHKJ@"].CALLAZA_p_ValueConverted);
                    }
                    break;
                case "CALLAZA_BKON2":
                    if (pVal.FormMode == (int)BoFormMode.fm_OK_MODE)
                    {
                        this.CALLAZA_m_OtvorZPV(this.CALLAZA_p_Items["CALLAZA_EHKJ@"].CALLAZA_p_ValueConverted);
                    }
                    break;
                case "CALLAZA_BNAS":
                    if (pVal.FormMode == (int)BoFormMode.fm_OK_MODE)
                    {
                        this.CALLAZA_m_NastavenieProjekt();
                    }
                    break;
                case "CALLAZA_BUCT":
                    if (pVal.FormMode == (int)BoFormMode.fm_OK_MODE)
                    {
                        this.CALLAZA_m_ACTIVATEUctovanie();
                    }
                    break;
                case "CALLAZA_BUO":
                    if (pVal.FormMode == (int)BoFormMode.fm_OK_MODE)
                    {
                        this.CALLAZA_m_ACTIVEUctObd();
                    }
                    break;
                case "CALLAZA_BKJ":
                    if (pVal.FormMode == (int)BoFormMode.fm_OK_MODE)
                    {
                        this.CALLAZA_m_ACTIVATEJazdyBJ();
                    }
                    break;
                // Reapplies the ED1..ED2 filter after the user edits the range. The range is
                // visible only in the "Y" view.
                case "CALLAZA_BD":
                    if (pVal.FormMode == (int)BoFormMode.fm_OK_MODE)
                    {
                        this.CALLAZA_m_RefreshForm(10);
                    }
                    break;
                case "1":
                    // The base add has already run, so CALLAZA_m_ADDZPV completes the row that was
                    // established when Add was chosen.
                    if (pVal.FormMode == (int)BoFormMode.fm_ADD_MODE)
                    {
                        this.CALLAZA_m_ADDZPV();
                    }
                    break;
            }

            base.CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);

            // A refresh after a successful modify waits until the base handler has processed the
            // save, then reloads while keeping the current record.
            if (this.callaza_i_bUpdated)
            {
                this.callaza_i_bUpdated = false;
                this.CALLAZA_m_RefreshForm(13);
            }
        }

        protected override void CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            // A row created when Add was chosen but never saved would stay in the table, so it is
            // deleted when the form closes.
            if (this.CALLAZA_p_FormDataProcess.CALLAZA_p_RecordOnlyEstablished)
            {
                this.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordDelete(this.callaza_i_sUserTableName, this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
            }

            base.CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Prepares a new record before the base add runs. It checks for unsaved changes and
        /// requires at least one trip, then leaves the "Y" view. It pre-fills the header from the
        /// previous record or from a trip. Finally it writes the row to the user table at once so
        /// the row has a key.
        /// </summary>
        protected override void CALLAZA_m_RecordAdd_BeforeActionTRUE(ref MenuEvent pVal, out bool BubbleEvent)
        {
            BubbleEvent = true;

            // Menu events reach every open form; only the one registered as current reacts.
            if (this.CALLAZA_p_AddOn.CALLAZA_p_CurrentFormName == this.callaza_i_sFormName)
            {
                if (this.CALLAZA_p_SboForm.Mode == BoFormMode.fm_UPDATE_MODE)
                {
                    // MessageBox returns 1 for the first button. Any other answer keeps the
                    // pending changes and cancels the add.
                    if (this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_Bussiness.CALLAZA_p_MessageContinue, 1, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageOK, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel, "") == 1)
                    {
                        this.CALLAZA_m_ModeOk();
                    }
                    else
                    {
                        BubbleEvent = false;
                    }
                }

                if (BubbleEvent)
                {
                    // With no trip row for the vehicle nothing is prepared here, but the base
                    // handler still runs.
                    if (this.CALLAZA_m_PoslJazda())
                    {
                        // The toolbar stays disabled during preparation; CALLAZA_m_ADDZPV
                        // re-enables it.
                        this.CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);
                        try
                        {
                            // Because the mode is set to "N" before CALLAZA_FN is clicked, the FN
                            // handler sees no switch to make and skips its own reload.
                            this.callaza_i_sUct = "N";
                            this.CALLAZA_p_Items["CALLAZA_FN"].CALLAZA_m_Click();
                            this.CALLAZA_m_ResetItems();
                            if (this.CALLAZA_m_PoslZPV())
                            {
                                // Numbering continues from the record returned by
                                // CALLAZA_m_PoslZPV: if its por is 7, the new record gets 8.
                                int iPorZPV = this.CALLAZA_m_ParseInt(this.callaza_i_dtRecordHKJ.Rows[0]["por"].ToString());
                                this.CALLAZA_p_Items["CALLAZA_EPOR"].CALLAZA_p_ValueConverted = (iPorZPV + 1).ToString();
                                string sKonZPV = this.callaza_i_dtRecordHKJ.Rows[0]["kon"].ToString();
                                // Only when that record has kon Y does the new one start where it
                                // ended. Its mdo, ddo, km2 and lt2 become this record's CMOD,
                                // EDOD, EKM1 and ELT1.
                                if (sKonZPV == "Y")
                                {
                                    this.CALLAZA_p_Items["CALLAZA_CMOD"].CALLAZA_p_ValueConverted = this.callaza_i_dtRecordHKJ.Rows[0]["mdo"].ToString();
                                    this.CALLAZA_p_Items["CALLAZA_EDOD"].CALLAZA_p_ValueConverted = this.callaza_i_dtRecordHKJ.Rows[0]["ddo"].ToString();
                                    this.CALLAZA_p_Items["CALLAZA_EKM1"].CALLAZA_p_ValueConverted = this.callaza_i_dtRecordHKJ.Rows[0]["km2"].ToString();
                                    this.CALLAZA_p_Items["CALLAZA_ELT1"].CALLAZA_p_ValueConverted = this.callaza_i_dtRecordHKJ.Rows[0]["lt2"].ToString();
                                }
                            }
                            else if (this.CALLAZA_m_PoslJazda())
                            {
                                // No record exists yet, so numbering starts at 1. The start values
                                // come from the trip row returned by CALLAZA_m_PoslJazda, but only
                                // when that trip's uct is Y.
                                this.CALLAZA_p_Items["CALLAZA_EPOR"].CALLAZA_p_ValueConverted = "1";
                                string sUctJazda = this.callaza_i_dtRecordKJ.Rows[0]["uct"].ToString();
                                if (sUctJazda == "Y")
                                {
                                    this.CALLAZA_p_Items["CALLAZA_CMOD"].CALLAZA_p_ValueConverted = this.callaza_i_dtRecordKJ.Rows[0]["mdo"].ToString();
                                    this.CALLAZA_p_Items["CALLAZA_EDOD"].CALLAZA_p_ValueConverted = this.callaza_i_dtRecordKJ.Rows[0]["ddo"].ToString();
                                    this.CALLAZA_p_Items["CALLAZA_EKM1"].CALLAZA_p_ValueConverted = this.callaza_i_dtRecordKJ.Rows[0]["km2"].ToString();
                                    this.CALLAZA_p_Items["CALLAZA_ELT1"].CALLAZA_p_ValueConverted = this.callaza_i_dtRecordKJ.Rows[0]["lt2"].ToString();
                                }
                            }
                            this.CALLAZA_p_Items["CALLAZA_EZUV"].CALLAZA_p_ValueConverted = this.callaza_i_sIDVozidlo;
                            this.CALLAZA_p_Items["CALLAZA_EECV"].CALLAZA_p_ValueConverted = this.callaza_i_clsFDZUVN.CALLAZA_p_ECV;
                            // The end date starts equal to the start date, which satisfies the
                            // EDOD-not-after-EDDO rule in CALLAZA_m_ValidateZPV.
                            this.CALLAZA_p_Items["CALLAZA_EDDO"].CALLAZA_p_ValueConverted = this.CALLAZA_p_Items["CALLAZA_EDOD"].CALLAZA_p_ValueConverted;
                            // New records always start with kon and uct set to N.
                            this.CALLAZA_p_Items["CALLAZA_HKON"].CALLAZA_p_ValueConverted = "N";
                            this.CALLAZA_p_Items["CALLAZA_HUCT"].CALLAZA_p_ValueConverted = "N";
                            // The default for CALLAZA_CVOD comes from the parent when the parent
                            // has one.
                            if (this.callaza_i_clsFDZUVN.CALLAZA_p_XVOD != "")
                            {
                                this.CALLAZA_p_Items["CALLAZA_CVOD"].CALLAZA_p_Value = this.callaza_i_clsFDZUVN.CALLAZA_p_XVOD;
                            }
                            this.CALLAZA_p_Items["CALLAZA_EZPV"].CALLAZA_p_SboItem.Click();
                            // Clears the dirty flag after the programmatic fills, so only user
                            // edits from here on mark the record as changed.
                            this.callaza_i_bDataAdded = false;
                            this.callaza_i_bDataAddStart = true;

                            string sPK = "";
                            // Writes the row now so it has a primary key. CALLAZA_m_ADDZPV later
                            // updates this same row, and the close handler deletes it if it is
                            // still only established.
                            CALLAZA_RecordResult clsResult = this.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordEstablish(this.callaza_i_sUserTableName, out sPK, this.CALLAZA_p_ItemsChanged, this.CALLAZA_p_AdditiveValues);
                            if (!clsResult.CALLAZA_p_IsError)
                            {
                                this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value = sPK;
                                this.CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshDataSupply();
                            }
                            else
                            {
                                // On failure the key stays empty, so the later save fails the
                                // primary-key check.
                                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(clsResult.CALLAZA_p_ErrorDescription, 1, "", "", "");
                            }
                        }
                        catch (Exception ex)
                        {
                            throw ex;
                        }                        
                    }
                }
            }

            if (BubbleEvent)
            {
                base.CALLAZA_m_RecordAdd_BeforeActionTRUE(ref pVal, out BubbleEvent);
            }
        }

        protected override void CALLAZA_m_RecordFirst_BeforeActionTRUE(ref MenuEvent pVal, out bool BubbleEvent)
        {
            BubbleEvent = true;

            if (this.CALLAZA_p_AddOn.CALLAZA_p_CurrentFormName == this.callaza_i_sFormName)
            {
                // Unsaved input is detected by the sticky flag or by update mode. Declining the
                // prompt cancels the navigation.
                if (this.callaza_i_bDataAdded || this.CALLAZA_p_SboForm.Mode == BoFormMode.fm_UPDATE_MODE)
                {
                    BubbleEvent = (this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_Bussiness.CALLAZA_p_MessageContinue, 1, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageOK, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel, "") == 1);
                }
            }

            if (BubbleEvent)
            {
                base.CALLAZA_m_RecordFirst_BeforeActionTRUE(ref pVal, out BubbleEvent);
            }
        }

        protected override void CALLAZA_m_RecordFirst_BeforeActionFALSE(ref MenuEvent pVal, out bool BubbleEvent)
        {
            if (this.CALLAZA_p_AddOn.CALLAZA_p_CurrentFormName == this.callaza_i_sFormName)
            {
                // After the move, the add flags restart and the matrix selection follows the
                // cursor.
                this.callaza_i_bDataAdded = false;
                this.callaza_i_bDataAddStart = true;
                this.CALLAZA_p_SboForm.Freeze(true);
                this.callaza_i_clsMatrixHKJ.CALLAZA_p_SboMatrix.ClearSelections();
                this.CALLAZA_p_FormDataSupply.CALLAZA_m_MoveFirst();
                // The matrix row for cursor index i is i + 1, and it is selected only if the
                // matrix has that many rows; index 4 needs at least 5 rows.
                if (this.callaza_i_clsMatrixHKJ.CALLAZA_p_SboMatrix.RowCount > 0 && 
                    this.callaza_i_clsMatrixHKJ.CALLAZA_p_SboMatrix.RowCount >= this.CALLAZA_p_FormDataSupply.CALLAZA_p_CurrentRecord + 1)
                {
                    this.callaza_i_clsMatrixHKJ.CALLAZA_p_SboMatrix.SelectRow(this.CALLAZA_p_FormDataSupply.CALLAZA_p_CurrentRecord + 1, true, false);
                }
                this.CALLAZA_p_SboForm.Freeze(false);
                this.CALLAZA_p_SboForm.Update();
                this.CALLAZA_m_ModeOk();
            }

            base.CALLAZA_m_RecordFirst_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_RecordPrevious_BeforeActionTRUE(ref MenuEvent pVal, out bool BubbleEvent)
        {
            BubbleEvent = true;

            if (this.CALLAZA_p_AddOn.CALLAZA_p_CurrentFormName == this.callaza_i_sFormName)
            {
                if (this.callaza_i_bDataAdded || this.CALLAZA_p_SboForm.Mode == BoFormMode.fm_UPDATE_MODE)
                {
                    BubbleEvent = (this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_Bussiness.CALLAZA_p_MessageContinue, 1, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageOK, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel, "") == 1);
                }
            }

            if (BubbleEvent)
            {
                base.CALLAZA_m_RecordPrevious_BeforeActionTRUE(ref pVal, out BubbleEvent);
            }
        }

        protected override void CALLAZA_m_RecordPrevious_BeforeActionFALSE(ref MenuEvent pVal, out bool BubbleEvent)
        {
            if (this.CALLAZA_p_AddOn.CALLAZA_p_CurrentFormName == this.callaza_i_sFormName)
            {
                this.callaza_i_bDataAdded = false;
                this.callaza_i_bDataAddStart = true;
                this.CALLAZA_p_SboForm.Freeze(true);
                this.callaza_i_clsMatrixHKJ.CALLAZA_p_SboMatrix.ClearSelections();
                // At the first record the cursor stays where it is, and the status bar shows the
                // beginning-of-data message.
                if (this.CALLAZA_p_FormDataSupply.CALLAZA_p_CurrentRecord == 0)
                {
                    this.CALLAZA_p_AddOn.CALLAZA_p_Message = this.CALLAZA_p_Bussiness.CALLAZA_p_MessageBOF;
                    this.CALLAZA_p_AddOn.CALLAZA_m_SetStatusBarMessage(BoMessageTime.bmt_Short, false);
                }
                else
                {
                    this.CALLAZA_p_FormDataSupply.CALLAZA_m_MovePrevious();
                }
                if (this.callaza_i_clsMatrixHKJ.CALLAZA_p_SboMatrix.RowCount > 0 &&
                    this.callaza_i_clsMatrixHKJ.CALLAZA_p_SboMatrix.RowCount >= this.CALLAZA_p_FormDataSupply.CALLAZA_p_CurrentRecord + 1)
                {
                    this.callaza_i_clsMatrixHKJ.CALLAZA_p_SboMatrix.SelectRow(this.CALLAZA_p_FormDataSupply.CALLAZA_p_CurrentRecord + 1, true, false);
                }
                this.CALLAZA_p_SboForm.Freeze(false);
                this.CALLAZA_p_SboForm.Update();
                this.CALLAZA_m_ModeOk();
            }

            base.CALLAZA_m_RecordPrevious_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_RecordNext_BeforeActionTRUE(ref MenuEvent pVal, out bool BubbleEvent)
        {
            BubbleEvent = true;

            if (this.CALLAZA_p_AddOn.CALLAZA_p_CurrentFormName == this.callaza_i_sFormName)
            {
                if (this.callaza_i_bDataAdded || this.CALLAZA_p_SboForm.Mode == BoFormMode.fm_UPDATE_MODE)
                {
                    BubbleEvent = (this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_Bussiness.CALLAZA_p_MessageContinue, 1, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageOK, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel, "") == 1);
                }
            }

            if (BubbleEvent)
            {
                base.CALLAZA_m_RecordNext_BeforeActionTRUE(ref pVal, out BubbleEvent);
            }
        }

        protected override void CALLAZA_m_RecordNext_BeforeActionFALSE(ref MenuEvent pVal, out bool BubbleEvent)
        {
            if (this.CALLAZA_p_AddOn.CALLAZA_p_CurrentFormName == this.callaza_i_sFormName)
            {
                this.callaza_i_bDataAdded = false;
                this.callaza_i_bDataAddStart = true;
                this.CALLAZA_p_SboForm.Freeze(true);
                this.callaza_i_clsMatrixHKJ.CALLAZA_p_SboMatrix.ClearSelections();
                // At index RecordCount - 1 the cursor stays where it is, and the end-of-data
                // message is shown.
                if (this.CALLAZA_p_FormDataSupply.CALLAZA_p_CurrentRecord == this.CALLAZA_p_FormDataSupply.CALLAZA_p_RecordCount - 1)
                {
                    this.CALLAZA_p_AddOn.CALLAZA_p_Message = this.CALLAZA_p_Bussiness.CALLAZA_p_MessageEOF;
                    this.CALLAZA_p_AddOn.CALLAZA_m_SetStatusBarMessage(BoMessageTime.bmt_Short, false);
                }
                else
                {
                    this.CALLAZA_p_FormDataSupply.CALLAZA_m_MoveNext();
                }
                if (this.callaza_i_clsMatrixHKJ.CALLAZA_p_SboMatrix.RowCount > 0 &&
                    this.callaza_i_clsMatrixHKJ.CALLAZA_p_SboMatrix.RowCount >= this.CALLAZA_p_FormDataSupply.CALLAZA_p_CurrentRecord + 1)
                {
                    this.callaza_i_clsMatrixHKJ.CALLAZA_p_SboMatrix.SelectRow(this.CALLAZA_p_FormDataSupply.CALLAZA_p_CurrentRecord + 1, true, false);
                }
                this.CALLAZA_p_SboForm.Freeze(false);
                this.CALLAZA_p_SboForm.Update();
                this.CALLAZA_m_ModeOk();
            }

            base.CALLAZA_m_RecordNext_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_RecordLast_BeforeActionTRUE(ref MenuEvent pVal, out bool BubbleEvent)
        {
            BubbleEvent = true;

            if (this.CALLAZA_p_AddOn.CALLAZA_p_CurrentFormName == this.callaza_i_sFormName)
            {
                if (this.callaza_i_bDataAdded || this.CALLAZA_p_SboForm.Mode == BoFormMode.fm_UPDATE_MODE)
                {
                    BubbleEvent = (this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_Bussiness.CALLAZA_p_MessageContinue, 1, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageOK, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel, "") == 1);
                }
            }

            if (BubbleEvent)
            {
                base.CALLAZA_m_RecordLast_BeforeActionTRUE(ref pVal, out BubbleEvent);
            }
        }

        protected override void CALLAZA_m_RecordLast_BeforeActionFALSE(ref MenuEvent pVal, out bool BubbleEvent)
        {
            if (this.CALLAZA_p_AddOn.CALLAZA_p_CurrentFormName == this.callaza_i_sFormName)
            {
                this.callaza_i_bDataAdded = false;
                this.callaza_i_bDataAddStart = true;
                this.CALLAZA_p_SboForm.Freeze(true);
                this.callaza_i_clsMatrixHKJ.CALLAZA_p_SboMatrix.ClearSelections();
                this.CALLAZA_p_FormDataSupply.CALLAZA_m_MoveLast();
                if (this.callaza_i_clsMatrixHKJ.CALLAZA_p_SboMatrix.RowCount > 0 &&
                    this.callaza_i_clsMatrixHKJ.CALLAZA_p_SboMatrix.RowCount >= this.CALLAZA_p_FormDataSupply.CALLAZA_p_CurrentRecord + 1)
                {
                    this.callaza_i_clsMatrixHKJ.CALLAZA_p_SboMatrix.SelectRow(this.CALLAZA_p_FormDataSupply.CALLAZA_p_CurrentRecord + 1, true, false);
                }
                this.CALLAZA_p_SboForm.Freeze(false);
                this.CALLAZA_p_SboForm.Update();
                this.CALLAZA_m_ModeOk();
            }

            base.CALLAZA_m_RecordLast_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_RecordFind_BeforeActionTRUE(ref MenuEvent pVal, out bool BubbleEvent)
        {
            BubbleEvent = true;
            if (this.CALLAZA_p_AddOn.CALLAZA_p_CurrentFormName == this.callaza_i_sFormName)
            {
                if (this.callaza_i_bDataAdded || this.CALLAZA_p_SboForm.Mode == BoFormMode.fm_UPDATE_MODE)
                {
                    BubbleEvent = (this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_Bussiness.CALLAZA_p_MessageContinue, 1, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageOK, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel, "") == 1);
                }
            }

            if (BubbleEvent)
            {
                base.CALLAZA_m_RecordFind_BeforeActionTRUE(ref pVal, out BubbleEvent);
            }
        }

        /// <summary>
        /// Opens the find form on this vehicle's records in the current view. In the "Y" view the
        /// search is also limited to U_CALLAZA_DDO within ED1..ED2.
        /// </summary>
        protected override void CALLAZA_m_RecordFind_BeforeActionFALSE(ref MenuEvent pVal, out bool BubbleEvent)
        {
            if (this.CALLAZA_p_AddOn.CALLAZA_p_CurrentFormName == this.callaza_i_sFormName)
            {
                this.CALLAZA_m_ModeOk();

                CALLAZA_FIND clsFindForm = (CALLAZA_FIND)this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FIND", this);
                clsFindForm.CALLAZA_p_fndColNamePrimaryKey = "ID";
                clsFindForm.CALLAZA_p_fndColName2 = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_RecordFind_BeforeActionFALSE_01");
                clsFindForm.CALLAZA_p_fndColName3 = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_RecordFind_BeforeActionFALSE_02");
                clsFindForm.CALLAZA_p_fndColName4 = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_RecordFind_BeforeActionFALSE_03");
                clsFindForm.CALLAZA_p_fndColName5 = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_RecordFind_BeforeActionFALSE_04");
                // The primary-key column is U_CALLAZA_HKJ, whose value CALLAZA_EHKJ@ shows.
                // Columns 2 to 5 map to the code, XVOD, MOD and MDO fields.
                clsFindForm.CALLAZA_p_fndColMappingPrimaryKey = "U_CALLAZA_HKJ";
                clsFindForm.CALLAZA_p_fndColMapping2 = "U_CALLAZA_ZPV";
                clsFindForm.CALLAZA_p_fndColMapping3 = "U_CALLAZA_XVOD";
                clsFindForm.CALLAZA_p_fndColMapping4 = "U_CALLAZA_MOD";
                clsFindForm.CALLAZA_p_fndColMapping5 = "U_CALLAZA_MDO";
                clsFindForm.CALLAZA_p_fndTableName = "@" + this.callaza_i_sUserTableName;
                clsFindForm.CALLAZA_p_fndConditions.Clear();
                // Each condition is "value;operator", and the first two leave the operator part
                // empty.
                clsFindForm.CALLAZA_p_fndConditions.Add("U_CALLAZA_ZUV", this.callaza_i_sIDVozidlo + ";");
                clsFindForm.CALLAZA_p_fndConditions.Add("U_CALLAZA_UCT", this.callaza_i_sUct + ";");
                if (this.callaza_i_sUct == "Y")
                {
                    clsFindForm.CALLAZA_p_fndConditions.Add("U_CALLAZA_DDO", this.CALLAZA_p_Items["CALLAZA_ED1"].CALLAZA_p_ValueConverted + ";co_GRATER_EQUAL");
                    // The trailing % makes a distinct key for the same column, so both bounds of
                    // the range can be added.
                    clsFindForm.CALLAZA_p_fndConditions.Add("U_CALLAZA_DDO%", this.CALLAZA_p_Items["CALLAZA_ED2"].CALLAZA_p_ValueConverted + ";co_LESS_EQUAL");
                }
                // Registers this form as the caller before the records are loaded.
                this.CALLAZA_p_CallerForm = this;
                clsFindForm.CALLAZA_m_fndLoadRecords();
            }

            base.CALLAZA_m_RecordFind_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        #endregion

        #region Local functions

        /// <summary>
        /// Initial fill. It registers the form and reads settings, sets the range to the current
        /// month and checks for trips. It then builds the matrix and the data supply with the same
        /// view filter, and re-enables the toolbar last.
        /// </summary>
        private void CALLAZA_m_LoadForm()
        {
            try
            {
                this.CALLAZA_p_AddOn.CALLAZA_p_CurrentFormName = this.callaza_i_sFormName;

                if (!this.CALLAZA_p_SboForm.Selected)
                {
                    this.CALLAZA_p_SboForm.Select();
                }

                // The toolbar stays disabled until loading finishes.
                this.CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);
                this.callaza_i_bDataAdded = false;
                this.callaza_i_bDataAddStart = true;

                // Accuracy settings are read into the decimal fields by setting name.
                this.CALLAZA_p_Bussiness.CALLAZA_m_GetAdminInfo("TotalsAccuracy", ref this.callaza_i_sSumDec);
                this.CALLAZA_p_Bussiness.CALLAZA_m_GetAdminInfo("PriceAccuracy", ref this.callaza_i_sPriceDec);
                this.CALLAZA_p_Bussiness.CALLAZA_m_GetAdminInfo("AccuracyofQuantities", ref this.callaza_i_sQtyDec);
                this.CALLAZA_p_Bussiness.CALLAZA_m_GetAdminInfo("RateAccuracy", ref this.callaza_i_sRateDec);
                this.callaza_i_sUct = "N";
                this.callaza_i_bDisplayDescVOD = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDisplayDescVOD();

                this.CALLAZA_p_Items["CALLAZA_EZUV"].CALLAZA_p_ValueConverted = this.callaza_i_sIDVozidlo;
                this.CALLAZA_p_Items["CALLAZA_EECV"].CALLAZA_p_ValueConverted = this.callaza_i_clsFDZUVN.CALLAZA_p_ECV;
                this.CALLAZA_p_Items["CALLAZA_CVOD"].CALLAZA_p_SboItem.DisplayDesc = this.callaza_i_bDisplayDescVOD;
                this.CALLAZA_p_Items["CALLAZA_CVO2"].CALLAZA_p_SboItem.DisplayDesc = this.callaza_i_bDisplayDescVOD;
                // The default ED1..ED2 range is the current month. It filters only the "Y" view.
                this.CALLAZA_p_Items["CALLAZA_ED1"].CALLAZA_p_ValueConverted = this.CALLAZA_p_Bussiness.CALLAZA_m_GetFirstDayOfCurrentMonth();
                this.CALLAZA_p_Items["CALLAZA_ED2"].CALLAZA_p_ValueConverted = this.CALLAZA_p_Bussiness.CALLAZA_m_GetLastDayOfCurrentMonth();

                // Sets callaza_i_bExistVS, which the final toolbar call passes on.
                this.CALLAZA_m_PoslJazda();
                
                this.callaza_i_clsMatrixHKJ = this.CALLAZA_p_Matrixes["CALLAZA_MHKJ"];
                this.callaza_i_clsMatrixHKJ.CALLAZA_m_Clear();
                // Columns Col7 and Col8 follow the same description setting as CALLAZA_CVOD and
                // CALLAZA_CVO2.
                this.callaza_i_clsMatrixHKJ.CALLAZA_p_ColumnsMtx["Col7"].CALLAZA_p_SboColumn.DisplayDesc = this.callaza_i_bDisplayDescVOD;
                this.callaza_i_clsMatrixHKJ.CALLAZA_p_ColumnsMtx["Col8"].CALLAZA_p_SboColumn.DisplayDesc = this.callaza_i_bDisplayDescVOD;

                // Token substitution: parameter1 is the vehicle, parameter3 the mode, and
                // parameter4 ASC for "N" or DESC for "Y". parameter5 is a WHERE fragment: 1=1 in
                // the "N" view, or U_CALLAZA_DDO>='<ED1>' AND U_CALLAZA_DDO<='<ED2>' with quotes
                // doubled in the "Y" view.
                string sSel = this.callaza_i_sSelectMtxHKJ.Replace("callaza_parameter1", this.callaza_i_sIDVozidlo);
                sSel = sSel.Replace("callaza_parameter3", this.callaza_i_sUct);
                sSel = sSel.Replace("callaza_parameter4", this.callaza_i_sUct == "N" ? "ASC" : "DESC");
                sSel = sSel.Replace("callaza_parameter5",
                    (this.callaza_i_sUct == "N" ?
                     "1=1" : "U_CALLAZA_DDO>='" + CALLAZA_m_SqlText(this.CALLAZA_p_Items["CALLAZA_ED1"].CALLAZA_p_ValueConverted) + "' AND U_CALLAZA_DDO<='" + CALLAZA_m_SqlText(this.CALLAZA_p_Items["CALLAZA_ED2"].CALLAZA_p_ValueConverted) + "'"));

                this.callaza_i_clsMatrixHKJ.CALLAZA_m_SetMatrixFromDataSupply(sSel);

                if (this.callaza_i_clsMatrixHKJ.CALLAZA_p_SboMatrix.RowCount > 0)
                {
                    // Row 1 is selected to match the cursor's first record, set further down.
                    this.callaza_i_clsMatrixHKJ.CALLAZA_p_SboMatrix.SelectRow(1, true, false);
                }

                // The header data supply uses its own query with the same substitutions. Cursor
                // index and matrix row stay aligned only while both queries return rows in the
                // same order.
                sSel = this.callaza_i_sSelectHKJ.Replace("callaza_parameter1", this.callaza_i_sIDVozidlo);
                sSel = sSel.Replace("callaza_parameter3", this.callaza_i_sUct);
                sSel = sSel.Replace("callaza_parameter4", this.callaza_i_sUct == "N" ? "ASC" : "DESC");
                sSel = sSel.Replace("callaza_parameter5",
                    (this.callaza_i_sUct == "N" ?
                     "1=1" : "U_CALLAZA_DDO>='" + CALLAZA_m_SqlText(this.CALLAZA_p_Items["CALLAZA_ED1"].CALLAZA_p_ValueConverted) + "' AND U_CALLAZA_DDO<='" + CALLAZA_m_SqlText(this.CALLAZA_p_Items["CALLAZA_ED2"].CALLAZA_p_ValueConverted) + "'"));

                this.CALLAZA_p_FormDataSupply.CALLAZA_m_GetDataSupply(sSel);
                // Set to true on every reload path.
                this.CALLAZA_p_FormDataSupply.CALLAZA_p_AlwaysRefreshRecord = true;
                // With no rows the cursor is not moved, and the fields keep their current values.
                if (this.CALLAZA_p_FormDataSupply.CALLAZA_p_RecordCount > 0)
                {
                    this.CALLAZA_p_FormDataSupply.CALLAZA_m_MoveFirst();
                }
                this.CALLAZA_m_ModeOk();
                // The toolbar is re-enabled only after both the matrix and the data supply are
                // filled.
                this.CALLAZA_m_SwitchToolBarIcons(true, this.callaza_i_bExistVS, true, true, true, true);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Deletes a record through a stored procedure. The arguments are the record key and then
        /// the vehicle key, both parsed to int. A failure is shown in a message box, not thrown.
        /// </summary>
        private void CALLAZA_m_VymazZPV(string callaza_a_sIDVozidlo, string callaza_a_sIDZPV)
        {
            try
            {
                ArrayList clsParams = new ArrayList();
                clsParams.Add(this.CALLAZA_m_ParseInt(callaza_a_sIDZPV));
                clsParams.Add(this.CALLAZA_m_ParseInt(callaza_a_sIDVozidlo));

                CALLAZA_ResultSP clsResultSP = this.CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_CALLAZA_AU_DeleteZPV", clsParams);
                // Nothing is refreshed here; the caller reloads the form.
                if (clsResultSP.CALLAZA_p_IsError)
                {
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(clsResultSP.CALLAZA_p_ErrorDescription, 1, "", "", "");
                }

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Sets the kon flag through a stored procedure, then re-reads the row by id and copies its
        /// stored values into the header fields. It also rebuilds the matrix and reports the
        /// outcome.
        /// </summary>
        private void CALLAZA_m_UpdateZPV(string callaza_a_sIDVozidlo, string callaza_a_sIDZPV, string callaza_a_sKon)
        {
            try
            {
                ArrayList clsParams = new ArrayList();
                clsParams.Add(this.CALLAZA_m_ParseInt(callaza_a_sIDZPV));
                clsParams.Add(this.CALLAZA_m_ParseInt(callaza_a_sIDVozidlo));
                // Argument order: record key, vehicle key, then the kon value "Y" or "N".
                clsParams.Add(callaza_a_sKon);

                CALLAZA_ResultSP clsResultSP = this.CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_CALLAZA_AU_UpdateZPV", clsParams);
                if (clsResultSP.CALLAZA_p_IsError)
                {
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(clsResultSP.CALLAZA_p_ErrorDescription, 1, "", "", "");
                }
                else
                {
                    // If the row cannot be found again, nothing is refreshed and no message is
                    // shown.
                    if (this.CALLAZA_m_NastavZPV(callaza_a_sIDVozidlo, callaza_a_sIDZPV, "id"))
                    {
                        this.CALLAZA_p_SboForm.Freeze(true);
                        // The fields are taken from the stored row, so the form shows what the
                        // procedure left in the table.
                        this.CALLAZA_p_Items["CALLAZA_EDOD"].CALLAZA_p_ValueConverted = this.callaza_i_dtRecordHKJ.Rows[0]["dod"].ToString();
                        this.CALLAZA_p_Items["CALLAZA_EDDO"].CALLAZA_p_ValueConverted = this.callaza_i_dtRecordHKJ.Rows[0]["ddo"].ToString();
                        this.CALLAZA_p_Items["CALLAZA_EKM1"].CALLAZA_p_ValueConverted = this.callaza_i_dtRecordHKJ.Rows[0]["km1"].ToString();
                        this.CALLAZA_p_Items["CALLAZA_EKM2"].CALLAZA_p_ValueConverted = this.callaza_i_dtRecordHKJ.Rows[0]["km2"].ToString();
                        this.CALLAZA_p_Items["CALLAZA_EKM"].CALLAZA_p_ValueConverted = this.callaza_i_dtRecordHKJ.Rows[0]["km"].ToString();
                        this.CALLAZA_p_Items["CALLAZA_ELT1"].CALLAZA_p_ValueConverted = this.callaza_i_dtRecordHKJ.Rows[0]["lt1"].ToString();
                        this.CALLAZA_p_Items["CALLAZA_ELT2"].CALLAZA_p_ValueConverted = this.callaza_i_dtRecordHKJ.Rows[0]["lt2"].ToString();
                        this.CALLAZA_p_Items["CALLAZA_EPS"].CALLAZA_p_ValueConverted = this.callaza_i_dtRecordHKJ.Rows[0]["ps"].ToString();
                        this.CALLAZA_p_Items["CALLAZA_HKON"].CALLAZA_p_ValueConverted = this.callaza_i_dtRecordHKJ.Rows[0]["kon"].ToString();
                        // The data supply is refreshed before the matrix is rebuilt, so the
                        // reselected row matches the current cursor position.
                        this.CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshDataSupply();

                        // The matrix is rebuilt with the current view's filter, and the cursor's
                        // row is reselected.
                        this.callaza_i_clsMatrixHKJ.CALLAZA_m_Clear();
                        string sSel = this.callaza_i_sSelectMtxHKJ.Replace("callaza_parameter1", this.callaza_i_sIDVozidlo);
                        sSel = sSel.Replace("callaza_parameter3", this.callaza_i_sUct);
                        sSel = sSel.Replace("callaza_parameter4", this.callaza_i_sUct == "N" ? "ASC" : "DESC");
                        sSel = sSel.Replace("callaza_parameter5",
                            (this.callaza_i_sUct == "N" ?
                             "1=1" : "U_CALLAZA_DDO>='" + CALLAZA_m_SqlText(this.CALLAZA_p_Items["CALLAZA_ED1"].CALLAZA_p_ValueConverted) + "' AND U_CALLAZA_DDO<='" + CALLAZA_m_SqlText(this.CALLAZA_p_Items["CALLAZA_ED2"].CALLAZA_p_ValueConverted) + "'"));
                        this.callaza_i_clsMatrixHKJ.CALLAZA_m_SetMatrixFromDataSupply(sSel);
                        if (this.callaza_i_clsMatrixHKJ.CALLAZA_p_SboMatrix.RowCount > 0 &&
                            this.callaza_i_clsMatrixHKJ.CALLAZA_p_SboMatrix.RowCount >= this.CALLAZA_p_FormDataSupply.CALLAZA_p_CurrentRecord + 1)
                        {
                            this.callaza_i_clsMatrixHKJ.CALLAZA_p_SboMatrix.SelectRow(this.CALLAZA_p_FormDataSupply.CALLAZA_p_CurrentRecord + 1, true, false);
                        }
                        this.CALLAZA_p_SboForm.Freeze(false);
                        this.CALLAZA_p_SboForm.Update();
                        this.CALLAZA_m_ModeOk();
                        // The message depends on the flag requested, not on the value read back.
                        if (callaza_a_sKon == "Y")
                        {
                            this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_UpdateZPV_01");    
                        }
                        else
                        {
                            this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_UpdateZPV_02");    
                        }
                        this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "", "", "");
                    }
                }

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Opens CALLAZA_FZZUVKU only when a record is loaded.
        /// </summary>
        private void CALLAZA_m_ACTIVEUctObd()
        {
            if (this.CALLAZA_m_ExistPrimaryKey(out callaza_i_sErrMsg))
            {
                this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZZUVKU", this);
            }
            else
            {
                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
            }
        }

        /// <summary>
        /// Validates an update-mode save. Checks run in order: mandatory fields, primary key,
        /// change rules, then neighbour dates. The previous neighbour is record por-1, or the trip
        /// with por 1 when this is record 1. The next neighbour is por+1 when it exists. Returns
        /// true only after RecordUpdate succeeds.
        /// </summary>
        private bool CALLAZA_m_MODIFYZPV()
        {
            bool bDone = false;
            string sErrMsg = "";
            try
            {
                if (this.CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(out sErrMsg))
                {
                    if (this.CALLAZA_m_ExistPrimaryKey(out sErrMsg))
                    {
                        // The key comes from the CALLAZA_EHKJ@ field.
                        this.callaza_i_sIDZPV = this.CALLAZA_p_Items["CALLAZA_EHKJ@"].CALLAZA_p_ValueConverted;
                        if (this.CALLAZA_m_MoznoModifikovatZPV(this.callaza_i_sIDVozidlo, this.callaza_i_sIDZPV, out sErrMsg, "M"))
                        {
                            int iPorZPV = this.CALLAZA_m_ParseInt(this.CALLAZA_p_Items["CALLAZA_EPOR"].CALLAZA_p_ValueConverted);
                            bool bKMok = true;
                            Hashtable htValidatePrev = new Hashtable();
                            // Example: record por 1 reads the trip with por 1, and record por 5
                            // reads record 4. Either way ddo and km2 are copied into
                            // htValidatePrev.
                            if (iPorZPV == 1)
                            {
                                if (this.CALLAZA_m_NastavJazda(this.callaza_i_sIDVozidlo, "1", "por"))
                                {
                                    htValidatePrev.Add("ddo", this.callaza_i_dtRecordKJ.Rows[0]["ddo"].ToString());
                                    htValidatePrev.Add("km2", this.callaza_i_dtRecordKJ.Rows[0]["km2"].ToString());
                                }
                                else
                                {
                                    // A missing previous neighbour blocks the save.
                                    // CALLAZA_m_NastavJazda has already shown its own message, and
                                    // the MODIFYZPV_01 message follows.
                                    bKMok = false;
                                }
                            }
                            else
                            {
                                if (this.CALLAZA_m_NastavZPV(this.callaza_i_sIDVozidlo, (iPorZPV - 1).ToString(), "por"))
                                {
                                    htValidatePrev.Add("ddo", this.callaza_i_dtRecordHKJ.Rows[0]["ddo"].ToString());
                                    htValidatePrev.Add("km2", this.callaza_i_dtRecordHKJ.Rows[0]["km2"].ToString());
                                }
                                else
                                {
                                    bKMok = false;
                                }
                            }

                            Hashtable htValidateNext = new Hashtable();
                            // CALLAZA_m_PoslZPV replaces callaza_i_dtRecordHKJ. That is harmless
                            // here, because htValidatePrev already holds string copies of the
                            // values it needs.
                            if (bKMok && this.CALLAZA_m_PoslZPV())
                            {
                                // A next record exists only when the record from CALLAZA_m_PoslZPV
                                // has a higher por; editing por 5 of 7 loads por 6. If por+1 is
                                // not found, the next-neighbour check is skipped.
                                if (this.CALLAZA_m_ParseInt(this.callaza_i_dtRecordHKJ.Rows[0]["por"].ToString()) > iPorZPV)
                                {
                                    if (this.CALLAZA_m_NastavZPV(this.callaza_i_sIDVozidlo, (iPorZPV + 1).ToString(), "por"))
                                    {
                                        htValidateNext.Add("dod", this.callaza_i_dtRecordHKJ.Rows[0]["dod"].ToString());
                                        htValidateNext.Add("km1", this.callaza_i_dtRecordHKJ.Rows[0]["km1"].ToString());
                                    }                                    
                                }
                            }

                            if (bKMok)
                            {
                                if (this.CALLAZA_m_ValidateZPV(out sErrMsg, htValidatePrev, htValidateNext))
                                {
                                    // Only the changed items and additive values are written to
                                    // the row with this key.
                                    CALLAZA_RecordResult clsResult = this.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(this.callaza_i_sUserTableName, this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value, this.CALLAZA_p_ItemsChanged, this.CALLAZA_p_AdditiveValues);
                                    if (clsResult.CALLAZA_p_IsError)
                                    {
                                        this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(clsResult.CALLAZA_p_ErrorDescription, 1, "", "", "");
                                    }
                                    else
                                    {
                                        bDone = true;
                                        // The refresh is deferred to the after-action handler
                                        // through this flag.
                                        this.callaza_i_bUpdated = true;
                                    }
                                }
                                else
                                {
                                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(sErrMsg, 1, "", "", "");
                                }
                            }
                            else
                            {
                                // Reached only when the previous neighbour is missing.
                                this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_MODIFYZPV_01");
                                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "", "", "");
                            }
                        }
                        else
                        {
                            this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(sErrMsg, 1, "", "", "");
                            // Rejected by the change rules: the saved values are put back into the
                            // fields, which discards the edit.
                            this.CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshCurrentItemsValues();
                            this.CALLAZA_m_ModeOk();
                        }
                    }
                    else
                    {
                        this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(sErrMsg, 1, "", "", "");
                    }
                }
                else
                {
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(sErrMsg, 1, "", "", "");
                }
            }
            catch (Exception ex)
            {
                // An exception is shown and leads to a false result, so the save is cancelled.
                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(ex.Message, 1, "", "", "");
            }

            return bDone;
        }

        /// <summary>
        /// Completes a new record after the add press. It runs the same mandatory, key and
        /// previous-neighbour checks as modify, with no next neighbour. It updates the row created
        /// on add instead of inserting one. On success the cursor moves to the last record, and the
        /// toolbar is re-enabled whatever the outcome.
        /// </summary>
        private bool CALLAZA_m_ADDZPV()
        {
            bool bDone = false;
            string sErrMsg = "";
            try
            {
                if (this.CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(out sErrMsg))
                {
                    if (this.CALLAZA_m_ExistPrimaryKey(out sErrMsg))
                    {
                        // por is the value pre-filled on add, or the one the user typed.
                        int iPorZPV = this.CALLAZA_m_ParseInt(this.CALLAZA_p_Items["CALLAZA_EPOR"].CALLAZA_p_ValueConverted);
                        bool bKMok = true;
                        Hashtable htValidatePrev = new Hashtable();
                        if (iPorZPV == 1)
                        {
                            if (this.CALLAZA_m_NastavJazda(this.callaza_i_sIDVozidlo, "1", "por"))
                            {
                                htValidatePrev.Add("ddo", this.callaza_i_dtRecordKJ.Rows[0]["ddo"].ToString());
                                htValidatePrev.Add("km2", this.callaza_i_dtRecordKJ.Rows[0]["km2"].ToString());
                            }
                            else
                            {
                                bKMok = false;
                            }
                        }
                        else
                        {
                            if (this.CALLAZA_m_NastavZPV(this.callaza_i_sIDVozidlo, (iPorZPV - 1).ToString(), "por"))
                            {
                                htValidatePrev.Add("ddo", this.callaza_i_dtRecordHKJ.Rows[0]["ddo"].ToString());
                                htValidatePrev.Add("km2", this.callaza_i_dtRecordHKJ.Rows[0]["km2"].ToString());
                            }
                            else
                            {
                                bKMok = false;
                            }
                        }

                        // Stays empty, so CALLAZA_m_ValidateZPV skips the next-neighbour date
                        // check.
                        Hashtable htValidateNext = new Hashtable();
                        if (bKMok)
                        {
                            if (this.CALLAZA_m_ValidateZPV(out sErrMsg, htValidatePrev, htValidateNext))
                            {
                                // An update, not an insert: the row already exists from
                                // RecordEstablish in the add menu handler.
                                CALLAZA_RecordResult clsResult = this.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(this.callaza_i_sUserTableName, this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value, this.CALLAZA_p_ItemsChanged, this.CALLAZA_p_AdditiveValues);
                                if (clsResult.CALLAZA_p_IsError)
                                {
                                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(clsResult.CALLAZA_p_ErrorDescription, 1, "", "", "");
                                }
                                else
                                {
                                    // The primary key becomes the current record key and is shown
                                    // in CALLAZA_EHKJ@.
                                    this.callaza_i_sIDZPV = this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value;
                                    this.CALLAZA_p_Items["CALLAZA_EHKJ@"].CALLAZA_p_ValueConverted = this.callaza_i_sIDZPV;
                                    this.callaza_i_bDataAdded = false;
                                    // Both add flags are cleared. The record is saved, and later
                                    // edits are tracked through update mode.
                                    this.callaza_i_bDataAddStart = false;
                                    this.CALLAZA_m_RefreshForm(12);
                                }
                            }
                            else
                            {
                                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(sErrMsg, 1, "", "", "");
                            }
                        }
                        else
                        {
                            // Reached only when the previous record or trip is missing.
                            this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_ADDZPV_01");
                            this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "", "", "");
                        }
                    }
                    else
                    {
                        this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(sErrMsg, 1, "", "", "");
                    }
                }
                else
                {
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(sErrMsg, 1, "", "", "");
                }
            }
            catch (Exception ex)
            {
                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(ex.Message, 1, "", "", "");
            }

            // Runs on success and on every failure path, including caught exceptions.
            this.CALLAZA_m_SwitchToolBarIcons(true, this.callaza_i_bExistVS, true, true, true, true);
            return bDone;
        }

        /// <summary>
        /// Deletes the loaded record after several checks. A key must exist, uct and kon in the
        /// fields must not be Y, CALLAZA_m_MoznoModifikovatZPV in mode "D" must allow it, and the
        /// user must confirm.
        /// </summary>
        private void CALLAZA_m_DELETEZPV()
        {
            try
            {
                if (this.CALLAZA_m_ExistPrimaryKey(out callaza_i_sErrMsg))
                {
                    // Each of these checks shows its own message, so a false result here ends the
                    // method with no further message.
                    if (this.CALLAZA_m_Nezauctovane() && this.CALLAZA_m_Otvorene())
                    {
                        this.callaza_i_sIDZPV = this.CALLAZA_p_Items["CALLAZA_EHKJ@"].CALLAZA_p_ValueConverted;
                        int iPorZPV;
                        iPorZPV = this.CALLAZA_m_ParseInt(this.CALLAZA_p_Items["CALLAZA_EPOR"].CALLAZA_p_ValueConverted);
                        // In mode "D" only the record returned by CALLAZA_m_PoslZPV, with both
                        // flags N, passes, so older records cannot be deleted.
                        if (this.CALLAZA_m_MoznoModifikovatZPV(this.callaza_i_sIDVozidlo, this.callaza_i_sIDZPV, out callaza_i_sErrMsg, "D"))
                        {
                            this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_DELETEZPV_01");
                            // The buttons are Yes and No; 1 means Yes.
                            int iRetVal = this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 2, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageYes, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageNo, "");
                            if (iRetVal == 1)
                            {
                                // The vehicle key comes from the first foreign-key item, and the
                                // record key from the primary-key item.
                                this.CALLAZA_m_VymazZPV(this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value, this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
                                // Refresh mode 11 reloads and steps the cursor back one record, or
                                // clears the fields if no record remains.
                                this.CALLAZA_m_RefreshForm(11);
                            }
                        }
                        else
                        {
                            this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                        }
                    }
                }
                else
                {
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                }
            }
            catch (Exception ex)
            {
                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(ex.Message, 1, "", "", "");
            }
        }

        /// <summary>
        /// Reads the period from the settings query. Both bounds must be non-empty, otherwise a
        /// message is shown and false is returned. The bounds are kept for the posting queries and
        /// for CALLAZA_p_Od and CALLAZA_p_Do.
        /// </summary>
        private bool CALLAZA_m_ZadaneObdobie()
        {
            bool bZadane = false;
            try
            {
                // Cleared first, so a failed read never leaves bounds from an earlier call.
                this.callaza_i_sOd = "";
                this.callaza_i_sDo = "";
                DataTable dtRecord = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(this.callaza_i_sSelectNAS);
                if (dtRecord.Rows.Count > 0)
                {
                    this.callaza_i_sOd = dtRecord.Rows[0]["dod"].ToString();
                    this.callaza_i_sDo = dtRecord.Rows[0]["ddo"].ToString();
                }

                // A row whose bound is empty counts the same as no row at all.
                if (this.callaza_i_sOd != "" && this.callaza_i_sDo != "")
                {
                    bZadane = true;
                }
                else
                {
                    this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_ZadaneObdobie_01");
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return bZadane;
        }

        /// <summary>
        /// True when the primary-key item holds any non-empty value. Whether the row exists in the
        /// table is not checked.
        /// </summary>
        public bool CALLAZA_m_ExistPrimaryKey()
        {
            bool bExist = false;
            try
            {
                bExist = this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value != "";                
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return bExist;
        }

        /// <summary>
        /// Same check, with a language message for the caller to show. Many callers pass
        /// callaza_i_sErrMsg as the out argument.
        /// </summary>
        public bool CALLAZA_m_ExistPrimaryKey(out string callaza_a_sErrorMessage)
        {
            bool bDone = true;
            callaza_a_sErrorMessage = "";

            if (!this.CALLAZA_m_ExistPrimaryKey())
            {
                bDone = false;
                callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_ExistPrimaryKey_01");
            }

            return bDone;
        }

        /// <summary>
        /// Returns false and shows a message when CALLAZA_HUCT holds Y. Any other value, including
        /// empty, passes.
        /// </summary>
        public bool CALLAZA_m_Nezauctovane()
        {
            bool bBude = true;
            if (this.CALLAZA_p_Items["CALLAZA_HUCT"].CALLAZA_p_ValueConverted == "Y")
            {
                bBude = false;
                this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_Nezauctovane_01");
                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
            }

            return bBude;
        }

        /// <summary>
        /// Returns false and shows a message when CALLAZA_HKON holds Y. Any other value passes.
        /// </summary>
        public bool CALLAZA_m_Otvorene()
        {
            bool bBude = true;
            if (this.CALLAZA_p_Items["CALLAZA_HKON"].CALLAZA_p_ValueConverted == "Y")
            {
                bBude = false;
                this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_Otvorene_01");
                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
            }

            return bBude;
        }

        /// <summary>
        /// Decides whether a record may be changed (mode "M") or deleted (mode "D"). The record
        /// returned by CALLAZA_m_PoslZPV, with kon and uct both N, allows anything. Otherwise the
        /// stored flags go to CALLAZA_m_IbaPovoleneZmenyZPV, which refuses every "D". Leaves
        /// callaza_i_dtRecordHKJ holding the last row it read.
        /// </summary>
        public bool CALLAZA_m_MoznoModifikovatZPV(string callaza_a_sIDVozidlo, string callaza_a_sIDZPV, out string callaza_a_sErrorMessage, string callaza_a_sMode)
        {
            bool bMozno = false;
            callaza_a_sErrorMessage = "";
            string sKon = "";
            string sUct = "";

            // If no record exists for the vehicle, the result is MoznoModifikovatZPV_02.
            if (this.CALLAZA_m_PoslZPV())
            {
                //posledny pohyb
                if (callaza_a_sIDZPV == this.callaza_i_dtRecordHKJ.Rows[0]["id"].ToString())
                {
                    // The flags are read from the stored row, not from the form fields.
                    sKon = this.callaza_i_dtRecordHKJ.Rows[0]["kon"].ToString();
                    sUct = this.callaza_i_dtRecordHKJ.Rows[0]["uct"].ToString();
                    if (sKon == "Y" || sUct == "Y")
                    {
                        if (this.CALLAZA_m_IbaPovoleneZmenyZPV(callaza_a_sIDZPV, callaza_a_sMode, sKon, sUct))
                        {
                            bMozno = true;
                        }
                        else
                        {
                            callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_MoznoModifikovatZPV_01");
                        }
                    }
                    else
                    {
                        // That record with both flags N has no restriction.
                        bMozno = true;
                    }
                }
                else
                {
                    // Any other record is loaded by id and always goes through the change rules,
                    // even when both of its flags are N.
                    if (this.CALLAZA_m_NastavZPV(callaza_a_sIDVozidlo, callaza_a_sIDZPV, "id"))
                    {
                        sKon = this.callaza_i_dtRecordHKJ.Rows[0]["kon"].ToString();
                        sUct = this.callaza_i_dtRecordHKJ.Rows[0]["uct"].ToString();
                        if (this.CALLAZA_m_IbaPovoleneZmenyZPV(callaza_a_sIDZPV, callaza_a_sMode, sKon, sUct))
                        {
                            bMozno = true;
                        }
                        else
                        {
                            callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_MoznoModifikovatZPV_01");
                        }
                    }
                    else
                    {
                        callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_MoznoModifikovatZPV_02");
                    }
                }
            }
            else
            {
                callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_MoznoModifikovatZPV_02");
            }

            return bMozno;
        }

        /// <summary>
        /// When the combo value changed, clears CALLAZA_EMD and CALLAZA_EDAL and sets CALLAZA_HPZAU
        /// to the text of false.
        /// </summary>
        private void CALLAZA_m_HandleComboCSOM(ItemEvent pVal)
        {
            if (pVal.ItemChanged)
            {
                this.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Value = string.Empty;
                this.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value = string.Empty;
                this.CALLAZA_p_Items["CALLAZA_HPZAU"].CALLAZA_p_Value = false.ToString();
            }
        }

        /// <summary>
        /// In mode "M", uct Y allows changes only to CALLAZA_EHKJ@ and CALLAZA_TTXT. kon Y also
        /// allows CALLAZA_CZU2 and CALLAZA_CVO2, and neither flag allows everything. uct is tested
        /// first, so a row with both flags gets the shorter list. Any other mode returns false.
        /// Example: kon Y with a changed CALLAZA_EKM2 is refused.
        /// </summary>
        private bool CALLAZA_m_IbaPovoleneZmenyZPV(string callaza_a_sIDZPV, string callaza_a_sMode, string callaza_a_sKon, string callaza_a_sUct)
        {
            bool bMozno = true;
            string sChangeds = "";
            string sChangedsUct = "CALLAZA_EHKJ@;CALLAZA_TTXT";
            string sChangedsKon = "CALLAZA_EHKJ@;CALLAZA_TTXT;CALLAZA_CZU2;CALLAZA_CVO2";
            string sChangeAll = "*";

            if (callaza_a_sMode == "M")
            {
                if (callaza_a_sUct == "Y")
                {
                    sChangeds = sChangedsUct;
                }
                else
                {
                    if (callaza_a_sKon == "Y")
                    {
                        sChangeds = sChangedsKon;
                    }
                    else
                    {
                        sChangeds = sChangeAll;
                    }
                }

                // Every changed item is checked, and the first one not allowed ends the loop with
                // false. With no changed items the result is true.
                if (sChangeds != "*")
                {
                    foreach (CALLAZA_Item clsItem in this.CALLAZA_p_ItemsChanged)
                    {
                        // Membership is a substring search in the semicolon-joined list.
                        if (sChangeds.IndexOf(clsItem.CALLAZA_p_ItemUID) == -1)
                        {
                            bMozno = false;
                            break;
                        }
                    }
                }
            }
            else
            {
                bMozno = false;
            }

            return bMozno;
        }

        /// <summary>
        /// Starts period posting. Checks run in order: a period is set, the
        /// callaza_i_sSelectPocetNeuctZPV count is above zero, the callaza_i_sSelectPocetNekonZPV
        /// count is zero, and a por range is found. Only then is CALLAZA_FDUCS opened. Each failing
        /// check shows its own message and ends the chain.
        /// </summary>
        private void CALLAZA_m_ACTIVATEUctovanie()
        {
            // The toolbar stays disabled while the checks run.
            this.CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);
            try
            {
                this.CALLAZA_p_SboForm.Freeze(true);
                if (this.CALLAZA_m_ZadaneObdobie())
                {
                    if (this.CALLAZA_m_ExistNezauctovane())
                    {
                        if (!this.CALLAZA_m_ExistOtvorene())
                        {
                            if (this.CALLAZA_m_NastavPorUctZPV())
                            {
                                this.callaza_i_htParams.Clear();
                                // Parameters are rebuilt from scratch; only the parent's SklKarta
                                // is passed.
                                this.callaza_i_htParams.Add("CALLAZA_p_SklKarta", this.callaza_i_clsFDZUVN.CALLAZA_p_SklKarta);
                                // Both result flags are reset before opening, so the next
                                // activation reacts only to what the posting form sets.
                                this.callaza_i_bOK_FDUCS = false;
                                this.callaza_i_bCancel_FDUCS = false;
                                this.CALLAZA_p_CallerForm = this;
                                this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDUCS", this);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // The form is unfrozen even when a check fails or throws.
                this.CALLAZA_p_SboForm.Freeze(false);
                this.CALLAZA_p_SboForm.Update();
            }

            this.CALLAZA_m_SwitchToolBarIcons(true, this.callaza_i_bExistVS, true, true, true, true);
        }

        /// <summary>
        /// Runs the first count query for the vehicle and for the period set by
        /// CALLAZA_m_ZadaneObdobie, so that call must come first. A result above zero returns true;
        /// anything else shows a message and returns false.
        /// </summary>
        private bool CALLAZA_m_ExistNezauctovane()
        {
            bool bExist = false;
            try
            {
                string sSelect = this.callaza_i_sSelectPocetNeuctZPV.Replace("callaza_parameter1", this.callaza_i_sIDVozidlo);
                sSelect = sSelect.Replace("callaza_parameter2", this.callaza_i_sOd);
                sSelect = sSelect.Replace("callaza_parameter3", this.callaza_i_sDo);
                int iValue = this.CALLAZA_m_ParseInt(this.CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(sSelect));
                if (iValue > 0)
                {
                    bExist = true;
                }
                else
                {
                    this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_ExistNezauctovane_01");
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return bExist;
        }

        /// <summary>
        /// Works the other way round: it starts true, and only a count of exactly zero makes it
        /// false. Any other count shows a message and keeps true, which stops the posting chain.
        /// </summary>
        private bool CALLAZA_m_ExistOtvorene()
        {
            bool bExist = true;
            try
            {
                string sSelect = this.callaza_i_sSelectPocetNekonZPV.Replace("callaza_parameter1", this.callaza_i_sIDVozidlo);
                sSelect = sSelect.Replace("callaza_parameter2", this.callaza_i_sOd);
                sSelect = sSelect.Replace("callaza_parameter3", this.callaza_i_sDo);
                int iValue = this.CALLAZA_m_ParseInt(this.CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(sSelect));
                if (iValue == 0)
                {
                    bExist = false;
                }
                else
                {
                    this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_ExistOtvorene_01");
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return bExist;
        }

        /// <summary>
        /// Finds the por range for the period, then reads the codes between those bounds to build
        /// CALLAZA_p_CommentsIGE2. Example: codes A12 and A15 give "(A12-A15)", while a single row
        /// gives an empty text. It needs callaza_i_sOd and callaza_i_sDo set by
        /// CALLAZA_m_ZadaneObdobie.
        /// </summary>
        private bool CALLAZA_m_NastavPorUctZPV()
        {
            bool bNastav = false;
            try
            {
                // Cleared first, so a failed lookup leaves no old range behind.
                callaza_i_sPorOdZPV = "";
                callaza_i_sPorDoZPV = "";
                string sSelect = this.callaza_i_sSelectPorUctZPV.Replace("callaza_parameter1", this.callaza_i_sIDVozidlo);
                sSelect = sSelect.Replace("callaza_parameter2", this.callaza_i_sOd);
                sSelect = sSelect.Replace("callaza_parameter3", this.callaza_i_sDo);
                DataTable dtRecord = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(sSelect);
                if (dtRecord.Rows.Count > 0)
                {
                    callaza_i_sPorOdZPV = dtRecord.Rows[0]["por1"].ToString();
                    callaza_i_sPorDoZPV = dtRecord.Rows[0]["por2"].ToString();
                }

                // Both bounds are needed; a single missing one fails the whole step.
                if (callaza_i_sPorOdZPV != "" && callaza_i_sPorDoZPV != "")
                {
                    sSelect = this.callaza_i_sSelectKodyZPV.Replace("callaza_parameter1", this.callaza_i_sIDVozidlo);
                    sSelect = sSelect.Replace("callaza_parameter2", this.callaza_i_sPorOdZPV);
                    sSelect = sSelect.Replace("callaza_parameter3", this.callaza_i_sPorDoZPV);
                    dtRecord = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(sSelect);
                    // Only the first two rows are used, in the query's own order.
                    if (dtRecord.Rows.Count > 1)
                    {
                        callaza_i_sCommentsIGE2 = "(" + dtRecord.Rows[0]["zpv"].ToString() + "-" + dtRecord.Rows[1]["zpv"].ToString() + ")";
                    }
                    else
                    {
                        callaza_i_sCommentsIGE2 = "";
                    }
                    // Posting may continue even when the comment text stays empty.
                    bNastav = true;
                }
                else
                {
                    this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_NastavPorUctZPV_01");
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return bNastav;
        }

        /// <summary>
        /// Clears every field except the vehicle key, ECV and the ED1..ED2 range, so the vehicle
        /// and the "Y" view filter survive.
        /// </summary>
        public void CALLAZA_m_ResetItems()
        {
            foreach (CALLAZA_Item clsItem in this.CALLAZA_p_Items)
            {
                switch (clsItem.CALLAZA_p_ItemUID)
                {
                    case "CALLAZA_EZUV": case "CALLAZA_EECV": case "CALLAZA_ED1": case "CALLAZA_ED2":
                        break;
                    default:
                        clsItem.CALLAZA_p_Value = "";
                        break;
                }
            }

            // Changed-item tracking and additive values are reset, so the next save sends only new
            // edits.
            this.CALLAZA_p_Items.CALLAZA_m_ResetItemsChangedProperty();
            this.CALLAZA_p_AdditiveValues.Clear();
        }

        /// <summary>
        /// Rebuilds the matrix for the current view, then moves the header cursor by mode. 10
        /// requeries and shows the first record. 11 refreshes and steps back one record after a
        /// delete. 12 refreshes and jumps to the last record after an add. 13 refreshes and keeps
        /// the current record after a modify.
        /// </summary>
        private void CALLAZA_m_RefreshForm(int callaza_a_iMode)
        {
            string sSel = "";
            this.CALLAZA_p_SboForm.Freeze(true);
            // Any mode value other than 10 to 13 only rebuilds the matrix.
            this.callaza_i_clsMatrixHKJ.CALLAZA_m_Clear();
            sSel = this.callaza_i_sSelectMtxHKJ.Replace("callaza_parameter1", this.callaza_i_sIDVozidlo);
            sSel = sSel.Replace("callaza_parameter3", this.callaza_i_sUct);
            sSel = sSel.Replace("callaza_parameter4", this.callaza_i_sUct == "N" ? "ASC" : "DESC");
            sSel = sSel.Replace("callaza_parameter5",
                (this.callaza_i_sUct == "N" ?
                 "1=1" : "U_CALLAZA_DDO>='" + CALLAZA_m_SqlText(this.CALLAZA_p_Items["CALLAZA_ED1"].CALLAZA_p_ValueConverted) + "' AND U_CALLAZA_DDO<='" + CALLAZA_m_SqlText(this.CALLAZA_p_Items["CALLAZA_ED2"].CALLAZA_p_ValueConverted) + "'"));
            this.callaza_i_clsMatrixHKJ.CALLAZA_m_SetMatrixFromDataSupply(sSel);
            switch (callaza_a_iMode)
            {
                // The only mode that rebuilds the data supply from a fresh query; the others
                // refresh the existing one.
                case 10:
                    if (this.callaza_i_clsMatrixHKJ.CALLAZA_p_SboMatrix.RowCount > 0)
                    {
                        this.callaza_i_clsMatrixHKJ.CALLAZA_p_SboMatrix.SelectRow(1, true, false);
                    }

                    sSel = this.callaza_i_sSelectHKJ.Replace("callaza_parameter1", this.callaza_i_sIDVozidlo);
                    sSel = sSel.Replace("callaza_parameter3", this.callaza_i_sUct);
                    sSel = sSel.Replace("callaza_parameter4", this.callaza_i_sUct == "N" ? "ASC" : "DESC");
                    sSel = sSel.Replace("callaza_parameter5",
                        (this.callaza_i_sUct == "N" ?
                         "1=1" : "U_CALLAZA_DDO>='" + CALLAZA_m_SqlText(this.CALLAZA_p_Items["CALLAZA_ED1"].CALLAZA_p_ValueConverted) + "' AND U_CALLAZA_DDO<='" + CALLAZA_m_SqlText(this.CALLAZA_p_Items["CALLAZA_ED2"].CALLAZA_p_ValueConverted) + "'"));
                    this.CALLAZA_p_FormDataSupply.CALLAZA_m_GetDataSupply(sSel);
                    this.CALLAZA_p_FormDataSupply.CALLAZA_p_AlwaysRefreshRecord = true;
                    // An empty result clears the fields instead of leaving the last record's
                    // values on screen.
                    if (this.CALLAZA_p_FormDataSupply.CALLAZA_p_RecordCount == 0)
                    {
                        this.CALLAZA_m_ResetItems();
                    }
                    else
                    {
                        this.CALLAZA_p_FormDataSupply.CALLAZA_m_SetItemsValuesFromRecord(sSel);
                    }
                    break;
                case 11:
                    this.CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshDataSupply();
                    if (this.CALLAZA_p_FormDataSupply.CALLAZA_p_RecordCount == 0)
                    {
                        this.CALLAZA_m_ResetItems();
                    }
                    else
                    {
                        // After a delete, the cursor steps back one record before the matrix row
                        // is reselected.
                        this.CALLAZA_p_FormDataSupply.CALLAZA_m_MovePrevious();
                        if (this.callaza_i_clsMatrixHKJ.CALLAZA_p_SboMatrix.RowCount > 0 &&
                            this.callaza_i_clsMatrixHKJ.CALLAZA_p_SboMatrix.RowCount >= this.CALLAZA_p_FormDataSupply.CALLAZA_p_CurrentRecord + 1)
                        {
                            this.callaza_i_clsMatrixHKJ.CALLAZA_p_SboMatrix.SelectRow(this.CALLAZA_p_FormDataSupply.CALLAZA_p_CurrentRecord + 1, true, false);
                        }
                    }
                    break;
                case 12:
                    this.CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshDataSupply();
                    // Called after a successful add, so the last record is shown.
                    this.CALLAZA_p_FormDataSupply.CALLAZA_m_MoveLast();
                    if (this.callaza_i_clsMatrixHKJ.CALLAZA_p_SboMatrix.RowCount > 0 &&
                        this.callaza_i_clsMatrixHKJ.CALLAZA_p_SboMatrix.RowCount >= this.CALLAZA_p_FormDataSupply.CALLAZA_p_CurrentRecord + 1)
                    {
                        this.callaza_i_clsMatrixHKJ.CALLAZA_p_SboMatrix.SelectRow(this.CALLAZA_p_FormDataSupply.CALLAZA_p_CurrentRecord + 1, true, false);
                    }
                    break;
                case 13:
                    // Called after a successful modify; the cursor keeps its index.
                    this.CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshDataSupply();
                    if (this.callaza_i_clsMatrixHKJ.CALLAZA_p_SboMatrix.RowCount > 0 &&
                        this.callaza_i_clsMatrixHKJ.CALLAZA_p_SboMatrix.RowCount >= this.CALLAZA_p_FormDataSupply.CALLAZA_p_CurrentRecord + 1)
                    {
                        this.callaza_i_clsMatrixHKJ.CALLAZA_p_SboMatrix.SelectRow(this.CALLAZA_p_FormDataSupply.CALLAZA_p_CurrentRecord + 1, true, false);
                    }
                    break;
            }
            this.CALLAZA_p_SboForm.Freeze(false);
            this.CALLAZA_p_SboForm.Update();
            this.CALLAZA_m_ModeOk();
        }

        /// <summary>
        /// Loads one record of the vehicle into callaza_i_dtRecordHKJ, by id when the mode is "id"
        /// and by por for any other mode string. Returns whether a row came back, and shows no
        /// message.
        /// </summary>
        private bool CALLAZA_m_NastavZPV(string callaza_a_sIDVozidlo, string callaza_a_sValue, string callaza_a_sMode)
        {
            bool bVyplnene = false;
            string sSelect = "";
            if (callaza_a_sMode == "id")
            {
                sSelect = this.callaza_i_sSelectZPVByID.Replace("callaza_parameter1", callaza_a_sIDVozidlo);
            }
            else
            {
                sSelect = this.callaza_i_sSelectZPVByPor.Replace("callaza_parameter1", callaza_a_sIDVozidlo);
            }
            sSelect = sSelect.Replace("callaza_parameter2", callaza_a_sValue);
            this.callaza_i_dtRecordHKJ = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(sSelect);
            bVyplnene = this.callaza_i_dtRecordHKJ.Rows.Count > 0;

            return bVyplnene;
        }

        /// <summary>
        /// The same lookup for trips, into callaza_i_dtRecordKJ. Unlike CALLAZA_m_NastavZPV, it
        /// shows CALLAZA_m_NastavJazda_01 when nothing is found.
        /// </summary>
        private bool CALLAZA_m_NastavJazda(string callaza_a_sIDVozidlo, string callaza_a_sValue, string callaza_a_sMode)
        {
            bool bVyplnene = false;
            string sSelect = "";
            if (callaza_a_sMode == "id")
            {
                sSelect = this.callaza_i_sSelectJazdaByID.Replace("callaza_parameter1", callaza_a_sIDVozidlo);
            }
            else
            {
                sSelect = this.callaza_i_sSelectJazdaByPor.Replace("callaza_parameter1", callaza_a_sIDVozidlo);
            }
            sSelect = sSelect.Replace("callaza_parameter2", callaza_a_sValue);
            this.callaza_i_dtRecordKJ = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(sSelect);
            bVyplnene = this.callaza_i_dtRecordKJ.Rows.Count > 0;
            if (!bVyplnene)
            {
                this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_NastavJazda_01");
                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
            }

            return bVyplnene;
        }

        /// <summary>
        /// Collects every failed check instead of stopping at the first, appending each field
        /// caption and ": ". The previous ddo must not be after EDOD, EDOD not after EDDO, and EDDO
        /// not after the next dod. CZU2 must differ from EZUV, CVO2 from CVOD, and no other record
        /// may use the code. Equal dates pass.
        /// </summary>
        private bool CALLAZA_m_ValidateZPV(out string callaza_a_sErrMessage, Hashtable callaza_a_htValidatePrev, Hashtable callaza_a_htValidateNext)
        {
            bool bDone = true;
            callaza_a_sErrMessage = "";
            string sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_ValidateZPV_01");
            int iRetVal;

            // htValidatePrev must contain "ddo". Both callers fill it before calling.
            string sPrev = callaza_a_htValidatePrev["ddo"].ToString();
            string sNow = this.CALLAZA_p_Items["CALLAZA_EDOD"].CALLAZA_p_ValueConverted;
            // Dates are compared as strings with CompareTo, so the order holds only when the
            // converted values sort as text in date order.
            iRetVal = sPrev.CompareTo(sNow);
            if (iRetVal > 0)
            {
                bDone = false;
                callaza_a_sErrMessage += this.CALLAZA_p_Items["CALLAZA_LDOD"].CALLAZA_p_SboStaticText.Caption + ": ";
            }

            sNow = this.CALLAZA_p_Items["CALLAZA_EDOD"].CALLAZA_p_ValueConverted;
            string sNext = this.CALLAZA_p_Items["CALLAZA_EDDO"].CALLAZA_p_ValueConverted;
            iRetVal = sNow.CompareTo(sNext);
            if (iRetVal > 0)
            {
                bDone = false;
                callaza_a_sErrMessage += this.CALLAZA_p_Items["CALLAZA_LDDO"].CALLAZA_p_SboStaticText.Caption + ": ";
            }
            else
            {
                // The next-neighbour check runs only when EDOD to EDDO is in order and a next
                // record was found.
                if (callaza_a_htValidateNext.Count > 0)
                {
                    sNow = this.CALLAZA_p_Items["CALLAZA_EDDO"].CALLAZA_p_ValueConverted;
                    sNext = callaza_a_htValidateNext["dod"].ToString();
                    iRetVal = sNow.CompareTo(sNext);
                    if (iRetVal > 0)
                    {
                        bDone = false;
                        callaza_a_sErrMessage += this.CALLAZA_p_Items["CALLAZA_LDDO"].CALLAZA_p_SboStaticText.Caption + ": ";
                    }
                }
            }

            string sUcetEz = this.CALLAZA_p_Items["CALLAZA_EZUV"].CALLAZA_p_ValueConverted;
            string sUcetBj = this.CALLAZA_p_Items["CALLAZA_CZU2"].CALLAZA_p_ValueConverted;
            // Here equal values are the error.
            iRetVal = sUcetEz.CompareTo(sUcetBj);
            if (iRetVal == 0)
            {
                bDone = false;
                callaza_a_sErrMessage += this.CALLAZA_p_Items["CALLAZA_LZU2"].CALLAZA_p_SboStaticText.Caption + ": ";
            }

            string sUcetN = this.CALLAZA_p_Items["CALLAZA_CVOD"].CALLAZA_p_ValueConverted;
            string sUcetJ = this.CALLAZA_p_Items["CALLAZA_CVO2"].CALLAZA_p_ValueConverted;
            iRetVal = sUcetN.CompareTo(sUcetJ);
            if (iRetVal == 0)
            {
                bDone = false;
                callaza_a_sErrMessage += this.CALLAZA_p_Items["CALLAZA_LVO2"].CALLAZA_p_SboStaticText.Caption + ": ";
            }

            //DUPL CISLO ZPV
            string sText;
            if (this.CALLAZA_m_ExistDuplZPV(this.CALLAZA_p_Items["CALLAZA_EHKJ@"].CALLAZA_p_ValueConverted, this.CALLAZA_p_Items["CALLAZA_EZPV"].CALLAZA_p_ValueConverted, out sText))
            {
                bDone = false;
                callaza_a_sErrMessage += sText + ": ";
            }

            if (!bDone)
            {
                // The prefix is added once, in front of all the collected captions.
                callaza_a_sErrMessage = sErrMsg + callaza_a_sErrMessage;
            }

            return bDone;
        }

        private void CALLAZA_m_NastavenieProjekt()
        {
            this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDNAS", this);
        }

        /// <summary>
        /// Queries the vehicle's trip rows into callaza_i_dtRecordKJ and writes the result to both
        /// existence flags, so the activate handler sees no pending change afterwards. Only the
        /// bare token callaza_parameter is replaced here.
        /// </summary>
        private bool CALLAZA_m_PoslJazda()
        {
            bool bExist = false;
            try
            {
                string sSelect = this.callaza_i_sSelectPoslJazda.Replace("callaza_parameter", this.callaza_i_sIDVozidlo);
                this.callaza_i_dtRecordKJ = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(sSelect);
                bExist = this.callaza_i_dtRecordKJ.Rows.Count > 0;
                this.callaza_i_bExistVS = bExist;
                this.callaza_i_bExistVSPrev = this.callaza_i_bExistVS;
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return bExist;
        }

        /// <summary>
        /// Queries into callaza_i_dtRecordHKJ the record whose por the add path increments. Callers
        /// read its id, por, kon, uct and end values from Rows[0].
        /// </summary>
        private bool CALLAZA_m_PoslZPV()
        {
            bool bExist = false;
            try
            {
                string sSelect = this.callaza_i_sSelectPoslZPV.Replace("callaza_parameter", this.callaza_i_sIDVozidlo);
                this.callaza_i_dtRecordHKJ = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(sSelect);
                bExist = this.callaza_i_dtRecordHKJ.Rows.Count > 0;
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return bExist;
        }

        /// <summary>
        /// True when another record of the vehicle already uses code callaza_a_sZPV. Rows whose hkj
        /// equals the current key are ignored, so a record never conflicts with itself. An empty
        /// code never counts as a duplicate.
        /// </summary>
        private bool CALLAZA_m_ExistDuplZPV(string callaza_a_sIDZPV, string callaza_a_sZPV, out string callaza_a_sErrorMessage)
        {
            bool bExist = false;
            callaza_a_sErrorMessage = "";
            if (callaza_a_sZPV != "")
            {
                string sSelect = this.callaza_i_sSelectDuplZPV.Replace("callaza_parameter1", this.callaza_i_sIDVozidlo);
                // The code is quote-escaped before substitution.
                sSelect = sSelect.Replace("callaza_parameter2", CALLAZA_m_SqlText(callaza_a_sZPV));
                DataTable dtRecord = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(sSelect);
                if (dtRecord.Rows.Count > 0)
                {
                    foreach (DataRow clsRow in dtRecord.Rows)
                    {
                        if (clsRow["hkj"].ToString() != callaza_a_sIDZPV)
                        {
                            bExist = true;
                            callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_ExistDuplZPV_01");
                        }
                    }
                }                
            }

            return bExist;
        }

        /// <summary>
        /// Doubles single quotes for SQL text literals, so a'b becomes a''b; null becomes an empty
        /// string.
        /// </summary>
        private static string CALLAZA_m_SqlText(string callaza_a_sValue)
        {
            return callaza_a_sValue == null ? "" : callaza_a_sValue.Replace("'", "''");
        }

        /// <summary>
        /// Clears and refills the matrix without reloading the header data supply, reselects the
        /// cursor's row and restarts the add flags. Unlike CALLAZA_m_RefreshForm, it does not freeze
        /// the form first.
        /// </summary>
        public void CALLAZA_m_RefreshMtxHKJ()
        {
            this.callaza_i_bDataAdded = false;
            this.callaza_i_bDataAddStart = true;
            string sSel = this.callaza_i_sSelectMtxHKJ.Replace("callaza_parameter1", this.callaza_i_sIDVozidlo);
            sSel = sSel.Replace("callaza_parameter3", this.callaza_i_sUct);
            sSel = sSel.Replace("callaza_parameter4", this.callaza_i_sUct == "N" ? "ASC" : "DESC");
            sSel = sSel.Replace("callaza_parameter5",
                (this.callaza_i_sUct == "N" ?
                 "1=1" : "U_CALLAZA_DDO>='" + CALLAZA_m_SqlText(this.CALLAZA_p_Items["CALLAZA_ED1"].CALLAZA_p_ValueConverted) + "' AND U_CALLAZA_DDO<='" + CALLAZA_m_SqlText(this.CALLAZA_p_Items["CALLAZA_ED2"].CALLAZA_p_ValueConverted) + "'"));

            this.callaza_i_clsMatrixHKJ.CALLAZA_m_Clear();
            this.callaza_i_clsMatrixHKJ.CALLAZA_m_SetMatrixFromDataSupply(sSel);

            if (this.callaza_i_clsMatrixHKJ.CALLAZA_p_SboMatrix.RowCount > 0 &&
                this.callaza_i_clsMatrixHKJ.CALLAZA_p_SboMatrix.RowCount >= this.CALLAZA_p_FormDataSupply.CALLAZA_p_CurrentRecord + 1)
            {
                this.callaza_i_clsMatrixHKJ.CALLAZA_p_SboMatrix.SelectRow(this.CALLAZA_p_FormDataSupply.CALLAZA_p_CurrentRecord + 1, true, false);
            }

            this.CALLAZA_m_ModeOk();
        }

        /// <summary>
        /// Decides whether the loaded record may be closed. It needs a key and kon N in the fields.
        /// Any record other than por 1 needs record por-1 with kon Y and a ddo not after this EDOD.
        /// A following record must not start before this EDDO. The trip from
        /// callaza_i_sSelectPoslJazdaZPV must exist, with lt2 above zero unless the user confirms.
        /// </summary>
        private bool CALLAZA_m_MoznoUzavrietZPV(bool callaza_a_bErrMsg)
        {
            bool bUzavri = false;
            try
            {
                string sValueFrom = "";
                bool bTest1 = true;
                bool bTest2 = true;
                string sErrMsg = "";
                int iPorZPV;
                if (this.CALLAZA_m_ExistPrimaryKey(out callaza_i_sErrMsg))
                {
                    // The key is kept for the linked-trip query at the end.
                    sValueFrom = this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value;
                    if (this.CALLAZA_p_Items["CALLAZA_HKON"].CALLAZA_p_ValueConverted == "N")
                    {
                        iPorZPV = this.CALLAZA_m_ParseInt(this.CALLAZA_p_Items["CALLAZA_EPOR"].CALLAZA_p_ValueConverted);
                        if (iPorZPV == 1)
                        {
                            if (this.CALLAZA_m_PoslZPV())
                            {
                                if (this.CALLAZA_m_ParseInt(this.callaza_i_dtRecordHKJ.Rows[0]["por"].ToString()) > iPorZPV)
                                {
                                    if (this.CALLAZA_m_NastavZPV(this.callaza_i_sIDVozidlo, (iPorZPV + 1).ToString(), "por"))
                                    {
                                        // Dates are compared as integers from CALLAZA_m_ParseInt.
                                        // If this record ends after the following one starts,
                                        // bTest2 fails and the CALLAZA_LDDO caption is added.
                                        if (this.CALLAZA_m_ParseInt(this.callaza_i_dtRecordHKJ.Rows[0]["dod"].ToString()) < this.CALLAZA_m_ParseInt(this.CALLAZA_p_Items["CALLAZA_EDDO"].CALLAZA_p_ValueConverted))
                                        {
                                            bTest2 = false;
                                            sErrMsg = sErrMsg + this.CALLAZA_p_Items["CALLAZA_LDDO"].CALLAZA_p_SboStaticText.Caption + ": ";
                                        }
                                    }
                                }
                            }

                            // bTest1 is never cleared in this branch, so the result equals bTest2.
                            bUzavri = bTest1 ? bTest2 : false;
                        }
                        else
                        {
                            if (this.CALLAZA_m_NastavZPV(this.callaza_i_sIDVozidlo, (iPorZPV - 1).ToString(), "por"))
                            {
                                // A record can be closed only after its predecessor has kon Y.
                                if (this.callaza_i_dtRecordHKJ.Rows[0]["kon"].ToString() == "Y")
                                {
                                    // The predecessor must not end after this record starts.
                                    // Failure adds the CALLAZA_LDOD caption but still runs the
                                    // next-record check, so both captions can appear.
                                    if (this.CALLAZA_m_ParseInt(this.callaza_i_dtRecordHKJ.Rows[0]["ddo"].ToString()) > this.CALLAZA_m_ParseInt(this.CALLAZA_p_Items["CALLAZA_EDOD"].CALLAZA_p_ValueConverted))
                                    {
                                        bTest1 = false;
                                        sErrMsg = sErrMsg + this.CALLAZA_p_Items["CALLAZA_LDOD"].CALLAZA_p_SboStaticText.Caption + ": ";
                                    }

                                    if (this.CALLAZA_m_PoslZPV())
                                    {
                                        if (this.CALLAZA_m_ParseInt(this.callaza_i_dtRecordHKJ.Rows[0]["por"].ToString()) > iPorZPV)
                                        {
                                            if (this.CALLAZA_m_NastavZPV(this.callaza_i_sIDVozidlo, (iPorZPV + 1).ToString(), "por"))
                                            {
                                                if (this.CALLAZA_m_ParseInt(this.callaza_i_dtRecordHKJ.Rows[0]["dod"].ToString()) < this.CALLAZA_m_ParseInt(this.CALLAZA_p_Items["CALLAZA_EDDO"].CALLAZA_p_ValueConverted))
                                                {
                                                    bTest2 = false;
                                                    sErrMsg = sErrMsg + this.CALLAZA_p_Items["CALLAZA_LDDO"].CALLAZA_p_SboStaticText.Caption + ": ";
                                                }
                                            }
                                        }
                                    }

                                    bUzavri = bTest1 ? bTest2 : false;
                                }
                                else
                                {
                                    // Predecessor not closed: refused with MoznoUzavrietZPV_02,
                                    // and sErrMsg stays empty.
                                    if (callaza_a_bErrMsg)
                                    {
                                        this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_MoznoUzavrietZPV_02");
                                        this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                                    }
                                }
                            }
                            else
                            {
                                if (callaza_a_bErrMsg)
                                {
                                    this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_MoznoUzavrietZPV_01");
                                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                                }
                            }
                        }                        
                    }
                    else
                    {
                        if (callaza_a_bErrMsg)
                        {
                            this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_MoznoUzavrietZPV_03");
                            this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                        }
                    }
                }
                else
                {
                    if (callaza_a_bErrMsg)
                    {
                        this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                    }
                }

                // bUzavri is reset here and set again only once the trip checks pass.
                if (bUzavri)
                {
                    bUzavri = false;
                    // parameter2 is the record key taken at the start.
                    string sSelect = this.callaza_i_sSelectPoslJazdaZPV.Replace("callaza_parameter1", this.callaza_i_sIDVozidlo);
                    sSelect = sSelect.Replace("callaza_parameter2", sValueFrom);
                    string sPosledna = this.CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(sSelect);
                    // No linked trip, so closing is refused.
                    if (sPosledna == "")
                    {
                        if (callaza_a_bErrMsg)
                        {
                            this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_MoznoUzavrietZPV_04");
                            this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                        }
                    }
                    else
                    {
                        if (this.CALLAZA_m_NastavJazda(this.callaza_i_sIDVozidlo, sPosledna, "id"))
                        {
                            // dKM2 holds the trip's lt2 value.
                            decimal dKM2 = this.CALLAZA_m_ParseDecimal(this.callaza_i_dtRecordKJ.Rows[0]["lt2"].ToString());
                            if (dKM2 > 0)
                            {
                                bUzavri = true;
                            }
                            else
                            {
                                if (callaza_a_bErrMsg)
                                {
                                    this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_MoznoUzavrietZPV_05");
                                    // Answering Yes (1) allows closing with lt2 at or below zero.
                                    // Without messages this case stays false.
                                    bUzavri = this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 2, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageYes, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageNo, "") == 1;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Only date failures fill sErrMsg; every other refusal has already shown its
                    // own message.
                    if (sErrMsg != "")
                    {
                        if (callaza_a_bErrMsg)
                        {
                            this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_MoznoUzavrietZPV_06");
                            this.callaza_i_sErrMsg += sErrMsg;
                            this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return bUzavri;
        }

        /// <summary>
        /// Sets kon to Y, but only after CALLAZA_m_MoznoUzavrietZPV agrees, with its messages
        /// shown.
        /// </summary>
        private void CALLAZA_m_UzavriZPV(string callaza_a_sIDZPV)
        {
            try
            {
                if (this.CALLAZA_m_MoznoUzavrietZPV(true))
                {
                    this.CALLAZA_m_UpdateZPV(this.callaza_i_sIDVozidlo, callaza_a_sIDZPV, "Y");
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Decides whether the loaded record may be reopened. It needs a key and kon Y in the
        /// fields, and record por+1, if it exists, must have kon N. Example: with records 1 to 4 at
        /// kon Y and 5 at N, record 4 may reopen but 3 may not. Together with the close rule, this
        /// keeps kon-Y records an unbroken run from por 1.
        /// </summary>
        private bool CALLAZA_m_MoznoOtvoritZPV(bool callaza_a_bErrMsg)
        {
            bool bOtvori = false;
            try
            {
                if (this.CALLAZA_m_ExistPrimaryKey(out callaza_i_sErrMsg))
                {
                    if (this.CALLAZA_p_Items["CALLAZA_HKON"].CALLAZA_p_ValueConverted == "Y")
                    {
                        int iPorZPV = this.CALLAZA_m_ParseInt(this.CALLAZA_p_Items["CALLAZA_EPOR"].CALLAZA_p_ValueConverted);
                        if (this.CALLAZA_m_NastavZPV(this.callaza_i_sIDVozidlo, (iPorZPV + 1).ToString(), "por"))
                        {
                            if (this.callaza_i_dtRecordHKJ.Rows[0]["kon"].ToString() == "N")
                            {
                                bOtvori = true;
                            }
                            else
                            {
                                if (callaza_a_bErrMsg)
                                {
                                    this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_MoznoOtvoritZPV_01");
                                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                                }
                            }
                        }
                        else
                        {
                            // No following record, so reopening is allowed.
                            bOtvori = true;
                        }    
                    }
                    else
                    {
                        if (callaza_a_bErrMsg)
                        {
                            this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_MoznoOtvoritZPV_02");
                            this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                        }
                    }
                }
                else
                {
                    if (callaza_a_bErrMsg)
                    {
                        this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return bOtvori;
        }

        /// <summary>
        /// Sets kon to N, but only after CALLAZA_m_MoznoOtvoritZPV agrees, with its messages shown.
        /// </summary>
        private void CALLAZA_m_OtvorZPV(string callaza_a_sIDZPV)
        {
            try
            {
                if (this.CALLAZA_m_MoznoOtvoritZPV(true))
                {
                    this.CALLAZA_m_UpdateZPV(this.callaza_i_sIDVozidlo, callaza_a_sIDZPV, "N");
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Opens CALLAZA_FDZUVKN. With a record loaded, it requires a code in CALLAZA_EZPV; with no
        /// record it continues with an empty record key. The parameters combine the loaded record's
        /// code, kon and uct with the parent's values.
        /// </summary>
        private void CALLAZA_m_ACTIVATEJazdyBJ()
        {
            bool bContinue = false;
            if (this.CALLAZA_m_ExistPrimaryKey())
            {
                this.callaza_i_sIDZPV = this.CALLAZA_p_Items["CALLAZA_EHKJ@"].CALLAZA_p_ValueConverted;
                if (this.CALLAZA_p_Items["CALLAZA_EZPV"].CALLAZA_p_ValueConverted != "")
                {
                    bContinue = true;
                }
                else
                {
                    this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_ACTIVATEJazdyBJ_01");
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                }
            }
            else
            {
                // With no key, callaza_i_sIDZPV is cleared, and the field values passed below are
                // whatever the form holds.
                this.callaza_i_sIDZPV = "";
                bContinue = true;
            }

            if (bContinue)
            {
                // Parameters are rebuilt from scratch, because Hashtable.Add would throw on a key
                // left over from an earlier call.
                this.callaza_i_htParams.Clear();
                this.callaza_i_htParams.Add("CALLAZA_p_ECV", this.callaza_i_clsFDZUVN.CALLAZA_p_ECV);
                this.callaza_i_htParams.Add("CALLAZA_p_ZPV", this.CALLAZA_p_Items["CALLAZA_EZPV"].CALLAZA_p_ValueConverted);
                this.callaza_i_htParams.Add("CALLAZA_p_Kon", this.CALLAZA_p_Items["CALLAZA_HKON"].CALLAZA_p_ValueConverted);
                this.callaza_i_htParams.Add("CALLAZA_p_Uct", this.CALLAZA_p_Items["CALLAZA_HUCT"].CALLAZA_p_ValueConverted);
                this.callaza_i_htParams.Add("CALLAZA_p_NormaP", this.callaza_i_clsFDZUVN.CALLAZA_p_NormaP);
                this.callaza_i_htParams.Add("CALLAZA_p_NormaR", this.callaza_i_clsFDZUVN.CALLAZA_p_NormaR);
                this.callaza_i_htParams.Add("CALLAZA_p_Nadrz", this.callaza_i_clsFDZUVN.CALLAZA_p_Nadrz);
                this.callaza_i_htParams.Add("CALLAZA_p_SklKarta", this.callaza_i_clsFDZUVN.CALLAZA_p_SklKarta);
                this.callaza_i_htParams.Add("CALLAZA_p_UcetZasob", this.callaza_i_clsFDZUVN.CALLAZA_p_UcetZasob);
                // Registers this form as the caller before the child opens.
                this.CALLAZA_p_CallerForm = this;
                this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDZUVKN", this);
            }
        }

        #endregion

    }
}
