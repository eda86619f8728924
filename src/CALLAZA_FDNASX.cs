/*
 * Maintains one settings record in the user table CALLAZA_NAS, including a database user name and
 * a password held encrypted, on an SAP Business One form. On load it runs the first select from
 * the form's XML SQL source. If that returns no row, it establishes a new record and keeps its key
 * in the primary key item; otherwise it fills the items from row 0. It then decrypts the stored
 * password into callaza_i_sRPT and shows only asterisks of the same length. Keystrokes in the
 * three password fields are collected by the business layer into private buffers, not into the
 * items. A change of password is validated, may create or alter the database user, and is then
 * written encrypted along with any other changed items. When the form closes, a record that was
 * only established is deleted.
 */
using CALLAZA.Base.Record;using System;using System.Collections;using System.Collections.Generic;using System.Linq;
using System.Text;using SAPbouiCOM;using CALLAZA.DODB;
namespace CALLAZA.AUTOMOBILY{public class CALLAZA_FDNASX:CALLAZA.Base.Form.CALLAZA_Form{CALLAZA_AddOn callaza_i_clsAddOn;string
callaza_i_sUserTableName="CALLAZA_NAS";string callaza_i_sFormName="CALLAZA_FDNASX";string callaza_i_sErrMsg=string.Empty
;string callaza_i_sRPT="";string callaza_i_sRPT0="";string callaza_i_sRPT1="";string callaza_i_sRPT2="";string
callaza_i_sSelectNastavenia="";string callaza_i_sSelectAlterPassword="";public CALLAZA_FDNASX(CALLAZA_AddOn
callaza_a_clsAddOn,string callaza_a_sFormName,object callaza_a_ParentObject):base(callaza_a_clsAddOn,callaza_a_sFormName
,callaza_a_ParentObject){callaza_i_clsAddOn=callaza_a_clsAddOn;callaza_i_sSelectNastavenia=CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml
(CALLAZA_p_SqlSourceFileName,1);callaza_i_sSelectAlterPassword=CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(
CALLAZA_p_SqlSourceFileName,2);}public CALLAZA_AddOn CALLAZA_p_AddOn{get{return callaza_i_clsAddOn;}}public
CALLAZA_Bussiness CALLAZA_p_Bussiness{get{return CALLAZA_p_AddOn.CALLAZA_p_Bussiness;}}protected override void
 CALLAZA_m_FormLoadEvent(){CALLAZA_m_LoadForm();base.CALLAZA_m_FormLoadEvent();}protected override void
 CALLAZA_m_KEY_DOWN_BeforeActionFALSE(ref ItemEvent pVal,out bool BubbleEvent){switch(pVal.ItemUID
){case"CALLAZA_ERPT0":case"CALLAZA_ERPT1":case"CALLAZA_ERPT2":CALLAZA_m_CitajHeslo(pVal);break;default:break;
}base.CALLAZA_m_KEY_DOWN_BeforeActionFALSE(ref pVal,out BubbleEvent);}protected override void CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(
ref ItemEvent pVal,out bool BubbleEvent){try{if(pVal.ItemChanged){base.CALLAZA_p_Items[pVal.ItemUID
].CALLAZA_p_ValueChanged=true;}}catch{}base.CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref pVal,out BubbleEvent
);}protected override void CALLAZA_m_VALIDATE_BeforeActionFALSE(ref ItemEvent pVal,out bool BubbleEvent
){try{if(pVal.ItemChanged){base.CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged=true;}}catch{}
// The line first ends the validate handler, which flags a changed item before the base handler
// runs. The item-pressed handler that follows saves the settings through button "1" only in update
// mode. CALLAZA_BRPTP and CALLAZA_BRPTP1 act only in OK mode; in any other mode they show message
// _01. CALLAZA_BRPTP passes true, so CALLAZA_m_CreateDbUser runs first. A result of 100 or more
// counts as altered. A result from 0 to 99 runs the second select, with quotes doubled and
// brackets escaped; if that fails, the user answers yes or no. A result of -1 shows the error. Any
// exception here is swallowed, and the base handler still runs.
base.CALLAZA_m_VALIDATE_BeforeActionFALSE(ref pVal,out BubbleEvent);}protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(
ref ItemEvent pVal,out bool BubbleEvent){try{switch(pVal.ItemUID){case"CALLAZA_HRPTIS":base.CALLAZA_p_Items
[pVal.ItemUID].CALLAZA_p_ValueChanged=true;break;case"1":if(pVal.FormMode==(int)BoFormMode.fm_UPDATE_MODE
){CALLAZA_m_AktualizujNastavenie();}break;case"CALLAZA_BRPTP":if(pVal.FormMode==(int)BoFormMode.fm_OK_MODE
){CALLAZA_m_AktualizujHeslo(true);}else{callaza_i_sErrMsg=CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName
,"CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE_01");CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg,1,
CALLAZA_p_Bussiness.CALLAZA_p_MessageOK);}break;case"CALLAZA_BRPTP1":if(pVal.FormMode==(int)BoFormMode.fm_OK_MODE
){CALLAZA_m_AktualizujHeslo(false);}else{callaza_i_sErrMsg=CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName
,"CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE_01");CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg,1,
CALLAZA_p_Bussiness.CALLAZA_p_MessageOK);}break;default:break;}}catch{}base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE
(ref pVal,out BubbleEvent);}protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref
 ItemEvent pVal,out bool BubbleEvent){try{switch(pVal.ItemUID){case"CALLAZA_HRPTIS":CALLAZA_m_HandleItems
(pVal.ItemUID);break;default:break;}}catch(Exception e){throw e;}base.CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE
(ref pVal,out BubbleEvent);}protected override void CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref ItemEvent
 pVal,out bool BubbleEvent){try{if(CALLAZA_p_FormDataProcess.CALLAZA_p_RecordOnlyEstablished){CALLAZA_p_FormDataProcess
.CALLAZA_m_RecordDelete(callaza_i_sUserTableName,CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);}}catch{}base.CALLAZA_m_FORM_CLOSE_BeforeActionFALSE
(ref pVal,out BubbleEvent);}protected override void CALLAZA_m_GOT_FOCUS_BeforeActionFALSE(ref ItemEvent
 pVal,out bool BubbleEvent){try{if(CALLAZA_p_Items.Count>0&&pVal.ItemUID.IndexOf("CALLAZA_M")<0){base.CALLAZA_p_FocusedItem
=base.CALLAZA_p_Items[pVal.ItemUID];}}catch{}base.CALLAZA_m_GOT_FOCUS_BeforeActionFALSE(ref pVal,out BubbleEvent
);}private void CALLAZA_m_LoadForm(){try{CALLAZA_m_SwitchToolBarIcons(false,false,false,false,false
,false);CALLAZA_p_FormDataSupply.CALLAZA_m_GetDataSupply(callaza_i_sSelectNastavenia);if(CALLAZA_p_FormDataSupply
.CALLAZA_p_RecordCount==0){string callaza_l_sReturnValue="";CALLAZA.Base.Record.CALLAZA_RecordResult recordResult=
CALLAZA_p_FormDataProcess.CALLAZA_m_RecordEstablish(callaza_i_sUserTableName,out callaza_l_sReturnValue);if
(!recordResult.CALLAZA_p_IsError){CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value=callaza_l_sReturnValue;}else{CALLAZA_p_AddOn
.CALLAZA_p_SboApplication.MessageBox(recordResult.CALLAZA_p_ErrorDescription);}}else{CALLAZA_p_FormDataSupply
.CALLAZA_m_RefreshItemsValues(0);}callaza_i_sRPT=CALLAZA_p_Items["CALLAZA_ERPT0"].CALLAZA_p_ValueConverted;callaza_i_sRPT
=CALLAZA_p_Bussiness.CALLAZA_p_GlobalCrypting.CALLAZA_m_DecryptDataG("G",callaza_i_sRPT);callaza_i_sRPT0="";callaza_i_sRPT1
="";callaza_i_sRPT2="";if(CALLAZA_p_Items["CALLAZA_HRPTIS"].CALLAZA_p_ValueConverted=="Y"){CALLAZA_p_Items["CALLAZA_ERPT0"
].CALLAZA_p_ValueConverted="";}else{CALLAZA_p_Items["CALLAZA_ERPT0"].CALLAZA_p_ValueConverted="".PadLeft(callaza_i_sRPT
.Length,'*');}CALLAZA_p_Items["CALLAZA_ERPT1"].CALLAZA_p_ValueConverted="";CALLAZA_p_Items["CALLAZA_ERPT2"].CALLAZA_p_ValueConverted
="";CALLAZA_m_HandleItems("CALLAZA_HRPTIS");if(!CALLAZA_p_SboForm.Selected){CALLAZA_p_SboForm.Select();}CALLAZA_m_ModeOk
();}catch(Exception e){throw e;}}private void CALLAZA_m_AktualizujNastavenie(){string callaza_l_sMessage=
"";if(CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(out callaza_l_sMessage)){CALLAZA.Base.Record.CALLAZA_RecordResult
 recordResult=CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(callaza_i_sUserTableName,CALLAZA_p_PrimaryKeyItem
.CALLAZA_p_Value,CALLAZA_p_ItemsChanged);CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshDataSupply();CALLAZA_p_FormDataSupply
.CALLAZA_m_RefreshItemsValues();if(recordResult.CALLAZA_p_IsError){CALLAZA_p_AddOn.CALLAZA_p_SboApplication.
MessageBox(recordResult.CALLAZA_p_ErrorDescription);}}else{CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox
(callaza_l_sMessage);}}private bool CALLAZA_m_ValidateNastavenie(){bool callaza_l_bReturnValue=true;try{
// The checks run in order, and each failure shows its own message. First, the typed old password
// (RPT0) must equal the decrypted stored one. Next, the confirmation (RPT2) must equal the new
// password (RPT1). Last, the new password must not be empty. For example, with stored "abc", old
// "abc", new "x1" and confirmation "x2", check 02 fails. All three buffers are then cleared, and
// ERPT0 shows "***". When the stored password is empty, an empty old-password buffer passes the
// first check.
callaza_l_bReturnValue=callaza_l_bReturnValue&&callaza_i_sRPT0==callaza_i_sRPT;if(callaza_l_bReturnValue){callaza_l_bReturnValue
=callaza_l_bReturnValue&&callaza_i_sRPT2==callaza_i_sRPT1;if(!callaza_l_bReturnValue){callaza_i_sErrMsg=CALLAZA.Base.CALLAZA_Lang
.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName,"CALLAZA_m_ValidateNastavenie_02");CALLAZA_p_AddOn.CALLAZA_p_SboApplication
.MessageBox(callaza_i_sErrMsg);}else{callaza_l_bReturnValue=callaza_l_bReturnValue&&callaza_i_sRPT2!="";if(!
callaza_l_bReturnValue){callaza_i_sErrMsg=CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName,"CALLAZA_m_ValidateNastavenie_03"
);CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);}}}else{callaza_i_sErrMsg=CALLAZA.Base.CALLAZA_Lang
.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName,"CALLAZA_m_ValidateNastavenie_01");CALLAZA_p_AddOn.CALLAZA_p_SboApplication
.MessageBox(callaza_i_sErrMsg);}if(!callaza_l_bReturnValue){callaza_i_sRPT0="";callaza_i_sRPT1="";callaza_i_sRPT2
="";CALLAZA_p_Items["CALLAZA_ERPT0"].CALLAZA_p_ValueConverted="".PadLeft(callaza_i_sRPT.Length,'*');CALLAZA_p_Items
["CALLAZA_ERPT1"].CALLAZA_p_ValueConverted="";CALLAZA_p_Items["CALLAZA_ERPT2"].CALLAZA_p_ValueConverted="";CALLAZA_p_SboForm
.Update();}}catch(Exception e){throw e;}return callaza_l_bReturnValue;}private void CALLAZA_m_CitajHeslo(
ItemEvent pVal){string callaza_l_sValue="";switch(pVal.ItemUID){case"CALLAZA_ERPT0":callaza_l_sValue=callaza_i_sRPT0
;break;case"CALLAZA_ERPT1":callaza_l_sValue=callaza_i_sRPT1;break;case"CALLAZA_ERPT2":callaza_l_sValue=callaza_i_sRPT2
;break;default:break;}CALLAZA_p_Bussiness.CALLAZA_m_CitajHeslo(pVal.CharPressed,pVal.Modifiers,base
.CALLAZA_p_Items[pVal.ItemUID],ref callaza_l_sValue);switch(pVal.ItemUID){case"CALLAZA_ERPT0":callaza_i_sRPT0=
callaza_l_sValue;break;case"CALLAZA_ERPT1":callaza_i_sRPT1=callaza_l_sValue;break;case"CALLAZA_ERPT2":callaza_i_sRPT2=
callaza_l_sValue;break;default:break;}}private void CALLAZA_m_AktualizujHeslo(bool callaza_a_bAlterPassword
){string callaza_l_sDbUser=CALLAZA_p_Items["CALLAZA_ERPTN"].CALLAZA_p_Value;if(callaza_l_sDbUser!=""){if(CALLAZA_m_ValidateNastavenie
()){bool callaza_l_bPasswordAltered=false;if(callaza_a_bAlterPassword){int callaza_l_iReturnValue=CALLAZA_p_Bussiness
.CALLAZA_m_CreateDbUser(callaza_l_sDbUser,callaza_i_sRPT2,out callaza_i_sErrMsg);if(callaza_l_iReturnValue>=100){callaza_l_bPasswordAltered
=true;}else if(callaza_l_iReturnValue>-1){string callaza_sSql=callaza_i_sSelectAlterPassword.Replace("callaza_parameter1"
,callaza_l_sDbUser.Replace("'","''").Replace("]","]]"));callaza_sSql=callaza_sSql.Replace("callaza_parameter2",callaza_i_sRPT2.Replace("'","''"));if(CALLAZA_p_Bussiness.CALLAZA_m_ExecSQLCommand
(callaza_sSql,out callaza_i_sErrMsg)){callaza_l_bPasswordAltered=true;}else{callaza_i_sErrMsg=CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm
(callaza_i_sFormName,"CALLAZA_m_AktualizujHeslo_01");callaza_l_bPasswordAltered=CALLAZA_p_AddOn.CALLAZA_p_SboApplication
.MessageBox(callaza_i_sErrMsg,1,CALLAZA_p_Bussiness.CALLAZA_p_MessageYes,CALLAZA_p_Bussiness.CALLAZA_p_MessageNo
)==1;}}else if(callaza_l_iReturnValue==-1){CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg
);}}else{callaza_l_bPasswordAltered=true;}if(callaza_l_bPasswordAltered){CALLAZA_p_AdditiveValues.CALLAZA_m_Add
("CALLAZA_RPTP",callaza_i_sUserTableName,"U_CALLAZA_RPTP",CALLAZA_p_Bussiness.CALLAZA_p_GlobalCrypting.CALLAZA_m_EncryptDataG
("G",callaza_i_sRPT2));CALLAZA.Base.Record.CALLAZA_RecordResult recordResult=CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate
(callaza_i_sUserTableName,CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value,CALLAZA_p_ItemsChanged,CALLAZA_p_AdditiveValues
);CALLAZA_p_AdditiveValues.Clear();CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshDataSupply();CALLAZA_p_FormDataSupply
.CALLAZA_m_RefreshItemsValues();if(recordResult.CALLAZA_p_IsError){CALLAZA_p_AddOn.CALLAZA_p_SboApplication.
MessageBox(recordResult.CALLAZA_p_ErrorDescription);}else{callaza_i_sRPT=callaza_i_sRPT2;callaza_i_sRPT0=""
;callaza_i_sRPT1="";callaza_i_sRPT2="";CALLAZA_p_Items["CALLAZA_ERPT0"].CALLAZA_p_ValueConverted="".PadLeft(callaza_i_sRPT
.Length,'*');CALLAZA_p_Items["CALLAZA_ERPT1"].CALLAZA_p_ValueConverted="";CALLAZA_p_Items["CALLAZA_ERPT2"].CALLAZA_p_ValueConverted
="";}}}}else{callaza_i_sErrMsg=CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName,"CALLAZA_m_AktualizujHeslo_02"
);CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);}}private void CALLAZA_m_HandleItems(
string callaza_a_sItemUID){try{switch(callaza_a_sItemUID){case"CALLAZA_HRPTIS":ArrayList Items=new ArrayList
();Items.Add("CALLAZA_ERPTN");Items.Add("CALLAZA_ERPT0");Items.Add("CALLAZA_ERPT1");Items.Add("CALLAZA_ERPT2"
);Items.Add("CALLAZA_BRPTP1");Items.Add("CALLAZA_BRPTP");if(CALLAZA_p_Items[callaza_a_sItemUID].CALLAZA_p_ValueConverted
=="Y"){CALLAZA_m_SwitchItemsEnable(Items,false);}else{CALLAZA_m_SwitchItemsEnable(Items,true);CALLAZA_p_Items
["CALLAZA_ERPT0"].CALLAZA_p_ValueConverted="".PadLeft(callaza_i_sRPT.Length,'*');}break;default:break;
}}catch(Exception e){throw new Exception(CALLAZA_p_FormName+".CALLAZA_m_HandleItems :: "+e.Message);
}}}}
