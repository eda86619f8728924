/*
 * Implements a search dialog that builds a SELECT over a configured table from up to five column
 * expressions, optional equality filters and a sort ordinal, fills the grid with the result, and
 * lets the user step through rows whose chosen column starts with typed text. The caller sets the
 * column, mapping, table and condition properties, then calls CALLAZA_m_fndLoadRecords once; after
 * that the combo box rewrites only the trailing ORDER BY digit and reloads. Enter in the search
 * box and the previous and next buttons all share one current-row position, which
 * CALLAZA_m_FindRecord moves. Choosing a row by double-click or with the find button copies that
 * record into the parent form by primary key and runs follow-ups for the specific caller. Closing
 * without the find button runs the cancel follow-ups instead.
 */
using System;

using SAPbouiCOM;

using CALLAZA.Base;
using CALLAZA.Base.AddOn;
using CALLAZA.Base.DataSupply;
using CALLAZA.Base.Form;

namespace CALLAZA.AUTOMOBILY
{
    /// <summary>
    /// Search dialog form; the query text, the search position and the result state all live in
    /// instance fields, so each instance serves one caller and one load.
    /// </summary>
    public class CALLAZA_FIND1 : CALLAZA_Form
    {
        private CALLAZA_AddOn callaza_i_clsAddOn;
        /// <summary>
        /// The object passed by the caller, kept so CALLAZA_m_SettingParentForms can decide whether
        /// it is a form whose records can be reloaded.
        /// </summary>
        private Object callaza_i_oParentObject;
        /// <summary>
        /// Null unless the parent object passed the base-type check;
        /// CALLAZA_m_HandleMatrixSelection skips loading into the parent when it is null.
        /// </summary>
        private CALLAZA_Form callaza_i_clsParentForm;

        private CALLAZA_Matrix callaza_i_clsMatrix;
        private Matrix callaza_i_sboMatrix;

        /// <summary>
        /// Key under which the localized loading message is looked up in CALLAZA_m_FindRecord.
        /// </summary>
        private string callaza_i_sFormName = "CALLAZA_FIND1";
        /// <summary>
        /// Compared with the parent object's direct base type, so only classes that derive straight
        /// from CALLAZA_Form qualify as a parent form.
        /// </summary>
        private string callaza_i_sFormBaseTypeFullName = "CALLAZA.Base.Form.CALLAZA_Form";

        /// <summary>
        /// Grows into the full query in CALLAZA_m_fndLoadRecords and must still hold just this
        /// prefix when that method runs. Its last character later becomes the ORDER BY ordinal,
        /// which the combo handler replaces.
        /// </summary>
        private string callaza_i_sSelect = "SELECT ";
        /// <summary>
        /// Captions of the five grid columns; an empty caption leaves that column out of the grid
        /// captions, the combo box and the SELECT list.
        /// </summary>
        private string callaza_i_sColNamePrimaryKey = "";
        private string callaza_i_sColName2 = "";
        private string callaza_i_sColName3 = "";
        private string callaza_i_sColName4 = "";
        private string callaza_i_sColName5 = "";
        /// <summary>
        /// SQL expressions selected for the matching columns; each is used only when the caption of
        /// the same column is set.
        /// </summary>
        private string callaza_i_sColMappingPrimaryKey = "";
        private string callaza_i_sColMapping2 = "";
        private string callaza_i_sColMapping3 = "";
        private string callaza_i_sColMapping4 = "";
        private string callaza_i_sColMapping5 = "";
        private string callaza_i_sTableName = "";
        /// <summary>
        /// Equality filters keyed by column name, turned into the WHERE clause by
        /// CALLAZA_m_PrepareWhere; entries with an empty key or an empty value are ignored.
        /// </summary>
        private System.Collections.Hashtable callaza_i_htConditions = new System.Collections.Hashtable();

        /// <summary>
        /// Primary key read from column 1 of the last chosen row.
        /// </summary>
        private string callaza_i_sPrimaryKey = "";
        /// <summary>
        /// Direction flags for CALLAZA_m_FindRecord; every caller sets exactly one of them to true.
        /// </summary>
        private bool callaza_i_bNext;
        private bool callaza_i_bPrevious;
        /// <summary>
        /// One-based row of the last match, or 0 before the first search so that a forward scan
        /// begins at row 1.
        /// </summary>
        private int callaza_i_iCurrentPosition;
        private string callaza_i_sStartWith = "";
        /// <summary>
        /// Set only by the find button, just before closing, so the close handler can tell a
        /// confirmed choice from a cancel.
        /// </summary>
        private bool callaza_i_bOK_FIND;

        public CALLAZA_FIND1(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject)
            : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            callaza_i_clsAddOn = callaza_a_clsAddOn;
            callaza_i_oParentObject = callaza_a_ParentObject;

            // Must follow the assignment of the parent object, which the check reads.
            CALLAZA_m_SettingParentForms();
        }

        private void CALLAZA_m_SettingParentForms()
        {
            // Checks the direct base type only; a null parent or any other type leaves the parent
            // form null.
            if (callaza_i_oParentObject != null && callaza_i_oParentObject.GetType().BaseType.FullName == callaza_i_sFormBaseTypeFullName)
            {
                callaza_i_clsParentForm = (CALLAZA_Form)callaza_i_oParentObject;
            }
        }

        #region Properties

        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get
            {
                return callaza_i_clsAddOn;
            }
        }

        /// <summary>
        /// Business helper reached through the add-on, used here to read the grid's selected rows.
        /// </summary>
        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get
            {
                return CALLAZA_p_AddOn.CALLAZA_p_Bussiness;
            }
        }

        public string CALLAZA_p_fndColNamePrimaryKey
        {
            get
            {
                return callaza_i_sColNamePrimaryKey;
            }
            set
            {
                callaza_i_sColNamePrimaryKey = value;
            }
        }

        public string CALLAZA_p_fndColName2
        {
            get
            {
                return callaza_i_sColName2;
            }
            set
            {
                callaza_i_sColName2 = value;
            }
        }

        public string CALLAZA_p_fndColName3
        {
            get
            {
                return callaza_i_sColName3;
            }
            set
            {
                callaza_i_sColName3 = value;
            }
        }

        public string CALLAZA_p_fndColName4
        {
            get
            {
                return callaza_i_sColName4;
            }
            set
            {
                callaza_i_sColName4 = value;
            }
        }

        public string CALLAZA_p_fndColName5
        {
            get
            {
                return callaza_i_sColName5;
            }
            set
            {
                callaza_i_sColName5 = value;
            }
        }

        public string CALLAZA_p_fndColMappingPrimaryKey
        {
            get
            {
                return callaza_i_sColMappingPrimaryKey;
            }
            set
            {
                callaza_i_sColMappingPrimaryKey = value;
            }
        }

        public string CALLAZA_p_fndColMapping2
        {
            get
            {
                return callaza_i_sColMapping2;
            }
            set
            {
                callaza_i_sColMapping2 = value;
            }
        }

        public string CALLAZA_p_fndColMapping3
        {
            get
            {
                return callaza_i_sColMapping3;
            }
            set
            {
                callaza_i_sColMapping3 = value;
            }
        }

        public string CALLAZA_p_fndColMapping4
        {
            get
            {
                return callaza_i_sColMapping4;
            }
            set
            {
                callaza_i_sColMapping4 = value;
            }
        }

        public string CALLAZA_p_fndColMapping5
        {
            get
            {
                return callaza_i_sColMapping5;
            }
            set
            {
                callaza_i_sColMapping5 = value;
            }
        }

        public string CALLAZA_p_fndTableName
        {
            get
            {
                return callaza_i_sTableName;
            }
            set
            {
                callaza_i_sTableName = value;
            }
        }

        /// <summary>
        /// Replacing the table swaps the whole filter set; it is read only when
        /// CALLAZA_m_fndLoadRecords builds the query.
        /// </summary>
        public System.Collections.Hashtable CALLAZA_p_fndConditions
        {
            get
            {
                return callaza_i_htConditions;
            }
            set
            {
                callaza_i_htConditions = value;
            }
        }

        #endregion

        #region Event handlers

        protected override void CALLAZA_m_FormLoadEvent()
        {
            // Toolbar icons are switched off before the base load logic runs.
            CALLAZA_m_LoadForm();
            base.CALLAZA_m_FormLoadEvent();
        }

        protected override void CALLAZA_m_FORM_RESIZE_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            try
            {
                // Any exception here is swallowed so the base handler below always runs.
                CALLAZA_p_Matrixes[CALLAZA_p_SboForm.Settings.MatrixUID].CALLAZA_p_SboMatrix.AutoResizeColumns();
            }
            catch
            { 
            }

            base.CALLAZA_m_FORM_RESIZE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            // ItemChanged limits the reload to an actual change of the chosen column.
            if (pVal.ItemUID == "CALLAZA_CFIND" && pVal.ItemChanged)
            {
                // Combo values 0 to 4 stand for grid columns 1 to 5, which are also the ordinals
                // of the SELECT list.
                int iIndex = CALLAZA_m_ParseInt(CALLAZA_p_Items["CALLAZA_CFIND"].CALLAZA_p_ValueConverted) + 1;
                // Swaps the trailing sort digit: for example, combo value 2 gives index 3 and
                // turns '... ORDER BY 2' into '... ORDER BY 3'. This relies on the query ending in
                // a single digit, which holds because the index ranges over 1 to 5.
                callaza_i_sSelect = callaza_i_sSelect.Substring(0, callaza_i_sSelect.Length - 1) + iIndex.ToString();
                // The form is frozen while the grid is cleared and refilled, so the empty
                // intermediate state is not drawn.
                CALLAZA_p_SboForm.Freeze(true);
                try
                {
                    callaza_i_clsMatrix.CALLAZA_m_Clear();
                    callaza_i_clsMatrix.CALLAZA_m_SetMatrixFromDataSupply(callaza_i_sSelect);
                }
                finally
                {
                    CALLAZA_p_SboForm.Freeze(false);
                }
            }

            base.CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_DOUBLE_CLICK_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            string ItemUID;

            ItemUID = pVal.ItemUID;


            switch (ItemUID)
            {
                // A double-click on the grid loads the row into the parent but, unlike the find
                // button, neither closes the dialog nor marks the choice confirmed.
                case "CALLAZA_MFIND":
                    CALLAZA_m_HandleMatrixSelection();
                    break;
            }


            base.CALLAZA_m_DOUBLE_CLICK_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            try
            {
                string sItemUID = pVal.ItemUID;

                switch (sItemUID)
                {
                    case "CALLAZA_BFIND":
                        // Loads the selected row into the parent, then marks the choice confirmed
                        // before closing, because Close raises the close event that checks the
                        // flag.
                        CALLAZA_m_HandleMatrixSelection();
                        callaza_i_bOK_FIND = true;
                        CALLAZA_p_SboForm.Close();
                        break;
                    // Previous and next continue from the position left by the last search.
                    case "CALLAZA_BPR":
                        CALLAZA_m_FindingPrevious();
                        break;
                    case "CALLAZA_BNX":
                        CALLAZA_m_FindingNext();
                        break;
                }

            }
            catch (Exception ex)
            {
                // Errors from any button are shown to the user instead of propagating; the finally
                // block still passes the event to the base handler.
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(ex.Message, 1, "", "", "");
            }
            finally
            {
                base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
            }
        }

        protected override void CALLAZA_m_KEY_DOWN_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            if (pVal.ItemUID == "CALLAZA_EFIND")
            {
                // Only key presses in the search box reach here, and CALLAZA_m_FindingStart
                // ignores every key except Enter.
                CALLAZA_m_FindingStart(pVal);
            }
            base.CALLAZA_m_KEY_DOWN_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            // Closing by any route other than the find button counts as a cancel.
            if (!callaza_i_bOK_FIND)
            {
                CALLAZA_m_AdditionalOperationsOnCancel();
            }
            base.CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        #endregion

        private void CALLAZA_m_LoadForm()
        {
            try
            {
                // Called with all six flags false, switching off the toolbar icons it controls
                // while the dialog is open.
                this.CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Public entry point the caller uses after setting the properties: it configures the grid,
        /// fills the combo, builds the query and loads the rows. For example, with the primary key
        /// and column 2 set, table T and one condition, the query reads "SELECT m1 AS a1,m2 AS a2
        /// FROM [T]  WHERE c=N'v' ORDER BY 2", where a1 and a2 are the data-bind aliases of grid
        /// columns 1 and 2.
        /// </summary>
        public void CALLAZA_m_fndLoadRecords()
        {
            string sSelects = "";
            string sWhere = "";
            // The initial sort is by the second selected column, matching the combo default of 1
            // set in CALLAZA_m_SetComboBoxValues.
            string sSortBy = " ORDER BY 2";

            try
            {
                callaza_i_clsMatrix = CALLAZA_p_Matrixes["CALLAZA_MFIND"];
                callaza_i_sboMatrix = callaza_i_clsMatrix.CALLAZA_p_SboMatrix;
                // Single selection means CALLAZA_m_HandleMatrixSelection only ever needs the first
                // selected row.
                callaza_i_clsMatrix.CALLAZA_m_SelectionModeSingle();

                CALLAZA_m_SetMatrixColumnNames(callaza_i_clsMatrix);
                CALLAZA_m_SetComboBoxValues();

                // Each selected expression is aliased to the data-bind alias of its grid column,
                // so result columns land in the right grid columns. The primary key entry has no
                // leading comma, so the list starts correctly only when that entry is configured.
                if (callaza_i_sColNamePrimaryKey != "")
                {
                    sSelects = sSelects + callaza_i_sColMappingPrimaryKey + " AS " + callaza_i_sboMatrix.Columns.Item(1).DataBind.Alias;
                }
                if (callaza_i_sColName2 != "")
                {
                    sSelects = sSelects + "," + callaza_i_sColMapping2 + " AS " + callaza_i_sboMatrix.Columns.Item(2).DataBind.Alias;
                }
                if (callaza_i_sColName3 != "")
                {
                    sSelects = sSelects + "," + callaza_i_sColMapping3 + " AS " + callaza_i_sboMatrix.Columns.Item(3).DataBind.Alias;
                }
                if (callaza_i_sColName4 != "")
                {
                    sSelects = sSelects + "," + callaza_i_sColMapping4 + " AS " + callaza_i_sboMatrix.Columns.Item(4).DataBind.Alias;
                }
                if (callaza_i_sColName5 != "")
                {
                    sSelects = sSelects + "," + callaza_i_sColMapping5 + " AS " + callaza_i_sboMatrix.Columns.Item(5).DataBind.Alias;
                }

                // Empty when no condition qualifies, which leaves the query unfiltered.
                sWhere = CALLAZA_m_PrepareWhere();

                // The table name is wrapped in square brackets; column expressions and filter
                // names are inserted as given.
                callaza_i_sSelect = callaza_i_sSelect + sSelects + " FROM [" + callaza_i_sTableName + "] " + sWhere + sSortBy;


                CALLAZA_p_SboForm.Freeze(true);
                try
                {
                    callaza_i_clsMatrix.CALLAZA_m_SetMatrixFromDataSupply(callaza_i_sSelect);
                    // Resizes the matrix named by the form settings, the same lookup the resize
                    // handler uses.
                    CALLAZA_p_Matrixes[CALLAZA_p_SboForm.Settings.MatrixUID].CALLAZA_p_SboMatrix.AutoResizeColumns();
                }
                finally
                {
                    CALLAZA_p_SboForm.Freeze(false);
                }

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Writes captions to grid columns 1 to 5; a column with an empty caption keeps whatever
        /// title the form defines.
        /// </summary>
        private void CALLAZA_m_SetMatrixColumnNames(CALLAZA_Matrix callaza_a_clsMatrix)
        {
            //Columns...
            if (callaza_i_sColNamePrimaryKey != "")
            {
                callaza_a_clsMatrix.CALLAZA_p_ColumnsMtx[1].CALLAZA_p_SboColumn.TitleObject.Caption = callaza_i_sColNamePrimaryKey;
            }
            if (callaza_i_sColName2 != "")
            {
                callaza_a_clsMatrix.CALLAZA_p_ColumnsMtx[2].CALLAZA_p_SboColumn.TitleObject.Caption = callaza_i_sColName2;
            }
            if (callaza_i_sColName3 != "")
            {
                callaza_a_clsMatrix.CALLAZA_p_ColumnsMtx[3].CALLAZA_p_SboColumn.TitleObject.Caption = callaza_i_sColName3;
            }
            if (callaza_i_sColName4 != "")
            {
                callaza_a_clsMatrix.CALLAZA_p_ColumnsMtx[4].CALLAZA_p_SboColumn.TitleObject.Caption = callaza_i_sColName4;
            }
            if (callaza_i_sColName5 != "")
            {
                callaza_a_clsMatrix.CALLAZA_p_ColumnsMtx[5].CALLAZA_p_SboColumn.TitleObject.Caption = callaza_i_sColName5;
            }
        }

        /// <summary>
        /// Adds one combo entry per configured column, with values 0 to 4 matching grid columns 1
        /// to 5 after the +1 in CALLAZA_m_GetColIndex.
        /// </summary>
        private void CALLAZA_m_SetComboBoxValues()
        {
            //Combos...
            if (callaza_i_sColNamePrimaryKey != "")
            {
                CALLAZA_p_Items["CALLAZA_CFIND"].CALLAZA_p_SboComboBox.ValidValues.Add("0", callaza_i_sColNamePrimaryKey);
            }
            if (callaza_i_sColName2 != "")
            {
                CALLAZA_p_Items["CALLAZA_CFIND"].CALLAZA_p_SboComboBox.ValidValues.Add("1", callaza_i_sColName2);
            }
            if (callaza_i_sColName3 != "")
            {
                CALLAZA_p_Items["CALLAZA_CFIND"].CALLAZA_p_SboComboBox.ValidValues.Add("2", callaza_i_sColName3);
            }
            if (callaza_i_sColName4 != "")
            {
                CALLAZA_p_Items["CALLAZA_CFIND"].CALLAZA_p_SboComboBox.ValidValues.Add("3", callaza_i_sColName4);
            }
            if (callaza_i_sColName5 != "")
            {
                CALLAZA_p_Items["CALLAZA_CFIND"].CALLAZA_p_SboComboBox.ValidValues.Add("4", callaza_i_sColName5);
            }
            // Value 1 points at grid column 2, which matches the initial ORDER BY 2 of the query.
            CALLAZA_p_Items["CALLAZA_CFIND"].CALLAZA_p_Value = "1";
        }

        private void CALLAZA_m_SetMatrixDBDatasources(CALLAZA_Matrix callaza_a_clsMatrix)
        {
            if (callaza_i_sColMappingPrimaryKey != "")
            {
                callaza_a_clsMatrix.CALLAZA_p_ColumnsMtx[1].CALLAZA_p_SboColumn.DataBind.SetBound(true, "", callaza_i_sColMappingPrimaryKey);
            }
            if (callaza_i_sColMapping2 != "")
            {
                callaza_a_clsMatrix.CALLAZA_p_ColumnsMtx[2].CALLAZA_p_SboColumn.DataBind.SetBound(true, "", callaza_i_sColMapping2);
            }
            if (callaza_i_sColMapping3 != "")
            {
                callaza_a_clsMatrix.CALLAZA_p_ColumnsMtx[3].CALLAZA_p_SboColumn.DataBind.SetBound(true, "", callaza_i_sColMapping3);
            }
            if (callaza_i_sColMapping4 != "")
            {
                callaza_a_clsMatrix.CALLAZA_p_ColumnsMtx[4].CALLAZA_p_SboColumn.DataBind.SetBound(true, "", callaza_i_sColMapping4);
            }
            if (callaza_i_sColMapping5 != "")
            {
                callaza_a_clsMatrix.CALLAZA_p_ColumnsMtx[5].CALLAZA_p_SboColumn.DataBind.SetBound(true, "", callaza_i_sColMapping5);
            }
        }

        /// <summary>
        /// Builds " WHERE k1=N'v1' AND k2=N'v2'" from the conditions, or returns an empty string
        /// when none qualifies. Single quotes in values are doubled, so a value a'b becomes
        /// N'a''b'; keys are inserted unchanged. Hashtable order is not fixed, which only reorders
        /// the ANDed terms.
        /// </summary>
        private string CALLAZA_m_PrepareWhere()
        {
            string sResult = "";

            System.Collections.DictionaryEntry oDictionary;
            string sFilterColName = "";
            string sFilterValue = "";

            try
            {
                if (callaza_i_htConditions.Count > 0)
                {
                    bool bReset = true;

                    foreach (System.Collections.DictionaryEntry oDictTmp in callaza_i_htConditions)
                    {
                        oDictionary = oDictTmp;
                        sFilterColName = oDictionary.Key.ToString();
                        sFilterValue = oDictionary.Value.ToString();

                        if (sFilterColName != "" && sFilterValue != "")
                        {
                            // bReset marks the first accepted entry, which opens the clause;
                            // skipped entries do not consume it.
                            if (bReset)
                            {
                                sResult = " WHERE ";
                            }
                            else
                            {
                                sResult = sResult + " AND ";
                            }

                            sResult = sResult + sFilterColName + "=N'" + sFilterValue.Replace("'", "''") + "'";

                            bReset = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return sResult;
        }

        /// <summary>
        /// Takes the first selected row, reads its primary key from grid column 1 and looks for a
        /// row with the same key in the parent form's data supply. Matching is an exact string
        /// comparison. On the first match the parent's items are refreshed from that row and the
        /// caller follow-ups run. With no selection, no parent form, no data supply or no match,
        /// nothing is loaded and the follow-ups are skipped.
        /// </summary>
        private void CALLAZA_m_HandleMatrixSelection()
        {
            System.Collections.ArrayList alSelectedRows;
            int iSelectedRow;

            string sPrimaryKeyValue;

            alSelectedRows = CALLAZA_p_Bussiness.CALLAZA_m_GetMatrixSelectedRows(CALLAZA_p_SboForm, callaza_i_sboMatrix);

            if (alSelectedRows.Count > 0)
            {
                iSelectedRow = (int)alSelectedRows[0];
                // Grid column 1 always holds the primary key expression, so the key is read from
                // there whatever column the combo currently searches.
                callaza_i_sPrimaryKey = callaza_i_clsMatrix.CALLAZA_m_GetCellValue(1, iSelectedRow);
                if ((object)callaza_i_clsParentForm != null && callaza_i_clsParentForm.CALLAZA_p_FormDataSupply.CALLAZA_p_DataSupply != null)
                {
                    foreach (CALLAZA_Row oRow in callaza_i_clsParentForm.CALLAZA_p_FormDataSupply.CALLAZA_p_DataSupply.CALLAZA_p_Rows)
                    {
                        // The parent's key value in each row is found under the UID of its
                        // primary-key item.
                        sPrimaryKeyValue = oRow.CALLAZA_p_Columns[callaza_i_clsParentForm.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_ItemUID].CALLAZA_p_Value;

                        if (sPrimaryKeyValue == callaza_i_sPrimaryKey)
                        {
                            callaza_i_clsParentForm.CALLAZA_p_SboForm.Freeze(true);
                            callaza_i_clsParentForm.CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshItemsValues(oRow.CALLAZA_p_Index);
                            callaza_i_clsParentForm.CALLAZA_p_SboForm.Freeze(false);
                            callaza_i_clsParentForm.CALLAZA_p_SboForm.Update();
                            
                            CALLAZA_m_AdditionalOperations();

                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Enter (character code 13) restarts the search at row 1 by resetting the position to 0
        /// and scanning forward.
        /// </summary>
        private void CALLAZA_m_FindingStart(ItemEvent pVal)
        {
            if (pVal.CharPressed == 13)
            {
                callaza_i_iCurrentPosition = 0;
                callaza_i_bNext = true;
                callaza_i_bPrevious = false;
                CALLAZA_m_FindRecord();
            }
        }

        private void CALLAZA_m_FindingNext()
        {
            callaza_i_bNext = true;
            callaza_i_bPrevious = false;
            CALLAZA_m_FindRecord();
        }

        private void CALLAZA_m_FindingPrevious()
        {
            callaza_i_bNext = false;
            callaza_i_bPrevious = true;
            CALLAZA_m_FindRecord();
        }

        /// <summary>
        /// Maps combo values 0 to 4 onto grid columns 1 to 5; for example, value 1 yields column 2.
        /// </summary>
        private int CALLAZA_m_GetColIndex()
        {
            return (CALLAZA_m_ParseInt(CALLAZA_p_Items["CALLAZA_CFIND"].CALLAZA_p_ValueConverted) + 1);
        }

        /// <summary>
        /// Scans the chosen column for the first cell whose uppercase text starts with the
        /// uppercase search text, moving away from the current position in the set direction. For
        /// example, with 10 rows and position 3, a forward scan checks rows 4 to 10 and a backward
        /// scan checks rows 2 down to 1. There is no wrap-around: with no match, the position and
        /// selection stay as they were. An empty search text matches any cell, so it just steps one
        /// row.
        /// </summary>
        private void CALLAZA_m_FindRecord()
        {
            try
            {
                this.CALLAZA_m_LoadingBegin(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_FindRecord_01"));
                string sCellValue;
                int iTmp = 0;
                int iColIndex = CALLAZA_m_GetColIndex();
                // The search text is reread on every call, so editing the box between next and
                // previous changes the prefix without resetting the position.
                callaza_i_sStartWith = CALLAZA_p_Items["CALLAZA_EFIND"].CALLAZA_p_SboEditText.String.ToUpper();
                int iRowCount = callaza_i_sboMatrix.RowCount;
                if (iRowCount > 0)
                {
                    if (callaza_i_bNext)
                    {
                        iTmp = callaza_i_iCurrentPosition + 1;
                        // Past the last row the forward scan does nothing. The same holds backward
                        // before row 1, including a previous search made before any forward one,
                        // while the position is still 0.
                        if (iTmp <= iRowCount)
                        {
                            for (int i = iTmp; i <= iRowCount; i++)
                            {
                                sCellValue = callaza_i_clsMatrix.CALLAZA_m_GetCellValue(iColIndex, i).ToUpper();
                                if (sCellValue.StartsWith(callaza_i_sStartWith))
                                {
                                    callaza_i_iCurrentPosition = i;
                                    // Selecting the row also makes it the one
                                    // CALLAZA_m_HandleMatrixSelection will load.
                                    callaza_i_sboMatrix.SelectRow(i, true, false);
                                    break;
                                }
                            }
                        }
                    }
                    else if (callaza_i_bPrevious)
                    {
                        iTmp = callaza_i_iCurrentPosition - 1;
                        if (iTmp >= 1)
                        {
                            for (int i = iTmp; i >= 1; i--)
                            {
                                sCellValue = callaza_i_clsMatrix.CALLAZA_m_GetCellValue(iColIndex, i).ToUpper();
                                if (sCellValue.StartsWith(callaza_i_sStartWith))
                                {
                                    callaza_i_iCurrentPosition = i;
                                    callaza_i_sboMatrix.SelectRow(i, true, false);
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Ends the loading indicator even when the scan throws.
                this.CALLAZA_m_LoadingEnd();
            }
        }

        /// <summary>
        /// Runs a follow-up on the calling form after a record was loaded, chosen by the caller's
        /// runtime full type name; other caller types get nothing.
        /// </summary>
        private void CALLAZA_m_AdditionalOperations()
        {
            if ((object)CALLAZA_p_CallerForm == null)
            {
                return;
            }

            switch (CALLAZA_p_CallerForm.GetType().FullName)
            {
                case "CALLAZA.AUTOMOBILY.CALLAZA_FDZUVK":
                    CALLAZA_FDZUVK oForm = (CALLAZA_FDZUVK)(object)CALLAZA_p_CallerForm;
                    oForm.CALLAZA_m_GetNakDokParams();
                    break;
                case "CALLAZA.AUTOMOBILY.CALLAZA_FDZUV":
                    CALLAZA_FDZUV oForm2 = (CALLAZA_FDZUV)(object)CALLAZA_p_CallerForm;
                    oForm2.CALLAZA_m_SetEnabledMode();
                    break;
                case "CALLAZA.AUTOMOBILY.CALLAZA_FDHKN":
                    CALLAZA_FDHKN oFormFDHKN = (CALLAZA_FDHKN)(object)CALLAZA_p_CallerForm;
                    oFormFDHKN.CALLAZA_m_RefreshMtxHKJ();
                    break;
            }
        }

        /// <summary>
        /// On cancel only a CALLAZA_FDHKN caller is refreshed; every other caller is left
        /// untouched.
        /// </summary>
        private void CALLAZA_m_AdditionalOperationsOnCancel()
        {
            if ((object)CALLAZA_p_CallerForm == null)
            {
                return;
            }

            switch (CALLAZA_p_CallerForm.GetType().FullName)
            {
                case "CALLAZA.AUTOMOBILY.CALLAZA_FDHKN":
                    CALLAZA_FDHKN oFormFDHKN = (CALLAZA_FDHKN)(object)CALLAZA_p_CallerForm;
                    oFormFDHKN.CALLAZA_m_RefreshMtxHKJ();
                    break;
            }
        }
    }
}
