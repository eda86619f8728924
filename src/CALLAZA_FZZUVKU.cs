/*
 * Shows, in matrix CALLAZA_MUCT and a set of detail items, the records that two SQL selects return
 * for the CALLAZA_p_IDVozidlo of the form that opened it, either a CALLAZA_FDZUVK or a
 * CALLAZA_FDHKN. The constructor records the parent and its CALLAZA_p_KAT and reads both selects
 * from the form's XML source; the load event then fills in the placeholder, fills the data supply
 * and matrix, and uses KAT "N" to pick extra items, columns and captions. Later, clicking the
 * first matrix column moves the detail items to the clicked record.
 */
#region using
using CALLAZA.Base;
#endregion

namespace CALLAZA.AUTOMOBILY
{
    public class CALLAZA_FZZUVKU : CALLAZA.Base.Form.CALLAZA_Form
    {
        #region properties

        #region callaza_i_clsMatrix
        /// <summary>
        /// Set during load to the CALLAZA_MUCT matrix; the click handler relies on this, so clicks
        /// before load would meet a null field.
        /// </summary>
        private CALLAZA.Base.Form.CALLAZA_Matrix callaza_i_clsMatrix;
        #endregion
        #region callaza_i_clsFDZUVK
        /// <summary>
        /// Only one of this and callaza_i_clsFDHKN is set, depending on the runtime type of the
        /// parent object.
        /// </summary>
        private CALLAZA_FDZUVK callaza_i_clsFDZUVK;
        #endregion
        #region callaza_i_clsFDHKN
        private CALLAZA_FDHKN callaza_i_clsFDHKN;
        #endregion
        #region callaza_i_clsAddOn
        private CALLAZA_AddOn callaza_i_clsAddOn;
        #endregion
        #region callaza_i_sValueOfLinkedTo
        /// <summary>
        /// Exposed through CALLAZA_p_ValueOfLinkedTo; this file only stores and returns it.
        /// </summary>
        private string callaza_i_sValueOfLinkedTo = "";
        #endregion
        #region callaza_i_sFormName
        /// <summary>
        /// Key used both for focus and current-form bookkeeping on the add-on and for looking up
        /// localized captions.
        /// </summary>
        private string callaza_i_sFormName = "CALLAZA_FZZUVKU";
        #endregion
        #region callaza_i_sErrMsg
        private string callaza_i_sErrMsg = string.Empty;
        #endregion
        #region callaza_i_sKAT
        /// <summary>
        /// Copied from the parent's CALLAZA_p_KAT; "N" switches the form into the CALLAZA_FDHKN
        /// layout during load, and any other value, including empty, takes the CALLAZA_FDZUVK
        /// layout.
        /// </summary>
        private string callaza_i_sKAT = "";
        #endregion
        #region callaza_i_sSelectPolozky
        /// <summary>
        /// Select for the data supply behind the detail items, still holding the literal
        /// "callaza_parameter" placeholder until load.
        /// </summary>
        private string callaza_i_sSelectPolozky = "";
        #endregion
        #region callaza_i_sSelectMatrix
        /// <summary>
        /// Select for the matrix rows, with the same placeholder as the detail select.
        /// </summary>
        private string callaza_i_sSelectMatrix = "";
        #endregion

        #endregion

        #region construct || destruct
        /// <summary>
        /// Parent resolution must run before select loading only in the sense that both depend on a
        /// non-null parent; with a null parent the KAT and both selects stay empty strings.
        /// </summary>
        public CALLAZA_FZZUVKU(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject) : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            this.callaza_i_clsAddOn = callaza_a_clsAddOn;
            this.CALLAZA_m_SettingParentForms();
            this.CALLAZA_m_SettingFormSelects();
        }
        #endregion

        #region Methods
        #region CALLAZA_m_SettingParentForms
        /// <summary>
        /// Dispatches on the parent's full type name rather than on "is" checks, so a subclass of
        /// either parent form matches no case and leaves KAT empty.
        /// </summary>
        private void CALLAZA_m_SettingParentForms()
        {
            if (this.CALLAZA_p_ParentObject != null)
            {
                switch (this.CALLAZA_p_ParentObject.GetType().FullName)
                {
                    case "CALLAZA.AUTOMOBILY.CALLAZA_FDZUVK":
                        this.callaza_i_clsFDZUVK = (CALLAZA_FDZUVK)this.CALLAZA_p_ParentObject;
                        this.callaza_i_sKAT = this.callaza_i_clsFDZUVK.CALLAZA_p_KAT;
                        break;
                    case "CALLAZA.AUTOMOBILY.CALLAZA_FDHKN":
                        this.callaza_i_clsFDHKN = (CALLAZA_FDHKN)this.CALLAZA_p_ParentObject;
                        this.callaza_i_sKAT = this.callaza_i_clsFDHKN.CALLAZA_p_KAT;
                        break;
                    default:
                        break;
                }
            }
        }
        #endregion
        #region CALLAZA_m_SettingFormSelects
        /// <summary>
        /// Entry 1 of the SQL source feeds the detail data supply and entry 2 feeds the matrix;
        /// swapping them would bind the wrong query to each.
        /// </summary>
        private void CALLAZA_m_SettingFormSelects()
        {
            if (this.CALLAZA_p_ParentObject != null)
            {
                this.callaza_i_sSelectPolozky = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 1);
                this.callaza_i_sSelectMatrix = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 2);
            }
        }
        #endregion
        #region CALLAZA_m_EscapeSqlValue
        /// <summary>
        /// Doubles every apostrophe so the value can sit inside a single-quoted SQL literal, e.g.
        /// O'Neil becomes O''Neil; null passes through unchanged.
        /// </summary>
        private static string CALLAZA_m_EscapeSqlValue(string callaza_a_sValue)
        {
            return callaza_a_sValue == null ? null : callaza_a_sValue.Replace("'", "''");
        }
        #endregion

        #endregion

        #region Properties

        #region CALLAZA_p_AddOn

        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get
            {
                return this.callaza_i_clsAddOn;
            }
        }

        #endregion
        #region CALLAZA_p_Bussiness

        /// <summary>
        /// Resolved through the add-on each time rather than cached on the form.
        /// </summary>
        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get
            {
                return this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness;
            }
        }

        #endregion
        #region CALLAZA_p_ValueOfLinkedTo
        public string CALLAZA_p_ValueOfLinkedTo
        {
            get
            {
                return this.callaza_i_sValueOfLinkedTo;
            }
            set
            {
                this.callaza_i_sValueOfLinkedTo = value;
            }
        }
        #endregion

        #endregion

        #region Events

        #region FormLoad
        /// <summary>
        /// Loads data before the base load handler runs, so the base sees the form already filled
        /// and in OK mode.
        /// </summary>
        protected override void CALLAZA_m_FormLoadEvent()
        {
            this.CALLAZA_m_LoadForm();
            base.CALLAZA_m_FormLoadEvent();
        }
        #endregion
        #region FORM_RESIZE - BeforeActionFALSE
        /// <summary>
        /// Errors from column auto-resize are swallowed so the base resize handler is always
        /// reached and BubbleEvent is always assigned.
        /// </summary>
        protected override void CALLAZA_m_FORM_RESIZE_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            try
            {
                this.CALLAZA_p_Matrixes[this.CALLAZA_p_SboForm.Settings.MatrixUID].CALLAZA_p_SboMatrix.AutoResizeColumns();
            }
            catch { }

            base.CALLAZA_m_FORM_RESIZE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }
        #endregion
        #region FORM_ACTIVATE - BeforeActionFALSE
        /// <summary>
        /// Records this form as current on the add-on each time it is activated, so add-on level
        /// handling can tell which form is in front.
        /// </summary>
        protected override void CALLAZA_m_FORM_ACTIVATE_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            this.CALLAZA_p_AddOn.CALLAZA_p_CurrentFormName = callaza_i_sFormName;
            base.CALLAZA_m_FORM_ACTIVATE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }
        #endregion
        #region CLICK event - BeforeActionFALSE
        /// <summary>
        /// Only clicks on a data row (Row &gt; 0) in column Col0 of CALLAZA_MUCT act, and only
        /// while the form is in OK mode.
        /// </summary>
        protected override void CALLAZA_m_CLICK_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            switch (pVal.ItemUID)
            {
                case "CALLAZA_MUCT":
                    if (pVal.Row > 0 && pVal.ColUID == "Col0" && pVal.FormMode == (int)SAPbouiCOM.BoFormMode.fm_OK_MODE)
                    {
                        this.CALLAZA_p_SboForm.Freeze(true);
                        // Matrix rows are 1-based and data-supply records 0-based: clicking row 3
                        // refreshes the detail items from record 2.
                        this.CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshItemsValues((pVal.Row - 1));
                        // Re-selects the row for the record now current, guarded so SelectRow is
                        // never given a row beyond RowCount, e.g. current record 2 selects row 3
                        // only if the matrix has at least 3 rows.
                        if (this.callaza_i_clsMatrix.CALLAZA_p_SboMatrix.RowCount > 0 && this.callaza_i_clsMatrix.CALLAZA_p_SboMatrix.RowCount >= (this.CALLAZA_p_FormDataSupply.CALLAZA_p_CurrentRecord + 1))
                        {
                            this.callaza_i_clsMatrix.CALLAZA_p_SboMatrix.SelectRow((this.CALLAZA_p_FormDataSupply.CALLAZA_p_CurrentRecord + 1), true, false);
                        }
                        this.CALLAZA_p_SboForm.Freeze(false);
                        this.CALLAZA_p_SboForm.Update();
                    }
                    break;
                default:
                    break;
            }
            base.CALLAZA_m_CLICK_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }
        #endregion
        #region ITEM_PRESSED event - BeforeActionTRUE
        /// <summary>
        /// Pressing CALLAZA_NDE opens the linked Goods Issue object through the business layer
        /// before the press bubbles on.
        /// </summary>
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            switch (pVal.ItemUID)
            {
                case "CALLAZA_NDE":
                    this.CALLAZA_p_Bussiness.CALLAZA_m_LinkToBObject(this.CALLAZA_p_SboForm, pVal.ItemUID, SAPbouiCOM.BoLinkedObject.lf_GoodsIssue);
                    break;
                default:
                    break;
            }
            base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }
        #endregion

        #endregion

        #region CALLAZA_m_LoadForm
        /// <summary>
        /// Order matters: toolbar and focus are set first, then the form is frozen while the
        /// matrix, data supply and layout change, and only after unfreezing is OK mode set.
        /// </summary>
        private void CALLAZA_m_LoadForm()
        {
            // Tracks whether Freeze(true) has run so the catch block unfreezes only a form it
            // actually froze.
            bool callaza_l_bFrozen = false;
            try
            {
                base.CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);
                this.CALLAZA_p_AddOn.CALLAZA_m_SetFormFocus(this.callaza_i_sFormName, this.CALLAZA_p_Items["CALLAZA_FOCUS"]);
                this.CALLAZA_p_SboForm.Select();

                this.CALLAZA_p_SboForm.Freeze(true);
                callaza_l_bFrozen = true;

                this.callaza_i_clsMatrix = this.CALLAZA_p_Matrixes["CALLAZA_MUCT"];
                this.callaza_i_clsMatrix.CALLAZA_m_Clear();

                string callaza_l_sSelectMatrix = "";
                string callaza_l_sSelectPolozky = "";

                // KAT "N" takes the vehicle id from the CALLAZA_FDHKN parent, otherwise from the
                // CALLAZA_FDZUVK parent; the escaped id replaces every "callaza_parameter" in both
                // selects.
                if (this.callaza_i_sKAT == "N")
                {
                    callaza_l_sSelectMatrix = this.callaza_i_sSelectMatrix.Replace("callaza_parameter", CALLAZA_m_EscapeSqlValue(this.callaza_i_clsFDHKN.CALLAZA_p_IDVozidlo));
                    callaza_l_sSelectPolozky = this.callaza_i_sSelectPolozky.Replace("callaza_parameter", CALLAZA_m_EscapeSqlValue(this.callaza_i_clsFDHKN.CALLAZA_p_IDVozidlo));
                }
                else
                {
                    callaza_l_sSelectMatrix = this.callaza_i_sSelectMatrix.Replace("callaza_parameter", CALLAZA_m_EscapeSqlValue(this.callaza_i_clsFDZUVK.CALLAZA_p_IDVozidlo));
                    callaza_l_sSelectPolozky = this.callaza_i_sSelectPolozky.Replace("callaza_parameter", CALLAZA_m_EscapeSqlValue(this.callaza_i_clsFDZUVK.CALLAZA_p_IDVozidlo));
                }

                this.CALLAZA_p_FormDataSupply.CALLAZA_m_GetDataSupply(callaza_l_sSelectPolozky);
                // After loading, the data supply is moved to its last record, so the detail items
                // open on that record.
                this.CALLAZA_p_FormDataSupply.CALLAZA_m_MoveLast();

                this.callaza_i_clsMatrix.CALLAZA_m_SetMatrixFromDataSupply(callaza_l_sSelectMatrix);

                // Selects the matrix row matching the current record with the same 1-based offset
                // and bounds check as the click handler.
                if (this.callaza_i_clsMatrix.CALLAZA_p_SboMatrix.RowCount > 0 && this.callaza_i_clsMatrix.CALLAZA_p_SboMatrix.RowCount >= (this.CALLAZA_p_FormDataSupply.CALLAZA_p_CurrentRecord + 1))
                {
                    this.callaza_i_clsMatrix.CALLAZA_p_SboMatrix.SelectRow((this.CALLAZA_p_FormDataSupply.CALLAZA_p_CurrentRecord + 1), true, false);
                }

                // These five items and columns Col9 and Col10 are shown only in the KAT "N" layout
                // and hidden otherwise.
                System.Collections.ArrayList callaza_l_alItemsUID = new System.Collections.ArrayList();
                callaza_l_alItemsUID.Add("CALLAZA_LPS2");
                callaza_l_alItemsUID.Add("CALLAZA_EPS2");
                callaza_l_alItemsUID.Add("CALLAZA_LN3");
                callaza_l_alItemsUID.Add("CALLAZA_ESK3");
                callaza_l_alItemsUID.Add("CALLAZA_ELT3");
                System.Collections.ArrayList callaza_l_alColumnsUID = new System.Collections.ArrayList();
                callaza_l_alColumnsUID.Add("Col9");
                callaza_l_alColumnsUID.Add("Col10");
                if (this.callaza_i_sKAT == "N")
                {
                    this.CALLAZA_m_SwitchItemsVisible(callaza_l_alItemsUID, true);
                    this.CALLAZA_m_SwitchColumnsVisible("CALLAZA_MUCT", callaza_l_alColumnsUID, true);
                    // The CALLAZA_LPS label and the Col7 header share one localized text, key _02
                    // for the "N" layout and _01 for the other.
                    this.CALLAZA_p_Items["CALLAZA_LPS"].CALLAZA_p_SboStaticText.Caption = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_LoadForm_02");
                    this.CALLAZA_p_Matrixes["CALLAZA_MUCT"].CALLAZA_p_ColumnsMtx["Col7"].CALLAZA_p_SboColumn.TitleObject.Caption = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_LoadForm_02");
                }
                else
                {
                    this.CALLAZA_m_SwitchItemsVisible(callaza_l_alItemsUID, false);
                    this.CALLAZA_m_SwitchColumnsVisible("CALLAZA_MUCT", callaza_l_alColumnsUID, false);
                    this.CALLAZA_p_Items["CALLAZA_LPS"].CALLAZA_p_SboStaticText.Caption = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_LoadForm_01");
                    this.CALLAZA_p_Matrixes["CALLAZA_MUCT"].CALLAZA_p_ColumnsMtx["Col7"].CALLAZA_p_SboColumn.TitleObject.Caption = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_LoadForm_01");
                }

                this.CALLAZA_p_Matrixes[this.CALLAZA_p_SboForm.Settings.MatrixUID].CALLAZA_p_SboMatrix.AutoResizeColumns();
                this.CALLAZA_p_SboForm.Freeze(false);
                callaza_l_bFrozen = false;
                this.CALLAZA_p_SboForm.Update();
                base.CALLAZA_m_ModeOk();
            }
            catch (System.Exception ex)
            {
                // Unfreezes before rethrowing so a failed load does not leave the form frozen.
                if (callaza_l_bFrozen)
                {
                    this.CALLAZA_p_SboForm.Freeze(false);
                }
                throw ex;
            }
        }
        #endregion
        #region CALLAZA_m_SwitchItemsVisible
        /// <summary>
        /// Applies the visibility to each UID in order; the first item that fails stops the loop
        /// and the items after it keep their old state.
        /// </summary>
        protected void CALLAZA_m_SwitchItemsVisible(System.Collections.ArrayList callaza_a_alItemsUID, bool callaza_a_bVisible)
        {
            try
            {
                foreach (string callaza_l_sItemUID in callaza_a_alItemsUID)
                {
                    this.CALLAZA_m_SwitchItemVisible(callaza_l_sItemUID, callaza_a_bVisible);
                }
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
        }
        #endregion
        #region CALLAZA_m_SwitchItemVisible
        /// <summary>
        /// A focused item takes a different path: it is parked on pane 25 and a TAB is sent so
        /// focus leaves it, Visible is changed, then its original pane range is restored.
        /// </summary>
        protected void CALLAZA_m_SwitchItemVisible(string callaza_a_sItemUID, bool callaza_a_bVisible)
        {
            try
            {
                CALLAZA.Base.Form.CALLAZA_Item callaza_l_clsItem = this.CALLAZA_p_Items[callaza_a_sItemUID];

                if (callaza_l_clsItem.Equals(this.CALLAZA_p_FocusedItem))
                {
                    int callaza_l_iFromPaneTmp = callaza_l_clsItem.CALLAZA_p_SboItem.FromPane;
                    int callaza_l_iToPaneTmp = callaza_l_clsItem.CALLAZA_p_SboItem.ToPane;

                    callaza_l_clsItem.CALLAZA_p_SboItem.FromPane = 25;
                    callaza_l_clsItem.CALLAZA_p_SboItem.ToPane = 25;
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.SendKeys("{TAB}");

                    callaza_l_clsItem.CALLAZA_p_SboItem.Visible = callaza_a_bVisible;

                    callaza_l_clsItem.CALLAZA_p_SboItem.FromPane = callaza_l_iFromPaneTmp;
                    callaza_l_clsItem.CALLAZA_p_SboItem.ToPane = callaza_l_iToPaneTmp;
                }
                else
                {
                    callaza_l_clsItem.CALLAZA_p_SboItem.Visible = callaza_a_bVisible;
                }
            }
            catch (System.Exception ex)
            {
                // When no focused item is recorded, the failure is taken to mean the item held
                // focus; it is recorded as focused and the call is retried once through the focus
                // path, and a second failure is rethrown because FocusedItem is no longer null.
                if (this.CALLAZA_p_FocusedItem == null)
                {
                    try
                    {
                        this.CALLAZA_p_FocusedItem = this.CALLAZA_p_Items[callaza_a_sItemUID];
                        CALLAZA_m_SwitchItemVisible(callaza_a_sItemUID, callaza_a_bVisible);
                    }
                    catch (System.Exception exi)
                    {
                        throw exi;
                    }
                }
                else
                {
                    throw ex;
                }
            }
        }
        #endregion
        #region CALLAZA_m_SwitchColumnsVisible
        protected void CALLAZA_m_SwitchColumnsVisible(string callaza_a_sMatrixUID, System.Collections.ArrayList callaza_a_alColumnsUID, bool callaza_a_bVisible)
        {
            try
            {
                foreach (string callaza_l_sColumnUID in callaza_a_alColumnsUID)
                {
                    CALLAZA_m_SwitchColumnVisible(callaza_a_sMatrixUID, callaza_l_sColumnUID, callaza_a_bVisible);
                }
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
        }
        #endregion
        #region CALLAZA_m_SwitchColumnVisible
        /// <summary>
        /// A column that is selected first gets a TAB sent so the selection moves on before its
        /// Visible flag changes; unselected columns are switched directly.
        /// </summary>
        protected void CALLAZA_m_SwitchColumnVisible(string callaza_a_sMatrixUID, string callaza_a_sColumnUID, bool callaza_a_bVisible)
        {
            try
            {
                CALLAZA.Base.Form.CALLAZA_ColumnsMtx callaza_l_clsColumnsMtx = this.CALLAZA_p_Matrixes[callaza_a_sMatrixUID].CALLAZA_p_ColumnsMtx;
                if (callaza_l_clsColumnsMtx[callaza_a_sColumnUID].CALLAZA_p_SboColumn.Selected)
                {
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.SendKeys("{TAB}");
                    callaza_l_clsColumnsMtx[callaza_a_sColumnUID].CALLAZA_p_SboColumn.Visible = callaza_a_bVisible;
                }
                else
                {
                    callaza_l_clsColumnsMtx[callaza_a_sColumnUID].CALLAZA_p_SboColumn.Visible = callaza_a_bVisible;
                }
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
        }
        #endregion
    }
}
