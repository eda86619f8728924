/*
 * Runs a single-record settings form on top of CALLAZA_Form and reacts to the SAP item events that
 * the base class routes to it. The constructor loads two SQL texts. On load, the first query reads
 * the record, and if it returns no rows a new one is created. Combo and validate events flag the
 * items that changed. Pressing item "1" in form mode 2 checks the mandatory items and the length
 * rule, then writes the changed items and reloads. When the parent form is a CALLAZA_FDZUVK,
 * changes to four watched combos are carried through a two-flag handshake, and on close the user
 * may be asked to close that parent. The folder dialog runs on its own STA thread, and a shared
 * flag blocks closing the form until it finishes.
 */
using CALLAZA.Base;
using CALLAZA.Base.DataSupply;
using CALLAZA.Base.Form;
using CALLAZA.Base.Record;
using System;
using System.Collections;
using System.Threading;
namespace CALLAZA.AUTOMOBILY
{
    /// <summary>
    /// Overrides the CALLAZA_Form event hooks and calls the base handler after its own work in each
    /// of them.
    /// </summary>
    public class CALLAZA_FDNAS : CALLAZA_Form
    {
        private CALLAZA_AddOn callaza_i_clsAddOn;

        /// <summary>
        /// Set only when the parent object's type name matches CALLAZA_FDZUVK; otherwise null, and
        /// the watched-combo logic stays inactive.
        /// </summary>
        private CALLAZA_FDZUVK callaza_i_clsFDZUVK;

        /// <summary>
        /// Becomes true when a combo in callaza_i_alFDZUVK changes, and is cleared again by a
        /// successful save.
        /// </summary>
        private bool callaza_i_bFDZUVK;

        /// <summary>
        /// Set by a successful save that followed a watched-combo change; it is read on close to
        /// decide whether to offer closing the parent form.
        /// </summary>
        private bool callaza_i_bFDZUVKok;

        /// <summary>
        /// True while the folder dialog thread runs; the before-close handler reads it to cancel
        /// closing.
        /// </summary>
        private bool callaza_i_bThread;

        /// <summary>
        /// User table name passed to the record establish, update and delete calls, always together
        /// with the primary key item's value.
        /// </summary>
        private string callaza_i_sUserTableName = "CALLAZA_ANAS";

        private string callaza_i_sFormName = "CALLAZA_FDNAS";

        private string callaza_i_sErrMsg = string.Empty;

        /// <summary>
        /// Item UIDs of the combos whose change should mark callaza_i_bFDZUVK; left empty unless
        /// the parent is a CALLAZA_FDZUVK.
        /// </summary>
        private ArrayList callaza_i_alFDZUVK = new ArrayList();

        /// <summary>
        /// SQL text read from the form's XML source, entry 1, and used by CALLAZA_m_LoadForm to
        /// fetch the record.
        /// </summary>
        private string callaza_i_sSelectNastavenia = "";

        /// <summary>
        /// SQL text from entry 2, whose first column of the first row gives the number length
        /// checked in CALLAZA_m_ValidateNastavenie.
        /// </summary>
        private string callaza_i_sSelectDlzkyUF = "";

        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get
            {
                return this.callaza_i_clsAddOn;
            }
        }

        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get
            {
                return this.callaza_i_clsAddOn.CALLAZA_p_Bussiness;
            }
        }

        public CALLAZA_FDNAS(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject) : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            this.callaza_i_clsAddOn = callaza_a_clsAddOn;
            if (base.CALLAZA_p_ParentObject != null)
            {
                // The parent is recognised by its full type name as a string, so only that exact
                // type matches, not subclasses.
                string fullName = base.CALLAZA_p_ParentObject.GetType().FullName;
                if (fullName != null)
                {
                    if (fullName == "CALLAZA.AUTOMOBILY.CALLAZA_FDZUVK")
                    {
                        this.callaza_i_clsFDZUVK = (CALLAZA_FDZUVK)base.CALLAZA_p_ParentObject;
                        this.callaza_i_alFDZUVK.Add("CALLAZA_CVODZ");
                        this.callaza_i_alFDZUVK.Add("CALLAZA_CKSPV");
                        this.callaza_i_alFDZUVK.Add("CALLAZA_CKSL");
                        this.callaza_i_alFDZUVK.Add("CALLAZA_CNSN");
                    }
                }
            }
            // Both queries are loaded once here, so later refreshes reuse the same SQL text.
            this.callaza_i_sSelectNastavenia = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 1);
            this.callaza_i_sSelectDlzkyUF = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 2);
        }

        protected override void CALLAZA_m_FormLoadEvent()
        {
            // Items are filled and enabled before the base load handler runs.
            this.CALLAZA_m_LoadForm();
            base.CALLAZA_m_FormLoadEvent();
        }

        protected override void CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            try
            {
                if (pVal.ItemChanged)
                {
                    // Marks the item so that it is included in CALLAZA_p_ItemsChanged when the
                    // record is updated.
                    base.CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged = true;
                    if (this.callaza_i_clsFDZUVK != null && !this.callaza_i_bFDZUVK && this.callaza_i_alFDZUVK.Contains(pVal.ItemUID))
                    {
                        this.callaza_i_bFDZUVK = true;
                    }
                    // Same enable rule as in CALLAZA_m_LoadForm: the two edit fields are enabled
                    // only while CALLAZA_CNSN converts to "Y".
                    if (pVal.ItemUID == "CALLAZA_CNSN")
                    {
                        base.CALLAZA_p_Items["CALLAZA_EDODN"].CALLAZA_p_SboItem.Enabled = (base.CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueConverted == "Y");
                        base.CALLAZA_p_Items["CALLAZA_EDDON"].CALLAZA_p_SboItem.Enabled = (base.CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueConverted == "Y");
                    }
                }
            }
            catch
            {
            }
            // Any exception above is swallowed, so the base handler always runs and sets
            // BubbleEvent.
            base.CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_VALIDATE_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            try
            {
                if (pVal.ItemChanged)
                {
                    // Edit fields are flagged the same way as combos, so typed changes also reach
                    // the update.
                    base.CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged = true;
                }
            }
            catch
            {
            }
            base.CALLAZA_m_VALIDATE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            bool failed = false;
            try
            {
                string itemUID = pVal.ItemUID;
                if (itemUID != null)
                {
                    // Item "1" saves only in update mode. The save runs before the base handler,
                    // so the record is written even if validation fails and only a message box
                    // appears.
                    if (itemUID != "1")
                    {
                        if (itemUID == "CALLAZA_BSAP")
                        {
                            this.CALLAZA_m_CommonSettings();
                        }
                    }
                    else if (pVal.FormMode == (int)SAPbouiCOM.BoFormMode.fm_UPDATE_MODE)
                    {
                        this.CALLAZA_m_AktualizujNastavenie();
                    }
                }
            }
            catch (Exception ex)
            {
                failed = true;
                base.CALLAZA_p_SboApplication.MessageBox(base.CALLAZA_p_FormName + ".CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE :: " + ex.Message, 1, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel, "", "");
            }
            base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
            if (failed)
            {
                BubbleEvent = false;
            }
        }

        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            try
            {
                string itemUID = pVal.ItemUID;
                if (itemUID != null)
                {
                    if (itemUID == "CALLAZA_BOUT")
                    {
                        // Runs after the action rather than before it, and starts the dialog
                        // thread without waiting for it.
                        this.CALLAZA_m_SetFolder();
                    }
                }
            }
            catch
            {
            }
            base.CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_FORM_CLOSE_BeforeActionTRUE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            BubbleEvent = true;
            try
            {
                if (this.callaza_i_bThread)
                {
                    // Cancelling here also skips the base handler, so the form stays open until
                    // the dialog thread clears the flag.
                    BubbleEvent = false;
                }
            }
            catch
            {
            }
            if (BubbleEvent)
            {
                base.CALLAZA_m_FORM_CLOSE_BeforeActionTRUE(ref pVal, out BubbleEvent);
            }
        }

        protected override void CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            try
            {
                // A record created by CALLAZA_m_LoadForm during this session is deleted again by
                // its primary key when the form closes.
                if (base.CALLAZA_p_FormDataProcess.CALLAZA_p_RecordOnlyEstablished)
                {
                    base.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordDelete(this.callaza_i_sUserTableName, base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
                }
                if (this.callaza_i_bFDZUVKok)
                {
                    this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_FORM_CLOSE_BeforeActionFALSE_01");
                    // Answer 1 is the first button, the yes text; it closes the parent
                    // CALLAZA_FDZUVK form.
                    if (this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageYes, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageNo, "") == 1)
                    {
                        this.callaza_i_clsFDZUVK.CALLAZA_p_SboForm.Close();
                    }
                }
            }
            catch
            {
            }
            base.CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        private void CALLAZA_m_LoadForm()
        {
            try
            {
                // All six toolbar icons are switched off, since the form works on one record only.
                base.CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);
                base.CALLAZA_p_FormDataSupply.CALLAZA_m_GetDataSupply(this.callaza_i_sSelectNastavenia);
                if (base.CALLAZA_p_FormDataSupply.CALLAZA_p_RecordCount == 0)
                {
                    string newKey = "";
                    // The new key comes back through the out parameter. If creation fails, the
                    // primary key item keeps its previous value and only an error box is shown.
                    CALLAZA_RecordResult recordResult = base.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordEstablish(this.callaza_i_sUserTableName, out newKey, null, null);
                    if (!recordResult.CALLAZA_p_IsError)
                    {
                        base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value = newKey;
                    }
                    else
                    {
                        this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(recordResult.CALLAZA_p_ErrorDescription, 1, "", "", "");
                    }
                }
                else
                {
                    // Fills the items from row 0; any further rows are ignored.
                    base.CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshItemsValues(0);
                }
                if (!base.CALLAZA_p_SboForm.Selected)
                {
                    base.CALLAZA_p_SboForm.Select();
                }
                base.CALLAZA_p_Items["CALLAZA_EDODN"].CALLAZA_p_SboItem.Enabled = (base.CALLAZA_p_Items["CALLAZA_CNSN"].CALLAZA_p_ValueConverted == "Y");
                base.CALLAZA_p_Items["CALLAZA_EDDON"].CALLAZA_p_SboItem.Enabled = (base.CALLAZA_p_Items["CALLAZA_CNSN"].CALLAZA_p_ValueConverted == "Y");
                // The active item is set and CALLAZA_m_ModeOk is called after all values are
                // filled, so the loaded values leave the form in OK mode.
                base.CALLAZA_p_SboForm.ActiveItem = "CALLAZA_EDOD";
                base.CALLAZA_m_ModeOk();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private void CALLAZA_m_AktualizujNastavenie()
        {
            // The steps run in a fixed order: mandatory items, length rule, update, flag and
            // report handling, then reload. Any failed step stops the ones after it, except the
            // reload.
            string errorMessage = "";
            if (base.CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(out errorMessage))
            {
                if (this.CALLAZA_m_ValidateNastavenie())
                {
                    CALLAZA_RecordResult recordResult = base.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(this.callaza_i_sUserTableName, base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value, base.CALLAZA_p_ItemsChanged, null);
                    if (recordResult.CALLAZA_p_IsError)
                    {
                        this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(recordResult.CALLAZA_p_ErrorDescription, 1, "", "", "");
                    }
                    else
                    {
                        // Moves the pending watched-combo change into callaza_i_bFDZUVKok, the
                        // flag the close handler reads.
                        if (this.callaza_i_bFDZUVK)
                        {
                            this.callaza_i_bFDZUVKok = true;
                            this.callaza_i_bFDZUVK = false;
                        }
                        // Reports are refreshed only when the output-folder item was flagged as
                        // changed and the update succeeded.
                        if (base.CALLAZA_p_Items["CALLAZA_EOUT"].CALLAZA_p_ValueChanged)
                        {
                            this.CALLAZA_p_AddOn.CALLAZA_m_HandleUserReports();
                        }
                    }
                    // The reload runs after both a failed and a successful update, so the form
                    // shows the stored values either way.
                    base.CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshDataSupply();
                    base.CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshItemsValues(0);
                }
            }
            else
            {
                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(errorMessage, 1, "", "", "");
            }
        }

        /// <summary>
        /// Passes when length(CALLAZA_ESK1) + stored number length + length(CALLAZA_ESK2) &lt;= 20.
        /// For example, 3 + 10 + 5 = 18 passes, while 3 + 10 + 8 = 21 fails and the message box
        /// appears.
        /// </summary>
        private bool CALLAZA_m_ValidateNastavenie()
        {
            bool result = false;
            int maxLength = 20;
            this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_ValidateNastavenie_01");
            try
            {
                CALLAZA_DataSupply dataSupply = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(this.callaza_i_sSelectDlzkyUF);
                // If the length query returns no rows, result stays false and validation fails.
                if (dataSupply.CALLAZA_p_Rows.Count > 0)
                {
                    int numberLength = base.CALLAZA_m_ParseInt(dataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value);
                    int prefixLength = base.CALLAZA_p_Items["CALLAZA_ESK1"].CALLAZA_p_Value.Length;
                    int suffixLength = base.CALLAZA_p_Items["CALLAZA_ESK2"].CALLAZA_p_Value.Length;
                    if (prefixLength + numberLength + suffixLength <= maxLength)
                    {
                        result = true;
                    }
                    else
                    {
                        // Puts the limit of 20 into the %par1% placeholder of the language
                        // message.
                        this.callaza_i_sErrMsg = this.callaza_i_sErrMsg.Replace("%par1%", maxLength.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            if (!result)
            {
                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "", "", "");
            }
            return result;
        }

        private void CALLAZA_m_CommonSettings()
        {
            // Activates menu item "8194", then clicks item "15" on the first open form of type
            // 138. The call expects that form to be open once the menu item runs.
            this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.ActivateMenuItem("8194");
            this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.Forms.GetFormByTypeAndCount(138, 1).Items.Item("15").Click(0);
        }

        private void CALLAZA_m_SetFolder()
        {
            try
            {
                Thread thread = new Thread(new ThreadStart(this.CALLAZA_m_ThreadSetFolder));
                // Windows Forms common dialogs need a single-threaded apartment, so the browse
                // dialog gets its own STA thread.
                thread.SetApartmentState(ApartmentState.STA);
                thread.Start();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private void CALLAZA_m_ThreadSetFolder()
        {
            try
            {
                this.callaza_i_bThread = true;
                // The dialog opens at the Desktop, and its description is the caption of the
                // CALLAZA_LOUT label.
                string folderPath = this.CALLAZA_p_AddOn.CALLAZA_m_FolderBrowserDialog(Environment.SpecialFolder.Desktop, base.CALLAZA_p_Items["CALLAZA_LOUT"].CALLAZA_p_SboStaticText.Caption);
                // The chosen path is written into CALLAZA_EOUT.
                this.CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(base.CALLAZA_p_SboForm, "CALLAZA_EOUT", folderPath);
            }
            catch (Exception ex)
            {
                base.CALLAZA_p_SboApplication.MessageBox(base.CALLAZA_p_FormName + ".CALLAZA_m_ThreadSetFolder :: " + ex.Message, 1, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel, "", "");
            }
            finally
            {
                // Cleared in finally, so a failed dialog never leaves the form unable to close.
                this.callaza_i_bThread = false;
            }
        }
    }
}
