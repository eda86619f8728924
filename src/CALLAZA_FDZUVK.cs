/*
 * Runs the trip logbook screen for one vehicle. It takes the vehicle data and SQL templates from
 * its parent CALLAZA_FDZUV form, answers SAP Business One item and menu events, and creates,
 * changes, deletes and lists trip rows in the CALLAZA_AKJ user table. A new trip is written in two
 * steps: CALLAZA_m_ADDJazdaBJ first establishes a bare row, then CALLAZA_m_ADDJazdaBJ_after
 * validates it and completes it once the add button has run. Every save passes through
 * CALLAZA_m_MoznoModifikovatJazdu and CALLAZA_m_ValidateJazdaBJ. The link flag on the purchase
 * document line is switched inside the same DI API transaction as the save. Shared state includes
 * the last trip's ID and order, a snapshot of the linked document line, the kspv/ksl mode flags
 * read at load, and a flag that blocks closing while the report thread runs.
 */
using System;
using System.Data;
using System.Runtime.InteropServices;
using System.Collections;
using System.Threading;
using SAPbouiCOM;
using SAPbobsCOM;
using CALLAZA.Base;




namespace CALLAZA.AUTOMOBILY
{
    /// <summary>
    /// Form class for the logbook. Behaviour comes from overriding the event hooks of CALLAZA_Form;
    /// every override ends by calling the base hook, so the base processing still runs after the
    /// form-specific work.
    /// </summary>
    public class CALLAZA_FDZUVK : CALLAZA.Base.Form.CALLAZA_Form
    {
        #region Interna premenna triedy
        /// <summary>
        /// Form state flags. callaza_i_bResize records whether item positions have been captured.
        /// callaza_i_bKSPV_2 and callaza_i_bKSL_Y are read once at load and decide which km field
        /// is entered and whether the ELT2 fields are used. callaza_i_bKSL_Yok is true while the
        /// BKS button has temporarily unlocked ELT2.
        /// </summary>
        private bool
        callaza_i_bResize,
        callaza_i_bPressed_ADD,
        callaza_i_bPressed_MODIFY,
        callaza_i_bExistVS,
        callaza_i_bNS,
        callaza_i_bKSL_Y,
        callaza_i_bKSL_Yok,
        callaza_i_bKSPV_2;

        /// <summary>
        /// callaza_i_sUserTableName is passed bare to the record establish, update and delete
        /// calls. The find form receives it with an "@" prefix. callaza_i_sFormName is the key used
        /// for every localized message lookup and for the current-form check during record
        /// navigation.
        /// </summary>
        private string
        callaza_i_sUserTableName = "CALLAZA_AKJ",
        callaza_i_sFormName = "CALLAZA_FDZUVK",
        callaza_i_sErrMsg = string.Empty;

        /// <summary>
        /// Holds the original Top/Left of each repositioned item, plus the right and bottom margins
        /// of CALLAZA_R2. It is filled on the first resize event and read back on every later one.
        /// </summary>
        private Hashtable
        callaza_i_htResize = new Hashtable();

        /// <summary>
        /// Order number (EPOR) of the vehicle's last trip, set by CALLAZA_m_NastavNaPoslJazdu. A
        /// new trip is saved with this value plus one.
        /// </summary>
        private int
        callaza_i_iPor;

        /// <summary>
        /// Wrapper of the CALLAZA_MBJ matrix. It is assigned in CALLAZA_m_LoadKnihaJazd, so it
        /// stays null until load has finished, and every ClearSelections call depends on load
        /// having run.
        /// </summary>
        private CALLAZA.Base.Form.CALLAZA_Matrix
        callaza_i_clsMatrixMBJ;

        /// <summary>
        /// callaza_i_sIDJazda holds the last trip ID after CALLAZA_m_NastavNaPoslJazdu, or the ID
        /// of the record being modified or deleted. callaza_i_sOd/sDo and sOdN/sDoN hold the period
        /// bounds read by the two period checks, and the unaccounted-trip count queries use them.
        /// </summary>
        private string
        callaza_i_sValueOfLinkedTo = "",
        callaza_i_sIDVozidlo = "",
        callaza_i_sIDJazda = "",
        callaza_i_sMemoIGE = "",
        callaza_i_sCommentsIGE = "",
        callaza_i_sOd = "",
        callaza_i_sDo = "",
        callaza_i_sOdN = "",
        callaza_i_sDoN = "";

        /// <summary>
        /// Parameter list handed to the purchase-document form by CALLAZA_m_HandleNakup. Its
        /// entries are always, in order: SklKarta, UcetZasob, then the trip date converted to SQL
        /// format.
        /// </summary>
        private ArrayList
        callaza_i_alNakParams = new ArrayList();

        /// <summary>
        /// Snapshot of the linked document line (object type, DocEntry, LineNum) as it was when the
        /// record was last loaded or saved. CALLAZA_m_ModifyNakDok with modify=true uses it to
        /// clear the flag on the old line before the new line is flagged.
        /// </summary>
        private string
        callaza_i_sObjType = "",
        callaza_i_sDocEntry = "",
        callaza_i_sLineNum = "";

        /// <summary>
        /// True only while the report thread is showing the logbook report.
        /// CALLAZA_m_FORM_CLOSE_BeforeActionTRUE refuses to close the form while it is set.
        /// </summary>
        private bool
        callaza_i_bThread;

        /// <summary>
        /// Parent vehicle form. It supplies the ECV, XVOD, tank size (Nadrz), the norms M/I/K, the
        /// IsNormaK switch, SklKarta and UcetZasob.
        /// </summary>
        private CALLAZA_FDZUV
        callaza_i_clsFDZUV;
        
        private CALLAZA_AddOn
        callaza_i_clsAddOn;
        #endregion

        #region Konstruktor
        /// <summary>
        /// The parent references are copied before the SQL templates are loaded, and both steps are
        /// skipped when no parent object is given. The two localized texts are looked up once here
        /// and only exposed through properties.
        /// </summary>
        public CALLAZA_FDZUVK(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject)
            : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            callaza_i_clsAddOn = callaza_a_clsAddOn;

            CALLAZA_m_SettingParentForms();
            CALLAZA_m_SettingFormSelects();
            callaza_i_sMemoIGE = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_FDZUVK_01");
            callaza_i_sCommentsIGE = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_FDZUVK_02");
        }
        #endregion

        #region Premenne dynamickych SQL selectov
        /// <summary>
        /// SQL templates loaded by index from the form's SQL source file. Callers fill placeholders
        /// named callaza_parameter, callaza_parameter1..5 with string Replace, passing values
        /// through CALLAZA_m_SqlText, which doubles single quotes.
        /// </summary>
        private string
        callaza_i_sSelectNastaveniaSAP = "",
        callaza_i_sSelectJazdyNeuct = "",
        callaza_i_sSelectMatrixNeuct = "",
        callaza_i_sSelectPoradie = "",
        callaza_i_sSelectPoslJazda = "",
        callaza_i_sSelectPoslNeuctLT2 = "",
        callaza_i_sSelectNAS = "",
        callaza_i_sSelectPocetNeuct = "",
        callaza_i_sSelectJazdyUct = "",
        callaza_i_sSelectMatrixUct = "",
        callaza_i_sSelectMatrixObd = "",
        callaza_i_sUpdateNakDok = "",
        callaza_i_sSelectAktJazda = "",
        callaza_i_sSelectNAS_FDZUVK = "",
        callaza_i_sSelectPoslNeuctKJ = "",
        callaza_i_sSelectLT2NormaO = "";
        #endregion

        #region Premenne pre tlac KJ
        /// <summary>
        /// Report name, location and parameters for the logbook print. They are stored in fields
        /// because the worker thread started by CALLAZA_m_TlacKJ reads them.
        /// </summary>
        private string
        callaza_i_sNameRpt = "",
        callaza_i_sLocation = "";

        private Hashtable
        callaza_i_htParams = new Hashtable();
        #endregion

        #region Premenne pre ciselnik
        /// <summary>
        /// Codebook helper state. CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE sets the codebook code
        /// and target combo before opening CALLAZA_FDCIS with this form as parent. The hashtable
        /// keys have the form "code:comboUID", for example "XM:CALLAZA_CMOD".
        /// </summary>
        private string
        callaza_i_sKAT = "",
        callaza_i_sSklKarta = "",
        callaza_i_sKodCiselnika = "",
        callaza_i_sItemCiselnika = "";

        private Hashtable
        callaza_i_htItemsCiselnika = new Hashtable();
        #endregion

        #region Premenne pre desatinne miesta
        /// <summary>
        /// Decimal-place settings read by CALLAZA_m_GetAdminInfo in CALLAZA_m_LoadForm. They are
        /// kept as strings and parsed with CALLAZA_m_ParseInt where needed for rounding and number
        /// formatting.
        /// </summary>
        private string
        callaza_i_sSumDec = "",
        callaza_i_sPriceDec = "",
        callaza_i_sQtyDec = "",
        callaza_i_sRateDec = "";
        #endregion

        #region Properties premenych predanych z nadradeneho formulara
        /// <summary>
        /// Public accessors over the internal fields. CALLAZA_p_NakParams and
        /// CALLAZA_p_ItemsCiselnika return the live collections, not copies, so changes through
        /// them affect this form's state.
        /// </summary>
        public CALLAZA_AddOn CALLAZA_p_AddOn { get { return callaza_i_clsAddOn; } }
        public CALLAZA_Bussiness CALLAZA_p_Bussiness { get { return CALLAZA_p_AddOn.CALLAZA_p_Bussiness; } }
        public bool CALLAZA_p_PressedMODIFY { get { return callaza_i_bPressed_MODIFY; } set { callaza_i_bPressed_MODIFY = value; } }
        public bool CALLAZA_p_PressedADD { get { return callaza_i_bPressed_ADD; } set { callaza_i_bPressed_ADD = value; } }
        public string CALLAZA_p_IDVozidlo { get { return callaza_i_sIDVozidlo; } set { callaza_i_sIDVozidlo = value; } }
        public string CALLAZA_p_IDJazda { get { return callaza_i_sIDJazda; } set { callaza_i_sIDJazda = value; } }
        public bool CALLAZA_p_ExistVS { get { return callaza_i_bExistVS; } set { callaza_i_bExistVS = value; } }
        public string CALLAZA_p_MemoIGE { get { return callaza_i_sMemoIGE; } }
        public string CALLAZA_p_CommentsIGE { get { return callaza_i_sCommentsIGE; } }
        public string CALLAZA_p_Od { get { return callaza_i_sOd; } set { callaza_i_sOd = value; } }
        public string CALLAZA_p_Do { get { return callaza_i_sDo; } set { callaza_i_sDo = value; } }
        public string CALLAZA_p_ValueOfLinkedTo { get { return callaza_i_sValueOfLinkedTo; } set { callaza_i_sValueOfLinkedTo = value; } }
        public ArrayList CALLAZA_p_NakParams { get { return callaza_i_alNakParams; } }
        public bool CALLAZA_p_KSL_Y { get { return callaza_i_bKSL_Y; } }
        public string CALLAZA_p_KodCiselnika { get { return callaza_i_sKodCiselnika; } }
        public string CALLAZA_p_ItemCiselnika { get { return callaza_i_sItemCiselnika; } }
        public Hashtable CALLAZA_p_ItemsCiselnika { get { return callaza_i_htItemsCiselnika; } }
        #endregion

        #region Properties premenych predanych z CALLAZA_FDZUV
        /// <summary>
        /// Values copied from the parent vehicle form in CALLAZA_m_SettingParentForms. CALLAZA_p_NS
        /// reports whether the last booking run used the N variant.
        /// </summary>
        public string CALLAZA_p_SklKarta { get { return callaza_i_sSklKarta; } }
        public string CALLAZA_p_KAT { get { return callaza_i_sKAT; } }
        public CALLAZA_FDZUV CALLAZA_p_ParentFormZUV { get { return callaza_i_clsFDZUV; } }
        public bool CALLAZA_p_NS { get { return callaza_i_bNS; } }
        #endregion

        #region Metoda ktora zabezpeci predanie referencii na premenne z parent formularov
        /// <summary>
        /// Casts the parent to CALLAZA_FDZUV, so any other parent type throws InvalidCastException
        /// during construction. KAT, IDVozidlo and SklKarta are copied once, so later changes on
        /// the parent are not seen here.
        /// </summary>
        private void CALLAZA_m_SettingParentForms()
        {
            if (CALLAZA_p_ParentObject != null)
            {
                callaza_i_clsFDZUV = (CALLAZA_FDZUV)CALLAZA_p_ParentObject;
                callaza_i_sKAT = callaza_i_clsFDZUV.CALLAZA_p_KAT;
                callaza_i_sIDVozidlo = callaza_i_clsFDZUV.CALLAZA_p_IDVozidlo;
                callaza_i_sSklKarta = callaza_i_clsFDZUV.CALLAZA_p_SklKarta;
            }
        }
        #endregion

        #region Metoda ktora zabezpeci predanie SQL selectov
        /// <summary>
        /// Indices 0 to 15 map to the select fields in declaration order, so changing the order in
        /// the SQL source file changes which query each field holds. Nothing is loaded without a
        /// parent object.
        /// </summary>
        private void CALLAZA_m_SettingFormSelects()
        {
            if (CALLAZA_p_ParentObject != null)
            {
                callaza_i_sSelectNastaveniaSAP = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 0);
                callaza_i_sSelectJazdyNeuct = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 1);
                callaza_i_sSelectMatrixNeuct = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 2);
                callaza_i_sSelectPoradie = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 3);
                callaza_i_sSelectPoslJazda = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 4);
                callaza_i_sSelectPoslNeuctLT2 = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 5);
                callaza_i_sSelectNAS = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 6);
                callaza_i_sSelectPocetNeuct = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 7);
                callaza_i_sSelectJazdyUct = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 8);
                callaza_i_sSelectMatrixUct = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 9);
                callaza_i_sSelectMatrixObd = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 10);
                callaza_i_sUpdateNakDok = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 11);
                callaza_i_sSelectAktJazda = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 12);
                callaza_i_sSelectNAS_FDZUVK = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 13);
                callaza_i_sSelectPoslNeuctKJ = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 14);
                callaza_i_sSelectLT2NormaO = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 15);
            }
        }
        #endregion

        #region Eventhandlers (definicia)
        /// <summary>
        /// The form is populated before the base load handler runs, so base logic sees the filled
        /// items.
        /// </summary>
        protected override void CALLAZA_m_FormLoadEvent()
        {
            CALLAZA_m_LoadForm();

            //dovoli aj eventu v parent class zavolat
            base.CALLAZA_m_FormLoadEvent();
        }

        /// <summary>
        /// The first resize captures the designer positions; each later resize restores the listed
        /// items to those fixed positions and stretches CALLAZA_R2 so its right and bottom margins
        /// stay constant. Exceptions are swallowed, so resizing never fails the event, and the base
        /// handler always runs.
        /// </summary>
        protected override void CALLAZA_m_FORM_RESIZE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            bool bFreeze = false;

            try
            {
                // callaza_i_bResize becomes true only after every position has been stored. While
                // it is false, the capture branch runs instead of the restore branch.
                if (callaza_i_bResize)
                {
                    CALLAZA_p_SboForm.Freeze(true);
                    bFreeze = true;

                    CALLAZA_p_SboForm.Items.Item("CALLAZA_LECV").Top = (int)callaza_i_htResize["CALLAZA_LECV_T"];
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_LECV").Left = (int)callaza_i_htResize["CALLAZA_LECV_L"];
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_EECV").Top = (int)callaza_i_htResize["CALLAZA_EECV_T"];
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_EECV").Left = (int)callaza_i_htResize["CALLAZA_EECV_L"];
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_LLC").Top = (int)callaza_i_htResize["CALLAZA_LLC_T"];
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_LLC").Left = (int)callaza_i_htResize["CALLAZA_LLC_L"];
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_ELC").Top = (int)callaza_i_htResize["CALLAZA_ELC_T"];
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_ELC").Left = (int)callaza_i_htResize["CALLAZA_ELC_L"];
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_LKJ").Top = (int)callaza_i_htResize["CALLAZA_LKJ_T"];
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_LKJ").Left = (int)callaza_i_htResize["CALLAZA_LKJ_L"];
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_EKJ@").Top = (int)callaza_i_htResize["CALLAZA_EKJ@_T"];
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_EKJ@").Left = (int)callaza_i_htResize["CALLAZA_EKJ@_L"];
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_LZUV").Top = (int)callaza_i_htResize["CALLAZA_LZUV_T"];
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_LZUV").Left = (int)callaza_i_htResize["CALLAZA_LZUV_L"];
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_EZUV").Top = (int)callaza_i_htResize["CALLAZA_EZUV_T"];
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_EZUV").Left = (int)callaza_i_htResize["CALLAZA_EZUV_L"];
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_LDJ").Top = (int)callaza_i_htResize["CALLAZA_LDJ_T"];
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_LDJ").Left = (int)callaza_i_htResize["CALLAZA_LDJ_L"];
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_EDJ").Top = (int)callaza_i_htResize["CALLAZA_EDJ_T"];
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_EDJ").Left = (int)callaza_i_htResize["CALLAZA_EDJ_L"];
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_LUJ").Top = (int)callaza_i_htResize["CALLAZA_LUJ_T"];
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_LUJ").Left = (int)callaza_i_htResize["CALLAZA_LUJ_L"];
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_CUJ").Top = (int)callaza_i_htResize["CALLAZA_CUJ_T"];
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_CUJ").Left = (int)callaza_i_htResize["CALLAZA_CUJ_L"];
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_BUJ").Top = (int)callaza_i_htResize["CALLAZA_BUJ_T"];
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_BUJ").Left = (int)callaza_i_htResize["CALLAZA_BUJ_L"];
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_LCOD").Top = (int)callaza_i_htResize["CALLAZA_LCOD_T"];
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_LCOD").Left = (int)callaza_i_htResize["CALLAZA_LCOD_L"];
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_ECOD").Top = (int)callaza_i_htResize["CALLAZA_ECOD_T"];
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_ECOD").Left = (int)callaza_i_htResize["CALLAZA_ECOD_L"];
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_LMOD").Top = (int)callaza_i_htResize["CALLAZA_LMOD_T"];
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_LMOD").Left = (int)callaza_i_htResize["CALLAZA_LMOD_L"];
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_CMOD").Top = (int)callaza_i_htResize["CALLAZA_CMOD_T"];
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_CMOD").Left = (int)callaza_i_htResize["CALLAZA_CMOD_L"];
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_BMOD").Top = (int)callaza_i_htResize["CALLAZA_BMOD_T"];
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_BMOD").Left = (int)callaza_i_htResize["CALLAZA_BMOD_L"];
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_LKM1").Top = (int)callaza_i_htResize["CALLAZA_LKM1_T"];
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_LKM1").Left = (int)callaza_i_htResize["CALLAZA_LKM1_L"];
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_EKM1").Top = (int)callaza_i_htResize["CALLAZA_EKM1_T"];
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_EKM1").Left = (int)callaza_i_htResize["CALLAZA_EKM1_L"];
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_LCDO").Top = (int)callaza_i_htResize["CALLAZA_LCDO_T"];
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_LCDO").Left = (int)callaza_i_htResize["CALLAZA_LCDO_L"];
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_ECDO").Top = (int)callaza_i_htResize["CALLAZA_ECDO_T"];
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_ECDO").Left = (int)callaza_i_htResize["CALLAZA_ECDO_L"];
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_LMDO").Top = (int)callaza_i_htResize["CALLAZA_LMDO_T"];
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_LMDO").Left = (int)callaza_i_htResize["CALLAZA_LMDO_L"];
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_CMDO").Top = (int)callaza_i_htResize["CALLAZA_CMDO_T"];
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_CMDO").Left = (int)callaza_i_htResize["CALLAZA_CMDO_L"];
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_BMDO").Top = (int)callaza_i_htResize["CALLAZA_BMDO_T"];
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_BMDO").Left = (int)callaza_i_htResize["CALLAZA_BMDO_L"];
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_LKM2").Top = (int)callaza_i_htResize["CALLAZA_LKM2_T"];
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_LKM2").Left = (int)callaza_i_htResize["CALLAZA_LKM2_L"];
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_EKM2").Top = (int)callaza_i_htResize["CALLAZA_EKM2_T"];
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_EKM2").Left = (int)callaza_i_htResize["CALLAZA_EKM2_L"];
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_BKM").Top = (int)callaza_i_htResize["CALLAZA_BKM_T"];
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_BKM").Left = (int)callaza_i_htResize["CALLAZA_BKM_L"];
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_LKM").Top = (int)callaza_i_htResize["CALLAZA_LKM_T"];
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_LKM").Left = (int)callaza_i_htResize["CALLAZA_LKM_L"];
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_EKM").Top = (int)callaza_i_htResize["CALLAZA_EKM_T"];
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_EKM").Left = (int)callaza_i_htResize["CALLAZA_EKM_L"];
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_LXVOD").Top = (int)callaza_i_htResize["CALLAZA_LXVOD_T"];
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_LXVOD").Left = (int)callaza_i_htResize["CALLAZA_LXVOD_L"];
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_CXVOD").Top = (int)callaza_i_htResize["CALLAZA_CXVOD_T"];
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_CXVOD").Left = (int)callaza_i_htResize["CALLAZA_CXVOD_L"];
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_LKS").Top = (int)callaza_i_htResize["CALLAZA_LKS_T"];
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_LKS").Left = (int)callaza_i_htResize["CALLAZA_LKS_L"];
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_CKS").Top = (int)callaza_i_htResize["CALLAZA_CKS_T"];
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_CKS").Left = (int)callaza_i_htResize["CALLAZA_CKS_L"];
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_BTACH").Top = (int)callaza_i_htResize["CALLAZA_BTACH_T"];
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_BTACH").Left = (int)callaza_i_htResize["CALLAZA_BTACH_L"];
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_ETACH").Top = (int)callaza_i_htResize["CALLAZA_ETACH_T"];
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_ETACH").Left = (int)callaza_i_htResize["CALLAZA_ETACH_L"];
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_LLT1").Top = (int)callaza_i_htResize["CALLAZA_LLT1_T"];
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_LLT1").Left = (int)callaza_i_htResize["CALLAZA_LLT1_L"];
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_ELT1").Top = (int)callaza_i_htResize["CALLAZA_ELT1_T"];
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_ELT1").Left = (int)callaza_i_htResize["CALLAZA_ELT1_L"];
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_BKS").Top = (int)callaza_i_htResize["CALLAZA_BKS_T"];
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_BKS").Left = (int)callaza_i_htResize["CALLAZA_BKS_L"];
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_BLT2").Top = (int)callaza_i_htResize["CALLAZA_BLT2_T"];
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_BLT2").Left = (int)callaza_i_htResize["CALLAZA_BLT2_L"];
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_LLT2").Top = (int)callaza_i_htResize["CALLAZA_LLT2_T"];
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_LLT2").Left = (int)callaza_i_htResize["CALLAZA_LLT2_L"];
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_ELT2").Top = (int)callaza_i_htResize["CALLAZA_ELT2_T"];
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_ELT2").Left = (int)callaza_i_htResize["CALLAZA_ELT2_L"];
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_BDOK").Top = (int)callaza_i_htResize["CALLAZA_BDOK_T"];
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_BDOK").Left = (int)callaza_i_htResize["CALLAZA_BDOK_L"];
                    // New width = ClientWidth − Left − stored right margin. Example: a stored
                    // margin of 90 with Left 10 gives width 900 when ClientWidth becomes 1000.
                    // Height is derived the same way from ClientHeight, Top and the stored bottom
                    // margin.
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_R2").Width = CALLAZA_p_SboForm.ClientWidth - CALLAZA_p_SboForm.Items.Item("CALLAZA_R2").Left - (int)callaza_i_htResize["CALLAZA_R2_W"];
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_R2").Height = CALLAZA_p_SboForm.ClientHeight - CALLAZA_p_SboForm.Items.Item("CALLAZA_R2").Top - (int)callaza_i_htResize["CALLAZA_R2_H"];


                }
                else
                {
                    // Hashtable.Add throws on a repeated key, so this branch must run only once.
                    // The flag set at its end guarantees that.
                    callaza_i_htResize.Add("CALLAZA_LECV_T", CALLAZA_p_SboForm.Items.Item("CALLAZA_LECV").Top);
                    callaza_i_htResize.Add("CALLAZA_LECV_L", CALLAZA_p_SboForm.Items.Item("CALLAZA_LECV").Left);
                    callaza_i_htResize.Add("CALLAZA_EECV_T", CALLAZA_p_SboForm.Items.Item("CALLAZA_EECV").Top);
                    callaza_i_htResize.Add("CALLAZA_EECV_L", CALLAZA_p_SboForm.Items.Item("CALLAZA_EECV").Left);
                    callaza_i_htResize.Add("CALLAZA_LLC_T", CALLAZA_p_SboForm.Items.Item("CALLAZA_LLC").Top);
                    callaza_i_htResize.Add("CALLAZA_LLC_L", CALLAZA_p_SboForm.Items.Item("CALLAZA_LLC").Left);
                    callaza_i_htResize.Add("CALLAZA_ELC_T", CALLAZA_p_SboForm.Items.Item("CALLAZA_ELC").Top);
                    callaza_i_htResize.Add("CALLAZA_ELC_L", CALLAZA_p_SboForm.Items.Item("CALLAZA_ELC").Left);
                    callaza_i_htResize.Add("CALLAZA_LKJ_T", CALLAZA_p_SboForm.Items.Item("CALLAZA_LKJ").Top);
                    callaza_i_htResize.Add("CALLAZA_LKJ_L", CALLAZA_p_SboForm.Items.Item("CALLAZA_LKJ").Left);
                    callaza_i_htResize.Add("CALLAZA_EKJ@_T", CALLAZA_p_SboForm.Items.Item("CALLAZA_EKJ@").Top);
                    callaza_i_htResize.Add("CALLAZA_EKJ@_L", CALLAZA_p_SboForm.Items.Item("CALLAZA_EKJ@").Left);
                    callaza_i_htResize.Add("CALLAZA_LZUV_T", CALLAZA_p_SboForm.Items.Item("CALLAZA_LZUV").Top);
                    callaza_i_htResize.Add("CALLAZA_LZUV_L", CALLAZA_p_SboForm.Items.Item("CALLAZA_LZUV").Left);
                    callaza_i_htResize.Add("CALLAZA_EZUV_T", CALLAZA_p_SboForm.Items.Item("CALLAZA_EZUV").Top);
                    callaza_i_htResize.Add("CALLAZA_EZUV_L", CALLAZA_p_SboForm.Items.Item("CALLAZA_EZUV").Left);
                    callaza_i_htResize.Add("CALLAZA_LDJ_T", CALLAZA_p_SboForm.Items.Item("CALLAZA_LDJ").Top);
                    callaza_i_htResize.Add("CALLAZA_LDJ_L", CALLAZA_p_SboForm.Items.Item("CALLAZA_LDJ").Left);
                    callaza_i_htResize.Add("CALLAZA_EDJ_T", CALLAZA_p_SboForm.Items.Item("CALLAZA_EDJ").Top);
                    callaza_i_htResize.Add("CALLAZA_EDJ_L", CALLAZA_p_SboForm.Items.Item("CALLAZA_EDJ").Left);
                    callaza_i_htResize.Add("CALLAZA_LUJ_T", CALLAZA_p_SboForm.Items.Item("CALLAZA_LUJ").Top);
                    callaza_i_htResize.Add("CALLAZA_LUJ_L", CALLAZA_p_SboForm.Items.Item("CALLAZA_LUJ").Left);
                    callaza_i_htResize.Add("CALLAZA_CUJ_T", CALLAZA_p_SboForm.Items.Item("CALLAZA_CUJ").Top);
                    callaza_i_htResize.Add("CALLAZA_CUJ_L", CALLAZA_p_SboForm.Items.Item("CALLAZA_CUJ").Left);
                    callaza_i_htResize.Add("CALLAZA_BUJ_T", CALLAZA_p_SboForm.Items.Item("CALLAZA_BUJ").Top);
                    callaza_i_htResize.Add("CALLAZA_BUJ_L", CALLAZA_p_SboForm.Items.Item("CALLAZA_BUJ").Left);
                    callaza_i_htResize.Add("CALLAZA_LCOD_T", CALLAZA_p_SboForm.Items.Item("CALLAZA_LCOD").Top);
                    callaza_i_htResize.Add("CALLAZA_LCOD_L", CALLAZA_p_SboForm.Items.Item("CALLAZA_LCOD").Left);
                    callaza_i_htResize.Add("CALLAZA_ECOD_T", CALLAZA_p_SboForm.Items.Item("CALLAZA_ECOD").Top);
                    callaza_i_htResize.Add("CALLAZA_ECOD_L", CALLAZA_p_SboForm.Items.Item("CALLAZA_ECOD").Left);
                    callaza_i_htResize.Add("CALLAZA_LMOD_T", CALLAZA_p_SboForm.Items.Item("CALLAZA_LMOD").Top);
                    callaza_i_htResize.Add("CALLAZA_LMOD_L", CALLAZA_p_SboForm.Items.Item("CALLAZA_LMOD").Left);
                    callaza_i_htResize.Add("CALLAZA_CMOD_T", CALLAZA_p_SboForm.Items.Item("CALLAZA_CMOD").Top);
                    callaza_i_htResize.Add("CALLAZA_CMOD_L", CALLAZA_p_SboForm.Items.Item("CALLAZA_CMOD").Left);
                    callaza_i_htResize.Add("CALLAZA_BMOD_T", CALLAZA_p_SboForm.Items.Item("CALLAZA_BMOD").Top);
                    callaza_i_htResize.Add("CALLAZA_BMOD_L", CALLAZA_p_SboForm.Items.Item("CALLAZA_BMOD").Left);
                    callaza_i_htResize.Add("CALLAZA_LKM1_T", CALLAZA_p_SboForm.Items.Item("CALLAZA_LKM1").Top);
                    callaza_i_htResize.Add("CALLAZA_LKM1_L", CALLAZA_p_SboForm.Items.Item("CALLAZA_LKM1").Left);
                    callaza_i_htResize.Add("CALLAZA_EKM1_T", CALLAZA_p_SboForm.Items.Item("CALLAZA_EKM1").Top);
                    callaza_i_htResize.Add("CALLAZA_EKM1_L", CALLAZA_p_SboForm.Items.Item("CALLAZA_EKM1").Left);
                    callaza_i_htResize.Add("CALLAZA_LCDO_T", CALLAZA_p_SboForm.Items.Item("CALLAZA_LCDO").Top);
                    callaza_i_htResize.Add("CALLAZA_LCDO_L", CALLAZA_p_SboForm.Items.Item("CALLAZA_LCDO").Left);
                    callaza_i_htResize.Add("CALLAZA_ECDO_T", CALLAZA_p_SboForm.Items.Item("CALLAZA_ECDO").Top);
                    callaza_i_htResize.Add("CALLAZA_ECDO_L", CALLAZA_p_SboForm.Items.Item("CALLAZA_ECDO").Left);
                    callaza_i_htResize.Add("CALLAZA_LMDO_T", CALLAZA_p_SboForm.Items.Item("CALLAZA_LMDO").Top);
                    callaza_i_htResize.Add("CALLAZA_LMDO_L", CALLAZA_p_SboForm.Items.Item("CALLAZA_LMDO").Left);
                    callaza_i_htResize.Add("CALLAZA_CMDO_T", CALLAZA_p_SboForm.Items.Item("CALLAZA_CMDO").Top);
                    callaza_i_htResize.Add("CALLAZA_CMDO_L", CALLAZA_p_SboForm.Items.Item("CALLAZA_CMDO").Left);
                    callaza_i_htResize.Add("CALLAZA_BMDO_T", CALLAZA_p_SboForm.Items.Item("CALLAZA_BMDO").Top);
                    callaza_i_htResize.Add("CALLAZA_BMDO_L", CALLAZA_p_SboForm.Items.Item("CALLAZA_BMDO").Left);
                    callaza_i_htResize.Add("CALLAZA_LKM2_T", CALLAZA_p_SboForm.Items.Item("CALLAZA_LKM2").Top);
                    callaza_i_htResize.Add("CALLAZA_LKM2_L", CALLAZA_p_SboForm.Items.Item("CALLAZA_LKM2").Left);
                    callaza_i_htResize.Add("CALLAZA_EKM2_T", CALLAZA_p_SboForm.Items.Item("CALLAZA_EKM2").Top);
                    callaza_i_htResize.Add("CALLAZA_EKM2_L", CALLAZA_p_SboForm.Items.Item("CALLAZA_EKM2").Left);
                    callaza_i_htResize.Add("CALLAZA_BKM_T", CALLAZA_p_SboForm.Items.Item("CALLAZA_BKM").Top);
                    callaza_i_htResize.Add("CALLAZA_BKM_L", CALLAZA_p_SboForm.Items.Item("CALLAZA_BKM").Left);
                    callaza_i_htResize.Add("CALLAZA_LKM_T", CALLAZA_p_SboForm.Items.Item("CALLAZA_LKM").Top);
                    callaza_i_htResize.Add("CALLAZA_LKM_L", CALLAZA_p_SboForm.Items.Item("CALLAZA_LKM").Left);
                    callaza_i_htResize.Add("CALLAZA_EKM_T", CALLAZA_p_SboForm.Items.Item("CALLAZA_EKM").Top);
                    callaza_i_htResize.Add("CALLAZA_EKM_L", CALLAZA_p_SboForm.Items.Item("CALLAZA_EKM").Left);
                    callaza_i_htResize.Add("CALLAZA_LXVOD_T", CALLAZA_p_SboForm.Items.Item("CALLAZA_LXVOD").Top);
                    callaza_i_htResize.Add("CALLAZA_LXVOD_L", CALLAZA_p_SboForm.Items.Item("CALLAZA_LXVOD").Left);
                    callaza_i_htResize.Add("CALLAZA_CXVOD_T", CALLAZA_p_SboForm.Items.Item("CALLAZA_CXVOD").Top);
                    callaza_i_htResize.Add("CALLAZA_CXVOD_L", CALLAZA_p_SboForm.Items.Item("CALLAZA_CXVOD").Left);
                    callaza_i_htResize.Add("CALLAZA_LKS_T", CALLAZA_p_SboForm.Items.Item("CALLAZA_LKS").Top);
                    callaza_i_htResize.Add("CALLAZA_LKS_L", CALLAZA_p_SboForm.Items.Item("CALLAZA_LKS").Left);
                    callaza_i_htResize.Add("CALLAZA_CKS_T", CALLAZA_p_SboForm.Items.Item("CALLAZA_CKS").Top);
                    callaza_i_htResize.Add("CALLAZA_CKS_L", CALLAZA_p_SboForm.Items.Item("CALLAZA_CKS").Left);
                    callaza_i_htResize.Add("CALLAZA_BTACH_T", CALLAZA_p_SboForm.Items.Item("CALLAZA_BTACH").Top);
                    callaza_i_htResize.Add("CALLAZA_BTACH_L", CALLAZA_p_SboForm.Items.Item("CALLAZA_BTACH").Left);
                    callaza_i_htResize.Add("CALLAZA_ETACH_T", CALLAZA_p_SboForm.Items.Item("CALLAZA_ETACH").Top);
                    callaza_i_htResize.Add("CALLAZA_ETACH_L", CALLAZA_p_SboForm.Items.Item("CALLAZA_ETACH").Left);
                    callaza_i_htResize.Add("CALLAZA_LLT1_T", CALLAZA_p_SboForm.Items.Item("CALLAZA_LLT1").Top);
                    callaza_i_htResize.Add("CALLAZA_LLT1_L", CALLAZA_p_SboForm.Items.Item("CALLAZA_LLT1").Left);
                    callaza_i_htResize.Add("CALLAZA_ELT1_T", CALLAZA_p_SboForm.Items.Item("CALLAZA_ELT1").Top);
                    callaza_i_htResize.Add("CALLAZA_ELT1_L", CALLAZA_p_SboForm.Items.Item("CALLAZA_ELT1").Left);
                    callaza_i_htResize.Add("CALLAZA_BKS_T", CALLAZA_p_SboForm.Items.Item("CALLAZA_BKS").Top);
                    callaza_i_htResize.Add("CALLAZA_BKS_L", CALLAZA_p_SboForm.Items.Item("CALLAZA_BKS").Left);
                    callaza_i_htResize.Add("CALLAZA_BLT2_T", CALLAZA_p_SboForm.Items.Item("CALLAZA_BLT2").Top);
                    callaza_i_htResize.Add("CALLAZA_BLT2_L", CALLAZA_p_SboForm.Items.Item("CALLAZA_BLT2").Left);
                    callaza_i_htResize.Add("CALLAZA_LLT2_T", CALLAZA_p_SboForm.Items.Item("CALLAZA_LLT2").Top);
                    callaza_i_htResize.Add("CALLAZA_LLT2_L", CALLAZA_p_SboForm.Items.Item("CALLAZA_LLT2").Left);
                    callaza_i_htResize.Add("CALLAZA_ELT2_T", CALLAZA_p_SboForm.Items.Item("CALLAZA_ELT2").Top);
                    callaza_i_htResize.Add("CALLAZA_ELT2_L", CALLAZA_p_SboForm.Items.Item("CALLAZA_ELT2").Left);
                    callaza_i_htResize.Add("CALLAZA_BDOK_T", CALLAZA_p_SboForm.Items.Item("CALLAZA_BDOK").Top);
                    callaza_i_htResize.Add("CALLAZA_BDOK_L", CALLAZA_p_SboForm.Items.Item("CALLAZA_BDOK").Left);

                    // Margin = ClientWidth − Left − Width. For example, 800 − 10 − 700 stores 90.
                    // The restore branch uses it to keep that gap on the right.
                    callaza_i_htResize.Add("CALLAZA_R2_W", CALLAZA_p_SboForm.ClientWidth - CALLAZA_p_SboForm.Items.Item("CALLAZA_R2").Left - CALLAZA_p_SboForm.Items.Item("CALLAZA_R2").Width);
                    callaza_i_htResize.Add("CALLAZA_R2_H", CALLAZA_p_SboForm.ClientHeight - CALLAZA_p_SboForm.Items.Item("CALLAZA_R2").Top - CALLAZA_p_SboForm.Items.Item("CALLAZA_R2").Height);

                    callaza_i_bResize = true;
                }
            }
            catch
            {
            }
            finally
            {
                // Unfreezing sits in finally so an exception during restore does not leave the
                // form frozen. bFreeze prevents unfreezing when the capture branch never froze it.
                if (bFreeze)
                {
                    CALLAZA_p_SboForm.Freeze(false);
                }
            }

            base.CALLAZA_m_FORM_RESIZE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Records this form as the active one. The record navigation handlers compare against this
        /// name so that menu events meant for another form are ignored.
        /// </summary>
        protected override void CALLAZA_m_FORM_ACTIVATE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            CALLAZA_p_AddOn.CALLAZA_p_CurrentFormName = callaza_i_sFormName;

            base.CALLAZA_m_FORM_ACTIVATE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Blocks any combo change while no record is loaded (empty primary key). The user gets the
        /// message and the form returns to OK mode. The base handler runs only when the change is
        /// allowed.
        /// </summary>
        protected override void CALLAZA_m_COMBO_SELECT_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            BubbleEvent = true;

            try
            {
                if (CALLAZA_m_ExistPrimaryKey(out callaza_i_sErrMsg) == false)
                {
                    BubbleEvent = false;
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg,1 ,"" ,"" ,"");
                    CALLAZA_m_ModeOk();
                }
            }
            catch
            { }

            if (BubbleEvent)
            {
                base.CALLAZA_m_COMBO_SELECT_BeforeActionTRUE(ref pVal, out BubbleEvent);
            }
        }

        /// <summary>
        /// Marks the combo as changed so the save and permission checks include it. Without the K
        /// norm, CKS is derived from the two route combos.
        /// </summary>
        protected override void CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            if (pVal.ItemChanged)
            {
                CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged = true;
            }

            if (!callaza_i_clsFDZUV.CALLAZA_p_IsNormaK)
            {
                #region CALLAZA_CMOD, CALLAZA_CMDO
                if (pVal.ItemChanged)
                {
                    switch (pVal.ItemUID)
                    {
                        case "CALLAZA_CMOD":
                        case "CALLAZA_CMDO":
                            {
                                string callaza_l_sChoosedValueCMOD = CALLAZA_p_Items["CALLAZA_CMOD"].CALLAZA_p_ValueConverted;
                                string callaza_l_sChoosedValueCMDO = CALLAZA_p_Items["CALLAZA_CMDO"].CALLAZA_p_ValueConverted;

                                // CKS becomes "M" only when CMOD and CMDO are both filled and
                                // equal, for example both the same place. Any other combination,
                                // including one empty, gives "I".
                                if (callaza_l_sChoosedValueCMOD != "" &&
                                    callaza_l_sChoosedValueCMDO != "" &&
                                    callaza_l_sChoosedValueCMOD == callaza_l_sChoosedValueCMDO)
                                {
                                    CALLAZA_p_Items["CALLAZA_CKS"].CALLAZA_p_ValueConverted = "M";
                                }
                                else
                                {
                                    CALLAZA_p_Items["CALLAZA_CKS"].CALLAZA_p_ValueConverted = "I";
                                }
                                break;
                            }
                    }
                }
                #endregion
            }

            base.CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref pVal, out BubbleEvent);

        }

        /// <summary>
        /// Clicking the row-header column of the trip matrix in OK mode loads that trip into the
        /// form fields.
        /// </summary>
        protected override void CALLAZA_m_CLICK_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            #region Dame do matrixu aktualny record
            if ((pVal.ItemUID == "CALLAZA_MBJ") &&
               (pVal.Row > 0) &&
               (pVal.ColUID == "Col0") &&
               (pVal.FormMode == ((int)BoFormMode.fm_OK_MODE)))
            {
                CALLAZA_p_SboForm.Freeze(true);
                // Matrix rows are 1-based while the data supply is 0-based, so row 3 loads record
                // index 2.
                CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshItemsValues((pVal.Row - 1));
                CALLAZA_p_SboForm.Freeze(false);
                CALLAZA_p_SboForm.Update();
            }
            #endregion

            base.CALLAZA_m_CLICK_BeforeActionFALSE(ref pVal, out BubbleEvent);
            

        }

        /// <summary>
        /// In form mode 2 with no loaded record, validation is cancelled and the edited field is
        /// reset. Quantity, percent and measure sources get "", everything else gets "0". Then the
        /// message is shown and the form returns to OK mode.
        /// </summary>
        protected override void CALLAZA_m_VALIDATE_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            BubbleEvent = true;

            try
            {
                if ((pVal.FormMode == (int)BoFormMode.fm_UPDATE_MODE) && (CALLAZA_m_ExistPrimaryKey(out callaza_i_sErrMsg) == false))
                {
                    BubbleEvent = false;

                    if (CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_SboUserDataSource != null)
                    {
                        switch (CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_SboUserDataSource.DataType)
                        {
                            case (SAPbouiCOM.BoDataType.dt_QUANTITY):
                            case (SAPbouiCOM.BoDataType.dt_PERCENT):
                            case (SAPbouiCOM.BoDataType.dt_MEASURE):
                                CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueConverted = "";
                                break;
                            default:
                                CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueConverted = "0";
                                break;
                        }
                    }

                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg,1 ,"" ,"" ,"");
                    CALLAZA_m_ModeOk();
                }
            }
            catch
            { }

            if (BubbleEvent) { base.CALLAZA_m_VALIDATE_BeforeActionTRUE(ref pVal, out BubbleEvent); }
        }

        /// <summary>
        /// Normalizes time entries, keeps the km pair consistent, and reacts to ELT2 edits. Setting
        /// BubbleEvent to false for an unparseable time skips the base validate handler.
        /// </summary>
        protected override void CALLAZA_m_VALIDATE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            string callaza_l_sValue;

            BubbleEvent = true;

            if (pVal.ItemChanged)
            {
                CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged = true;
            }

            switch (pVal.ItemUID)
            {
                case "CALLAZA_ECOD":
                case "CALLAZA_ECDO":
                    // Times without a colon need 3 or 4 digits: "830" becomes "08:30" and "1745"
                    // becomes "17:45". With a colon, length 5 is kept and length 4 gets a leading
                    // zero ("8:30" → "08:30"). Any other length stops the event and leaves the
                    // value unchanged.
                    callaza_l_sValue = CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_Value.Trim();
                    if (callaza_l_sValue.IndexOf(":") < 0)
                    {
                        switch (callaza_l_sValue.Length)
                        {
                            case 4:
                                callaza_l_sValue = callaza_l_sValue.Substring(0, 2) + ":" + callaza_l_sValue.Substring(2, 2);
                                CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_Value = callaza_l_sValue;
                                break;
                            case 3:
                                callaza_l_sValue = "0" + callaza_l_sValue.Substring(0, 1) + ":" + callaza_l_sValue.Substring(1, 2);
                                CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_Value = callaza_l_sValue;
                                break;
                            default:
                                BubbleEvent = false;
                                break;
                        }
                    }
                    else
                    {
                        switch (callaza_l_sValue.Length)
                        {
                            case 5:
                                break;
                            case 4:
                                callaza_l_sValue = "0" + callaza_l_sValue;
                                CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_Value = callaza_l_sValue;
                                break;
                            default:
                                BubbleEvent = false;
                                break;
                        }
                    }
                    break;
                case "CALLAZA_EKM2":
                case "CALLAZA_EKM":
                    #region CALLAZA_EKM2, CALLAZA_EKM - EKM1
                    // Only real edits recalculate. While ETACH is "Y" the derived field is not
                    // touched, so both km fields keep what the user typed.
                    if (pVal.ItemChanged)
                    {
                        int callaza_l_iEKM1 = CALLAZA_m_ParseInt(CALLAZA_p_Items["CALLAZA_EKM1"].CALLAZA_p_Value);
                        int callaza_l_iEKM;
                        int callaza_l_iEKM2;

                        // In kspv 2 mode EKM is entered and EKM2 = EKM1 + EKM, for example 1200 +
                        // 150 = 1350. Otherwise EKM2 is entered and EKM = EKM2 − EKM1, giving 150
                        // back. Unparseable text goes through CALLAZA_m_ParseInt.
                        if (callaza_i_bKSPV_2)
                        {
                            callaza_l_iEKM = CALLAZA_m_ParseInt(CALLAZA_p_Items["CALLAZA_EKM"].CALLAZA_p_Value);

                            if (CALLAZA_p_Items["CALLAZA_ETACH"].CALLAZA_p_ValueConverted != "Y")
                            {
                                CALLAZA_p_Items["CALLAZA_EKM2"].CALLAZA_p_ValueConverted = (callaza_l_iEKM1 + callaza_l_iEKM).ToString();
                            }
                        }
                        else
                        {
                            callaza_l_iEKM2 = CALLAZA_m_ParseInt(CALLAZA_p_Items["CALLAZA_EKM2"].CALLAZA_p_Value);

                            if (CALLAZA_p_Items["CALLAZA_ETACH"].CALLAZA_p_ValueConverted != "Y")
                            {
                                CALLAZA_p_Items["CALLAZA_EKM"].CALLAZA_p_ValueConverted = (callaza_l_iEKM2 - callaza_l_iEKM1).ToString();
                            }
                        }
                    }
                    #endregion
                    break;
                // Editing ELT2 while the BKS unlock is active disables the BKS button again.
                case "CALLAZA_ELT2":
                    #region CALLAZA_ELT2
                    CALLAZA_m_ResetItemsKSL_Y("V");
                    break;
                #endregion
            }

            if (BubbleEvent) { base.CALLAZA_m_VALIDATE_BeforeActionFALSE(ref pVal, out BubbleEvent); }
        }

        /// <summary>
        /// Dispatches form buttons. Most actions run only in OK mode, so they cannot start while
        /// unsaved edits are pending. The base handler always runs afterwards.
        /// </summary>
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            switch (pVal.ItemUID)
            {
                case "CALLAZA_BNJ":
                    if (pVal.FormMode == ((int)BoFormMode.fm_OK_MODE)) { CALLAZA_m_ADDJazdaBJ(); }
                    break;

                case "CALLAZA_BVS":
                    if (pVal.FormMode == ((int)BoFormMode.fm_OK_MODE)) { CALLAZA_m_ACTIVEJazdaVS(); }
                    break;

                case "CALLAZA_BUCT":
                    if (pVal.FormMode == ((int)BoFormMode.fm_OK_MODE))
                    {
                        CALLAZA_m_BOOKINJazdy(false);
                    }
                    break;

                case "CALLAZA_BUCTN":
                    if (pVal.FormMode == ((int)BoFormMode.fm_OK_MODE))
                    {
                        CALLAZA_m_BOOKINJazdy(true);
                    }
                    break;

                case "CALLAZA_BNAS":
                    if (pVal.FormMode == ((int)BoFormMode.fm_OK_MODE)) { CALLAZA_m_NastavenieProjekt(); }
                    break;

                case "CALLAZA_BUO":
                    if (pVal.FormMode == ((int)BoFormMode.fm_OK_MODE)) { CALLAZA_m_ACTIVEUctObd(); }
                    break;

                // Button "1" in update mode saves the edited trip. In add mode the same button is
                // handled after the action in CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE.
                case "1":
                    if (pVal.FormMode == ((int)BoFormMode.fm_UPDATE_MODE)) { CALLAZA_m_MODIFYJazdaBJ(); }
                    break;

                // Button "5" deletes the current trip, and only in OK mode.
                case "5":
                    if (pVal.FormMode == ((int)BoFormMode.fm_OK_MODE)) { CALLAZA_m_DELETEJazdaBJ(); }
                    break;

                // Pane 1 lists unbooked trips and pane 2 booked trips within the ED1–ED2 range.
                // CALLAZA_m_ToPane reloads the records and the matrix for the new pane.
                case "CALLAZA_FN":
                    if (pVal.FormMode == ((int)BoFormMode.fm_OK_MODE))
                    {
                        CALLAZA_p_SboForm.PaneLevel = 1;
                        CALLAZA_m_ToPane();
                    }
                    break;

                case "CALLAZA_FU":
                    if (pVal.FormMode == ((int)BoFormMode.fm_OK_MODE))
                    {
                        CALLAZA_p_SboForm.PaneLevel = 2;
                        CALLAZA_m_ToPane();
                        // The date range items are shown on pane 2 only while HBJ is checked.
                        // Switching to pane 2 re-shows them if they were hidden earlier.
                        if (CALLAZA_p_Items["CALLAZA_HBJ"].CALLAZA_p_SboCheckBox.Checked && !CALLAZA_p_Items["CALLAZA_LD"].CALLAZA_p_SboItem.Visible)
                        {
                            CALLAZA_p_Items["CALLAZA_LD"].CALLAZA_p_SboItem.Visible = true;
                            CALLAZA_p_Items["CALLAZA_ED1"].CALLAZA_p_SboItem.Visible = true;
                            CALLAZA_p_Items["CALLAZA_ED2"].CALLAZA_p_SboItem.Visible = true;
                            CALLAZA_p_Items["CALLAZA_BD"].CALLAZA_p_SboItem.Visible = true;
                        }
                    }
                    break;

                // Linking a purchase document is possible only on the unbooked pane.
                case "CALLAZA_BDOK":
                    if (CALLAZA_p_SboForm.PaneLevel == 1) { CALLAZA_m_HandleNakup(); }
                    break;

                case "CALLAZA_NDOK":
                    CALLAZA_p_Bussiness.CALLAZA_m_LinkToBObject(CALLAZA_p_SboForm, pVal.ItemUID, BoLinkedObject.lf_JournalPosting);
                    break;

                // Opens the codebook form for CALLAZA_CUJ. The current combo value is stored under
                // "XUJ:CALLAZA_CUJ" so the helper can read it.
                case "CALLAZA_BUJ":
                    // parametre pre helper
                    callaza_i_sKodCiselnika = "XUJ";
                    // The target combo ID comes from the button ID by swapping the prefix, for
                    // example CALLAZA_BUJ becomes CALLAZA_CUJ.
                    callaza_i_sItemCiselnika = pVal.ItemUID.Replace("CALLAZA_B","CALLAZA_C");
                    callaza_i_htItemsCiselnika[callaza_i_sKodCiselnika + ":CALLAZA_CUJ"] = CALLAZA_p_Items["CALLAZA_CUJ"].CALLAZA_p_Value;
                    // vytvorenie formu
                    CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDCIS", this, true);
                    break;
                // Both route buttons share the "XM" codebook. Both current values are stored, and
                // the prefix swap turns BMOD or BMDO into CMOD or CMDO.
                case "CALLAZA_BMOD":
                case "CALLAZA_BMDO":
                    // parametre pre helper
                    callaza_i_sKodCiselnika = "XM";
                    callaza_i_sItemCiselnika = pVal.ItemUID.Replace("CALLAZA_B", "CALLAZA_C");
                    callaza_i_htItemsCiselnika[callaza_i_sKodCiselnika + ":CALLAZA_CMOD"] = CALLAZA_p_Items["CALLAZA_CMOD"].CALLAZA_p_Value;
                    callaza_i_htItemsCiselnika[callaza_i_sKodCiselnika + ":CALLAZA_CMDO"] = CALLAZA_p_Items["CALLAZA_CMDO"].CALLAZA_p_Value;
                    // vytvorenie formu
                    CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDCIS", this, true);
                    break;
                // Unlocks ELT2 for manual entry and makes it mandatory.
                case "CALLAZA_BKS":
                    CALLAZA_m_ResetItemsKSL_Y("IP");
                    break;
                // Proposes ELT2 from the norm, and only when a record is shown in OK or update
                // mode.
                case "CALLAZA_BLT2":
                    if (pVal.FormMode == (int)(BoFormMode.fm_OK_MODE) ||
                        pVal.FormMode == (int)(BoFormMode.fm_UPDATE_MODE))
                    {
                        CALLAZA_m_VypocetLT2Norma();
                    }
                    break;
                case "CALLAZA_BKM":
                    if (pVal.FormMode == (int)(BoFormMode.fm_OK_MODE) ||
                        pVal.FormMode == (int)(BoFormMode.fm_UPDATE_MODE))
                    {
                        CALLAZA_m_VypocetKMNormaON();
                    }
                    break;
                // Meter replacement may also be toggled in add mode, so a new trip can start with
                // it.
                case "CALLAZA_BTACH":
                    if (pVal.FormMode == (int)(BoFormMode.fm_OK_MODE) ||
                        pVal.FormMode == (int)(BoFormMode.fm_UPDATE_MODE) ||
                        pVal.FormMode == (int)(BoFormMode.fm_ADD_MODE))
                    {
                        CALLAZA_m_VymenaTachometra();
                    }
                    break;
            }

            base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);

        }

        /// <summary>
        /// Runs after the form has processed the button, so the new record already exists when
        /// completion starts.
        /// </summary>
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            switch (pVal.ItemUID)
            {
                // Completes a trip that CALLAZA_m_ADDJazdaBJ established.
                case "1":
                    if (pVal.FormMode == ((int)BoFormMode.fm_ADD_MODE)) { CALLAZA_m_ADDJazdaBJ_after(); }
                    break;
                // Toggles the matrix listing and, on pane 2, the date range items. The matrix is
                // reloaded in both states; when HBJ is unchecked it is only cleared.
                case "CALLAZA_HBJ":
                    if (pVal.FormMode != ((int)BoFormMode.fm_ADD_MODE))
                    {
                        if (CALLAZA_p_SboForm.PaneLevel == 2)
                        {
                            if (CALLAZA_p_Items["CALLAZA_HBJ"].CALLAZA_p_SboCheckBox.Checked)
                            {
                                CALLAZA_p_Items["CALLAZA_LD"].CALLAZA_p_SboItem.Visible = true;
                                CALLAZA_p_Items["CALLAZA_ED1"].CALLAZA_p_SboItem.Visible = true;
                                CALLAZA_p_Items["CALLAZA_ED2"].CALLAZA_p_SboItem.Visible = true;
                                CALLAZA_p_Items["CALLAZA_BD"].CALLAZA_p_SboItem.Visible = true;
                            }
                            else
                            {
                                // Focus is moved to CALLAZA_FOCUS before hiding, because the items
                                // being hidden might hold focus.
                                CALLAZA_p_Items["CALLAZA_FOCUS"].CALLAZA_p_SboItem.Click(BoCellClickType.ct_Regular);
                                CALLAZA_p_Items["CALLAZA_LD"].CALLAZA_p_SboItem.Visible = false;
                                CALLAZA_p_Items["CALLAZA_ED1"].CALLAZA_p_SboItem.Visible = false;
                                CALLAZA_p_Items["CALLAZA_ED2"].CALLAZA_p_SboItem.Visible = false;
                                CALLAZA_p_Items["CALLAZA_BD"].CALLAZA_p_SboItem.Visible = false;
                            }
                        }
                        CALLAZA_m_HandleMatrixJazdy(true);
                        CALLAZA_m_ModeOk();
                    }
                    break;
                case "CALLAZA_BD":
                    if (pVal.FormMode != ((int)BoFormMode.fm_ADD_MODE)) { CALLAZA_m_ToPane(); }
                    break;
                // Printing runs only in OK mode and starts a background thread.
                case "CALLAZA_BTLC":
                    if (pVal.FormMode == ((int)BoFormMode.fm_OK_MODE)) { CALLAZA_m_TlacKJ(); }
                    break;
            }
            base.CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// While the report thread runs, closing is refused and the base close handler is skipped.
        /// </summary>
        protected override void CALLAZA_m_FORM_CLOSE_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            BubbleEvent = true;

            try
            {
                if (callaza_i_bThread)
                {
                    BubbleEvent = false;
                }
            }
            catch { }

            if (BubbleEvent)
            {
                base.CALLAZA_m_FORM_CLOSE_BeforeActionTRUE(ref pVal, out BubbleEvent);
            }
        }

        /// <summary>
        /// A row that was established but never completed is deleted when the form closes, so no
        /// half-created trip remains in the table.
        /// </summary>
        protected override void CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            #region Vymazat neulozene zaznamy po ukonceni formulara
            if (CALLAZA_p_FormDataProcess.CALLAZA_p_RecordOnlyEstablished)
            {
                CALLAZA_p_FormDataProcess.CALLAZA_m_RecordDelete(callaza_i_sUserTableName, CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
            }
            #endregion

            #region Odstranenie aktualneho formularu z parent objektu, resp. kill objektu
            base.CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref pVal, out BubbleEvent);
            #endregion
        }

        /// <summary>
        /// Moves to the first trip. The matrix selection and any ELT2 unlock are reset first, and
        /// the document-line snapshot is re-read for the newly shown record.
        /// </summary>
        protected override void CALLAZA_m_RecordFirst_BeforeActionFALSE(ref MenuEvent pVal, out bool BubbleEvent)
        {
            // Navigation menu events reach every open form, so only the active form reacts.
            if (CALLAZA_p_AddOn.CALLAZA_p_CurrentFormName == callaza_i_sFormName)
            {
                #region MBJ - ostr. - vynulovanie
                callaza_i_clsMatrixMBJ.CALLAZA_p_SboMatrix.ClearSelections();
                CALLAZA_m_ResetItemsKSL_Y("AM");
                #endregion

                CALLAZA_p_SboForm.Freeze(true);
                CALLAZA_p_FormDataSupply.CALLAZA_m_MoveFirst();
                CALLAZA_p_SboForm.Freeze(false);
                CALLAZA_p_SboForm.Update();

                CALLAZA_m_GetNakDokParams();

            }

            base.CALLAZA_m_RecordFirst_BeforeActionFALSE(ref pVal, out BubbleEvent);

        }

        /// <summary>
        /// Moves back one trip. At index 0 a status bar message is shown instead.
        /// </summary>
        protected override void CALLAZA_m_RecordPrevious_BeforeActionFALSE(ref MenuEvent pVal, out bool BubbleEvent)
        {
            if (CALLAZA_p_AddOn.CALLAZA_p_CurrentFormName == callaza_i_sFormName)
            {
                #region MBJ - ostr. - vynulovanie
                callaza_i_clsMatrixMBJ.CALLAZA_p_SboMatrix.ClearSelections();
                CALLAZA_m_ResetItemsKSL_Y("AM");
                #endregion

                CALLAZA_p_SboForm.Freeze(true);

                // CurrentRecord 0 is the first record, so there is nowhere to move back to.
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
                CALLAZA_p_SboForm.Update();

                CALLAZA_m_GetNakDokParams();

            }

            base.CALLAZA_m_RecordPrevious_BeforeActionFALSE(ref pVal, out BubbleEvent);

        }

        /// <summary>
        /// Moves forward one trip. At the last index (RecordCount − 1) a status bar message is
        /// shown instead.
        /// </summary>
        protected override void CALLAZA_m_RecordNext_BeforeActionFALSE(ref MenuEvent pVal, out bool BubbleEvent)
        {
            if (CALLAZA_p_AddOn.CALLAZA_p_CurrentFormName == callaza_i_sFormName)
            {
                #region MBJ - ostr. - vynulovanie
                callaza_i_clsMatrixMBJ.CALLAZA_p_SboMatrix.ClearSelections();
                CALLAZA_m_ResetItemsKSL_Y("AM");
                #endregion

                CALLAZA_p_SboForm.Freeze(true);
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
                CALLAZA_p_SboForm.Update();

                CALLAZA_m_GetNakDokParams();

            }

            base.CALLAZA_m_RecordNext_BeforeActionFALSE(ref pVal, out BubbleEvent);

        }

        protected override void CALLAZA_m_RecordLast_BeforeActionFALSE(ref MenuEvent pVal, out bool BubbleEvent)
        {
            if (CALLAZA_p_AddOn.CALLAZA_p_CurrentFormName == callaza_i_sFormName)
            {
                #region MBJ - ostr. - vynulovanie
                callaza_i_clsMatrixMBJ.CALLAZA_p_SboMatrix.ClearSelections();
                CALLAZA_m_ResetItemsKSL_Y("AM");
                #endregion

                CALLAZA_p_SboForm.Freeze(true);
                CALLAZA_p_FormDataSupply.CALLAZA_m_MoveLast();
                CALLAZA_p_SboForm.Freeze(false);
                CALLAZA_p_SboForm.Update();

                CALLAZA_m_GetNakDokParams();

            }

            base.CALLAZA_m_RecordLast_BeforeActionFALSE(ref pVal, out BubbleEvent);

        }

        /// <summary>
        /// Opens the find form restricted to this vehicle's trips, listing ID plus four columns
        /// with localized headers.
        /// </summary>
        protected override void CALLAZA_m_RecordFind_BeforeActionFALSE(ref MenuEvent pVal, out bool BubbleEvent)
        {
            #region MBJ - ostr. - vynulovanie
            callaza_i_clsMatrixMBJ.CALLAZA_p_SboMatrix.ClearSelections();
            CALLAZA_m_ResetItemsKSL_Y("AM");
            #endregion

            CALLAZA_m_ModeOk();

            CALLAZA_FIND clsFndForm = (CALLAZA_FIND)CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FIND", this);

            #region Create Find form and preparing file

            clsFndForm.CALLAZA_p_fndColNamePrimaryKey = "ID";
            clsFndForm.CALLAZA_p_fndColName2 = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_RecordFind_BeforeActionFALSE_01");
            clsFndForm.CALLAZA_p_fndColName3 = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_RecordFind_BeforeActionFALSE_02");
            clsFndForm.CALLAZA_p_fndColName4 = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_RecordFind_BeforeActionFALSE_03");
            clsFndForm.CALLAZA_p_fndColName5 = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_RecordFind_BeforeActionFALSE_04");

            // Each mapping is the table column behind the matching find-form column, in the same
            // order as the headers set above.
            clsFndForm.CALLAZA_p_fndColMappingPrimaryKey = "U_CALLAZA_KJ";
            clsFndForm.CALLAZA_p_fndColMapping2 = "U_CALLAZA_DJ";
            clsFndForm.CALLAZA_p_fndColMapping3 = "U_CALLAZA_XVOD";
            clsFndForm.CALLAZA_p_fndColMapping4 = "U_CALLAZA_MOD";
            clsFndForm.CALLAZA_p_fndColMapping5 = "U_CALLAZA_MDO";

            clsFndForm.CALLAZA_p_fndTableName = "@" + callaza_i_sUserTableName;

            clsFndForm.CALLAZA_p_fndConditions.Clear();

            // Values use a "value;operator" form. Pane 1 limits results to unbooked trips, and
            // pane 2 to booked trips within the ED1–ED2 range. The two date bounds are stored
            // under two distinct keys.
            clsFndForm.CALLAZA_p_fndConditions.Add("U_CALLAZA_ZUV", callaza_i_sIDVozidlo + ";");
            if (CALLAZA_p_SboForm.PaneLevel == 1)
            {
                clsFndForm.CALLAZA_p_fndConditions.Add("U_CALLAZA_UCT", "N;");
            }
            else
            {
                clsFndForm.CALLAZA_p_fndConditions.Add("U_CALLAZA_UCT", "Y;");
                clsFndForm.CALLAZA_p_fndConditions.Add("U_CALLAZA_DJ", CALLAZA_p_Items["CALLAZA_ED1"].CALLAZA_p_ValueConverted + ";co_GRATER_EQUAL");
                clsFndForm.CALLAZA_p_fndConditions.Add("U_CALLAZA_DJ%", CALLAZA_p_Items["CALLAZA_ED2"].CALLAZA_p_ValueConverted + ";co_LESS_EQUAL");
            }

            // Sets this form as the caller, so the found record returns here.
            CALLAZA_p_CallerForm = this;

            clsFndForm.CALLAZA_m_fndLoadRecords();

            #endregion

            base.CALLAZA_m_RecordFind_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }
        #endregion

        #region Metody
        /// <summary>
        /// Doubles single quotes so a value stays one SQL string literal; null becomes "". Numeric
        /// placeholders such as the order number are inserted without it.
        /// </summary>
        private static string CALLAZA_m_SqlText(string callaza_a_sValue)
        {
            return callaza_a_sValue == null ? "" : callaza_a_sValue.Replace("'", "''");
        }

        /// <summary>
        /// Builds the initial form state: decimal settings, CKS choices, visibility and mandatory
        /// rules for the km and ELT2 fields, codebook keys and default dates. Then it finds the
        /// last trip and prepares the matrix. Any exception is rethrown to the caller.
        /// </summary>
        private void CALLAZA_m_LoadForm()
        {
            try
            {
                CALLAZA_p_AddOn.CALLAZA_m_SetFormFocus(callaza_i_sFormName, CALLAZA_p_Items["CALLAZA_FOCUS"]);

                // Decimal-place settings used later when norms are rounded and ELT2 is formatted.
                CALLAZA_p_Bussiness.CALLAZA_m_GetAdminInfo("TotalsAccuracy", ref callaza_i_sSumDec);
                CALLAZA_p_Bussiness.CALLAZA_m_GetAdminInfo("PriceAccuracy", ref callaza_i_sPriceDec);
                CALLAZA_p_Bussiness.CALLAZA_m_GetAdminInfo("AccuracyofQuantities", ref callaza_i_sQtyDec);
                CALLAZA_p_Bussiness.CALLAZA_m_GetAdminInfo("RateAccuracy", ref callaza_i_sRateDec);

                CALLAZA_p_Bussiness.CALLAZA_m_SetItemDisplayDesc("CALLAZA_CXVOD");

                // Dynamicke zaplnenie ComboBox CALLAZA_CKS
                #region DynamickyKomboVypln
                int cntValidValues = CALLAZA_p_Items["CALLAZA_CKS"].CALLAZA_p_SboComboBox.ValidValues.Count;
                // Valid values are removed from the highest index down, so removing one does not
                // shift the indexes still to be removed.
                for (int i = cntValidValues - 1; i >= 0; i--)
                {
                    CALLAZA_p_Items["CALLAZA_CKS"].CALLAZA_p_SboComboBox.ValidValues.Remove(i, BoSearchKey.psk_Index);
                }
                #endregion

                // Mode flags come from the first row of the settings query: kspv "2" switches to
                // entering EKM, and ksl "Y" enables ELT2. With no row both stay false.
                CALLAZA.Base.DataSupply.CALLAZA_DataSupply dsItemControlK = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_i_sSelectNAS_FDZUVK);
                if (dsItemControlK.CALLAZA_p_Rows.Count > 0)
                {
                    this.callaza_i_bKSPV_2 = (dsItemControlK.CALLAZA_p_Rows[0].CALLAZA_p_Columns["kspv"].CALLAZA_p_Value == "2");
                    this.callaza_i_bKSL_Y = (dsItemControlK.CALLAZA_p_Rows[0].CALLAZA_p_Columns["ksl"].CALLAZA_p_Value == "Y");
                }
                dsItemControlK.Dispose();

                ArrayList itemsLT1 = new ArrayList();
                itemsLT1.Add("CALLAZA_LLT1");
                itemsLT1.Add("CALLAZA_ELT1");
                itemsLT1.Add("CALLAZA_LLT3");
                itemsLT1.Add("CALLAZA_ELT3");

                ArrayList itemsLT2 = new ArrayList();
                itemsLT2.Add("CALLAZA_LLT2");
                itemsLT2.Add("CALLAZA_ELT2");

                ArrayList itemsBTN = new ArrayList();
                itemsBTN.Add("CALLAZA_BKS");
                itemsBTN.Add("CALLAZA_BLT2");

                if (callaza_i_clsFDZUV.CALLAZA_p_IsNormaK)
                {
                    CALLAZA_p_Items["CALLAZA_CKS"].CALLAZA_p_SboComboBox.ValidValues.Add("K", CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_LoadForm_01"));
                    CALLAZA_p_Items["CALLAZA_CKS"].CALLAZA_p_Value = "K";

                    CALLAZA_m_SetEnabledAddMode("D");
                }
                else
                {
                    CALLAZA_p_Items["CALLAZA_CKS"].CALLAZA_p_SboComboBox.ValidValues.Add("M", CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_LoadForm_02"));
                    CALLAZA_p_Items["CALLAZA_CKS"].CALLAZA_p_SboComboBox.ValidValues.Add("I", CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_LoadForm_03"));

                    CALLAZA_m_SetEnabledAddMode("E");
                }

                // The LT1/LT3 items are always hidden, and ELT2 starts as optional.
                CALLAZA_m_SwitchItemsVisible(itemsLT1, false);
                CALLAZA_p_Items["CALLAZA_ELT2"].CALLAZA_p_Mandatory = false;
                CALLAZA_p_Items["CALLAZA_ELT2"].CALLAZA_p_MandatoryErrMsg = "";

                // With ksl "Y" the ELT2 items and the BKS/BLT2 buttons are visible, but ELT2 stays
                // disabled until BKS unlocks it.
                if (callaza_i_bKSL_Y)
                {
                    CALLAZA_m_SwitchItemsVisible(itemsLT2, true);
                    CALLAZA_m_SwitchItemsEnable(itemsLT2, false);
                    CALLAZA_m_SwitchItemsVisible(itemsBTN, true);
                }
                else
                {
                    CALLAZA_m_SwitchItemsVisible(itemsLT2, false);
                    CALLAZA_m_SwitchItemsEnable(itemsLT2, false);
                    CALLAZA_m_SwitchItemsVisible(itemsBTN, false);
                }

                // The entered field becomes mandatory and editable, the derived one optional and
                // disabled. The BKM button moves next to the entered field.
                if (callaza_i_bKSPV_2)
                {
                    CALLAZA_p_Items["CALLAZA_EKM2"].CALLAZA_p_Mandatory = false;
                    CALLAZA_p_Items["CALLAZA_EKM2"].CALLAZA_p_MandatoryErrMsg = "";
                    CALLAZA_p_Items["CALLAZA_EKM"].CALLAZA_p_Mandatory = true;
                    CALLAZA_p_Items["CALLAZA_EKM"].CALLAZA_p_MandatoryErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_LoadForm_08") + ":";

                    CALLAZA_m_SwitchItemEnable("CALLAZA_EKM2", false);
                    CALLAZA_m_SwitchItemEnable("CALLAZA_EKM", true);

                    CALLAZA_p_Items["CALLAZA_BKM"].CALLAZA_p_SboItem.Top = CALLAZA_p_Items["CALLAZA_EKM"].CALLAZA_p_SboItem.Top;
                }
                else
                {
                    CALLAZA_p_Items["CALLAZA_EKM2"].CALLAZA_p_Mandatory = true;
                    CALLAZA_p_Items["CALLAZA_EKM2"].CALLAZA_p_MandatoryErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_LoadForm_07") + ":";
                    CALLAZA_p_Items["CALLAZA_EKM"].CALLAZA_p_Mandatory = false;
                    CALLAZA_p_Items["CALLAZA_EKM"].CALLAZA_p_MandatoryErrMsg = "";

                    CALLAZA_m_SwitchItemEnable("CALLAZA_EKM2", true);
                    CALLAZA_m_SwitchItemEnable("CALLAZA_EKM", false);

                    CALLAZA_p_Items["CALLAZA_BKM"].CALLAZA_p_SboItem.Top = CALLAZA_p_Items["CALLAZA_EKM2"].CALLAZA_p_SboItem.Top;

                }

                
                // The second booking button is enabled only when the NSN setting is "Y".
                bool callaza_l_bNS = (CALLAZA_p_Bussiness.CALLAZA_m_GetNastavenia("U_CALLAZA_NSN") == "Y");
                CALLAZA_p_Items["CALLAZA_BUCTN"].CALLAZA_p_SboItem.Enabled = callaza_l_bNS;

                // Init pomocnych premennych pre ciselnik
                callaza_i_htItemsCiselnika.Add("XM:CALLAZA_CMOD", "");
                // Default codebook entries for the keys used by the codebook buttons. Add throws
                // on duplicate keys, so this part runs once per form instance.
                callaza_i_htItemsCiselnika.Add("XM:CALLAZA_CMDO", "");
                callaza_i_htItemsCiselnika.Add("XUJ:CALLAZA_CUJ", "");

                // The booked-trip date range defaults to the current month.
                CALLAZA_p_Items["CALLAZA_ED1"].CALLAZA_p_ValueConverted = CALLAZA_p_Bussiness.CALLAZA_m_GetFirstDayOfCurrentMonth();
                CALLAZA_p_Items["CALLAZA_ED2"].CALLAZA_p_ValueConverted = CALLAZA_p_Bussiness.CALLAZA_m_GetLastDayOfCurrentMonth();

                // The last trip must be known before the form is loaded and put in OK mode.
                CALLAZA_m_NastavNaPoslJazdu(callaza_i_sIDVozidlo);
                CALLAZA_m_LoadKnihaJazd();
                CALLAZA_m_ModeOk();
            }
            catch (Exception e)
            {
                throw e;
            }
        }


        /// <summary>
        /// Sets the toolbar, shows the vehicle's ECV, captures the matrix wrapper and checks HBJ.
        /// The matrix is only cleared here; it is filled later by CALLAZA_m_HandleMatrixJazdy.
        /// </summary>
        private void CALLAZA_m_LoadKnihaJazd()
        {

            CALLAZA_m_SwitchToolBarIcons(true, false, true, true, true, true);

            CALLAZA_p_Items["CALLAZA_EECV"].CALLAZA_p_Value = callaza_i_clsFDZUV.CALLAZA_p_ECV;

            // The matrix reference must be set before any handler that calls ClearSelections or
            // HandleMatrixJazdy.
            callaza_i_clsMatrixMBJ = CALLAZA_p_Matrixes["CALLAZA_MBJ"];
            callaza_i_clsMatrixMBJ.CALLAZA_m_Clear();

            // nevykonava sa CALLAZA_m_SetMatrixFromDataSupply, iba inicializacia matrixu

            CALLAZA_p_Items["CALLAZA_HBJ"].CALLAZA_p_SboCheckBox.Checked = true;

        }

        /// <summary>
        /// "E" enables CKS and "D" disables it. Any other code changes nothing.
        /// </summary>
        private void CALLAZA_m_SetEnabledAddMode(String callaza_a_sKod)
        {
            ArrayList Enable = new ArrayList();
            ArrayList Disable = new ArrayList();

            switch (callaza_a_sKod)
            {
                case "E":
                    Enable.Add("CALLAZA_CKS");
                    break;
                case "D":
                    Disable.Add("CALLAZA_CKS");
                    break;
            }

            CALLAZA_m_SwitchItemsEnable(Disable, false);
            CALLAZA_m_SwitchItemsEnable(Enable, true);
        }

        /// <summary>
        /// Manages the temporary ELT2 unlock. "IP" unlocks, "AM" restores the defaults after
        /// navigation or a save, and "V" reacts to ELT2 validation. Unknown modes do nothing.
        /// </summary>
        private void CALLAZA_m_ResetItemsKSL_Y(String callaza_a_sMode)
        {
            ArrayList Enable = new ArrayList();
            Enable.Add("CALLAZA_LLT2");
            Enable.Add("CALLAZA_ELT2");

            switch (callaza_a_sMode)
            {
                // Makes ELT2 editable and mandatory, records the unlock in callaza_i_bKSL_Yok, and
                // puts the cursor in ELT2.
                case "IP":
                    CALLAZA_m_SwitchItemsEnable(Enable, true);
                    CALLAZA_p_Items["CALLAZA_ELT2"].CALLAZA_p_Mandatory = true;
                    CALLAZA_p_Items["CALLAZA_ELT2"].CALLAZA_p_MandatoryErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_ResetItemsKSL_Y_01") + ":";
                    callaza_i_bKSL_Yok = true;
                    CALLAZA_p_Items["CALLAZA_ELT2"].CALLAZA_m_Click();
                    break;
                // Reverses the "IP" unlock only if it is active, and re-enables both buttons.
                case "AM":
                    if (callaza_i_bKSL_Yok)
                    {
                        CALLAZA_m_SwitchItemsEnable(Enable, false);
                        CALLAZA_p_Items["CALLAZA_ELT2"].CALLAZA_p_Mandatory = false;
                        CALLAZA_p_Items["CALLAZA_ELT2"].CALLAZA_p_MandatoryErrMsg = "";
                        CALLAZA_m_SwitchItemEnable("CALLAZA_BKS", true);
                        CALLAZA_m_SwitchItemEnable("CALLAZA_BLT2", true);

                        callaza_i_bKSL_Yok = false;
                    }
                    // When the record has ETACH "Y", the field that meter replacement enabled is
                    // disabled again: EKM2 in kspv 2 mode, otherwise EKM.
                    if (CALLAZA_p_Items["CALLAZA_ETACH"].CALLAZA_p_ValueConverted == "Y")
                    {
                        if (callaza_i_bKSPV_2)
                        {
                            CALLAZA_m_SwitchItemEnable("CALLAZA_EKM2", false);
                        }
                        else
                        {
                            CALLAZA_m_SwitchItemEnable("CALLAZA_EKM", false);
                        }
                    }
                    break;
                // Once ELT2 has been validated while unlocked, BKS is disabled, so the unlock
                // cannot be requested again until "AM" resets it.
                case "V":
                    if (callaza_i_bKSL_Yok)
                    {
                        CALLAZA_m_SwitchItemEnable("CALLAZA_BKS", false);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Deletes one trip. The link flag on its document line is cleared first, then the delete
        /// stored procedure runs, all between StartTransaction and EndTransaction. Procedure errors
        /// roll back and show the message. Exceptions roll back and are rethrown.
        /// </summary>
        public void CALLAZA_m_VymazJazdu(int callaza_a_iVozidloID, int callaza_a_iJazdaID)
        {
            try
            {
                this.CALLAZA_p_SboCompany.StartTransaction();

                // Uses the document fields currently on the form, not the snapshot, and sets the
                // flag to "N".
                CALLAZA_m_ModifyNakDok("N", false);

                // The procedure takes the trip ID first, then the vehicle ID.
                ArrayList alParam = new ArrayList();
                alParam.Add(callaza_a_iJazdaID);
                alParam.Add(callaza_a_iVozidloID);
                CALLAZA.Base.StoredProcs.CALLAZA_ResultSP resultSP = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_CALLAZA_AU_DeleteKnihaJazd", alParam);
                if (resultSP.CALLAZA_p_IsError)
                {
                    // The transaction is ended only if it is still open, so a transaction the DI
                    // API has already ended is not ended twice.
                    if (this.CALLAZA_p_SboCompany.InTransaction)
                    {
                        this.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                    }
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(resultSP.CALLAZA_p_ErrorDescription,1 ,"" ,"" ,"");
                }
                else if (this.CALLAZA_p_SboCompany.InTransaction)
                {
                    this.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_Commit);
                }
            }
            catch (Exception e)
            {
                if (this.CALLAZA_p_SboCompany.InTransaction)
                {
                    this.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                }
                throw e;
            }
        }
  
        /// <summary>
        /// Opens the CALLAZA_FZZUVKI form, but only when a vehicle ID is known.
        /// </summary>
        private void CALLAZA_m_ACTIVEJazdaVS()
        {
            if (callaza_i_sIDVozidlo != "")
            {
                CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZZUVKI", this);
            }
            else
            {
                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_ACTIVEJazdaVS_01");
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg,1 ,"" ,"" ,"");
            }
        }

        /// <summary>
        /// Opens the CALLAZA_FZZUVKU form, but only when a vehicle ID is known.
        /// </summary>
        private void CALLAZA_m_ACTIVEUctObd()
        {
            if (callaza_i_sIDVozidlo != "")
            {
                CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZZUVKU", this);
            }
            else
            {
                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_ACTIVEUctObd_01");
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg,1 ,"" ,"" ,"");
            }
        }

        /// <summary>
        /// First step of adding a trip. It refreshes the last-trip data, requires a previous trip,
        /// prefills the new record from it, and writes the row at once with
        /// CALLAZA_m_RecordEstablish. The form then switches to add mode, and
        /// CALLAZA_m_ADDJazdaBJ_after completes the row.
        /// </summary>
        private void CALLAZA_m_ADDJazdaBJ()
        {
            callaza_i_clsMatrixMBJ.CALLAZA_p_SboMatrix.ClearSelections();

            // Refreshes callaza_i_iPor, callaza_i_sIDJazda and callaza_i_bExistVS. Without an
            // existing trip nothing can be prefilled, and message _02 is shown.
            CALLAZA_m_NastavNaPoslJazdu(callaza_i_sIDVozidlo);

            if (callaza_i_bExistVS)
            {
                CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);

                callaza_i_bPressed_ADD = true;
                // The toolbar stays disabled while the new record is open;
                // CALLAZA_m_ADDJazdaBJ_after turns it back on.
                CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value = "";
                CALLAZA_m_ResetItems();
                CALLAZA_p_Items.CALLAZA_m_ResetItemsChangedProperty();

                // Priprav ukladanie nakladovych dokladov
                CALLAZA_m_GetNakDokParams();

                string callaza_l_sIDJazda;
                int callaza_l_iKM;
                decimal callaza_l_dLT;
                string callaza_l_sDJ;
                // Reads the trip with order callaza_i_iPor. When no such row exists,
                // CALLAZA_m_DajPoslStavy shows its own message and nothing is added.
                if (CALLAZA_m_DajPoslStavy(callaza_i_sIDVozidlo, callaza_i_iPor, out callaza_l_sIDJazda, out callaza_l_iKM,
                                                out callaza_l_dLT, out callaza_l_sDJ))
                {
                    // The trip found by order must still be the last trip. Otherwise another trip
                    // was saved in between, and message _01 is shown.
                    if (callaza_l_sIDJazda == callaza_i_sIDJazda)
                    {
                        CALLAZA_p_Items["CALLAZA_EZUV"].CALLAZA_p_Value = callaza_i_sIDVozidlo;
                        CALLAZA_p_Items["CALLAZA_EECV"].CALLAZA_p_Value = callaza_i_clsFDZUV.CALLAZA_p_ECV;

                        if (callaza_i_clsFDZUV.CALLAZA_p_XVOD != "")
                        {
                            CALLAZA_p_Items["CALLAZA_CXVOD"].CALLAZA_p_Value = callaza_i_clsFDZUV.CALLAZA_p_XVOD;
                        }
                        // The new trip's EKM1 starts at the previous trip's EKM2, for example 1350
                        // after a trip that ended at 1350.
                        CALLAZA_p_Items["CALLAZA_EKM1"].CALLAZA_p_Value = callaza_l_iKM.ToString();
                        if (callaza_i_clsFDZUV.CALLAZA_p_IsNormaK)
                        {
                            CALLAZA_p_Items["CALLAZA_CKS"].CALLAZA_p_Value = "K";
                        }
                        CALLAZA_p_Items["CALLAZA_ELC"].CALLAZA_p_ValueConverted = CALLAZA_p_AddOn.CALLAZA_p_LocalCurrency;
                        CALLAZA_p_Items["CALLAZA_ETACH"].CALLAZA_p_ValueConverted = "N";
                        callaza_i_sIDJazda = "";

                        string outKeyValue ="";
                        // Creates the row immediately from the changed items and returns its key.
                        // If the form is closed before completion, this row counts as only
                        // established and is deleted.
                        CALLAZA.Base.Record.CALLAZA_RecordResult recordResult = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordEstablish(callaza_i_sUserTableName,out outKeyValue,
                                                                                        CALLAZA_p_ItemsChanged, CALLAZA_p_AdditiveValues);
                        if (!recordResult.CALLAZA_p_IsError)
                        {
                            CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value = outKeyValue;
                            CALLAZA_p_AdditiveValues.Clear();
                            CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshDataSupply();

                            // Focus goes to the trip date, which is the first field to fill.
                            CALLAZA_p_Items["CALLAZA_EDJ"].CALLAZA_m_Click();
                            CALLAZA_m_ModeAdd();

                            CALLAZA_m_HandleMatrixJazdy(true);
                        }
                        else
                        {
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(recordResult.CALLAZA_p_ErrorDescription,1 ,"" ,"" ,"");
                            CALLAZA_m_SwitchToolBarIcons(true, false, true, true, true, true);
                        }
                    }
                    else
                    {
                        callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_ADDJazdaBJ_01");
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg,1 ,"" ,"" ,"");
                        CALLAZA_m_SwitchToolBarIcons(true, false, true, true, true, true);
                    }
                }
                else
                {
                    CALLAZA_m_SwitchToolBarIcons(true, false, true, true, true, true);
                }
            }
            else
            {
                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_ADDJazdaBJ_02");
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg,1 ,"" ,"" ,"");
                CALLAZA_m_SwitchToolBarIcons(true, false, true, true, true, true);
            }
        }

        /// <summary>
        /// Saves edits to an existing trip. The mandatory fields, a loaded record and the
        /// permission rules must all pass. The edit is then validated against the previous trip's
        /// date, the norm and unit price are computed, and the record is updated with the link flag
        /// on the purchase line switched.
        /// </summary>
        private void CALLAZA_m_MODIFYJazdaBJ()
        {
            string callaza_l_sErrorMessage = "";
            callaza_i_bPressed_MODIFY = true;

            // znova vymazany zoznam
            CALLAZA_p_AdditiveValues.Clear();

            if (CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(out callaza_l_sErrorMessage))
            {
                if (CALLAZA_m_ExistPrimaryKey(out callaza_l_sErrorMessage) == true)
                {
                    // Takes the trip ID from the record on screen rather than the last trip.
                    callaza_i_sIDJazda = CALLAZA_p_Items["CALLAZA_EKJ@"].CALLAZA_p_Value;

                    int callaza_l_iPor;
                    // "MBJ" applies the edit rules. The permission check also returns the trip's
                    // order number.
                    if (CALLAZA_m_MoznoModifikovatJazdu(callaza_i_sIDVozidlo, callaza_i_sIDJazda, out callaza_l_iPor, out callaza_l_sErrorMessage, "MBJ", this))
                    {
                        int callaza_l_iQty = 0;
                        int callaza_l_iSum = 0;
                        int callaza_l_iPrice = 0;
                        int callaza_l_iRate = 0;
                        #region Nastavenia
                        // EPrice and ERate from the settings query set the rounding of the unit
                        // price and the norm. EQty and ESum are also parsed.
                        CALLAZA.Base.DataSupply.CALLAZA_DataSupply dsSettings = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_i_sSelectNastaveniaSAP);
                        if (dsSettings.CALLAZA_p_Rows.Count > 0)
                        {
                            callaza_l_iQty = CALLAZA_m_ParseInt(dsSettings.CALLAZA_p_Rows[0].CALLAZA_p_Columns["EQty"].CALLAZA_p_Value);
                            callaza_l_iSum = CALLAZA_m_ParseInt(dsSettings.CALLAZA_p_Rows[0].CALLAZA_p_Columns["ESum"].CALLAZA_p_Value);
                            callaza_l_iPrice = CALLAZA_m_ParseInt(dsSettings.CALLAZA_p_Rows[0].CALLAZA_p_Columns["EPrice"].CALLAZA_p_Value);
                            callaza_l_iRate = CALLAZA_m_ParseInt(dsSettings.CALLAZA_p_Rows[0].CALLAZA_p_Columns["ERate"].CALLAZA_p_Value);
                        }
                        dsSettings.Dispose();
                        #endregion

                        string callaza_l_sIDJazdaVS;
                        int callaza_l_iKM;
                        decimal callaza_l_dLT;
                        string callaza_l_sDJ;
                        // Reads the previous trip (order − 1) to get its date for validation. For
                        // order 1 the previous order is 0, which CALLAZA_m_DajPoslStavy rejects
                        // with its own message, and nothing is saved.
                        if (CALLAZA_m_DajPoslStavy(callaza_i_sIDVozidlo, callaza_l_iPor - 1, out callaza_l_sIDJazdaVS,
                                                        out callaza_l_iKM, out callaza_l_dLT, out callaza_l_sDJ))
                        {

                            if (CALLAZA_m_ValidateJazdaBJ(out callaza_l_sErrorMessage, callaza_l_sDJ))
                            {
                                decimal callaza_l_dNorma = 0;
                                // The norm follows the CKS code. An unknown code leaves it at 0.
                                switch (CALLAZA_p_Items["CALLAZA_CKS"].CALLAZA_p_Value)
                                {
                                    case "M":
                                        callaza_l_dNorma = callaza_i_clsFDZUV.CALLAZA_p_NormaM; break;
                                    case "I":
                                        callaza_l_dNorma = callaza_i_clsFDZUV.CALLAZA_p_NormaI; break;
                                    case "K":
                                        callaza_l_dNorma = callaza_i_clsFDZUV.CALLAZA_p_NormaK; break;
                                }

                                // zaokruhlenie normy na rate desatin
                                callaza_l_dNorma = CALLAZA_p_Bussiness.CALLAZA_m_ZaokruhliMatematicky(callaza_l_dNorma, callaza_l_iRate);

                                // Unit price = EPSK / EPL, rounded to the price decimals, for
                                // example 50 / 40 = 1.25. It is computed only when EPL is
                                // positive.
                                decimal callaza_l_dEPL = CALLAZA_m_ParseDecimal(CALLAZA_p_Items["CALLAZA_EPL"].CALLAZA_p_ValueConverted);
                                decimal callaza_l_dEPSK = CALLAZA_m_ParseDecimal(CALLAZA_p_Items["CALLAZA_EPSK"].CALLAZA_p_ValueConverted);
                                decimal callaza_l_dEJC = 0;

                                try
                                {
                                    if (callaza_l_dEPL > 0)
                                    {
                                        callaza_l_dEJC = callaza_l_dEPSK / callaza_l_dEPL;
                                        callaza_l_dEJC = CALLAZA_p_Bussiness.CALLAZA_m_ZaokruhliMatematicky(callaza_l_dEJC, callaza_l_iPrice);

                                        #region Zmena nakladoveho dokladu
                                        // Inside one transaction, the line that was linked before
                                        // the edit (snapshot) is set to "N", then the line now
                                        // shown is set to "Y". Relinking to another document
                                        // therefore moves the flag.
                                        CALLAZA_p_SboCompany.StartTransaction();
                                        CALLAZA_m_ModifyNakDok("N", true);
                                        CALLAZA_m_ModifyNakDok("Y", false);
                                        #endregion
                                    }
                                    else
                                    {
                                        callaza_l_dEJC = 0;
                                        // With no EPL, an existing link is released: its line flag
                                        // is set to "N" and all link fields on the form are
                                        // blanked. No transaction is started on this path.
                                        if (CALLAZA_p_Items["CALLAZA_EDOK"].CALLAZA_p_Value != "")
                                        {
                                            #region Zmazanie nakladoveho dokladu
                                            CALLAZA_m_ModifyNakDok("N", false);
                                            CALLAZA_p_Items["CALLAZA_EDOK"].CALLAZA_p_Value = "";
                                            CALLAZA_p_Items["CALLAZA_CPOT"].CALLAZA_p_Value = "";
                                            CALLAZA_p_Items["CALLAZA_EPDE"].CALLAZA_p_Value = "";
                                            CALLAZA_p_Items["CALLAZA_EPDN"].CALLAZA_p_Value = "";
                                            #endregion
                                        }
                                    }

                                    CALLAZA_p_Items["CALLAZA_EJC"].CALLAZA_p_ValueConverted = callaza_l_dEJC.ToString();

                                    // CKS and the rounded norm are written as extra column values
                                    // next to the changed items.
                                    CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_KS", callaza_i_sUserTableName, "U_CALLAZA_KS", CALLAZA_p_Items["CALLAZA_CKS"].CALLAZA_p_Value);
                                    CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_HS", callaza_i_sUserTableName, "U_CALLAZA_HS", callaza_l_dNorma.ToString());

                                    CALLAZA.Base.Record.CALLAZA_RecordResult recordResult = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(callaza_i_sUserTableName, CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value,
                                                                                                                                        CALLAZA_p_Items, CALLAZA_p_AdditiveValues);
                                    // An update error rolls back the link changes made in the open
                                    // transaction; a success commits them.
                                    if (recordResult.CALLAZA_p_IsError)
                                    {
                                        if (this.CALLAZA_p_SboCompany.InTransaction)
                                        {
                                            this.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                                        }
                                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(recordResult.CALLAZA_p_ErrorDescription,1 ,"" ,"" ,"");
                                    }
                                    else
                                    {
                                        if (this.CALLAZA_p_SboCompany.InTransaction)
                                        {
                                            this.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_Commit);
                                        }

                                        // Refresh form
                                        CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshDataSupply();
                                        // After the save the ELT2 unlock is cleared and a new
                                        // snapshot of the document line is taken, so the next edit
                                        // releases the right line.
                                        CALLAZA_m_ResetItemsKSL_Y("AM");

                                        // znova vymazany zoznam
                                        CALLAZA_p_AdditiveValues.Clear();

                                        CALLAZA_m_GetNakDokParams();

                                        // ak sme v HBJ mode tak update matrixu
                                        if (CALLAZA_p_Items["CALLAZA_HBJ"].CALLAZA_p_SboCheckBox.Checked)
                                        {
                                            CALLAZA_m_HandleMatrixJazdy(true);
                                        }
                                    }
                                }
                                catch (Exception e)
                                {
                                    if (this.CALLAZA_p_SboCompany.InTransaction)
                                    {
                                        this.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                                    }
                                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(e.Message,1 ,"" ,"" ,"");
                                }
                            }
                            else
                            {
                                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_sErrorMessage,1 ,"" ,"" ,"");
                            }
                        }

                    }
                    else
                    {
                        // When the edit is not allowed, the form values are reloaded from the data
                        // supply, which discards the user's changes.
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_sErrorMessage,1 ,"" ,"" ,"");
                        CALLAZA_m_ResetItemsKSL_Y("AM");

                        // vrat povodne data
                        CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshCurrentItemsValues();
                    }
                }
                else
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_sErrorMessage,1 ,"" ,"" ,"");
                }
            }
            else
            {
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_sErrorMessage,1 ,"" ,"" ,"");
            }
        }

        /// <summary>
        /// Second step of adding a trip, run after the add button. It checks that the last order
        /// did not change since step one, validates against the previous trip, links the purchase
        /// line if EPL is positive, and updates the established row with its order, booking state
        /// and computed values.
        /// </summary>
        private void CALLAZA_m_ADDJazdaBJ_after()
        {
            string callaza_l_sErrorMessage = "";

            if(CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(out callaza_l_sErrorMessage))
            {
                int callaza_l_iPrice = 0;
                int callaza_l_iRate = 0;

                #region Nastavenia
                CALLAZA.Base.DataSupply.CALLAZA_DataSupply dsSettings = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_i_sSelectNastaveniaSAP);
                if (dsSettings.CALLAZA_p_Rows.Count > 0)
                {
                    int callaza_l_iQty = CALLAZA_m_ParseInt(dsSettings.CALLAZA_p_Rows[0].CALLAZA_p_Columns["EQty"].CALLAZA_p_Value);
                    int callaza_l_iSum = CALLAZA_m_ParseInt(dsSettings.CALLAZA_p_Rows[0].CALLAZA_p_Columns["ESum"].CALLAZA_p_Value);
                    callaza_l_iPrice = CALLAZA_m_ParseInt(dsSettings.CALLAZA_p_Rows[0].CALLAZA_p_Columns["EPrice"].CALLAZA_p_Value);
                    callaza_l_iRate = CALLAZA_m_ParseInt(dsSettings.CALLAZA_p_Rows[0].CALLAZA_p_Columns["ERate"].CALLAZA_p_Value);
                }
                dsSettings.Dispose();
                #endregion

                CALLAZA_p_AdditiveValues.Clear();

                // Compares the order remembered from step one with a fresh read. A difference
                // means another trip was saved in between, and message _after_01 is shown.
                int callaza_l_iPor = callaza_i_iPor;
                CALLAZA_m_NastavNaPoslJazdu(callaza_i_sIDVozidlo);
                if (callaza_l_iPor == callaza_i_iPor)
                {
                    string callaza_l_sIDJazda;
                    int callaza_l_iKM;
                    decimal callaza_l_dLT;
                    string callaza_l_sDJ;
                    // Reads the trip that precedes the new one, to validate the date against it.
                    if (CALLAZA_m_DajPoslStavy(callaza_i_sIDVozidlo, callaza_i_iPor, out callaza_l_sIDJazda,
                                                   out callaza_l_iKM, out callaza_l_dLT, out callaza_l_sDJ))
                    {
                        if (CALLAZA_m_ValidateJazdaBJ(out callaza_l_sErrorMessage, callaza_l_sDJ))
                        {
                            decimal callaza_l_dNorma = 0;
                            switch (CALLAZA_p_Items["CALLAZA_CKS"].CALLAZA_p_Value)
                            {
                                case "M":
                                    callaza_l_dNorma = callaza_i_clsFDZUV.CALLAZA_p_NormaM; break;
                                case "I":
                                    callaza_l_dNorma = callaza_i_clsFDZUV.CALLAZA_p_NormaI; break;
                                case "K":
                                    callaza_l_dNorma = callaza_i_clsFDZUV.CALLAZA_p_NormaK; break;
                            }

                            // zaokruhlenie normy na rate desatin
                            callaza_l_dNorma = CALLAZA_p_Bussiness.CALLAZA_m_ZaokruhliMatematicky(callaza_l_dNorma, callaza_l_iRate);

                            decimal callaza_l_dEPL = CALLAZA_m_ParseDecimal(CALLAZA_p_Items["CALLAZA_EPL"].CALLAZA_p_ValueConverted);
                            decimal callaza_l_dEPSK = CALLAZA_m_ParseDecimal(CALLAZA_p_Items["CALLAZA_EPSK"].CALLAZA_p_ValueConverted);
                            decimal callaza_l_dEJC = 0;

                            try
                            {
                                // Only a positive EPL yields a unit price and a transaction that
                                // flags the purchase line "Y". Without it the record is saved
                                // outside any transaction.
                                if (callaza_l_dEPL > 0)
                                {
                                    callaza_l_dEJC = callaza_l_dEPSK / callaza_l_dEPL;
                                    callaza_l_dEJC = CALLAZA_p_Bussiness.CALLAZA_m_ZaokruhliMatematicky(callaza_l_dEJC, callaza_l_iPrice);

                                    // Uloz pozadovanu jazdu do nakladoveho dokladu
                                    CALLAZA_p_SboCompany.StartTransaction();
                                    CALLAZA_m_ModifyNakDok("Y", false);
                                }

                                CALLAZA_p_Items["CALLAZA_EJC"].CALLAZA_p_ValueConverted = callaza_l_dEJC.ToString();

                                CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_KS", callaza_i_sUserTableName, "U_CALLAZA_KS", CALLAZA_p_Items["CALLAZA_CKS"].CALLAZA_p_Value);

                                CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_HS", callaza_i_sUserTableName, "U_CALLAZA_HS", callaza_l_dNorma.ToString());

                                // The new row gets the next order number, for example 8 after a
                                // last trip of 7. It starts as unbooked ("N") with HKJ "0".
                                CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_POR", callaza_i_sUserTableName, "U_CALLAZA_POR", (callaza_i_iPor + 1).ToString());
                                CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_UCT", callaza_i_sUserTableName, "U_CALLAZA_UCT", "N");
                                CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_HKJ", callaza_i_sUserTableName, "U_CALLAZA_HKJ", "0");

                                CALLAZA.Base.Record.CALLAZA_RecordResult recordResult = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(callaza_i_sUserTableName, CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value,
                                                                                                                                    CALLAZA_p_Items, CALLAZA_p_AdditiveValues);

                                if (recordResult.CALLAZA_p_IsError)
                                {
                                    if (this.CALLAZA_p_SboCompany.InTransaction)
                                    {
                                        this.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                                    }
                                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(recordResult.CALLAZA_p_ErrorDescription,1 ,"" ,"" ,"");
                                }
                                else
                                {
                                    if (this.CALLAZA_p_SboCompany.InTransaction)
                                    {
                                        this.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_Commit);
                                    }

                                    // Save ID-Jazda for other jobbs
                                    if (CALLAZA_p_PressedADD)
                                    {
                                        // The saved key is published as the current trip ID only
                                        // when the add started from CALLAZA_m_ADDJazdaBJ.
                                        CALLAZA_p_IDJazda = CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value;
                                    }


                                    // The form moves to the last record after the refresh, which
                                    // is where the newly added trip is.
                                    CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshDataSupply();
                                    CALLAZA_p_SboForm.Freeze(true);
                                    CALLAZA_p_FormDataSupply.CALLAZA_m_MoveLast();
                                    CALLAZA_p_SboForm.Freeze(false);

                                    CALLAZA_p_SboForm.Update();

                                    // Priprav ukladanie nakladovych dokladov
                                    CALLAZA_m_GetNakDokParams();

                                    if (CALLAZA_p_Items["CALLAZA_HBJ"].CALLAZA_p_SboCheckBox.Checked)
                                    {
                                        CALLAZA_m_HandleMatrixJazdy(true);
                                    }

                                    CALLAZA_m_ResetItemsKSL_Y("AM");

                                    CALLAZA_p_ItemsChanged.CALLAZA_m_ResetItemsChangedProperty();
                                    // znova vymazany zoznam
                                    CALLAZA_p_AdditiveValues.Clear();

                                    CALLAZA_m_ModeOk();
                                }
                            }
                            catch(Exception e)
                            {
                                if (this.CALLAZA_p_SboCompany.InTransaction)
                                {
                                    this.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                                }
                                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(e.Message,1 ,"" ,"" ,"");
                            }

                            // The pressed flags are cleared after any attempt that passed
                            // validation, whether the save succeeded or not.
                            CALLAZA_p_PressedADD = false;
                            CALLAZA_p_PressedMODIFY = false;
                        }
                        else
                        {
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_sErrorMessage,1 ,"" ,"" ,"");
                        }
                    }
                }
                else
                {
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_ADDJazdaBJ_after_01");
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg,1 ,"" ,"" ,"");
                }

            }
            else
            {
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_sErrorMessage,1 ,"" ,"" ,"");
            }

            // The toolbar is re-enabled on every path, including failed checks, which undoes the
            // disabling done in step one.
            CALLAZA_m_SwitchToolBarIcons(true, false, true, true, true, true);
        }

        /// <summary>
        /// Deletes the current trip after the permission check in "DBJ" mode and a confirmation. In
        /// "DBJ" mode only the last trip qualifies: either unbooked, or booked with order 1.
        /// Afterwards the form shows the previous record, or blank items if none remain.
        /// </summary>
        private void CALLAZA_m_DELETEJazdaBJ()
        {
            string callaza_l_sErrorMessage = "";
            if (CALLAZA_m_ExistPrimaryKey(out callaza_l_sErrorMessage))
            {
                callaza_i_sIDJazda = CALLAZA_p_Items["CALLAZA_EKJ@"].CALLAZA_p_Value;

                int callaza_l_iPor;
                // CALLAZA_m_IbaPovoleneZmeny rejects "DBJ", so any other trip fails with the
                // message returned here.
                if (CALLAZA_m_MoznoModifikovatJazdu(callaza_i_sIDVozidlo, callaza_i_sIDJazda, out callaza_l_iPor, out callaza_l_sErrorMessage, "DBJ", this))
                {
                    string callaza_l_sYes;
                    string callaza_l_sNo;
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_DELETEJazdaBJ_02");
                    // The localized text holds the question and two button captions separated by
                    // "%". The last segment is the No caption, the one before it the Yes caption,
                    // and "#" becomes "&". Example: "Q?%#Yes%#No" gives the question "Q?" with
                    // buttons "&Yes" and "&No".
                    callaza_l_sNo = callaza_i_sErrMsg.Substring(callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&");
                    callaza_i_sErrMsg = callaza_i_sErrMsg.Substring(0, callaza_i_sErrMsg.LastIndexOf("%"));
                    callaza_l_sYes = callaza_i_sErrMsg.Substring(callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&");
                    callaza_i_sErrMsg = callaza_i_sErrMsg.Substring(0, callaza_i_sErrMsg.LastIndexOf("%"));
                    #region MsgBox
                    if (CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg,2 ,callaza_l_sYes ,callaza_l_sNo ,"") == 1)
                    #endregion
                    {
                        // The vehicle ID comes from the first foreign key item and the trip ID
                        // from the primary key item.
                        CALLAZA_m_VymazJazdu(CALLAZA_m_ParseInt(CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value),CALLAZA_m_ParseInt(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value));
                        CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshDataSupply();
                        CALLAZA_p_SboForm.Freeze(true);
                        // After the refresh the form either resets its items (no trips left) or
                        // moves one record back.
                        if (CALLAZA_p_FormDataSupply.CALLAZA_p_RecordCount == 0)
                        {
                            CALLAZA_m_ResetItems();
                        }
                        else
                        {
                            CALLAZA_p_FormDataSupply.CALLAZA_m_MovePrevious();
                        }
                        CALLAZA_p_SboForm.Freeze(false);
                        CALLAZA_p_SboForm.Update();

                        // Priprav ukladanie nakladovych dokladov
                        CALLAZA_m_GetNakDokParams();

                        // ak sme v HBJ mode tak update matrix
                        if (CALLAZA_p_Items["CALLAZA_HBJ"].CALLAZA_p_SboCheckBox.Checked)
                        {
                            CALLAZA_m_HandleMatrixJazdy(true);
                        }
                    }
                }
                else
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_sErrorMessage,1 ,"" ,"" ,"");
                }
            }
            else
            {
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_sErrorMessage,1 ,"" ,"" ,"");
            }
            CALLAZA_m_SwitchToolBarIcons(true, false, true, true, true, true);
        }

        

        /// <summary>
        /// Reads the regular booking period from the first two columns of the settings query into
        /// callaza_i_sOd/sDo. It returns true only when both are non-empty. Otherwise message _01
        /// goes back to the caller.
        /// </summary>
        private bool CALLAZA_m_ZadaneObdobie(string callaza_a_sIDVozidlo, out string callaza_a_sErrorMessage)
        {
            bool callaza_l_bFlag = false;
            callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_ZadaneObdobie_01");

            callaza_i_sOd = "";
            callaza_i_sDo = "";
            CALLAZA.Base.DataSupply.CALLAZA_DataSupply dsSettings = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_i_sSelectNAS);
            if (dsSettings.CALLAZA_p_Rows.Count > 0)
            {
                callaza_i_sOd = dsSettings.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value;
                callaza_i_sDo = dsSettings.CALLAZA_p_Rows[0].CALLAZA_p_Columns[1].CALLAZA_p_Value;
                if (callaza_i_sOd != "" && callaza_i_sDo != "")
                {
                    callaza_a_sErrorMessage = "";
                    callaza_l_bFlag = true;
                }
            }
            dsSettings.Dispose();
            return callaza_l_bFlag;
        }

        /// <summary>
        /// Reads both the regular and the N period bounds by column name. Only the N bounds decide
        /// success. The DataTable is released in finally even when reading fails.
        /// </summary>
        private bool CALLAZA_m_ZadaneObdobieN(string callaza_a_sIDVozidlo, out string callaza_a_sErrorMessage)
        {
            bool callaza_l_bFlag = false;
            System.Data.DataTable dtbTable = null;

            try
            {
                callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_ZadaneObdobieN_01");

                callaza_i_sOd = "";
                callaza_i_sDo = "";
                callaza_i_sOdN = "";
                callaza_i_sDoN = "";
                dtbTable = CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(callaza_i_sSelectNAS);
                if (dtbTable != null && dtbTable.Rows.Count > 0)
                {
                    callaza_i_sOd = dtbTable.Rows[0]["CALLAZA_EDOD"].ToString();
                    callaza_i_sDo = dtbTable.Rows[0]["CALLAZA_EDDO"].ToString();
                    callaza_i_sOdN = dtbTable.Rows[0]["U_CALLAZA_DODN"].ToString();
                    callaza_i_sDoN = dtbTable.Rows[0]["U_CALLAZA_DDON"].ToString();
                    if (callaza_i_sOdN != "" && callaza_i_sDoN != "")
                    {
                        callaza_a_sErrorMessage = "";
                        callaza_l_bFlag = true;
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                CALLAZA_p_Bussiness.CALLAZA_m_ReleaseDataTable(dtbTable);
            }

            return callaza_l_bFlag;
        }

        /// <summary>
        /// Used as the precondition of most actions: an empty primary key means no record is
        /// loaded. The message goes both to the out parameter and to callaza_i_sErrMsg.
        /// </summary>
        public bool CALLAZA_m_ExistPrimaryKey(out string callaza_a_sErrorMessage)
        {
            bool callaza_l_bFlag = false;

            if (CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value == "")
            {
                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_ExistPrimaryKey_01");
                callaza_a_sErrorMessage = callaza_i_sErrMsg;
            }
            else
            {
                callaza_l_bFlag = true;
                callaza_a_sErrorMessage = "";
            }
            return callaza_l_bFlag;
        }

        /// <summary>
        /// Decides whether a trip may be modified ("MBJ"/"MVS") or deleted ("DBJ") and returns its
        /// order number. For the last trip, unbooked is always allowed, and booked is allowed at
        /// order 1 or when the changed items pass CALLAZA_m_IbaPovoleneZmeny. Any other trip must
        /// be found exactly once and pass that check.
        /// </summary>
        public bool CALLAZA_m_MoznoModifikovatJazdu(string callaza_a_sIDVozidlo, string callaza_a_sIDJazda, out int callaza_a_iPor, out string callaza_a_sErrorMessage, string callaza_a_sMode, CALLAZA.Base.Form.CALLAZA_Form callaza_a_clsForm)
        {
            bool callaza_l_bFlag = false;
            callaza_a_sErrorMessage = "";
            callaza_a_iPor = 0;
            string callaza_l_sZauct = "";
            string callaza_l_sSelPoslJaz = callaza_i_sSelectPoslJazda.Replace("callaza_parameter", CALLAZA_m_SqlText(callaza_a_sIDVozidlo));
            CALLAZA.Base.DataSupply.CALLAZA_DataSupply dsPoslJazda = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sSelPoslJaz);
            if (dsPoslJazda.CALLAZA_p_Rows.Count > 0)
            {
                // The last trip of the vehicle is compared by ID to pick between the last-trip
                // rules and the older-trip rules.
                if (callaza_a_sIDJazda == dsPoslJazda.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_EKJ"].CALLAZA_p_Value)
                {
                    callaza_a_iPor = CALLAZA_m_ParseInt(dsPoslJazda.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_EPOR"].CALLAZA_p_Value);
                    callaza_l_sZauct = dsPoslJazda.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_EUCT"].CALLAZA_p_Value;
                    // Booked last trip: order 1 passes outright. Otherwise only the allowed
                    // changes pass, else message _02 is returned.
                    if (callaza_l_sZauct == "Y")
                    {
                        if (callaza_a_iPor == 1)
                        {
                            callaza_l_bFlag = true;
                        }
                        else if (CALLAZA_m_IbaPovoleneZmeny(callaza_a_sIDJazda, callaza_a_sMode, callaza_l_sZauct, callaza_a_clsForm))
                        {
                            callaza_l_bFlag = true;
                        }
                        else
                        {
                            callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_MoznoModifikovatJazdu_02");
                        }
                    }
                    else
                    {
                        callaza_l_bFlag = true;
                    }
                }
                else
                {
                    // Older trips are looked up by vehicle and trip ID. Anything other than
                    // exactly one row returns message _03.
                    string callaza_l_sSelAktivitaJazdy = callaza_i_sSelectAktJazda.Replace("callaza_parameter1", CALLAZA_m_SqlText(callaza_a_sIDVozidlo));
                    callaza_l_sSelAktivitaJazdy = callaza_l_sSelAktivitaJazdy.Replace("callaza_parameter2", CALLAZA_m_SqlText(callaza_a_sIDJazda));
                    dsPoslJazda.Dispose();
                    dsPoslJazda = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sSelAktivitaJazdy);
                    if (dsPoslJazda.CALLAZA_p_Rows.Count == 1)
                    {
                        callaza_a_iPor = CALLAZA_m_ParseInt(dsPoslJazda.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_EPOR"].CALLAZA_p_Value);
                        callaza_l_sZauct = dsPoslJazda.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_EUCT"].CALLAZA_p_Value;
                        if (CALLAZA_m_IbaPovoleneZmeny(callaza_a_sIDJazda, callaza_a_sMode, callaza_l_sZauct, callaza_a_clsForm))
                        {
                            callaza_l_bFlag = true;
                        }
                        else
                        {
                            callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_MoznoModifikovatJazdu_01");
                        }
                    }
                    else
                    {
                        callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_MoznoModifikovatJazdu_03");
                    }
                }
            }
            else
            {
                callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_MoznoModifikovatJazdu_03");
            }
            dsPoslJazda.Dispose();
            return callaza_l_bFlag;
        }

        /// <summary>
        /// On a real change, clears EMD and EDAL and sets HPZAU to the text of false.
        /// </summary>
        private void CALLAZA_m_HandleComboCSOM(ItemEvent pVal)
        {
            if (pVal.ItemChanged)
            {
                #region Ostr.
                CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Value = String.Empty;
                CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value = String.Empty;

                CALLAZA_p_Items["CALLAZA_HPZAU"].CALLAZA_p_Value = bool.FalseString;
                #endregion
            }
        }

        /// <summary>
        /// Checks the changed items of the given form against fixed ID lists. Booked trips may
        /// change only items in the "EKJ@;TTXT" list. Unbooked trips may change nothing in the
        /// "EDJ;EKM2;ELT2" list. Matching uses IndexOf on the joined string, so an ID contained in
        /// a listed one (CALLAZA_EKM inside CALLAZA_EKM2) also counts as listed.
        /// </summary>
        private bool CALLAZA_m_IbaPovoleneZmeny(string callaza_a_sIDJazda,string callaza_a_sMode,string callaza_a_sUct, CALLAZA.Base.Form.CALLAZA_Form callaza_a_clsForm )
        {
            bool callaza_l_bFlag = true;

            string callaza_l_sFormEditItems = "";
            string callaza_l_sJeyFormIE = "CALLAZA_EDJ;CALLAZA_EKM2;CALLAZA_ELT2";
            string callaza_l_sJeyFormEditForDBJ = "CALLAZA_EDJ;CALLAZA_EKM2;" ;

            string callaza_l_sJazyFormEditItems = "";
            string callaza_l_sJazyFormEditForModifBJ = "CALLAZA_EKJ@;CALLAZA_TTXT";

            // Only the modify modes can pass. "DBJ" and any other mode return false.
            if (callaza_a_sMode == "MVS" || callaza_a_sMode == "MBJ")
            {
                // For a booked trip, any changed item outside the allowed list makes the check
                // fail.
                if (callaza_a_sUct == "Y")
                {
                    callaza_l_sJazyFormEditItems = callaza_l_sJazyFormEditForModifBJ;
                    foreach (CALLAZA.Base.Form.CALLAZA_Item item in callaza_a_clsForm.CALLAZA_p_ItemsChanged)
                    {
                        if (callaza_l_sJazyFormEditItems.IndexOf(item.CALLAZA_p_ItemUID) == -1)
                        {
                            callaza_l_bFlag = false;
                            break;
                        }
                    }
                }
                else
                {
                    // For an unbooked trip, the date, EKM2 and ELT2 are protected by default.
                    callaza_l_sFormEditItems = callaza_l_sJeyFormIE;
                    // With ksl "Y", the last unbooked trip returned by the KJ query may also
                    // change ELT2, because its protected list drops ELT2.
                    if (callaza_i_bKSL_Y)
                    {
                        string callaza_l_sSelPoslJazByKJ = callaza_i_sSelectPoslNeuctKJ;
                        callaza_l_sSelPoslJazByKJ = callaza_l_sSelPoslJazByKJ.Replace("callaza_parameter", CALLAZA_m_SqlText(callaza_i_sIDVozidlo));
                        string callaza_l_sPoslJazByKJ = CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(callaza_l_sSelPoslJazByKJ);


                        if (callaza_a_sIDJazda == callaza_l_sPoslJazByKJ)
                        {
                            callaza_l_sFormEditItems = callaza_l_sJeyFormEditForDBJ;
                        }
                    }
                    // The first changed item found in the protected list fails the check.
                    foreach (CALLAZA.Base.Form.CALLAZA_Item item in callaza_a_clsForm.CALLAZA_p_ItemsChanged)
                    {
                        if (callaza_l_sFormEditItems.IndexOf(item.CALLAZA_p_ItemUID) != -1)
                        {
                            callaza_l_bFlag = false;
                            break;
                        }
                    }
                }
            }
            else
            {
                callaza_l_bFlag = false;
            }
            return callaza_l_bFlag;
        }
        
        // Uzavretie jazdy
        private void CALLAZA_m_BOOKINJazdy(bool a_bNS)
        {
            // Starts the booking of trips for a period and opens the CALLAZA_FDUCS form when the
            // checks pass. a_bNS picks the N period and its count rule; otherwise the regular
            // period is used and, with ksl "Y", the ELT2 state is confirmed. The toolbar is
            // disabled during the checks.
            CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false,false);

            string callaza_l_sErrorMessage = "";
            try
            {
                CALLAZA_p_SboForm.Freeze(true);
                // The foreign key item is set to the vehicle before the checks read it, and
                // callaza_i_bNS keeps the chosen variant for the opened form.
                CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value = CALLAZA_p_IDVozidlo;
                callaza_i_bNS = a_bNS;
                // N variant: the N period must be set and the count rule of
                // CALLAZA_m_ExistNezauctovaneN must pass.
                if (a_bNS)
                {
                    if (CALLAZA_m_ZadaneObdobieN(callaza_i_sIDVozidlo, out callaza_l_sErrorMessage))
                    {
                        if (CALLAZA_m_ExistNezauctovaneN(out callaza_l_sErrorMessage, CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value))
                        {
                            this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDUCS", this);
                        }
                        else
                        {
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_sErrorMessage,1 ,"" ,"" ,"");
                        }
                    }
                    else
                    {
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_sErrorMessage,1 ,"" ,"" ,"");
                    }
                }
                else
                {
                    // Regular variant: the period must be set, unbooked trips must exist in it,
                    // and the ELT2 confirmation must not be refused.
                    if (CALLAZA_m_ZadaneObdobie(callaza_i_sIDVozidlo, out callaza_l_sErrorMessage))
                    {
                        if (CALLAZA_m_ExistNezauctovane(out callaza_l_sErrorMessage, CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value))
                        {
                            if (CALLAZA_m_KonecnyStav(CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value))
                            {
                                this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDUCS", this);
                            }
                        }
                        else
                        {
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_sErrorMessage,1 ,"" ,"" ,"");
                        }
                    }
                    else
                    {
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_sErrorMessage,1 ,"" ,"" ,"");
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                // Unfreezing and the new document-line snapshot always run. The toolbar is
                // re-enabled only when no exception escaped.
                CALLAZA_p_SboForm.Freeze(false);
                CALLAZA_p_SboForm.Update();
                // Priprav ukladanie nakladovych dokladov
                CALLAZA_m_GetNakDokParams();
            }
            CALLAZA_m_SwitchToolBarIcons(true, false, true, true, true, true);
        }

        /// <summary>
        /// Counts unbooked trips of the vehicle in the regular period. It returns true when the
        /// first column is not "0". With no row or a zero count, message _01 goes back to the
        /// caller.
        /// </summary>
        private bool CALLAZA_m_ExistNezauctovane(out string callaza_a_sErrorMessage, string callaza_a_sIDVozidlo)
        {
            bool callaza_l_bFlag = false;
            callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_ExistNezauctovane_01");

            // The count query takes the vehicle ID and the regular period bounds twice, in order
            // from, to, from, to.
            string callaza_l_sSelect = callaza_i_sSelectPocetNeuct.Replace("callaza_parameter1", CALLAZA_m_SqlText(callaza_a_sIDVozidlo));
            callaza_l_sSelect = callaza_l_sSelect.Replace("callaza_parameter2", CALLAZA_m_SqlText(CALLAZA_p_Od));
            callaza_l_sSelect = callaza_l_sSelect.Replace("callaza_parameter3", CALLAZA_m_SqlText(CALLAZA_p_Do));
            callaza_l_sSelect = callaza_l_sSelect.Replace("callaza_parameter4", CALLAZA_m_SqlText(CALLAZA_p_Od));
            callaza_l_sSelect = callaza_l_sSelect.Replace("callaza_parameter5", CALLAZA_m_SqlText(CALLAZA_p_Do));
            CALLAZA.Base.DataSupply.CALLAZA_DataSupply dsUct = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sSelect);
            if (dsUct.CALLAZA_p_Rows.Count > 0)
            {
                string callaza_l_sJazdNeZau = dsUct.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value;
                // Exist at least one not booked jazda
                if (callaza_l_sJazdNeZau != "0")
                {
                    callaza_a_sErrorMessage = "";
                    callaza_l_bFlag = true;
                }
            }
            dsUct.Dispose();
            return callaza_l_bFlag;
        }

        /// <summary>
        /// Counts in the N period. A non-zero POCET is rejected with message _01, and both counts
        /// zero with message _02. Success needs POCET zero and POCETN non-zero. With no row it
        /// returns false with an empty message.
        /// </summary>
        private bool CALLAZA_m_ExistNezauctovaneN(out string callaza_a_sErrorMessage, string callaza_a_sIDVozidlo)
        {
            bool callaza_l_bFlag = false;
            callaza_a_sErrorMessage = "";
            System.Data.DataTable dtbTable = null;

            try
            {
                string callaza_l_sSelect = callaza_i_sSelectPocetNeuct.Replace("callaza_parameter1", CALLAZA_m_SqlText(callaza_a_sIDVozidlo));
                callaza_l_sSelect = callaza_l_sSelect.Replace("callaza_parameter2", CALLAZA_m_SqlText(callaza_i_sOdN));
                callaza_l_sSelect = callaza_l_sSelect.Replace("callaza_parameter3", CALLAZA_m_SqlText(callaza_i_sDoN));
                callaza_l_sSelect = callaza_l_sSelect.Replace("callaza_parameter4", CALLAZA_m_SqlText(callaza_i_sOdN));
                callaza_l_sSelect = callaza_l_sSelect.Replace("callaza_parameter5", CALLAZA_m_SqlText(callaza_i_sDoN));

                dtbTable = CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(callaza_l_sSelect);
                if (dtbTable != null && dtbTable.Rows.Count > 0)
                {
                    string callaza_l_sJazdNeZau = dtbTable.Rows[0]["POCET"].ToString();
                    string callaza_l_sJazdNeN = dtbTable.Rows[0]["POCETN"].ToString();

                    // Example: POCET "0" with POCETN "3" passes, POCET "2" fails with _01, and
                    // "0"/"0" fails with _02.
                    if (callaza_l_sJazdNeZau != "0")
                    {
                        callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_ExistNezauctovaneN_01");
                    }
                    else
                    {
                        if (callaza_l_sJazdNeZau == "0" && callaza_l_sJazdNeN == "0")
                        {
                            callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_ExistNezauctovaneN_02");
                        }
                        else
                        {
                            callaza_l_bFlag = true;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                CALLAZA_p_Bussiness.CALLAZA_m_ReleaseDataTable(dtbTable);
            }

            return callaza_l_bFlag;
        }

        /// <summary>
        /// With ksl "Y", checks the ELT2 value of the last unbooked trip in the period. A value
        /// that parses to 0 needs the user to press Yes. Without ksl "Y" it always returns true.
        /// </summary>
        private bool CALLAZA_m_KonecnyStav(string callaza_a_sIDVozidlo)
        {
            bool callaza_l_bFlag = true;
            // Ak sa da skladat LT2
            if (callaza_i_bKSL_Y)
            {
                string callaza_l_sSelect = callaza_i_sSelectPoslNeuctLT2.Replace("callaza_parameter1", CALLAZA_m_SqlText(callaza_a_sIDVozidlo));
                callaza_l_sSelect = callaza_l_sSelect.Replace("callaza_parameter2", CALLAZA_m_SqlText(CALLAZA_p_Od));
                callaza_l_sSelect = callaza_l_sSelect.Replace("callaza_parameter3", CALLAZA_m_SqlText(CALLAZA_p_Do));
                string callaza_l_sLT = CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(callaza_l_sSelect);
                // An empty result also parses to 0 and triggers the question. Only button 1 (Yes)
                // lets the booking continue.
                if (CALLAZA_m_ParseDecimal(callaza_l_sLT) == 0)
                {
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_KonecnyStav_01");
                    callaza_l_bFlag = (CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg,2 ,CALLAZA_p_Bussiness.CALLAZA_p_MessageYes,
                                                                                    CALLAZA_p_Bussiness.CALLAZA_p_MessageNo,"") == 1);
                }
            }
            return callaza_l_bFlag;
        }

        

        /// <summary>
        /// Blanks every item except HBJ, the vehicle ID, ECV and the date range, so the form keeps
        /// its context. It also drops pending extra column values.
        /// </summary>
        public void CALLAZA_m_ResetItems()
        {
            CALLAZA_p_SboForm.Freeze(true);
            foreach (CALLAZA.Base.Form.CALLAZA_Item item in CALLAZA_p_Items)
            {
                switch (item.CALLAZA_p_ItemUID)
                {
                    case "CALLAZA_HBJ":
                    case "CALLAZA_EZUV":
                    case "CALLAZA_EECV":
                    case "CALLAZA_ED1":
                    case "CALLAZA_ED2":
                        break;
                    default:
                        item.CALLAZA_p_Value = "";
                        break;
                }
            }
            CALLAZA_p_SboForm.Freeze(false);

            CALLAZA_p_AdditiveValues.Clear();
        }

        /// <summary>
        /// Reloads the trip matrix for the current pane and selects the row of the current record.
        /// The matrix is cleared first. With HBJ unchecked it stays empty. The form is always
        /// unfrozen at the end, even when freezing was not requested here.
        /// </summary>
        public void CALLAZA_m_HandleMatrixJazdy(bool callaza_a_bFreeze)
        {
            if (callaza_a_bFreeze) { CALLAZA_p_SboForm.Freeze(true); }
            callaza_i_clsMatrixMBJ.CALLAZA_m_Clear();

            if (CALLAZA_p_Items["CALLAZA_HBJ"].CALLAZA_p_SboCheckBox.Checked)
            {
                string callaza_l_sSelect;
                // Pane 2 uses the booked-trip query limited to the ED1–ED2 range; any other pane
                // uses the unbooked-trip query.
                switch(CALLAZA_p_SboForm.PaneLevel)
                {
                    case 2:
                        callaza_l_sSelect = callaza_i_sSelectMatrixUct;
                        callaza_l_sSelect = callaza_l_sSelect.Replace("callaza_parameter2", CALLAZA_m_SqlText(CALLAZA_p_Items["CALLAZA_ED1"].CALLAZA_p_ValueConverted));
                        callaza_l_sSelect = callaza_l_sSelect.Replace("callaza_parameter3", CALLAZA_m_SqlText(CALLAZA_p_Items["CALLAZA_ED2"].CALLAZA_p_ValueConverted));
                        break;
                    default:
                        callaza_l_sSelect = callaza_i_sSelectMatrixNeuct;
                        break;
                }
                    
                callaza_l_sSelect = callaza_l_sSelect.Replace("callaza_parameter1", CALLAZA_m_SqlText(callaza_i_sIDVozidlo));
                callaza_i_clsMatrixMBJ.CALLAZA_m_SetMatrixFromDataSupply(callaza_l_sSelect);
                // Row CurrentRecord + 1 is selected because matrix rows are 1-based. It is skipped
                // when the matrix has fewer rows.
                if (callaza_i_clsMatrixMBJ.CALLAZA_p_SboMatrix.RowCount > 0)
                {
                    if ( callaza_i_clsMatrixMBJ.CALLAZA_p_SboMatrix.RowCount >= CALLAZA_p_FormDataSupply.CALLAZA_p_CurrentRecord + 1)
                    {
                        callaza_i_clsMatrixMBJ.CALLAZA_p_SboMatrix.SelectRow(CALLAZA_p_FormDataSupply.CALLAZA_p_CurrentRecord + 1, true, false);
                    }
                }
            }
            callaza_i_clsMatrixMBJ.CALLAZA_m_Update();
            CALLAZA_p_SboForm.Freeze(false);
        }

        // pomocna methoda pre CALLAZA_m_ToPane()
        private void CALLAZA_m_RefreshForm(string callaza_a_sSelect)
        {
            // Reloads the form's data supply from the given query and shows the last record. The
            // freeze started here is released either by CALLAZA_m_HandleMatrixJazdy or by the else
            // branch below.
            CALLAZA_p_SboForm.Freeze(true);

            string callaza_l_sSelect = callaza_a_sSelect.Replace("callaza_parameter1", CALLAZA_m_SqlText(callaza_i_sIDVozidlo));

            CALLAZA_p_FormDataSupply.CALLAZA_m_GetDataSupply(callaza_l_sSelect);
            // Forces the data supply to reload its record values on every refresh.
            CALLAZA_p_FormDataSupply.CALLAZA_p_AlwaysRefreshRecord = true;
            CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshDataSupply();
            if (CALLAZA_p_FormDataSupply.CALLAZA_p_RecordCount == 0)
            {
                CALLAZA_m_ResetItems();
                CALLAZA_p_Items.CALLAZA_m_ResetItemsChangedProperty();
            }
            else
            {
                // When the position is already the last record, row 0 values are loaded first,
                // then MoveLast runs.
                if (CALLAZA_p_FormDataSupply.CALLAZA_p_CurrentRecord == CALLAZA_p_FormDataSupply.CALLAZA_p_RecordCount - 1)
                {
                    CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshItemsValues(0);
                }

                CALLAZA_p_FormDataSupply.CALLAZA_m_MoveLast();
            }
            // Priprav ukladanie nakladovych dokladov
            CALLAZA_m_GetNakDokParams();

            // The matrix is reloaded without another freeze, because this method already froze the
            // form.
            if (CALLAZA_p_Items["CALLAZA_HBJ"].CALLAZA_p_SboCheckBox.Checked)
            {
                CALLAZA_m_HandleMatrixJazdy(false);
            }
            else
            {
                CALLAZA_p_SboForm.Freeze(false);
            }
            CALLAZA_m_ModeOk();
        }

        /// <summary>
        /// Chooses the unbooked or booked query by pane level and reloads the form with it. Pane 2
        /// also applies the ED1–ED2 range.
        /// </summary>
        public void CALLAZA_m_ToPane()
        {
            string sSelect;
            switch (CALLAZA_p_SboForm.PaneLevel)
            {
                case 2:
                     sSelect = callaza_i_sSelectJazdyUct;
                     sSelect = sSelect.Replace("callaza_parameter2", CALLAZA_m_SqlText(CALLAZA_p_Items["CALLAZA_ED1"].CALLAZA_p_ValueConverted));
                     sSelect = sSelect.Replace("callaza_parameter3", CALLAZA_m_SqlText(CALLAZA_p_Items["CALLAZA_ED2"].CALLAZA_p_ValueConverted));
                    break;
                default:
                        sSelect = callaza_i_sSelectJazdyNeuct;
                    break;
            }
            CALLAZA_m_RefreshForm(sSelect);
        }

        /// <summary>
        /// Reads the trip with the given order and returns its ID, EKM2 as km, ELT2 and date. Order
        /// 0 or a missing row returns false with defaults. The message is shown here, so callers do
        /// not repeat it.
        /// </summary>
        private bool CALLAZA_m_DajPoslStavy(string callaza_a_sIDVozidlo, int callaza_a_iPor, out string callaza_a_sIDJazda,
                                            out int callaza_a_iKM, out decimal callaza_a_dLT, out string callaza_a_sDJ)
        {
            bool callaza_l_bFlag = false;

            callaza_a_sIDJazda = "";
            callaza_a_iKM = 0;
            callaza_a_dLT = 0;
            callaza_a_sDJ = "";

            // Order 0 means no trip exists yet, so the query is not run.
            if (callaza_a_iPor != 0)
            {
                string callaza_l_sSelect = callaza_i_sSelectPoradie.Replace("callaza_parameter1", CALLAZA_m_SqlText(callaza_a_sIDVozidlo));
                callaza_l_sSelect = callaza_l_sSelect.Replace("callaza_parameter2", callaza_a_iPor.ToString());
                CALLAZA.Base.DataSupply.CALLAZA_DataSupply dsPoslStav = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sSelect);
                if (dsPoslStav.CALLAZA_p_Rows.Count > 0)
                {
                    callaza_a_sIDJazda = dsPoslStav.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_EKJ@"].CALLAZA_p_Value;
                    callaza_a_iKM = CALLAZA_m_ParseInt(dsPoslStav.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_EKM2"].CALLAZA_p_Value);
                    callaza_a_dLT = CALLAZA_m_ParseDecimal(dsPoslStav.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_ELT2"].CALLAZA_p_Value);
                    callaza_a_sDJ = dsPoslStav.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_EDJ"].CALLAZA_p_Value;
                    callaza_l_bFlag = true;
                }
                dsPoslStav.Dispose();
            }
            // Every failure path ends here, so the user always sees message _01 when false is
            // returned.
            if (!callaza_l_bFlag)
            {
                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_DajPoslStavy_01");
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg,1 ,"" ,"" ,"");
            }

            return callaza_l_bFlag;
        }

        /// <summary>
        /// Refreshes callaza_i_sIDJazda, callaza_i_iPor and callaza_i_bExistVS from the vehicle's
        /// last trip. With no trip they become "", 0 and false.
        /// </summary>
        public void CALLAZA_m_NastavNaPoslJazdu(string callaza_a_sIDVozidlo)
        {
            string callaza_l_sSelPoslJaz = callaza_i_sSelectPoslJazda.Replace("callaza_parameter", CALLAZA_m_SqlText(callaza_a_sIDVozidlo));
            CALLAZA.Base.DataSupply.CALLAZA_DataSupply dsPoslJazda = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sSelPoslJaz);
            if (dsPoslJazda.CALLAZA_p_Rows.Count > 0)
            {
                callaza_i_sIDJazda = dsPoslJazda.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_EKJ"].CALLAZA_p_Value;
                callaza_i_iPor = CALLAZA_m_ParseInt(dsPoslJazda.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_EPOR"].CALLAZA_p_Value);
                callaza_i_bExistVS = true;
            }
            else
            {
                callaza_i_sIDJazda = "";
                callaza_i_iPor = 0;
                callaza_i_bExistVS = false;
            }
            dsPoslJazda.Dispose();
        }

        /// <summary>
        /// Checks the form values against the previous trip and fixed rules: date not before the
        /// previous date, both times HH:MM within range with the end not before the start, km
        /// consistency, and ELT2 within tank size. Every failure adds the item's mandatory message,
        /// and the full text gets the _01 prefix.
        /// </summary>
        private bool CALLAZA_m_ValidateJazdaBJ(out string callaza_a_sErrMessage, string callaza_a_sDJ)
        {
            // Set error message
            string callaza_l_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_ValidateJazdaBJ_01");
            callaza_a_sErrMessage = "";

            bool callaza_l_bFlag = true;

            CALLAZA.Base.Form.CALLAZA_Item callaza_latestItem;
            int callaza_l_2ClassicValue,callaza_l_2ClassicValuePost;
            decimal callaza_l_4ClassicValue;
            string callaza_l_3CmpareString, callaza_l_3CmpareString2, callaza_l_sTime;

            bool callaza_l_bECD1TimeFormatOk = true;
            bool callaza_l_bECD2TimeFormatOk = true;

            /* Control period */
            callaza_latestItem = CALLAZA_p_Items["CALLAZA_EDJ"];
            // The date is compared as a string against the previous trip's date, so both must use
            // the same format.
            callaza_l_3CmpareString = CALLAZA_p_Bussiness.CALLAZA_m_AlphaNum(callaza_latestItem.CALLAZA_p_ValueConverted);
            callaza_l_2ClassicValue = callaza_l_3CmpareString.CompareTo(callaza_a_sDJ);
            if (callaza_l_2ClassicValue < 0)
            {
                callaza_l_bFlag = false;
                callaza_a_sErrMessage = callaza_a_sErrMessage + callaza_latestItem.CALLAZA_p_MandatoryErrMsg;
            }

            /* Control time */
            callaza_latestItem = CALLAZA_p_Items["CALLAZA_ECOD"];
            // The time is left-padded to 5 characters and must have its colon at index 2. For
            // example "8:30" becomes "08:30" and passes. Hours above 23 or minutes above 59 fail.
            callaza_l_sTime = callaza_latestItem.CALLAZA_p_Value.Trim().PadLeft(5, '0');

            callaza_l_3CmpareString = CALLAZA_p_Bussiness.CALLAZA_m_AlphaNum(callaza_l_sTime);
            if (callaza_l_sTime.IndexOf(':') == 0 ||
                callaza_l_sTime.IndexOf(':') != 2) // format HH:MM
            {
                callaza_l_bFlag = false;
                callaza_a_sErrMessage = callaza_a_sErrMessage
                    + callaza_latestItem.CALLAZA_p_MandatoryErrMsg;
                callaza_l_bECD1TimeFormatOk = false;
            }
            else
            {
                callaza_l_2ClassicValue = CALLAZA_m_ParseInt(callaza_l_sTime.Substring(0, 2));
                callaza_l_2ClassicValuePost = CALLAZA_m_ParseInt(callaza_l_sTime.Substring(3, 2));
                if (callaza_l_2ClassicValuePost > 59 || callaza_l_2ClassicValue > 23)
                {
                    callaza_l_bFlag = false;
                    callaza_a_sErrMessage = callaza_a_sErrMessage
                        + callaza_latestItem.CALLAZA_p_MandatoryErrMsg;
                    callaza_l_bECD1TimeFormatOk = false;
                }
            }

            callaza_latestItem = CALLAZA_p_Items["CALLAZA_ECDO"];
            callaza_l_sTime = callaza_latestItem.CALLAZA_p_Value.Trim().PadLeft(5, '0');

            callaza_l_3CmpareString2 = CALLAZA_p_Bussiness.CALLAZA_m_AlphaNum(callaza_l_sTime);
            if (callaza_l_sTime.IndexOf(':') == 0 ||
                callaza_l_sTime.IndexOf(':') != 2) // format HH:MM
            {
                callaza_l_bFlag = false;
                callaza_a_sErrMessage = callaza_a_sErrMessage
                    + callaza_latestItem.CALLAZA_p_MandatoryErrMsg;
                callaza_l_bECD2TimeFormatOk = false;
            }
            else
            {
                callaza_l_2ClassicValue = CALLAZA_m_ParseInt(callaza_l_sTime.Substring(0, 2));
                callaza_l_2ClassicValuePost = CALLAZA_m_ParseInt(callaza_l_sTime.Substring(3, 2));
                if (callaza_l_2ClassicValuePost > 59 || callaza_l_2ClassicValue > 23)
                {
                    callaza_l_bFlag = false;
                    callaza_a_sErrMessage = callaza_a_sErrMessage
                        + callaza_latestItem.CALLAZA_p_MandatoryErrMsg;
                    callaza_l_bECD2TimeFormatOk = false;
                }

                // The end time is compared with the start only when both parsed correctly. The
                // AlphaNum forms are compared as integers.
                if (callaza_l_bECD1TimeFormatOk && callaza_l_bECD2TimeFormatOk)
                {
                    if (CALLAZA_m_ParseInt(callaza_l_3CmpareString2) < CALLAZA_m_ParseInt(callaza_l_3CmpareString))
                    {
                        callaza_l_bFlag = false;
                        callaza_a_sErrMessage = callaza_a_sErrMessage
                            + callaza_latestItem.CALLAZA_p_MandatoryErrMsg;
                    }
                }
            }

            /* Control km-km*/
            callaza_latestItem = CALLAZA_p_Items["CALLAZA_EKM2"];
            callaza_l_2ClassicValue = CALLAZA_m_ParseInt(CALLAZA_p_Items["CALLAZA_EKM1"].CALLAZA_p_Value);
            callaza_l_2ClassicValuePost = CALLAZA_m_ParseInt(callaza_latestItem.CALLAZA_p_Value);
            // With ETACH "Y" only negative EKM2 or EKM values fail, using the label captions.
            // Otherwise EKM1 above EKM2 fails, reported under EKM in kspv 2 mode or under EKM2
            // otherwise.
            if (CALLAZA_p_Items["CALLAZA_ETACH"].CALLAZA_p_ValueConverted == "Y")
            {
                if (callaza_l_2ClassicValuePost < 0)
                {
                    callaza_l_bFlag = false;
                    callaza_a_sErrMessage = callaza_a_sErrMessage + CALLAZA_p_Items["CALLAZA_LKM2"].CALLAZA_p_SboStaticText.Caption + ":";
                }
                if (CALLAZA_m_ParseInt(CALLAZA_p_Items["CALLAZA_EKM"].CALLAZA_p_ValueConverted) < 0)
                {
                    callaza_l_bFlag = false;
                    callaza_a_sErrMessage = callaza_a_sErrMessage + CALLAZA_p_Items["CALLAZA_LKM"].CALLAZA_p_SboStaticText.Caption + ":";
                }

            }
            else
            {
                if (callaza_l_2ClassicValue > callaza_l_2ClassicValuePost)
                {
                    callaza_l_bFlag = false;
                    if (callaza_i_bKSPV_2)
                    {
                        callaza_a_sErrMessage = callaza_a_sErrMessage + CALLAZA_p_Items["CALLAZA_EKM"].CALLAZA_p_MandatoryErrMsg;
                    }
                    else
                    {
                        callaza_a_sErrMessage = callaza_a_sErrMessage + callaza_latestItem.CALLAZA_p_MandatoryErrMsg;
                    }
                }
            }

            /* Control LT2 <= nadrz */
            callaza_latestItem = CALLAZA_p_Items["CALLAZA_ELT2"];
            // Checked only with ksl "Y": ELT2 above the parent's Nadrz fails.
            callaza_l_4ClassicValue = CALLAZA_m_ParseDecimal(callaza_latestItem.CALLAZA_p_ValueConverted);
            if (callaza_i_bKSL_Y && callaza_l_4ClassicValue > callaza_i_clsFDZUV.CALLAZA_p_Nadrz)
            {
                callaza_l_bFlag = false;
                callaza_a_sErrMessage = callaza_a_sErrMessage + callaza_latestItem.CALLAZA_p_MandatoryErrMsg;
            }

            // The _01 prefix is prepended once, only when at least one rule failed.
            if (callaza_l_bFlag == false)
            {
                callaza_a_sErrMessage = callaza_l_sErrMsg + callaza_a_sErrMessage;
            }

            return callaza_l_bFlag;
        }

        /// <summary>
        /// Fills the parameter list and opens CALLAZA_FZNAK with this form as parent, so a purchase
        /// document can be linked to the loaded trip. It needs a loaded record. The form is
        /// unfrozen in finally.
        /// </summary>
        private void CALLAZA_m_HandleNakup()
        {
            CALLAZA_p_SboForm.Freeze(true);
            try
            {
                string callaza_l_sErrorMessage = "";
                if (CALLAZA_m_ExistPrimaryKey(out callaza_l_sErrorMessage))
                {
                    // The list is rebuilt on every call. Entry order: SklKarta, UcetZasob, trip
                    // date in SQL format.
                    callaza_i_alNakParams.Clear();
                    callaza_i_alNakParams.Add(callaza_i_clsFDZUV.CALLAZA_p_SklKarta);
                    callaza_i_alNakParams.Add(callaza_i_clsFDZUV.CALLAZA_p_UcetZasob);
                    callaza_i_alNakParams.Add(CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSapToSql(CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(CALLAZA_p_SboForm, "CALLAZA_EDJ").ToString(), false, this.CALLAZA_p_SboCompany));
                    CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZNAK", this); // form je parent
                }
                else
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_sErrorMessage,1 ,"" ,"" ,"");
                }
            }
            finally
            {
                CALLAZA_p_SboForm.Freeze(false);
            }
        }

        /// <summary>
        /// Opens the CALLAZA_FDNAS form.
        /// </summary>
        private void CALLAZA_m_NastavenieProjekt()
        {
            CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDNAS", this);
        }

        /// <summary>
        /// Sets the link flag on one purchase document line to a_sYesNo through the UpdateNakDok
        /// template. Nothing happens if the object type, DocEntry or LineNum is empty, or if the
        /// type is not one of the three mapped. Errors are shown and then rethrown, so the caller
        /// can roll back its transaction.
        /// </summary>
        private void CALLAZA_m_ModifyNakDok(string callaza_a_sYesNo, bool callaza_a_bModify)
        {
            string callaza_l_sObjType = "";
            string callaza_l_sDocEntry = "";
            string callaza_l_sLineNum = "";

            // With a_bModify true, the snapshot taken at the last load or save is used (the
            // previously linked line). Otherwise the values currently on the form are used.
            if (callaza_a_bModify)
            {
                callaza_l_sObjType = callaza_i_sObjType;
                callaza_l_sDocEntry = callaza_i_sDocEntry;
                callaza_l_sLineNum = callaza_i_sLineNum;
            }
            else
            {
                callaza_l_sObjType = CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(CALLAZA_p_SboForm, "CALLAZA_CPOT").ToString();
                callaza_l_sDocEntry = CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(CALLAZA_p_SboForm, "CALLAZA_EPDE").ToString();
                callaza_l_sLineNum = CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(CALLAZA_p_SboForm, "CALLAZA_EPLN").ToString();
            }

            if (callaza_l_sObjType != "" && callaza_l_sDocEntry != "" && callaza_l_sLineNum != "")
            {
                string callaza_l_sTable = "";
                // The object type picks the line table from a fixed set. Any other type leaves the
                // table empty, and no query runs.
                switch (callaza_l_sObjType)
                {
                    case "18":
                        callaza_l_sTable = "PCH1";
                        break;
                    case "20":
                        callaza_l_sTable = "PDN1";
                        break;
                    case "59":
                        callaza_l_sTable = "IGN1";
                        break;
                }

                if (callaza_l_sTable != "")
                {
                    // Placeholders: 1 is the table, 2 the DocEntry, 3 the LineNum, 4 the flag.
                    // Callers only pass "Y" or "N" as the flag.
                    string callaza_l_sQuery = callaza_i_sUpdateNakDok.Replace("callaza_parameter1", callaza_l_sTable);
                    callaza_l_sQuery = callaza_l_sQuery.Replace("callaza_parameter2", CALLAZA_m_SqlText(callaza_l_sDocEntry));
                    callaza_l_sQuery = callaza_l_sQuery.Replace("callaza_parameter3", CALLAZA_m_SqlText(callaza_l_sLineNum));
                    callaza_l_sQuery = callaza_l_sQuery.Replace("callaza_parameter4", callaza_a_sYesNo);

                    SAPbobsCOM.Recordset o_recordset = null;
                    try
                    {
                        o_recordset = (SAPbobsCOM.Recordset)this.CALLAZA_p_SboCompany.GetBusinessObject(BoObjectTypes.BoRecordset);
                        o_recordset.DoQuery(callaza_l_sQuery);
                    }
                    catch (Exception e)
                    {
                        // The recordset COM object is released in finally on every path.
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(e.Message,1 ,"" ,"" ,"");
                        throw;
                    }
                    finally
                    {
                        if (o_recordset != null)
                        {
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(o_recordset);
                            o_recordset = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Takes the snapshot of the linked document line used by CALLAZA_m_ModifyNakDok. When no
        /// trip ID is shown it clears the snapshot, so a later release does nothing.
        /// </summary>
        public void CALLAZA_m_GetNakDokParams()
        {
            if (CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(CALLAZA_p_SboForm, "CALLAZA_EKJ@").ToString() != "")
            {
                callaza_i_sObjType = CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(CALLAZA_p_SboForm, "CALLAZA_CPOT").ToString();
                callaza_i_sDocEntry = CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(CALLAZA_p_SboForm, "CALLAZA_EPDE").ToString();
                callaza_i_sLineNum = CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(CALLAZA_p_SboForm, "CALLAZA_EPLN").ToString();
            }
            else
            {
                callaza_i_sObjType = "";
                callaza_i_sDocEntry = "";
                callaza_i_sLineNum = "";
            }
        }

        /// <summary>
        /// Applies the same visibility to each listed item. Exceptions are rethrown.
        /// </summary>
        protected void CALLAZA_m_SwitchItemsVisible(ArrayList callaza_a_alItemsUID, bool callaza_a_bVisible)
        {
            try
            {
                foreach (string itemUID in callaza_a_alItemsUID)
                {
                    CALLAZA_m_SwitchItemVisible(itemUID, callaza_a_bVisible);
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// A focused item is moved to pane 25, TAB moves focus away, its visibility is changed, and
        /// its pane range is restored. Other items are switched directly.
        /// </summary>
        protected void CALLAZA_m_SwitchItemVisible(string callaza_a_sItemUID, bool callaza_a_bVisible)
        {
            try
            {
                CALLAZA.Base.Form.CALLAZA_Item item = CALLAZA_p_Items[callaza_a_sItemUID];
                // The focused-item path applies only when the item is the one the form reports as
                // focused.
                if (item.Equals(CALLAZA_p_FocusedItem))
                {
                    int callaza_l_iFromPane = item.CALLAZA_p_SboItem.FromPane;
                    int callaza_l_iToPane = item.CALLAZA_p_SboItem.ToPane;
                    // pretoze SBO nedovoluje skryvat focusnuty item
                    item.CALLAZA_p_SboItem.FromPane = 25;
                    item.CALLAZA_p_SboItem.ToPane = 25;
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.SendKeys("{TAB}");
                    item.CALLAZA_p_SboItem.Visible = callaza_a_bVisible;
                    item.CALLAZA_p_SboItem.FromPane = callaza_l_iFromPane;
                    item.CALLAZA_p_SboItem.ToPane = callaza_l_iToPane;
                }
                else
                {
                    item.CALLAZA_p_SboItem.Visible = callaza_a_bVisible;
                }
            }
            catch (Exception e)
            {
                // If switching fails while no focused item is known, the item is treated as
                // focused and retried once. A second failure finds the focused item set and
                // rethrows.
                if (CALLAZA_p_FocusedItem == null)
                {
                    try
                    {
                        CALLAZA_p_FocusedItem = CALLAZA_p_Items[callaza_a_sItemUID];
                        CALLAZA_m_SwitchItemVisible(callaza_a_sItemUID, callaza_a_bVisible);
                    }
                    catch (Exception ee)
                    {
                        throw ee;
                    }
                }
                else
                {
                    throw e;
                }
            }
        }

        /// <summary>
        /// Prepares the logbook report parameters and shows the report on a separate thread, so the
        /// UI thread is not blocked. The dates come from the DOD/DDO settings, not from ED1/ED2.
        /// </summary>
        private void CALLAZA_m_TlacKJ()
        {
            try
            {
                if (callaza_i_bThread)
                {
                    return;
                }

                callaza_i_sNameRpt = "KnihaJazd";
                callaza_i_sLocation = "";

                callaza_i_htParams = new Hashtable();
                callaza_i_htParams.Add("IDVozidlo", callaza_i_sIDVozidlo);
                // Pane 1 prints unbooked trips ("N") and pane 2 booked ones ("Y").
                callaza_i_htParams.Add("Zauct", (CALLAZA_p_SboForm.PaneLevel == 1 ? "N" : "Y"));
                callaza_i_htParams.Add("DatumOd", CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateTimeToSql(
                                                CALLAZA_m_ParseDateTime(CALLAZA_p_Bussiness.CALLAZA_m_GetNastavenia("U_CALLAZA_DOD"))));
                callaza_i_htParams.Add("DatumDo", CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateTimeToSql(
                                                CALLAZA_m_ParseDateTime(CALLAZA_p_Bussiness.CALLAZA_m_GetNastavenia("U_CALLAZA_DDO"))));

                // The thread uses a single-threaded apartment because the report viewer works with
                // COM and UI components.
                Thread thrTlac = new Thread(CALLAZA_m_ThreadTlac);
                thrTlac.SetApartmentState(ApartmentState.STA);
                callaza_i_bThread = true;
                thrTlac.Start();         
            }
            catch (Exception error)
            {
                callaza_i_bThread = false;
                throw error;
            }
            finally
            {
                // Runs right after the thread starts, not when the report closes.
                CALLAZA_m_LoadingEnd();
            }
        }

        /// <summary>
        /// Worker thread body. callaza_i_bThread stays true while the report is shown and returns
        /// to false in finally, even after an error, which is reported in a message box.
        /// </summary>
        private void CALLAZA_m_ThreadTlac()
        {
            try
            {
                callaza_i_bThread = true;

                CALLAZA_ReportView clsReport = new CALLAZA_ReportView(CALLAZA_p_AddOn);
                clsReport.CALLAZA_m_ShowReport(callaza_i_sNameRpt, callaza_i_sLocation, callaza_i_htParams);
            }
            catch (Exception error)
            {
                CALLAZA_p_SboApplication.MessageBox("" + CALLAZA_p_FormName + ".CALLAZA_m_ThreadTlac: " + error.Message,1 ,"" ,"" ,"");
            }
            finally
            {
                callaza_i_bThread = false;
            }
        }

        /// <summary>
        /// Estimates how far the current fuel allows. Quantity = previous state from the query +
        /// EPL − half of Nadrz. It is divided by the norm and rounded to whole units. Example: 20 +
        /// 30 − 25 = 25, and 25 / 5 gives 5. A zero norm makes the division throw, and the catch
        /// rethrows it.
        /// </summary>
        private void CALLAZA_m_VypocetKMNormaON()
        {
            string callaza_l_sErrorMessage = "";
            if (CALLAZA_m_ExistPrimaryKey(out callaza_l_sErrorMessage))
            {
                try
                {
                    string callaza_l_sSelLT2NormaO = callaza_i_sSelectLT2NormaO.Replace("callaza_parameter1", CALLAZA_m_SqlText(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_ValueConverted));
                    callaza_l_sSelLT2NormaO = callaza_l_sSelLT2NormaO.Replace("callaza_parameter2", CALLAZA_m_SqlText(callaza_i_sIDVozidlo));
                    decimal callaza_l_dNadr = CALLAZA_m_ParseDecimal(CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(callaza_l_sSelLT2NormaO));
                    int callaza_l_iKM1 = CALLAZA_m_ParseInt(CALLAZA_p_Items["CALLAZA_EKM1"].CALLAZA_p_ValueConverted);
                    int callaza_l_iKM = CALLAZA_m_ParseInt(CALLAZA_p_Items["CALLAZA_EKM"].CALLAZA_p_ValueConverted);
                    decimal callaza_l_dLT1 = CALLAZA_m_ParseDecimal(CALLAZA_p_Items["CALLAZA_EPL"].CALLAZA_p_ValueConverted);
                    decimal callaza_l_dNadrz = 0;
                    decimal callaza_l_dNorma = 0;
                    switch (CALLAZA_p_Items["CALLAZA_CKS"].CALLAZA_p_ValueConverted)
                    {
                        case "M":
                            callaza_l_dNorma = callaza_i_clsFDZUV.CALLAZA_p_NormaM;
                            break;
                        case "I":
                            callaza_l_dNorma = callaza_i_clsFDZUV.CALLAZA_p_NormaI;
                            break;
                        case "K":
                            callaza_l_dNorma = callaza_i_clsFDZUV.CALLAZA_p_NormaK;
                            break;
                    }

                    // zaokruhlenie normy na rate desatin
                    callaza_l_dNorma = CALLAZA_p_Bussiness.CALLAZA_m_ZaokruhliMatematicky(callaza_l_dNorma, CALLAZA_m_ParseInt(callaza_i_sRateDec));

                    // Half of the tank size is kept back as a reserve in the estimate.
                    callaza_l_dNadrz = callaza_i_clsFDZUV.CALLAZA_p_Nadrz / 2;
                    decimal callaza_l_dProDate = callaza_l_dNadr + callaza_l_dLT1 - callaza_l_dNadrz;

                    int callaza_l_iPro = CALLAZA_m_ParseInt(CALLAZA_p_Bussiness.CALLAZA_m_ZaokruhliMatematicky((callaza_l_dProDate / callaza_l_dNorma), 0).ToString());
                    // In kspv 2 mode the message shows the distance alone. Otherwise it shows EKM1
                    // plus the distance, for example 1200 + 5 = 1205.
                    if (callaza_i_bKSPV_2)
                    {
                        callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_VypocetKMNormaON_01").Replace("%par1%",callaza_l_iPro.ToString());
                    }
                    else
                    {
                        callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_VypocetKMNormaON_02").Replace("%par1%", (callaza_l_iKM1 + callaza_l_iPro).ToString());
                    }

                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg,1 ,"" ,"" ,"");
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
            else
            {
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_sErrorMessage,1 ,"" ,"" ,"");
            }
        }

        /// <summary>
        /// Proposes ELT2 from the norm: previous state + EPL − (EKM2 − EKM1) × norm. Example: 20 +
        /// 10 − 100 × 0.07 = 23. If it equals the current ELT2 the user is only informed. Otherwise
        /// a Yes writes the value, capped at Nadrz.
        /// </summary>
        private void CALLAZA_m_VypocetLT2Norma()
        {
            string callaza_l_sErrorMessage = "";
            if (CALLAZA_m_ExistPrimaryKey(out callaza_l_sErrorMessage))
            {
                try
                {
                    String callaza_l_sSelLT2NormaO = callaza_i_sSelectLT2NormaO.Replace("callaza_parameter1", CALLAZA_m_SqlText(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_ValueConverted));
                    callaza_l_sSelLT2NormaO = callaza_l_sSelLT2NormaO.Replace("callaza_parameter2", CALLAZA_m_SqlText(callaza_i_sIDVozidlo));
                    decimal callaza_l_dNadr = CALLAZA_m_ParseDecimal(CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(callaza_l_sSelLT2NormaO));
                    decimal callaza_l_dLT2 = CALLAZA_m_ParseDecimal(CALLAZA_p_Items["CALLAZA_ELT2"].CALLAZA_p_ValueConverted);
                    int callaza_l_iKM1 = CALLAZA_m_ParseInt(CALLAZA_p_Items["CALLAZA_EKM1"].CALLAZA_p_ValueConverted);
                    int callaza_l_iKM2 = CALLAZA_m_ParseInt(CALLAZA_p_Items["CALLAZA_EKM2"].CALLAZA_p_ValueConverted);
                    decimal callaza_l_dLT1 = CALLAZA_m_ParseDecimal(CALLAZA_p_Items["CALLAZA_EPL"].CALLAZA_p_ValueConverted);
                    decimal callaza_l_dNadrz = 0;
                    decimal callaza_l_dNorma = 0;
                    switch (CALLAZA_p_Items["CALLAZA_CKS"].CALLAZA_p_ValueConverted)
                    {
                        case "M":
                            callaza_l_dNorma = callaza_i_clsFDZUV.CALLAZA_p_NormaM;
                            break;
                        case "I":
                            callaza_l_dNorma = callaza_i_clsFDZUV.CALLAZA_p_NormaI;
                            break;
                        case "K":
                            callaza_l_dNorma = callaza_i_clsFDZUV.CALLAZA_p_NormaK;
                            break;
                    }
                    // zaokruhlenie normy na rate desatin
                    callaza_l_dNorma = CALLAZA_p_Bussiness.CALLAZA_m_ZaokruhliMatematicky(callaza_l_dNorma, CALLAZA_m_ParseInt(callaza_i_sRateDec));

                    // The norm is rounded to the rate decimals before multiplying, so the proposal
                    // follows the rounded norm.
                    decimal callaza_l_dProDif = (callaza_l_iKM2 - callaza_l_iKM1) * callaza_l_dNorma;
                    decimal callaza_l_dProDate = callaza_l_dNadr + callaza_l_dLT1 - callaza_l_dProDif;
                    callaza_l_dNadrz = callaza_i_clsFDZUV.CALLAZA_p_Nadrz;

                    string callaza_l_sLT2old = CALLAZA_p_Bussiness.CALLAZA_m_TransformNumberToString(callaza_l_dLT2, CALLAZA_m_ParseInt(callaza_i_sQtyDec), true);
                    string callaza_l_sLT2new = CALLAZA_p_Bussiness.CALLAZA_m_TransformNumberToString(callaza_l_dProDate, CALLAZA_m_ParseInt(callaza_i_sQtyDec), true);

                    // Old and new values are formatted with the quantity decimals for the message
                    // placeholders.
                    if (callaza_l_dProDate == callaza_l_dLT2)
                    {
                        callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_VypocetLT2Norma_01");
                        callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", callaza_l_sLT2old).Replace("%par2%", callaza_l_sLT2new);
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg,1 ,"" ,"" ,"");
                    }
                    else
                    {
                        // When the computed value exceeds the tank size, the message also shows
                        // Nadrz, and Yes stores Nadrz instead of the computed value.
                        if (callaza_l_dProDate > callaza_l_dNadrz)
                        {
                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_VypocetLT2Norma_02");
                            callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", callaza_l_sLT2old).Replace("%par2%", callaza_l_sLT2new).Replace("%par3%", CALLAZA_p_Bussiness.CALLAZA_m_TransformNumberToString(callaza_l_dNadrz, CALLAZA_m_ParseInt(callaza_i_sQtyDec),true)).Replace("%par4%", "\r\n");
                        }
                        else
                        {
                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_VypocetLT2Norma_03");
                            callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", callaza_l_sLT2old).Replace("%par2%", callaza_l_sLT2new).Replace("%par4%", "\r\n");
                        }

                        if (CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg,2 ,CALLAZA_p_Bussiness.CALLAZA_p_MessageYes,CALLAZA_p_Bussiness.CALLAZA_p_MessageNo,"") == 1)
                        {
                            CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(CALLAZA_p_SboForm, "CALLAZA_ELT2", (callaza_l_dProDate > callaza_l_dNadrz) ? CALLAZA_p_Bussiness.CALLAZA_m_ConvertNumberSqlToSap(callaza_l_dNadrz.ToString()) : CALLAZA_p_Bussiness.CALLAZA_m_ConvertNumberSqlToSap(callaza_l_dProDate.ToString()));
                        }
                    }
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
            else
            {
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_sErrorMessage,1 ,"" ,"" ,"");
            }
        }

        /// <summary>
        /// Toggles meter replacement on a loaded record after confirmation. Turning it on enables
        /// the normally derived km field and sets ETACH "Y". Turning it off sets ETACH "N" and
        /// moves focus to the entered field. With ETACH "Y", automatic km derivation stops and
        /// validation only rejects negative values.
        /// </summary>
        private void CALLAZA_m_VymenaTachometra()
        {
            string callaza_l_sErrorMessage = "";
            if (CALLAZA_m_ExistPrimaryKey(out callaza_l_sErrorMessage))
            {
                try
                {
                    bool callaza_l_bChoose = false;
                    bool callaza_l_bPerform;
                    // The current ETACH value picks the question: message _03 or _02 (by kspv
                    // mode) to turn it off, _01 to turn it on.
                    if (CALLAZA_p_Items["CALLAZA_ETACH"].CALLAZA_p_ValueConverted == "Y")
                    {
                        callaza_l_bPerform = false;

                        if (callaza_i_bKSPV_2)
                        {
                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_VymenaTachometra_03");
                        }
                        else
                        {
                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_VymenaTachometra_02");
                        }
                        callaza_l_bChoose = (CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg,2 ,CALLAZA_p_Bussiness.CALLAZA_p_MessageYes,CALLAZA_p_Bussiness.CALLAZA_p_MessageNo,"") == 1);
                    }
                    else
                    {
                        callaza_l_bPerform = true;

                        callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_VymenaTachometra_01");
                        callaza_l_bChoose = (CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg,2 ,CALLAZA_p_Bussiness.CALLAZA_p_MessageYes,CALLAZA_p_Bussiness.CALLAZA_p_MessageNo,"") == 1);
                    }

                    if (callaza_l_bChoose)
                    {
                        // Turning it on enables the field that CALLAZA_m_LoadForm disabled: EKM2
                        // in kspv 2 mode, otherwise EKM.
                        if (callaza_l_bPerform)
                        {
                            if (callaza_i_bKSPV_2)
                            {
                                CALLAZA_m_SwitchItemEnable("CALLAZA_EKM2", true);
                            }
                            else
                            {
                                CALLAZA_m_SwitchItemEnable("CALLAZA_EKM", true);
                            }
                            CALLAZA_p_SboForm.ActiveItem = "CALLAZA_EKM2";
                            CALLAZA_p_Items["CALLAZA_ETACH"].CALLAZA_p_ValueConverted = "Y";
                        }
                        else
                        {
                            // Turning it off only moves focus and resets ETACH. The field enabled
                            // earlier is disabled again by CALLAZA_m_ResetItemsKSL_Y("AM") on the
                            // next navigation or save.
                            if (callaza_i_bKSPV_2)
                            {
                                CALLAZA_p_SboForm.ActiveItem = "CALLAZA_EKM";
                            }
                            else
                            {
                                CALLAZA_p_SboForm.ActiveItem = "CALLAZA_EKM2";
                            }
                            CALLAZA_p_Items["CALLAZA_ETACH"].CALLAZA_p_ValueConverted = "N";
                        }
                    }
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
            else
            {
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_sErrorMessage,1 ,"" ,"" ,"");
            }
        }
        #endregion
    }
}
