/*
 * Opened from a CALLAZA_FDZUVK or CALLAZA_FDHKN parent, the form prepares and posts an SAP
 * Business One goods issue (oInventoryGenExit) for one item and writes the results into a
 * CALLAZA_AUKJ user-table record. Loading reads decimal settings, runs one of the
 * sp_CALLAZA_AU_Prepocet* stored procedures, then fills quantities, prices and texts from one
 * query row; any failure leaves the CALLAZA_BZAU button disabled. Pressing it posts in two passes:
 * a rolled-back one with zero prices to read the booked amounts, then one priced with them,
 * committed only if the record update succeeds. Closing runs the paired sp_CALLAZA_AU_UnPrepocet*
 * procedure unless posting succeeded.
 */
using System;
using System.Data;
using System.Runtime.InteropServices;
using System.Collections;
using CALLAZA.Base.Form;
using CALLAZA.Base.AddOn;
using CALLAZA.Base.VirtualForm;
using CALLAZA.AUTOMOBILY.Properties;
using CALLAZA.Base.Messages;
using CALLAZA.Base;
using CALLAZA.Base.StoredProcs;
using CALLAZA.Base.DataSupply;
using CALLAZA.Base.Record;
using SAPbobsCOM;

namespace CALLAZA.AUTOMOBILY
{
    public class CALLAZA_FDUCS : CALLAZA.Base.Form.CALLAZA_Form
    {
        #region Atributy
        string callaza_i_sUserTableName = "CALLAZA_AUKJ";
        /// <summary>
        /// Key read from the parent's first foreign-key item. Every use passes it through
        /// CALLAZA_m_ParseInt, so it reaches the SQL templates, the UPDATE statements and the
        /// stored procedures as an integer, not as the raw text.
        /// </summary>
        string callaza_i_sIDVozidlo = "";
        /// <summary>
        /// Internal document text: the loaded primary key, prefixed with "NS/" in NS mode (key 57
        /// gives "NS/57"). It is shown in CALLAZA_ER1, goes into the goods issue's Reference2,
        /// fills callaza_parameter2 of the DocEntry lookup, and is cleared by both flag methods
        /// after the record update.
        /// </summary>
        string callaza_i_sInternyDoklad = "";
        /// <summary>
        /// Bounds read from the CALLAZA_EPOR1 and CALLAZA_EPOR2 columns of the posting row. Only
        /// the non-N branch of CALLAZA_m_OdblokujPrepocet passes them to its stored procedure; they
        /// are reset to 0 when no posting row was found.
        /// </summary>
        int callaza_i_iPor1 = 0;
        int callaza_i_iPor2 = 0;
        /// <summary>
        /// Amounts read back from the journal lines of the added goods issue (ESUMA column) for the
        /// UM, UMN and UM3 accounts. Pass two prices the document lines with them, and the flag
        /// methods store them in the record and use them in the derived totals.
        /// </summary>
        decimal callaza_i_dSuma = 0;
        decimal callaza_i_dSumaN = 0;
        decimal callaza_i_dSuma3 = 0;
        /// <summary>
        /// Quantities from the CALLAZA_ELT, CALLAZA_ELTN and CALLAZA_ELT3 columns of the posting
        /// row. They select the branch in CALLAZA_m_ZauctujSpotrebu, become the line quantities of
        /// the goods issue and divide the amounts to give unit prices.
        /// </summary>
        decimal callaza_i_dPocet = 0;
        decimal callaza_i_dPocetN = 0;
        decimal callaza_i_dPocet3 = 0;
        /// <summary>
        /// Values from the CALLAZA_ESK1 and CALLAZA_EPSK columns; their sum minus the posted
        /// amounts gives the U_CALLAZA_SK2 and U_CALLAZA_SK2S columns written by the flag methods.
        /// </summary>
        decimal callaza_i_dSK1 = 0;
        decimal callaza_i_dPSK = 0;
        /// <summary>
        /// Unit price from the CALLAZA_ECEN column; at load it multiplies each quantity to fill the
        /// CALLAZA_ESK, CALLAZA_ESKN and CALLAZA_ESK3 items and is shown beside every nonzero
        /// quantity.
        /// </summary>
        decimal callaza_i_dCena = 0;
        /// <summary>
        /// True when a KAT "N" posting merges the UM3 quantity into the UM line because both items
        /// hold the same account. Later steps then post one line with both quantities and split the
        /// booked amount back between callaza_i_dSuma and callaza_i_dSuma3 by quantity.
        /// </summary>
        bool callaza_i_bUM3_UM1 = false;
        /// <summary>
        /// Starts true and is set false only after a posting reports no error. While it stays true,
        /// closing the form runs CALLAZA_m_OdblokujPrepocet, so a cancelled, refused or failed
        /// posting still reaches that stored procedure.
        /// </summary>
        bool callaza_i_bRollback = true;
        string callaza_i_sItemCode = "";
        /// <summary>
        /// Keys of the added goods issue taken from the EDE and ETID columns of the DocEntry
        /// lookup. The TransId is inlined into the journal-line query, and both are written into
        /// the record as U_CALLAZA_DE and U_CALLAZA_TID.
        /// </summary>
        string callaza_i_sDocEntry = "";
        string callaza_i_sTransId = "";
        /// <summary>
        /// Copied from the parent's CALLAZA_p_KAT. The value "N" sends every parent-dependent
        /// branch to callaza_i_clsFDHKN and shows the UM3 items; any other value sends those
        /// branches to callaza_i_clsFDZUVK.
        /// </summary>
        string callaza_i_sKAT = "";
        #endregion

        #region Atributy pre NS
        /// <summary>
        /// Set from U_CALLAZA_NSN of settings query 7, true only for "Y". It controls whether the
        /// DODN/DDON items are shown and is passed as "Y"/"N" to the non-N stored procedure.
        /// </summary>
        bool _bNSN = false;
        /// <summary>
        /// Taken only from a CALLAZA_FDZUVK parent; with a CALLAZA_FDHKN parent it stays false.
        /// When true, the DODN/DDON range replaces the parent's dates and only the UMN line is
        /// posted.
        /// </summary>
        bool _bNS = false;
        /// <summary>
        /// Set by the second confirmation in the NS branch with no NS quantity; read in
        /// CALLAZA_m_OdblokujPrepocet at close, where true adds the NS-range UPDATE after the
        /// stored procedure.
        /// </summary>
        bool _bZauctNSOnly = false;
        #endregion

        #region Atributy
        private string callaza_i_sFormName = "CALLAZA_FDUCS";
        private bool callaza_i_bOK_Form = false;
        /// <summary>
        /// Local-currency object and its original rounding mode, kept from load so both posting
        /// methods can switch rounding to rsNoRounding around the goods issue and put the saved
        /// mode back in their finally blocks. callaza_i_bIsRounding is true for any mode other than
        /// rsNoRounding.
        /// </summary>
        private Currencies callaza_i_sboCurrencies = null;
        private RoundingSysEnum callaza_i_sboRoundingSysEnum;
        private bool callaza_i_bIsRounding = false;
        /// <summary>
        /// Decimal places for quantity, sum, price and rate. The defaults matter only if settings
        /// query 1 returns no row, and then loading stops anyway. Sum places round the displayed
        /// amounts and the merged UM3 split; price places fill callaza_parameter3 of the
        /// posting-row query.
        /// </summary>
        private int callaza_i_iQtyDec = 2;
        private int callaza_i_iSumDec = 2;
        private int callaza_i_iPriceDec = 2;
        private int callaza_i_iRateDec = 4;
        #endregion

        #region Formulárové premenné
        /// <summary>
        /// At most one of these is set, chosen by the parent's runtime type; callaza_i_sKAT decides
        /// which one the rest of the code reads, so a KAT value that does not match the parent
        /// reaches a null reference.
        /// </summary>
        CALLAZA_FDZUVK callaza_i_clsFDZUVK = null;
        CALLAZA_FDHKN callaza_i_clsFDHKN = null;
        #endregion

        #region Kontajnerové premenné
        CALLAZA_AddOn callaza_i_clsAddOn = null;
        #endregion

        #region Chybové hlavičky
        /// <summary>
        /// Shared buffer for the last message built or shown; GetLastError also writes into it
        /// through its out parameter before the load code throws it.
        /// </summary>
        private string callaza_i_sErrMsg = string.Empty;
        #endregion

        /// <summary>
        /// SQL templates read by number from the form's XML source, filled only when the parent is
        /// one of the two known types. Their placeholders (callaza_parameter, callaza_parameter1 to
        /// callaza_parameter6) are filled by plain string Replace just before each query runs, so
        /// each template is reused unchanged.
        /// </summary>
        private string callaza_i_sSelectNastaveniaSAP = "";
        private string callaza_i_sSelectNastaveniaUct = "";
        private string callaza_i_sSelectUctovanie = "";
        private string callaza_i_sSelectUctovanieN = "";
        private string callaza_i_sSelectMaterial = "";
        private string callaza_i_sSelectDocEntry = "";
        private string callaza_i_sSelectDocEntryLine = "";
        private string callaza_i_sSelectNastavenia = "";

        #region Konštruktor
        /// <summary>
        /// The parent link has to be set before the templates are read, since both steps switch on
        /// the parent's type; with any other parent, or none, both steps do nothing and every
        /// template stays empty.
        /// </summary>
        public CALLAZA_FDUCS(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject)
            : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            this.callaza_i_clsAddOn = callaza_a_clsAddOn;
            this.CALLAZA_m_SettingParentForms();
            this.CALLAZA_m_SettingFormSelects();
        }
        #endregion

        #region Metódy
        /// <summary>
        /// Takes callaza_i_sKAT from either parent type but _bNS only from CALLAZA_FDZUVK, so NS
        /// mode never starts for a CALLAZA_FDHKN parent.
        /// </summary>
        private void CALLAZA_m_SettingParentForms()
        {
            if (this.CALLAZA_p_ParentObject != null)
            {
                // The match is on the exact full type name, so a subclass of either parent form
                // matches neither case and leaves both parent fields null.
                switch (this.CALLAZA_p_ParentObject.GetType().FullName)
                {
                    case "CALLAZA.AUTOMOBILY.CALLAZA_FDZUVK":
                        this.callaza_i_clsFDZUVK = (CALLAZA_FDZUVK)this.CALLAZA_p_ParentObject;
                        this.callaza_i_sKAT = this.callaza_i_clsFDZUVK.CALLAZA_p_KAT;
                        this._bNS = this.callaza_i_clsFDZUVK.CALLAZA_p_NS;
                        break;
                    case "CALLAZA.AUTOMOBILY.CALLAZA_FDHKN":
                        this.callaza_i_clsFDHKN = (CALLAZA_FDHKN)this.CALLAZA_p_ParentObject;
                        this.callaza_i_sKAT = this.callaza_i_clsFDHKN.CALLAZA_p_KAT;
                        break;
                }
            }
        }

        /// <summary>
        /// Both parent types load the same eight statements; the numbers select statements from the
        /// file named by CALLAZA_p_SqlSourceFileName and match the "SQL príkaz č." notes in the
        /// load code.
        /// </summary>
        private void CALLAZA_m_SettingFormSelects()
        {
            if (this.CALLAZA_p_ParentObject != null)
            {
                switch (this.CALLAZA_p_ParentObject.GetType().FullName)
                {
                    case "CALLAZA.AUTOMOBILY.CALLAZA_FDZUVK":
                    case "CALLAZA.AUTOMOBILY.CALLAZA_FDHKN":
                        this.callaza_i_sSelectNastaveniaSAP = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 1);
                        this.callaza_i_sSelectNastaveniaUct = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 2);
                        this.callaza_i_sSelectUctovanie = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 3);
                        this.callaza_i_sSelectUctovanieN = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 31);
                        this.callaza_i_sSelectMaterial = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 4);
                        this.callaza_i_sSelectDocEntry = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 5);
                        this.callaza_i_sSelectDocEntryLine = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 6);
                        this.callaza_i_sSelectNastavenia = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 7);
                        break;
                }
            }
        }
        #endregion

        #region Property
        /// <summary>
        /// Hides the base property with the add-on passed to the constructor, typed as
        /// CALLAZA_AddOn; CALLAZA_p_Bussiness is reached through it and is used for every query,
        /// conversion and stored-procedure call below.
        /// </summary>
        public new CALLAZA_AddOn CALLAZA_p_AddOn { get { return this.callaza_i_clsAddOn; } }
        public CALLAZA_Bussiness CALLAZA_p_Bussiness { get { return this.callaza_i_clsAddOn.CALLAZA_p_Bussiness; } }
        #endregion

        #region Prekryté metódy abstraktnej formulárovej triedy
        /// <summary>
        /// The form is filled before the base load handler runs; an exception from
        /// CALLAZA_m_LoadForm propagates out and the base handler is then skipped.
        /// </summary>
        protected override void CALLAZA_m_FormLoadEvent()
        {
            this.CALLAZA_m_LoadForm();
            base.CALLAZA_m_FormLoadEvent();
        }

        /// <summary>
        /// The posting runs before SAP processes the press. CALLAZA_m_ZauctujSpotrebu closes the
        /// form in its own finally block whatever the outcome, and the base handler is called
        /// afterwards to set BubbleEvent.
        /// </summary>
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            switch (pVal.ItemUID)
            {
                case "CALLAZA_BZAU":
                    this.CALLAZA_m_ZauctujSpotrebu();
                    break;
            }
            base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Close cleanup in a fixed order: delete the record when the data process reports it only
        /// established, run the paired stored procedure unless posting succeeded, then tell a
        /// CALLAZA_FDHKN parent whether the form ended OK.
        /// </summary>
        protected override void CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            // The delete uses the primary key set during load, so it targets the same record the
            // posting would have updated.
            if (this.CALLAZA_p_FormDataProcess.CALLAZA_p_RecordOnlyEstablished == true)
            {
                this.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordDelete(this.callaza_i_sUserTableName, this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
            }
            // callaza_i_bRollback is cleared only by a successful posting, so cancelling, refusing
            // the confirmation or a failed posting all reach this call; with _bZauctNSOnly set it
            // also runs the NS-range UPDATE.
            if (this.callaza_i_bRollback == true)
            {
                this.CALLAZA_m_OdblokujPrepocet();
            }
            // Only a CALLAZA_FDHKN parent gets an OK or Cancel flag; a CALLAZA_FDZUVK parent gets
            // a CALLAZA_m_ToPane call from CALLAZA_m_ZauctujSpotrebu instead.
            if (this.callaza_i_clsFDHKN != null)
            {
                if (this.callaza_i_bOK_Form == true)
                {
                    this.callaza_i_clsFDHKN.CALLAZA_p_OK_FDUCS = true;
                }
                else
                {
                    this.callaza_i_clsFDHKN.CALLAZA_p_Cancel_FDUCS = true;
                }
            }
            base.CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }
        #endregion

        #region Bussiness metódy
        /// <summary>
        /// Fills the form in stages, each gated on the one before: settings query 1, settings query
        /// 7, the item row, settings query 2 into the items, the stored procedure, then the posting
        /// row. A stage without data shows a message and leaves callaza_loc_bIsOK false, which
        /// disables CALLAZA_BZAU at the end; exceptions propagate after the settings table is
        /// released in the finally.
        /// </summary>
        private void CALLAZA_m_LoadForm()
        {
            bool callaza_loc_bIsOK = false;
            DataTable callaza_loc_dtTemp = null;
            try
            {
                //SQL príkaz č.1
                string callaza_loc_sSelectNastaveniaSAPOpravene = this.callaza_i_sSelectNastaveniaSAP;
                CALLAZA.Base.DataSupply.CALLAZA_DataSupply callaza_loc_dsTemp = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_loc_sSelectNastaveniaSAPOpravene);
                // No settings row means no posting: the matching else only shows
                // CALLAZA_m_LoadForm_01 and the button is disabled at the end.
                if (callaza_loc_dsTemp.CALLAZA_p_Rows.Count > 0)
                {
                    // The four decimal counts are parsed from the EQty, ESum, EPrice and ERate
                    // columns and replace the defaults for the rest of the form's life.
                    this.callaza_i_iQtyDec = this.CALLAZA_m_ParseInt(callaza_loc_dsTemp.CALLAZA_p_Rows[0].CALLAZA_p_Columns["EQty"].CALLAZA_p_Value);
                    this.callaza_i_iSumDec = this.CALLAZA_m_ParseInt(callaza_loc_dsTemp.CALLAZA_p_Rows[0].CALLAZA_p_Columns["ESum"].CALLAZA_p_Value);
                    this.callaza_i_iPriceDec = this.CALLAZA_m_ParseInt(callaza_loc_dsTemp.CALLAZA_p_Rows[0].CALLAZA_p_Columns["EPrice"].CALLAZA_p_Value);
                    this.callaza_i_iRateDec = this.CALLAZA_m_ParseInt(callaza_loc_dsTemp.CALLAZA_p_Rows[0].CALLAZA_p_Columns["ERate"].CALLAZA_p_Value);

                    //SQL príkaz č.7
                    callaza_loc_dtTemp = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(this.callaza_i_sSelectNastavenia);

                    // Rows[0] is read without a count check, so settings query 7 has to return a
                    // row for loading to continue past this point.
                    this._bNSN = callaza_loc_dtTemp.Rows[0]["U_CALLAZA_NSN"].ToString() == "Y" ? true : false;

                    //Dodacie odobratie a dodacie dodanie VK
                    string callaza_loc_sDODN = callaza_loc_dtTemp.Rows[0]["U_CALLAZA_DODN"].ToString();
                    // U_CALLAZA_DODN and U_CALLAZA_DDON give the range used in place of the
                    // parent's dates when _bNS is true, both for the stored procedure and for the
                    // document and tax date.
                    string callaza_loc_sDDON = callaza_loc_dtTemp.Rows[0]["U_CALLAZA_DDON"].ToString();

                    string callaza_loc_sOd;
                    string callaza_loc_sDo;
                    string callaza_loc_sMemoIGE;
                    string callaza_loc_sCommentsIGE;
                    string callaza_loc_sCommentsIGE2;

                    // Parent data source: CALLAZA_FDHKN for KAT "N", otherwise CALLAZA_FDZUVK.
                    // Only the CALLAZA_FDHKN branch contributes a second comment part, prefixed
                    // with a space so it stays apart from the date range it is appended to.
                    if (this.callaza_i_sKAT == "N")
                    {
                        // For CALLAZA_FDHKN the item code comes from its CALLAZA_p_Params entry
                        // "CALLAZA_p_SklKarta"; for CALLAZA_FDZUVK it comes from a property of the
                        // same name.
                        this.callaza_i_sIDVozidlo = this.callaza_i_clsFDHKN.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value;
                        this.callaza_i_sItemCode = this.callaza_i_clsFDHKN.CALLAZA_p_Params["CALLAZA_p_SklKarta"].ToString();
                        callaza_loc_sOd = this.callaza_i_clsFDHKN.CALLAZA_p_Od;
                        callaza_loc_sDo = this.callaza_i_clsFDHKN.CALLAZA_p_Do;
                        callaza_loc_sMemoIGE = this.callaza_i_clsFDHKN.CALLAZA_p_MemoIGE;
                        callaza_loc_sCommentsIGE = this.callaza_i_clsFDHKN.CALLAZA_p_CommentsIGE;
                        callaza_loc_sCommentsIGE2 = " " + this.callaza_i_clsFDHKN.CALLAZA_p_CommentsIGE2;
                    }
                    else
                    {
                        this.callaza_i_sIDVozidlo = this.callaza_i_clsFDZUVK.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value;
                        this.callaza_i_sItemCode = this.callaza_i_clsFDZUVK.CALLAZA_p_SklKarta;
                        callaza_loc_sOd = this.callaza_i_clsFDZUVK.CALLAZA_p_Od;
                        callaza_loc_sDo = this.callaza_i_clsFDZUVK.CALLAZA_p_Do;
                        callaza_loc_sMemoIGE = this.callaza_i_clsFDZUVK.CALLAZA_p_MemoIGE;
                        callaza_loc_sCommentsIGE = this.callaza_i_clsFDZUVK.CALLAZA_p_CommentsIGE;
                        callaza_loc_sCommentsIGE2 = "";
                    }
                    //SQL príkaz č.4
                    String callaza_loc_sSelectMaterial = this.callaza_i_sSelectMaterial.Replace("callaza_parameter", this.callaza_i_sItemCode.Replace("'", "''"));
                    CALLAZA.Base.DataSupply.CALLAZA_DataSupply callaza_loc_dsMaterial = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_loc_sSelectMaterial);
                    // The item code had its single quotes doubled so it stays inside a quoted SQL
                    // literal. Exactly one row is required; zero or several rows block posting
                    // with CALLAZA_m_LoadForm_01.
                    if (callaza_loc_dsMaterial.CALLAZA_p_Rows.Count == 1)
                    {
                        ArrayList callaza_loc_alItemsSV_N;
                        ArrayList callaza_loc_alItemsNS_N;
                        // Both branches build the same UM3 item list; only the visibility differs,
                        // shown for KAT "N" and hidden otherwise, matching the fact that only KAT
                        // "N" can merge a UM3 line into the UM line.
                        if (this.callaza_i_sKAT == "N")
                        {
                            callaza_loc_alItemsSV_N = new ArrayList();
                            callaza_loc_alItemsSV_N.Add("CALLAZA_LN3");
                            callaza_loc_alItemsSV_N.Add("CALLAZA_EUM3");
                            callaza_loc_alItemsSV_N.Add("CALLAZA_ESK3");
                            callaza_loc_alItemsSV_N.Add("CALLAZA_ELT3");
                            callaza_loc_alItemsSV_N.Add("CALLAZA_EJC3");
                            callaza_loc_alItemsSV_N.Add("CALLAZA_EUD3");
                            this.CALLAZA_m_SwitchItemsVisible(callaza_loc_alItemsSV_N, true);
                        }
                        else
                        {
                            callaza_loc_alItemsSV_N = new ArrayList();
                            callaza_loc_alItemsSV_N.Add("CALLAZA_LN3");
                            callaza_loc_alItemsSV_N.Add("CALLAZA_EUM3");
                            callaza_loc_alItemsSV_N.Add("CALLAZA_ESK3");
                            callaza_loc_alItemsSV_N.Add("CALLAZA_ELT3");
                            callaza_loc_alItemsSV_N.Add("CALLAZA_EJC3");
                            callaza_loc_alItemsSV_N.Add("CALLAZA_EUD3");
                            this.CALLAZA_m_SwitchItemsVisible(callaza_loc_alItemsSV_N, false);
                        }

                        // The NS-range items are hidden for KAT "N" even when the _bNSN setting is
                        // on.
                        callaza_loc_alItemsNS_N = new ArrayList();
                        callaza_loc_alItemsNS_N.Add("CALLAZA_LNSN");
                        callaza_loc_alItemsNS_N.Add("CALLAZA_LDODN");
                        callaza_loc_alItemsNS_N.Add("CALLAZA_LDDON");
                        callaza_loc_alItemsNS_N.Add("CALLAZA_EDODN");
                        callaza_loc_alItemsNS_N.Add("CALLAZA_EDDON");
                        if (this._bNSN == true && this.callaza_i_sKAT != "N")
                        {
                            this.CALLAZA_m_SwitchItemsVisible(callaza_loc_alItemsNS_N, true);
                        }
                        else
                        {
                            this.CALLAZA_m_SwitchItemsVisible(callaza_loc_alItemsNS_N, false);
                        }

                        // The trimmed item name is kept for CALLAZA_EICN, which becomes the
                        // description of the UMN and UM3 document lines.
                        string callaza_loc_sMaterialName = callaza_loc_dsMaterial.CALLAZA_p_Rows[0].CALLAZA_p_Columns["EItName"].CALLAZA_p_Value.Trim();
                        //SQL príkaz č.2
                        String callaza_loc_sSelectNastaveniaUct = this.callaza_i_sSelectNastaveniaUct.Replace("callaza_parameter", this.CALLAZA_m_ParseInt(this.callaza_i_sIDVozidlo).ToString());
                        // Settings query 2 receives the key as an integer string, and
                        // CALLAZA_m_SetItemsValuesFromRecord fills form items from its result
                        // before CALLAZA_EON is read as the procedure argument.
                        this.CALLAZA_p_FormDataSupply.CALLAZA_m_SetItemsValuesFromRecord(callaza_loc_sSelectNastaveniaUct);
                        //Prepocitanie KJ
                        if (this.CALLAZA_m_PrepocitajJazdy(this.CALLAZA_m_ParseInt(callaza_i_sIDVozidlo), (this._bNS == false ? callaza_loc_sOd : callaza_loc_sDODN), (this._bNS == false ? callaza_loc_sDo : callaza_loc_sDDON), this.CALLAZA_p_Items["CALLAZA_EON"].CALLAZA_p_ValueConverted, (this.callaza_i_sKAT == "N" ? true : false), (this.callaza_i_sKAT == "N" ? false : this.callaza_i_clsFDZUVK.CALLAZA_p_KSL_Y == true ? true : false)) == true)
                        {
                            // Reached only when the stored procedure reported no error. It was
                            // given the parent's range, or DODN/DDON when _bNS is true, with
                            // IsKNS_N true for KAT "N" and the KSL flag from CALLAZA_FDZUVK
                            // otherwise.
                            string callaza_loc_sSelect2 = "";
                            // NS mode reads template 31 with "Y" in callaza_parameter2 and the
                            // normal mode template 3 with "N"; both then get the integer key in
                            // callaza_parameter1 and the price decimals in callaza_parameter3.
                            if (this._bNS == true)
                            {
                                //SQL príkaz č.31
                                callaza_loc_sSelect2 = this.callaza_i_sSelectUctovanieN.Replace("callaza_parameter2", "Y");
                            }
                            else
                            {
                                //SQL príkaz č.3
                                callaza_loc_sSelect2 = this.callaza_i_sSelectUctovanie.Replace("callaza_parameter2", "N");
                            }
                            callaza_loc_sSelect2 = callaza_loc_sSelect2.Replace("callaza_parameter1", this.CALLAZA_m_ParseInt(this.callaza_i_sIDVozidlo).ToString());
                            callaza_loc_sSelect2 = callaza_loc_sSelect2.Replace("callaza_parameter3", this.callaza_i_iPriceDec.ToString());
                            callaza_loc_dsTemp = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_loc_sSelect2);
                            // Exactly one posting row is required; otherwise the internal document
                            // and bounds are reset, the amount items show 0 and
                            // CALLAZA_m_LoadForm_01 is shown.
                            if (callaza_loc_dsTemp.CALLAZA_p_Rows.Count == 1)
                            {
                                // The row's CALLAZA_EUKJ becomes the form's primary key, so the
                                // record update, the close-time delete and the close-time stored
                                // procedure all target this record.
                                this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value = callaza_loc_dsTemp.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_EUKJ"].CALLAZA_p_Value;
                                this.callaza_i_sInternyDoklad = (this._bNS == true ? "NS/" : "") + this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value;
                                this.CALLAZA_p_Items["CALLAZA_ER1"].CALLAZA_p_Value = this.callaza_i_sInternyDoklad;
                                // Por1 and Por2 are kept in fields because the close handler needs
                                // them after this method has returned.
                                this.callaza_i_iPor1 = this.CALLAZA_m_ParseInt(callaza_loc_dsTemp.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_EPOR1"].CALLAZA_p_Value);
                                this.callaza_i_iPor2 = this.CALLAZA_m_ParseInt(callaza_loc_dsTemp.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_EPOR2"].CALLAZA_p_Value);
                                Decimal callaza_loc_dLT2 = this.CALLAZA_m_ParseDecimal(callaza_loc_dsTemp.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_ELT2"].CALLAZA_p_Value);
                                Decimal callaza_loc_dLT2S = this.CALLAZA_m_ParseDecimal(callaza_loc_dsTemp.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_ELT2S"].CALLAZA_p_Value);
                                Decimal callaza_loc_dSK = this.CALLAZA_m_ParseDecimal(callaza_loc_dsTemp.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_ESK"].CALLAZA_p_Value);
                                Decimal callaza_loc_dSKN = this.CALLAZA_m_ParseDecimal(callaza_loc_dsTemp.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_ESKN"].CALLAZA_p_Value);
                                Decimal callaza_loc_dSK3 = this.CALLAZA_m_ParseDecimal(callaza_loc_dsTemp.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_ESK3"].CALLAZA_p_Value);
                                // Quantities are stored in fields, not only shown, because the
                                // confirmation branches and the document lines read them later.
                                this.callaza_i_dPocet = this.CALLAZA_m_ParseDecimal(callaza_loc_dsTemp.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_ELT"].CALLAZA_p_Value);
                                this.callaza_i_dPocetN = this.CALLAZA_m_ParseDecimal(callaza_loc_dsTemp.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_ELTN"].CALLAZA_p_Value);
                                this.callaza_i_dPocet3 = this.CALLAZA_m_ParseDecimal(callaza_loc_dsTemp.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_ELT3"].CALLAZA_p_Value);
                                int callaza_loc_iKM = this.CALLAZA_m_ParseInt(callaza_loc_dsTemp.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_EKM"].CALLAZA_p_Value);
                                this.callaza_i_dSK1 = this.CALLAZA_m_ParseDecimal(callaza_loc_dsTemp.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_ESK1"].CALLAZA_p_Value);
                                this.callaza_i_dPSK = this.CALLAZA_m_ParseDecimal(callaza_loc_dsTemp.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_EPSK"].CALLAZA_p_Value);
                                this.callaza_i_dCena = this.CALLAZA_m_ParseDecimal(callaza_loc_dsTemp.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_ECEN"].CALLAZA_p_Value);
                                // A unit price is shown only beside a nonzero quantity; e.g.
                                // quantities 5, 0, 2 with price 1.20 show 1.20, 0 and 1.20.
                                Decimal callaza_loc_dJC = 0;
                                Decimal callaza_loc_dJCN = 0;
                                Decimal callaza_loc_dJC3 = 0;
                                if (this.callaza_i_dPocet != 0)
                                {
                                    callaza_loc_dJC = this.callaza_i_dCena;
                                }
                                if (this.callaza_i_dPocetN != 0)
                                {
                                    callaza_loc_dJCN = this.callaza_i_dCena;
                                }
                                if (this.callaza_i_dPocet3 != 0)
                                {
                                    callaza_loc_dJC3 = this.callaza_i_dCena;
                                }
                                // In NS mode ESK and ESK3 keep the amounts stored on the row and
                                // only ESKN is recomputed; otherwise all three are quantity times
                                // price rounded to the sum decimals, e.g. 4 × 2.35 = 9.40.
                                if (this._bNS == true)
                                {
                                    this.CALLAZA_p_Items["CALLAZA_ESK"].CALLAZA_p_ValueConverted = callaza_loc_dSK.ToString();
                                    this.CALLAZA_p_Items["CALLAZA_ESKN"].CALLAZA_p_ValueConverted = this.CALLAZA_p_Bussiness.CALLAZA_m_ZaokruhliMatematicky(this.callaza_i_dPocetN * this.callaza_i_dCena, this.callaza_i_iSumDec).ToString();
                                    this.CALLAZA_p_Items["CALLAZA_ESK3"].CALLAZA_p_ValueConverted = callaza_loc_dSK3.ToString();
                                }
                                else
                                {
                                    this.CALLAZA_p_Items["CALLAZA_ESK"].CALLAZA_p_ValueConverted = this.CALLAZA_p_Bussiness.CALLAZA_m_ZaokruhliMatematicky(this.callaza_i_dPocet * this.callaza_i_dCena, this.callaza_i_iSumDec).ToString();
                                    this.CALLAZA_p_Items["CALLAZA_ESKN"].CALLAZA_p_ValueConverted = this.CALLAZA_p_Bussiness.CALLAZA_m_ZaokruhliMatematicky(this.callaza_i_dPocetN * this.callaza_i_dCena, this.callaza_i_iSumDec).ToString();
                                    this.CALLAZA_p_Items["CALLAZA_ESK3"].CALLAZA_p_ValueConverted = this.CALLAZA_p_Bussiness.CALLAZA_m_ZaokruhliMatematicky(this.callaza_i_dPocet3 * this.callaza_i_dCena, this.callaza_i_iSumDec).ToString();
                                }
                                // Dates arrive in SQL form and are converted for display;
                                // CALLAZA_m_ZauctujVydaj converts CALLAZA_EDDO or CALLAZA_EDDON
                                // back to set the document and tax date, and the NS-range UPDATE
                                // reads the converted values of the DODN/DDON items.
                                this.CALLAZA_p_Items["CALLAZA_EDOD"].CALLAZA_p_Value = this.CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToSap(callaza_loc_sOd);
                                this.CALLAZA_p_Items["CALLAZA_EDDO"].CALLAZA_p_Value = this.CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToSap(callaza_loc_sDo);
                                this.CALLAZA_p_Items["CALLAZA_EDODN"].CALLAZA_p_Value = this.CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToSap(callaza_loc_sDODN);
                                this.CALLAZA_p_Items["CALLAZA_EDDON"].CALLAZA_p_Value = this.CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToSap(callaza_loc_sDDON);
                                // Journal memo: the parent's memo prefix, the parent's
                                // CALLAZA_EECV value and " /NS" in NS mode; it becomes the goods
                                // issue's JournalMemo.
                                this.CALLAZA_p_Items["CALLAZA_EPOP"].CALLAZA_p_Value = callaza_loc_sMemoIGE + (this.callaza_i_sKAT == "N" ? this.callaza_i_clsFDHKN.CALLAZA_p_Items["CALLAZA_EECV"].CALLAZA_p_Value : this.callaza_i_clsFDZUVK.CALLAZA_p_Items["CALLAZA_EECV"].CALLAZA_p_Value) + (this._bNS == true ? " /NS" : "");
                                // The comments text is the parent's prefix, then the from and to
                                // items joined by " - ", then the optional second part; NS mode
                                // uses the DODN/DDON items for the range.
                                if (this._bNS == true)
                                {
                                    this.CALLAZA_p_Items["CALLAZA_EPOZ"].CALLAZA_p_Value = callaza_loc_sCommentsIGE + this.CALLAZA_p_Items["CALLAZA_EDODN"].CALLAZA_p_Value + " - " + this.CALLAZA_p_Items["CALLAZA_EDDON"].CALLAZA_p_Value + callaza_loc_sCommentsIGE2;
                                }
                                else
                                {
                                    this.CALLAZA_p_Items["CALLAZA_EPOZ"].CALLAZA_p_Value = callaza_loc_sCommentsIGE + this.CALLAZA_p_Items["CALLAZA_EDOD"].CALLAZA_p_Value + " - " + this.CALLAZA_p_Items["CALLAZA_EDDO"].CALLAZA_p_Value + callaza_loc_sCommentsIGE2;
                                }
                                //STREDISKO
                                if (this.CALLAZA_p_Items["CALLAZA_ESTR"].CALLAZA_p_Value == "")
                                {
                                    this.CALLAZA_p_Items["CALLAZA_HSTM"].CALLAZA_p_Value = (false).ToString();
                                    this.CALLAZA_p_Items["CALLAZA_HSTM"].CALLAZA_p_SboItem.Enabled = false;
                                }
                                else
                                {
                                    this.CALLAZA_p_Items["CALLAZA_HSTM"].CALLAZA_p_SboCheckBox.Checked = true;
                                }
                                //PROJEKT
                                if (this.CALLAZA_p_Items["CALLAZA_EPRJ"].CALLAZA_p_Value == "")
                                {
                                    this.CALLAZA_p_Items["CALLAZA_HPRM"].CALLAZA_p_Value = (false).ToString();
                                    this.CALLAZA_p_Items["CALLAZA_HPRM"].CALLAZA_p_SboItem.Enabled = false;
                                }
                                else
                                {
                                    this.CALLAZA_p_Items["CALLAZA_HPRM"].CALLAZA_p_SboCheckBox.Checked = true;
                                }

                                // These items are read again at posting time: the quantities
                                // decide which lines exist, and the account items choose the
                                // journal rows to match.
                                this.CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value = this.callaza_i_sItemCode;
                                this.CALLAZA_p_Items["CALLAZA_EICN"].CALLAZA_p_Value = callaza_loc_sMaterialName;
                                this.CALLAZA_p_Items["CALLAZA_ELT"].CALLAZA_p_ValueConverted = this.callaza_i_dPocet.ToString();
                                this.CALLAZA_p_Items["CALLAZA_ELTN"].CALLAZA_p_ValueConverted = this.callaza_i_dPocetN.ToString();
                                this.CALLAZA_p_Items["CALLAZA_ELT3"].CALLAZA_p_ValueConverted = this.callaza_i_dPocet3.ToString();
                                this.CALLAZA_p_Items["CALLAZA_EJC"].CALLAZA_p_ValueConverted = callaza_loc_dJC.ToString();
                                this.CALLAZA_p_Items["CALLAZA_EJCN"].CALLAZA_p_ValueConverted = callaza_loc_dJCN.ToString();
                                this.CALLAZA_p_Items["CALLAZA_EJC3"].CALLAZA_p_ValueConverted = callaza_loc_dJC3.ToString();
                                this.CALLAZA_p_Items["CALLAZA_EKM"].CALLAZA_p_ValueConverted = callaza_loc_iKM.ToString();
                                // The local currency is looked up so its rounding mode can be
                                // saved; a failed lookup throws with SAP's last error, which the
                                // catch rethrows to the load event.
                                this.callaza_i_sboCurrencies = (Currencies)this.CALLAZA_p_SboCompany.GetBusinessObject(BoObjectTypes.oCurrencies);
                                bool callaza_loc_bIsOK2 = this.callaza_i_sboCurrencies.GetByKey(this.CALLAZA_p_AddOn.CALLAZA_p_LocalCurrency);
                                if (callaza_loc_bIsOK2 == false)
                                {
                                    int callaza_loc_iTemp = 0;
                                    this.CALLAZA_p_SboCompany.GetLastError(out callaza_loc_iTemp, out this.callaza_i_sErrMsg);
                                    throw new Exception(this.callaza_i_sErrMsg);
                                }
                                // The saved mode is what both posting methods restore after they
                                // have switched rounding off.
                                this.callaza_i_sboRoundingSysEnum = this.callaza_i_sboCurrencies.Rounding;
                                this.callaza_i_bIsRounding = this.callaza_i_sboRoundingSysEnum == RoundingSysEnum.rsNoRounding ? false : true;
                                // Posting is enabled only when the row's CALLAZA_ELT2 and
                                // CALLAZA_ELT2S are not negative; otherwise message
                                // CALLAZA_m_LoadForm_02 is shown and the button stays disabled.
                                if (callaza_loc_dLT2 >= 0 && callaza_loc_dLT2S >= 0)
                                {
                                    callaza_loc_bIsOK = true;
                                }
                                else
                                {
                                    this.callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_LoadForm_02");
                                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "", "", "");
                                }
                            }
                            else
                            {
                                // With no posting row, the Por bounds reset to 0, so the
                                // close-time procedure in the non-N branch receives 0 and 0.
                                this.callaza_i_sInternyDoklad = "";
                                this.callaza_i_iPor1 = 0;
                                this.callaza_i_iPor2 = 0;
                                this.CALLAZA_p_Items["CALLAZA_ESK"].CALLAZA_p_Value = "0";
                                this.CALLAZA_p_Items["CALLAZA_ESKN"].CALLAZA_p_Value = "0";
                                this.CALLAZA_p_Items["CALLAZA_ESK3"].CALLAZA_p_Value = "0";
                                this.callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_LoadForm_01");
                                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "", "", "");
                            }
                        }
                        else
                        {
                            this.callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_LoadForm_01");
                            this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "", "", "");
                        }
                    }
                    else
                    {
                        this.callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_LoadForm_01");
                        this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "", "", "");
                    }
                    // The item result is disposed only on this path; an exception earlier in the
                    // block skips the call.
                    callaza_loc_dsMaterial.Dispose();
                }
                else
                {
                    this.callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_LoadForm_01");
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "", "", "");
                }
            }
            catch (Exception ex)
            {
                // Rethrows to the load event; the finally still releases the settings table from
                // query 7.
                throw ex;
            }
            finally
            {
                this.CALLAZA_p_Bussiness.CALLAZA_m_ReleaseDataTable(callaza_loc_dtTemp);
            }
            // Single exit check for every failure branch above: CALLAZA_BZAU stays enabled only
            // when all stages succeeded and the ELT2 checks passed.
            if (callaza_loc_bIsOK == false)
            {
                //Vypnem tlacidlo
                ArrayList callaza_loc_alItems = new ArrayList();
                callaza_loc_alItems.Add("CALLAZA_BZAU");
                this.CALLAZA_m_SwitchItemsEnable(callaza_loc_alItems, false);
            }
        }

        /// <summary>
        /// Runs the stored procedure that fits the mode and returns true only when it reports no
        /// error; an error description is shown in a message box and false is returned, which
        /// blocks the rest of loading.
        /// </summary>
        private bool CALLAZA_m_PrepocitajJazdy(int callaza_a_iVozidloID, string callaza_a_sOd, string callaza_a_sDo, string callaza_a_sNadrz, bool callaza_a_bIsKNS_N, bool callaza_a_bKSL_Y)
        {
            bool callaza_loc_bReturn = false;
            try
            {
                ArrayList p = new ArrayList();
                CALLAZA_ResultSP callaza_loc_srsTemp = null;
                // In NS mode only the integer key and the two dates are passed to
                // sp_CALLAZA_AU_PrepocetNadspotreba, whatever callaza_a_bIsKNS_N is.
                if (this._bNS == true)
                {
                    if (callaza_a_bIsKNS_N == true)
                    {
                        p.Add(callaza_a_iVozidloID);
                        p.Add(callaza_a_sOd);
                        p.Add(callaza_a_sDo);
                        callaza_loc_srsTemp = this.CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_CALLAZA_AU_PrepocetNadspotreba", p);
                    }
                    else
                    {
                        p.Add(callaza_a_iVozidloID);
                        p.Add(callaza_a_sOd);
                        p.Add(callaza_a_sDo);
                        callaza_loc_srsTemp = this.CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_CALLAZA_AU_PrepocetNadspotreba", p);
                    }
                }
                else
                {
                    // The KAT "N" procedure also takes the CALLAZA_FDHKN from/to bounds, the
                    // CALLAZA_EON value and a fixed "N"; the other procedure takes the CALLAZA_EON
                    // value and the KSL and NSN flags as "Y"/"N". Parameter order in the list has
                    // to match each procedure's parameter order.
                    if (callaza_a_bIsKNS_N == true)
                    {
                        p.Add(callaza_a_iVozidloID);
                        p.Add(callaza_a_sOd);
                        p.Add(callaza_a_sDo);
                        p.Add(this.CALLAZA_m_ParseInt(this.callaza_i_clsFDHKN.CALLAZA_p_PorOdZPV));
                        p.Add(this.CALLAZA_m_ParseInt(this.callaza_i_clsFDHKN.CALLAZA_p_PorDoZPV));
                        p.Add(callaza_a_sNadrz);
                        p.Add("N");
                        callaza_loc_srsTemp = this.CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_CALLAZA_AU_PrepocetKnihaJazdN", p);
                    }
                    else
                    {
                        p.Add(callaza_a_iVozidloID);
                        p.Add(callaza_a_sOd);
                        p.Add(callaza_a_sDo);
                        p.Add(callaza_a_sNadrz);
                        p.Add(callaza_a_bKSL_Y == true ? "Y" : "N");
                        p.Add(this._bNSN == true ? "Y" : "N");
                        callaza_loc_srsTemp = this.CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_CALLAZA_AU_PrepocetKnihaJazd", p);
                    }
                }
                // Each branch above assigns the result, so it is set by the time it is checked
                // here.
                if (callaza_loc_srsTemp.CALLAZA_p_IsError == true)
                {
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_loc_srsTemp.CALLAZA_p_ErrorDescription, 1, "", "", "");
                }
                else
                {
                    callaza_loc_bReturn = true;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return callaza_loc_bReturn;
        }

        /// <summary>
        /// Runs the Un counterpart of the load-time procedure for the primary key and the integer
        /// key, with bounds from CALLAZA_FDHKN for KAT "N" or the stored Por bounds otherwise, plus
        /// the NS flag as "Y"/"N". Called from the close handler while callaza_i_bRollback is true.
        /// </summary>
        private void CALLAZA_m_OdblokujPrepocet()
        {
            try
            {
                ArrayList p = new ArrayList();
                CALLAZA_ResultSP callaza_loc_srsTemp = null;
                // The CALLAZA_FDHKN bounds are read from the parent at close time, so they must
                // still be set on the parent then.
                if (this.callaza_i_sKAT == "N")
                {
                    p.Add(this.CALLAZA_m_ParseInt(this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value));
                    p.Add(this.CALLAZA_m_ParseInt(this.callaza_i_sIDVozidlo));
                    p.Add(this.CALLAZA_m_ParseInt(this.callaza_i_clsFDHKN.CALLAZA_p_PorOdZPV));
                    p.Add(this.CALLAZA_m_ParseInt(this.callaza_i_clsFDHKN.CALLAZA_p_PorDoZPV));
                    p.Add(this._bNS == true ? "Y" : "N");
                    callaza_loc_srsTemp = this.CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_CALLAZA_AU_UnPrepocetKnihaJazdN", p);
                }
                else
                {
                    p.Add(this.CALLAZA_m_ParseInt(this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value));
                    p.Add(this.CALLAZA_m_ParseInt(this.callaza_i_sIDVozidlo));
                    p.Add(this.callaza_i_iPor1);
                    p.Add(this.callaza_i_iPor2);
                    p.Add(this._bNS == true ? "Y" : "N");
                    callaza_loc_srsTemp = this.CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_CALLAZA_AU_UnPrepocetKnihaJazd", p);
                }
                // A procedure error is only shown; it does not throw, so the close continues.
                if (callaza_loc_srsTemp.CALLAZA_p_IsError == true)
                {
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_loc_srsTemp.CALLAZA_p_ErrorDescription, 1, "", "", "");
                }
                else if (this._bZauctNSOnly == true)
                {
                    // Only after the procedure succeeds and NS-only was chosen: every row of the
                    // same key already flagged KOD='Y' and still NS='N' whose dates fall inside
                    // the DODN–DDON range is set to NS='Y'. The date texts have single quotes
                    // doubled before being inlined.
                    string callaza_loc_sUpdateVsetky = "UPDATE [@CALLAZA_AUKJ] SET U_CALLAZA_NS='Y' WHERE U_CALLAZA_ZUV=" + this.CALLAZA_m_ParseInt(this.callaza_i_sIDVozidlo).ToString() + " AND U_CALLAZA_KOD='Y' AND U_CALLAZA_NS='N' AND U_CALLAZA_DOD>='" + this.CALLAZA_p_Items["CALLAZA_EDODN"].CALLAZA_p_ValueConverted.Replace("'", "''") + "' AND U_CALLAZA_DDO<='" + this.CALLAZA_p_Items["CALLAZA_EDDON"].CALLAZA_p_ValueConverted.Replace("'", "''") + "'";
                    this.CALLAZA_p_Bussiness.CALLAZA_m_ExecSQLCommand(callaza_loc_sUpdateVsetky);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Asks for confirmation, then picks a path: NS with no NS quantity asks a second question
        /// and posts nothing, NS with a positive one posts the NS line, all-zero or negative
        /// quantities are refused, and the rest post after a date check. The finally calls
        /// CALLAZA_m_ToPane on a CALLAZA_FDZUVK parent and closes the form on every path.
        /// </summary>
        private void CALLAZA_m_ZauctujSpotrebu()
        {
            String callaza_loc_sButton1;
            String callaza_loc_sButton2;
            string callaza_loc_sErrMessage = "";
            try
            {
                // With no parent nothing is asked or posted, but the finally still runs.
                if (this.CALLAZA_p_ParentObject != null)
                {
                    if (this._bNS == true)
                    {
                        //Starnutie otazky
                        this.callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_ZauctujSpotrebu_07");
                    }
                    else
                    {
                        //Starnutie otazky
                        this.callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_ZauctujSpotrebu_01");
                    }
                    // The message text carries its two button captions after the last two '%'
                    // signs, with '#' standing for '&'; e.g. "Post?%#Yes%#No" gives button 1
                    // "&Yes", button 2 "&No" and the text "Post?".
                    callaza_loc_sButton2 = this.callaza_i_sErrMsg.Substring(this.callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&");
                    this.callaza_i_sErrMsg = this.callaza_i_sErrMsg.Substring(0, this.callaza_i_sErrMsg.LastIndexOf("%"));
                    callaza_loc_sButton1 = this.callaza_i_sErrMsg.Substring(this.callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&");
                    this.callaza_i_sErrMsg = this.callaza_i_sErrMsg.Substring(0, this.callaza_i_sErrMsg.LastIndexOf("%"));
                    // The second button is the default; MessageBox returns the number of the
                    // pressed button, so only 1 continues, and any other answer still ends in
                    // closing the form.
                    int callaza_loc_iReturnValue = this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 2, callaza_loc_sButton1, callaza_loc_sButton2, "");
                    if (callaza_loc_iReturnValue == 1)
                    {
                        // NS without an NS quantity posts nothing: message 08 asks whether to mark
                        // the range NS-only, and the answer only sets _bZauctNSOnly, which
                        // CALLAZA_m_OdblokujPrepocet reads when the form closes.
                        if (this._bNS == true && this.callaza_i_dPocetN == 0)
                        {
                            //Starnutie otazky
                            this.callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_ZauctujSpotrebu_08");
                            // "%par1%" is replaced by a line break before the captions are split
                            // off, so the caption parsing still works on the last two '%' signs.
                            this.callaza_i_sErrMsg = this.callaza_i_sErrMsg.Replace("%par1%", "\r\n");
                            callaza_loc_sButton2 = this.callaza_i_sErrMsg.Substring(this.callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&");
                            this.callaza_i_sErrMsg = this.callaza_i_sErrMsg.Substring(0, this.callaza_i_sErrMsg.LastIndexOf("%"));
                            callaza_loc_sButton1 = this.callaza_i_sErrMsg.Substring(this.callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&");
                            this.callaza_i_sErrMsg = this.callaza_i_sErrMsg.Substring(0, this.callaza_i_sErrMsg.LastIndexOf("%"));
                            callaza_loc_iReturnValue = this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 2, callaza_loc_sButton1, callaza_loc_sButton2, "");
                            if (callaza_loc_iReturnValue == 1)
                            {
                                this._bZauctNSOnly = true;
                            }
                            else
                            {
                                this._bZauctNSOnly = false;
                            }
                        }
                        else if (this._bNS == true && this.callaza_i_dPocetN > 0)
                        {

                            // The costing and project flags count only when the CALLAZA_HSTM and
                            // CALLAZA_HPRM values are "Y", i.e. the boxes set during load are
                            // still checked.
                            bool callaza_loc_bCostingCodeMD = false;
                            bool callaza_loc_bProjectCodeMD = false;

                            if (this.CALLAZA_p_Items["CALLAZA_HSTM"].CALLAZA_p_Value == "Y")
                            {
                                callaza_loc_bCostingCodeMD = true;
                            }
                            if (this.CALLAZA_p_Items["CALLAZA_HPRM"].CALLAZA_p_Value == "Y")
                            {
                                callaza_loc_bProjectCodeMD = true;
                            }
                            this.CALLAZA_m_SpracujZauctovanieN(callaza_loc_bCostingCodeMD, callaza_loc_bProjectCodeMD, out callaza_loc_sErrMessage);
                            // An empty out message means success: the rollback flag is cleared so
                            // closing skips the Un procedure, and a CALLAZA_FDHKN parent will
                            // receive OK.
                            if (callaza_loc_sErrMessage == "")
                            {
                                this.callaza_i_bRollback = false;
                                //Dobrý deň. Inventárny doklad č. #AccDocEntry# bol vytvorený a zaúčtovaný.
                                this.callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_ZauctujSpotrebu_02");
                                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "", "", "");
                                this.callaza_i_bOK_Form = true;
                            }
                            else
                            {
                                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_loc_sErrMessage, 1, "", "", "");
                            }
                        }
                        else if (callaza_i_dPocet == 0 && this.callaza_i_dPocetN == 0 && this.callaza_i_dPocet3 == 0)
                        {

                            //Nie je možné zaúčtovať doklad. Zadajte aspoň jeden spotrebovaný diel.
                            this.callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_ZauctujSpotrebu_04");
                            // Only reached outside NS mode, since NS mode with a zero or positive
                            // NS quantity is handled by the branches above.
                            this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "", "", "");
                        }
                        else if (this.callaza_i_dPocet >= 0 && this.callaza_i_dPocetN >= 0 && this.callaza_i_dPocet3 >= 0)
                        {
                            // Posting is allowed only when today's SQL date string compares at or
                            // after CALLAZA_EDDO. The comparison is textual, so both strings need
                            // one fixed-width, year-first format for it to follow date order.
                            if (this.CALLAZA_m_CompareSQLDateValues(this.CALLAZA_p_Bussiness.CALLAZA_m_GetCurrentDateForSQL(false), this.CALLAZA_p_Items["CALLAZA_EDDO"].CALLAZA_p_ValueConverted) >= 0)
                            {
                                bool callaza_loc_bCostingCodeMD = false;
                                bool callaza_loc_bProjectCodeMD = false;
                                if (this.CALLAZA_p_Items["CALLAZA_HSTM"].CALLAZA_p_Value == "Y")
                                {
                                    callaza_loc_bCostingCodeMD = true;
                                }
                                if (this.CALLAZA_p_Items["CALLAZA_HPRM"].CALLAZA_p_Value == "Y")
                                {
                                    callaza_loc_bProjectCodeMD = true;
                                }
                                this.CALLAZA_m_SpracujZauctovanie(callaza_loc_bCostingCodeMD, callaza_loc_bProjectCodeMD, out callaza_loc_sErrMessage);
                                if (callaza_loc_sErrMessage == "")
                                {
                                    this.callaza_i_bRollback = false;
                                    //Dobrý deň. Inventárny doklad č. #AccDocEntry# bol vytvorený a zaúčtovaný.
                                    this.callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_ZauctujSpotrebu_02");
                                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "", "", "");
                                    this.callaza_i_bOK_Form = true;
                                }
                                else
                                {
                                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_loc_sErrMessage, 1, "", "", "");
                                }
                            }
                            else
                            {
                                //Dátum výkazu nesmie byť vo budúcnosti.
                                this.callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_ZauctujSpotrebu_06");
                                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "", "", "");
                            }
                        }
                        else
                        {
                            // Any negative quantity ends here with message 05; NS mode with a
                            // negative NS quantity also lands here.
                            this.callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_ZauctujSpotrebu_05");
                            this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "", "", "");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors from the posting arrive after the posting method has rolled back. Its out
                // message, assigned before the rethrow, reaches this local variable because out is
                // by reference, and it is preferred over the exception text.
                this.callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_ZauctujSpotrebu_03");
                this.callaza_i_sErrMsg = this.callaza_i_sErrMsg + "\n" + (callaza_loc_sErrMessage != "" ? callaza_loc_sErrMessage : ex.Message);
                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "", "", "");
            }
            finally
            {
                // Runs on every path, including a refused confirmation, so the close handler
                // always runs after a press; for KAT "N" the CALLAZA_FDHKN parent learns the
                // outcome there.
                if (this.callaza_i_sKAT != "N")
                {
                    this.callaza_i_clsFDZUVK.CALLAZA_m_ToPane();
                }
                this.CALLAZA_p_SboForm.Close();
            }
        }

        /// <summary>
        /// Posts the goods issue in two passes. Pass one adds it with zero unit prices in a
        /// transaction, reads the DocEntry, TransId and booked amount per account from its journal
        /// lines, then is rolled back. If that worked, pass two adds it again priced with those
        /// amounts, reads them again, writes the record through CALLAZA_m_NastavPriznakZauctovania
        /// and commits only if that returned true.
        /// </summary>
        private void CALLAZA_m_SpracujZauctovanie(bool callaza_a_bCostingCodeMD, bool callaza_a_bProjectCodeMD, out string callaza_a_sErrMessage)
        {
            callaza_a_sErrMessage = "";
            bool callaza_loc_bSuccess = false;
            ArrayList callaza_loc_alParam = new ArrayList();
            // The lookup template gets item code, internal document and CALLAZA_ER2 once here; the
            // three account placeholders are filled in each pass from the account items.
            string callaza_loc_sSelectDocEntry = this.callaza_i_sSelectDocEntry.Replace("callaza_parameter1", this.CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value.Replace("'", "''"));
            callaza_loc_sSelectDocEntry = callaza_loc_sSelectDocEntry.Replace("callaza_parameter2", this.callaza_i_sInternyDoklad.Replace("'", "''"));
            callaza_loc_sSelectDocEntry = callaza_loc_sSelectDocEntry.Replace("callaza_parameter5", this.CALLAZA_p_Items["CALLAZA_ER2"].CALLAZA_p_Value.Replace("'", "''"));
            CALLAZA.Base.DataSupply.CALLAZA_DataSupply callaza_loc_dsTemp;
            int callaza_loc_iRollback = 0;
            try
            {
                string callaza_loc_sWrongUM = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_SpracujZauctovanie_02");
                //Inicializácia objektov
                Items callaza_loc_sboItems = (Items)this.CALLAZA_p_SboCompany.GetBusinessObject(BoObjectTypes.oItems);
                // A missing item aborts before any transaction starts, with SAP's last error as
                // both the out message and the exception text.
                bool callaza_loc_bIsOK2 = callaza_loc_sboItems.GetByKey(this.callaza_i_sItemCode);
                if (callaza_loc_bIsOK2 == false)
                {
                    int callaza_loc_iTemp = 0;
                    this.CALLAZA_p_SboCompany.GetLastError(out callaza_loc_iTemp, out callaza_a_sErrMessage);
                    throw new Exception(callaza_a_sErrMessage);
                }
                Documents callaza_loc_sboOIGE = null;
                Hashtable callaza_loc_htParamOIGE = new Hashtable();
                // Slots 0–2 say whether the UM, UMN and UM3 lines are posted, from nonzero
                // quantities on the form; slots 3 and 4 carry the costing and project flags.
                // CALLAZA_m_ZauctujVydaj reads them by these positions, so their order is fixed.
                if (this.CALLAZA_m_ParseDecimal(this.CALLAZA_p_Items["CALLAZA_ELT"].CALLAZA_p_ValueConverted) != 0)
                {
                    callaza_loc_alParam.Add(true);
                }
                else
                {
                    callaza_loc_alParam.Add(false);
                }
                if (this.CALLAZA_m_ParseDecimal(this.CALLAZA_p_Items["CALLAZA_ELTN"].CALLAZA_p_ValueConverted) != 0)
                {
                    callaza_loc_alParam.Add(true);
                }
                else
                {
                    callaza_loc_alParam.Add(false);
                }
                // Reset before every posting so a merge decision never carries over.
                this.callaza_i_bUM3_UM1 = false;
                if (this.CALLAZA_m_ParseDecimal(this.CALLAZA_p_Items["CALLAZA_ELT3"].CALLAZA_p_ValueConverted) != 0)
                {
                    callaza_loc_alParam.Add(true);
                    // For KAT "N" with the UM3 account equal to the UM account, slot 2 is cleared
                    // and slot 0 forced on, so the UM3 quantity is posted inside the UM line even
                    // when the UM quantity is 0.
                    if (this.callaza_i_sKAT == "N")
                    {
                        //Ak UM1 a UM3 je v OSKN rovnake vtedy sa tie polozky spoja do jednej a navysi sa pocet a zacenenie
                        if (this.CALLAZA_p_Items["CALLAZA_EUM3"].CALLAZA_p_Value == this.CALLAZA_p_Items["CALLAZA_EUM"].CALLAZA_p_Value)
                        {
                            this.callaza_i_bUM3_UM1 = true;
                            callaza_loc_alParam[2] = false;
                            callaza_loc_alParam[0] = true;
                        }
                    }
                }
                else
                {
                    callaza_loc_alParam.Add(false);
                }
                // Pass one and pass two share this slot list, so both add the same lines in the
                // same order.
                callaza_loc_alParam.Add(callaza_a_bCostingCodeMD);
                callaza_loc_alParam.Add(callaza_a_bProjectCodeMD);
                // Rounding is switched off on the local currency for the posting.
                // callaza_loc_iRollback keeps the Update result, so the finally restores the saved
                // mode only after a successful switch; a failed switch throws before any
                // transaction starts.
                if (this.callaza_i_bIsRounding == true)
                {
                    this.callaza_i_sboCurrencies.Rounding = RoundingSysEnum.rsNoRounding;
                    callaza_loc_iRollback = this.callaza_i_sboCurrencies.Update();
                    if (callaza_loc_iRollback != 0)
                    {
                        this.CALLAZA_p_SboCompany.GetLastError(out callaza_loc_iRollback, out callaza_a_sErrMessage);
                        throw new Exception(callaza_a_sErrMessage);
                    }
                }
                // A fresh goods-issue object for pass one; CALLAZA_m_ZauctujVydaj releases it, so
                // pass two has to fetch another one.
                callaza_loc_sboOIGE = (Documents)this.CALLAZA_p_AddOn.CALLAZA_p_SboCompany.GetBusinessObject(BoObjectTypes.oInventoryGenExit);
                this.CALLAZA_p_AddOn.CALLAZA_p_SboCompany.StartTransaction();
                // Pass one uses callaza_a_bZapisNaostro false, so every line carries a unit price
                // of 0.
                this.CALLAZA_m_ZauctujVydaj(callaza_loc_alParam, out callaza_a_sErrMessage, false, callaza_loc_sboItems, callaza_loc_sboOIGE, ref callaza_loc_htParamOIGE);
                if (callaza_a_sErrMessage != "")
                {
                    callaza_loc_bSuccess = false;
                }
                else
                {
                    callaza_loc_bSuccess = false;
                    bool callaza_loc_bIsFound = false;
                    string callaza_loc_sQuery;
                    int callaza_loc_iPocitadlo = 0;
                    // Account placeholders 3, 4 and 6 take the UM, UMN and UM3 accounts. A row
                    // here means the document was found; EDE and ETID from its first row are kept.
                    callaza_loc_sQuery = callaza_loc_sSelectDocEntry.Replace("callaza_parameter3", this.CALLAZA_p_Items["CALLAZA_EUM"].CALLAZA_p_Value.Replace("'", "''"));
                    callaza_loc_sQuery = callaza_loc_sQuery.Replace("callaza_parameter4", this.CALLAZA_p_Items["CALLAZA_EUMN"].CALLAZA_p_Value.Replace("'", "''"));
                    callaza_loc_sQuery = callaza_loc_sQuery.Replace("callaza_parameter6", this.CALLAZA_p_Items["CALLAZA_EUM3"].CALLAZA_p_Value.Replace("'", "''"));
                    callaza_loc_dsTemp = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_loc_sQuery);
                    // No row leaves callaza_loc_bSuccess false, which skips pass two and reports
                    // CALLAZA_m_SpracujZauctovanie_01.
                    if (callaza_loc_dsTemp.CALLAZA_p_Rows.Count > 0)
                    {
                        callaza_loc_bSuccess = true;
                        this.callaza_i_sDocEntry = callaza_loc_dsTemp.CALLAZA_p_Rows[0].CALLAZA_p_Columns["EDE"].CALLAZA_p_Value;
                        this.callaza_i_sTransId = callaza_loc_dsTemp.CALLAZA_p_Rows[0].CALLAZA_p_Columns["ETID"].CALLAZA_p_Value;
                        // Journal rows are matched by position: the UM account first if that line
                        // was posted, then UMN, then UM3, so the line query has to return rows in
                        // that order. A position past the returned rows throws, and the catch
                        // rolls back.
                        callaza_loc_sQuery = this.callaza_i_sSelectDocEntryLine.Replace("callaza_parameter1", this.callaza_i_sTransId);
                        callaza_loc_dsTemp = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_loc_sQuery);
                        if (callaza_loc_dsTemp.CALLAZA_p_Rows.Count > 0)
                        {
                            //Prva kontrola
                            if ((bool)callaza_loc_alParam[0] == true)
                            {
                                if (callaza_loc_dsTemp.CALLAZA_p_Rows[callaza_loc_iPocitadlo].CALLAZA_p_Columns["UCET"].CALLAZA_p_Value == this.CALLAZA_p_Items["CALLAZA_EUM"].CALLAZA_p_Value)
                                {
                                    //Je to synchro ucet, ze mam najst
                                    callaza_loc_bIsFound = true;
                                    this.callaza_i_dSuma = this.CALLAZA_m_ParseDecimal(callaza_loc_dsTemp.CALLAZA_p_Rows[callaza_loc_iPocitadlo].CALLAZA_p_Columns["ESUMA"].CALLAZA_p_Value);
                                    // Merged UM3 case: the one line's amount is split by quantity.
                                    // Amount 100 with quantities 3 and 1 gives a UM part of
                                    // round(100 × 3 / 4) = 75.00, and callaza_i_dSuma3 gets the
                                    // remaining 25.00, so any rounding remainder lands in the UM3
                                    // part.
                                    if (this.callaza_i_bUM3_UM1 == true && this.callaza_i_dPocet3 > 0)
                                    {
                                        Decimal callaza_loc_dTemp = this.CALLAZA_p_Bussiness.CALLAZA_m_ZaokruhliMatematicky((this.callaza_i_dSuma * this.callaza_i_dPocet) / (this.callaza_i_dPocet + this.callaza_i_dPocet3), this.callaza_i_iSumDec);
                                        this.callaza_i_dSuma3 = this.callaza_i_dSuma - callaza_loc_dTemp;
                                        this.callaza_i_dSuma = callaza_loc_dTemp;
                                    }
                                    else
                                    {
                                        this.callaza_i_dSuma3 = 0;
                                    }
                                    callaza_loc_iPocitadlo++;
                                }
                                else
                                {
                                    callaza_a_sErrMessage = callaza_loc_sWrongUM;
                                }
                            }
                            // The UMN row follows the UM row when both were posted, hence the
                            // shared counter.
                            if ((bool)callaza_loc_alParam[1] == true)
                            {
                                if (callaza_loc_dsTemp.CALLAZA_p_Rows[callaza_loc_iPocitadlo].CALLAZA_p_Columns["UCET"].CALLAZA_p_Value == this.CALLAZA_p_Items["CALLAZA_EUMN"].CALLAZA_p_Value)
                                {
                                    //Je to synchro ucet, ze mam najst
                                    callaza_loc_bIsFound = true;
                                    this.callaza_i_dSumaN = this.CALLAZA_m_ParseDecimal(callaza_loc_dsTemp.CALLAZA_p_Rows[callaza_loc_iPocitadlo].CALLAZA_p_Columns["ESUMA"].CALLAZA_p_Value);
                                    callaza_loc_iPocitadlo++;
                                }
                                else
                                {
                                    callaza_a_sErrMessage = callaza_loc_sWrongUM;
                                }
                            }
                            // Without the merge, a UM3 row is expected only for a positive UM3
                            // quantity; with the merge, its amount already came from the split
                            // above.
                            if (this.callaza_i_bUM3_UM1 == false)
                            {
                                //Tretia kontrola
                                if (this.callaza_i_dPocet3 > 0)
                                {
                                    if (callaza_loc_dsTemp.CALLAZA_p_Rows[callaza_loc_iPocitadlo].CALLAZA_p_Columns["UCET"].CALLAZA_p_Value == this.CALLAZA_p_Items["CALLAZA_EUM3"].CALLAZA_p_Value)
                                    {
                                        //Je to synchro ucet, ze mam najst
                                        callaza_loc_bIsFound = true;
                                        this.callaza_i_dSuma3 = this.CALLAZA_m_ParseDecimal(callaza_loc_dsTemp.CALLAZA_p_Rows[callaza_loc_iPocitadlo].CALLAZA_p_Columns["ESUMA"].CALLAZA_p_Value);
                                        callaza_loc_iPocitadlo++;
                                    }
                                    else
                                    {
                                        callaza_a_sErrMessage = callaza_loc_sWrongUM;
                                    }
                                }
                            }
                        }
                        // The pass counts as a success when the document was found and at least
                        // one expected row matched its account.
                        callaza_loc_bSuccess = (callaza_loc_bSuccess == true ? callaza_loc_bIsFound : false);
                    }
                }
                // Pass one always ends here with a rollback, so its document and journal entry are
                // discarded; only the amounts copied into fields survive.
                if (this.CALLAZA_p_SboCompany.InTransaction == true)
                {
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                }
                // Pass two repeats the add and read-back with callaza_a_bZapisNaostro true, so
                // each line carries the pass-one amount as LineTotal and the derived UnitPrice.
                if (callaza_loc_bSuccess == true)
                {
                    callaza_loc_bSuccess = false;
                    callaza_loc_sboOIGE = (Documents)this.CALLAZA_p_AddOn.CALLAZA_p_SboCompany.GetBusinessObject(BoObjectTypes.oInventoryGenExit);
                    this.CALLAZA_p_SboCompany.StartTransaction();
                    // Pass two's transaction stays open after this call until the commit or
                    // rollback below.
                    this.CALLAZA_m_ZauctujVydaj(callaza_loc_alParam, out callaza_a_sErrMessage, true, callaza_loc_sboItems, callaza_loc_sboOIGE, ref callaza_loc_htParamOIGE);
                    if (callaza_a_sErrMessage != "")
                    {
                        callaza_loc_bSuccess = false;
                    }
                    else
                    {
                        callaza_loc_bSuccess = false;
                        bool callaza_loc_bIsFound = false;
                        string callaza_loc_sQuery;
                        int callaza_loc_iPocitadlo = 0;
                        callaza_loc_sQuery = callaza_loc_sSelectDocEntry.Replace("callaza_parameter3", this.CALLAZA_p_Items["CALLAZA_EUM"].CALLAZA_p_Value.Replace("'", "''"));
                        callaza_loc_sQuery = callaza_loc_sQuery.Replace("callaza_parameter4", this.CALLAZA_p_Items["CALLAZA_EUMN"].CALLAZA_p_Value.Replace("'", "''"));
                        callaza_loc_sQuery = callaza_loc_sQuery.Replace("callaza_parameter6", this.CALLAZA_p_Items["CALLAZA_EUM3"].CALLAZA_p_Value.Replace("'", "''"));
                        callaza_loc_dsTemp = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_loc_sQuery);
                        if (callaza_loc_dsTemp.CALLAZA_p_Rows.Count > 0)
                        {
                            callaza_loc_bSuccess = true;
                            this.callaza_i_sDocEntry = callaza_loc_dsTemp.CALLAZA_p_Rows[0].CALLAZA_p_Columns["EDE"].CALLAZA_p_Value;
                            this.callaza_i_sTransId = callaza_loc_dsTemp.CALLAZA_p_Rows[0].CALLAZA_p_Columns["ETID"].CALLAZA_p_Value;
                            callaza_loc_sQuery = this.callaza_i_sSelectDocEntryLine.Replace("callaza_parameter1", this.callaza_i_sTransId);
                            callaza_loc_dsTemp = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_loc_sQuery);
                            if (callaza_loc_dsTemp.CALLAZA_p_Rows.Count > 0)
                            {
                                //Prva kontrola
                                if ((bool)callaza_loc_alParam[0] == true)
                                {
                                    if (callaza_loc_dsTemp.CALLAZA_p_Rows[callaza_loc_iPocitadlo].CALLAZA_p_Columns["UCET"].CALLAZA_p_Value == this.CALLAZA_p_Items["CALLAZA_EUM"].CALLAZA_p_Value)
                                    {
                                        //Je to synchro ucet, ze mam najst
                                        callaza_loc_bIsFound = true;
                                        this.callaza_i_dSuma = this.CALLAZA_m_ParseDecimal(callaza_loc_dsTemp.CALLAZA_p_Rows[callaza_loc_iPocitadlo].CALLAZA_p_Columns["ESUMA"].CALLAZA_p_Value);
                                        if (this.callaza_i_bUM3_UM1 == true && this.callaza_i_dPocet3 > 0)
                                        {
                                            Decimal callaza_loc_dTemp = this.CALLAZA_p_Bussiness.CALLAZA_m_ZaokruhliMatematicky((this.callaza_i_dSuma * this.callaza_i_dPocet) / (this.callaza_i_dPocet + this.callaza_i_dPocet3), this.callaza_i_iSumDec);
                                            this.callaza_i_dSuma3 = this.callaza_i_dSuma - callaza_loc_dTemp;
                                            this.callaza_i_dSuma = callaza_loc_dTemp;
                                        }
                                        else
                                        {
                                            this.callaza_i_dSuma3 = 0;
                                        }
                                        callaza_loc_iPocitadlo++;
                                    }
                                    else
                                    {
                                        callaza_a_sErrMessage = callaza_loc_sWrongUM;
                                    }
                                }
                                if ((bool)callaza_loc_alParam[1] == true)
                                {
                                    if (callaza_loc_dsTemp.CALLAZA_p_Rows[callaza_loc_iPocitadlo].CALLAZA_p_Columns["UCET"].CALLAZA_p_Value == this.CALLAZA_p_Items["CALLAZA_EUMN"].CALLAZA_p_Value)
                                    {
                                        //Je to synchro ucet, ze mam najst
                                        callaza_loc_bIsFound = true;
                                        this.callaza_i_dSumaN = this.CALLAZA_m_ParseDecimal(callaza_loc_dsTemp.CALLAZA_p_Rows[callaza_loc_iPocitadlo].CALLAZA_p_Columns["ESUMA"].CALLAZA_p_Value);
                                        callaza_loc_iPocitadlo++;
                                    }
                                    else
                                    {
                                        callaza_a_sErrMessage = callaza_loc_sWrongUM;
                                    }
                                }
                                if (this.callaza_i_bUM3_UM1 == false)
                                {
                                    //Tretia kontrola
                                    if (this.callaza_i_dPocet3 > 0)
                                    {
                                        if (callaza_loc_dsTemp.CALLAZA_p_Rows[callaza_loc_iPocitadlo].CALLAZA_p_Columns["UCET"].CALLAZA_p_Value == this.CALLAZA_p_Items["CALLAZA_EUM3"].CALLAZA_p_Value)
                                        {
                                            //Je to synchro ucet, ze mam najst
                                            callaza_loc_bIsFound = true;
                                            this.callaza_i_dSuma3 = this.CALLAZA_m_ParseDecimal(callaza_loc_dsTemp.CALLAZA_p_Rows[callaza_loc_iPocitadlo].CALLAZA_p_Columns["ESUMA"].CALLAZA_p_Value);
                                            callaza_loc_iPocitadlo++;
                                        }
                                        else
                                        {
                                            callaza_a_sErrMessage = callaza_loc_sWrongUM;
                                        }
                                    }
                                }
                            }
                            callaza_loc_bSuccess = (callaza_loc_bSuccess == true ? callaza_loc_bIsFound : false);
                        }
                    }
                }
                // A failure in either pass rolls back any open transaction and, when no more
                // specific message was set, reports CALLAZA_m_SpracujZauctovanie_01 through the
                // out message without throwing.
                if (callaza_loc_bSuccess == false)
                {
                    if (this.CALLAZA_p_AddOn.CALLAZA_p_SboCompany.InTransaction == true)
                    {
                        this.CALLAZA_p_AddOn.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                    }
                    if (callaza_a_sErrMessage == "")
                    {
                        callaza_a_sErrMessage = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_SpracujZauctovanie_01");
                    }
                }
                // The commit waits for CALLAZA_m_NastavPriznakZauctovania; if it returns false,
                // the transaction is rolled back and the message thrown, which the catch below
                // handles.
                if (callaza_loc_bSuccess == true)
                {
                    if (this.CALLAZA_m_NastavPriznakZauctovania() == true)
                    {
                        if (this.CALLAZA_p_AddOn.CALLAZA_p_SboCompany.InTransaction == true)
                        {
                            this.CALLAZA_p_AddOn.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_Commit);
                        }
                    }
                    else
                    {
                        if (this.CALLAZA_p_AddOn.CALLAZA_p_SboCompany.InTransaction == true)
                        {
                            this.CALLAZA_p_AddOn.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                        }
                        if (callaza_a_sErrMessage == "")
                        {
                            callaza_a_sErrMessage = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_SpracujZauctovanie_01");
                        }
                        // The catch below rolls back again only if a transaction is still open,
                        // then rethrows with the message copied to the out parameter.
                        throw new Exception(callaza_a_sErrMessage);
                    }
                }
            }
            catch (Exception ex)
            {
                // Rolls back whatever transaction is open, copies the exception text into the out
                // message and rethrows, so the caller sees both.
                if (this.CALLAZA_p_AddOn.CALLAZA_p_SboCompany.InTransaction == true)
                {
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                }
                callaza_a_sErrMessage = ex.Message;
                throw ex;
            }
            finally
            {
                // Restores the saved rounding mode whenever it was switched off successfully, on
                // success and failure alike.
                if (this.callaza_i_bIsRounding == true && callaza_loc_iRollback == 0)
                {
                    this.callaza_i_sboCurrencies.Rounding = this.callaza_i_sboRoundingSysEnum;
                    this.callaza_i_sboCurrencies.Update();
                }
            }
            // Reached only without an exception: the form goes to OK mode and a CALLAZA_FDZUVK
            // parent gets CALLAZA_m_ToPane, which the caller's finally calls again.
            this.CALLAZA_p_SboForm.Mode = SAPbouiCOM.BoFormMode.fm_OK_MODE;

            if (this.callaza_i_sKAT != "N")
            {
                this.callaza_i_clsFDZUVK.CALLAZA_m_ToPane();
            }

        }

        /// <summary>
        /// NS counterpart of CALLAZA_m_SpracujZauctovanie with the same two passes, transactions
        /// and rounding handling. It posts only the UMN line, matches only the UMN journal row at
        /// position 0 and writes the record through CALLAZA_m_NastavPriznakZauctovaniaN.
        /// </summary>
        private void CALLAZA_m_SpracujZauctovanieN(bool callaza_a_bCostingCodeMD, bool callaza_a_bProjectCodeMD, out string callaza_a_sErrMessage)
        {
            callaza_a_sErrMessage = "";
            bool callaza_loc_bSuccess = false;
            ArrayList callaza_loc_alParam = new ArrayList();
            string callaza_loc_sSelectDocEntry = this.callaza_i_sSelectDocEntry.Replace("callaza_parameter1", this.CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value.Replace("'", "''"));
            callaza_loc_sSelectDocEntry = callaza_loc_sSelectDocEntry.Replace("callaza_parameter2", this.callaza_i_sInternyDoklad.Replace("'", "''"));
            callaza_loc_sSelectDocEntry = callaza_loc_sSelectDocEntry.Replace("callaza_parameter5", this.CALLAZA_p_Items["CALLAZA_ER2"].CALLAZA_p_Value.Replace("'", "''"));
            CALLAZA.Base.DataSupply.CALLAZA_DataSupply callaza_loc_dsTemp;
            int callaza_loc_iRollback = 0;
            try
            {
                string callaza_loc_sWrongUM = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_SpracujZauctovanie_02");
                //Inicializácia objektov
                Items callaza_loc_sboItems = (Items)this.CALLAZA_p_SboCompany.GetBusinessObject(BoObjectTypes.oItems);
                bool callaza_loc_bIsOK2 = callaza_loc_sboItems.GetByKey(this.callaza_i_sItemCode);
                if (callaza_loc_bIsOK2 == false)
                {
                    int callaza_loc_iTemp = 0;
                    this.CALLAZA_p_SboCompany.GetLastError(out callaza_loc_iTemp, out callaza_a_sErrMessage);
                    throw new Exception(callaza_a_sErrMessage);
                }
                Documents callaza_loc_sboOIGE = null;
                Hashtable callaza_loc_htParamOIGE = new Hashtable();
                // Fixed slots: only the UMN line is posted, whatever the other quantities on the
                // form say.
                callaza_loc_alParam.Add(false);
                callaza_loc_alParam.Add(true);
                callaza_loc_alParam.Add(false);
                callaza_loc_alParam.Add(callaza_a_bCostingCodeMD);
                callaza_loc_alParam.Add(callaza_a_bProjectCodeMD);
                if (this.callaza_i_bIsRounding == true)
                {
                    this.callaza_i_sboCurrencies.Rounding = RoundingSysEnum.rsNoRounding;
                    callaza_loc_iRollback = this.callaza_i_sboCurrencies.Update();
                    if (callaza_loc_iRollback != 0)
                    {
                        this.CALLAZA_p_SboCompany.GetLastError(out callaza_loc_iRollback, out callaza_a_sErrMessage);
                        throw new Exception(callaza_a_sErrMessage);
                    }
                }
                callaza_loc_sboOIGE = (Documents)this.CALLAZA_p_AddOn.CALLAZA_p_SboCompany.GetBusinessObject(BoObjectTypes.oInventoryGenExit);
                this.CALLAZA_p_AddOn.CALLAZA_p_SboCompany.StartTransaction();
                // The lookup still fills all three account placeholders, so the template's account
                // filters see the same values as in the full posting.
                this.CALLAZA_m_ZauctujVydaj(callaza_loc_alParam, out callaza_a_sErrMessage, false, callaza_loc_sboItems, callaza_loc_sboOIGE, ref callaza_loc_htParamOIGE);
                if (callaza_a_sErrMessage != "")
                {
                    callaza_loc_bSuccess = false;
                }
                else
                {
                    callaza_loc_bSuccess = false;
                    bool callaza_loc_bIsFound = false;
                    string callaza_loc_sQuery;
                    int callaza_loc_iPocitadlo = 0;
                    callaza_loc_sQuery = callaza_loc_sSelectDocEntry.Replace("callaza_parameter3", this.CALLAZA_p_Items["CALLAZA_EUM"].CALLAZA_p_Value.Replace("'", "''"));
                    callaza_loc_sQuery = callaza_loc_sQuery.Replace("callaza_parameter4", this.CALLAZA_p_Items["CALLAZA_EUMN"].CALLAZA_p_Value.Replace("'", "''"));
                    callaza_loc_sQuery = callaza_loc_sQuery.Replace("callaza_parameter6", this.CALLAZA_p_Items["CALLAZA_EUM3"].CALLAZA_p_Value.Replace("'", "''"));
                    callaza_loc_dsTemp = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_loc_sQuery);
                    if (callaza_loc_dsTemp.CALLAZA_p_Rows.Count > 0)
                    {
                        callaza_loc_bSuccess = true;
                        this.callaza_i_sDocEntry = callaza_loc_dsTemp.CALLAZA_p_Rows[0].CALLAZA_p_Columns["EDE"].CALLAZA_p_Value;
                        this.callaza_i_sTransId = callaza_loc_dsTemp.CALLAZA_p_Rows[0].CALLAZA_p_Columns["ETID"].CALLAZA_p_Value;
                        callaza_loc_sQuery = this.callaza_i_sSelectDocEntryLine.Replace("callaza_parameter1", this.callaza_i_sTransId);
                        callaza_loc_dsTemp = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_loc_sQuery);
                        if (callaza_loc_dsTemp.CALLAZA_p_Rows.Count > 0)
                        {
                            // Only the UMN row is checked, so callaza_i_dSumaN is the only amount
                            // read here.
                            if ((bool)callaza_loc_alParam[1] == true)
                            {
                                if (callaza_loc_dsTemp.CALLAZA_p_Rows[callaza_loc_iPocitadlo].CALLAZA_p_Columns["UCET"].CALLAZA_p_Value == this.CALLAZA_p_Items["CALLAZA_EUMN"].CALLAZA_p_Value)
                                {
                                    //Je to synchro ucet, ze mam najst
                                    callaza_loc_bIsFound = true;
                                    this.callaza_i_dSumaN = this.CALLAZA_m_ParseDecimal(callaza_loc_dsTemp.CALLAZA_p_Rows[callaza_loc_iPocitadlo].CALLAZA_p_Columns["ESUMA"].CALLAZA_p_Value);
                                    callaza_loc_iPocitadlo++;
                                }
                                else
                                {
                                    callaza_a_sErrMessage = callaza_loc_sWrongUM;
                                }
                            }
                        }
                        callaza_loc_bSuccess = (callaza_loc_bSuccess == true ? callaza_loc_bIsFound : false);
                    }
                }
                // As in the full method, pass one is rolled back unconditionally.
                if (this.CALLAZA_p_SboCompany.InTransaction == true)
                {
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                }
                if (callaza_loc_bSuccess == true)
                {
                    callaza_loc_bSuccess = false;
                    callaza_loc_sboOIGE = (Documents)this.CALLAZA_p_AddOn.CALLAZA_p_SboCompany.GetBusinessObject(BoObjectTypes.oInventoryGenExit);
                    this.CALLAZA_p_SboCompany.StartTransaction();
                    this.CALLAZA_m_ZauctujVydaj(callaza_loc_alParam, out callaza_a_sErrMessage, true, callaza_loc_sboItems, callaza_loc_sboOIGE, ref callaza_loc_htParamOIGE);
                    if (callaza_a_sErrMessage != "")
                    {
                        callaza_loc_bSuccess = false;
                    }
                    else
                    {
                        callaza_loc_bSuccess = false;
                        bool callaza_loc_bIsFound = false;
                        string callaza_loc_sQuery;
                        int callaza_loc_iPocitadlo = 0;
                        callaza_loc_sQuery = callaza_loc_sSelectDocEntry.Replace("callaza_parameter3", this.CALLAZA_p_Items["CALLAZA_EUM"].CALLAZA_p_Value.Replace("'", "''"));
                        callaza_loc_sQuery = callaza_loc_sQuery.Replace("callaza_parameter4", this.CALLAZA_p_Items["CALLAZA_EUMN"].CALLAZA_p_Value.Replace("'", "''"));
                        callaza_loc_sQuery = callaza_loc_sQuery.Replace("callaza_parameter6", this.CALLAZA_p_Items["CALLAZA_EUM3"].CALLAZA_p_Value.Replace("'", "''"));
                        callaza_loc_dsTemp = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_loc_sQuery);
                        if (callaza_loc_dsTemp.CALLAZA_p_Rows.Count > 0)
                        {
                            callaza_loc_bSuccess = true;
                            this.callaza_i_sDocEntry = callaza_loc_dsTemp.CALLAZA_p_Rows[0].CALLAZA_p_Columns["EDE"].CALLAZA_p_Value;
                            this.callaza_i_sTransId = callaza_loc_dsTemp.CALLAZA_p_Rows[0].CALLAZA_p_Columns["ETID"].CALLAZA_p_Value;
                            callaza_loc_sQuery = this.callaza_i_sSelectDocEntryLine.Replace("callaza_parameter1", this.callaza_i_sTransId);
                            callaza_loc_dsTemp = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_loc_sQuery);
                            if (callaza_loc_dsTemp.CALLAZA_p_Rows.Count > 0)
                            {
                                if ((bool)callaza_loc_alParam[1] == true)
                                {
                                    if (callaza_loc_dsTemp.CALLAZA_p_Rows[callaza_loc_iPocitadlo].CALLAZA_p_Columns["UCET"].CALLAZA_p_Value == this.CALLAZA_p_Items["CALLAZA_EUMN"].CALLAZA_p_Value)
                                    {
                                        //Je to synchro ucet, ze mam najst
                                        callaza_loc_bIsFound = true;
                                        this.callaza_i_dSumaN = this.CALLAZA_m_ParseDecimal(callaza_loc_dsTemp.CALLAZA_p_Rows[callaza_loc_iPocitadlo].CALLAZA_p_Columns["ESUMA"].CALLAZA_p_Value);
                                        callaza_loc_iPocitadlo++;
                                    }
                                    else
                                    {
                                        callaza_a_sErrMessage = callaza_loc_sWrongUM;
                                    }
                                }
                            }
                            callaza_loc_bSuccess = (callaza_loc_bSuccess == true ? callaza_loc_bIsFound : false);
                        }
                    }
                }
                if (callaza_loc_bSuccess == false)
                {
                    if (this.CALLAZA_p_AddOn.CALLAZA_p_SboCompany.InTransaction == true)
                    {
                        this.CALLAZA_p_AddOn.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                    }
                    if (callaza_a_sErrMessage == "")
                    {
                        callaza_a_sErrMessage = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_SpracujZauctovanie_01");
                    }
                }
                // The commit follows CALLAZA_m_NastavPriznakZauctovaniaN, which also issues the
                // NS-range UPDATE once the record update has succeeded.
                if (callaza_loc_bSuccess == true)
                {
                    if (this.CALLAZA_m_NastavPriznakZauctovaniaN() == true)
                    {
                        if (this.CALLAZA_p_AddOn.CALLAZA_p_SboCompany.InTransaction == true)
                        {
                            this.CALLAZA_p_AddOn.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_Commit);
                        }
                    }
                    else
                    {
                        if (this.CALLAZA_p_AddOn.CALLAZA_p_SboCompany.InTransaction == true)
                        {
                            this.CALLAZA_p_AddOn.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                        }
                        if (callaza_a_sErrMessage == "")
                        {
                            callaza_a_sErrMessage = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_SpracujZauctovanie_01");
                        }
                        throw new Exception(callaza_a_sErrMessage);
                    }
                }
            }
            catch (Exception ex)
            {
                // Same rollback-and-rethrow handling as the full posting, with the exception text
                // copied into the out message.
                if (this.CALLAZA_p_AddOn.CALLAZA_p_SboCompany.InTransaction == true)
                {
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                }
                callaza_a_sErrMessage = ex.Message;
                throw ex;
            }
            finally
            {
                if (this.callaza_i_bIsRounding == true && callaza_loc_iRollback == 0)
                {
                    this.callaza_i_sboCurrencies.Rounding = this.callaza_i_sboRoundingSysEnum;
                    this.callaza_i_sboCurrencies.Update();
                }
            }
            this.CALLAZA_p_SboForm.Mode = SAPbouiCOM.BoFormMode.fm_OK_MODE;

            if (this.callaza_i_sKAT != "N")
            {
                this.callaza_i_clsFDZUVK.CALLAZA_m_ToPane();
            }

        }

        /// <summary>
        /// Builds and adds one goods issue from the form items and the slot list, with up to three
        /// lines for the UM, UMN and UM3 accounts in that order. With callaza_a_bZapisNaostro false
        /// unit prices are 0; with true each line's LineTotal is the stored amount and UnitPrice
        /// that amount divided by the quantity. On success the hashtable holds DocEntry, TransNum
        /// and line count of the re-read document.
        /// </summary>
        private void CALLAZA_m_ZauctujVydaj(ArrayList callaza_a_alParam, out string callaza_a_sErrMessage, bool callaza_a_bZapisNaostro, Items callaza_a_sboItems, Documents callaza_loc_sboOIGE, ref Hashtable callaza_a_htOIGE)
        {
            callaza_a_sErrMessage = "";
            bool callaza_loc_bIsUM1 = (bool)callaza_a_alParam[0];
            bool callaza_loc_bIsUM1N = (bool)callaza_a_alParam[1];
            bool callaza_loc_bIsUM3 = (bool)callaza_a_alParam[2];
            bool callaza_loc_bCostingCodeMD = (bool)callaza_a_alParam[3];
            bool callaza_loc_bProjectCodeMD = (bool)callaza_a_alParam[4];
            string callaza_loc_sDocNum = "";
            this.CALLAZA_p_AddOn.CALLAZA_m_SetCultureInfoUS();
            // With no line slot set nothing is built, the out message stays empty and the object
            // is not released here.
            if (callaza_loc_bIsUM1 == true || callaza_loc_bIsUM1N == true || callaza_loc_bIsUM3 == true)
            {
                try
                {
                    int callaza_loc_iLine = 0;
                    // Document and tax date both come from the end of the range: CALLAZA_EDDON in
                    // NS mode, CALLAZA_EDDO otherwise, converted back from the displayed form to
                    // SQL and parsed.
                    if (this._bNS == true)
                    {
                        callaza_loc_sboOIGE.DocDate = this.CALLAZA_m_ParseDateTime(this.CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSapToSql(this.CALLAZA_p_Items["CALLAZA_EDDON"].CALLAZA_p_Value, true, this.CALLAZA_p_SboCompany));
                        callaza_loc_sboOIGE.TaxDate = this.CALLAZA_m_ParseDateTime(this.CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSapToSql(this.CALLAZA_p_Items["CALLAZA_EDDON"].CALLAZA_p_Value, true, this.CALLAZA_p_SboCompany));
                    }
                    else
                    {
                        callaza_loc_sboOIGE.DocDate = this.CALLAZA_m_ParseDateTime(this.CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSapToSql(this.CALLAZA_p_Items["CALLAZA_EDDO"].CALLAZA_p_Value, true, this.CALLAZA_p_SboCompany));
                        callaza_loc_sboOIGE.TaxDate = this.CALLAZA_m_ParseDateTime(this.CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSapToSql(this.CALLAZA_p_Items["CALLAZA_EDDO"].CALLAZA_p_Value, true, this.CALLAZA_p_SboCompany));
                    }
                    // Reference2 carries the internal document and ManualNumber the CALLAZA_ER2
                    // value; the DocEntry lookup template receives these same values when it
                    // searches for the added document.
                    callaza_loc_sboOIGE.Reference2 = this.CALLAZA_p_Items["CALLAZA_ER1"].CALLAZA_p_Value;
                    callaza_loc_sboOIGE.ManualNumber = this.CALLAZA_p_Items["CALLAZA_ER2"].CALLAZA_p_Value;
                    callaza_loc_sboOIGE.JournalMemo = this.CALLAZA_p_Items["CALLAZA_EPOP"].CALLAZA_p_Value;
                    callaza_loc_sboOIGE.Comments = this.CALLAZA_p_Items["CALLAZA_EPOZ"].CALLAZA_p_Value;
                    // The project is set on the header as well as on each line when the project
                    // box is checked.
                    if (callaza_loc_bProjectCodeMD == true)
                    {
                        callaza_loc_sboOIGE.Project = this.CALLAZA_p_Items["CALLAZA_EPRJ"].CALLAZA_p_Value;
                    }
                    if (callaza_loc_bIsUM1 == true)
                    {
                        // A new document already has one line, so Lines.Add is called only from
                        // the second line on; callaza_loc_iLine counts lines added so far and
                        // keeps the UM, UMN, UM3 order whichever are present.
                        if (callaza_loc_iLine > 0)
                        {
                            callaza_loc_sboOIGE.Lines.Add();
                        }
                        callaza_loc_sboOIGE.Lines.SetCurrentLine(callaza_loc_iLine);
                        // The UM line takes code and name from the loaded Items object; the UMN
                        // and UM3 lines use callaza_i_sItemCode and CALLAZA_EICN.
                        callaza_loc_sboOIGE.Lines.ItemCode = callaza_a_sboItems.ItemCode;
                        callaza_loc_sboOIGE.Lines.ItemDescription = callaza_a_sboItems.ItemName;
                        callaza_loc_sboOIGE.Lines.AccountCode = this.CALLAZA_p_Items["CALLAZA_EUM"].CALLAZA_p_Value;
                        // Merged case: one line with both quantities, e.g. 3 + 1 = 4.
                        if (this.callaza_i_bUM3_UM1 == true)
                        {
                            callaza_loc_sboOIGE.Lines.Quantity = (double)(this.callaza_i_dPocet + this.callaza_i_dPocet3);
                        }
                        else
                        {
                            callaza_loc_sboOIGE.Lines.Quantity = (double)this.callaza_i_dPocet;
                        }
                        if (callaza_a_bZapisNaostro == true)
                        {
                            // Pass two prices the merged line with the recombined amount, e.g. (75
                            // + 25) / 4 = 25 per unit, so the total equals the amount booked in
                            // pass one.
                            if (this.callaza_i_bUM3_UM1 == true)
                            {
                                callaza_loc_sboOIGE.Lines.LineTotal = (double)(this.callaza_i_dSuma + this.callaza_i_dSuma3);
                                callaza_loc_sboOIGE.Lines.UnitPrice = (double)((this.callaza_i_dSuma + this.callaza_i_dSuma3) / (this.callaza_i_dPocet + this.callaza_i_dPocet3));
                            }
                            else
                            {
                                callaza_loc_sboOIGE.Lines.LineTotal = (double)(this.callaza_i_dSuma);
                                callaza_loc_sboOIGE.Lines.UnitPrice = (double)(this.callaza_i_dSuma / (this.callaza_i_dPocet));
                            }
                            callaza_loc_sboOIGE.Lines.Price = callaza_loc_sboOIGE.Lines.UnitPrice;
                        }
                        else
                        {
                            // Pass one leaves the price at 0, so the amounts read back from the
                            // journal lines are the ones SAP books without a price from this code.
                            callaza_loc_sboOIGE.Lines.UnitPrice = 0;
                        }
                        if (callaza_loc_bCostingCodeMD == true)
                        {
                            callaza_loc_sboOIGE.Lines.CostingCode = this.CALLAZA_p_Items["CALLAZA_ESTR"].CALLAZA_p_Value;
                        }
                        if (callaza_loc_bProjectCodeMD == true)
                        {
                            callaza_loc_sboOIGE.Lines.ProjectCode = this.CALLAZA_p_Items["CALLAZA_EPRJ"].CALLAZA_p_Value;
                        }
                        callaza_loc_iLine++;
                    }
                    if (callaza_loc_bIsUM1N == true)
                    {
                        if (callaza_loc_iLine > 0)
                        {
                            callaza_loc_sboOIGE.Lines.Add();
                        }
                        callaza_loc_sboOIGE.Lines.SetCurrentLine(callaza_loc_iLine);
                        // From here on the lines use the stored item code, so the item's own code
                        // and this field have to agree.
                        callaza_loc_sboOIGE.Lines.ItemCode = this.callaza_i_sItemCode;
                        callaza_loc_sboOIGE.Lines.ItemDescription = this.CALLAZA_p_Items["CALLAZA_EICN"].CALLAZA_p_Value;
                        callaza_loc_sboOIGE.Lines.AccountCode = this.CALLAZA_p_Items["CALLAZA_EUMN"].CALLAZA_p_Value;
                        callaza_loc_sboOIGE.Lines.Quantity = (double)this.callaza_i_dPocetN;
                        if (callaza_a_bZapisNaostro == true)
                        {
                            callaza_loc_sboOIGE.Lines.LineTotal = (double)this.callaza_i_dSumaN;
                            // The UMN slot is set only for a nonzero CALLAZA_ELTN, which loading
                            // fills from callaza_i_dPocetN, and the NS caller checks it is
                            // positive.
                            callaza_loc_sboOIGE.Lines.UnitPrice = (double)(this.callaza_i_dSumaN / this.callaza_i_dPocetN);
                            callaza_loc_sboOIGE.Lines.Price = callaza_loc_sboOIGE.Lines.UnitPrice;
                        }
                        else
                        {
                            callaza_loc_sboOIGE.Lines.UnitPrice = 0;
                        }
                        if (callaza_loc_bCostingCodeMD == true)
                        {
                            callaza_loc_sboOIGE.Lines.CostingCode = this.CALLAZA_p_Items["CALLAZA_ESTR"].CALLAZA_p_Value;
                        }
                        if (callaza_loc_bProjectCodeMD == true)
                        {
                            callaza_loc_sboOIGE.Lines.ProjectCode = this.CALLAZA_p_Items["CALLAZA_EPRJ"].CALLAZA_p_Value;
                        }
                        callaza_loc_iLine++;
                    }
                    // The UM3 line exists only without the merge, since the merge clears its slot.
                    if (callaza_loc_bIsUM3 == true)
                    {
                        if (callaza_loc_iLine > 0)
                        {
                            callaza_loc_sboOIGE.Lines.Add();
                        }
                        callaza_loc_sboOIGE.Lines.SetCurrentLine(callaza_loc_iLine);
                        callaza_loc_sboOIGE.Lines.ItemCode = this.callaza_i_sItemCode;
                        callaza_loc_sboOIGE.Lines.ItemDescription = this.CALLAZA_p_Items["CALLAZA_EICN"].CALLAZA_p_Value;
                        callaza_loc_sboOIGE.Lines.AccountCode = this.CALLAZA_p_Items["CALLAZA_EUM3"].CALLAZA_p_Value;
                        callaza_loc_sboOIGE.Lines.Quantity = (double)this.callaza_i_dPocet3;
                        if (callaza_a_bZapisNaostro == true)
                        {
                            callaza_loc_sboOIGE.Lines.LineTotal = (double)this.callaza_i_dSuma3;
                            callaza_loc_sboOIGE.Lines.UnitPrice = (double)(this.callaza_i_dSuma3 / this.callaza_i_dPocet3);
                            callaza_loc_sboOIGE.Lines.Price = callaza_loc_sboOIGE.Lines.UnitPrice;
                        }
                        else
                        {
                            callaza_loc_sboOIGE.Lines.UnitPrice = 0;
                        }
                        if (callaza_loc_bCostingCodeMD == true)
                        {
                            callaza_loc_sboOIGE.Lines.CostingCode = this.CALLAZA_p_Items["CALLAZA_ESTR"].CALLAZA_p_Value;
                        }
                        if (callaza_loc_bProjectCodeMD == true)
                        {
                            callaza_loc_sboOIGE.Lines.ProjectCode = this.CALLAZA_p_Items["CALLAZA_EPRJ"].CALLAZA_p_Value;
                        }
                        callaza_loc_iLine++;
                    }
                    // Add returns 0 on success; GetNewObjectCode is read right after, before the
                    // result is checked. A failed Add throws with SAP's last error, which the
                    // caller's catch rolls back.
                    int callaza_loc_iRollback = callaza_loc_sboOIGE.Add();
                    this.CALLAZA_p_SboCompany.GetNewObjectCode(out callaza_loc_sDocNum);
                    if (callaza_loc_iRollback != 0)
                    {
                        this.CALLAZA_p_SboCompany.GetLastError(out callaza_loc_iRollback, out callaza_a_sErrMessage);
                        throw new Exception(callaza_a_sErrMessage);
                    }
                    // The document is re-read under the new key to fill the hashtable; if it
                    // cannot be found, message CALLAZA_m_ZauctujVydaj_01 is thrown.
                    if (callaza_loc_sboOIGE.GetByKey(this.CALLAZA_m_ParseInt(callaza_loc_sDocNum)) == true)
                    {
                        callaza_a_htOIGE.Clear();
                        callaza_a_htOIGE.Add("DocEntry", callaza_loc_sboOIGE.DocEntry);
                        callaza_a_htOIGE.Add("TransNum", callaza_loc_sboOIGE.TransNum);
                        callaza_a_htOIGE.Add("LinesCount", callaza_loc_sboOIGE.Lines.Count);
                    }
                    else
                    {
                        callaza_a_sErrMessage = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_ZauctujVydaj_01");
                        throw new Exception(callaza_a_sErrMessage);
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
                finally
                {
                    // Releases the COM object on every path out of the try; the caller's variable
                    // still refers to it, which is why each pass gets a new object from
                    // GetBusinessObject.
                    if (callaza_loc_sboOIGE != null)
                    {
                        Marshal.ReleaseComObject(callaza_loc_sboOIGE);
                        callaza_loc_sboOIGE = null;
                    }
                }
            }
        }

        /// <summary>
        /// Queues the posting results as column values (DE, TID, SK, SKN, SK3, LC, the VSK and SK2
        /// totals, KOD='Y') and updates the record under the primary key in one call. The queue and
        /// callaza_i_sInternyDoklad are cleared whether or not the update worked; an update error
        /// is shown and false returned.
        /// </summary>
        private bool CALLAZA_m_NastavPriznakZauctovania()
        {
            bool callaza_loc_bReturn = false;
            try
            {
                this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_DE", this.callaza_i_sUserTableName, "U_CALLAZA_DE", this.callaza_i_sDocEntry);
                this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_TID", this.callaza_i_sUserTableName, "U_CALLAZA_TID", this.callaza_i_sTransId);
                this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_SK", this.callaza_i_sUserTableName, "U_CALLAZA_SK", this.callaza_i_dSuma.ToString());
                this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_SKN", this.callaza_i_sUserTableName, "U_CALLAZA_SKN", this.callaza_i_dSumaN.ToString());
                this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_SK3", this.callaza_i_sUserTableName, "U_CALLAZA_SK3", this.callaza_i_dSuma3.ToString());
                this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_LC", this.callaza_i_sUserTableName, "U_CALLAZA_LC", this.CALLAZA_p_AddOn.CALLAZA_p_LocalCurrency);
                // KAT "N" counts all three amounts in every total; otherwise VSK holds only the UM
                // amount, VSKS adds UMN, and SK2/SK2S subtract those. E.g. SK1 500, PSK 50, Suma
                // 120, SumaN 30 give SK2 = 430 and SK2S = 400.
                if (this.callaza_i_sKAT == "N")
                {
                    this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_VSK", this.callaza_i_sUserTableName, "U_CALLAZA_VSK", (this.callaza_i_dSuma + this.callaza_i_dSuma3 + this.callaza_i_dSumaN).ToString());
                    this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_VSKS", this.callaza_i_sUserTableName, "U_CALLAZA_VSKS", (this.callaza_i_dSuma + this.callaza_i_dSuma3 + this.callaza_i_dSumaN).ToString());
                    this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_SK2", this.callaza_i_sUserTableName, "U_CALLAZA_SK2", (this.callaza_i_dSK1 + this.callaza_i_dPSK - (this.callaza_i_dSuma + this.callaza_i_dSuma3 + this.callaza_i_dSumaN)).ToString());
                    this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_SK2S", this.callaza_i_sUserTableName, "U_CALLAZA_SK2S", (this.callaza_i_dSK1 + this.callaza_i_dPSK - (this.callaza_i_dSuma + this.callaza_i_dSuma3 + this.callaza_i_dSumaN)).ToString());
                }
                else
                {
                    this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_VSK", this.callaza_i_sUserTableName, "U_CALLAZA_VSK", (this.callaza_i_dSuma).ToString());
                    this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_VSKS", this.callaza_i_sUserTableName, "U_CALLAZA_VSKS", (this.callaza_i_dSuma + this.callaza_i_dSumaN).ToString());
                    this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_SK2", this.callaza_i_sUserTableName, "U_CALLAZA_SK2", (this.callaza_i_dSK1 + this.callaza_i_dPSK - this.callaza_i_dSuma).ToString());
                    this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_SK2S", this.callaza_i_sUserTableName, "U_CALLAZA_SK2S", (this.callaza_i_dSK1 + this.callaza_i_dPSK - this.callaza_i_dSuma - this.callaza_i_dSumaN).ToString());
                }
                // KOD='Y' is the flag the NS-range UPDATE later selects on, so only records
                // written here can be swept into an NS range.
                this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_KOD", this.callaza_i_sUserTableName, "U_CALLAZA_KOD", "Y");
                CALLAZA_RecordResult callaza_loc_rsTemp = this.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(this.callaza_i_sUserTableName, this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value, null, this.CALLAZA_p_AdditiveValues);
                // The queue is cleared before the result is checked, so a failed update leaves no
                // values behind for a later call.
                this.CALLAZA_p_AdditiveValues.Clear();
                this.callaza_i_sInternyDoklad = "";
                if (callaza_loc_rsTemp.CALLAZA_p_IsError == true)
                {
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_loc_rsTemp.CALLAZA_p_ErrorDescription, 1, "", "", "");
                }
                else
                {
                    callaza_loc_bReturn = true;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return callaza_loc_bReturn;
        }

        /// <summary>
        /// NS version: U_CALLAZA_SK is not written, U_CALLAZA_NS='Y' replaces KOD='Y', and after a
        /// successful update every KOD='Y', NS='N' record of the same key inside the DODN–DDON
        /// range is also set to NS='Y'.
        /// </summary>
        private bool CALLAZA_m_NastavPriznakZauctovaniaN()
        {
            bool callaza_loc_bReturn = false;
            try
            {
                // callaza_i_dSuma comes from the displayed CALLAZA_ESK, not from a journal line,
                // and is used only inside the totals below.
                this.callaza_i_dSuma = this.CALLAZA_m_ParseDecimal(this.CALLAZA_p_Items["CALLAZA_ESK"].CALLAZA_p_ValueConverted);
                this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_DE", this.callaza_i_sUserTableName, "U_CALLAZA_DE", this.callaza_i_sDocEntry);
                this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_TID", this.callaza_i_sUserTableName, "U_CALLAZA_TID", this.callaza_i_sTransId);
                //Z dovodu rounding rozdielov neprepisujem
                this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_SKN", this.callaza_i_sUserTableName, "U_CALLAZA_SKN", this.callaza_i_dSumaN.ToString());
                // callaza_i_dSuma3 is assigned only in CALLAZA_m_SpracujZauctovanie, so on this
                // path it holds 0 unless that method ran in this form.
                this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_SK3", this.callaza_i_sUserTableName, "U_CALLAZA_SK3", this.callaza_i_dSuma3.ToString());
                this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_LC", this.callaza_i_sUserTableName, "U_CALLAZA_LC", this.CALLAZA_p_AddOn.CALLAZA_p_LocalCurrency);
                if (this.callaza_i_sKAT == "N")
                {
                    this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_VSK", this.callaza_i_sUserTableName, "U_CALLAZA_VSK", (this.callaza_i_dSuma + this.callaza_i_dSuma3 + this.callaza_i_dSumaN).ToString());
                    this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_VSKS", this.callaza_i_sUserTableName, "U_CALLAZA_VSKS", (this.callaza_i_dSuma + this.callaza_i_dSuma3 + this.callaza_i_dSumaN).ToString());
                    this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_SK2", this.callaza_i_sUserTableName, "U_CALLAZA_SK2", (this.callaza_i_dSK1 + this.callaza_i_dPSK - (this.callaza_i_dSuma + this.callaza_i_dSuma3 + this.callaza_i_dSumaN)).ToString());
                    this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_SK2S", this.callaza_i_sUserTableName, "U_CALLAZA_SK2S", (this.callaza_i_dSK1 + this.callaza_i_dPSK - (this.callaza_i_dSuma + this.callaza_i_dSuma3 + this.callaza_i_dSumaN)).ToString());
                }
                else
                {
                    // Outside KAT "N" the VSK column is not written, so it keeps its earlier
                    // value.
                    this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_VSKS", this.callaza_i_sUserTableName, "U_CALLAZA_VSKS", (this.callaza_i_dSuma + this.callaza_i_dSumaN).ToString());
                    this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_SK2", this.callaza_i_sUserTableName, "U_CALLAZA_SK2", (this.callaza_i_dSK1 + this.callaza_i_dPSK - this.callaza_i_dSuma).ToString());
                    this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_SK2S", this.callaza_i_sUserTableName, "U_CALLAZA_SK2S", (this.callaza_i_dSK1 + this.callaza_i_dPSK - this.callaza_i_dSuma - this.callaza_i_dSumaN).ToString());
                }

                this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_NS", this.callaza_i_sUserTableName, "U_CALLAZA_NS", "Y");
                CALLAZA_RecordResult callaza_loc_rsTemp = this.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(this.callaza_i_sUserTableName, this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value, null, this.CALLAZA_p_AdditiveValues);
                this.CALLAZA_p_AdditiveValues.Clear();
                this.callaza_i_sInternyDoklad = "";
                if (callaza_loc_rsTemp.CALLAZA_p_IsError == true)
                {
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_loc_rsTemp.CALLAZA_p_ErrorDescription, 1, "", "", "");
                }
                else
                {
                    callaza_loc_bReturn = true;

                    // Runs only after the record update succeeded; the date texts have single
                    // quotes doubled before being placed inside the quoted literals.
                    // CALLAZA_m_OdblokujPrepocet issues the same statement for the NS-only choice.
                    string callaza_loc_sUpdateVsetky = "UPDATE [@CALLAZA_AUKJ] SET U_CALLAZA_NS='Y' WHERE U_CALLAZA_ZUV=" + this.CALLAZA_m_ParseInt(this.callaza_i_sIDVozidlo).ToString() + " AND U_CALLAZA_KOD='Y' AND U_CALLAZA_NS='N' AND U_CALLAZA_DOD>='" + this.CALLAZA_p_Items["CALLAZA_EDODN"].CALLAZA_p_ValueConverted.Replace("'", "''") + "' AND U_CALLAZA_DDO<='" + this.CALLAZA_p_Items["CALLAZA_EDDON"].CALLAZA_p_ValueConverted.Replace("'", "''") + "'";
                    this.CALLAZA_p_Bussiness.CALLAZA_m_ExecSQLCommand(callaza_loc_sUpdateVsetky);

                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return callaza_loc_bReturn;
        }

        /// <summary>
        /// Text comparison through string.CompareTo: negative, zero or positive as the first string
        /// sorts before, equal to or after the second. It follows date order only for same-length,
        /// year-first strings such as yyyyMMdd.
        /// </summary>
        private int CALLAZA_m_CompareSQLDateValues(string callaza_a_sDate1, string callaza_a_sDate2)
        {
            int callaza_loc_iReturn = callaza_a_sDate1.CompareTo(callaza_a_sDate2);
            return callaza_loc_iReturn;
        }

        /// <summary>
        /// Applies CALLAZA_m_SwitchItemVisible to each UID in list order; the first failure stops
        /// the loop and propagates to the load code.
        /// </summary>
        protected void CALLAZA_m_SwitchItemsVisible(ArrayList callaza_a_alItemsUID, bool callaza_a_bVisible)
        {
            try
            {
                foreach (string callaza_loc_sItemUID in callaza_a_alItemsUID)
                {
                    this.CALLAZA_m_SwitchItemVisible(callaza_loc_sItemUID, callaza_a_bVisible);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// A focused item gets special handling: its pane bounds are saved, focus is moved away,
        /// the visibility is changed and the bounds are restored. Other items just have Visible
        /// set.
        /// </summary>
        protected void CALLAZA_m_SwitchItemVisible(string callaza_a_sItemUID, bool callaza_a_bVisible)
        {
            try
            {
                CALLAZA_Item callaza_loc_ItemSwitch = this.CALLAZA_p_Items[callaza_a_sItemUID];
                if (callaza_loc_ItemSwitch.Equals(this.CALLAZA_p_FocusedItem))
                {
                    // The saved bounds are restored after the change, so the item keeps its
                    // original pane range.
                    int callaza_loc_iFrmPan = callaza_loc_ItemSwitch.CALLAZA_p_SboItem.FromPane;
                    int callaza_loc_iToPan = callaza_loc_ItemSwitch.CALLAZA_p_SboItem.ToPane;
                    callaza_loc_ItemSwitch.CALLAZA_p_SboItem.FromPane = 25;
                    callaza_loc_ItemSwitch.CALLAZA_p_SboItem.ToPane = 25;
                    // The TAB keystroke moves focus to the next item while this one sits on pane
                    // 25.
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.SendKeys("{TAB}");
                    callaza_loc_ItemSwitch.CALLAZA_p_SboItem.Visible = callaza_a_bVisible;
                    callaza_loc_ItemSwitch.CALLAZA_p_SboItem.FromPane = callaza_loc_iFrmPan;
                    callaza_loc_ItemSwitch.CALLAZA_p_SboItem.ToPane = callaza_loc_iToPan;
                }
                else
                {
                    callaza_loc_ItemSwitch.CALLAZA_p_SboItem.Visible = callaza_a_bVisible;
                }
            }
            catch (Exception ex)
            {
                // If the change failed while no focused item was known, this item is taken as
                // focused and the call is retried once through the focused branch. A second
                // failure, or a failure with a known focused item, propagates.
                if (this.CALLAZA_p_FocusedItem == null)
                {
                    try
                    {
                        this.CALLAZA_p_FocusedItem = this.CALLAZA_p_Items[callaza_a_sItemUID];
                        this.CALLAZA_m_SwitchItemVisible(callaza_a_sItemUID, callaza_a_bVisible);
                    }
                    catch (Exception ex2)
                    {
                        throw ex2;
                    }
                }
                else
                {
                    throw ex;
                }
            }
        }
        #endregion
    }
}
