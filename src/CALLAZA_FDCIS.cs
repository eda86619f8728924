/*
 * Drives a single SAP Business One form for entering or editing one record of a code list. The
 * list is picked by the code list identifier of whichever parent form opened it. The constructor
 * works out which of four parent form types opened it, then loads the SQL statements for that list
 * from the form's XML source. On load, the form shows the matching pane, marks the key fields as
 * mandatory and either fills itself from the stored record (modify) or starts empty (add).
 * Pressing button "1" runs the duplicate checks and the insert or update. It then refreshes or
 * updates the parent form and closes. Validation handlers upper-case code fields and derive amount
 * fields from entered totals and percentages.
 */
using System;
using SAPbouiCOM;
using SAPbobsCOM;
using System.Collections;
using System.Data.SqlClient;
using CALLAZA.Base.Form;
using CALLAZA.Base.DataSupply;
using CALLAZA.Base.Record;
using CALLAZA.Base;

namespace CALLAZA.AUTOMOBILY
{
    /// <summary>
    /// Formular enumerátory kategoriálních číselníků.
    /// </summary>
    public class CALLAZA_FDCIS : CALLAZA_Form
    {
        #region Privates 

        /// <summary>
        /// Add-on object passed to the constructor; the AddOn and Bussiness properties both read
        /// through it, so it must be set before either is used.
        /// </summary>
        private CALLAZA_AddOn callaza_i_clsAddOn;
        /// <summary>
        /// Set when the personal-data button is pressed and exposed through
        /// CALLAZA_p_PressedPerson; nothing in this class clears it, so whoever reads it has to
        /// reset it.
        /// </summary>
        private bool callaza_i_bPressed_Person = false;
        /// <summary>
        /// True only for the XDV, XPAL and XUO lists opened from CALLAZA_FZCIS. When true, an
        /// existing code is checked against a second count query instead of being rejected
        /// outright. LoadForm resets it to false before choosing the list.
        /// </summary>
        private bool callaza_i_bPriznakCALLAZA = false;

        /// <summary>
        /// Passed to CALLAZA_Lang as the form key for every error message lookup, so it must match
        /// the key under which this form's messages are stored.
        /// </summary>
        private string callaza_i_sFormName = "CALLAZA_FDCIS";
        /// <summary>
        /// Holds the last message built for a message box; it is overwritten each time and only
        /// used right after it is filled.
        /// </summary>
        private string callaza_i_sErrMsg = String.Empty;

        /// <summary>
        /// Target user table for insert and update, built in LoadForm as "CALLAZA_A" followed by
        /// the list identifier, e.g. "CALLAZA_AXM" for the XM list.
        /// </summary>
        private string callaza_i_sUserTableName = "";
        /// <summary>
        /// UID of the item holding the first key code of the current list. LoadForm sets it per
        /// list and makes that item mandatory; ADD and MODIFY read sKod1 from it.
        /// </summary>
        private string callaza_i_sKodUID = "";
        /// <summary>
        /// Optional second to fourth key items, set only for the XOD and XNA lists. An empty UID
        /// means that key part is passed to the queries as an empty string.
        /// </summary>
        private string callaza_i_sKodUID2 = "";
        private string callaza_i_sKodUID3 = "";
        private string callaza_i_sKodUID4 = "";

        // číselníky z administrace
        private string callaza_i_sSumDec = "";
        /// <summary>
        /// Precision settings read from the company administration in LoadForm; of these, the rate
        /// precision sets the decimal places used when rounding the derived amounts in the validate
        /// handler.
        /// </summary>
        private string callaza_i_sPriceDec = "";
        private string callaza_i_sQtyDec = "";
        private string callaza_i_sRateDec = "";

        /// <summary>
        /// Query templates read from the XML source in SettingFormSelects. Each contains
        /// placeholders such as callaza_parameter1 that are replaced with escaped values before
        /// running. Pocet counts records with the given key codes, Polozky loads one record by ID,
        /// and ExistPolozka returns the primary key of a record with the given codes. PocetDFD is
        /// the second count used for the flagged lists.
        /// </summary>
        private string callaza_i_sSelectPocet = "";
        private string callaza_i_sSelectPolozky = "";
        private string callaza_i_sSelectExistPolozka = "";
        private string callaza_i_sSelectPocetDFD = "";
        /// <summary>
        /// Returns a flag in its first column; LoadForm enables the personal-data button only when
        /// that value is "Y". Set only for the XVOD list.
        /// </summary>
        private string callaza_i_sSelectNAS = "";
        /// <summary>
        /// Returns a value for the entered employee number; a non-empty result blocks saving a new
        /// XVOD record. Set only for the XVOD list.
        /// </summary>
        private string callaza_i_sSelectCisPrac = "";

        /// <summary>
        /// Query for the valid values of the parent form's combo boxes, used after an insert to
        /// reload them. Set only when the form was opened from CALLAZA_FDZUVK, CALLAZA_FDZUVKN or
        /// CALLAZA_FDHKN.
        /// </summary>
        private string callaza_i_sSelectVV = "";

        //--------------------------------------------------------------------
        private CALLAZA_FZCIS callaza_i_clsFZCIS;
        /// <summary>
        /// Parent form references; SettingParentForms sets at most one of these four, and every
        /// branch in this class tests them in the order FDZUVK, FDZUVKN, FDHKN, then FZCIS.
        /// </summary>
        private CALLAZA_FDZUVK callaza_i_clsFDZUVK;
        private CALLAZA_FDZUVKN callaza_i_clsFDZUVKN;
        private CALLAZA_FDHKN callaza_i_clsFDHKN;

        #endregion

        #region Constructors - Destructors 

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="callaza_a_clsAddOn">Objekt AddOn aplikace</param>
        /// <param name="callaza_a_sFormName">Jméno formuláře</param>
        /// <param name="callaza_a_ParentObject">Objekt formuláře, který vyvolal aktuální formulář</param>
        public CALLAZA_FDCIS(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject) :
            base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            // Stored before the two setup calls, which reach the business object through this
            // field.
            callaza_i_clsAddOn = callaza_a_clsAddOn;

            // Must run before SettingFormSelects, because the query selection switches on the
            // parent reference and its list identifier set here.
            CALLAZA_m_SettingParentForms();
            // Only reads query text. The form items are not touched until the load event, so item
            // setup is left to LoadForm.
            CALLAZA_m_SettingFormSelects();
        }

        #endregion

        #region Properties 

        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get { return callaza_i_clsAddOn; }
        }

        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            // Shortcut to the add-on's business object, which runs the SQL, rounding, admin
            // lookups and item value writes used throughout this form.
            get { return callaza_i_clsAddOn.CALLAZA_p_Bussiness; }
        }

        /// <summary>
        /// Příznak stisku tlačítka osobouní údaje
        /// </summary>
        public bool CALLAZA_p_PressedPerson
        {
            // Read by other code to learn that the personal-data menu was opened from this form.
            get { return callaza_i_bPressed_Person; }
            set { callaza_i_bPressed_Person = value; }
        }

        #endregion

        #region Methods protected, over

        /// <summary>
        /// FormLoadEvent
        /// </summary>
        protected override void CALLAZA_m_FormLoadEvent()
        {
            // Configures items, pane and mode before the base load logic runs, so the base sees
            // the final mandatory flags and mode.
            CALLAZA_m_LoadForm();

            base.CALLAZA_m_FormLoadEvent();
        }

        /// <summary>
        /// COMBO_SELECT_BeforeActionFALSE
        /// </summary>
        protected override void CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out System.Boolean BubbleEvent)
        {
            // Marks the item as changed so it is included in CALLAZA_p_ItemsChanged, which the
            // update path in ADDCiselnik saves.
            if (pVal.ItemChanged)
            {
                CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged = true;
            }

            switch (pVal.ItemUID)
            {
                case "CALLAZA_CSTA9":
                    {
                        if (pVal.ItemChanged == true)
                        {
                            // Defaults are applied only in add mode, so choosing a country while
                            // editing an existing record keeps its stored values.
                            if (pVal.FormMode == (int)BoFormMode.fm_ADD_MODE)
                            {
                                // Choosing the home country also sets the currency to the local
                                // currency and writes 5, 12 and 18 into the three ESO fields. Any
                                // other country writes 0, 6 and 12 and leaves the currency as it
                                // is.
                                if (CALLAZA_p_Items["CALLAZA_CSTA9"].CALLAZA_p_ValueConverted == CALLAZA_p_AddOn.CALLAZA_p_HomeCountry)
                                {
                                    CALLAZA_p_Items["CALLAZA_CSME9"].CALLAZA_p_ValueConverted = CALLAZA_p_AddOn.CALLAZA_p_LocalCurrency;
                                    CALLAZA_p_Items["CALLAZA_ESO19"].CALLAZA_p_ValueConverted = "5";
                                    CALLAZA_p_Items["CALLAZA_ESO29"].CALLAZA_p_ValueConverted = "12";
                                    CALLAZA_p_Items["CALLAZA_ESO39"].CALLAZA_p_ValueConverted = "18";
                                }
                                else
                                {
                                    CALLAZA_p_Items["CALLAZA_ESO19"].CALLAZA_p_ValueConverted = "0";
                                    CALLAZA_p_Items["CALLAZA_ESO29"].CALLAZA_p_ValueConverted = "6";
                                    CALLAZA_p_Items["CALLAZA_ESO39"].CALLAZA_p_ValueConverted = "12";
                                }
                            }
                        }
                    }
                break;
            }

            // The base handler runs last and sets BubbleEvent, so the values written above are
            // already in place when it runs.
            base.CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// VALIDATE_BeforeActionFALSE
        /// </summary>
        protected override void CALLAZA_m_VALIDATE_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out System.Boolean BubbleEvent)
        {
            // Same change marking as in the combo handler, so edited text fields are saved by the
            // update path.
            if (pVal.ItemChanged)
            {
                CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged = true;
            }

            switch (pVal.ItemUID)
            {
                case "CALLAZA_EKOD1":
                case "CALLAZA_EKOD2":
                case "CALLAZA_EKOD3":
                case "CALLAZA_EKOD4":
                case "CALLAZA_EKOD5":
                case "CALLAZA_EKOD6":
                case "CALLAZA_EKOD7":
                    // Code fields of the seven simple lists are forced to upper case, e.g. "ab1"
                    // becomes "AB1". The value is written back only when it differs, which avoids
                    // a needless write when it is already upper case.
                    if (CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueConverted != CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueConverted.ToUpper())
                    {
                        // Writes through the business object to the SBO form by form and item UID
                        // instead of through the item wrapper.
                        CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(pVal.FormUID, pVal.ItemUID, CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueConverted.ToUpper());
                    }
                break;

                case "CALLAZA_ESZS9":
                    {
                        // Only for countries other than the home country. A home-country record
                        // keeps whatever is typed in the ESS fields.
                        if (pVal.ItemChanged == true && CALLAZA_p_Items["CALLAZA_CSTA9"].CALLAZA_p_ValueConverted != CALLAZA_p_AddOn.CALLAZA_p_HomeCountry)
                        {
                            // A zero or unparseable total leaves the three derived fields
                            // untouched, so clearing the total does not clear them.
                            decimal decCastka = CALLAZA_m_ParseDecimal(CALLAZA_p_Items["CALLAZA_ESZS9"].CALLAZA_p_ValueConverted);

                            if (decCastka != 0)
                            {
                                // Derived shares of the total: 25 %, 50 % and 100 %, each rounded
                                // to the rate precision. E.g. a total of 1000 gives 250, 500 and
                                // 1000.
                                CALLAZA_p_Items["CALLAZA_ESS19"].CALLAZA_p_ValueConverted = CALLAZA_p_Bussiness.CALLAZA_m_ZaokruhliMatematicky(decCastka * (decimal)25/100, CALLAZA_m_ParseInt(callaza_i_sRateDec)).ToString();
                                CALLAZA_p_Items["CALLAZA_ESS29"].CALLAZA_p_ValueConverted = CALLAZA_p_Bussiness.CALLAZA_m_ZaokruhliMatematicky(decCastka * (decimal)50/100, CALLAZA_m_ParseInt(callaza_i_sRateDec)).ToString();
                                CALLAZA_p_Items["CALLAZA_ESS39"].CALLAZA_p_ValueConverted = CALLAZA_p_Bussiness.CALLAZA_m_ZaokruhliMatematicky(decCastka                   , CALLAZA_m_ParseInt(callaza_i_sRateDec)).ToString();
                            }
                        }
                    }
                    break;

                case "CALLAZA_EVPS9":
                    {
                        if (pVal.ItemChanged == true)
                        {
                            // Percentage field for foreign records. Each ESS amount is multiplied
                            // by this percentage into the matching EVS field.
                            if (CALLAZA_p_Items["CALLAZA_CSTA9"].CALLAZA_p_ValueConverted != CALLAZA_p_AddOn.CALLAZA_p_HomeCountry)
                            {
                                decimal decPrc = CALLAZA_m_ParseDecimal(CALLAZA_p_Items["CALLAZA_EVPS9"].CALLAZA_p_ValueConverted);

                                if (decPrc != 0)
                                {
                                    // The ESS values are read as currently shown, so they may have
                                    // been derived from the total or typed by hand.
                                    decimal decS1 = CALLAZA_m_ParseDecimal(CALLAZA_p_Items["CALLAZA_ESS19"].CALLAZA_p_ValueConverted);
                                    decimal decS2 = CALLAZA_m_ParseDecimal(CALLAZA_p_Items["CALLAZA_ESS29"].CALLAZA_p_ValueConverted);
                                    decimal decS3 = CALLAZA_m_ParseDecimal(CALLAZA_p_Items["CALLAZA_ESS39"].CALLAZA_p_ValueConverted);

                                    // E.g. ESS amounts 250, 500 and 1000 with a percentage of 20
                                    // give 50, 100 and 200 after rounding to the rate precision.
                                    CALLAZA_p_Items["CALLAZA_EVS19"].CALLAZA_p_ValueConverted = CALLAZA_p_Bussiness.CALLAZA_m_ZaokruhliMatematicky(decS1 * decPrc / 100, CALLAZA_m_ParseInt(callaza_i_sRateDec)).ToString();
                                    CALLAZA_p_Items["CALLAZA_EVS29"].CALLAZA_p_ValueConverted = CALLAZA_p_Bussiness.CALLAZA_m_ZaokruhliMatematicky(decS2 * decPrc / 100, CALLAZA_m_ParseInt(callaza_i_sRateDec)).ToString();
                                    CALLAZA_p_Items["CALLAZA_EVS39"].CALLAZA_p_ValueConverted = CALLAZA_p_Bussiness.CALLAZA_m_ZaokruhliMatematicky(decS3 * decPrc / 100, CALLAZA_m_ParseInt(callaza_i_sRateDec)).ToString();
                                }
                            }
                        }
                    }
                    break;

            }

            // Runs after any upper-casing or derived values have been written above.
            base.CALLAZA_m_VALIDATE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// ITEM_PRESSED_BeforeActionTRUE
        /// </summary>
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref SAPbouiCOM.ItemEvent pVal, out System.Boolean BubbleEvent)
        {
            switch (pVal.ItemUID)
            {
                // Item "1" is the form's confirm button; it is handled before the base logic so
                // the save runs first.
                case "1":
                    {
                        // Forms opened from one of the three secondary parents only ever add
                        // records, so the form mode and flags are not checked here.
                        if (callaza_i_clsFDZUVK != null || callaza_i_clsFDZUVKN != null || callaza_i_clsFDHKN != null)
                        {
                            CALLAZA_m_ADDCiselnik();
                        }
                        else
                        {
                            // Opened from CALLAZA_FZCIS: the parent's ADD or MODIFY flag must
                            // agree with this form's mode. When neither matches, nothing is saved
                            // and only the base handler runs.
                            if (callaza_i_clsFZCIS.CALLAZA_p_PressedADD == true && pVal.FormMode == (int)BoFormMode.fm_ADD_MODE)
                            {
                                CALLAZA_m_ADDCiselnik();
                            }
                            else
                            {
                                if (callaza_i_clsFZCIS.CALLAZA_p_PressedMODIFY == true && pVal.FormMode == (int)BoFormMode.fm_UPDATE_MODE)
                                {
                                    CALLAZA_m_MODIFYCiselnik();
                                }
                            }
                        }
                    }
                    break;

                // Personal-data button, enabled in LoadForm only for the XVOD list when the NAS
                // query returns "Y".
                case "CALLAZA_BEMP4":
                    {
                        CALLAZA_m_HandlePersonalistika();
                    }
                    break;
            }

            // Runs after the save attempt. A successful save has already closed this form by this
            // point.
            base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }

        #region FORM_CLOSE_BeforeActionFALSE

        /// <summary>
        /// Clears the caller form reference that HandlePersonalistika sets, so no later caller
        /// check points at this closed form.
        /// </summary>
        protected override void CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out System.Boolean BubbleEvent)
        {
            base.CALLAZA_p_CallerForm = null;
            base.CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }
        #endregion

        #endregion

        #region Internals

        /// <summary>
        /// LoadForm
        /// </summary>
        private void CALLAZA_m_LoadForm()
        {
            // Chooses the list from the parent form, then sets the pane, the mandatory items and
            // their messages, the user table and the form mode, in that order.
            try
            {
                // All six toolbar buttons are switched off, so records are added or changed only
                // through button "1".
                CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);

                // The four admin values are read at every load, so rounding uses the company's
                // current precision settings.
                CALLAZA_p_Bussiness.CALLAZA_m_GetAdminInfo("TotalsAccuracy", ref callaza_i_sSumDec);
                CALLAZA_p_Bussiness.CALLAZA_m_GetAdminInfo("PriceAccuracy", ref callaza_i_sPriceDec);
                CALLAZA_p_Bussiness.CALLAZA_m_GetAdminInfo("AccuracyofQuantities", ref callaza_i_sQtyDec);
                CALLAZA_p_Bussiness.CALLAZA_m_GetAdminInfo("RateAccuracy", ref callaza_i_sRateDec);

                // Reset first; only the XDV, XPAL and XUO cases below set it to true again.
                callaza_i_bPriznakCALLAZA = false;

                // The three secondary parents support only a subset of the lists (XM and XUJ, or
                // only XM for FDHKN) and always open the form in add mode.
                if (callaza_i_clsFDZUVK != null)
                {
                    switch (callaza_i_clsFDZUVK.CALLAZA_p_KodCiselnika)
                    {
                        // XM list: the code item is mandatory, the country defaults to the home
                        // country and CHP5 defaults to "N"; both are mandatory too.
                        case "XM":
                            callaza_i_sKodUID = "CALLAZA_EKOD5";
                            CALLAZA_p_Items[callaza_i_sKodUID].CALLAZA_p_MandatoryErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_LoadForm_141");
                            CALLAZA_p_Items["CALLAZA_CSTAT5"].CALLAZA_p_Mandatory = true;
                            CALLAZA_p_Items["CALLAZA_CSTAT5"].CALLAZA_p_MandatoryErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_LoadForm_142");
                            CALLAZA_p_Items["CALLAZA_CSTAT5"].CALLAZA_p_ValueConverted = CALLAZA_p_AddOn.CALLAZA_p_HomeCountry;
                            CALLAZA_p_Items["CALLAZA_CHP5"].CALLAZA_p_Mandatory = true;
                            CALLAZA_p_Items["CALLAZA_CHP5"].CALLAZA_p_MandatoryErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_LoadForm_143");
                            CALLAZA_p_Items["CALLAZA_CHP5"].CALLAZA_p_ValueConverted = "N";

                            // Pane levels 1 to 9 each show the items of one list, so the pane
                            // number must match the item set suffix, e.g. pane 5 shows the items
                            // ending in 5.
                            CALLAZA_p_SboForm.PaneLevel = 5;
                            break;
                        case "XUJ":
                            callaza_i_sKodUID = "CALLAZA_EKOD6";
                            CALLAZA_p_Items[callaza_i_sKodUID].CALLAZA_p_MandatoryErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_LoadForm_151");

                            CALLAZA_p_SboForm.PaneLevel = 6;
                            break;
                    }

                    // Built after the switch. A list identifier the switch does not handle still
                    // gets a table name, but sKodUID stays as it was.
                    callaza_i_sUserTableName = "CALLAZA_A" + callaza_i_clsFDZUVK.CALLAZA_p_KodCiselnika;

                    // The code item is made mandatory after its error message was assigned in the
                    // case above, so the mandatory test can report that message.
                    CALLAZA_p_Items[callaza_i_sKodUID].CALLAZA_p_Mandatory = true;

                    // Secondary parents never edit, so the form always starts in add mode here.
                    CALLAZA_m_ModeAdd();
                }
                else if (callaza_i_clsFDZUVKN != null)
                {
                    // Same setup as the FDZUVK branch above; only the parent reference differs.
                    switch (callaza_i_clsFDZUVKN.CALLAZA_p_KodCiselnika)
                    {
                        case "XM":
                            callaza_i_sKodUID = "CALLAZA_EKOD5";
                            CALLAZA_p_Items[callaza_i_sKodUID].CALLAZA_p_MandatoryErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_LoadForm_141");
                            CALLAZA_p_Items["CALLAZA_CSTAT5"].CALLAZA_p_Mandatory = true;
                            CALLAZA_p_Items["CALLAZA_CSTAT5"].CALLAZA_p_MandatoryErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_LoadForm_142");
                            CALLAZA_p_Items["CALLAZA_CSTAT5"].CALLAZA_p_ValueConverted = CALLAZA_p_AddOn.CALLAZA_p_HomeCountry;
                            CALLAZA_p_Items["CALLAZA_CHP5"].CALLAZA_p_Mandatory = true;
                            CALLAZA_p_Items["CALLAZA_CHP5"].CALLAZA_p_MandatoryErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_LoadForm_143");
                            CALLAZA_p_Items["CALLAZA_CHP5"].CALLAZA_p_ValueConverted = "N";

                            CALLAZA_p_SboForm.PaneLevel = 5;
                            break;
                        case "XUJ":
                            callaza_i_sKodUID = "CALLAZA_EKOD6";
                            CALLAZA_p_Items[callaza_i_sKodUID].CALLAZA_p_MandatoryErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_LoadForm_151");

                            CALLAZA_p_SboForm.PaneLevel = 6;
                            break;
                    }

                    callaza_i_sUserTableName = "CALLAZA_A" + callaza_i_clsFDZUVKN.CALLAZA_p_KodCiselnika;

                    CALLAZA_p_Items[callaza_i_sKodUID].CALLAZA_p_Mandatory = true;

                    CALLAZA_m_ModeAdd();
                }
                else if (callaza_i_clsFDHKN != null)
                {
                    // This parent handles only the XM list.
                    switch (callaza_i_clsFDHKN.CALLAZA_p_KodCiselnika)
                    {
                        case "XM":
                            callaza_i_sKodUID = "CALLAZA_EKOD5";
                            CALLAZA_p_Items[callaza_i_sKodUID].CALLAZA_p_MandatoryErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_LoadForm_141");
                            CALLAZA_p_Items["CALLAZA_CSTAT5"].CALLAZA_p_Mandatory = true;
                            CALLAZA_p_Items["CALLAZA_CSTAT5"].CALLAZA_p_MandatoryErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_LoadForm_142");
                            CALLAZA_p_Items["CALLAZA_CSTAT5"].CALLAZA_p_ValueConverted = CALLAZA_p_AddOn.CALLAZA_p_HomeCountry;
                            CALLAZA_p_Items["CALLAZA_CHP5"].CALLAZA_p_Mandatory = true;
                            CALLAZA_p_Items["CALLAZA_CHP5"].CALLAZA_p_MandatoryErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_LoadForm_143");
                            CALLAZA_p_Items["CALLAZA_CHP5"].CALLAZA_p_ValueConverted = "N";

                            CALLAZA_p_SboForm.PaneLevel = 5;
                            break;
                    }

                    callaza_i_sUserTableName = "CALLAZA_A" + callaza_i_clsFDHKN.CALLAZA_p_KodCiselnika;

                    CALLAZA_p_Items[callaza_i_sKodUID].CALLAZA_p_Mandatory = true;

                    CALLAZA_m_ModeAdd();
                }
                else
                {
                    // Opened from CALLAZA_FZCIS, the only parent that supports all nine lists and
                    // both adding and modifying.
                    switch (callaza_i_clsFZCIS.CALLAZA_p_KodCiselnika)
                    {
                        // XDV, XPAL and XUO set the flag that changes how an existing code is
                        // treated in ADDCiselnik and MODIFYCiselnik.
                        case "XDV":
                            callaza_i_sKodUID = "CALLAZA_EKOD1";
                            CALLAZA_p_Items[callaza_i_sKodUID].CALLAZA_p_MandatoryErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_LoadForm_101");
                            CALLAZA_p_Items["CALLAZA_CKAT1"].CALLAZA_p_Mandatory = true;
                            CALLAZA_p_Items["CALLAZA_CKAT1"].CALLAZA_p_MandatoryErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_LoadForm_102");

                            CALLAZA_p_SboForm.PaneLevel = 1;
                            callaza_i_bPriznakCALLAZA = true;
                            break;
                        case "XPAL":
                            callaza_i_sKodUID = "CALLAZA_EKOD2";
                            CALLAZA_p_Items[callaza_i_sKodUID].CALLAZA_p_MandatoryErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_LoadForm_111");

                            CALLAZA_p_SboForm.PaneLevel = 2;
                            callaza_i_bPriznakCALLAZA = true;
                            break;
                        case "XUO":
                            callaza_i_sKodUID = "CALLAZA_EKOD3";
                            CALLAZA_p_Items[callaza_i_sKodUID].CALLAZA_p_MandatoryErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_LoadForm_121");

                            CALLAZA_p_SboForm.PaneLevel = 3;
                            callaza_i_bPriznakCALLAZA = true;
                            break;
                        // XVOD also requires the EPRZ4 field and decides whether the personal-data
                        // button can be used.
                        case "XVOD":
                            callaza_i_sKodUID = "CALLAZA_EKOD4";
                            CALLAZA_p_Items[callaza_i_sKodUID].CALLAZA_p_MandatoryErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_LoadForm_131");
                            CALLAZA_p_Items["CALLAZA_EPRZ4"].CALLAZA_p_Mandatory = true;
                            CALLAZA_p_Items["CALLAZA_EPRZ4"].CALLAZA_p_MandatoryErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_LoadForm_132");

                            CALLAZA_p_SboForm.PaneLevel = 4;
                            {
                                ArrayList aEM = new ArrayList();
                                ArrayList aDM = new ArrayList();
                                // Both lists are passed below and one of them is always empty, so
                                // the button ends up either enabled or disabled. No rows counts as
                                // not "Y".
                                CALLAZA_DataSupply dsSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_i_sSelectNAS);
                                if (dsSupply.CALLAZA_p_Rows.Count > 0 && dsSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value == "Y")
                                {
                                    aEM.Add("CALLAZA_BEMP4");
                                }
                                else
                                {
                                    aDM.Add("CALLAZA_BEMP4");
                                }

                                CALLAZA_m_SwitchItemsEnable(aDM, false);
                                CALLAZA_m_SwitchItemsEnable(aEM, true);
                            }
                            break;
                        case "XM":
                            callaza_i_sKodUID = "CALLAZA_EKOD5";
                            CALLAZA_p_Items[callaza_i_sKodUID].CALLAZA_p_MandatoryErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_LoadForm_141");
                            CALLAZA_p_Items["CALLAZA_CSTAT5"].CALLAZA_p_Mandatory = true;
                            CALLAZA_p_Items["CALLAZA_CSTAT5"].CALLAZA_p_MandatoryErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_LoadForm_142");
                            CALLAZA_p_Items["CALLAZA_CSTAT5"].CALLAZA_p_ValueConverted = CALLAZA_p_AddOn.CALLAZA_p_HomeCountry;
                            CALLAZA_p_Items["CALLAZA_CHP5"].CALLAZA_p_Mandatory = true;
                            CALLAZA_p_Items["CALLAZA_CHP5"].CALLAZA_p_MandatoryErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_LoadForm_143");
                            CALLAZA_p_Items["CALLAZA_CHP5"].CALLAZA_p_ValueConverted = "N";

                            CALLAZA_p_SboForm.PaneLevel = 5;
                            break;
                        case "XUJ":
                            callaza_i_sKodUID = "CALLAZA_EKOD6";
                            CALLAZA_p_Items[callaza_i_sKodUID].CALLAZA_p_MandatoryErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_LoadForm_151");

                            CALLAZA_p_SboForm.PaneLevel = 6;
                            break;
                        case "XKM":
                            callaza_i_sKodUID = "CALLAZA_EKOD7";
                            CALLAZA_p_Items[callaza_i_sKodUID].CALLAZA_p_MandatoryErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_LoadForm_161");

                            CALLAZA_p_SboForm.PaneLevel = 7;
                            break;
                        // XOD uses four key parts: the XKM combo, the country, and the two EDOD8
                        // and EDDO8 items. Currency defaults to the local currency and is
                        // mandatory.
                        case "XOD":
                            callaza_i_sKodUID = "CALLAZA_CXKM8";
                            CALLAZA_p_Items[callaza_i_sKodUID].CALLAZA_p_MandatoryErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_LoadForm_171");
                            callaza_i_sKodUID2 = "CALLAZA_CSTA8";
                            CALLAZA_p_Items[callaza_i_sKodUID2].CALLAZA_p_Mandatory = true;
                            CALLAZA_p_Items[callaza_i_sKodUID2].CALLAZA_p_MandatoryErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_LoadForm_172");
                            callaza_i_sKodUID3 = "CALLAZA_EDOD8";
                            CALLAZA_p_Items[callaza_i_sKodUID3].CALLAZA_p_Mandatory = true;
                            CALLAZA_p_Items[callaza_i_sKodUID3].CALLAZA_p_MandatoryErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_LoadForm_173");
                            callaza_i_sKodUID4 = "CALLAZA_EDDO8";
                            // The fourth key item EDDO8 is not made mandatory here, so it may be
                            // empty; it is still passed to the queries.
                            CALLAZA_p_Items["CALLAZA_CMEN8"].CALLAZA_p_Mandatory = true;
                            CALLAZA_p_Items["CALLAZA_CMEN8"].CALLAZA_p_MandatoryErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_LoadForm_174");
                            CALLAZA_p_Items["CALLAZA_CMEN8"].CALLAZA_p_ValueConverted = CALLAZA_p_AddOn.CALLAZA_p_LocalCurrency;

                            CALLAZA_p_SboForm.PaneLevel = 8;
                            break;
                        // XNA uses the country combo, EDOD9 and EDDO9 as its key parts, and the
                        // currency is mandatory.
                        case "XNA":
                            callaza_i_sKodUID = "CALLAZA_CSTA9";
                            CALLAZA_p_Items[callaza_i_sKodUID].CALLAZA_p_MandatoryErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_LoadForm_181");
                            callaza_i_sKodUID2 = "CALLAZA_EDOD9";
                            CALLAZA_p_Items[callaza_i_sKodUID2].CALLAZA_p_Mandatory = true;
                            CALLAZA_p_Items[callaza_i_sKodUID2].CALLAZA_p_MandatoryErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_LoadForm_182");
                            callaza_i_sKodUID3 = "CALLAZA_EDDO9";
                            CALLAZA_p_Items["CALLAZA_CSME9"].CALLAZA_p_Mandatory = true;
                            CALLAZA_p_Items["CALLAZA_CSME9"].CALLAZA_p_MandatoryErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_LoadForm_183");

                            CALLAZA_p_SboForm.PaneLevel = 9;
                            break;
                    }

                    // Every FZCIS list uses the same table naming, e.g. XNA maps to
                    // "CALLAZA_AXNA".
                    callaza_i_sUserTableName = "CALLAZA_A" + callaza_i_clsFZCIS.CALLAZA_p_KodCiselnika;

                    CALLAZA_p_Items[callaza_i_sKodUID].CALLAZA_p_Mandatory = true;

                    // In modify mode the stored record is loaded by the ID the parent keeps in
                    // CALLAZA_p_IDCiselnik, replacing any defaults set in the case above.
                    if (callaza_i_clsFZCIS.CALLAZA_p_PressedMODIFY == true)
                    {
                        string sActSelect;

                        // The ID is escaped by doubling apostrophes before it replaces the single
                        // placeholder of the load query.
                        sActSelect = callaza_i_sSelectPolozky.Replace("callaza_parameter", CALLAZA_m_SqlValue(callaza_i_clsFZCIS.CALLAZA_p_IDCiselnik));

                        // Copies the columns of the returned record into the form items.
                        CALLAZA_p_FormDataSupply.CALLAZA_m_SetItemsValuesFromRecord(sActSelect);

                        CALLAZA_m_ModeUpdate();
                    }
                    else
                    {
                        // If neither flag is set, the form stays in whatever mode the base load
                        // gives it.
                        if (callaza_i_clsFZCIS.CALLAZA_p_PressedADD == true)
                        {
                            CALLAZA_m_ModeAdd();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Rethrows the caught exception unchanged, so a failure during load reaches the
                // caller.
                throw (e);
            }
        }

        /// <summary>
        /// ADDCiselnik
        /// </summary>
        private void CALLAZA_m_ADDCiselnik()
        {
            string sErrMsg = "";

            // Nothing is queried or saved until every mandatory item has a value; otherwise the
            // collected message is shown.
            if (CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(out sErrMsg))
            {
                try
                {
                    // The key parts are read from the UIDs chosen in LoadForm. Parts that the list
                    // does not use stay empty strings.
                    string sKod1 = CALLAZA_p_Items[callaza_i_sKodUID].CALLAZA_p_ValueConverted;
                    string sKod2 = "";
                    string sKod3 = "";
                    string sKod4 = "";

                    if (callaza_i_sKodUID2 != "")
                    {
                        sKod2 = CALLAZA_p_Items[callaza_i_sKodUID2].CALLAZA_p_ValueConverted;
                    }
                    if (callaza_i_sKodUID3 != "")
                    {
                        sKod3 = CALLAZA_p_Items[callaza_i_sKodUID3].CALLAZA_p_ValueConverted;
                    }
                    if (callaza_i_sKodUID4 != "")
                    {
                        sKod4 = CALLAZA_p_Items[callaza_i_sKodUID4].CALLAZA_p_ValueConverted;
                    }
                    // An empty first code skips the whole save without any message.
                    if (sKod1 != "")
                    {
                        bool bSave = false;
                        string sActSelect = "";
                        string sValue = "";
                        int iPocet = 0;
                        int iPocetDFD = 0;

                        // The four placeholders are replaced one by one with escaped values, e.g.
                        // a code O'B becomes O''B inside the statement.
                        sActSelect = callaza_i_sSelectPocet.Replace("callaza_parameter1", CALLAZA_m_SqlValue(sKod1));
                        sActSelect = sActSelect.Replace("callaza_parameter2", CALLAZA_m_SqlValue(sKod2));
                        sActSelect = sActSelect.Replace("callaza_parameter3", CALLAZA_m_SqlValue(sKod3));
                        sActSelect = sActSelect.Replace("callaza_parameter4", CALLAZA_m_SqlValue(sKod4));

                        // The first column of the first row is read as the count; an empty or
                        // non-numeric result parses to whatever the base parse returns.
                        sValue = CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(sActSelect);
                        iPocet = CALLAZA_m_ParseInt(sValue);

                        // For secondary parents, a code is saved only when no record with the same
                        // key parts exists yet.
                        if (callaza_i_clsFDZUVK != null || callaza_i_clsFDZUVKN != null || callaza_i_clsFDHKN != null)
                        {
                            if (iPocet == 0)
                            {
                                bSave = true;
                            }
                        }
                        else if (callaza_i_clsFZCIS != null)
                        {
                            // Flagged lists accept an existing code when the second count is above
                            // zero. That sets iPocetDFD and later sends the save down the update
                            // path instead of insert.
                            if (callaza_i_bPriznakCALLAZA == true)
                            {
                                if (iPocet > 0)
                                {
                                    sActSelect = callaza_i_sSelectPocetDFD.Replace("callaza_parameter1", CALLAZA_m_SqlValue(sKod1));
                                    sActSelect = sActSelect.Replace("callaza_parameter2", CALLAZA_m_SqlValue(sKod2));
                                    sActSelect = sActSelect.Replace("callaza_parameter3", CALLAZA_m_SqlValue(sKod3));
                                    sActSelect = sActSelect.Replace("callaza_parameter4", CALLAZA_m_SqlValue(sKod4));

                                    sValue = CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(sActSelect);
                                    iPocetDFD = CALLAZA_m_ParseInt(sValue);

                                    // If the second count is zero, the existing code is rejected
                                    // and the message below is shown.
                                    if (iPocetDFD > 0)
                                    {
                                        bSave = true;
                                    }
                                }
                                else
                                {
                                    bSave = true;
                                }
                            }
                            else
                            {
                                // Unflagged lists accept only codes that do not exist yet.
                                if (iPocet == 0)
                                {
                                    bSave = true;
                                }
                            }

                            if (bSave == true)
                            {
                                // XVOD additionally refuses an employee number that the CisPrac
                                // query finds. An empty employee number skips this check.
                                if (callaza_i_clsFZCIS.CALLAZA_p_KodCiselnika == "XVOD")
                                {
                                    string parEMP = CALLAZA_p_Items["CALLAZA_EEMP4"].CALLAZA_p_ValueConverted;
                                    string sUsername = "";

                                    if (parEMP != "")
                                    {
                                        sActSelect = callaza_i_sSelectCisPrac.Replace("callaza_parameter", CALLAZA_m_SqlValue(parEMP));

                                        sValue = CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(sActSelect);

                                        // A non-empty result blocks saving; the message shows the
                                        // entered number (%par1%) and the returned value (%par2%).
                                        // Because bSave is now false, the generic message further
                                        // below is also shown.
                                        if (sValue != "")
                                        {
                                            bSave = false;
                                            sUsername = sValue;

                                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_ADDCiselnik_02");
                                            callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", parEMP);
                                            callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par2%", sUsername);

                                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                                        }
                                    }
                                }
                            }
                        }

                        if (bSave == true)
                        {
                            CALLAZA_RecordResult eResult;

                            // A zero second count means a new record is inserted. A positive one
                            // means the existing record is updated instead.
                            if (iPocetDFD == 0)
                            {
                                string sPrimaryKey = "";

                                // Inserts only the changed items. The new key comes back in
                                // sPrimaryKey and is placed in the form's primary key item.
                                eResult = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordInsert(callaza_i_sUserTableName, out sPrimaryKey, CALLAZA_p_ItemsChanged, null);

                                if (eResult.CALLAZA_p_IsError == true)
                                {
                                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(eResult.CALLAZA_p_ErrorDescription, 1, "", "", "");
                                    return;
                                }
                                else
                                {
                                    // Stored so the form holds the key of the record just created.
                                    CALLAZA_p_PrimaryKeyItem.CALLAZA_p_ValueConverted = sPrimaryKey;

                                    // The list form is refreshed and set back to OK mode so it
                                    // shows the new record.
                                    if (callaza_i_clsFZCIS != null)
                                    {
                                        callaza_i_clsFZCIS.CALLAZA_m_Refresh();
                                        callaza_i_clsFZCIS.CALLAZA_m_ModeOk();
                                    }
                                    else
                                    {
                                        if (callaza_i_clsFDZUVK != null)
                                        {
                                            // Parent items are listed under keys of the form
                                            // "list:itemUID". Only entries of the current list are
                                            // handled, e.g. with list "XM" the key "XM:CX1" gives
                                            // item "CX1".
                                            foreach (DictionaryEntry dict in callaza_i_clsFDZUVK.CALLAZA_p_ItemsCiselnika)
                                            {
                                                string sUID = dict.Key.ToString();

                                                if (sUID.StartsWith(callaza_i_clsFDZUVK.CALLAZA_p_KodCiselnika + ":"))
                                                {
                                                    string sItemId = sUID.Substring(callaza_i_clsFDZUVK.CALLAZA_p_KodCiselnika.Length + 1);

                                                    // Reloads the combo's valid values so the new code
                                                    // can be chosen in the parent form.
                                                    CALLAZA_m_SetItemValidValuesDB((ComboBox)callaza_i_clsFDZUVK.CALLAZA_p_SboForm.Items.Item(sItemId).Specific, callaza_i_sSelectVV, true);

                                                    // The combo this form was opened for gets the new
                                                    // code. Other combos of the same list get back their
                                                    // stored value, unless it is empty.
                                                    if (sItemId == callaza_i_clsFDZUVK.CALLAZA_p_ItemCiselnika)
                                                    {
                                                        callaza_i_clsFDZUVK.CALLAZA_p_Items[sItemId].CALLAZA_p_ValueConverted = sKod1;
                                                    }
                                                    else
                                                    {
                                                        if (dict.Value.ToString() != "")
                                                        {
                                                            callaza_i_clsFDZUVK.CALLAZA_p_Items[sItemId].CALLAZA_p_ValueConverted = dict.Value.ToString();
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            if (callaza_i_clsFDZUVKN != null)
                                            {
                                                // Same combo reload and value selection for the
                                                // FDZUVKN parent.
                                                foreach (DictionaryEntry dict in callaza_i_clsFDZUVKN.CALLAZA_p_ItemsCiselnika)
                                                {
                                                    string sUID = dict.Key.ToString();

                                                    if (sUID.StartsWith(callaza_i_clsFDZUVKN.CALLAZA_p_KodCiselnika + ":"))
                                                    {
                                                        string sItemId = sUID.Substring(callaza_i_clsFDZUVKN.CALLAZA_p_KodCiselnika.Length + 1);

                                                        CALLAZA_m_SetItemValidValuesDB((ComboBox)callaza_i_clsFDZUVKN.CALLAZA_p_SboForm.Items.Item(sItemId).Specific, callaza_i_sSelectVV, true);

                                                        if (sItemId == callaza_i_clsFDZUVKN.CALLAZA_p_ItemCiselnika)
                                                        {
                                                            callaza_i_clsFDZUVKN.CALLAZA_p_Items[sItemId].CALLAZA_p_ValueConverted = sKod1;
                                                        }
                                                        else
                                                        {
                                                            if (dict.Value.ToString() != "")
                                                            {
                                                                callaza_i_clsFDZUVKN.CALLAZA_p_Items[sItemId].CALLAZA_p_ValueConverted = dict.Value.ToString();
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                if (callaza_i_clsFDHKN != null)
                                                {
                                                    // Same combo reload and value selection for the
                                                    // FDHKN parent.
                                                    foreach (DictionaryEntry dict in callaza_i_clsFDHKN.CALLAZA_p_ItemsCiselnika)
                                                    {
                                                        string sUID = dict.Key.ToString();

                                                        if (sUID.StartsWith(callaza_i_clsFDHKN.CALLAZA_p_KodCiselnika + ":"))
                                                        {
                                                            string sItemId = sUID.Substring(callaza_i_clsFDHKN.CALLAZA_p_KodCiselnika.Length + 1);

                                                            CALLAZA_m_SetItemValidValuesDB((ComboBox)callaza_i_clsFDHKN.CALLAZA_p_SboForm.Items.Item(sItemId).Specific, callaza_i_sSelectVV, true);

                                                            if (sItemId == callaza_i_clsFDHKN.CALLAZA_p_ItemCiselnika)
                                                            {
                                                                callaza_i_clsFDHKN.CALLAZA_p_Items[sItemId].CALLAZA_p_ValueConverted = sKod1;
                                                            }
                                                            else
                                                            {
                                                                if (dict.Value.ToString() != "")
                                                                {
                                                                    callaza_i_clsFDHKN.CALLAZA_p_Items[sItemId].CALLAZA_p_ValueConverted = dict.Value.ToString();
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }

                                // Clears the parent's ADD flag and stored ID so the next open of
                                // this form starts fresh.
                                if (callaza_i_clsFZCIS != null)
                                {
                                    callaza_i_clsFZCIS.CALLAZA_p_PressedADD = false;
                                    callaza_i_clsFZCIS.CALLAZA_p_IDCiselnik = "";
                                }
                                else
                                {
                                    if (callaza_i_clsFDZUVK != null)
                                    {
                                        // v módu OK - protože to je pouze sekundární kód d je vystaven primárnímu aby mohl existovat mimo určený číselník
                                        // ale musí existovat ještě v radě svých sourozenců
                                        if (callaza_i_clsFDZUVK.CALLAZA_p_SboForm.Mode != SAPbouiCOM.BoFormMode.fm_ADD_MODE)
                                        {
                                            callaza_i_clsFDZUVK.CALLAZA_m_ModeUpdate();
                                        }
                                    }
                                    else
                                    {
                                        if (callaza_i_clsFDZUVKN != null)
                                        {
                                            if (callaza_i_clsFDZUVKN.CALLAZA_p_SboForm.Mode != SAPbouiCOM.BoFormMode.fm_ADD_MODE)
                                            {
                                                callaza_i_clsFDZUVKN.CALLAZA_m_ModeUpdate();
                                            }
                                        }
                                        else
                                        {
                                            if (callaza_i_clsFDHKN != null)
                                            {
                                                if (callaza_i_clsFDHKN.CALLAZA_p_SboForm.Mode != SAPbouiCOM.BoFormMode.fm_ADD_MODE)
                                                {
                                                    callaza_i_clsFDHKN.CALLAZA_m_ModeUpdate();
                                                }
                                            }
                                        }
                                    }
                                }

                                // Closing here ends the add; it is reached only when the insert
                                // succeeded, because an error returns above.
                                CALLAZA_p_SboForm.Close();
                            }
                            else
                            {
                                string sPrimaryKey;

                                // Looks up the primary key of the record that already has these
                                // key parts, so the entered values are written into that record.
                                sActSelect = callaza_i_sSelectExistPolozka.Replace("callaza_parameter1", CALLAZA_m_SqlValue(sKod1));
                                sActSelect = sActSelect.Replace("callaza_parameter2", CALLAZA_m_SqlValue(sKod2));
                                sActSelect = sActSelect.Replace("callaza_parameter3", CALLAZA_m_SqlValue(sKod3));
                                sActSelect = sActSelect.Replace("callaza_parameter4", CALLAZA_m_SqlValue(sKod4));
                                sValue = CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(sActSelect);

                                sPrimaryKey = sValue;
                                CALLAZA_p_PrimaryKeyItem.CALLAZA_p_ValueConverted = sPrimaryKey;

                                // Adds U_CALLAZA_CALLAZA set to "CALLAZA" to the update, alongside
                                // the changed items.
                                CALLAZA_p_AdditiveValues.Clear();
                                CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_CALLAZA", callaza_i_sUserTableName, "U_CALLAZA_CALLAZA", "CALLAZA");

                                // Only the changed items are written to the existing record.
                                eResult = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(callaza_i_sUserTableName, CALLAZA_p_PrimaryKeyItem.CALLAZA_p_ValueConverted, CALLAZA_p_ItemsChanged, CALLAZA_p_AdditiveValues);

                                if (eResult.CALLAZA_p_IsError == true)
                                {
                                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(eResult.CALLAZA_p_ErrorDescription, 1, "", "", "");
                                    return;
                                }
                                else
                                {
                                    if (callaza_i_clsFZCIS != null)
                                    {
                                        callaza_i_clsFZCIS.CALLAZA_m_Refresh();
                                        callaza_i_clsFZCIS.CALLAZA_m_ModeOk();
                                    }
                                }

                                // Clears the parent's MODIFY flag and ID only when the parent is
                                // CALLAZA_FZCIS. Secondary parents have no such flags.
                                if (callaza_i_clsFZCIS != null)
                                {
                                    callaza_i_clsFZCIS.CALLAZA_p_PressedMODIFY = false;
                                    callaza_i_clsFZCIS.CALLAZA_p_IDCiselnik = "";
                                }

                                CALLAZA_p_SboForm.Close();
                            }
                        }
                        else
                        {
                            // Shown when the key parts are rejected as already existing. It is
                            // also shown after the XVOD employee message above.
                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_ADDCiselnik_01");

                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                        }
                    }
                }
                catch (Exception e)
                {
                    throw (e);
                }
            }
            else
            {
                // Shows the message collected by the mandatory item test.
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(sErrMsg, 1, "", "", "");
            }
        }

        /// <summary>
        /// MODIFYCiselnik
        /// </summary>
        private void CALLAZA_m_MODIFYCiselnik()
        {
            string sErrMsg = "";
            // The parent's record ID is placed in the primary key item first, because both the
            // mandatory test and the queries below use it.
            CALLAZA_p_PrimaryKeyItem.CALLAZA_p_ValueConverted = callaza_i_clsFZCIS.CALLAZA_p_IDCiselnik;

            if (CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(out sErrMsg))
            {
                try
                {
                    bool bRecordExist = true;

                    // Key parts are read the same way as in ADDCiselnik, so unused parts stay
                    // empty strings.
                    string sKod1 = CALLAZA_p_Items[callaza_i_sKodUID].CALLAZA_p_ValueConverted;
                    string sKod2 = "";
                    string sKod3 = "";
                    string sKod4 = "";

                    if (callaza_i_sKodUID2 != "")
                    {
                        sKod2 = CALLAZA_p_Items[callaza_i_sKodUID2].CALLAZA_p_ValueConverted;
                    }
                    if (callaza_i_sKodUID3 != "")
                    {
                        sKod3 = CALLAZA_p_Items[callaza_i_sKodUID3].CALLAZA_p_ValueConverted;
                    }
                    if (callaza_i_sKodUID4 != "")
                    {
                        sKod4 = CALLAZA_p_Items[callaza_i_sKodUID4].CALLAZA_p_ValueConverted;
                    }

                    // An empty first code skips the save without a message.
                    if (sKod1 != "")
                    {
                        // In this call the query also receives the current key as
                        // callaza_parameter0, so it can tell the edited record apart from others.
                        string sActSelect = callaza_i_sSelectExistPolozka.Replace("callaza_parameter0", CALLAZA_m_SqlValue(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_ValueConverted));
                        sActSelect = sActSelect.Replace("callaza_parameter1", CALLAZA_m_SqlValue(sKod1));
                        sActSelect = sActSelect.Replace("callaza_parameter2", CALLAZA_m_SqlValue(sKod2));
                        sActSelect = sActSelect.Replace("callaza_parameter3", CALLAZA_m_SqlValue(sKod3));
                        sActSelect = sActSelect.Replace("callaza_parameter4", CALLAZA_m_SqlValue(sKod4));
                        CALLAZA_DataSupply dsEx = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(sActSelect);

                        // A returned key that differs from the edited record means another record
                        // already has these key parts. Then nothing is saved and a message is
                        // shown; no rows or the same key lets the update run.
                        if (dsEx.CALLAZA_p_Rows.Count > 0 && dsEx.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value != CALLAZA_p_PrimaryKeyItem.CALLAZA_p_ValueConverted)
                        {
                            bRecordExist = false;
                            bool bUpdateUov = false;

                            // For flagged lists the second count only selects which message is
                            // shown; the update is blocked either way.
                            if (callaza_i_bPriznakCALLAZA == true)
                            {
                                sActSelect = callaza_i_sSelectPocetDFD.Replace("callaza_parameter1", CALLAZA_m_SqlValue(sKod1));
                                sActSelect = sActSelect.Replace("callaza_parameter2", CALLAZA_m_SqlValue(sKod2));
                                sActSelect = sActSelect.Replace("callaza_parameter3", CALLAZA_m_SqlValue(sKod3));
                                sActSelect = sActSelect.Replace("callaza_parameter4", CALLAZA_m_SqlValue(sKod4));
                                dsEx = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(sActSelect);

                                // A result other than "0" selects the second message text.
                                if (dsEx.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value != "0")
                                {
                                    bUpdateUov = true;
                                }
                            }

                            if (bUpdateUov == false)
                            {
                                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_MODIFYCiselnik_01");
                            }
                            else
                            {
                                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_MODIFYCiselnik_02");
                            }

                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                        }

                        // Writes all items, not only the changed ones, into the record with the
                        // parent's ID.
                        if (bRecordExist == true)
                        {
                            CALLAZA_p_AdditiveValues.Clear();
                            // Adds U_CALLAZA_ followed by the list identifier, set to the record's
                            // own primary key. E.g. for XDV record 15 it writes U_CALLAZA_XDV =
                            // 15.
                            CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_" + callaza_i_clsFZCIS.CALLAZA_p_KodCiselnika, callaza_i_sUserTableName, "U_CALLAZA_" + callaza_i_clsFZCIS.CALLAZA_p_KodCiselnika, CALLAZA_p_PrimaryKeyItem.CALLAZA_p_ValueConverted);

                            CALLAZA_RecordResult eResult = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(callaza_i_sUserTableName, CALLAZA_p_PrimaryKeyItem.CALLAZA_p_ValueConverted, CALLAZA_p_Items, CALLAZA_p_AdditiveValues);

                            if (eResult.CALLAZA_p_IsError == true)
                            {
                                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(eResult.CALLAZA_p_ErrorDescription, 1, "", "", "");
                                return;
                            }
                            else
                            {
                                // Refreshes the list form and returns it to OK mode after a
                                // successful update.
                                callaza_i_clsFZCIS.CALLAZA_m_Refresh();
                                callaza_i_clsFZCIS.CALLAZA_m_ModeOk();
                            }

                            // Clearing the flags matches ITEM_PRESSED, which calls this method
                            // only while MODIFY is set.
                            callaza_i_clsFZCIS.CALLAZA_p_PressedMODIFY = false;
                            callaza_i_clsFZCIS.CALLAZA_p_IDCiselnik = "";

                            // Closed only after a successful update; a failed update returns above
                            // with the form still open.
                            CALLAZA_p_SboForm.Close();
                        }
                    }
                }
                catch (Exception e)
                {
                    throw (e);
                }
            }
            else
            {
                // Shows the message collected by the mandatory item test.
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(sErrMsg, 1, "", "", "");
            }
        }

        private void CALLAZA_m_HandlePersonalistika()
        {
            // Registers this form as the caller before opening the menu, so code handling the
            // opened form can find it. The close handler clears it again.
            base.CALLAZA_p_CallerForm = this;
            callaza_i_bPressed_Person = true;

            // Opens the application menu item with this ID, as if the user had chosen it.
            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.ActivateMenuItem("3590");
        }

        /// <summary>
        /// Zdvojí apostrofy v hodnotě vkládané do SQL dotazu
        /// </summary>
        private string CALLAZA_m_SqlValue(string callaza_a_sValue)
        {
            // Null is returned as it is, so callers get no escaping and no exception for a null
            // value.
            if (callaza_a_sValue == null)
            {
                return callaza_a_sValue;
            }

            // Doubles each apostrophe so the value stays inside a quoted SQL literal, e.g. O'Neil
            // becomes O''Neil.
            return callaza_a_sValue.Replace("'", "''");
        }
        #endregion

        #region Methods private

        /// <summary>
        /// CALLAZA_m_SettingFormSelects
        /// </summary>
        private void CALLAZA_m_SettingFormSelects()
        {
            // Each list reads its queries by number from the form's XML source. The numbers follow
            // a pattern: the tens digit selects the list and the units digit selects the query.
            if (callaza_i_clsFZCIS != null)
            {
                switch (callaza_i_clsFZCIS.CALLAZA_p_KodCiselnika)
                {
                    // Only the flagged lists XDV, XPAL and XUO load the second count query.
                    case "XDV":
                        callaza_i_sSelectPocet = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 1);
                        callaza_i_sSelectPolozky = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 2);
                        callaza_i_sSelectExistPolozka = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 3);
                        callaza_i_sSelectPocetDFD = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 4);
                        break;
                    case "XPAL":
                        callaza_i_sSelectPocet = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 11);
                        callaza_i_sSelectPolozky = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 12);
                        callaza_i_sSelectExistPolozka = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 13);
                        callaza_i_sSelectPocetDFD = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 14);
                        break;
                    case "XUO":
                        callaza_i_sSelectPocet = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 21);
                        callaza_i_sSelectPolozky = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 22);
                        callaza_i_sSelectExistPolozka = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 23);
                        callaza_i_sSelectPocetDFD = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 24);
                        break;
                    // XVOD has no second count query but loads the NAS query and the employee
                    // query used in LoadForm and ADDCiselnik.
                    case "XVOD":
                        callaza_i_sSelectPocet = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 31);
                        callaza_i_sSelectPolozky = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 32);
                        callaza_i_sSelectExistPolozka = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 33);
                        callaza_i_sSelectNAS = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 35);
                        callaza_i_sSelectCisPrac = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 36);
                        break;
                    // XM, XUJ, XKM, XOD and XNA load only the count, load and existence queries.
                    case "XM":
                        callaza_i_sSelectPocet = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 41);
                        callaza_i_sSelectPolozky = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 42);
                        callaza_i_sSelectExistPolozka = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 43);
                        break;
                    case "XUJ":
                        callaza_i_sSelectPocet = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 51);
                        callaza_i_sSelectPolozky = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 52);
                        callaza_i_sSelectExistPolozka = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 53);
                        break;
                    case "XKM":
                        callaza_i_sSelectPocet = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 61);
                        callaza_i_sSelectPolozky = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 62);
                        callaza_i_sSelectExistPolozka = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 63);
                        break;
                    case "XOD":
                        callaza_i_sSelectPocet = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 71);
                        callaza_i_sSelectPolozky = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 72);
                        callaza_i_sSelectExistPolozka = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 73);
                        break;
                    case "XNA":
                        callaza_i_sSelectPocet = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 81);
                        callaza_i_sSelectPolozky = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 82);
                        callaza_i_sSelectExistPolozka = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 83);
                        break;
                }
            }
            else
            {
                // Secondary parents use the same query numbers as the XM and XUJ lists of
                // CALLAZA_FZCIS, plus one for the combo valid values.
                if (callaza_i_clsFDZUVK != null)
                {
                    switch (callaza_i_clsFDZUVK.CALLAZA_p_KodCiselnika)
                    {
                        case "XM":
                            callaza_i_sSelectPocet = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 41);
                            callaza_i_sSelectPolozky = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 42);
                            callaza_i_sSelectExistPolozka = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 43);
                            // Valid value query for XM, used to reload the parent's combo boxes
                            // after an insert.
                            callaza_i_sSelectVV = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 47);
                            break;
                        case "XUJ":
                            callaza_i_sSelectPocet = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 51);
                            callaza_i_sSelectPolozky = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 52);
                            callaza_i_sSelectExistPolozka = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 53);
                            callaza_i_sSelectVV = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 57);
                            break;
                    }
                }
                else
                {
                    if (callaza_i_clsFDZUVKN != null)
                    {
                        switch (callaza_i_clsFDZUVKN.CALLAZA_p_KodCiselnika)
                        {
                            case "XM":
                                callaza_i_sSelectPocet = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 41);
                                callaza_i_sSelectPolozky = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 42);
                                callaza_i_sSelectExistPolozka = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 43);
                                callaza_i_sSelectVV = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 47);
                                break;
                            case "XUJ":
                                callaza_i_sSelectPocet = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 51);
                                callaza_i_sSelectPolozky = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 52);
                                callaza_i_sSelectExistPolozka = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 53);
                                callaza_i_sSelectVV = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 57);
                                break;
                        }
                    }
                    else
                    {
                        // FDHKN loads queries only for XM, matching LoadForm, which handles only
                        // XM for this parent.
                        if (callaza_i_clsFDHKN != null)
                        {
                            switch (callaza_i_clsFDHKN.CALLAZA_p_KodCiselnika)
                            {
                                case "XM":
                                    callaza_i_sSelectPocet = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 41);
                                    callaza_i_sSelectPolozky = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 42);
                                    callaza_i_sSelectExistPolozka = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 43);
                                    callaza_i_sSelectVV = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 47);
                                    break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// CALLAZA_m_SettingParentForms
        /// </summary>
        private void CALLAZA_m_SettingParentForms()
        {
            // Without a parent object all four references stay null.
            if (base.CALLAZA_p_ParentObject != null)
            {
                // Matches the exact runtime type name, so a derived class of one of these forms
                // would not match any case.
                switch (base.CALLAZA_p_ParentObject.GetType().FullName)
                {
                    // Each match stores the parent under its own typed field; the other three stay
                    // null, which the rest of the class relies on to choose its path.
                    case "CALLAZA.AUTOMOBILY.CALLAZA_FZCIS":
                        callaza_i_clsFZCIS = (CALLAZA_FZCIS)base.CALLAZA_p_ParentObject;
                        break;
                    case "CALLAZA.AUTOMOBILY.CALLAZA_FDZUVK":
                        callaza_i_clsFDZUVK = (CALLAZA_FDZUVK)base.CALLAZA_p_ParentObject;
                        break;
                    case "CALLAZA.AUTOMOBILY.CALLAZA_FDZUVKN":
                        callaza_i_clsFDZUVKN = (CALLAZA_FDZUVKN)base.CALLAZA_p_ParentObject;
                        break;
                    case "CALLAZA.AUTOMOBILY.CALLAZA_FDHKN":
                        callaza_i_clsFDHKN = (CALLAZA_FDHKN)base.CALLAZA_p_ParentObject;
                        break;
                }
            }
        }
        #endregion
    }
}
