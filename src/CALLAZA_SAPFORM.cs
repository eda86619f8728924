/*
 * Copies a value the user picks in one of several standard lookup windows back into the custom
 * form that opened that window. The constructor reads two add-on status flags once and shows a
 * message if either check fails. CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE then sends item presses
 * on form types 150, 750/804 and 60100 to a handler, but only when the cached flags and a live
 * recheck in CALLAZA_m_EnabledAction pass. Each handler takes the caller from CALLAZA_p_CallerForm
 * and checks the caller's pressed flag or code. It writes the picked value into the caller,
 * refreshes it, resets the flag and clears CALLAZA_p_CallerForm.
 */
using System;

using CALLAZA.Base;
using CALLAZA.Base.Form;

namespace CALLAZA.AUTOMOBILY
{
    public class CALLAZA_SAPFORM : CALLAZA_Form
    {
        private CALLAZA_AddOn       callaza_i_clsAddOn = null;

        /// <summary>
        /// Cached from CALLAZA_p_AddOnAllOK at construction; when it is false, no lookup handler
        /// runs for this form instance.
        /// </summary>
        private bool            callaza_i_bAddOnAllOK = false;        
        /// <summary>
        /// Cached from CALLAZA_p_CompanyCLTestOK at construction; CALLAZA_m_EnabledAction requires
        /// both this cached value and the live property to be true.
        /// </summary>
        private bool            callaza_i_bAddOnCLOK = false;

        /// <summary>
        /// Key under which CALLAZA_Lang looks up this form's message texts.
        /// </summary>
        private string          callaza_i_sFormName = "CALLAZA_SAPFORM";

        /// <summary>
        /// Holds the text being built; it is overwritten before each display, so it carries nothing
        /// from one call to the next.
        /// </summary>
        private string          callaza_i_sErrMsg = string.Empty;

        /// <summary>
        /// Shows at most one message: text 01 when the add-on is not all OK, and text 02 when it is
        /// all OK but the company check fails. In both texts, "%par1%" is replaced by the add-on
        /// name. Nothing is shown when both flags are true.
        /// </summary>
        public CALLAZA_SAPFORM(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject) :
            base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            callaza_i_clsAddOn = callaza_a_clsAddOn;

            callaza_i_bAddOnAllOK = callaza_i_clsAddOn.CALLAZA_p_AddOnAllOK;
            callaza_i_bAddOnCLOK = callaza_i_clsAddOn.CALLAZA_p_CompanyCLTestOK;

            if (callaza_i_bAddOnAllOK)
            {
                if (!callaza_i_bAddOnCLOK)
                {
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_SAPFORM_02");
                    callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", CALLAZA_p_AddOn.CALLAZA_p_AddOnName);

                    CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                }
            }
            else
            {
                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_SAPFORM_01");
                callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", CALLAZA_p_AddOn.CALLAZA_p_AddOnName);

                CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
            }
        }

        public CALLAZA_AddOn CALLAZA_p_AddOn { get { return callaza_i_clsAddOn; } }

        public CALLAZA_Bussiness CALLAZA_p_Bussiness { get { return callaza_i_clsAddOn.CALLAZA_p_Bussiness; } }

        /// <summary>
        /// Runs before the press is processed. Each listed lookup form type reaches its handler
        /// only when the add-on is all OK and CALLAZA_m_EnabledAction passes; that check shows its
        /// own message on failure. Unlisted form types go straight to the base.
        /// </summary>
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            bool callaza_l_bFailed = false;

            try
            {
                switch (pVal.FormTypeEx)
                {                                      
                    case "150":
                        if (callaza_i_bAddOnAllOK)
                        {
                            if (CALLAZA_m_EnabledAction(true))
                                CALLAZA_m_HandleForm150(pVal);

                        }
                        break;    
                    
                    case "750":
                    case "804":
                        if (callaza_i_bAddOnAllOK)
                        {
                            if (CALLAZA_m_EnabledAction(true))
                                CALLAZA_m_HandleForm750_804(pVal);
                        }
                        break;

                    case "60100":
                        if (callaza_i_bAddOnAllOK)
                        {
                            if (CALLAZA_m_EnabledAction(true))
                                CALLAZA_m_HandleForm60100(pVal);
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                callaza_l_bFailed = true;
                CALLAZA_p_SboApplication.MessageBox(ex.Message, 1, "", "", "");
            }

            // The base call comes after the try block, so it runs whether a handler succeeded,
            // threw or was skipped. The base assigns BubbleEvent, which is cleared when a handler threw.
            base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);

            if (callaza_l_bFailed)
                BubbleEvent = false;
        }

        /// <summary>
        /// Returns true only when the live CALLAZA_p_CompanyCLTestOK and the value cached at
        /// construction are both true. A failed live check picks message 01; a passing live check
        /// with a failed cached value picks message 02. The message box appears only when
        /// callaza_a_bMessageBox is true, which every caller here passes.
        /// </summary>
        private bool CALLAZA_m_EnabledAction(bool callaza_a_bMessageBox)
        {
            bool callaza_l_bRetval = false;

            try
            {
                if (CALLAZA_p_AddOn.CALLAZA_p_CompanyCLTestOK && callaza_i_bAddOnCLOK)
                {
                    callaza_l_bRetval = true;
                }
                else if (!CALLAZA_p_AddOn.CALLAZA_p_CompanyCLTestOK)
                {
                    // The live check failed; this branch is taken even when the cached flag also
                    // failed.
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_EnabledAction_01");
                    callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", CALLAZA_p_AddOn.CALLAZA_p_AddOnName);

                    if (callaza_a_bMessageBox)
                    {
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                    }
                }
                else
                {
                    // Reached only when the live check passes but the cached flag is false. So a
                    // company check that starts passing after the form was built still blocks
                    // actions on this instance.
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_EnabledAction_02");
                    callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", CALLAZA_p_AddOn.CALLAZA_p_AddOnName);

                    if (callaza_a_bMessageBox)
                    {
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                    }
                }
            }
            catch (Exception ex)
            { throw ex; }

            return callaza_l_bRetval;
        }

        /// <summary>
        /// Handles item "1" on form type 150. If the caller is CALLAZA_FDZUV or CALLAZA_FDZUVN and
        /// has CALLAZA_p_PressedSklKarta set, the value of item "5" is copied into the caller's
        /// CALLAZA_ESK item.
        /// </summary>
        private void CALLAZA_m_HandleForm150(SAPbouiCOM.ItemEvent pVal)
        {
            // With no caller form the press is ignored, so a lookup window opened on its own
            // changes nothing.
            if (CALLAZA_p_CallerForm != null)
            {

                switch (pVal.ItemUID)
                { 
                    case "1":                     

                        // Only OK and add modes are handled. In other modes the caller and its
                        // flag stay set, so a later qualifying press can still deliver the value.
                        if (pVal.FormMode == (int)SAPbouiCOM.BoFormMode.fm_OK_MODE || pVal.FormMode == (int)SAPbouiCOM.BoFormMode.fm_ADD_MODE)
                        {
                            switch (CALLAZA_p_CallerForm.CALLAZA_p_FormName)
                            { 
                                case "CALLAZA_FDZUV":
                                    CALLAZA_FDZUV callaza_l_clsFDZUV_CE = (CALLAZA_FDZUV)CALLAZA_p_CallerForm;
                                    // The copy happens only when the caller set this flag. The
                                    // caller link is still cleared below either way, which
                                    // discards the pending pick.
                                    if (callaza_l_clsFDZUV_CE.CALLAZA_p_PressedSklKarta)
                                    {
                                        string callaza_l_sVal3 = CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(pVal.FormType, pVal.FormTypeCount, "5").ToString();
                                        CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(callaza_l_clsFDZUV_CE.CALLAZA_p_SboForm, "CALLAZA_ESK", callaza_l_sVal3);

                                        // Switches the caller to update mode so its change is
                                        // registered, but leaves a caller that is in add mode in
                                        // add mode.
                                        if (callaza_l_clsFDZUV_CE.CALLAZA_p_SboForm.Mode != SAPbouiCOM.BoFormMode.fm_ADD_MODE)
                                            callaza_l_clsFDZUV_CE.CALLAZA_p_SboForm.Mode= SAPbouiCOM.BoFormMode.fm_UPDATE_MODE;

                                        callaza_l_clsFDZUV_CE.CALLAZA_p_SboForm.Refresh();
                                        // Reset after the copy, so a later press on this lookup
                                        // writes nothing until the caller sets the flag again.
                                        callaza_l_clsFDZUV_CE.CALLAZA_p_PressedSklKarta = false;
                                    }

                                    break;

                                case "CALLAZA_FDZUVN":
                                    CALLAZA_FDZUVN callaza_l_clsFDZUVN_CE = (CALLAZA_FDZUVN)CALLAZA_p_CallerForm;
                                    if (callaza_l_clsFDZUVN_CE.CALLAZA_p_PressedSklKarta)
                                    {
                                        string callaza_l_sVal3 = CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(pVal.FormType, pVal.FormTypeCount, "5").ToString();
                                        CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(callaza_l_clsFDZUVN_CE.CALLAZA_p_SboForm, "CALLAZA_ESK", callaza_l_sVal3);

                                        if (callaza_l_clsFDZUVN_CE.CALLAZA_p_SboForm.Mode != SAPbouiCOM.BoFormMode.fm_ADD_MODE)
                                            callaza_l_clsFDZUVN_CE.CALLAZA_p_SboForm.Mode = SAPbouiCOM.BoFormMode.fm_UPDATE_MODE;

                                        callaza_l_clsFDZUVN_CE.CALLAZA_p_SboForm.Refresh();
                                        callaza_l_clsFDZUVN_CE.CALLAZA_p_PressedSklKarta = false;
                                    }

                                    break;
                                    
                            }

                            // Cleared for every caller name, including names not matched above,
                            // which ends the link between this lookup and its caller.
                            CALLAZA_p_CallerForm = null;
                        }

                        break;
                }
            }

        }

        /// <summary>
        /// Handles item "1" on form types 750 and 804, in mode 1 only. The caller's
        /// CALLAZA_p_PressedUcet code selects which caller item receives the picked value; for
        /// example, code "MN" on form 804 copies item "13" into CALLAZA_EUMN.
        /// </summary>
        private void CALLAZA_m_HandleForm750_804(SAPbouiCOM.ItemEvent pVal)
        {
            if (CALLAZA_p_CallerForm != null)
            {
                switch (pVal.ItemUID)
                {
                    case "1":

                        if (pVal.FormMode == (int)SAPbouiCOM.BoFormMode.fm_OK_MODE)
                        {
                            string callaza_l_sVal;
                            string callaza_l_sKeyItemUID = "";

                            switch (CALLAZA_p_CallerForm.CALLAZA_p_FormName)
                            { 
                                case "CALLAZA_FDZUV":
                                    // The picked value sits in item "12" on form 750 and in item
                                    // "13" on form 804, the only other type routed here.
                                    if (pVal.FormTypeEx == "750") { callaza_l_sKeyItemUID = "12"; } else { callaza_l_sKeyItemUID = "13"; }

                                    CALLAZA_FDZUV callaza_l_clsFDZUV_CE = (CALLAZA_FDZUV)CALLAZA_p_CallerForm;

                                    // Codes "D", "M", "MN" and "M3" map to CALLAZA_EUD,
                                    // CALLAZA_EUM, CALLAZA_EUMN and CALLAZA_EUM3. Any other code,
                                    // including an empty one, copies nothing.
                                    switch (callaza_l_clsFDZUV_CE.CALLAZA_p_PressedUcet)
                                    { 
                                        case "D":
                                            callaza_l_sVal = CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(pVal.FormType, pVal.FormTypeCount, callaza_l_sKeyItemUID).ToString();
                                            CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(callaza_l_clsFDZUV_CE.CALLAZA_p_SboForm, "CALLAZA_EUD", callaza_l_sVal);

                                            break;

                                        case "M":
                                            callaza_l_sVal = CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(pVal.FormType, pVal.FormTypeCount, callaza_l_sKeyItemUID).ToString();
                                            CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(callaza_l_clsFDZUV_CE.CALLAZA_p_SboForm, "CALLAZA_EUM", callaza_l_sVal);

                                            break;

                                        case "MN":
                                            callaza_l_sVal = CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(pVal.FormType, pVal.FormTypeCount, callaza_l_sKeyItemUID).ToString();
                                            CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(callaza_l_clsFDZUV_CE.CALLAZA_p_SboForm, "CALLAZA_EUMN", callaza_l_sVal);

                                            break;

                                        case "M3":
                                            callaza_l_sVal = CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(pVal.FormType, pVal.FormTypeCount, callaza_l_sKeyItemUID).ToString();
                                            CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(callaza_l_clsFDZUV_CE.CALLAZA_p_SboForm, "CALLAZA_EUM3", callaza_l_sVal);

                                            break;
                                    }

                                    // Runs for every code, including one that copied nothing; a
                                    // caller in add mode keeps add mode.
                                    if (callaza_l_clsFDZUV_CE.CALLAZA_p_SboForm.Mode != SAPbouiCOM.BoFormMode.fm_ADD_MODE)
                                        callaza_l_clsFDZUV_CE.CALLAZA_p_SboForm.Mode = SAPbouiCOM.BoFormMode.fm_UPDATE_MODE;

                                    // Refresh and reset happen only when a code was set, so an
                                    // empty code changes the caller only through the mode step
                                    // above.
                                    if (callaza_l_clsFDZUV_CE.CALLAZA_p_PressedUcet != "")
                                    {
                                        callaza_l_clsFDZUV_CE.CALLAZA_p_SboForm.Refresh();
                                        callaza_l_clsFDZUV_CE.CALLAZA_p_PressedUcet = "";
                                    }

                                    break;

                                case "CALLAZA_FDZUVN":
                                    // Uses the same item choice and code mapping as the
                                    // CALLAZA_FDZUV branch, applied to a CALLAZA_FDZUVN caller.
                                    if (pVal.FormTypeEx == "750") { callaza_l_sKeyItemUID = "12"; } else { callaza_l_sKeyItemUID = "13"; }

                                    CALLAZA_FDZUVN callaza_l_clsFDZUVN_CE = (CALLAZA_FDZUVN)CALLAZA_p_CallerForm;

                                    switch (callaza_l_clsFDZUVN_CE.CALLAZA_p_PressedUcet)
                                    {
                                        case "D":
                                            callaza_l_sVal = CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(pVal.FormType, pVal.FormTypeCount, callaza_l_sKeyItemUID).ToString();
                                            CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(callaza_l_clsFDZUVN_CE.CALLAZA_p_SboForm, "CALLAZA_EUD", callaza_l_sVal);

                                            break;

                                        case "M":
                                            callaza_l_sVal = CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(pVal.FormType, pVal.FormTypeCount, callaza_l_sKeyItemUID).ToString();
                                            CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(callaza_l_clsFDZUVN_CE.CALLAZA_p_SboForm, "CALLAZA_EUM", callaza_l_sVal);

                                            break;

                                        case "MN":
                                            callaza_l_sVal = CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(pVal.FormType, pVal.FormTypeCount, callaza_l_sKeyItemUID).ToString();
                                            CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(callaza_l_clsFDZUVN_CE.CALLAZA_p_SboForm, "CALLAZA_EUMN", callaza_l_sVal);

                                            break;

                                        case "M3":
                                            callaza_l_sVal = CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(pVal.FormType, pVal.FormTypeCount, callaza_l_sKeyItemUID).ToString();
                                            CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(callaza_l_clsFDZUVN_CE.CALLAZA_p_SboForm, "CALLAZA_EUM3", callaza_l_sVal);

                                            break;
                                    }

                                    if (callaza_l_clsFDZUVN_CE.CALLAZA_p_SboForm.Mode != SAPbouiCOM.BoFormMode.fm_ADD_MODE)
                                        callaza_l_clsFDZUVN_CE.CALLAZA_p_SboForm.Mode = SAPbouiCOM.BoFormMode.fm_UPDATE_MODE;

                                    if (callaza_l_clsFDZUVN_CE.CALLAZA_p_PressedUcet != "")
                                    {
                                        callaza_l_clsFDZUVN_CE.CALLAZA_p_SboForm.Refresh();
                                        callaza_l_clsFDZUVN_CE.CALLAZA_p_PressedUcet = "";
                                    }

                                    break;
                            }

                            // Cleared for any caller name, so one mode-1 press ends the pending
                            // lookup.
                            CALLAZA_p_CallerForm = null;
                        }

                        break;
                }
            }

        }

        /// <summary>
        /// Handles item "2" on form type 60100 for a CALLAZA_FDCIS caller with
        /// CALLAZA_p_PressedPerson set. Item "33" goes to CALLAZA_EEMP4; items "38" and "37" go to
        /// CALLAZA_EMEN4 and CALLAZA_EPRZ4, each limited to 20 characters.
        /// </summary>
        private void CALLAZA_m_HandleForm60100(SAPbouiCOM.ItemEvent pVal)
        {
            if (CALLAZA_p_CallerForm != null)
            {
                switch (pVal.ItemUID)
                {
                    case "2":

                        // Only OK and add modes are handled; in other modes CALLAZA_p_CallerForm
                        // stays set.
                        if (pVal.FormMode == (int)SAPbouiCOM.BoFormMode.fm_OK_MODE || pVal.FormMode == (int)SAPbouiCOM.BoFormMode.fm_ADD_MODE)
                        {
                            if (CALLAZA_p_CallerForm.CALLAZA_p_FormName == "CALLAZA_FDCIS")
                            {
                                CALLAZA_FDCIS callaza_l_clsFDCIS = (CALLAZA_FDCIS)CALLAZA_p_CallerForm;
                                if (callaza_l_clsFDCIS.CALLAZA_p_PressedPerson)
                                {
                                    string callaza_l_sVal33 = CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(pVal.FormType, pVal.FormTypeCount, "33").ToString();
                                    string callaza_l_sVal38 = CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(pVal.FormType, pVal.FormTypeCount, "38").ToString();
                                    string callaza_l_sVal37 = CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(pVal.FormType, pVal.FormTypeCount, "37").ToString();
                                    CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(callaza_l_clsFDCIS.CALLAZA_p_SboForm, "CALLAZA_EEMP4", callaza_l_sVal33);
                                    // PadRight makes the Substring call valid for short values,
                                    // and Trim removes the padding. A 25-character value keeps its
                                    // first 20 characters, and "Ann" comes back as "Ann". Any
                                    // trailing spaces in the original value are removed as well.
                                    CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(callaza_l_clsFDCIS.CALLAZA_p_SboForm, "CALLAZA_EMEN4", callaza_l_sVal38.PadRight(20).Substring(0, 20).Trim());
                                    CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(callaza_l_clsFDCIS.CALLAZA_p_SboForm, "CALLAZA_EPRZ4", callaza_l_sVal37.PadRight(20).Substring(0, 20).Trim());
                                    callaza_l_clsFDCIS.CALLAZA_p_SboForm.Refresh();
                                    callaza_l_clsFDCIS.CALLAZA_p_PressedPerson = false;
                                }
                            }
                            // This handler does not change the caller's mode. The caller link is
                            // cleared even when the caller is another form or the flag was not
                            // set.
                            CALLAZA_p_CallerForm = null;
                        }

                        break;
                }
            }
        }

    }
}
