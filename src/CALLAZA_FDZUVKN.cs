/*
 * Runs a modal SAP Business One form for entering and editing the drive records of one vehicle
 * within one travel order (ZPV). It only works under a CALLAZA_FDHKN parent, whose vehicle ID, ZPV
 * ID and parameter table it reads. On load it fills a matrix and the form data supply from SQL
 * texts read by index from XML. The vehicle's last drive (its ID, its order number callaza_i_iPor
 * and whether any drive exists) is kept in fields that CALLAZA_m_NastavNaPoslJazdu refreshes
 * before each add, save or delete. Adding is two-stage: the add button establishes an empty row
 * and prefills it from the previous drive, and the save in add mode validates that row and writes
 * it. Saving in update mode first checks which items may change on closed drives and then
 * validates against both neighbouring drives, moving purchase document flags in the same DI
 * transaction.
 */
using System;
using SAPbouiCOM;
using CALLAZA.Base;
using CALLAZA.Base.Form;
using CALLAZA.Base.AddOn;
using CALLAZA.Base.DataSupply;
using CALLAZA.Base.Record;
using CALLAZA.Base.StoredProcs;

namespace CALLAZA.AUTOMOBILY
{
    /// <summary>
    /// Formulár jazdy - modálne okno.
    /// </summary>
    public class CALLAZA_FDZUVKN : CALLAZA_Form
    {
        /// <summary>
        /// Held so that properties can reach the add-on's business object and SBO application.
        /// CALLAZA_p_Bussiness goes through this field, so it must be set before any SQL text is
        /// read in the constructor.
        /// </summary>
        private CALLAZA_AddOn callaza_i_clsAddOn;
        /// <summary>
        /// Registered as the add-on's current form on load and on activation, and used as the
        /// lookup key for every localized message text this form shows.
        /// </summary>
        private string callaza_i_sFormName = "CALLAZA_FDZUVKN";
        /// <summary>
        /// Original Top and Left of each repositioned item, keyed as the item UID plus "_T" or "_L"
        /// (for example "CALLAZA_EKM_T"). It is filled on the first resize and read back on every
        /// later one.
        /// </summary>
        private System.Collections.Hashtable callaza_i_htResize = new System.Collections.Hashtable();
        private string callaza_i_sErrMsg = string.Empty;
        /// <summary>
        /// User table that holds the drive rows. The established placeholder record is created,
        /// updated and deleted in it by primary key.
        /// </summary>
        private string callaza_i_sUserTableName = "CALLAZA_AKJ";
        /// <summary>
        /// False until the first resize has captured item positions. After that, each resize
        /// restores those positions instead of capturing them again, so Hashtable.Add never meets
        /// the same keys twice.
        /// </summary>
        private bool callaza_i_bResize = false;
        /// <summary>
        /// True when the vehicle has at least one drive row, as found by
        /// CALLAZA_m_NastavNaPoslJazdu. Another form can also set it through CALLAZA_p_ExistVS. It
        /// gates adding a drive and is handed back to the parent when the form closes.
        /// </summary>
        private bool callaza_i_bExistVS;
        /// <summary>
        /// Value of callaza_i_bExistVS at the last CALLAZA_m_NastavNaPoslJazdu call. When
        /// activation finds that the two differ, the setter was used in the meantime and the
        /// last-drive state is read again.
        /// </summary>
        private bool callaza_i_bExistVSPrev;
        /// <summary>
        /// Set only when the form was opened with a non-empty ZPV ID. While it is false, adding is
        /// refused and CALLAZA_m_RefreshForm does nothing.
        /// </summary>
        private bool callaza_i_bExistZPV;
        /// <summary>
        /// Set by CALLAZA_m_NastavZPV: true when the ZPV row exists and the ZPV one place before it
        /// is closed (kon "Y"), absent or not needed. It stays false when the ZPV row itself is not
        /// found, and then adding shows an error.
        /// </summary>
        private bool callaza_i_bUzavZPVPrev;
        /// <summary>
        /// Ukazateľ na predchádzajúcu jazdu. Tá je poslednou zaznamenaor jazdou
        /// alebo prvou jazdou v novom záznamu ak je zadaná prvá ZPV.
        /// </summary>
        private int callaza_i_iPor;
        /// <summary>
        /// True when the setting column kspvn equals "2". In that case the distance field
        /// CALLAZA_EKM is typed and the end odometer CALLAZA_EKM2 is derived; otherwise
        /// CALLAZA_EKM2 is typed and CALLAZA_EKM is derived.
        /// </summary>
        private bool callaza_i_bKSPVN_2;

        private string callaza_i_sValueOfLinkedTo = "";
        private string callaza_i_sIDVozidlo = "";
        private string callaza_i_sIDZPV = "";
        /// <summary>
        /// ID of the drive being worked on. CALLAZA_m_NastavNaPoslJazdu sets it to the vehicle's
        /// last drive, CALLAZA_m_ExistPrimaryKey sets it to the record on the form, and adding
        /// clears it, so readers get whichever of these ran last.
        /// </summary>
        private string callaza_i_sIDJazda = "";
        private string callaza_i_sOd = "";
        private string callaza_i_sDo = "";
        /// <summary>
        /// Four values in fixed order (stock card, stock account, drive date, ECV), rebuilt by
        /// CALLAZA_m_ACTIVATENakup just before the purchase document form opens.
        /// </summary>
        private System.Collections.ArrayList callaza_i_alNakParams = new System.Collections.ArrayList();
        /// <summary>
        /// Wrapper of the CALLAZA_MKJ matrix that lists the ZPV's drives. It is assigned only in
        /// the ZPV branch of the load, so CALLAZA_m_RefreshForm touches it only when
        /// callaza_i_bExistZPV is true.
        /// </summary>
        private CALLAZA_Matrix callaza_i_clsMatrixKJ;
        /// <summary>
        /// Kategória na formulári. N - Normálye, M - Mimoriadne, G - Garážne.
        /// </summary>
        private string callaza_i_sKAT = "N";
        private string callaza_i_sSklKarta = "";

        /// <summary>
        /// Parametre formulára: ECV, ZPV.
        /// </summary>
        private System.Collections.Hashtable callaza_i_htParams = new System.Collections.Hashtable();

        /// <summary>
        /// Snapshot of the purchase document link (object type, DocEntry, line) of the record as it
        /// was last shown, taken by CALLAZA_m_GetNakDokParams. Saves use it to unflag the line that
        /// was linked before the user changed or cleared the link on the form.
        /// </summary>
        private string callaza_i_sObjType = "";
        private string callaza_i_sDocEntry = "";
        private string callaza_i_sLineNum = "";

        /// <summary>
        /// Code list and target item for the code list form opened from the browse buttons, exposed
        /// through CALLAZA_p_KodCiselnika and CALLAZA_p_ItemCiselnika.
        /// </summary>
        private string callaza_i_sKodCiselnika = "";
        private string callaza_i_sItemCiselnika = "";
        /// <summary>
        /// Current values of the code-list items, keyed as "code:itemUID", for example
        /// "XM:CALLAZA_CMOD". It is seeded with three keys on load and overwritten through the
        /// indexer before each code list form opens.
        /// </summary>
        private System.Collections.Hashtable callaza_i_htItemsCiselnika = new System.Collections.Hashtable();
        /// <summary>
        /// Set by a successful update-mode save in the before-action handler. The after-action
        /// handler consumes it and refreshes the form in mode "M" once the base handler has run.
        /// </summary>
        private bool callaza_i_bUpdated;

        /// <summary>
        /// Decimal places read from the company administration settings on load. They are kept as
        /// text and parsed when rounding norms and unit prices and when formatting fuel quantities.
        /// </summary>
        private string callaza_i_sSumDec = "";
        private string callaza_i_sPriceDec = "";
        private string callaza_i_sQtyDec = "";
        private string callaza_i_sRateDec = "";

        /// <summary>
        /// ZPV header row loaded by CALLAZA_m_NastavZPV. Adding reads its xvod, dod and mod columns
        /// from row 0, so that call must have found the row first.
        /// </summary>
        private System.Data.DataTable callaza_i_dtRecordHKJ = null;
        /// <summary>
        /// Result of the last-drive-in-ZPV query run by CALLAZA_m_NastavNaPoslJazduZPV.
        /// </summary>
        private System.Data.DataTable callaza_i_dtRecordKJ = null;

        /// <summary>
        /// Parent travel-order form, set only when the parent is a CALLAZA_FDHKN. Most handlers
        /// read its CALLAZA_p_Params (ECV, ZPV, Uct, Kon, norms, tank) without a null check, so
        /// this form depends on that parent.
        /// </summary>
        private CALLAZA_FDHKN callaza_i_clsFDHKN = null;

        /// <summary>
        /// SQL texts loaded by index from the form's XML source. Before each run, the placeholders
        /// callaza_parameter1 and callaza_parameter2 (or the single callaza_parameter in the
        /// last-drive select) are filled in by plain string replacement.
        /// </summary>
        private string callaza_i_sSelectKJ = "";
        private string callaza_i_sSelectMtxKJ = "";
        private string callaza_i_sSelectPoslJazda = "";
        private string callaza_i_sSelectPoslJazdaZPV = "";
        private string callaza_i_sSelectAktJazda = "";
        private string callaza_i_sSelectJazdaByID = "";
        private string callaza_i_sSelectJazdaByPor = "";
        private string callaza_i_sSelectZPVByID = "";
        private string callaza_i_sSelectZPVByPor = "";
        private string callaza_i_sUpdateNakDok = "";
        private string callaza_i_sSelectLT2Norma = "";
        private string callaza_i_sSelectNAS_FDZUVKN = "";

        /// <summary>
        /// Konštruktor triedy.
        /// </summary>
        /// <param name="callaza_a_clsAddOn">AddOn</param>
        /// <param name="callaza_a_sFormName">Meno a typ formulára.</param>
        /// <param name="callaza_a_ParentObject">Objekt rodičovského formulára.</param>
        public CALLAZA_FDZUVKN(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject)
            : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            // Stored before the two setup calls because CALLAZA_p_Bussiness, which reads the SQL
            // texts, goes through this field.
            this.callaza_i_clsAddOn = callaza_a_clsAddOn;

            // Vehicle and ZPV IDs are taken from the parent first; the SQL texts are loaded after
            // that.
            this.CALLAZA_m_SettingParentForms();
            this.CALLAZA_m_SettingFormSelects();
        }

        /// <summary>
        /// Nastaví rodičovský objekt.
        /// </summary>
        private void CALLAZA_m_SettingParentForms()
        {
            // Only a CALLAZA_FDHKN parent is recognized, matched by full type name. A null or
            // different parent leaves callaza_i_clsFDHKN null and the vehicle and ZPV IDs empty.
            if (this.CALLAZA_p_ParentObject != null)
            {
                switch (this.CALLAZA_p_ParentObject.GetType().FullName)
                {
                    case "CALLAZA.AUTOMOBILY.CALLAZA_FDHKN":
                        this.callaza_i_clsFDHKN = (CALLAZA_FDHKN)this.CALLAZA_p_ParentObject;
                        callaza_i_sIDVozidlo = this.callaza_i_clsFDHKN.CALLAZA_p_IDVozidlo;
                        callaza_i_sIDZPV = this.callaza_i_clsFDHKN.CALLAZA_p_IDZPV;
                        break;
                }
            }
        }

        /// <summary>
        /// Nastaví SQL príkazy zo súboru.
        /// </summary>
        private void CALLAZA_m_SettingFormSelects()
        {
            // Indexes 1 to 12 must match the order of the entries in the XML source. Without a
            // parent, every select text stays empty.
            if (this.CALLAZA_p_ParentObject != null)
            {
                this.callaza_i_sSelectKJ = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 1);
                this.callaza_i_sSelectMtxKJ = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 2);
                this.callaza_i_sSelectPoslJazda = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 3);
                this.callaza_i_sSelectPoslJazdaZPV = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 4);
                this.callaza_i_sSelectAktJazda = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 5);
                this.callaza_i_sSelectJazdaByID = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 6);
                this.callaza_i_sSelectJazdaByPor = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 7);
                this.callaza_i_sSelectZPVByID = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 8);
                this.callaza_i_sSelectZPVByPor = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 9);
                this.callaza_i_sUpdateNakDok = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 10);
                this.callaza_i_sSelectLT2Norma = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 11);
                this.callaza_i_sSelectNAS_FDZUVKN = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 12);
            }
        }

        #region Properties

        /// <summary>
        /// AddOn.
        /// </summary>
        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get { return this.callaza_i_clsAddOn; }
        }

        #region Public properties

        /// <summary>
        /// Objekt pre prácu s databázou.
        /// </summary>
        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get { return this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness; }
        }

        /// <summary>
        /// Id Vozidla.
        /// </summary>
        public string CALLAZA_p_IDVozidlo
        {
            get { return this.callaza_i_sIDVozidlo; }
            set { this.callaza_i_sIDVozidlo = value; }
        }

        public bool CALLAZA_p_ExistVS
        {
            // Write-only, so that another form can report a change in whether drives exist. The
            // activate handler compares the new value with callaza_i_bExistVSPrev and reloads the
            // last drive when they differ.
            set { this.callaza_i_bExistVS = value; }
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

        public string CALLAZA_p_ValueOfLinkedTo
        {
            get { return this.callaza_i_sValueOfLinkedTo; }
            set { this.callaza_i_sValueOfLinkedTo = value; }
        }

        /// <summary>
        /// Zoznam parametrov pre načítanie nákupného dokladu: skladová karta, účet zásob, dátum jazdy, EČV.
        /// </summary>
        public System.Collections.ArrayList CALLAZA_p_NakParams
        {
            // Returns the same list object that CALLAZA_m_ACTIVATENakup clears and refills, so a
            // reader sees its current contents.
            get { return this.callaza_i_alNakParams; }
        }

        /// <summary>
        /// Číslo číselníka EČV, ZPV. 
        /// </summary>
        public string CALLAZA_p_KodCiselnika
        {
            get { return this.callaza_i_sKodCiselnika; }
        }

        /// <summary>
        /// ItemUID.
        /// </summary>
        public string CALLAZA_p_ItemCiselnika
        {
            get { return this.callaza_i_sItemCiselnika; }
        }

        /// <summary>
        /// Hodnoty ItemsCiselnikav. Značka - Číslo, ZPV - Číslo.
        /// </summary>
        public System.Collections.Hashtable CALLAZA_p_ItemsCiselnika
        {
            get { return this.callaza_i_htItemsCiselnika; }
        }

        public string CALLAZA_p_SklKarta
        {
            get { return callaza_i_sSklKarta; }
        }

        /// <summary>
        /// Kategória na FDZUVKN.
        /// </summary>
        public string CALLAZA_p_KAT
        {
            get { return this.callaza_i_sKAT; }
        }

        /// <summary>
        /// Parametre formulára: EČV, ZPV.
        /// </summary>
        public System.Collections.Hashtable CALLAZA_p_Params
        {
            get { return callaza_i_htParams; }
        }

        #endregion

        #endregion

        #region SAP events

        /// <summary>
        /// Load formulára.
        /// </summary>
        protected override void CALLAZA_m_FormLoadEvent()
        {
            // Form-specific setup, including the data supply query, is done before the base load
            // handler runs.
            this.CALLAZA_m_LoadForm();

            // DataSupply.
            base.CALLAZA_m_FormLoadEvent();
        }

        /// <summary>
        /// Po resize formulára.
        /// </summary>
        /// <param name="pVal">ItemEvent.</param>
        /// <param name="BubbleEvent">Prebublá udalosť až do SBO Application.</param>
        protected override void CALLAZA_m_FORM_RESIZE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            // Keeps every listed item at the position it had at the first resize. The first call
            // captures Top and Left of each item, and later calls write them back while the form
            // is frozen, so no intermediate moves are drawn.
            bool bFreeze = false;

            try
            {
                // Restore pass: each stored value is unboxed with (int), which matches the int Top
                // and Left values boxed by the capture pass.
                if (this.callaza_i_bResize)
                {
                    this.CALLAZA_p_SboForm.Freeze(true);
                    bFreeze = true;

                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LECV").Top = (int)callaza_i_htResize["CALLAZA_LECV_T"];
                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LECV").Left = (int)callaza_i_htResize["CALLAZA_LECV_L"];

                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_EECV").Top = (int)callaza_i_htResize["CALLAZA_EECV_T"];
                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_EECV").Left = (int)callaza_i_htResize["CALLAZA_EECV_L"];

                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LZPV").Top = (int)callaza_i_htResize["CALLAZA_LZPV_T"];
                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LZPV").Left = (int)callaza_i_htResize["CALLAZA_LZPV_L"];

                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_EZPV").Top = (int)callaza_i_htResize["CALLAZA_EZPV_T"];
                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_EZPV").Left = (int)callaza_i_htResize["CALLAZA_EZPV_L"];

                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LKJ").Top = (int)callaza_i_htResize["CALLAZA_LKJ_T"];
                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LKJ").Left = (int)callaza_i_htResize["CALLAZA_LKJ_L"];

                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_EKJ@").Top = (int)callaza_i_htResize["CALLAZA_EKJ@_T"];
                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_EKJ@").Left = (int)callaza_i_htResize["CALLAZA_EKJ@_L"];

                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LHKJ").Top = (int)callaza_i_htResize["CALLAZA_LHKJ_T"];
                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LHKJ").Left = (int)callaza_i_htResize["CALLAZA_LHKJ_L"];

                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_EHKJ").Top = (int)callaza_i_htResize["CALLAZA_EHKJ_T"];
                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_EHKJ").Left = (int)callaza_i_htResize["CALLAZA_EHKJ_L"];

                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LZUV").Top = (int)callaza_i_htResize["CALLAZA_LZUV_T"];
                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LZUV").Left = (int)callaza_i_htResize["CALLAZA_LZUV_L"];

                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_EZUV").Top = (int)callaza_i_htResize["CALLAZA_EZUV_T"];
                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_EZUV").Left = (int)callaza_i_htResize["CALLAZA_EZUV_L"];

                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LLC").Top = (int)callaza_i_htResize["CALLAZA_LLC_T"];
                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LLC").Left = (int)callaza_i_htResize["CALLAZA_LLC_L"];

                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_ELC").Top = (int)callaza_i_htResize["CALLAZA_ELC_T"];
                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_ELC").Left = (int)callaza_i_htResize["CALLAZA_ELC_L"];

                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LDJ").Top = (int)callaza_i_htResize["CALLAZA_LDJ_T"];
                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LDJ").Left = (int)callaza_i_htResize["CALLAZA_LDJ_L"];

                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_EDJ").Top = (int)callaza_i_htResize["CALLAZA_EDJ_T"];
                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_EDJ").Left = (int)callaza_i_htResize["CALLAZA_EDJ_L"];

                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LUJ").Top = (int)callaza_i_htResize["CALLAZA_LUJ_T"];
                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LUJ").Left = (int)callaza_i_htResize["CALLAZA_LUJ_L"];

                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_CUJ").Top = (int)callaza_i_htResize["CALLAZA_CUJ_T"];
                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_CUJ").Left = (int)callaza_i_htResize["CALLAZA_CUJ_L"];

                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_BUJ").Top = (int)callaza_i_htResize["CALLAZA_BUJ_T"];
                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_BUJ").Left = (int)callaza_i_htResize["CALLAZA_BUJ_L"];

                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LPOR").Top = (int)callaza_i_htResize["CALLAZA_LPOR_T"];
                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LPOR").Left = (int)callaza_i_htResize["CALLAZA_LPOR_L"];

                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_EPOR").Top = (int)callaza_i_htResize["CALLAZA_EPOR_T"];
                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_EPOR").Left = (int)callaza_i_htResize["CALLAZA_EPOR_L"];

                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LCOD").Top = (int)callaza_i_htResize["CALLAZA_LCOD_T"];
                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LCOD").Left = (int)callaza_i_htResize["CALLAZA_LCOD_L"];

                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_ECOD").Top = (int)callaza_i_htResize["CALLAZA_ECOD_T"];
                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_ECOD").Left = (int)callaza_i_htResize["CALLAZA_ECOD_L"];

                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LMOD").Top = (int)callaza_i_htResize["CALLAZA_LMOD_T"];
                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LMOD").Left = (int)callaza_i_htResize["CALLAZA_LMOD_L"];

                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_CMOD").Top = (int)callaza_i_htResize["CALLAZA_CMOD_T"];
                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_CMOD").Left = (int)callaza_i_htResize["CALLAZA_CMOD_L"];

                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_BMOD").Top = (int)callaza_i_htResize["CALLAZA_BMOD_T"];
                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_BMOD").Left = (int)callaza_i_htResize["CALLAZA_BMOD_L"];

                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LKM1").Top = (int)callaza_i_htResize["CALLAZA_LKM1_T"];
                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LKM1").Left = (int)callaza_i_htResize["CALLAZA_LKM1_L"];

                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_EKM1").Top = (int)callaza_i_htResize["CALLAZA_EKM1_T"];
                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_EKM1").Left = (int)callaza_i_htResize["CALLAZA_EKM1_L"];

                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LCDO").Top = (int)callaza_i_htResize["CALLAZA_LCDO_T"];
                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LCDO").Left = (int)callaza_i_htResize["CALLAZA_LCDO_L"];

                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_ECDO").Top = (int)callaza_i_htResize["CALLAZA_ECDO_T"];
                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_ECDO").Left = (int)callaza_i_htResize["CALLAZA_ECDO_L"];

                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LMDO").Top = (int)callaza_i_htResize["CALLAZA_LMDO_T"];
                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LMDO").Left = (int)callaza_i_htResize["CALLAZA_LMDO_L"];

                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_CMDO").Top = (int)callaza_i_htResize["CALLAZA_CMDO_T"];
                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_CMDO").Left = (int)callaza_i_htResize["CALLAZA_CMDO_L"];

                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_BMDO").Top = (int)callaza_i_htResize["CALLAZA_BMDO_T"];
                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_BMDO").Left = (int)callaza_i_htResize["CALLAZA_BMDO_L"];

                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LKM2").Top = (int)callaza_i_htResize["CALLAZA_LKM2_T"];
                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LKM2").Left = (int)callaza_i_htResize["CALLAZA_LKM2_L"];

                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_EKM2").Top = (int)callaza_i_htResize["CALLAZA_EKM2_T"];
                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_EKM2").Left = (int)callaza_i_htResize["CALLAZA_EKM2_L"];

                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LKM").Top = (int)callaza_i_htResize["CALLAZA_LKM_T"];
                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LKM").Left = (int)callaza_i_htResize["CALLAZA_LKM_L"];

                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_EKM").Top = (int)callaza_i_htResize["CALLAZA_EKM_T"];
                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_EKM").Left = (int)callaza_i_htResize["CALLAZA_EKM_L"];

                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LXVOD").Top = (int)callaza_i_htResize["CALLAZA_LXVOD_T"];
                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LXVOD").Left = (int)callaza_i_htResize["CALLAZA_LXVOD_L"];

                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_CXVOD").Top = (int)callaza_i_htResize["CALLAZA_CXVOD_T"];
                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_CXVOD").Left = (int)callaza_i_htResize["CALLAZA_CXVOD_L"];

                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LKS").Top = (int)callaza_i_htResize["CALLAZA_LKS_T"];
                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LKS").Left = (int)callaza_i_htResize["CALLAZA_LKS_L"];

                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_CKS").Top = (int)callaza_i_htResize["CALLAZA_CKS_T"];
                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_CKS").Left = (int)callaza_i_htResize["CALLAZA_CKS_L"];



                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_BTACH").Top = (int)callaza_i_htResize["CALLAZA_BTACH_T"];
                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_BTACH").Left = (int)callaza_i_htResize["CALLAZA_BTACH_L"];

                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_ETACH").Top = (int)callaza_i_htResize["CALLAZA_ETACH_T"];
                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_ETACH").Left = (int)callaza_i_htResize["CALLAZA_ETACH_L"];

                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LLT1").Top = (int)callaza_i_htResize["CALLAZA_LLT1_T"];
                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LLT1").Left = (int)callaza_i_htResize["CALLAZA_LLT1_L"];

                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_ELT1").Top = (int)callaza_i_htResize["CALLAZA_ELT1_T"];
                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_ELT1").Left = (int)callaza_i_htResize["CALLAZA_ELT1_L"];

                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_BLT2").Top = (int)callaza_i_htResize["CALLAZA_BLT2_T"];
                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_BLT2").Left = (int)callaza_i_htResize["CALLAZA_BLT2_L"];

                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LLT2").Top = (int)callaza_i_htResize["CALLAZA_LLT2_T"];
                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LLT2").Left = (int)callaza_i_htResize["CALLAZA_LLT2_L"];

                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_ELT2").Top = (int)callaza_i_htResize["CALLAZA_ELT2_T"];
                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_ELT2").Left = (int)callaza_i_htResize["CALLAZA_ELT2_L"];

                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LLT3").Top = (int)callaza_i_htResize["CALLAZA_LLT3_T"];
                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LLT3").Left = (int)callaza_i_htResize["CALLAZA_LLT3_L"];

                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_ELT3").Top = (int)callaza_i_htResize["CALLAZA_ELT3_T"];
                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_ELT3").Left = (int)callaza_i_htResize["CALLAZA_ELT3_L"];

                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_BDOK").Top = (int)callaza_i_htResize["CALLAZA_BDOK_T"];
                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_BDOK").Left = (int)callaza_i_htResize["CALLAZA_BDOK_L"];

                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_BDEL").Top = (int)callaza_i_htResize["CALLAZA_BDEL_T"];
                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_BDEL").Left = (int)callaza_i_htResize["CALLAZA_BDEL_L"];
                }
                else
                {
                    // Capture pass, run on the first resize only. Every UID restored above must be
                    // captured here under the same key, or its unboxing in the restore pass fails.
                    this.callaza_i_htResize.Add("CALLAZA_LECV_T", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LECV").Top);
                    this.callaza_i_htResize.Add("CALLAZA_LECV_L", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LECV").Left);

                    this.callaza_i_htResize.Add("CALLAZA_EECV_T", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_EECV").Top);
                    this.callaza_i_htResize.Add("CALLAZA_EECV_L", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_EECV").Left);

                    this.callaza_i_htResize.Add("CALLAZA_LZPV_T", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LZPV").Top);
                    this.callaza_i_htResize.Add("CALLAZA_LZPV_L", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LZPV").Left);

                    this.callaza_i_htResize.Add("CALLAZA_EZPV_T", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_EZPV").Top);
                    this.callaza_i_htResize.Add("CALLAZA_EZPV_L", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_EZPV").Left);

                    this.callaza_i_htResize.Add("CALLAZA_LKJ_T", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LKJ").Top);
                    this.callaza_i_htResize.Add("CALLAZA_LKJ_L", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LKJ").Left);

                    this.callaza_i_htResize.Add("CALLAZA_EKJ@_T", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_EKJ@").Top);
                    this.callaza_i_htResize.Add("CALLAZA_EKJ@_L", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_EKJ@").Left);

                    this.callaza_i_htResize.Add("CALLAZA_LHKJ_T", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LHKJ").Top);
                    this.callaza_i_htResize.Add("CALLAZA_LHKJ_L", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LHKJ").Left);

                    this.callaza_i_htResize.Add("CALLAZA_EHKJ_T", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_EHKJ").Top);
                    this.callaza_i_htResize.Add("CALLAZA_EHKJ_L", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_EHKJ").Left);

                    this.callaza_i_htResize.Add("CALLAZA_LZUV_T", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LZUV").Top);
                    this.callaza_i_htResize.Add("CALLAZA_LZUV_L", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LZUV").Left);

                    this.callaza_i_htResize.Add("CALLAZA_EZUV_T", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_EZUV").Top);
                    this.callaza_i_htResize.Add("CALLAZA_EZUV_L", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_EZUV").Left);

                    this.callaza_i_htResize.Add("CALLAZA_LLC_T", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LLC").Top);
                    this.callaza_i_htResize.Add("CALLAZA_LLC_L", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LLC").Left);

                    this.callaza_i_htResize.Add("CALLAZA_ELC_T", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_ELC").Top);
                    this.callaza_i_htResize.Add("CALLAZA_ELC_L", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_ELC").Left);

                    this.callaza_i_htResize.Add("CALLAZA_LDJ_T", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LDJ").Top);
                    this.callaza_i_htResize.Add("CALLAZA_LDJ_L", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LDJ").Left);

                    this.callaza_i_htResize.Add("CALLAZA_EDJ_T", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_EDJ").Top);
                    this.callaza_i_htResize.Add("CALLAZA_EDJ_L", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_EDJ").Left);

                    this.callaza_i_htResize.Add("CALLAZA_LUJ_T", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LUJ").Top);
                    this.callaza_i_htResize.Add("CALLAZA_LUJ_L", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LUJ").Left);

                    this.callaza_i_htResize.Add("CALLAZA_CUJ_T", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_CUJ").Top);
                    this.callaza_i_htResize.Add("CALLAZA_CUJ_L", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_CUJ").Left);

                    this.callaza_i_htResize.Add("CALLAZA_BUJ_T", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_BUJ").Top);
                    this.callaza_i_htResize.Add("CALLAZA_BUJ_L", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_BUJ").Left);

                    this.callaza_i_htResize.Add("CALLAZA_LPOR_T", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LPOR").Top);
                    this.callaza_i_htResize.Add("CALLAZA_LPOR_L", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LPOR").Left);

                    this.callaza_i_htResize.Add("CALLAZA_EPOR_T", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_EPOR").Top);
                    this.callaza_i_htResize.Add("CALLAZA_EPOR_L", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_EPOR").Left);

                    this.callaza_i_htResize.Add("CALLAZA_LCOD_T", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LCOD").Top);
                    this.callaza_i_htResize.Add("CALLAZA_LCOD_L", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LCOD").Left);

                    this.callaza_i_htResize.Add("CALLAZA_ECOD_T", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_ECOD").Top);
                    this.callaza_i_htResize.Add("CALLAZA_ECOD_L", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_ECOD").Left);

                    this.callaza_i_htResize.Add("CALLAZA_LMOD_T", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LMOD").Top);
                    this.callaza_i_htResize.Add("CALLAZA_LMOD_L", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LMOD").Left);

                    this.callaza_i_htResize.Add("CALLAZA_CMOD_T", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_CMOD").Top);
                    this.callaza_i_htResize.Add("CALLAZA_CMOD_L", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_CMOD").Left);

                    this.callaza_i_htResize.Add("CALLAZA_BMOD_T", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_BMOD").Top);
                    this.callaza_i_htResize.Add("CALLAZA_BMOD_L", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_BMOD").Left);

                    this.callaza_i_htResize.Add("CALLAZA_LKM1_T", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LKM1").Top);
                    this.callaza_i_htResize.Add("CALLAZA_LKM1_L", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LKM1").Left);

                    this.callaza_i_htResize.Add("CALLAZA_EKM1_T", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_EKM1").Top);
                    this.callaza_i_htResize.Add("CALLAZA_EKM1_L", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_EKM1").Left);

                    this.callaza_i_htResize.Add("CALLAZA_LCDO_T", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LCDO").Top);
                    this.callaza_i_htResize.Add("CALLAZA_LCDO_L", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LCDO").Left);

                    this.callaza_i_htResize.Add("CALLAZA_ECDO_T", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_ECDO").Top);
                    this.callaza_i_htResize.Add("CALLAZA_ECDO_L", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_ECDO").Left);

                    this.callaza_i_htResize.Add("CALLAZA_LMDO_T", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LMDO").Top);
                    this.callaza_i_htResize.Add("CALLAZA_LMDO_L", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LMDO").Left);

                    this.callaza_i_htResize.Add("CALLAZA_CMDO_T", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_CMDO").Top);
                    this.callaza_i_htResize.Add("CALLAZA_CMDO_L", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_CMDO").Left);

                    this.callaza_i_htResize.Add("CALLAZA_BMDO_T", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_BMDO").Top);
                    this.callaza_i_htResize.Add("CALLAZA_BMDO_L", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_BMDO").Left);

                    this.callaza_i_htResize.Add("CALLAZA_LKM2_T", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LKM2").Top);
                    this.callaza_i_htResize.Add("CALLAZA_LKM2_L", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LKM2").Left);

                    this.callaza_i_htResize.Add("CALLAZA_EKM2_T", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_EKM2").Top);
                    this.callaza_i_htResize.Add("CALLAZA_EKM2_L", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_EKM2").Left);

                    this.callaza_i_htResize.Add("CALLAZA_LKM_T", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LKM").Top);
                    this.callaza_i_htResize.Add("CALLAZA_LKM_L", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LKM").Left);

                    this.callaza_i_htResize.Add("CALLAZA_EKM_T", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_EKM").Top);
                    this.callaza_i_htResize.Add("CALLAZA_EKM_L", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_EKM").Left);

                    this.callaza_i_htResize.Add("CALLAZA_LXVOD_T", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LXVOD").Top);
                    this.callaza_i_htResize.Add("CALLAZA_LXVOD_L", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LXVOD").Left);

                    this.callaza_i_htResize.Add("CALLAZA_CXVOD_T", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_CXVOD").Top);
                    this.callaza_i_htResize.Add("CALLAZA_CXVOD_L", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_CXVOD").Left);

                    this.callaza_i_htResize.Add("CALLAZA_LKS_T", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LKS").Top);
                    this.callaza_i_htResize.Add("CALLAZA_LKS_L", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LKS").Left);

                    this.callaza_i_htResize.Add("CALLAZA_CKS_T", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_CKS").Top);
                    this.callaza_i_htResize.Add("CALLAZA_CKS_L", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_CKS").Left);



                    this.callaza_i_htResize.Add("CALLAZA_BTACH_T", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_BTACH").Top);
                    this.callaza_i_htResize.Add("CALLAZA_BTACH_L", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_BTACH").Left);

                    this.callaza_i_htResize.Add("CALLAZA_ETACH_T", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_ETACH").Top);
                    this.callaza_i_htResize.Add("CALLAZA_ETACH_L", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_ETACH").Left);

                    this.callaza_i_htResize.Add("CALLAZA_LLT1_T", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LLT1").Top);
                    this.callaza_i_htResize.Add("CALLAZA_LLT1_L", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LLT1").Left);

                    this.callaza_i_htResize.Add("CALLAZA_ELT1_T", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_ELT1").Top);
                    this.callaza_i_htResize.Add("CALLAZA_ELT1_L", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_ELT1").Left);

                    this.callaza_i_htResize.Add("CALLAZA_BLT2_T", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_BLT2").Top);
                    this.callaza_i_htResize.Add("CALLAZA_BLT2_L", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_BLT2").Left);

                    this.callaza_i_htResize.Add("CALLAZA_LLT2_T", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LLT2").Top);
                    this.callaza_i_htResize.Add("CALLAZA_LLT2_L", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LLT2").Left);

                    this.callaza_i_htResize.Add("CALLAZA_ELT2_T", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_ELT2").Top);
                    this.callaza_i_htResize.Add("CALLAZA_ELT2_L", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_ELT2").Left);

                    this.callaza_i_htResize.Add("CALLAZA_LLT3_T", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LLT3").Top);
                    this.callaza_i_htResize.Add("CALLAZA_LLT3_L", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LLT3").Left);

                    this.callaza_i_htResize.Add("CALLAZA_ELT3_T", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_ELT3").Top);
                    this.callaza_i_htResize.Add("CALLAZA_ELT3_L", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_ELT3").Left);

                    this.callaza_i_htResize.Add("CALLAZA_BDOK_T", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_BDOK").Top);
                    this.callaza_i_htResize.Add("CALLAZA_BDOK_L", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_BDOK").Left);

                    this.callaza_i_htResize.Add("CALLAZA_BDEL_T", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_BDEL").Top);
                    this.callaza_i_htResize.Add("CALLAZA_BDEL_L", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_BDEL").Left);

                    // Original positions of items are stored.
                    this.callaza_i_bResize = true;
                }
            }
            catch { }
            finally
            {
                // The form is unfrozen only when this call froze it, so the capture pass never
                // toggles freezing.
                if (bFreeze)
                {
                    this.CALLAZA_p_SboForm.Freeze(false);
                }
            }
            base.CALLAZA_m_FORM_RESIZE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Po aktivovaní formulára.
        /// </summary>
        /// <param name="pVal">ItemEvent.</param>
        /// <param name="BubbleEvent">Prebublá udalosť až do SBO Application.</param>
        protected override void CALLAZA_m_FORM_ACTIVATE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            // Currently active form.
            this.CALLAZA_p_AddOn.CALLAZA_p_CurrentFormName = this.callaza_i_sFormName;

            // Reloads the last drive only when callaza_i_bExistVS was changed through
            // CALLAZA_p_ExistVS after the last reload.
            if (this.callaza_i_bExistVS != this.callaza_i_bExistVSPrev)
            {
                this.CALLAZA_m_NastavNaPoslJazdu(this.callaza_i_sIDVozidlo);
            }

            base.CALLAZA_m_FORM_ACTIVATE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }


        /// <summary>
        /// Zmena položky COMBO / VALUE SELECT.
        /// </summary>
        /// <param name="pVal">ItemEvent.</param>
        /// <param name="BubbleEvent">Prebublá udalosť až do SBO Application.</param>
        protected override void CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            // Save into value of Item.
            if (pVal.ItemChanged)
            {
                // Marks the combo's value as changed, as the validate handler does for edit
                // fields, so that combo edits are tracked the same way.
                this.CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged = true;
            }

            base.CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Po kliku na položku.
        /// </summary>
        /// <param name="pVal">ItemEvent.</param>
        /// <param name="BubbleEvent">Prebublá udalosť až do SBO Application.</param>
        protected override void CALLAZA_m_CLICK_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            switch (pVal.ItemUID)
            {
                case "CALLAZA_MKJ":
                    // Only a click in column Col0 of a data row, with the form in OK mode, moves
                    // the form to that drive. In add or update mode the pending edits are kept.
                    if (pVal.Row > 0 && pVal.ColUID == "Col0" && pVal.FormMode == (int)BoFormMode.fm_OK_MODE)
                    {
                        this.CALLAZA_p_SboForm.Freeze(true);
                        // Matrix rows are 1-based and data supply records are 0-based, so clicking
                        // row 3 shows record 2.
                        this.CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshItemsValues(pVal.Row - 1);
                        this.CALLAZA_p_SboForm.Freeze(false);
                        this.CALLAZA_p_SboForm.Update();
                        // Takes a new snapshot of the shown drive's document link for later saves.
                        this.CALLAZA_m_GetNakDokParams(this.CALLAZA_p_SboForm);
                    }
                    break;

                case "CALLAZA_BDOK":
                    this.CALLAZA_m_ACTIVATENakup();
                    break;

                case "CALLAZA_BDEL":
                    this.CALLAZA_m_ZrusNakup();
                    break;

                case "CALLAZA_BVS":
                    // The drive list form opens only in OK mode, so no unsaved edits are left
                    // behind.
                    if (pVal.FormMode == (int)BoFormMode.fm_OK_MODE)
                    {
                        this.CALLAZA_m_ACTIVATEJazdyVS();
                    }
                    break;
            }

            base.CALLAZA_m_CLICK_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Zmena položky.
        /// </summary>
        /// <param name="pVal">ItemEvent.</param>
        /// <param name="BubbleEvent">Prebublá udalosť až do SBO Application.</param>
        protected override void CALLAZA_m_VALIDATE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            // The event is allowed by default. A malformed time below sets this to false, which
            // also skips the base validate handler.
            BubbleEvent = true;

            // Save into value of Item.
            if (pVal.ItemChanged)
            {
                this.CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged = true;
            }

            string sValue;
            int hodA, minA;

            switch (pVal.ItemUID)
            {
                case "CALLAZA_ECOD":
                case "CALLAZA_ECDO":
                    sValue = this.CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_Value.Trim();
                    // Times typed without a colon are normalized: four digits such as "1230"
                    // become "12:30", and three digits such as "930" become "09:30". Any other
                    // length is refused.
                    if (sValue.IndexOf(":") < 0)
                    {
                        switch (sValue.Length)
                            // Formát HHMM
                        {
                            case 4: sValue = sValue.Substring(0, 2) + ":" + sValue.Substring(2, 2);
                                this.CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_Value = sValue;
                                break;
                            case 3: sValue = "0" + sValue.Substring(0, 1) + ":" + sValue.Substring(1, 2);
                                this.CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_Value = sValue;
                                break;
                            default: BubbleEvent = false;
                                break;
                        }
                    }
                    else
                        // Formát H:MM
                    {
                        // With a colon, five characters such as "09:30" are kept, and four such as
                        // "9:30" get a leading zero. Other lengths are refused. Hour and minute
                        // ranges are checked later in CALLAZA_m_ValidateJazdaBJ.
                        switch (sValue.Length)
                        {
                            case 5: break;
                            case 4: sValue = "0" + sValue;
                                this.CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_Value = sValue;
                                break;
                            default: BubbleEvent = false;
                                break;
                        }
                    }

                    break;

                case "CALLAZA_EKM2":
                case "CALLAZA_EKM":
                    if (pVal.ItemChanged)
                    {
                        // hodA holds the start odometer CALLAZA_EKM1 and minA holds the typed
                        // field. Example with EKM1 1200: when kspvn is "2", a distance of 35 gives
                        // EKM2 1235; otherwise an end reading of 1235 gives a distance of 35.
                        // While CALLAZA_ETACH is "Y" (odometer replacement), nothing is derived
                        // and both fields are typed.
                        hodA = this.CALLAZA_m_ParseInt(this.CALLAZA_p_Items["CALLAZA_EKM1"].CALLAZA_p_Value);
                        if (this.callaza_i_bKSPVN_2)
                        {
                            minA = this.CALLAZA_m_ParseInt(this.CALLAZA_p_Items["CALLAZA_EKM"].CALLAZA_p_Value);

                            if (this.CALLAZA_p_Items["CALLAZA_ETACH"].CALLAZA_p_ValueConverted != "Y")
                            {
                                this.CALLAZA_p_Items["CALLAZA_EKM2"].CALLAZA_p_ValueConverted = (hodA + minA).ToString();
                            }
                        }
                        else
                        {
                            minA = this.CALLAZA_m_ParseInt(this.CALLAZA_p_Items["CALLAZA_EKM2"].CALLAZA_p_Value);

                            if (this.CALLAZA_p_Items["CALLAZA_ETACH"].CALLAZA_p_ValueConverted != "Y")
                            {
                                this.CALLAZA_p_Items["CALLAZA_EKM"].CALLAZA_p_ValueConverted = (minA - hodA).ToString();
                            }
                        }
                    }
                    break;
            }

            if (BubbleEvent)
            {
                base.CALLAZA_m_VALIDATE_BeforeActionFALSE(ref pVal, out BubbleEvent);
            }
        }

        /// <summary>
        /// Po kliku na tlačidlo v ponuke alebo na ikonu v Toolbar.
        /// </summary>
        /// <param name="pVal">ItemEvent.</param>
        /// <param name="BubbleEvent">Prebublá udalosť až do SBO Application.</param>
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            // Before-action handler. Any branch may set BubbleEvent to false, which skips the base
            // handler and stops SAP's own processing of the press.
            BubbleEvent = true;

            switch (pVal.ItemUID)
            {
                case "CALLAZA_NDOK":
                    // Opens the journal posting linked from the CALLAZA_NDOK link item.
                    this.CALLAZA_p_Bussiness.CALLAZA_m_LinkToBObject(this.CALLAZA_p_SboForm, pVal.ItemUID, BoLinkedObject.lf_JournalPosting);
                    break;

                case "CALLAZA_BUJ":
                    this.callaza_i_sKodCiselnika = "XUJ";
                    // The button UID is turned into its combo UID by swapping the prefix, for
                    // example CALLAZA_BUJ into CALLAZA_CUJ. That combo is the item the code list
                    // form targets.
                    this.callaza_i_sItemCiselnika = pVal.ItemUID.Replace("CALLAZA_B", "CALLAZA_C");
                    // The combo's current value is stored under the key seeded on load, so the
                    // current selection is available to the code list form.
                    this.callaza_i_htItemsCiselnika[this.callaza_i_sKodCiselnika + ":CALLAZA_CUJ"] = this.CALLAZA_p_Items["CALLAZA_CUJ"].CALLAZA_p_Value;
                    this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDCIS", this, true);
                    break;

                case "CALLAZA_BMOD":
                case "CALLAZA_BMDO":
                    // Both place buttons use code list "XM" and store both place values, whichever
                    // button was pressed. Only the target item differs between them.
                    this.callaza_i_sKodCiselnika = "XM";
                    this.callaza_i_sItemCiselnika = pVal.ItemUID.Replace("CALLAZA_B", "CALLAZA_C");
                    this.callaza_i_htItemsCiselnika[this.callaza_i_sKodCiselnika + ":CALLAZA_CMOD"] = this.CALLAZA_p_Items["CALLAZA_CMOD"].CALLAZA_p_Value;
                    this.callaza_i_htItemsCiselnika[this.callaza_i_sKodCiselnika + ":CALLAZA_CMDO"] = this.CALLAZA_p_Items["CALLAZA_CMDO"].CALLAZA_p_Value;
                    this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDCIS", this, true);
                    break;

                case "CALLAZA_BNJ":
                    if (pVal.FormMode == (int)BoFormMode.fm_OK_MODE)
                    {
                        // Adding a drive is allowed only from OK mode. The press keeps bubbling
                        // only when CALLAZA_m_ADDJazdaBJ established a new record and switched to
                        // add mode.
                        BubbleEvent = this.CALLAZA_m_ADDJazdaBJ();
                    }
                    break;

                case "CALLAZA_BZJ":
                    if (pVal.FormMode == (int)BoFormMode.fm_OK_MODE)
                    {
                        // Deleting also requires OK mode. Its result only decides whether the
                        // press keeps bubbling.
                        BubbleEvent = this.CALLAZA_m_DELETEJazdaBJ();
                    }
                    break;

                case "CALLAZA_BLT2":
                    if (pVal.FormMode == (int)BoFormMode.fm_OK_MODE || pVal.FormMode == (int)BoFormMode.fm_UPDATE_MODE)
                    {
                        // Fuel recomputation by norm runs only for a record that is shown (OK or
                        // update mode). It only proposes a value, and the user still has to save.
                        this.CALLAZA_m_VypocetLT2Norma();
                    }
                    break;

                case "CALLAZA_BTACH":
                    if (pVal.FormMode == (int)BoFormMode.fm_OK_MODE || pVal.FormMode == (int)BoFormMode.fm_ADD_MODE || pVal.FormMode == (int)BoFormMode.fm_UPDATE_MODE)
                    {
                        // The odometer replacement toggle works in OK, add and update mode, so it
                        // can be used before a new drive is first saved.
                        this.CALLAZA_m_VymenaTachometra();
                    }
                    break;

                case "1":
                    if (pVal.FormMode == (int)BoFormMode.fm_UPDATE_MODE)
                    {
                        // A save in update mode is validated and written here. Returning false
                        // cancels SAP's own save, so the form stays in update mode with the user's
                        // edits.
                        BubbleEvent = this.CALLAZA_m_MODIFYJazdaBJ_after();
                    }
                    break;
            }

            if (BubbleEvent)
            {
                base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
            }
        }

        /// <summary>
        /// Po kliku na tlačidlo v ponuke alebo na ikonu v Toolbar.
        /// </summary>
        /// <param name="pVal">ItemEvent.</param>
        /// <param name="BubbleEvent">Prebublá udalosť až do SBO Application.</param>
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            switch (pVal.ItemUID)
            {
                case "1":
                    if (pVal.FormMode == (int)BoFormMode.fm_ADD_MODE)
                    {
                        // Add mode is saved after the press, because the record already exists as
                        // an established row and only needs validation and an update.
                        this.CALLAZA_m_ADDJazdaBJ_after();
                    }
                    break;
            }

            base.CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);

            // The refresh after an update-mode save waits until the base handler has finished
            // processing the press.
            if (this.callaza_i_bUpdated)
            {
                this.callaza_i_bUpdated = false;
                this.CALLAZA_m_RefreshForm("M");
            }
        }

        /// <summary>
        /// Po zavretí formulára.
        /// </summary>
        /// <param name="pVal">ItemEvent.</param>
        /// <param name="BubbleEvent">Prebublá udalosť až do SBO Application.</param>
        protected override void CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            // Clears the caller link that was set when the drive list form was opened.
            this.CALLAZA_p_CallerForm = null;

            // A record established by the add button but never saved is deleted, so abandoning add
            // mode leaves no empty drive row.
            if (this.CALLAZA_p_FormDataProcess.CALLAZA_p_RecordOnlyEstablished)
            {
                this.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordDelete(this.callaza_i_sUserTableName,
                    this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
            }

            // callaza_i_sKAT is not reassigned in this class, so on close the parent receives the
            // current value of the drive-existence flag.
            if (this.callaza_i_sKAT == "N")
            {
                this.callaza_i_clsFDHKN.CALLAZA_p_ExistVS = callaza_i_bExistVS;
            }

            base.CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        #endregion

        #region Form functions

        #region Functions by mode of form

        /// <summary>
        /// Načítanie formulára.
        /// </summary>
        private void CALLAZA_m_LoadForm()
        {
            try
            {
                this.CALLAZA_p_AddOn.CALLAZA_p_CurrentFormName = callaza_i_sFormName;

                if (!this.CALLAZA_p_SboForm.Selected)
                {
                    this.CALLAZA_p_SboForm.Select();
                }

                // Decimal settings must be read before any rounding or number formatting in saves
                // and in the norm recomputation.
                this.CALLAZA_p_Bussiness.CALLAZA_m_GetAdminInfo("TotalsAccuracy", ref this.callaza_i_sSumDec);
                this.CALLAZA_p_Bussiness.CALLAZA_m_GetAdminInfo("PriceAccuracy", ref this.callaza_i_sPriceDec);
                this.CALLAZA_p_Bussiness.CALLAZA_m_GetAdminInfo("AccuracyofQuantities", ref this.callaza_i_sQtyDec);
                this.CALLAZA_p_Bussiness.CALLAZA_m_GetAdminInfo("RateAccuracy", ref this.callaza_i_sRateDec);

                // The display-only vehicle and ZPV values come from the parent's parameters. A
                // missing key throws here and aborts the load.
                this.CALLAZA_p_Items["CALLAZA_EECV"].CALLAZA_p_ValueConverted = this.callaza_i_clsFDHKN.CALLAZA_p_Params["CALLAZA_p_ECV"].ToString();
                this.CALLAZA_p_Items["CALLAZA_EZPV"].CALLAZA_p_ValueConverted = this.callaza_i_clsFDHKN.CALLAZA_p_Params["CALLAZA_p_ZPV"].ToString();

                this.CALLAZA_p_Bussiness.CALLAZA_m_SetItemDisplayDesc("CALLAZA_CXVOD");
                // The category combo gets the two codes P and R. They choose between the parent's
                // CALLAZA_p_NormaP and CALLAZA_p_NormaR in saves and in the recomputation, and
                // their captions are localized texts.
                this.CALLAZA_p_Items["CALLAZA_CKS"].CALLAZA_p_SboComboBox.ValidValues.Add("P",
                    CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_LoadForm_04"));
                this.CALLAZA_p_Items["CALLAZA_CKS"].CALLAZA_p_SboComboBox.ValidValues.Add("R",
                    CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_LoadForm_05"));


                // This setting row decides which odometer field is typed. With no row,
                // callaza_i_bKSPVN_2 keeps its default false.
                CALLAZA_DataSupply clsDataSupply = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(this.callaza_i_sSelectNAS_FDZUVKN);
                if (clsDataSupply.CALLAZA_p_Rows.Count > 0)
                {
                    this.callaza_i_bKSPVN_2 = clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["kspvn"].CALLAZA_p_Value == "2";
                }
                clsDataSupply.Dispose();

                // The typed field becomes mandatory and enabled, and the derived field optional
                // and disabled, to match the derivation in the validate handler.
                if (this.callaza_i_bKSPVN_2)
                {
                    this.CALLAZA_p_Items["CALLAZA_EKM2"].CALLAZA_p_Mandatory = false;
                    this.CALLAZA_p_Items["CALLAZA_EKM2"].CALLAZA_p_MandatoryErrMsg = "";
                    this.CALLAZA_p_Items["CALLAZA_EKM"].CALLAZA_p_Mandatory = true;
                    this.CALLAZA_p_Items["CALLAZA_EKM"].CALLAZA_p_MandatoryErrMsg =
                        CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_LoadForm_08") + ":";
                    this.CALLAZA_m_SwitchItemEnable("CALLAZA_EKM2", false);
                    this.CALLAZA_m_SwitchItemEnable("CALLAZA_EKM", true);
                }
                else
                {
                    this.CALLAZA_p_Items["CALLAZA_EKM2"].CALLAZA_p_Mandatory = true;
                    this.CALLAZA_p_Items["CALLAZA_EKM2"].CALLAZA_p_MandatoryErrMsg =
                        CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_LoadForm_07") + ":";
                    this.CALLAZA_p_Items["CALLAZA_EKM"].CALLAZA_p_Mandatory = false;
                    this.CALLAZA_p_Items["CALLAZA_EKM"].CALLAZA_p_MandatoryErrMsg = "";
                    this.CALLAZA_m_SwitchItemEnable("CALLAZA_EKM2", true);
                    this.CALLAZA_m_SwitchItemEnable("CALLAZA_EKM", false);
                }

                // The keys are added with Add, which throws on a duplicate key, so the load must
                // run only once per form instance. Later code writes through the indexer.
                this.callaza_i_htItemsCiselnika.Add("XM:CALLAZA_CMOD", "");
                this.callaza_i_htItemsCiselnika.Add("XM:CALLAZA_CMDO", "");
                this.callaza_i_htItemsCiselnika.Add("XUJ:CALLAZA_CUJ", "");

                // All six toolbar icon switches are turned off. Records are reached through the
                // matrix and this form's own buttons.
                this.CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);

                // Without a ZPV, the matrix and the data supply stay empty, callaza_i_bExistZPV
                // stays false, and only the header values are shown.
                if (this.callaza_i_sIDZPV != "")
                {
                    callaza_i_bExistZPV = true;

                    callaza_i_clsMatrixKJ = this.CALLAZA_p_Matrixes["CALLAZA_MKJ"];
                    callaza_i_clsMatrixKJ.CALLAZA_m_Clear();

                    // The matrix and the data supply are both filtered by vehicle ID and ZPV ID.
                    // Their row orders must match, because a click on row n shows record n - 1.
                    string sSelectMtx = this.callaza_i_sSelectMtxKJ.Replace("callaza_parameter1", this.callaza_i_sIDVozidlo);
                    sSelectMtx = sSelectMtx.Replace("callaza_parameter2", this.callaza_i_sIDZPV);
                    callaza_i_clsMatrixKJ.CALLAZA_m_SetMatrixFromDataSupply(sSelectMtx);
                    // The first row is highlighted to match the first record that the data supply
                    // shows.
                    if (callaza_i_clsMatrixKJ.CALLAZA_p_SboMatrix.RowCount > 0)
                    {
                        callaza_i_clsMatrixKJ.CALLAZA_p_SboMatrix.SelectRow(1, true, false);
                    }

                    string sSelectJazda = this.callaza_i_sSelectKJ.Replace("callaza_parameter1", this.callaza_i_sIDVozidlo);
                    sSelectJazda = sSelectJazda.Replace("callaza_parameter2", this.callaza_i_sIDZPV);
                    this.CALLAZA_p_FormDataSupply.CALLAZA_m_GetDataSupply(sSelectJazda);
                    this.CALLAZA_p_FormDataSupply.CALLAZA_p_AlwaysRefreshRecord = true;
                    if (this.CALLAZA_p_FormDataSupply.CALLAZA_p_RecordCount > 0)
                    {
                        this.CALLAZA_p_FormDataSupply.CALLAZA_m_MoveFirst();
                    }

                    // Takes the document-link snapshot of the shown drive, then loads the ZPV
                    // header and the closed state of the preceding ZPV, which the add button
                    // checks.
                    this.CALLAZA_m_GetNakDokParams(this.CALLAZA_p_SboForm);
                    this.CALLAZA_m_NastavZPV(this.callaza_i_sIDVozidlo, this.callaza_i_sIDZPV);
                }

                // Runs whether or not a ZPV was given, so callaza_i_iPor, callaza_i_sIDJazda and
                // callaza_i_bExistVS reflect the vehicle's last drive.
                this.CALLAZA_m_NastavNaPoslJazdu(this.callaza_i_sIDVozidlo);

                this.CALLAZA_m_ModeOk();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Odpálenie formulára pridania jazdy.
        /// </summary>
        /// <returns>Povolenie vykonania akcie. Pri nepovolení a následnom zobrazení okna je stačí volať v BeforeAction=false.</returns>
        private bool CALLAZA_m_ADDJazdaBJ()
        {
            // Checks in this order: the vehicle has a drive, a ZPV is present, the previous ZPV is
            // closed, and the parent's Uct and Kon are both "N". Each failure shows its own
            // localized message and returns false. On success the form is reset, prefilled from
            // the previous drive, and an empty row is established so add mode has a primary key.
            bool bFind = false;

            if (this.callaza_i_bExistVS)
            {
                if (this.callaza_i_bExistZPV)
                {
                if (this.callaza_i_bUzavZPVPrev)
                {
                    try
                    {
                        bool bHotovo = false;
                        //Test of enable for new drive.
                        if (this.callaza_i_clsFDHKN.CALLAZA_p_Params["CALLAZA_p_Uct"].ToString() == "N")
                        {
                            if (this.callaza_i_clsFDHKN.CALLAZA_p_Params["CALLAZA_p_Kon"].ToString() == "N")
                            {
                                //Try to set up ID and ilRow of last drive and last drive right now.
                                //If the last drive stays the same, then new drive is allowed.
                                this.CALLAZA_m_NastavNaPoslJazdu(this.callaza_i_sIDVozidlo);
                                string sIDJazda;
                                int ilPor;
                                this.CALLAZA_m_NastavNaPoslJazduZPV(this.callaza_i_sIDVozidlo, this.callaza_i_sIDZPV, out sIDJazda, out ilPor);
                                if (sIDJazda == "" || sIDJazda == this.callaza_i_sIDJazda)
                                {
                                    bHotovo = true;
                                }

                                // Reaching this point also means the parent's Uct and Kon were
                                // both "N".
                                if (bHotovo)
                                {
                                    // Resets fields.
                                    this.CALLAZA_m_ResetItems();

                                    // After the reset, CALLAZA_EKJ@ is empty, so this call clears
                                    // the document-link snapshot.
                                    this.CALLAZA_m_GetNakDokParams(this.CALLAZA_p_SboForm);

                                    // Statuses of the vehicle before new drive.
                                    System.Collections.Hashtable htPredch = new System.Collections.Hashtable();

                                    // Previous states are read for the vehicle's last order
                                    // number. If no such drive is found, a message is shown and
                                    // nothing is prefilled or established.
                                    bool bHotov = this.CALLAZA_m_DajPoslStavy(this.callaza_i_sIDVozidlo,
                                        this.callaza_i_iPor,
                                        ref htPredch);
                                    if (bHotov)
                                    {
                                        this.CALLAZA_p_Items["CALLAZA_EZUV"].CALLAZA_p_ValueConverted = this.callaza_i_sIDVozidlo;
                                        this.CALLAZA_p_Items["CALLAZA_EHKJ"].CALLAZA_p_ValueConverted = this.callaza_i_sIDZPV;

                                        // An empty xvod in the ZPV row leaves the combo in its
                                        // reset state.
                                        if (this.callaza_i_dtRecordHKJ.Rows[0]["xvod"].ToString() != "")
                                        {
                                            this.CALLAZA_p_Items["CALLAZA_CXVOD"].CALLAZA_p_ValueConverted = this.callaza_i_dtRecordHKJ.Rows[0]["xvod"].ToString();
                                        }

                                        // The first drive of this ZPV starts from the ZPV's own
                                        // date and place. Later drives continue from the previous
                                        // drive's end date, end place and uj value.
                                        if (sIDJazda == "")
                                        {
                                            this.CALLAZA_p_Items["CALLAZA_EDJ"].CALLAZA_p_ValueConverted =
                                                this.callaza_i_dtRecordHKJ.Rows[0]["dod"].ToString();
                                            this.CALLAZA_p_Items["CALLAZA_CMOD"].CALLAZA_p_ValueConverted =
                                                this.callaza_i_dtRecordHKJ.Rows[0]["mod"].ToString();
                                            this.CALLAZA_p_Items["CALLAZA_CUJ"].CALLAZA_p_ValueConverted = "";
                                        }
                                        else
                                        {
                                            this.CALLAZA_p_Items["CALLAZA_EDJ"].CALLAZA_p_ValueConverted =
                                                htPredch["ddo"].ToString();
                                            this.CALLAZA_p_Items["CALLAZA_CMOD"].CALLAZA_p_ValueConverted =
                                                htPredch["mdo"].ToString();
                                            this.CALLAZA_p_Items["CALLAZA_CUJ"].CALLAZA_p_ValueConverted =
                                                htPredch["uj"].ToString();
                                        }
                                        // The start odometer and start fuel take the previous
                                        // drive's end values (km2 and lt2).
                                        this.CALLAZA_p_Items["CALLAZA_EKM1"].CALLAZA_p_ValueConverted = htPredch["km2"].ToString();
                                        this.CALLAZA_p_Items["CALLAZA_ELT1"].CALLAZA_p_ValueConverted = htPredch["lt2"].ToString();
                                        this.CALLAZA_p_Items["CALLAZA_ELC"].CALLAZA_p_ValueConverted =
                                            this.CALLAZA_p_AddOn.CALLAZA_p_LocalCurrency;

                                        // A new drive always starts without odometer replacement.
                                        this.CALLAZA_p_Items["CALLAZA_ETACH"].CALLAZA_p_ValueConverted = "N";

                                        // Cleared so that no existing drive ID is tied to the new,
                                        // still unsaved record.
                                        this.callaza_i_sIDJazda = "";

                                        string sPrimaryKeyItem = "";
                                        // Creates the row at once from the changed items to obtain
                                        // a primary key. If the user leaves add mode without
                                        // saving, the close handler deletes this row.
                                        CALLAZA_RecordResult clsResult =
                                            this.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordEstablish(
                                                this.callaza_i_sUserTableName,
                                                out sPrimaryKeyItem,
                                                this.CALLAZA_p_ItemsChanged, null);

                                        if (clsResult.CALLAZA_p_IsError)
                                        {
                                            this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(
                                                clsResult.CALLAZA_p_ErrorDescription,
                                                1, "", "", "");
                                        }
                                        else
                                        {
                                            this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value = sPrimaryKeyItem;

                                            // Focus goes to the drive date before the form
                                            // switches to add mode.
                                            this.CALLAZA_p_Items["CALLAZA_EDJ"].CALLAZA_m_Click();

                                            this.CALLAZA_m_ModeAdd();

                                            bFind = true;
                                        }
                                    }
                                }
                                else
                                {
                                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_ADDJazdaBJ_01");
                                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                                }
                            }
                            else
                            {
                                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_ADDJazdaBJ_04");
                                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                            }
                        }
                        else
                        {
                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_ADDJazdaBJ_03");
                            this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                        }
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                }
                else
                {
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_ADDJazdaBJ_06");
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                }
                }
                else
                {
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_ADDJazdaBJ_05");
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                }
            }
            else
            {
                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_ADDJazdaBJ_02");
                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
            }

            return bFind;
        }

        /// <summary>
        /// Posle po pridaní jazdy.
        /// </summary>
        /// <returns>Je true ak sa vstup podarilo uložiť.</returns>
        private bool CALLAZA_m_ADDJazdaBJ_after()
        {
            // Saves the established record in steps: mandatory check, check that the last order
            // number has not moved, validation against the previous drive, derived price and norm,
            // then update. A failure after the update attempt rolls back and removes the
            // established row.
            bool bFind = false;

            try
            {
                string sErrMessage = "";

                if (this.CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(out sErrMessage))
                {
                    //Preventing simultaneous modification of the current and previous drives.
                    int iPorAkt;
                    // If another drive was added after add mode began, the vehicle's last order
                    // number moves on. This save then writes nothing and shows no message.
                    iPorAkt = this.callaza_i_iPor;

                    this.CALLAZA_m_NastavNaPoslJazdu(this.callaza_i_sIDVozidlo);

                    System.Collections.Hashtable htPredch = new System.Collections.Hashtable();
                    System.Collections.Hashtable htNasl = new System.Collections.Hashtable();

                    if (iPorAkt == this.callaza_i_iPor)
                    {
                        // We collect data about the previous drive.
                        if (this.CALLAZA_m_DajPoslStavy(this.callaza_i_sIDVozidlo,
                                this.callaza_i_iPor,
                                ref htPredch))
                        {
                            // We found data.
                            // Validate drive.
                            if (this.CALLAZA_m_ValidateJazdaBJ(out sErrMessage, htPredch, htNasl))
                            {
                                // The norm is chosen by the category combo, and any value other
                                // than P or R leaves it at 0. It is then rounded to RateAccuracy
                                // decimals.
                                decimal hsn = 0;
                                switch (CALLAZA_p_Items["CALLAZA_CKS"].CALLAZA_p_Value)
                                {
                                    case "P":
                                        hsn = CALLAZA_m_ParseDecimal(callaza_i_clsFDHKN.CALLAZA_p_Params["CALLAZA_p_NormaP"].ToString());
                                        break;
                                    case "R":
                                        hsn = CALLAZA_m_ParseDecimal(callaza_i_clsFDHKN.CALLAZA_p_Params["CALLAZA_p_NormaR"].ToString());
                                        break;
                                }
                                hsn = CALLAZA_p_Bussiness.CALLAZA_m_ZaokruhliMatematicky(hsn, CALLAZA_m_ParseInt(callaza_i_sRateDec));

                                decimal pl = CALLAZA_m_ParseDecimal(this.CALLAZA_p_Items["CALLAZA_EPL"].CALLAZA_p_ValueConverted);
                                decimal psk = CALLAZA_m_ParseDecimal(this.CALLAZA_p_Items["CALLAZA_EPSK"].CALLAZA_p_ValueConverted);

                                // The unit price is the purchase amount divided by the quantity,
                                // rounded to PriceAccuracy; for example EPSK 50.00 and EPL 40 give
                                // 1.25. With no quantity the price stays 0 and no division
                                // happens.
                                decimal jc = 0;
                                if (pl > 0)
                                {
                                    jc = psk / pl;
                                    jc = CALLAZA_p_Bussiness.CALLAZA_m_ZaokruhliMatematicky(jc, CALLAZA_m_ParseInt(callaza_i_sPriceDec));
                                }

                                this.CALLAZA_p_Items["CALLAZA_EJC"].CALLAZA_p_ValueConverted = jc.ToString();
                                this.CALLAZA_p_Items["CALLAZA_EHS"].CALLAZA_p_ValueConverted = hsn.ToString();
                                // A new drive is written with EUCT "N" and the next order number;
                                // for example, a last order of 7 gives EPOR 8.
                                this.CALLAZA_p_Items["CALLAZA_EUCT"].CALLAZA_p_ValueConverted = "N";
                                this.CALLAZA_p_Items["CALLAZA_EPOR"].CALLAZA_p_ValueConverted = (this.callaza_i_iPor + 1).ToString();

                                // A DI transaction is opened only when fuel was bought, so
                                // flagging the document line and writing the drive commit or roll
                                // back together. This flags the line currently held in the form's
                                // CPOT, EPDE and EPLN items. Without fuel, the update runs outside
                                // a transaction.
                                if (pl > 0)
                                {
                                    this.CALLAZA_p_SboCompany.StartTransaction();

                                    this.CALLAZA_m_ModifyNakDok("Y", false, this.CALLAZA_p_SboForm);
                                }

                                CALLAZA_RecordResult clsResult =
                                    this.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(
                                        this.callaza_i_sUserTableName,
                                        this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value,
                                        this.CALLAZA_p_Items, null);
                                if (clsResult.CALLAZA_p_IsError)
                                {
                                    if (this.CALLAZA_p_SboCompany.InTransaction)
                                    {
                                        this.CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_RollBack);
                                    }

                                    // On failure the placeholder row is removed, so no half-filled
                                    // drive remains.
                                    if (this.CALLAZA_p_FormDataProcess.CALLAZA_p_RecordOnlyEstablished)
                                    {
                                        this.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordDelete(this.callaza_i_sUserTableName,
                                            this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
                                    }

                                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(clsResult.CALLAZA_p_ErrorDescription,
                                        1, "", "", "");
                                }
                                else
                                {
                                    if (this.CALLAZA_p_SboCompany.InTransaction)
                                    {
                                        this.CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_Commit);
                                    }

                                    // callaza_i_iPor now points to the new drive, which becomes
                                    // the previous drive for the next add.
                                    this.callaza_i_iPor = CALLAZA_m_ParseInt(this.CALLAZA_p_Items["CALLAZA_EPOR"].CALLAZA_p_ValueConverted);

                                    bFind = true;

                                    // Refresh mode "A" moves to the last record, the one just
                                    // added.
                                    this.CALLAZA_m_RefreshForm("A");
                                }
                            }
                            else
                            {
                                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(sErrMessage, 1, "", "", "");
                            }
                        }
                        else
                        {
                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_ADDJazdaBJ_after_01");
                            this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                        }
                    }
                }
                else
                {
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(sErrMessage, 1, "", "", "");
                }
            }
            catch (Exception ex)
            {
                // Any exception rolls back an open transaction and removes the placeholder. The
                // message is shown instead of rethrown.
                if (this.CALLAZA_p_SboCompany.InTransaction)
                {
                    this.CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_RollBack);
                }

                if (this.CALLAZA_p_FormDataProcess.CALLAZA_p_RecordOnlyEstablished)
                {
                    this.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordDelete(this.callaza_i_sUserTableName,
                        this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
                }

                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(ex.Message, 1, "", "", "");
            }

            return bFind;
        }

        /// <summary>
        /// Posle po modifikovaní jazdy.
        /// </summary>
        /// <returns>Je true ak sa vstup podarilo uložiť.</returns>
        private bool CALLAZA_m_MODIFYJazdaBJ_after()
        {
            // Validates and writes an edit of an existing drive. The record needs a key and its
            // mandatory values, the change must be permitted for the drive's state, and the drive
            // is checked against the drives before and after it. The previously linked document
            // line is unflagged and the line now on the form flagged, in one transaction with the
            // drive update.
            bool bFind = false;

            try
            {
                string sErrMessage = "";

                if (this.CALLAZA_m_ExistPrimaryKey(out sErrMessage))
                {
                    if (this.CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(out sErrMessage))
                    {
                        // The drive ID is taken from the form's key item so that the permission
                        // check looks at the drive being edited.
                        this.callaza_i_sIDJazda = this.CALLAZA_p_Items["CALLAZA_EKJ@"].CALLAZA_p_Value;

                        int iPor;
                        // Mode "MBJ" limits changes on closed drives to the item lists in
                        // CALLAZA_m_IbaPovoleneZmenyJazda. iPor receives the drive's order number.
                        if (this.CALLAZA_m_MoznoModifikovatJazdu(this.callaza_i_sIDVozidlo, this.callaza_i_sIDJazda, out iPor, out sErrMessage, "MBJ", this))
                        {
                            System.Collections.Hashtable htPredch = new System.Collections.Hashtable();
                            System.Collections.Hashtable htNasl = new System.Collections.Hashtable();

                            // The previous drive is the one with order iPor - 1. For a first drive
                            // that is 0, so CALLAZA_m_DajPoslStavy shows its message, returns
                            // false, and the save is not bubbled.
                            if (this.CALLAZA_m_DajPoslStavy(this.callaza_i_sIDVozidlo, iPor - 1, ref htPredch))
                            {
                                // We collect data about the following drive.
                                this.CALLAZA_m_NastavNaPoslJazdu(this.callaza_i_sIDVozidlo);
                                if (this.callaza_i_iPor > iPor)
                                {
                                    // A following drive exists only when the vehicle's last order
                                    // number is greater than this drive's. Otherwise htNasl stays
                                    // empty and validation skips the checks against the next
                                    // drive.
                                    htNasl = this.CALLAZA_m_DajNaslStavy(this.callaza_i_sIDVozidlo, iPor + 1);
                                }

                                // We found data.
                                // Validate drive.
                                if (this.CALLAZA_m_ValidateJazdaBJ(out sErrMessage, htPredch, htNasl))
                                {
                                    decimal hsn = 0;
                                    switch (CALLAZA_p_Items["CALLAZA_CKS"].CALLAZA_p_Value)
                                    {
                                        case "P":
                                            hsn = CALLAZA_m_ParseDecimal(callaza_i_clsFDHKN.CALLAZA_p_Params["CALLAZA_p_NormaP"].ToString());
                                            break;
                                        case "R":
                                            hsn = CALLAZA_m_ParseDecimal(callaza_i_clsFDHKN.CALLAZA_p_Params["CALLAZA_p_NormaR"].ToString());
                                            break;
                                    }
                                    hsn = CALLAZA_p_Bussiness.CALLAZA_m_ZaokruhliMatematicky(hsn, CALLAZA_m_ParseInt(callaza_i_sRateDec));

                                    decimal pl = CALLAZA_m_ParseDecimal(this.CALLAZA_p_Items["CALLAZA_EPL"].CALLAZA_p_ValueConverted);
                                    decimal psk = CALLAZA_m_ParseDecimal(this.CALLAZA_p_Items["CALLAZA_EPSK"].CALLAZA_p_ValueConverted);

                                    // The transaction always starts here, so unflagging, flagging
                                    // and the drive update commit or roll back together.
                                    this.CALLAZA_p_SboCompany.StartTransaction();

                                    decimal jc = 0;
                                    if (pl > 0)
                                    {
                                        jc = psk / pl;
                                        jc = CALLAZA_p_Bussiness.CALLAZA_m_ZaokruhliMatematicky(jc, this.CALLAZA_m_ParseInt(callaza_i_sPriceDec));

                                        // Drive is valid.
                                        this.CALLAZA_m_ModifyNakDok("N", true, this.CALLAZA_p_SboForm);
                                        this.CALLAZA_m_ModifyNakDok("Y", false, this.CALLAZA_p_SboForm);
                                    }
                                    else
                                    {
                                        // No fuel: unflags the snapshot line if one was linked,
                                        // otherwise whatever the form fields hold. The link fields
                                        // are then cleared so the saved drive carries no link.
                                        if (callaza_i_sObjType != "")
                                        {
                                            this.CALLAZA_m_ModifyNakDok("N", true, this.CALLAZA_p_SboForm);
                                        }
                                        else
                                        {
                                            this.CALLAZA_m_ModifyNakDok("N", false, this.CALLAZA_p_SboForm);
                                        }

                                        this.CALLAZA_p_Items["CALLAZA_EDOK"].CALLAZA_p_ValueConverted = "";
                                        this.CALLAZA_p_Items["CALLAZA_CPOT"].CALLAZA_p_ValueConverted = "";
                                        this.CALLAZA_p_Items["CALLAZA_EPDE"].CALLAZA_p_ValueConverted = "0";
                                        this.CALLAZA_p_Items["CALLAZA_EPDN"].CALLAZA_p_ValueConverted = "0";
                                        this.CALLAZA_p_Items["CALLAZA_EPLN"].CALLAZA_p_ValueConverted = "0";
                                    }

                                    // The unit price is 0 here when no fuel quantity was entered.
                                    this.CALLAZA_p_Items["CALLAZA_EJC"].CALLAZA_p_ValueConverted = jc.ToString();
                                    this.CALLAZA_p_Items["CALLAZA_EHS"].CALLAZA_p_ValueConverted = hsn.ToString();

                                    CALLAZA_RecordResult clsResult =
                                        this.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(
                                            this.callaza_i_sUserTableName,
                                            this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value,
                                            this.CALLAZA_p_Items, null);

                                    if (clsResult.CALLAZA_p_IsError)
                                    {
                                        if (this.CALLAZA_p_SboCompany.InTransaction)
                                        {
                                            this.CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_RollBack);
                                        }

                                        this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(clsResult.CALLAZA_p_ErrorDescription, 1, "", "", "");
                                    }
                                    else
                                    {
                                        if (this.CALLAZA_p_SboCompany.InTransaction)
                                        {
                                            this.CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_Commit);
                                        }

                                        bFind = true;
                                        // The refresh is left to the after-action handler, which
                                        // runs after the base handler.
                                        this.callaza_i_bUpdated = true;
                                    }
                                }
                                else
                                {
                                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(sErrMessage, 1, "", "", "");
                                }
                            }
                        }
                        else
                        {
                            // Restoring values of form.
                            this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(sErrMessage, 1, "", "", "");
                            // For a refused change, the form values are reloaded from the current
                            // record and the form goes back to OK mode, which discards the edits.
                            this.CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshCurrentItemsValues();
                            this.CALLAZA_m_ModeOk();
                        }
                    }
                    else
                    {
                        this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(sErrMessage, 1, "", "", "");
                    }
                }
                else
                {
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(sErrMessage, 1, "", "", "");
                    // Without a primary key, the form is cleared and set back to OK mode.
                    this.CALLAZA_m_ResetItems();
                    this.CALLAZA_m_ModeOk();
                }
            }
            catch (Exception ex)
            {
                if (this.CALLAZA_p_SboCompany.InTransaction)
                {
                    this.CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_RollBack);
                }
                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(ex.Message, 1, "", "", "");
            }

            return bFind;
        }

        /// <summary>
        /// Test či primary key je vyplnený.
        /// </summary>
        /// <param name="callaza_a_sErrorMessage"></param>
        /// <returns>Je true ak prmary key je vyplnný.</returns>
        public bool CALLAZA_m_ExistPrimaryKey(out string callaza_a_sErrorMessage)
        {
            // Besides testing the key, this keeps callaza_i_sIDJazda in step with the record on
            // the form, or empty when there is none. CALLAZA_m_DELETEJazdaBJ relies on that.
            bool bExistPrimaryKey = false;

            if (this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value == "")
            {
                this.callaza_i_sIDJazda = "";
                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_ExistPrimaryKey_01");
                callaza_a_sErrorMessage = callaza_i_sErrMsg;
            }
            else
            {
                this.callaza_i_sIDJazda = this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value;
                bExistPrimaryKey = true;
                callaza_a_sErrorMessage = "";
            }

            return bExistPrimaryKey;
        }

        #endregion

        #region Search statuses of the vehicle (odometer, fuel level)

        /// <summary>
        /// Status vozidla pred novou jazdou.
        /// </summary>
        /// <param name="callaza_a_sIDVozidlo">ID Vozidla.</param>
        /// <param name="callaza_a_iPor">Poradie predchádzajúceho záznamu knihy jazdy.</param>
        /// <param name="callaza_a_htPredch">HT parametrov z predchádzajucej jazdy.</param>
        /// <returns>Je true ak našiel predchádzajúcu jazdu.</returns>
        private bool CALLAZA_m_DajPoslStavy(string callaza_a_sIDVozidlo, int callaza_a_iPor, ref System.Collections.Hashtable callaza_a_htPredch)
        {
            // Returns true only when a drive with order callaza_a_iPor exists, and the table is
            // cleared first. Order 0 means there is no previous drive: no query runs, the table
            // stays empty, and the message below is shown.
            bool bFind = false;

            callaza_a_htPredch.Clear();

            if (callaza_a_iPor != 0)
            {
                string sSelect = this.callaza_i_sSelectJazdaByPor.Replace("callaza_parameter1", callaza_a_sIDVozidlo);
                sSelect = sSelect.Replace("callaza_parameter2", callaza_a_iPor.ToString());


                CALLAZA_DataSupply clsDataSupply = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(sSelect);
                if (clsDataSupply.CALLAZA_p_Rows.Count > 0)
                {
                    callaza_a_htPredch.Add("id", clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["id"].CALLAZA_p_Value);
                    callaza_a_htPredch.Add("uj", clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["uj"].CALLAZA_p_Value);
                    callaza_a_htPredch.Add("ddo", clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["ddo"].CALLAZA_p_Value);
                    callaza_a_htPredch.Add("cdo", clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["cdo"].CALLAZA_p_Value);
                    callaza_a_htPredch.Add("mdo", clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["mdo"].CALLAZA_p_Value);
                    callaza_a_htPredch.Add("km2", clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["km2"].CALLAZA_p_Value);
                    callaza_a_htPredch.Add("lt2", clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["lt2"].CALLAZA_p_Value);

                    bFind = true;
                }
                else
                {
                    // Not found: defaults are filled in (zero odometer and fuel, empty date, time
                    // "0"), but the method still returns false and shows the message, so callers
                    // stop.
                    callaza_a_htPredch.Add("id", "");
                    callaza_a_htPredch.Add("uj", "");
                    callaza_a_htPredch.Add("ddo", "");
                    callaza_a_htPredch.Add("cdo", "0");
                    callaza_a_htPredch.Add("mdo", "");
                    callaza_a_htPredch.Add("km2", "0");
                    callaza_a_htPredch.Add("lt2", "0");
                }
                clsDataSupply.Dispose();
            }

            if (!bFind)
            {
                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_DajPoslStavy_01");
                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
            }
            return bFind;
        }

        /// <summary>
        /// Status vozidla po novej jazde.
        /// </summary>
        /// <param name="callaza_a_sIDVozidlo">ID Vozidla.</param>
        /// <param name="callaza_a_iPor"></param>
        /// <returns>HT údajmi o jazde.</returns>
        private System.Collections.Hashtable CALLAZA_m_DajNaslStavy(string callaza_a_sIDVozidlo, int callaza_a_iPor)
        {

            // Returns the start values of the drive with order callaza_a_iPor (callers pass the
            // current order + 1). An empty table means there is no following drive.
            System.Collections.Hashtable htNasl = new System.Collections.Hashtable();

            string sSelect =
                this.callaza_i_sSelectJazdaByPor.Replace("callaza_parameter1", callaza_a_sIDVozidlo);
            sSelect = sSelect.Replace("callaza_parameter2", callaza_a_iPor.ToString());

            CALLAZA_DataSupply clsDataSupply = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(sSelect);
            if (clsDataSupply.CALLAZA_p_Rows.Count > 0)
            {
                htNasl.Add("id", clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["id"].CALLAZA_p_Value);
                htNasl.Add("dod", clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["dod"].CALLAZA_p_Value);
                htNasl.Add("cod", clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["cod"].CALLAZA_p_Value);
                htNasl.Add("km1", clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["km1"].CALLAZA_p_Value);
                htNasl.Add("lt1", clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["lt1"].CALLAZA_p_Value);
            }
            clsDataSupply.Dispose();

            return htNasl;
        }

        #endregion

        #region Set up

        /// <summary>
        /// Nastavenie na poslednú jazdu vozidla.
        /// </summary>
        /// <param name="callaza_a_sIDVozidlo">ID Vozidla.</param>
        public void CALLAZA_m_NastavNaPoslJazdu(string callaza_a_sIDVozidlo)
        {
            // The last-drive select uses the single placeholder callaza_parameter. No row means
            // the vehicle has no drives, and the order is set to 0.
            string sSelect = callaza_i_sSelectPoslJazda.Replace("callaza_parameter", callaza_a_sIDVozidlo);

            CALLAZA_DataSupply clsDataSupply = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(sSelect);
            if (clsDataSupply.CALLAZA_p_Rows.Count > 0)
            {
                this.callaza_i_sIDJazda = clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["id"].CALLAZA_p_Value;
                this.callaza_i_iPor = this.CALLAZA_m_ParseInt(clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["por"].CALLAZA_p_Value);
                callaza_i_bExistVS = true;
            }
            else
            {
                this.callaza_i_sIDJazda = "";
                this.callaza_i_iPor = 0;
                callaza_i_bExistVS = false;
            }

            clsDataSupply.Dispose();

            // Records the synced value so that activation can tell whether CALLAZA_p_ExistVS
            // changed it later.
            this.callaza_i_bExistVSPrev = this.callaza_i_bExistVS;
        }

        /// <summary>
        /// Nastavenie na poslednú jazdu pre danú ZPV.
        /// </summary>
        /// <param name="callaza_a_sIDVozidlo">ID Vozidla.</param>
        /// <param name="callaza_a_sIDZPV">ID ZPV.</param>
        /// <param name="callaza_a_sIDJazda">Out ID Jazdy.</param>
        /// <param name="callaza_a_iPor">Out Poradie.</param>
        public void CALLAZA_m_NastavNaPoslJazduZPV(string callaza_a_sIDVozidlo, string callaza_a_sIDZPV, out string callaza_a_sIDJazda, out int callaza_a_iPor)
        {
            // The outputs default to "no drive" and order 0 when the ZPV has no drives.
            callaza_a_sIDJazda = "";
            callaza_a_iPor = 0;

            string sSelect = this.callaza_i_sSelectPoslJazdaZPV.Replace("callaza_parameter1", callaza_a_sIDVozidlo);
            sSelect = sSelect.Replace("callaza_parameter2", callaza_a_sIDZPV);

            this.callaza_i_dtRecordKJ =
                    this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(sSelect);

            if (this.callaza_i_dtRecordKJ.Rows.Count > 0)
            {
                callaza_a_sIDJazda = this.callaza_i_dtRecordKJ.Rows[0]["id"].ToString();
                callaza_a_iPor = this.CALLAZA_m_ParseInt(this.callaza_i_dtRecordKJ.Rows[0]["por"].ToString());
            }
        }

        #endregion

        #region POSTS

        /// <summary>
        /// Validácia záznamu.
        /// </summary>
        /// <param name="callaza_a_sErrMessage">Text lokalizovných chybových hlaseni.</param>
        /// <param name="callaza_a_htPredch">Posledná jazda vozidla (odporúčaný stav)</param> 
        /// <param name="callaza_a_htNasl">Nasledujúca jazda vozidla (SPÄTNÝ VÝPOČET).</param>
        /// <returns>Je true ak záznam je validný.</returns>
        private bool CALLAZA_m_ValidateJazdaBJ(out string callaza_a_sErrMessage, System.Collections.Hashtable callaza_a_htPredch, System.Collections.Hashtable callaza_a_htNasl)
        {
            // Collects every broken rule into one message, with a common header in front, instead
            // of stopping at the first one. Checks: the date lies between the previous end date
            // and the next start date; both times are HH:MM within 00:00–23:59; the end is not
            // before the start; on shared days the drive does not overlap its neighbours; the
            // odometer does not go down; the end fuel fits the tank.
            bool bValid = true;
            callaza_a_sErrMessage = "";
            string sErrMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_ValidateJazdaBJ_01");

            string sDL, sDN;
            string sCedZ;
            string sVstODO;
            string sVstKON;

            int iRes;
            int iHod, iMin;

            bool bOK_DATE = true;
            bool bOK_TIME_OD = true;
            bool bOK_TIME_DO = true;

            System.Collections.Hashtable htNew = new System.Collections.Hashtable();
            htNew.Add("dj", this.CALLAZA_p_Items["CALLAZA_EDJ"].CALLAZA_p_ValueConverted);
            htNew.Add("cod", this.CALLAZA_p_Items["CALLAZA_ECOD"].CALLAZA_p_ValueConverted);
            htNew.Add("cdo", this.CALLAZA_p_Items["CALLAZA_ECDO"].CALLAZA_p_ValueConverted);
            htNew.Add("km1", this.CALLAZA_p_Items["CALLAZA_EKM1"].CALLAZA_p_ValueConverted);
            htNew.Add("km2", this.CALLAZA_p_Items["CALLAZA_EKM2"].CALLAZA_p_ValueConverted);
            htNew.Add("lt1", this.CALLAZA_p_Items["CALLAZA_ELT1"].CALLAZA_p_ValueConverted);
            htNew.Add("lt2", this.CALLAZA_p_Items["CALLAZA_ELT2"].CALLAZA_p_ValueConverted);

            string sDPO = callaza_a_htPredch["ddo"].ToString();
            sDL = htNew["dj"].ToString();

            // Dates are compared as strings, so the order holds only as far as the stored date
            // text sorts chronologically. A date before the previous drive's end date adds that
            // date to the message, and the next drive is checked only when this test passed.
            iRes = sDPO.CompareTo(sDL);
            if (iRes > 0)
            {
                bOK_DATE = false;
                bValid = false;
                callaza_a_sErrMessage += this.CALLAZA_p_Items["CALLAZA_EDJ"].CALLAZA_p_MandatoryErrMsg;
                callaza_a_sErrMessage += "(" + CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToSap(sDPO) + ")";
            }
            else if (callaza_a_htNasl.Count > 0)
            {
                sDN = callaza_a_htNasl["dod"].ToString();
                iRes = sDL.CompareTo(sDN);
                if (iRes > 0)
                {
                    bOK_DATE = false;
                    bValid = false;
                    callaza_a_sErrMessage += this.CALLAZA_p_Items["CALLAZA_EDJ"].CALLAZA_p_MandatoryErrMsg;
                    callaza_a_sErrMessage += "(" + CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToSap(sDN) + ")";
                }
            }

            // The start time is padded to five characters, so "9:30" becomes "09:30". The colon
            // must then be at index 2; "930" pads to "00930", has no colon and fails.
            sCedZ = htNew["cod"].ToString().Trim().PadLeft(5, '0');
            sVstODO = CALLAZA_p_Bussiness.CALLAZA_m_AlphaNum(sCedZ);

            if (sCedZ.IndexOf(':') == 0 || sCedZ.IndexOf(':') != 2)
            {
                bOK_TIME_OD = false;
                bValid = false;
                callaza_a_sErrMessage += this.CALLAZA_p_Items["CALLAZA_ECOD"].CALLAZA_p_MandatoryErrMsg;
            }
            else
            {
                // Hours and minutes are the two-character parts on either side of the colon.
                // Values such as "24:00" or "12:60" fail the range test.
                iHod = this.CALLAZA_m_ParseInt(sCedZ.Substring(0, 2));
                iMin = this.CALLAZA_m_ParseInt(sCedZ.Substring(3, 2));
                if (iMin > 59 || iHod > 23)
                {
                    bOK_TIME_OD = false;
                    bValid = false;
                    callaza_a_sErrMessage += this.CALLAZA_p_Items["CALLAZA_ECOD"].CALLAZA_p_MandatoryErrMsg;
                }
            }

            sCedZ = htNew["cdo"].ToString().Trim().PadLeft(5, '0');
            sVstKON = CALLAZA_p_Bussiness.CALLAZA_m_AlphaNum(sCedZ);

            if (sCedZ.IndexOf(':') == 0 || sCedZ.IndexOf(':') != 2)
            {
                bOK_TIME_DO = false;
                bValid = false;
                callaza_a_sErrMessage += this.CALLAZA_p_Items["CALLAZA_ECDO"].CALLAZA_p_MandatoryErrMsg;
            }
            else
            {
                iHod = this.CALLAZA_m_ParseInt(sCedZ.Substring(0, 2));
                iMin = this.CALLAZA_m_ParseInt(sCedZ.Substring(3, 2));
                if (iMin > 59 || iHod > 23)
                {
                    bOK_TIME_DO = false;
                    bValid = false;
                    callaza_a_sErrMessage += this.CALLAZA_p_Items["CALLAZA_ECDO"].CALLAZA_p_MandatoryErrMsg;
                }

                if (bOK_TIME_OD)
                {
                    if (bOK_TIME_DO)
                    {
                        // An end time before the start time fails. The times are compared through
                        // their AlphaNum forms parsed as integers.
                        if (this.CALLAZA_m_ParseInt(sVstKON) < this.CALLAZA_m_ParseInt(sVstODO))
                        {
                            bValid = false;
                            callaza_a_sErrMessage += this.CALLAZA_p_Items["CALLAZA_ECDO"].CALLAZA_p_MandatoryErrMsg;
                        }
                        else
                        {
                            if (bOK_DATE)
                            {
                                // When the drive starts on the day the previous drive ended, it
                                // must not start before the previous end time.
                                if (callaza_a_htPredch["ddo"].ToString() == htNew["dj"].ToString())
                                {
                                    if (this.CALLAZA_m_ParseInt(callaza_a_htPredch["cdo"].ToString()) > this.CALLAZA_m_ParseInt(CALLAZA_p_Bussiness.CALLAZA_m_AlphaNum(htNew["cod"].ToString().Trim())))
                                    {
                                        bOK_TIME_OD = false;
                                        bValid = false;
                                        callaza_a_sErrMessage += this.CALLAZA_p_Items["CALLAZA_ECOD"].CALLAZA_p_MandatoryErrMsg;
                                        // The stored time is padded to four digits and a colon is
                                        // inserted for the message, so "930" becomes "09:30".
                                        sDPO = callaza_a_htPredch["cdo"].ToString().Trim().PadLeft(4, '0');
                                        sDPO = sDPO.Substring(0, 2) + ":" + sDPO.Substring(2, 2);
                                        callaza_a_sErrMessage += "(" + sDPO + ")";
                                    }
                                }

                                if (callaza_a_htNasl.Count > 0)
                                {
                                    // Same rule toward the next drive: on a shared day this drive
                                    // must end no later than the next one starts.
                                    if (htNew["dj"].ToString() == callaza_a_htNasl["dod"].ToString())
                                    {
                                        if (this.CALLAZA_m_ParseInt(CALLAZA_p_Bussiness.CALLAZA_m_AlphaNum(htNew["cdo"].ToString().Trim())) > this.CALLAZA_m_ParseInt(callaza_a_htNasl["cod"].ToString()))
                                        {
                                            bOK_TIME_DO = false;
                                            bValid = false;
                                            callaza_a_sErrMessage += this.CALLAZA_p_Items["CALLAZA_ECDO"].CALLAZA_p_MandatoryErrMsg;
                                            sDN = callaza_a_htNasl["cod"].ToString().Trim().PadLeft(4, '0');
                                            sDN = sDN.Substring(0, 2) + ":" + sDN.Substring(2, 2);
                                            callaza_a_sErrMessage += "(" + sDN + ")";
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // iHod is reused here to hold the start odometer.
            iHod = this.CALLAZA_m_ParseInt(this.CALLAZA_p_Items["CALLAZA_EKM1"].CALLAZA_p_ValueConverted);
            int iKM2 = this.CALLAZA_m_ParseInt(this.CALLAZA_p_Items["CALLAZA_EKM2"].CALLAZA_p_ValueConverted);
            // During odometer replacement, the end reading may be lower than the start, so only a
            // negative end reading or distance is rejected. Example: start 98000 with a new meter
            // at 150 and a distance of 150 passes. Otherwise an end reading below the start fails,
            // reported on whichever field is typed.
            if (this.CALLAZA_p_Items["CALLAZA_ETACH"].CALLAZA_p_ValueConverted == "Y")
            {
                if (iKM2 < 0)
                {
                    bValid = false;
                    callaza_a_sErrMessage += this.CALLAZA_p_Items["CALLAZA_LKM2"].CALLAZA_p_SboStaticText.Caption + ":";
                }

                if (this.CALLAZA_m_ParseInt(this.CALLAZA_p_Items["CALLAZA_EKM"].CALLAZA_p_ValueConverted) < 0)
                {
                    bValid = false;
                    callaza_a_sErrMessage += this.CALLAZA_p_Items["CALLAZA_LKM"].CALLAZA_p_SboStaticText.Caption + ":";
                }
            }
            else
            {
                if (iHod > iKM2)
                {
                    bValid = false;
                    if (this.callaza_i_bKSPVN_2)
                    {
                        callaza_a_sErrMessage += this.CALLAZA_p_Items["CALLAZA_EKM"].CALLAZA_p_MandatoryErrMsg;
                    }
                    else
                    {
                        callaza_a_sErrMessage += this.CALLAZA_p_Items["CALLAZA_EKM2"].CALLAZA_p_MandatoryErrMsg;
                    }
                }
            }

            // End fuel above the tank size in the parent's parameters fails. The tank value is
            // parsed from its text here.
            decimal dLTN = this.CALLAZA_m_ParseDecimal(this.CALLAZA_p_Items["CALLAZA_ELT2"].CALLAZA_p_ValueConverted);
            decimal dLTN_Nad = this.CALLAZA_m_ParseDecimal(callaza_i_clsFDHKN.CALLAZA_p_Params["CALLAZA_p_Nadrz"].ToString());
            if (dLTN > dLTN_Nad)
            {
                bValid = false;
                callaza_a_sErrMessage += this.CALLAZA_p_Items["CALLAZA_ELT2"].CALLAZA_p_MandatoryErrMsg;
            }


            if (!bValid)
            {
                // The header text is added only when at least one rule failed.
                callaza_a_sErrMessage = sErrMessage + callaza_a_sErrMessage;
            }

            return bValid;
        }

        #endregion

        /// <summary>
        /// Odpálenie formulára pre zadanie dokladu.
        /// </summary>
        private void CALLAZA_m_ACTIVATENakup()
        {
            // Needs a saved drive. Fills the purchase parameter list in the order stock card,
            // stock account, drive date, ECV, and then opens the document picker form with this
            // form as its parent.
            string sErrorMessage = "";
            if (this.CALLAZA_m_ExistPrimaryKey(out sErrorMessage))
            {
                this.callaza_i_alNakParams.Clear();

                this.callaza_i_alNakParams.Add(this.callaza_i_clsFDHKN.CALLAZA_p_Params["CALLAZA_p_SklKarta"]);
                this.callaza_i_alNakParams.Add(this.callaza_i_clsFDHKN.CALLAZA_p_Params["CALLAZA_p_UcetZasob"]);
                this.callaza_i_alNakParams.Add(this.CALLAZA_p_Items["CALLAZA_EDJ"].CALLAZA_p_ValueConverted);
                this.callaza_i_alNakParams.Add(this.callaza_i_clsFDHKN.CALLAZA_p_Params["CALLAZA_p_ECV"]);

                this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZNAK", this);
            }
            else
            {
                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(sErrorMessage, 1, "", "", "");
            }
        }

        private void CALLAZA_m_ZrusNakup()
        {
            // Clears the link and the amounts on the form only. The document line keeps its flag
            // until the drive is saved; then the update-mode save unflags the line through the
            // earlier snapshot.
            string sErrorMessage = "";
            if (this.CALLAZA_m_ExistPrimaryKey(out sErrorMessage))
            {
                this.CALLAZA_p_SboForm.Freeze(true);

                this.CALLAZA_p_Items["CALLAZA_EDOK"].CALLAZA_p_ValueConverted = "";
                this.CALLAZA_p_Items["CALLAZA_CPOT"].CALLAZA_p_ValueConverted = "";
                this.CALLAZA_p_Items["CALLAZA_EPDE"].CALLAZA_p_ValueConverted = "0";
                this.CALLAZA_p_Items["CALLAZA_EPDN"].CALLAZA_p_ValueConverted = "0";
                this.CALLAZA_p_Items["CALLAZA_EPLN"].CALLAZA_p_ValueConverted = "0";
                this.CALLAZA_p_Items["CALLAZA_EPL"].CALLAZA_p_ValueConverted = "0";
                this.CALLAZA_p_Items["CALLAZA_EPSK"].CALLAZA_p_ValueConverted = "0";

                this.CALLAZA_p_SboForm.Freeze(false);
                this.CALLAZA_p_SboForm.Update();

                // Switching from OK mode to update mode means the user must save the cleared link.
                if (this.CALLAZA_p_SboForm.Mode == BoFormMode.fm_OK_MODE)
                {
                    this.CALLAZA_m_ModeUpdate();
                }
            }
            else
            {
                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(sErrorMessage, 1, "", "", "");
            }
        }

        /// <summary>
        /// Nastaví ZPV - cestový príkaz s vodičom.
        /// </summary>
        /// <param name="callaza_a_sIDVozidlo">ID Vozidla.</param>
        /// <param name="callaza_a_sIDZPV">ID ZPV.</param>
        private bool CALLAZA_m_NastavZPV(string callaza_a_sIDVozidlo, string callaza_a_sIDZPV)
        {
            // Loads the ZPV header into callaza_i_dtRecordHKJ and decides whether the preceding
            // ZPV is closed. The returned value is not used by the load.
            bool bFind = false;

            string sSelect = this.callaza_i_sSelectZPVByID.Replace("callaza_parameter1", callaza_a_sIDVozidlo);
            sSelect = sSelect.Replace("callaza_parameter2", callaza_a_sIDZPV);

            this.callaza_i_dtRecordHKJ =
                    this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(sSelect);

            bFind = this.callaza_i_dtRecordHKJ.Rows.Count > 0;

            if (bFind)
            {
                this.callaza_i_bUzavZPVPrev = true;
                int iPor = this.CALLAZA_m_ParseInt(this.callaza_i_dtRecordHKJ.Rows[0]["por"].ToString());
                // Order 1 has no predecessor and stays allowed. Otherwise the ZPV one order
                // earlier decides: for order 5, order 4 must have kon "Y". If order 4 is not
                // found, adding stays allowed.
                if (iPor > 1)
                {
                    sSelect = this.callaza_i_sSelectZPVByPor.Replace("callaza_parameter1", callaza_a_sIDVozidlo);
                    sSelect = sSelect.Replace("callaza_parameter2", (iPor - 1).ToString());

                    System.Data.DataTable dtRecordZPVByPor =
                        this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(sSelect);

                    if (dtRecordZPVByPor.Rows.Count > 0)
                    {
                        this.callaza_i_bUzavZPVPrev = (dtRecordZPVByPor.Rows[0]["kon"].ToString() == "Y");
                    }
                }
            }

            return bFind;
        }

        /// <summary>
        /// Test, či vozidlo je jízdné, povinná jazda je posledná jazda ale nemá UCT = "N" alebo
        /// existuje možnosť vložiť jednu nepovinnú jazdu medzi dôležité jazdy.
        /// </summary>
        /// <param name="callaza_a_sIDVozidlo">ID Vozidla.</param>
        /// <param name="callaza_a_sIDJazda">ID Jazdy.</param>
        /// <param name="callaza_a_iPor">Out ilRow jazdy.</param>
        /// <param name="callaza_a_sErrorMessage">Out chyby</param>
        /// <param name="callaza_a_sMode">Mód okna.</param>
        /// <param name="callaza_a_clsForm">Formulár, z ktorého bola metóda volaná.</param>
        /// <returns>Povolenie modifikácie jazdy. Je true ak sa vstup podrilo uložiť.</returns>
        public bool CALLAZA_m_MoznoModifikovatJazdu(string callaza_a_sIDVozidlo, string callaza_a_sIDJazda, out int callaza_a_iPor, out string callaza_a_sErrorMessage, string callaza_a_sMode, CALLAZA_Form callaza_a_clsForm)
        {
            // Decides whether a drive may be changed, returns its order number, and sets a
            // localized message when it may not. The vehicle's last drive is treated more freely
            // than earlier drives, which accept only the permitted item changes.
            bool bEnable = false;

            callaza_a_iPor = 0; callaza_a_sErrorMessage = "";

            string sUct = "";
            string sKon = "";

            // When called from the drive list form (type CALLAZA_FZZUVKI), the drive is treated as
            // closed (Kon "Y"). Otherwise the parent's Kon value is used.
            if (callaza_a_clsForm.CALLAZA_p_SboForm.TypeEx == "CALLAZA_FZZUVKI")
            {
                // Close ZPV drive.
                sKon = "Y";
            }
            else
            {
                // Close all other cases of modifications.
                sKon = this.callaza_i_clsFDHKN.CALLAZA_p_Params["CALLAZA_p_Kon"].ToString();
            }

            string sSelect = this.callaza_i_sSelectPoslJazda.Replace("callaza_parameter", callaza_a_sIDVozidlo);
            CALLAZA_DataSupply clsDataSupply = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(sSelect);
            if (clsDataSupply.CALLAZA_p_Rows.Count > 0)
            {
                if (callaza_a_sIDJazda == clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["id"].CALLAZA_p_Value)
                {
                    callaza_a_iPor = this.CALLAZA_m_ParseInt(clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["por"].CALLAZA_p_Value);
                    sUct = clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["uct"].CALLAZA_p_Value;

                    // Last drive: it can be edited freely when Uct and Kon are both "N". A first
                    // drive with Uct "Y" can be edited while no ZPV is open. Otherwise only the
                    // permitted items may change.
                    if (sUct == "N" && sKon == "N")
                    {
                        // Drive is not closed.
                        bEnable = true;
                    }
                    else if (callaza_a_iPor == 1 && sUct == "Y" && this.callaza_i_sIDZPV == "")
                    // Drive is not mandatory and ZPV is absent.
                    {
                        bEnable = true;
                    }
                    else if (this.CALLAZA_m_IbaPovoleneZmenyJazda(callaza_a_sIDJazda, callaza_a_sMode, sKon, sUct, callaza_a_clsForm))
                    // Validation exception for changes of closed drive.
                    {
                        bEnable = true;
                    }
                    else
                    {
                        callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_MoznoModifikovatJazdu_02");
                    }
                }
                else
                {
                    // Not the last drive: its row is read by vehicle and drive ID. Exactly one row
                    // must come back, and only permitted item changes are accepted.
                    string sSelectAkt = this.callaza_i_sSelectAktJazda.Replace("callaza_parameter1", callaza_a_sIDVozidlo);
                    sSelectAkt = sSelectAkt.Replace("callaza_parameter2", callaza_a_sIDJazda);
                    clsDataSupply.Dispose();
                    clsDataSupply = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(sSelectAkt);
                    if (clsDataSupply.CALLAZA_p_Rows.Count == 1)
                    {
                        callaza_a_iPor = this.CALLAZA_m_ParseInt(clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_EPOR"].CALLAZA_p_Value);
                        sUct = clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_EUCT"].CALLAZA_p_Value;

                        if (this.CALLAZA_m_IbaPovoleneZmenyJazda(callaza_a_sIDJazda, callaza_a_sMode, sKon, sUct, callaza_a_clsForm))
                        // Validation exception for changes of closed drive.
                        {
                            bEnable = true;
                        }
                        else
                        {
                            callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_MoznoModifikovatJazdu_01");
                        }
                    }
                    else
                    {
                        callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_MoznoModifikovatJazdu_03");
                    }
                }
            }
            else
            {
                callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_MoznoModifikovatJazdu_03");
            }

            clsDataSupply.Dispose();

            return bEnable;
        }

        /// <summary>
        /// Zoznam výnimiek, ktoré povolujú modifikácie poslednej jazdy a posledného neunitu ZPV.
        /// </summary>
        /// <param name="callaza_a_sIDJazda">ID Jazdy.</param>
        /// <param name="callaza_a_sMode">Mód okna.</param>
        /// <param name="callaza_a_clsForm">Formulár, z ktorého bola metóda volaná.</param>
        /// <returns>Povolenie na vykonanie akcie.</returns>
        private bool CALLAZA_m_IbaPovoleneZmenyJazda(string callaza_a_sIDJazda, string callaza_a_sMode, string callaza_a_sKon, string callaza_a_sUct, CALLAZA_Form callaza_a_clsForm)
        {
            // The lists are semicolon-joined item UIDs, and each changed item's UID must occur in
            // the chosen list. Uct "Y" allows only the drive ID and text. Kon "Y" adds the
            // document link and quantities. Otherwise date, times, places and combos are also
            // allowed. Modes other than "MVS" and "MBJ", such as "DBJ" for delete, return false.
            bool bOK = true;

            // Exceptions when validate change for the last drive and last not mandatory drive of actual ZPV.
            string sIbaPovoleneZmeny = "";
            //Uct = Y; nepovinná
            string sIbaPovoleneZmeny_U = "CALLAZA_EKJ@;CALLAZA_TTXT";
            //Kon = Y; uzavretá sa správa ako nepovinná, menia sa len nasledujúce položky
            string sIbaPovoleneZmeny_K = "CALLAZA_EKJ@;CALLAZA_TTXT;CALLAZA_EDOK;CALLAZA_EPL;CALLAZA_EPSK;CALLAZA_CPOT;CALLAZA_EPDE;CALLAZA_EPDN;CALLAZA_EPLN";
            //Uct = X Kon = X; povinná, menšie editácie
            string sIbaPovoleneZmeny_X = "CALLAZA_EKJ@;CALLAZA_TTXT;CALLAZA_EDOK;CALLAZA_EPL;CALLAZA_EPSK;CALLAZA_CPOT;CALLAZA_EPDE;CALLAZA_EPDN;CALLAZA_EPLN;CALLAZA_EDJ;CALLAZA_CUJ;CALLAZA_ECOD;CALLAZA_ECDO;CALLAZA_CMOD;CALLAZA_CMDO;CALLAZA_CXVOD;CALLAZA_CKS";

            if (callaza_a_sMode == "MVS" || callaza_a_sMode == "MBJ")
            {
                if (callaza_a_sUct == "Y")
                {
                    sIbaPovoleneZmeny = sIbaPovoleneZmeny_U;
                }
                else if (callaza_a_sKon == "Y")
                {
                    sIbaPovoleneZmeny = sIbaPovoleneZmeny_K;
                }
                else
                {
                    sIbaPovoleneZmeny = sIbaPovoleneZmeny_X;
                }

                if (sIbaPovoleneZmeny != "*")
                {
                    // Stops at the first changed item that is not in the list.
                    foreach (CALLAZA_Item clsItem in callaza_a_clsForm.CALLAZA_p_ItemsChanged)
                    {
                        if (sIbaPovoleneZmeny.IndexOf(clsItem.CALLAZA_p_ItemUID) == -1)
                        {
                            bOK = false;
                            break;
                        }
                    }
                }
            }
            else
            {
                bOK = false;
            }

            return bOK;
        }


        /// <summary>
        /// Vymazanie jazdy a úprava nasledujúcich jazd.
        /// </summary>
        /// <param name="callaza_a_iVozidloID">ID Vozidla.</param>
        /// <param name="callaza_a_iJazdaID">ID Jazdy.</param>
        /// <param name="callaza_a_sboForm">Formulár, ktorého sa volanie týka.</param>
        public void CALLAZA_m_VymazJazdu(int callaza_a_iVozidloID, int callaza_a_iJazdaID, SAPbouiCOM.Form callaza_a_sboForm)
        {
            // Runs the delete stored procedure inside a DI transaction, after unflagging the
            // document line held in the given form's items. An error result rolls back and shows
            // its text; success commits.
            try
            {
                this.CALLAZA_p_SboCompany.StartTransaction();

                this.CALLAZA_m_ModifyNakDok("N", false, callaza_a_sboForm);

                System.Collections.ArrayList alParameters = new System.Collections.ArrayList();
                // The stored procedure arguments go in the order drive ID, then vehicle ID.
                alParameters.Add((Int32)callaza_a_iJazdaID);
                alParameters.Add((Int32)callaza_a_iVozidloID);

                CALLAZA_ResultSP CALLAZA_ReturnedValues = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_CALLAZA_AU_DeleteKnihaJazd", alParameters);

                if (CALLAZA_ReturnedValues.CALLAZA_p_IsError == true)
                {
                    if (this.CALLAZA_p_SboCompany.InTransaction)
                    {
                        this.CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_RollBack);
                    }
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(CALLAZA_ReturnedValues.CALLAZA_p_ErrorDescription, 1, "", "", "");
                }
                else
                {
                    if (this.CALLAZA_p_SboCompany.InTransaction)
                    {
                        this.CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_Commit);
                    }
                }
            }
            catch (Exception ex)
            {
                if (this.CALLAZA_p_SboCompany.InTransaction)
                {
                    this.CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_RollBack);
                }
                // Rethrown after the rollback, so the delete handler stops before clearing the key
                // and refreshing.
                throw ex;
            }
        }

        /// <summary>
        /// Zrušenie jazdy.
        /// </summary>
        private bool CALLAZA_m_DELETEJazdaBJ()
        {
            // Deletes the shown drive after the key check, the parent state check (Uct and Kon
            // "N"), the permission check in mode "DBJ", and a Yes/No confirmation. Each refusal
            // shows its message and returns false.
            bool bFind = false;

            try
            {
                if (this.CALLAZA_m_ExistPrimaryKey(out callaza_i_sErrMsg))
                {
                    if (this.callaza_i_clsFDHKN.CALLAZA_p_Params["CALLAZA_p_Uct"].ToString() == "N")
                    {
                        if (this.callaza_i_clsFDHKN.CALLAZA_p_Params["CALLAZA_p_Kon"].ToString() == "N")
                        {
                            int iPor;
                            // Mode "DBJ" has no closed-drive exceptions, so only the vehicle's
                            // last open drive, or a first drive with Uct "Y" and no ZPV, can be
                            // deleted.
                            if (this.CALLAZA_m_MoznoModifikovatJazdu(this.callaza_i_sIDVozidlo, callaza_i_sIDJazda, out iPor, out callaza_i_sErrMsg, "DBJ", this))
                            {
                                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_DELETEJazdaBJ_01");

                                // MessageBox returns 1 when the first (Yes) button is chosen.
                                if (this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 2,
                                    this.CALLAZA_p_Bussiness.CALLAZA_p_MessageYes, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageNo, "")
                                    == 1)
                                {
                                    // The link snapshot is taken before the delete;
                                    // CALLAZA_m_VymazJazdu itself reads the form's items.
                                    this.CALLAZA_m_GetNakDokParams(this.CALLAZA_p_SboForm);
                                    this.CALLAZA_m_VymazJazdu(this.CALLAZA_m_ParseInt(callaza_i_sIDVozidlo),
                                        this.CALLAZA_m_ParseInt(callaza_i_sIDJazda),
                                        this.CALLAZA_p_SboForm);

                                    // The key is cleared so the close handler and later actions do
                                    // not treat the deleted row as current.
                                    this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value = "";

                                    bFind = true;

                                    this.CALLAZA_m_RefreshForm("D");
                                }
                            }
                            else
                            {
                                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                            }
                        }
                        else
                        {
                            // Je možné zrušiť len poslednú jazdu, skontrolujte stav zaznamu!!!
                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_DELETEJazdaBJ_03");
                            this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                        }
                    }
                    else
                    {
                        // Jazdy z BP nie je možné mazať
                        callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_DELETEJazdaBJ_02");
                        this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                    }
                }
                else
                {
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return bFind;
        }

        /// <summary>
        /// Aktualizuje DK
        /// </summary>
        /// <param name="callaza_a_sYesNo">Jazda je (Y)/nie je (N) priradená dokladu.</param>
        /// <param name="callaza_a_bModify">Read from variables (true) or Items (false).</param>
        /// <param name="callaza_a_sboForm">Formulár, ktorého sa volanie týka ak callaza_a_bModify je False.</param>
        public void CALLAZA_m_ModifyNakDok(string callaza_a_sYesNo, bool callaza_a_bModify, SAPbouiCOM.Form callaza_a_sboForm)
        {
            // Sets the drive flag on one purchase document line to "Y" or "N". With
            // callaza_a_bModify true, the line comes from the snapshot fields; otherwise it comes
            // from the given form's CPOT, EPDE and EPLN items, and a null form means nothing is
            // updated.
            string sObjType = "";
            string sDocEntry = "";
            string sLineNum = "";

            if (callaza_a_bModify)
            {
                sObjType = this.callaza_i_sObjType;
                sDocEntry = this.callaza_i_sDocEntry;
                sLineNum = this.callaza_i_sLineNum;
            }
            else
            {
                if (callaza_a_sboForm != null)
                {
                    sObjType = this.CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(callaza_a_sboForm, "CALLAZA_CPOT").ToString();
                    sDocEntry = this.CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(callaza_a_sboForm, "CALLAZA_EPDE").ToString();
                    sLineNum = this.CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(callaza_a_sboForm, "CALLAZA_EPLN").ToString();
                }
            }

            // All three parts must be present; otherwise nothing is updated.
            if (sObjType != "" && sDocEntry != "" && sLineNum != "")
            {
                string sTable = "";
                // Object types 18, 20 and 59 map to the line tables PCH1, PDN1 and IGN1. Any other
                // type leaves the table empty and skips the update.
                switch (sObjType)
                {
                    case "18":
                        sTable = "PCH1";
                        break;
                    case "20":
                        sTable = "PDN1";
                        break;
                    case "59":
                        sTable = "IGN1";
                        break;
                    default:
                        break;
                }

                int iDocEntry, iLineNum;
                // DocEntry and LineNum must parse as integers, and only their parsed forms go into
                // the statement; for example " 125 " and "0" become 125 and 0.
                if (sTable != "" && int.TryParse(sDocEntry.Trim(), out iDocEntry) && int.TryParse(sLineNum.Trim(), out iLineNum))
                {
                    string sUpdate = this.callaza_i_sUpdateNakDok.Replace("callaza_parameter1", sTable);
                    sUpdate = sUpdate.Replace("callaza_parameter2", iDocEntry.ToString());
                    sUpdate = sUpdate.Replace("callaza_parameter3", iLineNum.ToString());
                    // Any flag other than "Y" is written as "N".
                    sUpdate = sUpdate.Replace("callaza_parameter4", callaza_a_sYesNo == "Y" ? "Y" : "N");

                    SAPbobsCOM.Recordset clsRecordNakDok = null;

                    try
                    {

                        clsRecordNakDok = (SAPbobsCOM.Recordset)this.CALLAZA_p_SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);
                        clsRecordNakDok.DoQuery(sUpdate);
                    }
                    catch (System.Exception ex)
                    {

                        // Errors are shown and rethrown, so the caller's transaction is rolled
                        // back instead of going on to the drive update.
                        this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(ex.Message, 1, "", "", "");
                        throw;
                    }
                    finally
                    {
                        if (clsRecordNakDok != null)
                        {
                            // The COM recordset is released in finally, whether or not the query
                            // succeeded.
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(clsRecordNakDok);
                            clsRecordNakDok = null;
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Nastaví parametre na formulári vstupu na základe dokladu.
        /// </summary>
        /// <param name="callaza_a_sboForm">SAP items.</param>
        public void CALLAZA_m_GetNakDokParams(SAPbouiCOM.Form callaza_a_sboForm)
        {
            // Takes the snapshot of the document link only when a drive is shown (CALLAZA_EKJ@ is
            // not empty); otherwise the snapshot is cleared. It is called whenever a record is
            // shown, so update saves know which line was linked before the edit.
            if (callaza_a_sboForm != null &&
                this.CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(callaza_a_sboForm, "CALLAZA_EKJ@").ToString() != "")
            {
                this.callaza_i_sObjType =
                    this.CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(callaza_a_sboForm, "CALLAZA_CPOT").ToString();
                this.callaza_i_sDocEntry =
                    this.CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(callaza_a_sboForm, "CALLAZA_EPDE").ToString();
                this.callaza_i_sLineNum =
                    this.CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(callaza_a_sboForm, "CALLAZA_EPLN").ToString();
            }
            else
            {
                this.callaza_i_sObjType = "";
                this.callaza_i_sDocEntry = "";
                this.callaza_i_sLineNum = "";
            }
        }

        /// <summary>
        /// Vymaže polia okrem údajov o vozidle a ZPV.
        /// </summary>
        public void CALLAZA_m_ResetItems()
        {
            // Clears every item except the vehicle and ZPV identity items, with the form frozen so
            // the clearing is drawn once.
            this.CALLAZA_p_SboForm.Freeze(true);

            // Delete value from items except current car's values.
            foreach (CALLAZA_Item clsItem in this.CALLAZA_p_Items)
            {
                if (clsItem.CALLAZA_p_ItemUID != "CALLAZA_EZUV" && clsItem.CALLAZA_p_ItemUID != "CALLAZA_EECV" &&
                    clsItem.CALLAZA_p_ItemUID != "CALLAZA_EHKJ" && clsItem.CALLAZA_p_ItemUID != "CALLAZA_EZPV")
                {
                    clsItem.CALLAZA_p_Value = "";
                }
            }

            this.CALLAZA_p_SboForm.Freeze(false);

            // Changed flags and additive values are cleared, so the next save sees only edits made
            // after the reset.
            this.CALLAZA_p_Items.CALLAZA_m_ResetItemsChangedProperty();

            this.CALLAZA_p_AdditiveValues.Clear();
        }

        /// <summary>
        /// Refresh formulára.
        /// </summary>
        /// <param name="callaza_a_sMode">Mód formulára.</param>
        private void CALLAZA_m_RefreshForm(string callaza_a_sMode)
        {
            // Reloads the data supply and the matrix after an add ("A"), a delete ("D") or an
            // update ("M"), puts the form back in OK mode, and takes a new link snapshot. Nothing
            // happens without a ZPV.
            if (this.callaza_i_bExistZPV)
            {
                this.CALLAZA_p_SboForm.Freeze(true);

                // Data refresh - Form DataSupply.
                this.CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshDataSupply();

                // Move to the added/updated/deleted record.
                switch (callaza_a_sMode)
                {
                    // "A" moves to the last record, the one just added. "D" moves to the previous
                    // record, or empties the form when none remain. Other modes such as "M" keep
                    // the current record.
                    case "A":
                        this.CALLAZA_p_FormDataSupply.CALLAZA_m_MoveLast();
                        break;
                    case "D":
                        if (this.CALLAZA_p_FormDataSupply.CALLAZA_p_RecordCount == 0)
                        {
                            this.CALLAZA_m_ResetItems();
                        }
                        else
                        {
                            this.CALLAZA_p_FormDataSupply.CALLAZA_m_MovePrevious();
                        }
                        break;
                }

                // After a drive with odometer replacement is saved, the field that the replacement
                // enabled is disabled again.
                if (this.CALLAZA_p_Items["CALLAZA_ETACH"].CALLAZA_p_ValueConverted == "Y")
                {
                    if (this.callaza_i_bKSPVN_2)
                    {
                        this.CALLAZA_m_SwitchItemEnable("CALLAZA_EKM2", false);
                    }
                    else
                    {
                        this.CALLAZA_m_SwitchItemEnable("CALLAZA_EKM", false);
                    }
                }

                this.callaza_i_clsMatrixKJ.CALLAZA_m_Clear();

                string sSelectMtx = this.callaza_i_sSelectMtxKJ.Replace("callaza_parameter1", this.callaza_i_sIDVozidlo);
                sSelectMtx = sSelectMtx.Replace("callaza_parameter2", this.callaza_i_sIDZPV);
                this.callaza_i_clsMatrixKJ.CALLAZA_m_SetMatrixFromDataSupply(sSelectMtx);
                // Highlights the matrix row of the current record (record n is row n + 1), but
                // only when that row exists.
                if (this.callaza_i_clsMatrixKJ.CALLAZA_p_SboMatrix.RowCount > 0 &&
                    this.callaza_i_clsMatrixKJ.CALLAZA_p_SboMatrix.RowCount >= this.CALLAZA_p_FormDataSupply.CALLAZA_p_CurrentRecord + 1)
                {
                    this.callaza_i_clsMatrixKJ.CALLAZA_p_SboMatrix.SelectRow(this.CALLAZA_p_FormDataSupply.CALLAZA_p_CurrentRecord + 1, true, false);
                }

                this.CALLAZA_p_SboForm.Freeze(false);
                this.CALLAZA_p_SboForm.Update();

                // Set: OK mode.
                this.CALLAZA_m_ModeOk();

                // A new snapshot, so the next save unflags the link as it is stored now.
                this.CALLAZA_m_GetNakDokParams(this.CALLAZA_p_SboForm);
            }
        }

        /// <summary>
        /// Otvorenie formulára jázd vozidla.
        /// </summary>
        private void CALLAZA_m_ACTIVATEJazdyVS()
        {
            // Copies the parent's ECV and ZPV into this form's parameters, sets itself as the
            // caller, and opens the drive list form. That form's type makes
            // CALLAZA_m_MoznoModifikovatJazdu treat drives as closed.
            this.callaza_i_htParams.Clear();
            this.callaza_i_htParams.Add("CALLAZA_p_ECV", this.callaza_i_clsFDHKN.CALLAZA_p_Params["CALLAZA_p_ECV"].ToString());
            this.callaza_i_htParams.Add("CALLAZA_p_ZPV", this.callaza_i_clsFDHKN.CALLAZA_p_Params["CALLAZA_p_ZPV"].ToString());

            this.CALLAZA_p_CallerForm = this;

            this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZZUVKI", this);
        }

        /// <summary>
        /// Výpočet LT2 cez normu.
        /// 1. test rovnosti
        /// 2. test > Nadr
        /// </summary>
        private void CALLAZA_m_VypocetLT2Norma()
        {
            // Proposes the end fuel computed by the norm for the shown drive and asks before
            // putting it into CALLAZA_ELT2. A value above the tank size is replaced by the tank
            // size.
            if (this.CALLAZA_m_ExistPrimaryKey(out callaza_i_sErrMsg))
            {
                try
                {

                    // The base fuel level comes from a query keyed by this drive's primary key and
                    // the ZPV; the first value of the result is parsed.
                    string sSelect = this.callaza_i_sSelectLT2Norma.Replace("callaza_parameter1", this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_ValueConverted);
                    sSelect = sSelect.Replace("callaza_parameter2", this.callaza_i_sIDZPV);
                    decimal dLT2 = CALLAZA_m_ParseDecimal(this.CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(sSelect));

                    //Current LT2 on the form
                    decimal dLT2Plus = CALLAZA_m_ParseDecimal(this.CALLAZA_p_Items["CALLAZA_ELT2"].CALLAZA_p_ValueConverted);

                    decimal dLT2EndPlus = CALLAZA_m_ParseDecimal(this.CALLAZA_p_Items["CALLAZA_ELT3"].CALLAZA_p_ValueConverted);

                    //Odometer before and after
                    int iKM = CALLAZA_m_ParseInt(this.CALLAZA_p_Items["CALLAZA_EKM1"].CALLAZA_p_ValueConverted);
                    int iKM2 = CALLAZA_m_ParseInt(this.CALLAZA_p_Items["CALLAZA_EKM2"].CALLAZA_p_ValueConverted);

                    decimal dSNPlus = CALLAZA_m_ParseDecimal(this.CALLAZA_p_Items["CALLAZA_EPL"].CALLAZA_p_ValueConverted);
                    decimal hsn = 0;
                    switch (CALLAZA_p_Items["CALLAZA_CKS"].CALLAZA_p_Value)
                    {
                        case "P":
                            hsn = CALLAZA_m_ParseDecimal(callaza_i_clsFDHKN.CALLAZA_p_Params["CALLAZA_p_NormaP"].ToString());
                            break;
                        case "R":
                            hsn = CALLAZA_m_ParseDecimal(callaza_i_clsFDHKN.CALLAZA_p_Params["CALLAZA_p_NormaR"].ToString());
                            break;
                    }
                    hsn = CALLAZA_p_Bussiness.CALLAZA_m_ZaokruhliMatematicky(hsn, CALLAZA_m_ParseInt(callaza_i_sRateDec));

                    // Fuel used by the norm is the distance times the norm; for example 1200 to
                    // 1500 at a norm of 0.06 gives 18.
                    decimal dSN = (decimal)(iKM2 - iKM) * hsn;

                    // Computed end fuel = base + bought − used by norm − ELT3. Example: base 30,
                    // bought 40, used 18 and ELT3 0 give 52.
                    decimal dLT2Vypo = dLT2 + dSNPlus - dSN - dLT2EndPlus;

                    // The tank size is unboxed directly, so the parent must store CALLAZA_p_Nadrz
                    // as a boxed decimal. Validation parses the same value through its text
                    // instead.
                    decimal dNad = (decimal)this.callaza_i_clsFDHKN.CALLAZA_p_Params["CALLAZA_p_Nadrz"];

                    // Both values are formatted with the quantity decimals for the messages only.
                    // The comparisons below use the unformatted decimals.
                    string sLT2 = this.CALLAZA_p_Bussiness.CALLAZA_m_TransformNumberToString(dLT2Plus, this.CALLAZA_m_ParseInt(callaza_i_sQtyDec), true);
                    string sLT2Vypo = this.CALLAZA_p_Bussiness.CALLAZA_m_TransformNumberToString(dLT2Vypo, this.CALLAZA_m_ParseInt(callaza_i_sQtyDec), true);

                    //Test of equal of calculated and current LT2
                    if (dLT2Vypo == dLT2Plus)
                    {
                        // When the values are equal, the user is only told that nothing changes.
                        callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_VypocetLT2Norma_01");
                        callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", sLT2);
                        callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par2%", sLT2Vypo);
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                    }
                    else
                    {
                        //Test of exceed of intake tank capacity if LT2 > Nadrz
                        if (dLT2Vypo > dNad)
                        {
                            // Above the tank size, the message also names the tank size, and
                            // accepting sets the tank size rather than the computed value; for
                            // example, computed 52 with a tank of 50 proposes 50.
                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_VypocetLT2Norma_02");
                            callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par3%",
                                this.CALLAZA_p_Bussiness.CALLAZA_m_TransformNumberToString(dNad, this.CALLAZA_m_ParseInt(callaza_i_sQtyDec), true));
                        }
                        else
                        {
                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_VypocetLT2Norma_03");
                        }

                        callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", sLT2);
                        callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par2%", sLT2Vypo);
                        // %par4% becomes a line break in the message.
                        callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par4%", "\r\n");


                        if (this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 2,
                            this.CALLAZA_p_Bussiness.CALLAZA_p_MessageYes, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageNo, "")
                            == 1)
                        {
                            // Only the form item is changed; the drive is written when the user
                            // saves.
                            this.CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(this.CALLAZA_p_SboForm,
                                "CALLAZA_ELT2",
                                (dLT2Vypo > dNad ? this.CALLAZA_p_Bussiness.CALLAZA_m_ConvertNumberSqlToSap(dNad.ToString()) : this.CALLAZA_p_Bussiness.CALLAZA_m_ConvertNumberSqlToSap(dLT2Vypo.ToString())));
                        }
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            else
            {
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
            }
        }

        /// <summary>
        /// Výmenna tachometra - minulých km zo zreteľom na obidva režime.
        /// 1. Niesú vypísané
        /// 2. Sú vypísané
        /// </summary>
        private void CALLAZA_m_VymenaTachometra()
        {
            // Turns odometer replacement on or off for the shown drive after a Yes/No question.
            // CALLAZA_ETACH holds the state, which the validate handler, validation and refresh
            // read.
            if (this.CALLAZA_m_ExistPrimaryKey(out callaza_i_sErrMsg))
            {
                try
                {
                    bool bYes = false;
                    bool bParceling;

                    // When replacement is already on, the question is about ending it and is
                    // worded by which field is typed. Otherwise it is about starting it.
                    if (this.CALLAZA_p_Items["CALLAZA_ETACH"].CALLAZA_p_ValueConverted == "Y")
                    {
                        bParceling = false;

                        if (this.callaza_i_bKSPVN_2)
                        {
                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_VymenaTachometra_03");
                        }
                        else
                        {
                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_VymenaTachometra_02");
                        }

                        bYes = this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 2,
                           this.CALLAZA_p_Bussiness.CALLAZA_p_MessageYes, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageNo, "")
                           == 1;
                    }
                    else
                    {
                        bParceling = true;

                        callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_VymenaTachometra_01");

                        bYes = this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 2,
                            this.CALLAZA_p_Bussiness.CALLAZA_p_MessageYes, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageNo, "")
                            == 1;
                    }


                    if (bYes)
                    {
                        // Starting: the derived field is enabled so both odometer fields can be
                        // typed, focus goes to CALLAZA_EKM2, and the flag "Y" stops automatic
                        // derivation and relaxes the odometer check in validation.
                        if (bParceling)
                        {
                            if (this.callaza_i_bKSPVN_2)
                            {
                                this.CALLAZA_m_SwitchItemEnable("CALLAZA_EKM2", true);
                            }
                            else
                            {
                                this.CALLAZA_m_SwitchItemEnable("CALLAZA_EKM", true);
                            }
                            this.CALLAZA_p_SboForm.ActiveItem = "CALLAZA_EKM2";
                            this.CALLAZA_p_Items["CALLAZA_ETACH"].CALLAZA_p_ValueConverted = "Y";
                        }
                        else
                        {
                            // Ending: focus moves to the typed field and the flag goes back to
                            // "N". The enabled state of the other field is not changed here.
                            if (this.callaza_i_bKSPVN_2)
                            {
                                this.CALLAZA_p_SboForm.ActiveItem = "CALLAZA_EKM";
                            }
                            else
                            {
                                this.CALLAZA_p_SboForm.ActiveItem = "CALLAZA_EKM2";
                            }
                            this.CALLAZA_p_Items["CALLAZA_ETACH"].CALLAZA_p_ValueConverted = "N";
                        }
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            else
            {
                
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
            }
        }

        #endregion
    }
}
