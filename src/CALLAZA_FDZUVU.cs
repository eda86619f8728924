/*
 * Shows the repairs of one vehicle in the matrix CALLAZA_MUO and routes the user's add, edit and
 * delete actions. The constructor takes the parent form, which must be a CALLAZA_FDZUV or
 * CALLAZA_FDZUVN, copies its KAT value and reads the repair query from the SQL source file. On
 * load, the vehicle ID, the ECV text and the matrix rows come from that parent. A click in the
 * matrix stores the repair ID from column Col1 in callaza_i_sIdentifikatorMUO; the add, edit and
 * delete routines consume it and then reset it. Add and edit set the mode flags and repair ID
 * first, then open CALLAZA_FZZUVU with this form as parent; delete calls a stored procedure and
 * refreshes the matrix.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Forms;
using CALLAZA.Base;
using CALLAZA.Base.DataSupply;
using CALLAZA.Base.Form;
using CALLAZA.Base.StoredProcs;


namespace CALLAZA.AUTOMOBILY
{
    public class CALLAZA_FDZUVU : CALLAZA_Form
    {
        #region Deklarácie
        CALLAZA_AddOn callaza_i_clsAddOn;

        /// <summary>
        /// Records which of add or edit was requested last. CALLAZA_m_ADDOprava and
        /// CALLAZA_m_MODIFYOprava each set one flag and clear the other, and both flags are
        /// readable through public properties.
        /// </summary>
        private bool callaza_i_bPressed_ADD = false;
        private bool callaza_i_bPressed_MODIFY = false;

        CALLAZA_FDZUV callaza_i_clsFDZUV;
        CALLAZA_FDZUVN callaza_i_clsFDZUVN;

        private string callaza_i_sFormName = "CALLAZA_FDZUVU";
        private string callaza_i_sErrMsg = string.Empty;
        /// <summary>
        /// The user table from which an only-established record is deleted when the form closes.
        /// </summary>
        private string callaza_i_sUserTableName = "CALLAZA_AUO";

        /// <summary>
        /// The vehicle ID, taken from the parent on load and substituted into the repair query.
        /// </summary>
        private string callaza_i_sIDVozidlo = "";
        /// <summary>
        /// The ID of the repair being edited or deleted; empty means none. CALLAZA_m_RefreshOpravy
        /// reloads the rows only when it is non-empty.
        /// </summary>
        private string callaza_i_sIDOprava = "";

        private string callaza_i_sMemoJE = "";
        /// <summary>
        /// The repair ID from column Col1 of the last clicked matrix row; empty means no row is
        /// chosen. The add, edit and delete routines all reset it to empty.
        /// </summary>
        private string callaza_i_sIdentifikatorMUO = "";

        /// <summary>
        /// KAT is copied from the parent. "N" selects the CALLAZA_FDZUVN parent; any other value,
        /// including empty, selects the CALLAZA_FDZUV parent.
        /// </summary>
        private string callaza_i_sKAT = "";

        /// <summary>
        /// Query text containing the placeholder callaza_parameter, which is replaced by the
        /// vehicle ID before each matrix fill.
        /// </summary>
        private string callaza_i_sSelectOpravy = "";

        #endregion


        /// <summary>
        /// Konštruktor zobrazovanej formy.
        /// </summary>
        /// <param name="callaza_a_clsAddOn"> Instancia základného objektu doplnku. </param>
        /// <param name="callaza_a_sFormName"> Unikátne meno zobrazenej formy. </param>
        /// <param name="callaza_a_ParentObject"> Rodičovský objekt, ktorý formu vytvoril. </param>
        public CALLAZA_FDZUVU(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject)
            : base((CALLAZA.Base.AddOn.CALLAZA_AddOn)callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            callaza_i_clsAddOn = callaza_a_clsAddOn;

            // The parent must be resolved before the form loads, because loading reads the vehicle
            // from it. The query is read only when a parent exists.
            CALLAZA_m_SettingParentForms();
            CALLAZA_m_SettingFormSelects();

            // Holds the localized text under key CALLAZA_FDZUVU_01, exposed through
            // CALLAZA_p_MemoJE.
            callaza_i_sMemoJE = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_FDZUVU_01");
        }


        #region Atribúty

        /// <summary>
        /// Objekt predstavujúci hlavnú triedu doplnku.
        /// </summary>
        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get { return callaza_i_clsAddOn; }
        }

        /// <summary>
        /// Objekt sprístupňujúci obchodné metódy.
        /// </summary>
        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get { return CALLAZA_p_AddOn.CALLAZA_p_Bussiness; }
        }

        /// <summary>
        /// Nastavenie editovaceho režimu formy.
        /// </summary>
        public bool CALLAZA_p_PressedMODIFY
        {
            get
            {
                return callaza_i_bPressed_MODIFY;
            }
            set
            {
                callaza_i_bPressed_MODIFY = value;
            }
        }

        /// <summary>
        /// Nastavenie pridávacieho režimu formy.
        /// </summary>
        public bool CALLAZA_p_PressedADD
        {
            get
            {
                return callaza_i_bPressed_ADD;
            }
            set
            {
                callaza_i_bPressed_ADD = value;
            }
        }
        
        /// <summary>
        /// Vráti/nastaví identifikátor vozidla
        /// </summary>
        public string CALLAZA_p_IDVozidlo
        {
            get
            {
                return callaza_i_sIDVozidlo;
            }
            set
            {
                callaza_i_sIDVozidlo = value;
            }
        }

        /// <summary>
        /// Vráti/nastaví identifikátor opravy
        /// </summary>
        public string CALLAZA_p_IDOprava
        {
            get
            {
                return callaza_i_sIDOprava;
            }
            set
            {
                callaza_i_sIDOprava = value;
            }
        }

        /// <summary>
        /// Vráti hodnotu atribútu  /Memo JE/.
        /// </summary>
        public string CALLAZA_p_MemoJE
        {
            get { return callaza_i_sMemoJE; }
        }

        #endregion       


        /// <summary>
        /// Nastaví premenné pre rodičovské formuláre
        /// </summary>
        private void CALLAZA_m_SettingParentForms()
        {
            if (CALLAZA_p_ParentObject != null)
            {
                // The match is on the exact full type name. A subclass of either parent, or any
                // other parent type, leaves both parent fields null and KAT empty.
                switch (CALLAZA_p_ParentObject.GetType().FullName)
                {
                    case "CALLAZA.AUTOMOBILY.CALLAZA_FDZUV":

                        callaza_i_clsFDZUV = (CALLAZA_FDZUV)CALLAZA_p_ParentObject;
                        callaza_i_sKAT = callaza_i_clsFDZUV.CALLAZA_p_KAT;

                        break;

                    case "CALLAZA.AUTOMOBILY.CALLAZA_FDZUVN":

                        callaza_i_clsFDZUVN = (CALLAZA_FDZUVN)CALLAZA_p_ParentObject;
                        callaza_i_sKAT = callaza_i_clsFDZUVN.CALLAZA_p_KAT;

                        break;
                }
            }
        }

        /// <summary>
        /// Stiahnutie sql selectov z xml súboru.
        /// </summary>
        private void CALLAZA_m_SettingFormSelects()
        {
            if (CALLAZA_p_ParentObject != null)
            {
                // Takes query number 1 from the form's SQL source file. Without a parent the query
                // stays empty.
                callaza_i_sSelectOpravy = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 1);
            }
        }

        #region Reakcie na udalosti

        protected override void CALLAZA_m_FormLoadEvent()
        {
            // The form's data is loaded before the base load handling runs.
            CALLAZA_m_LoadForm();

            base.CALLAZA_m_FormLoadEvent();
        }


        protected override void CALLAZA_m_FORM_RESIZE_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            try
            {
                // Refits the columns of the matrix named in the form settings to the new size. Any
                // exception here is ignored, so the base resize handling still runs.
                CALLAZA_p_Matrixes[CALLAZA_p_SboForm.Settings.MatrixUID].CALLAZA_p_SboMatrix.AutoResizeColumns();
            }
            catch
            {

            }

            base.CALLAZA_m_FORM_RESIZE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }


        protected override void CALLAZA_m_GOT_FOCUS_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            // Remembers the item that received focus, looked up by its UID.
            CALLAZA_p_FocusedItem = CALLAZA_p_Items[pVal.ItemUID];
            
            base.CALLAZA_m_GOT_FOCUS_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }        


        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            // Runs before the base handler. Both buttons act on the repair remembered by the last
            // matrix click.
            switch (pVal.ItemUID)
            {                   
                //pridáva od opravy
                case "CALLAZA_BP":
                    CALLAZA_m_ADDOprava();
                    break;

                //vymaže opravy
                case "CALLAZA_BV":
                    CALLAZA_m_DELETEOprava();
                    break;
            }

            base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }


        protected override void CALLAZA_m_CLICK_BeforeActionTRUE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            string callaza_l_sItemUID = pVal.ItemUID;

            switch (callaza_l_sItemUID)
            {
                //---Matrixy---
                //prvky matrixu MUO
                case "CALLAZA_MUO":

                    // A click in Col0 only remembers the row's repair ID, so a later press of
                    // CALLAZA_BV can delete it. A click in any other column clears the selection
                    // and opens that repair for editing at once.
                    if (pVal.ColUID == "Col0")
                    {
                        callaza_i_sIdentifikatorMUO = CALLAZA_p_Matrixes["CALLAZA_MUO"].CALLAZA_m_GetCellValue("Col1", pVal.Row);
                    }
                    else
                    {
                        CALLAZA_Matrix callaza_l_MatrixMUO = CALLAZA_p_Matrixes["CALLAZA_MUO"];
                        callaza_l_MatrixMUO.CALLAZA_p_SboMatrix.ClearSelections();

                        callaza_i_sIdentifikatorMUO = callaza_l_MatrixMUO.CALLAZA_m_GetCellValue("Col1", pVal.Row);

                        CALLAZA_m_MODIFYOprava();
                    }

                    break;

            }

            base.CALLAZA_m_CLICK_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }


        protected override void CALLAZA_m_VALIDATE_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            // Marks the validated item as changed.
            CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged = true;

            base.CALLAZA_m_VALIDATE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }


        protected override void CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            // A record that was only established and never saved is removed from the user table by
            // its primary key before the form closes.
            if (CALLAZA_p_FormDataProcess.CALLAZA_p_RecordOnlyEstablished)
            {
                CALLAZA_p_FormDataProcess.CALLAZA_m_RecordDelete(callaza_i_sUserTableName, CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
            }

            base.CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        #endregion


        #region Načítanie dát do formy

        /// <summary>
        /// Naplnenie formuláru
        /// </summary>
        private void CALLAZA_m_LoadForm()
        {
            CALLAZA_DataSupply callaza_l_clsData = null;

            try
            {
                CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);

                bool callaza_l_bPressed = false;

                // A parent of one of the two matched types is required here. KAT "N" reads the
                // CALLAZA_FDZUVN parent; any other value reads the CALLAZA_FDZUV one.
                if (callaza_i_sKAT == "N")
                {
                    callaza_l_bPressed = callaza_i_clsFDZUVN.CALLAZA_p_PressedOpravy;
                }
                else
                {
                    callaza_l_bPressed = callaza_i_clsFDZUV.CALLAZA_p_PressedOpravy;
                }

                // Rows load only when the parent's PressedOpravy flag is set. The flag is cleared
                // afterwards so a later load event does not reload, and the repair ID is emptied
                // so no repair counts as chosen.
                if (callaza_l_bPressed)
                {
                    if (callaza_i_sKAT == "N")
                    {
                        callaza_i_sIDVozidlo = callaza_i_clsFDZUVN.CALLAZA_p_IDVozidlo;
                        callaza_i_sIDOprava = "";

                        CALLAZA_m_LoadOpravy();

                        callaza_i_clsFDZUVN.CALLAZA_p_PressedOpravy = false;
                    }
                    else
                    {
                        callaza_i_sIDVozidlo = callaza_i_clsFDZUV.CALLAZA_p_IDVozidlo;
                        callaza_i_sIDOprava = "";
                        
                        CALLAZA_m_LoadOpravy();

                        callaza_i_clsFDZUV.CALLAZA_p_PressedOpravy = false;
                    }
                }

                // Column resizing runs whether or not rows were loaded, and the form is then put
                // into OK mode.
                CALLAZA_p_Matrixes[CALLAZA_p_SboForm.Settings.MatrixUID].CALLAZA_p_SboMatrix.AutoResizeColumns();
                
                CALLAZA_m_ModeOk();
            }
            catch (Exception exc)
            {
                throw exc;
            }
            finally
            {
                if (callaza_l_clsData != null) callaza_l_clsData.Dispose();
            }
        }


        /// <summary>
        /// Naplnenie formuláru_Oprav
        /// </summary>
        private void CALLAZA_m_LoadOpravy()
        {
            // Shows the vehicle ID in CALLAZA_EZUV and the parent's ECV value in CALLAZA_EECV
            // before the rows are filled.
            CALLAZA_p_Items["CALLAZA_EZUV"].CALLAZA_p_Value = callaza_i_sIDVozidlo;

            if (callaza_i_sKAT == "N")
            {
                CALLAZA_p_Items["CALLAZA_EECV"].CALLAZA_p_Value = callaza_i_clsFDZUVN.CALLAZA_p_ECV;
            }
            else
            {
                CALLAZA_p_Items["CALLAZA_EECV"].CALLAZA_p_Value = callaza_i_clsFDZUV.CALLAZA_p_ECV;
            }

            CALLAZA_p_SboForm.Freeze(false);

            CALLAZA_Matrix callaza_l_MatrixMUO = CALLAZA_p_Matrixes["CALLAZA_MUO"];

            // The form stays frozen while the matrix is rebuilt and is unfrozen at the end, so it
            // redraws once.
            CALLAZA_p_SboForm.Freeze(true);
            
            // Apostrophes in the vehicle ID are doubled, as SQL string literals require; for
            // example, ID 12'A becomes 12''A. A null ID becomes empty.
            string callaza_l_sSelect = callaza_i_sSelectOpravy.Replace("callaza_parameter", (callaza_i_sIDVozidlo ?? "").Replace("'", "''"));
            callaza_l_MatrixMUO.CALLAZA_m_SetMatrixFromDataSupply(callaza_l_sSelect);
            callaza_l_MatrixMUO.CALLAZA_m_SelectionModeAuto();
            callaza_l_MatrixMUO.CALLAZA_m_Update();
            CALLAZA_p_SboForm.Freeze(false);
        }

        /// <summary>
        /// Vymazanie opravy
        /// </summary>
        private void CALLAZA_m_VymazOpravu(int callaza_a_iVozidloID, int callaza_a_iOpravaID)
        {
            try
            {
                // The parameters are passed in this order: repair ID, the constant 1, then vehicle
                // ID.
                ArrayList callaza_l_sParameter = new ArrayList();
                callaza_l_sParameter.Add(callaza_a_iOpravaID);
                callaza_l_sParameter.Add(1);
                callaza_l_sParameter.Add(callaza_a_iVozidloID);

                CALLAZA_ResultSP callaza_l_clsResult = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_CALLAZA_AU_DeleteOprava", callaza_l_sParameter);

                // A failure reported by the procedure is shown to the user, not thrown. Only
                // exceptions from the call itself propagate.
                if (callaza_l_clsResult.CALLAZA_p_IsError)
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_clsResult.CALLAZA_p_ErrorDescription, 1, "", "", "");
                }
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }

        #endregion


        #region Opravy

        /// <summary>
        /// Metóda, ktorá rieši, čo sa deje pri stlačení tlačidla "Pridať".
        /// </summary>        
        private void CALLAZA_m_ADDOprava()
        {
            // Add mode clears the primary key and the repair ID, so both are empty when
            // CALLAZA_FZZUVU opens.
            callaza_i_bPressed_ADD = true;
            callaza_i_bPressed_MODIFY = false;

            CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value = "";
            callaza_i_sIDOprava = "";

            CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZZUVU", this);

            callaza_i_sIdentifikatorMUO = "";
        }

        /// <summary>
        /// Metóda, ktorá rieši, čo sa deje pri stlačení "Modify".
        /// </summary>
        private void CALLAZA_m_MODIFYOprava()
        {
            // The edit form opens only when a row was clicked; with no remembered ID, a localized
            // message is shown instead. In both cases the remembered ID is cleared, so the next
            // action needs a new click.
            callaza_i_bPressed_MODIFY = true;
            callaza_i_bPressed_ADD = false;

            CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value = "";
            callaza_i_sIDOprava = "";

            if (callaza_i_sIdentifikatorMUO != "")
            {
                callaza_i_sIDOprava = callaza_i_sIdentifikatorMUO;
                CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value = callaza_i_sIDOprava;

                CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZZUVU", this);
            }
            else
            {
                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_MODIFYOprava_01");
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
            }

            callaza_i_sIdentifikatorMUO = "";
        }

        /// <summary>
        /// Metóda, ktorá rieši, čo sa deje pri stlačení "Delete".
        /// </summary>
        private void CALLAZA_m_DELETEOprava()
        {
            string callaza_l_sErrorMessage = "";

            CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value = "";
            callaza_i_sIDOprava = "";                       
            
            // The primary key item takes the remembered repair ID, so the existence check below
            // passes whenever a row was chosen.
            if (callaza_i_sIdentifikatorMUO != "")
            {
                callaza_i_sIDOprava = callaza_i_sIdentifikatorMUO;
                CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value = callaza_i_sIDOprava;

                if (CALLAZA_m_ExistPrimaryKey(out callaza_l_sErrorMessage))
                {
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_DELETEOprava_01");

                    string callaza_l_sButton2, callaza_l_sButton1;
                    // The localized text holds the question and two button captions separated by
                    // '%', with '#' turned into the '&' accelerator. For example,
                    // "Delete?%#Yes%#No" yields "&No" for the second button, "&Yes" for the first
                    // and the question "Delete?". The text must contain two '%' characters: with
                    // none, LastIndexOf returns -1 and Substring(0, -1) throws.
                    string callaza_l_sButton2Tmp = callaza_i_sErrMsg.Substring(callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&");
                    callaza_i_sErrMsg = callaza_i_sErrMsg.Substring(0, callaza_i_sErrMsg.LastIndexOf("%"));
                    callaza_l_sButton1 = callaza_i_sErrMsg.Substring(callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&");
                    callaza_i_sErrMsg = callaza_i_sErrMsg.Substring(0, callaza_i_sErrMsg.LastIndexOf("%"));

                    int callaza_l_iVysledok = CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 2, callaza_l_sButton1, callaza_l_sButton2Tmp, "");

                    // SAP's MessageBox returns the 1-based number of the pressed button, so 1
                    // means the first caption. The vehicle ID comes from the first foreign key
                    // item.
                    if (callaza_l_iVysledok == 1)
                    {
                        CALLAZA_m_VymazOpravu(CALLAZA_m_ParseInt(CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value), CALLAZA_m_ParseInt(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value));
                    }
                }
                else
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_sErrorMessage, 1, "", "", "");
                }
            }
            else
            {
                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_DELETEOprava_02");
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");     
            }


            // The refresh runs after every delete attempt, but it reloads rows only when a repair
            // ID was set above, that is, when a row had been chosen.
            CALLAZA_m_RefreshOpravy();
            callaza_i_sIdentifikatorMUO = "";
        }

        /// <summary>
        /// Metóda, ktorá overuje, či je vyplnený aspoň jeden atribút natavený ako primárny kľúč.
        /// </summary>
        /// <param name="callaza_a_sErrorMessage"> Chybová hláška. </param>
        /// <returns> Pravdivostná hodnota. V prípade, že nie je vyplnený aspoň jeden primárny kľúč, vráti /False/, v opačnom prípade /True/ .</returns>
        private bool CALLAZA_m_ExistPrimaryKey(out string callaza_a_sErrorMessage)
        {
            bool callaza_l_bResult = false;

            // Only an empty string counts as a missing key.
            if (CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value == "")
            {                
                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_ExistPrimaryKey_01");
                callaza_a_sErrorMessage = callaza_i_sErrMsg;
            }
            else
            {
                callaza_l_bResult = true;
                callaza_a_sErrorMessage = "";
            }

            return callaza_l_bResult;
        }

        /// <summary>
        /// Metóda, ktorá obnovuje dáta opráv vozidla.
        /// </summary>
        public void CALLAZA_m_RefreshOpravy()
        {
            bool callaza_l_bRefresh = false;

            if (callaza_i_sKAT == "N")
            {
                callaza_l_bRefresh = callaza_i_clsFDZUVN != null;
            }
            else
            {
                callaza_l_bRefresh = callaza_i_clsFDZUV != null;
            }

            // Nothing is refreshed without a parent of the type KAT selects or without a current
            // repair ID. After a refresh, both the repair ID and the remembered row are cleared,
            // so a second call does nothing.
            if (callaza_l_bRefresh && callaza_i_sIDOprava != "")
            {
                CALLAZA_Matrix callaza_l_MatrixMUO = CALLAZA_p_Matrixes["CALLAZA_MUO"];

                CALLAZA_p_SboForm.Freeze(true);
                callaza_l_MatrixMUO.CALLAZA_m_Clear();
                
                string callaza_l_sSelect = callaza_i_sSelectOpravy.Replace("callaza_parameter", (callaza_i_sIDVozidlo ?? "").Replace("'", "''"));
                callaza_l_MatrixMUO.CALLAZA_m_SetMatrixFromDataSupply(callaza_l_sSelect);
                callaza_l_MatrixMUO.CALLAZA_m_SelectionModeAuto();

                callaza_l_MatrixMUO.CALLAZA_m_Update();
                CALLAZA_p_SboForm.Freeze(false);

                callaza_i_sIDOprava = "";
                callaza_i_sIdentifikatorMUO = "";
            }
        }

        #endregion

    }
}
