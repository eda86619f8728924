/*
 * Asset lookup form opened from a CALLAZA_FDZUV or CALLAZA_FDZUVN form. It pages through records
 * loaded by SQL taken from the form's XML source and can open a find form over the @CALLAZA_MEM
 * table. On confirmation it writes the chosen CALLAZA_EIC value into the parent's CALLAZA_EICM
 * item. At load time the parent's CALLAZA_p_PressedMajetok flag chooses between the full list and
 * a list filtered by the parent's CALLAZA_p_ValueOfLinkedTo, and the form clears that flag when it
 * closes or fails to load. The navigation handlers act only while CALLAZA_p_CurrentFormName names
 * this form, which the activate handler sets.
 */
using System;
using SAPbouiCOM;
using CALLAZA.Base;
using CALLAZA.Base.AddOn;
using CALLAZA.Base.BaseForm;
using CALLAZA.Base.DataSupply;
using CALLAZA.Base.Adapter;
using CALLAZA.Base.Tools;
using CALLAZA.Base.Component;
using CALLAZA.Base.Form;

namespace CALLAZA.AUTOMOBILY
{
    public class CALLAZA_FZMAJ : CALLAZA_Form
    {
        #region Members
        private CALLAZA_AddOn callaza_i_clsAddOn;
        /// <summary>
        /// At most one of these two is set, depending on the parent's runtime type; both stay null
        /// for any other parent or for no parent.
        /// </summary>
        private CALLAZA_FDZUV callaza_i_clsFDZUV;
        private CALLAZA_FDZUVN callaza_i_clsFDZUVN;
        private string callaza_i_sFormName = "CALLAZA_FZMAJ";
        private string callaza_i_sErrMsg = string.Empty;
        /// <summary>
        /// The find form gets this name with an "@" prefix, the way user-defined table names are
        /// written.
        /// </summary>
        private string callaza_i_sUserTableName = "CALLAZA_MEM";

        /// <summary>
        /// Select number 1 from the form's XML source, used for the unfiltered list.
        /// </summary>
        private string callaza_i_sSelectMaj = "";
        /// <summary>
        /// Select number 2, in which the text callaza_parameter is replaced by the parent's linked
        /// value.
        /// </summary>
        private string callaza_i_sSelectICMaj = "";
        #endregion

        #region Constructors
        public CALLAZA_FZMAJ(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject) : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            this.callaza_i_clsAddOn = callaza_a_clsAddOn;

            if (base.CALLAZA_p_ParentObject != null)
            {
                // The parent is recognised by its full type name, so a subclass of either form
                // would not match and would leave both references null.
                switch (this.CALLAZA_p_ParentObject.GetType().FullName)
                {
                    case "CALLAZA.AUTOMOBILY.CALLAZA_FDZUV":
                        this.callaza_i_clsFDZUV = (CALLAZA_FDZUV)base.CALLAZA_p_ParentObject;
                        break;
                    case "CALLAZA.AUTOMOBILY.CALLAZA_FDZUVN":
                        this.callaza_i_clsFDZUVN = (CALLAZA_FDZUVN)base.CALLAZA_p_ParentObject;
                        break;
                }
            }

            this.callaza_i_sSelectMaj = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 1);
            this.callaza_i_sSelectICMaj = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 2);
        }
        #endregion

        #region Properties
        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get { return this.callaza_i_clsAddOn; }
        }

        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get { return this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness; }
        }
        #endregion

        #region Functions

        protected override void CALLAZA_m_FormLoadEvent()
        {
            // The data is loaded before the base load handling runs.
            this.CALLAZA_m_LoadForm();

            base.CALLAZA_m_FormLoadEvent();
        }

        protected override void CALLAZA_m_FORM_ACTIVATE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            // Recording this form as current is what lets the navigation menu handlers below act
            // on it rather than on another open form.
            this.CALLAZA_p_AddOn.CALLAZA_p_CurrentFormName = this.callaza_i_sFormName;

            base.CALLAZA_m_FORM_ACTIVATE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            string itemUID = pVal.ItemUID;
            switch (itemUID)
            {
                // Item "1" is the form's OK button. Before its action runs, a non-empty
                // CALLAZA_EIC value is copied into the parent's CALLAZA_EICM item, with
                // CALLAZA_FDZUV checked first; an empty value leaves the parent untouched.
                case "1":
                    if (CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value != "")
                    {
                        if (callaza_i_clsFDZUV != null)
                        {
                            CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(callaza_i_clsFDZUV.CALLAZA_p_FormUID, "CALLAZA_EICM", CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value);
                        }
                        else if (callaza_i_clsFDZUVN != null)
                        {
                            CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(callaza_i_clsFDZUVN.CALLAZA_p_FormUID, "CALLAZA_EICM", CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value);
                        }
                    }
                    break;
            }

            base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            // Clearing the parent's flag means the next opening of this form loads the full list
            // unless the parent sets the flag again; the caller reference is dropped as well.
            if (callaza_i_clsFDZUV != null)
            {
                callaza_i_clsFDZUV.CALLAZA_p_PressedMajetok = false;
            }
            else if (callaza_i_clsFDZUVN != null)
            {
                callaza_i_clsFDZUVN.CALLAZA_p_PressedMajetok = false;
            }

            base.CALLAZA_p_CallerForm = null;

            base.CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_RecordFirst_BeforeActionTRUE(ref MenuEvent pVal, out bool BubbleEvent)
        {
            if (this.CALLAZA_p_AddOn.CALLAZA_p_CurrentFormName == this.callaza_i_sFormName)
            {
                // Freezing the form while moving stops it from redrawing for each field, and
                // Update repaints it once afterwards.
                this.CALLAZA_p_SboForm.Freeze(true);
                base.CALLAZA_p_FormDataSupply.CALLAZA_m_MoveFirst();
                this.CALLAZA_p_SboForm.Freeze(false);
                this.CALLAZA_p_SboForm.Update();
            }

            base.CALLAZA_m_RecordFirst_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_RecordPrevious_BeforeActionTRUE(ref MenuEvent pVal, out bool BubbleEvent)
        {
            if (this.CALLAZA_p_AddOn.CALLAZA_p_CurrentFormName == this.callaza_i_sFormName)
            {
                this.CALLAZA_p_SboForm.Freeze(true);
                // At the first record (index 0) nothing moves; a short status-bar message says the
                // beginning was reached.
                if (base.CALLAZA_p_FormDataSupply.CALLAZA_p_CurrentRecord == 0)
                {
                    this.CALLAZA_p_AddOn.CALLAZA_p_Message = this.CALLAZA_p_Bussiness.CALLAZA_p_MessageBOF;
                    this.CALLAZA_p_AddOn.CALLAZA_m_SetStatusBarMessage(BoMessageTime.bmt_Short, false);
                }
                else
                {
                    base.CALLAZA_p_FormDataSupply.CALLAZA_m_MovePrevious();
                }
                this.CALLAZA_p_SboForm.Freeze(false);
                this.CALLAZA_p_SboForm.Update();
            }

            base.CALLAZA_m_RecordPrevious_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_RecordNext_BeforeActionTRUE(ref MenuEvent pVal, out bool BubbleEvent)
        {
            if (this.CALLAZA_p_AddOn.CALLAZA_p_CurrentFormName == this.callaza_i_sFormName)
            {
                this.CALLAZA_p_SboForm.Freeze(true);
                // The last record has index RecordCount - 1. For example, with 5 records, pressing
                // Next on record 4 shows the end-of-data message instead of moving.
                if (base.CALLAZA_p_FormDataSupply.CALLAZA_p_CurrentRecord == base.CALLAZA_p_FormDataSupply.CALLAZA_p_RecordCount - 1)
                {
                    this.CALLAZA_p_AddOn.CALLAZA_p_Message = this.CALLAZA_p_Bussiness.CALLAZA_p_MessageEOF;
                    this.CALLAZA_p_AddOn.CALLAZA_m_SetStatusBarMessage(BoMessageTime.bmt_Short, false);
                }
                else
                {
                    base.CALLAZA_p_FormDataSupply.CALLAZA_m_MoveNext();
                }
                this.CALLAZA_p_SboForm.Freeze(false);
                this.CALLAZA_p_SboForm.Update();
            }

            base.CALLAZA_m_RecordNext_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_RecordLast_BeforeActionTRUE(ref MenuEvent pVal, out bool BubbleEvent)
        {
            if (this.CALLAZA_p_AddOn.CALLAZA_p_CurrentFormName == this.callaza_i_sFormName)
            {
                this.CALLAZA_p_SboForm.Freeze(true);
                base.CALLAZA_p_FormDataSupply.CALLAZA_m_MoveLast();
                this.CALLAZA_p_SboForm.Freeze(false);
                this.CALLAZA_p_SboForm.Update();
            }

            base.CALLAZA_m_RecordLast_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_RecordFind_BeforeActionFALSE(ref MenuEvent pVal, out bool BubbleEvent)
        {
            // The form is put into OK mode before the find form opens.
            base.CALLAZA_m_ModeOk();

            // The find form lists the user table with column ID mapped to U_CALLAZA_EM and two
            // localized column captions mapped to U_CALLAZA_IC and U_CALLAZA_NM; columns 4 and 5
            // stay empty and no conditions apply.
            CALLAZA_FIND find = (CALLAZA_FIND)this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FIND", this);
            find.CALLAZA_p_fndColNamePrimaryKey = "ID";
            find.CALLAZA_p_fndColName2 = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_RecordFind_BeforeActionFALSE_01");
            find.CALLAZA_p_fndColName3 = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_sFormName, "CALLAZA_m_RecordFind_BeforeActionFALSE_02");
            find.CALLAZA_p_fndColName4 = "";
            find.CALLAZA_p_fndColName5 = "";
            find.CALLAZA_p_fndColMappingPrimaryKey = "U_CALLAZA_EM";
            find.CALLAZA_p_fndColMapping2 = "U_CALLAZA_IC";
            find.CALLAZA_p_fndColMapping3 = "U_CALLAZA_NM";
            find.CALLAZA_p_fndColMapping4 = "";
            find.CALLAZA_p_fndColMapping5 = "";
            find.CALLAZA_p_fndTableName = "@" + this.callaza_i_sUserTableName;
            find.CALLAZA_p_fndConditions.Clear();
            find.CALLAZA_m_fndLoadRecords();

            base.CALLAZA_m_RecordFind_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }
        #endregion

        #region Private Functions

        /// <summary>
        /// Sets focus, then loads one of two lists: the filtered list with all toolbar icons off,
        /// or the full list with the icon pattern true, false, true, true, true, true in OK mode.
        /// </summary>
        private void CALLAZA_m_LoadForm()
        {
            try
            {
                this.CALLAZA_p_AddOn.CALLAZA_m_SetFormFocus(this.callaza_i_sFormName, base.CALLAZA_p_Items["CALLAZA_FOCUS"]);

                bool bPressedMajetok = false;
                if (callaza_i_clsFDZUV != null)
                {
                    bPressedMajetok = callaza_i_clsFDZUV.CALLAZA_p_PressedMajetok;
                }
                else if (callaza_i_clsFDZUVN != null)
                {
                    bPressedMajetok = callaza_i_clsFDZUVN.CALLAZA_p_PressedMajetok;
                }

                if (bPressedMajetok)
                {
                    base.CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);

                    string sValue = "";
                    if (callaza_i_clsFDZUV != null)
                    {
                        sValue = callaza_i_clsFDZUV.CALLAZA_p_ValueOfLinkedTo;
                    }
                    else if (callaza_i_clsFDZUVN != null)
                    {
                        sValue = callaza_i_clsFDZUVN.CALLAZA_p_ValueOfLinkedTo;
                    }

                    // The placeholder is replaced by the parent's value with single quotes
                    // doubled, so AB'1 is inserted as AB''1 and stays one SQL string literal; a
                    // null value becomes empty.
                    string sReplace = this.callaza_i_sSelectICMaj.Replace("callaza_parameter", (sValue ?? "").Replace("'", "''"));
                    base.CALLAZA_p_FormDataSupply.CALLAZA_m_GetDataSupply(sReplace);

                    this.CALLAZA_p_SboForm.Freeze(true);
                    // Shows the first record of the filtered result.
                    base.CALLAZA_p_FormDataSupply.CALLAZA_m_MoveFirst();
                    this.CALLAZA_p_SboForm.Freeze(false);
                    this.CALLAZA_p_SboForm.Update();
                }
                else
                {
                    base.CALLAZA_m_SwitchToolBarIcons(true, false, true, true, true, true);
                    base.CALLAZA_p_FormDataSupply.CALLAZA_m_GetDataSupply(callaza_i_sSelectMaj);
                    base.CALLAZA_m_ModeOk();
                }
            }
            catch (Exception ex)
            {
                // On failure the parent's flag is cleared before rethrowing, so a later opening
                // does not start in filtered mode.
                if (callaza_i_clsFDZUV != null)
                {
                    callaza_i_clsFDZUV.CALLAZA_p_PressedMajetok = false;
                }
                else if (callaza_i_clsFDZUVN != null)
                {
                    callaza_i_clsFDZUVN.CALLAZA_p_PressedMajetok = false;
                }
                throw ex;
            }
        }

        private void CALLAZA_m_RefreshForm()
        {
            // Reloads the query result, then redraws the current record's items under a freeze.
            base.CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshDataSupply();
            this.CALLAZA_p_SboForm.Freeze(true);
            base.CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshCurrentItemsValues();
            this.CALLAZA_p_SboForm.Freeze(false);
            this.CALLAZA_p_SboForm.Update();
        }

        #endregion
    }
}
