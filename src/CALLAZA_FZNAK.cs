/*
 * Drives a popup form that lists documents for a parent form and hands the chosen row back to it.
 * The constructor recognises the parent by its runtime type, copies its KAT value and loads three
 * SQL templates. On form load each template is filled from the parent's CALLAZA_p_NakParams and
 * loaded into the CALLAZA_MDOK matrix. A click in column Col0 stores the chosen row in a field
 * that the OK button, the CALLAZA_NDE link button and double-click all read. OK writes seven cells
 * of that row into the parent's items and refreshes the parent, while double-click and CALLAZA_NDE
 * open the document whose type is taken from Col3.
 */
using System;
using CALLAZA.Base;
using CALLAZA.Base.Form;
using CALLAZA.Base.AddOn;

namespace CALLAZA.AUTOMOBILY
{
    /// <summary>
    /// Every parent-dependent step branches on callaza_i_sKAT being "N": that branch uses the
    /// CALLAZA_FDZUVKN reference and every other value the CALLAZA_FDZUVK one, so the KAT value and
    /// the parent type must agree.
    /// </summary>
    public class CALLAZA_FZNAK : CALLAZA_Form
    {
        // Globalne premenne
        private int callaza_i_iRiadok = 0;

        // Reference na parent formu
        private CALLAZA_FDZUVK callaza_i_clsFDZUVK;
        /// <summary>
        /// Only the field matching the parent's type is set; the other stays null.
        /// </summary>
        private CALLAZA_FDZUVKN callaza_i_clsFDZUVKN;

        // Privatne property
        private CALLAZA_AddOn callaza_i_clsAddOn = null;

        /// <summary>
        /// Used as the form key when the add-on sets the focus item.
        /// </summary>
        private string callaza_i_sFormName = "CALLAZA_FZNAK";
        private string callaza_i_sErrMsg = string.Empty; // Sem si zapisujem priebedne spravy o chybe (docasna)

        /// <summary>
        /// Copied from the parent in the constructor and not changed anywhere in this class; "N"
        /// selects the CALLAZA_FDZUVKN path.
        /// </summary>
        private string callaza_i_sKAT = "";
        /// <summary>
        /// Three SQL templates, each with placeholders callaza_parameter1..3, filled when the form
        /// loads.
        /// </summary>
        private string callaza_i_sSelectNakDok18 = "";
        private string callaza_i_sSelectNakDok20 = "";
        private string callaza_i_sSelectNakDok59 = "";

        #region --- Konstruktor, Deklaracie, Property ---

        public CALLAZA_FZNAK(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject) : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            callaza_i_clsAddOn = callaza_a_clsAddOn;
            // Runs in the constructor so the parent references and KAT are in place before any
            // form event reads them.
            CALLAZA_m_SettingParentObjects();
            // Must follow the add-on assignment, because CALLAZA_p_Bussiness reaches the business
            // object through CALLAZA_p_AddOn.
            CALLAZA_m_SettingFormSelects();
        }

        /**
         * \brief Nastavenie parent objektov
         * \date 04.08.2010
         * \version 1.3.0
         */
        private void CALLAZA_m_SettingParentObjects()
        {
            // A null parent, or one of any other type, leaves both references null and KAT empty,
            // so this form works only with one of the two parent types.
            if (CALLAZA_p_ParentObject != null)
            {
                // Matching is by the full type name as a string, so renaming or moving either
                // parent class makes neither case match.
                switch (CALLAZA_p_ParentObject.GetType().FullName)
                {
                    // ZUV
                    case "CALLAZA.AUTOMOBILY.CALLAZA_FDZUVK":
                        callaza_i_clsFDZUVK = (CALLAZA_FDZUVK)CALLAZA_p_ParentObject;
                        callaza_i_sKAT = callaza_i_clsFDZUVK.CALLAZA_p_KAT;
                        break;

                    // ZUV North
                    case "CALLAZA.AUTOMOBILY.CALLAZA_FDZUVKN":
                        callaza_i_clsFDZUVKN = (CALLAZA_FDZUVKN)CALLAZA_p_ParentObject;
                        callaza_i_sKAT = callaza_i_clsFDZUVKN.CALLAZA_p_KAT;
                        break;
                }
            }
        }

        /**
        * \brief Nastavenie selectov specialne pre tuto formu
        * \date 04.08.2010
        * \version 1.3.0
        */
        private void CALLAZA_m_SettingFormSelects()
        {
            // Templates 1 to 3 come from this form's own SQL source file and keep that order in
            // the fields.
            callaza_i_sSelectNakDok18 = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 1);   // Select CPOT, EDE, EDOK
            callaza_i_sSelectNakDok20 = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 2);   // Select EPDE, EPDN
            callaza_i_sSelectNakDok59 = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 3);   // Select EPLN, EPL, EPSK
        }

        /// <summary>
        /// Referencia na hlavny objekt zo struktury CALLAZA
        /// </summary>
        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get
            {
                return callaza_i_clsAddOn;
            }
        }

        /// <summary>
        /// Referencia na objekt, ktory obsahuje business logiku z AddOnu
        /// </summary>
        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get
            {
                return (CALLAZA_p_AddOn.CALLAZA_p_Bussiness);
            }
        }

        /// <summary>
        /// Id vybrateho riadka
        /// </summary>
        public int CALLAZA_p_Riadok
        {
            // One-based matrix row last clicked in Col0; 0 means none yet, and OK and CALLAZA_NDE
            // do nothing until it is set.
            get
            {
                return callaza_i_iRiadok;
            }
            set
            {
                callaza_i_iRiadok = value;
            }
        }

        #endregion

        #region --- Udalosti pre CALLAZA_Form ---

        protected override void CALLAZA_m_FormLoadEvent()
        {
            // Zmena vzheladu, je potrebne ju robit v tejto udalosti
            CALLAZA_m_LoadForm();

            // Nastavi vsetky zakladne vlastnosti, ktore su popisane v interface
            base.CALLAZA_m_FormLoadEvent();
        }

        protected override void CALLAZA_m_FORM_RESIZE_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            try
            {
                // Resizes the matrix named in the form settings; any failure, such as no matrix
                // under that UID, is ignored so the event still reaches the base handler.
                CALLAZA_p_Matrixes[CALLAZA_p_SboForm.Settings.MatrixUID].CALLAZA_p_SboMatrix.AutoResizeColumns();
            }
            catch
            {
            }

            base.CALLAZA_m_FORM_RESIZE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_CLICK_BeforeActionTRUE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            switch (pVal.ItemUID)
            {
                case "CALLAZA_MDOK":
                    {
                        // Only clicks on a data row in column Col0 change the chosen row; clicks
                        // elsewhere keep the previous choice.
                        if (pVal.Row > 0 && pVal.ColUID == "Col0")
                        {
                            callaza_i_iRiadok = pVal.Row;
                        }
                        break;
                    }
            }

            base.CALLAZA_m_CLICK_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_DOUBLE_CLICK_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            switch (pVal.ItemUID)
            {
                case "CALLAZA_MDOK":
                    {
                        if (pVal.Row > 0 && pVal.ColUID == "Col0")
                        {
                            callaza_i_iRiadok = pVal.Row;
                            // Col9 of the double-clicked row is written into CALLAZA_EDE before
                            // CALLAZA_NDE is clicked, so that item holds this row's value when the
                            // link button fires.
                            string callaza_l_sDocEntry = ((CALLAZA_Matrix)(CALLAZA_p_Matrixes[pVal.ItemUID])).CALLAZA_m_GetCellValue("Col9", pVal.Row);
                            CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(CALLAZA_p_SboForm, "CALLAZA_EDE", callaza_l_sDocEntry);
                            string callaza_l_sDocEntry_test = CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(CALLAZA_p_SboForm, "CALLAZA_EDE").ToString();
                            // The CALLAZA_NDE case of the ITEM_PRESSED handler below picks the
                            // document type from Col3 of the row stored just above.
                            CALLAZA_m_ModeOk();
                            CALLAZA_p_Items["CALLAZA_NDE"].CALLAZA_m_Click();
                        }
                        break;
                    }
            }


            base.CALLAZA_m_DOUBLE_CLICK_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            switch (pVal.ItemUID)
            {
                // TLACITKO OK
                case "1":
                    {
                        // Copies data only when a row was chosen and is still selected in the
                        // matrix; otherwise OK passes straight to the base handler with nothing
                        // copied.
                        if (callaza_i_iRiadok > 0)
                        {
                            CALLAZA_Matrix callaza_l_Matrix = CALLAZA_p_Matrixes["CALLAZA_MDOK"];
                            if (callaza_l_Matrix.CALLAZA_p_SboMatrix.IsRowSelected(callaza_i_iRiadok))
                            {
                                // Cell-to-item mapping: Col10 to CALLAZA_EDOK, Col3 to
                                // CALLAZA_CPOT, Col9 to CALLAZA_EPDE, Col2 to CALLAZA_EPDN, Col11
                                // to CALLAZA_EPLN, Col7 to CALLAZA_EPL and Col8 to CALLAZA_EPSK.
                                string callaza_l_sEDOK = callaza_l_Matrix.CALLAZA_m_GetCellValue("Col10", callaza_i_iRiadok);    //ED - doklad
                                string callaza_l_sCPOT = callaza_l_Matrix.CALLAZA_m_GetCellValue("Col3", callaza_i_iRiadok);     // CP - doklad
                                string callaza_l_sEDE = callaza_l_Matrix.CALLAZA_m_GetCellValue("Col9", callaza_i_iRiadok);      // ED uvoz
                                string callaza_l_sEDN = callaza_l_Matrix.CALLAZA_m_GetCellValue("Col2", callaza_i_iRiadok);      // ED - dodaci list
                                string callaza_l_sEPLN = callaza_l_Matrix.CALLAZA_m_GetCellValue("Col11", callaza_i_iRiadok);    // EP - drzba
                                string callaza_l_sEPL = callaza_l_Matrix.CALLAZA_m_GetCellValue("Col7", callaza_i_iRiadok);      // Polozka
                                string callaza_l_sEPSK = callaza_l_Matrix.CALLAZA_m_GetCellValue("Col8", callaza_i_iRiadok);     // EP - zaradenie

                                // Both branches write the same seven parent items; only the target
                                // parent form differs.
                                if (callaza_i_sKAT == "N")
                                {
                                    CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(callaza_i_clsFDZUVKN.CALLAZA_p_SboForm, "CALLAZA_EDOK", callaza_l_sEDOK);
                                    CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(callaza_i_clsFDZUVKN.CALLAZA_p_SboForm, "CALLAZA_CPOT", callaza_l_sCPOT);
                                    CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(callaza_i_clsFDZUVKN.CALLAZA_p_SboForm, "CALLAZA_EPDE", callaza_l_sEDE);
                                    CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(callaza_i_clsFDZUVKN.CALLAZA_p_SboForm, "CALLAZA_EPDN", callaza_l_sEDN);
                                    CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(callaza_i_clsFDZUVKN.CALLAZA_p_SboForm, "CALLAZA_EPLN", callaza_l_sEPLN);
                                    CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(callaza_i_clsFDZUVKN.CALLAZA_p_SboForm, "CALLAZA_EPL", callaza_l_sEPL);
                                    CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(callaza_i_clsFDZUVKN.CALLAZA_p_SboForm, "CALLAZA_EPSK", callaza_l_sEPSK);

                                    // Each branch ends by calling Update on the parent form it has
                                    // just written to.
                                    callaza_i_clsFDZUVKN.CALLAZA_p_SboForm.Update();
                                }
                                else
                                {
                                    CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(callaza_i_clsFDZUVK.CALLAZA_p_SboForm, "CALLAZA_EDOK", callaza_l_sEDOK);
                                    CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(callaza_i_clsFDZUVK.CALLAZA_p_SboForm, "CALLAZA_CPOT", callaza_l_sCPOT);
                                    CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(callaza_i_clsFDZUVK.CALLAZA_p_SboForm, "CALLAZA_EPDE", callaza_l_sEDE);
                                    CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(callaza_i_clsFDZUVK.CALLAZA_p_SboForm, "CALLAZA_EPDN", callaza_l_sEDN);
                                    CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(callaza_i_clsFDZUVK.CALLAZA_p_SboForm, "CALLAZA_EPLN", callaza_l_sEPLN);
                                    CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(callaza_i_clsFDZUVK.CALLAZA_p_SboForm, "CALLAZA_EPL", callaza_l_sEPL);
                                    CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(callaza_i_clsFDZUVK.CALLAZA_p_SboForm, "CALLAZA_EPSK", callaza_l_sEPSK);

                                    callaza_i_clsFDZUVK.CALLAZA_p_SboForm.Update();
                                }
                            }
                        }
                        
                        break;
                    }

                // TLACITKO  - NAKLADNE ZABEZPECENIE
                case "CALLAZA_NDE":
                    {
                        // Without a chosen row the button does nothing here.
                        if (callaza_i_iRiadok > 0)
                        {
                            string callaza_l_sDocTyp = ((CALLAZA_Matrix)(CALLAZA_p_Matrixes["CALLAZA_MDOK"])).CALLAZA_m_GetCellValue("Col3", callaza_i_iRiadok);
                            // The Col3 code selects the link type: "18" a purchase invoice, "20" a
                            // goods receipt PO, "59" a goods receipt; any other code opens
                            // nothing.
                            switch (callaza_l_sDocTyp)
                            {
                                case "18":
                                    CALLAZA_p_Bussiness.CALLAZA_m_LinkToBObject(CALLAZA_p_SboForm, pVal.ItemUID, SAPbouiCOM.BoLinkedObject.lf_PurchaseInvoice);
                                    break;

                                case "20":
                                    CALLAZA_p_Bussiness.CALLAZA_m_LinkToBObject(CALLAZA_p_SboForm, pVal.ItemUID, SAPbouiCOM.BoLinkedObject.lf_GoodsReceiptPO);
                                    break;

                                case "59":
                                    CALLAZA_p_Bussiness.CALLAZA_m_LinkToBObject(CALLAZA_p_SboForm, pVal.ItemUID, SAPbouiCOM.BoLinkedObject.lf_GoodsReceipt);
                                    break;
                            }
                        }
                        break;
                    }
            }

            base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }

        #endregion

        #region --- Privatne formulove procedury ---

        private void CALLAZA_m_LoadForm()
        {
            try
            {
                // All six toolbar flags are switched off while this form is shown.
                CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);

                CALLAZA_p_AddOn.CALLAZA_m_SetFormFocus(callaza_i_sFormName, CALLAZA_p_Items["CALLAZA_FOCUS"]);

                #region NAKLADNE DOKLADY

                CALLAZA_Matrix callaza_l_Matrix = CALLAZA_p_Matrixes["CALLAZA_MDOK"];

                string callaza_l_sSelect;

                // On the "N" path CALLAZA_EECV is filled from NakParams[3] of the CALLAZA_FDZUVKN
                // parent; the other path takes CALLAZA_p_ECV of the CALLAZA_FDZUVK parent's
                // CALLAZA_p_ParentFormZUV.
                if (callaza_i_sKAT == "N")
                {
                    CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(CALLAZA_p_SboForm, "CALLAZA_EECV", callaza_i_clsFDZUVKN.CALLAZA_p_NakParams[3].ToString());


                    #region NAKLADNA NA PREVZATIE - DODACI LIST POLOZKY

                    // Each template gets NakParams[0], [1] and [2] in that order through
                    // CALLAZA_m_SqlText, so embedded single quotes are doubled; this path needs at
                    // least four entries, the other path three.
                    callaza_l_sSelect = callaza_i_sSelectNakDok18.Replace("callaza_parameter1", CALLAZA_m_SqlText(callaza_i_clsFDZUVKN.CALLAZA_p_NakParams[0]));
                    callaza_l_sSelect = callaza_l_sSelect.Replace("callaza_parameter2", CALLAZA_m_SqlText(callaza_i_clsFDZUVKN.CALLAZA_p_NakParams[1]));
                    callaza_l_sSelect = callaza_l_sSelect.Replace("callaza_parameter3", CALLAZA_m_SqlText(callaza_i_clsFDZUVKN.CALLAZA_p_NakParams[2]));
                    // All three selects go into the same CALLAZA_MDOK matrix, in the order
                    // NakDok18, NakDok20, NakDok59; what happens to rows already loaded is up to
                    // CALLAZA_m_SetMatrixFromDataSupply.
                    callaza_l_Matrix.CALLAZA_m_SetMatrixFromDataSupply(callaza_l_sSelect);

                    #endregion

                    #region NAKLADNA HLAVICKA ZAMESTNANIE

                    callaza_l_sSelect = callaza_i_sSelectNakDok20.Replace("callaza_parameter1", CALLAZA_m_SqlText(callaza_i_clsFDZUVKN.CALLAZA_p_NakParams[0]));
                    callaza_l_sSelect = callaza_l_sSelect.Replace("callaza_parameter2", CALLAZA_m_SqlText(callaza_i_clsFDZUVKN.CALLAZA_p_NakParams[1]));
                    callaza_l_sSelect = callaza_l_sSelect.Replace("callaza_parameter3", CALLAZA_m_SqlText(callaza_i_clsFDZUVKN.CALLAZA_p_NakParams[2]));
                    callaza_l_Matrix.CALLAZA_m_SetMatrixFromDataSupply(callaza_l_sSelect);

                    #endregion

                    #region NAKLADNA NA PREVZATIE - DRZBA POLOZKY

                    callaza_l_sSelect = callaza_i_sSelectNakDok59.Replace("callaza_parameter1", CALLAZA_m_SqlText(callaza_i_clsFDZUVKN.CALLAZA_p_NakParams[0]));
                    callaza_l_sSelect = callaza_l_sSelect.Replace("callaza_parameter2", CALLAZA_m_SqlText(callaza_i_clsFDZUVKN.CALLAZA_p_NakParams[1]));
                    callaza_l_sSelect = callaza_l_sSelect.Replace("callaza_parameter3", CALLAZA_m_SqlText(callaza_i_clsFDZUVKN.CALLAZA_p_NakParams[2]));
                    callaza_l_Matrix.CALLAZA_m_SetMatrixFromDataSupply(callaza_l_sSelect);

                    #endregion
                }
                else
                {
                    CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(CALLAZA_p_SboForm, "CALLAZA_EECV", callaza_i_clsFDZUVK.CALLAZA_p_ParentFormZUV.CALLAZA_p_ECV);


                    #region NAKLADNA NA PREVZATIE - DODACI LIST POLOZKY

                    callaza_l_sSelect = callaza_i_sSelectNakDok18.Replace("callaza_parameter1", CALLAZA_m_SqlText(callaza_i_clsFDZUVK.CALLAZA_p_NakParams[0]));
                    callaza_l_sSelect = callaza_l_sSelect.Replace("callaza_parameter2", CALLAZA_m_SqlText(callaza_i_clsFDZUVK.CALLAZA_p_NakParams[1]));
                    callaza_l_sSelect = callaza_l_sSelect.Replace("callaza_parameter3", CALLAZA_m_SqlText(callaza_i_clsFDZUVK.CALLAZA_p_NakParams[2]));
                    callaza_l_Matrix.CALLAZA_m_SetMatrixFromDataSupply(callaza_l_sSelect);

                    #endregion

                    #region NAKLADNA HLAVICKA ZAMESTNANIE

                    callaza_l_sSelect = callaza_i_sSelectNakDok20.Replace("callaza_parameter1", CALLAZA_m_SqlText(callaza_i_clsFDZUVK.CALLAZA_p_NakParams[0]));
                    callaza_l_sSelect = callaza_l_sSelect.Replace("callaza_parameter2", CALLAZA_m_SqlText(callaza_i_clsFDZUVK.CALLAZA_p_NakParams[1]));
                    callaza_l_sSelect = callaza_l_sSelect.Replace("callaza_parameter3", CALLAZA_m_SqlText(callaza_i_clsFDZUVK.CALLAZA_p_NakParams[2]));
                    callaza_l_Matrix.CALLAZA_m_SetMatrixFromDataSupply(callaza_l_sSelect);

                    #endregion

                    #region NAKLADNA NA PREVZATIE - DRZBA POLOZKY

                    callaza_l_sSelect = callaza_i_sSelectNakDok59.Replace("callaza_parameter1", CALLAZA_m_SqlText(callaza_i_clsFDZUVK.CALLAZA_p_NakParams[0]));
                    callaza_l_sSelect = callaza_l_sSelect.Replace("callaza_parameter2", CALLAZA_m_SqlText(callaza_i_clsFDZUVK.CALLAZA_p_NakParams[1]));
                    callaza_l_sSelect = callaza_l_sSelect.Replace("callaza_parameter3", CALLAZA_m_SqlText(callaza_i_clsFDZUVK.CALLAZA_p_NakParams[2]));
                    callaza_l_Matrix.CALLAZA_m_SetMatrixFromDataSupply(callaza_l_sSelect);

                    #endregion
                }

                // Selection mode is set after all data is loaded, then the settings matrix is
                // resized; unlike in the resize event, a failure here is rethrown.
                callaza_l_Matrix.CALLAZA_m_SelectionModeAuto();
                CALLAZA_p_Matrixes[CALLAZA_p_SboForm.Settings.MatrixUID].CALLAZA_p_SboMatrix.AutoResizeColumns();

                #endregion

                // Ends in OK mode, the same mode the double-click handler sets before its button
                // click.
                CALLAZA_m_ModeOk();

            }
            catch (Exception callaza_p_clsExc)
            {
                throw callaza_p_clsExc;
            }
        }

        /// <summary>
        /// Doubles single quotes so the value can sit inside a quoted SQL literal; the value must
        /// not be null because ToString is called on it.
        /// </summary>
        private static string CALLAZA_m_SqlText(object callaza_a_oValue)
        {
            return callaza_a_oValue.ToString().Replace("'", "''");
        }

        #endregion
    }
}
