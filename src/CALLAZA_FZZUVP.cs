/*
 * Creates or edits one row of user table CALLAZA_APOI for the CALLAZA_FDZUVP form that opened it;
 * that form's PressedADD or PressedMODIFY flag decides which. Loading fills the header from the
 * first stored select, using the parent's vehicle ID. It then either loads the existing row
 * through the second select or reserves a new key and enters add mode. Clicking item "1" outside
 * mode 1 saves the items, hands the key back to the parent, refreshes the parent and closes.
 * Closing while the record is only reserved deletes it.
 */
using System;

using CALLAZA.Base;
using CALLAZA.Base.Form;
using CALLAZA.Base.Record;

namespace CALLAZA.AUTOMOBILY
{
    public class CALLAZA_FZZUVP : CALLAZA_Form
    {
        private CALLAZA_AddOn callaza_i_clsAddOn = null;
        /// <summary>
        /// Parent form cast from CALLAZA_p_ParentObject; stays null when no parent is given.
        /// </summary>
        private CALLAZA_FDZUVP callaza_i_clsFDZUVP = null;

        private string      callaza_i_sUserTableName = "CALLAZA_APOI";

        /// <summary>
        /// SQL templates read from entries 1 and 2 of CALLAZA_p_SqlSourceFileName. At load time the
        /// text "callaza_parameter" in each is replaced with a value. Both stay empty when there is
        /// no parent.
        /// </summary>
        private string      callaza_i_sSelectParent = "";
        private string      callaza_i_sSelectPolozky = "";
        
        public CALLAZA_FZZUVP(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject) :
            base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            callaza_i_clsAddOn = callaza_a_clsAddOn;

            // The parent must be set before the selects are read, and CALLAZA_m_LoadForm relies on
            // both.
            CALLAZA_m_SettingParentForms();
            CALLAZA_m_SettingFormSelects();            
        }

        private void CALLAZA_m_SettingParentForms()
        {
            if (CALLAZA_p_ParentObject != null)
                callaza_i_clsFDZUVP = (CALLAZA_FDZUVP)CALLAZA_p_ParentObject;
        }

        private void CALLAZA_m_SettingFormSelects()
        {
            if (CALLAZA_p_ParentObject != null)
            {
                callaza_i_sSelectParent = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 1);
                callaza_i_sSelectPolozky = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 2);
            }
        }

        public CALLAZA_AddOn CALLAZA_p_AddOn { get { return callaza_i_clsAddOn; } }

        public CALLAZA_Bussiness CALLAZA_p_Bussiness { get { return CALLAZA_p_AddOn.CALLAZA_p_Bussiness; } }

        public CALLAZA_FDZUVP CALLAZA_p_ParentFormFDZUVP { get { return callaza_i_clsFDZUVP; } }

        /// <summary>
        /// Fills the items before the base load handling runs.
        /// </summary>
        protected override void CALLAZA_m_FormLoadEvent()
        {
            CALLAZA_m_LoadForm();
            base.CALLAZA_m_FormLoadEvent();
        }

        protected override void CALLAZA_m_CLICK_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            switch (pVal.ItemUID)
            {
                case "1":
                    // A press in OK mode does nothing here.
                    if (pVal.FormMode != (int)SAPbouiCOM.BoFormMode.fm_OK_MODE)
                    {
                        CALLAZA_m_ADD_MODIFYPoist();
                    }

                    break;

            }

            base.CALLAZA_m_CLICK_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_VALIDATE_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            // Every validate event marks its item as changed, unconditionally.
            CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged = true;
            base.CALLAZA_m_VALIDATE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            // A row reserved by CALLAZA_m_RecordEstablish but never saved is deleted here, so
            // cancelling an add leaves no empty row behind.
            if (CALLAZA_p_FormDataProcess.CALLAZA_p_RecordOnlyEstablished)
            {
                CALLAZA_p_FormDataProcess.CALLAZA_m_RecordDelete(callaza_i_sUserTableName, CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
            }

            base.CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        private void CALLAZA_m_LoadForm()
        {
            try
            {
                // The vehicle ID passes through CALLAZA_m_EscapeSqlValue before it is inserted, so
                // any apostrophe in it is doubled inside the SQL literal.
                string callaza_l_sSelect = callaza_i_sSelectParent.Replace("callaza_parameter", CALLAZA_m_EscapeSqlValue(CALLAZA_p_ParentFormFDZUVP.CALLAZA_p_IDVozidlo));
                CALLAZA_p_FormDataSupply.CALLAZA_m_SetItemsValuesFromRecord(callaza_l_sSelect);

                // In edit mode the existing row is loaded by CALLAZA_p_IDPoist. Otherwise a new
                // key is reserved and written to both the primary key item and CALLAZA_EPOI@, with
                // the local currency as the default in CALLAZA_CMEN.
                if (CALLAZA_p_ParentFormFDZUVP.CALLAZA_p_PressedMODIFY)
                {
                    callaza_l_sSelect = callaza_i_sSelectPolozky.Replace("callaza_parameter", CALLAZA_m_EscapeSqlValue(CALLAZA_p_ParentFormFDZUVP.CALLAZA_p_IDPoist));
                    CALLAZA_p_FormDataSupply.CALLAZA_m_SetItemsValuesFromRecord(callaza_l_sSelect);

                    CALLAZA_m_ModeUpdate();                    
                }
                else
                {
                    string callaza_l_sNextKey = "";
                    CALLAZA_RecordResult callaza_l_RecordResult = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordEstablish(callaza_i_sUserTableName, out callaza_l_sNextKey, null, null);

                    if (!callaza_l_RecordResult.CALLAZA_p_IsError)
                    {
                        CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value = callaza_l_sNextKey;
                        CALLAZA_p_Items["CALLAZA_EPOI@"].CALLAZA_p_Value = callaza_l_sNextKey;
                        CALLAZA_p_Items["CALLAZA_CMEN"].CALLAZA_p_ValueConverted = CALLAZA_p_AddOn.CALLAZA_p_LocalCurrency;

                        CALLAZA_m_ModeAdd();                        
                    }
                    else
                    {
                        // If the reservation fails, the message is shown and the form stays open
                        // with no key and without add mode.
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_RecordResult.CALLAZA_p_ErrorDescription, 1, "", "", "");
                    }
                }

                // Unfreezes and repaints the form so all values set above appear together.
                CALLAZA_p_SboForm.Freeze(false);
                CALLAZA_p_SboForm.Update();
            }
            catch (Exception ex)
            { throw ex; }
        }

        /// <summary>
        /// Doubles single quotes: O'Neil becomes O''Neil. Null is returned unchanged.
        /// </summary>
        private static string CALLAZA_m_EscapeSqlValue(string callaza_a_sValue)
        {
            return callaza_a_sValue == null ? callaza_a_sValue : callaza_a_sValue.Replace("'", "''");
        }

        /// <summary>
        /// Saves only when every mandatory item is filled; otherwise it shows the message and
        /// leaves the form open with the parent flags untouched. After a save attempt the form
        /// closes and both parent flags are reset, whether or not the update succeeded.
        /// </summary>
        private void CALLAZA_m_ADD_MODIFYPoist()
        {
            string callaza_l_sErrorMessage = "";
            if (CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(out callaza_l_sErrorMessage))
            {
                CALLAZA_RecordResult callaza_l_RecordResult = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(callaza_i_sUserTableName, CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value, this.CALLAZA_p_Items, this.CALLAZA_p_AdditiveValues);
                if (callaza_l_RecordResult.CALLAZA_p_IsError)
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_RecordResult.CALLAZA_p_ErrorDescription, 1, "", "", "");
                }
                else
                {
                    // Only a new record needs its key handed back; when editing, the parent
                    // already holds CALLAZA_p_IDPoist.
                    if (CALLAZA_p_ParentFormFDZUVP.CALLAZA_p_PressedADD)
                        CALLAZA_p_ParentFormFDZUVP.CALLAZA_p_IDPoist = CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value;

                    CALLAZA_p_ParentFormFDZUVP.CALLAZA_m_RefreshPoist();
                    CALLAZA_p_ParentFormFDZUVP.CALLAZA_m_ModeOk();                    
                }

                CALLAZA_p_SboForm.Close();
                
                CALLAZA_p_ParentFormFDZUVP.CALLAZA_p_PressedADD = false;
                CALLAZA_p_ParentFormFDZUVP.CALLAZA_p_PressedMODIFY = false;
            }
            else
            {
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_sErrorMessage, 1, "", "", "");
            }
        }

    }
}
