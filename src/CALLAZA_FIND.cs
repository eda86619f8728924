/*
 * Shows a pick list of rows from one database table and passes the row the user picks back to the
 * form that opened it. The caller sets the table, up to five column captions with their field
 * bindings, and a condition table through the properties, then calls CALLAZA_m_fndLoadRecords to
 * build the conditions, bind the matrix and run the query. Enter in the search box and the
 * previous and next buttons search by text prefix on the field chosen in the combo box; the search
 * moves a shared row position and selects the matching matrix row. A double click or the choose
 * button copies the pick into the parent form's data supply and closes the dialog. Closing without
 * a pick runs the cancel refresh for known caller forms.
 */
using System;
using SAPbouiCOM;
using CALLAZA.Base;
using CALLAZA.Base.Form;

namespace CALLAZA.AUTOMOBILY
{
    public class CALLAZA_FIND : CALLAZA_Form
    {
        #region /ZMIENNE I STAŁE/

        //klasa bazowa dodatku
        CALLAZA_AddOn    callaza_i_clsAddOn;
        /// <summary>
        /// The object passed to the constructor; it is kept as is and is cast to the form type only
        /// when its direct base type matches.
        /// </summary>
        object       callaza_i_oParentObject;
        /// <summary>
        /// Stays null unless the constructor's parent object derives directly from CALLAZA_Form;
        /// the selection handler then skips the parent update.
        /// </summary>
        CALLAZA_Form     callaza_i_clsParentForm;

        /// <summary>
        /// Search direction flags: at most one of these two is true after any find call, and
        /// CALLAZA_m_FindRecord does nothing when both are false.
        /// </summary>
        bool         callaza_i_bNext = false;
        bool         callaza_i_bPrevious = false;
        /// <summary>
        /// Set just before the form is closed by a pick, so the close handler can tell a pick from
        /// a cancel.
        /// </summary>
        bool         callaza_i_bOK_FIND = false;


        //stałe
            //formy
        string callaza_i_sFormName                  = "CALLAZA_FIND";
            //przeciazenie
        string callaza_i_sErrMsg                    = string.Empty;
        /// <summary>
        /// Compared with the parent's direct BaseType only, so a parent two inheritance levels
        /// below CALLAZA_Form is not recognised.
        /// </summary>
        string callaza_i_sFormBaseTypeFullName      = "CALLAZA.Base.Form.CALLAZA_Form";

            //dane przekazywane do formy generycznej
        string callaza_i_sColNamePrimaryKey         = string.Empty;
        /// <summary>
        /// Captions for matrix columns 1 to 4 and combo entries "1" to "4"; an empty string leaves
        /// that column's caption alone and adds no combo entry.
        /// </summary>
        string callaza_i_sColName2                  = string.Empty;
        string callaza_i_sColName3                  = string.Empty;
        string callaza_i_sColName4                  = string.Empty;
        string callaza_i_sColName5                  = string.Empty;
        /// <summary>
        /// Database field names bound to matrix columns 0 to 4 and searched by the prefix search;
        /// the primary key field is also the value matched against the parent form's rows.
        /// </summary>
        string callaza_i_sColMappingPrimaryKey      = string.Empty;
        string callaza_i_sColMapping2               = string.Empty;
        string callaza_i_sColMapping3               = string.Empty;
        string callaza_i_sColMapping4               = string.Empty;
        string callaza_i_sColMapping5               = string.Empty;
        /// <summary>
        /// Name of the DB data source that is added, bound to the matrix and read when a row is
        /// picked.
        /// </summary>
        string callaza_i_sTableName                 = string.Empty;
        /// <summary>
        /// Each key is a field alias, which may hold '%' signs that are stripped, and each value is
        /// "value;operator", split in CALLAZA_m_PrepareConditions.
        /// </summary>
        System.Collections.Hashtable callaza_i_htConditions = new System.Collections.Hashtable();

        /// <summary>
        /// Primary key value of the last picked row, read from the data source at that row.
        /// </summary>
        string callaza_i_sPrimaryKey                = string.Empty;
        /// <summary>
        /// Uppercased search text, read again on every find so it follows edits between next and
        /// previous presses.
        /// </summary>
        string callaza_i_sStartWith                 = string.Empty;
        /// <summary>
        /// Zero-based data source offset of the last prefix match; -1 means no match yet, so a
        /// forward search starts at offset 0.
        /// </summary>
        int    callaza_i_iCurrentPosition           = -1;

        #endregion /ZMIENNE I STAŁE/

        #region /METODY I FUNKCJE/

        /// <summary>
        /// Stores the add-on and parent object before resolving the typed parent form, so the
        /// parent form check sees the stored object.
        /// </summary>
        public CALLAZA_FIND(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject) : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            callaza_i_clsAddOn = callaza_a_clsAddOn;
            callaza_i_oParentObject = callaza_a_ParentObject;

            CALLAZA_m_SettingParentForms();
        }
        void CALLAZA_m_SettingParentForms()
        {
            // The null check comes first so GetType is never called on a missing parent.
            if (callaza_i_oParentObject != null && callaza_i_oParentObject.GetType().BaseType.FullName == callaza_i_sFormBaseTypeFullName)
            {
                callaza_i_clsParentForm = (CALLAZA_Form)callaza_i_oParentObject;
            }
        }

        //publiczne
            //właściwość AddOn
        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get
            {
                return callaza_i_clsAddOn;
            }
        }

        //wlasciwosc wpi
        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get
            {
                return this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness;
            }
        }

        //właściwości 
        public string CALLAZA_p_fndColNamePrimaryKey
        {
            // Column captions are meant to be set before CALLAZA_m_fndLoadRecords, which reads
            // them once to fill captions and the combo box.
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
        /// <summary>
        /// Field mappings are read by the load, by the selection and by every search, so changing
        /// them after loading leaves the matrix bound to the old fields.
        /// </summary>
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
        /// <summary>
        /// The table name must be set before loading, because it names the added data source, the
        /// column bindings and the lookup used at selection.
        /// </summary>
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
        /// The setter replaces the whole table; entries added through the getter change the same
        /// instance the load reads.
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

        //zdarzanie - przeladowane
        protected override void CALLAZA_m_FormLoadEvent()
        {
            // Toolbar icons are switched off before the base load event runs.
            CALLAZA_m_LoadForm();

            base.CALLAZA_m_FormLoadEvent();
        }

        protected override void CALLAZA_m_FORM_RESIZE_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            // Refits column widths after a resize; any failure, such as the form having no matrix
            // set in its settings, is swallowed so the base resize handling still runs.
            try
            {
                this.CALLAZA_p_Matrixes[base.CALLAZA_p_SboForm.Settings.MatrixUID].CALLAZA_p_SboMatrix.AutoResizeColumns();
            }
            catch 
            { 
                
            }
            base.CALLAZA_m_FORM_RESIZE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Double click on the result matrix works like the choose button.
        /// </summary>
        protected override void CALLAZA_m_DOUBLE_CLICK_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            switch (pVal.ItemUID)
            {
                //wybrano element z listy
                case "CALLAZA_MFIND":
                    // The pick is handled first, then the flag is set, because Close raises the
                    // close event, and the close handler reads this flag to decide whether to run
                    // the cancel refresh.
                    CALLAZA_m_HandleMatrixSelection();

                    callaza_i_bOK_FIND = true;

                    CALLAZA_p_SboForm.Close();
                    break;

                default:
                    break;
            }

            base.CALLAZA_m_DOUBLE_CLICK_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Handled before the action happens; any error from a pick or search is shown in a message
        /// box instead of being thrown.
        /// </summary>
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            try
            {
                switch (pVal.ItemUID)
                {
                    //wybrano element z listy
                    case "CALLAZA_BFIND":
                        // Same order as the double click: copy the pick, mark it as picked, then
                        // close.
                        CALLAZA_m_HandleMatrixSelection();

                        callaza_i_bOK_FIND = true;

                        CALLAZA_p_SboForm.Close();
                        break;

                    //szukaj poprzedni
                    case "CALLAZA_BPR":
                        CALLAZA_m_FindingPrevious();
                        break;

                    //szukaj następny
                    case "CALLAZA_BNX":
                        CALLAZA_m_FindingNext();
                        break;

                }
            }
            catch (Exception eException)
            {
                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(eException.Message);
            }
            finally
            {
                // Runs in finally so BubbleEvent, an out parameter, is always assigned by the base
                // even after an error.
                base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
            }
        }

        protected override void CALLAZA_m_KEY_DOWN_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            switch (pVal.ItemUID)
            {               
                // Every key press in the search box reaches CALLAZA_m_FindingStart, which ignores
                // all keys but Enter.
                case "CALLAZA_EFIND":
                    CALLAZA_m_FindingStart(pVal);
                    break;
            }
            base.CALLAZA_m_KEY_DOWN_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            // Any close not preceded by a pick, such as the window close box or Escape, is treated
            // as cancel.
            if (callaza_i_bOK_FIND == false)
            {
                CALLAZA_m_AdditionalOperationsOnCancel();
            }
            

            base.CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }



        //inne
        private void CALLAZA_m_LoadForm()
        {
            try
            {
                //wyłaczenie ikon toolboxa
                base.CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);
            }
            catch (Exception eError)
            {
                throw eError;
            }
        }

        /// <summary>
        /// Public entry point the caller runs after setting the properties; it prepares the
        /// conditions, adds the data source for the table, sets single row selection, captions,
        /// combo entries and bindings, then queries and loads the matrix. Bindings must exist
        /// before LoadFromDataSource or the columns stay empty. Calling it a second time adds the
        /// data source and combo entries again.
        /// </summary>
        public void CALLAZA_m_fndLoadRecords()
        {
            SAPbouiCOM.DBDataSource oDBdsTemp = null;
            SAPbouiCOM.Conditions    oConditions = null;

            try
            {
                //przygotowanie warunków
                oConditions = CALLAZA_m_PrepareConditions();

                //dodajemy bazowe ziódła danych
                oDBdsTemp = this.CALLAZA_p_SboForm.DataSources.DBDataSources.Add(callaza_i_sTableName);

                //pobieramy wszstkie dane z przekazywanych argumentów
                CALLAZA.Base.Form.CALLAZA_Matrix mtx = CALLAZA_p_Matrixes["CALLAZA_MFIND"];
                // Single selection keeps the pick and the search highlight to one row.
                mtx.CALLAZA_m_SelectionModeSingle();
                CALLAZA_m_SetMatrixColumnNames(mtx);
                CALLAZA_m_SetComboBoxValues();
                CALLAZA_m_SetMatrixDBDatasources(mtx);

                // The form is frozen during the query and matrix load so it is not redrawn row by
                // row, then unfrozen after the column resize.
                CALLAZA_p_SboForm.Freeze(true);
                try
                {
                    //odpalenie zapytania
                    oDBdsTemp.Query(oConditions);

                    //załadowanie danych do Matrixu
                    mtx.CALLAZA_p_SboMatrix.LoadFromDataSource();

                    this.CALLAZA_p_Matrixes[base.CALLAZA_p_SboForm.Settings.MatrixUID].CALLAZA_p_SboMatrix.AutoResizeColumns();
                }
                finally
                {
                    CALLAZA_p_SboForm.Freeze(false);
                }

            }
            catch (Exception eError)
            {
                throw eError;
            }
        }

        /// <summary>
        /// Captions map to fixed column positions 0 to 4, so the form's matrix must have at least
        /// five columns.
        /// </summary>
        private void CALLAZA_m_SetMatrixColumnNames(CALLAZA_Matrix callaza_a_clsMatrix)
        {
            if (callaza_i_sColNamePrimaryKey != string.Empty)
            {
                callaza_a_clsMatrix.CALLAZA_p_ColumnsMtx[0].CALLAZA_p_SboColumn.TitleObject.Caption = callaza_i_sColNamePrimaryKey;
            }

            if (callaza_i_sColName2 != string.Empty)
            {
                callaza_a_clsMatrix.CALLAZA_p_ColumnsMtx[1].CALLAZA_p_SboColumn.TitleObject.Caption = callaza_i_sColName2;
            }

            if (callaza_i_sColName3 != string.Empty)
            {
                callaza_a_clsMatrix.CALLAZA_p_ColumnsMtx[2].CALLAZA_p_SboColumn.TitleObject.Caption = callaza_i_sColName3;
            }

            if (callaza_i_sColName4 != string.Empty)
            {
                callaza_a_clsMatrix.CALLAZA_p_ColumnsMtx[3].CALLAZA_p_SboColumn.TitleObject.Caption = callaza_i_sColName4;
            }

            if (callaza_i_sColName5 != string.Empty)
            {
                callaza_a_clsMatrix.CALLAZA_p_ColumnsMtx[4].CALLAZA_p_SboColumn.TitleObject.Caption = callaza_i_sColName5;
            }
        }

        /// <summary>
        /// Entry keys "0" to "4" are the same codes CALLAZA_m_GetFieldName turns back into field
        /// mappings.
        /// </summary>
        private void CALLAZA_m_SetComboBoxValues()
        {
            if (callaza_i_sColNamePrimaryKey != string.Empty)
            {
                CALLAZA_p_Items["CALLAZA_CFIND"].CALLAZA_p_SboComboBox.ValidValues.Add("0", callaza_i_sColNamePrimaryKey);
            }

            if (callaza_i_sColName2 != string.Empty)
            {
                CALLAZA_p_Items["CALLAZA_CFIND"].CALLAZA_p_SboComboBox.ValidValues.Add("1", callaza_i_sColName2);
            }

            if (callaza_i_sColName3 != string.Empty)
            {
                CALLAZA_p_Items["CALLAZA_CFIND"].CALLAZA_p_SboComboBox.ValidValues.Add("2", callaza_i_sColName3);
            }

            if (callaza_i_sColName4 != string.Empty)
            {
                CALLAZA_p_Items["CALLAZA_CFIND"].CALLAZA_p_SboComboBox.ValidValues.Add("3", callaza_i_sColName4);
            }

            if (callaza_i_sColName5 != string.Empty)
            {
                CALLAZA_p_Items["CALLAZA_CFIND"].CALLAZA_p_SboComboBox.ValidValues.Add("4", callaza_i_sColName5);
            }

            // Preselects the primary key field for searching.
            CALLAZA_p_Items["CALLAZA_CFIND"].CALLAZA_p_Value = "0";

        }

        /// <summary>
        /// Binds each column with a non-empty mapping to that field of the table's data source;
        /// columns with an empty mapping stay unbound.
        /// </summary>
        private void CALLAZA_m_SetMatrixDBDatasources(CALLAZA_Matrix callaza_a_clsMatrix)
        {
            if (callaza_i_sColMappingPrimaryKey != string.Empty)
            {
                callaza_a_clsMatrix.CALLAZA_p_ColumnsMtx[0].CALLAZA_p_SboColumn.DataBind.SetBound(true, callaza_i_sTableName, callaza_i_sColMappingPrimaryKey);
            }

            if (callaza_i_sColMapping2 != string.Empty)
            {
                callaza_a_clsMatrix.CALLAZA_p_ColumnsMtx[1].CALLAZA_p_SboColumn.DataBind.SetBound(true, callaza_i_sTableName, callaza_i_sColMapping2);
            }

            if (callaza_i_sColMapping3 != string.Empty)
            {
                callaza_a_clsMatrix.CALLAZA_p_ColumnsMtx[2].CALLAZA_p_SboColumn.DataBind.SetBound(true, callaza_i_sTableName, callaza_i_sColMapping3);
            }

            if (callaza_i_sColMapping4 != string.Empty)
            {
                callaza_a_clsMatrix.CALLAZA_p_ColumnsMtx[3].CALLAZA_p_SboColumn.DataBind.SetBound(true, callaza_i_sTableName, callaza_i_sColMapping4);
            }

            if (callaza_i_sColMapping5 != string.Empty)
            {
                callaza_a_clsMatrix.CALLAZA_p_ColumnsMtx[4].CALLAZA_p_SboColumn.DataBind.SetBound(true, callaza_i_sTableName, callaza_i_sColMapping5);
            }
        }

        /// <summary>
        /// Builds the query filter from the condition table, joining every used entry with AND; it
        /// returns null when the table is empty or no entry has both an alias and a value. For key
        /// "U_X%" and value "A;co_START", the alias becomes "U_X", the operation co_START and the
        /// compared value "A".
        /// </summary>
        private Conditions CALLAZA_m_PrepareConditions()
        {
            Conditions oConditions = null;
            Condition  oCondition  = null;

            try
            {
                if (callaza_i_htConditions.Count > 0)
                {
                    bool   bFirstCondition = true;
                    string sAlias = "";
                    string sValue = "";
                    string sOperator = "";

                    foreach (System.Collections.DictionaryEntry entryCondition in callaza_i_htConditions)
                    {
                        // Splitting on ';' needs at least two parts; a value with no ';' throws
                        // IndexOutOfRangeException at the operator read, and the error is
                        // rethrown.
                        sAlias = entryCondition.Key.ToString().Replace("%", "");
                        string values = entryCondition.Value.ToString();
                        string[] valuesArr = values.Split(';');
                        sValue = valuesArr[0];
                        sOperator = valuesArr[1];
                        // Entries with an empty alias or empty value part are skipped, so even
                        // co_IS_NULL needs some text before the ';'.
                        if (sAlias != "" && sValue != "")
                        {
                            // The AND goes on the condition added last, linking it to the one
                            // about to be added; the collection is created only at the first used
                            // entry.
                            if (bFirstCondition == false)
                                oCondition.Relationship = SAPbouiCOM.BoConditionRelationship.cr_AND;
                            else
                                oConditions = new SAPbouiCOM.Conditions();
                            oCondition = oConditions.Add();
                            oCondition.Alias = sAlias;
                            // The operator text must match the enum member name exactly, including
                            // its spelling; any other text, and an empty operator, becomes
                            // co_EQUAL.
                            switch (sOperator)
                            {
                                case "co_BETWEEN":
                                    oCondition.Operation = SAPbouiCOM.BoConditionOperation.co_BETWEEN;
                                    break;
                                case "co_CONTAIN":
                                    oCondition.Operation = SAPbouiCOM.BoConditionOperation.co_CONTAIN;
                                    break;
                                case "co_END":
                                    oCondition.Operation = SAPbouiCOM.BoConditionOperation.co_END;
                                    break;
                                case "co_GRATER_EQUAL":
                                    oCondition.Operation = SAPbouiCOM.BoConditionOperation.co_GRATER_EQUAL;
                                    break;
                                case "co_GRATER_THAN":
                                    oCondition.Operation = SAPbouiCOM.BoConditionOperation.co_GRATER_THAN;
                                    break;
                                case "co_IS_NULL":
                                    oCondition.Operation = SAPbouiCOM.BoConditionOperation.co_IS_NULL;
                                    break;
                                case "co_LESS_EQUAL":
                                    oCondition.Operation = SAPbouiCOM.BoConditionOperation.co_LESS_EQUAL;
                                    break;
                                case "co_LESS_THAN":
                                    oCondition.Operation = SAPbouiCOM.BoConditionOperation.co_LESS_THAN;
                                    break;
                                case "co_NONE":
                                    oCondition.Operation = SAPbouiCOM.BoConditionOperation.co_NONE;
                                    break;
                                case "co_NOT_BETWEEN":
                                    oCondition.Operation = SAPbouiCOM.BoConditionOperation.co_NOT_BETWEEN;
                                    break;
                                case "co_NOT_CONTAIN":
                                    oCondition.Operation = SAPbouiCOM.BoConditionOperation.co_NOT_CONTAIN;
                                    break;
                                case "co_NOT_EQUAL":
                                    oCondition.Operation = SAPbouiCOM.BoConditionOperation.co_NOT_EQUAL;
                                    break;
                                case "co_NOT_NULL":
                                    oCondition.Operation = SAPbouiCOM.BoConditionOperation.co_NOT_NULL;
                                    break;
                                case "co_START":
                                    oCondition.Operation = SAPbouiCOM.BoConditionOperation.co_START;
                                    break;
                                default:
                                    oCondition.Operation = SAPbouiCOM.BoConditionOperation.co_EQUAL;
                                    break;

                            }
                            // Hashtable order is not fixed, but all conditions are ANDed, so order
                            // does not change the result.
                            oCondition.CondVal = sValue;
                            bFirstCondition = false;
                        }
                    }
                }
            }
            catch (Exception eError)
            {
                oConditions = null;
                throw eError;
            }

            return oConditions;
        }

        /// <summary>
        /// Reads the primary key of the first selected row and, when a typed parent form with a
        /// data supply exists, finds the parent row with the same key, refreshes the parent's items
        /// from it and runs the caller-specific follow-up.
        /// </summary>
        private void CALLAZA_m_HandleMatrixSelection()
        {
            //pobieramy informacje o zaznaczonym wierszu
            CALLAZA.Base.Form.CALLAZA_Matrix mtx = CALLAZA_p_Matrixes["CALLAZA_MFIND"];

            System.Collections.ArrayList arrSelectedRows = CALLAZA_p_Bussiness.CALLAZA_m_GetMatrixSelectedRows(CALLAZA_p_SboForm, mtx.CALLAZA_p_SboMatrix);
            
            // With no selected row nothing is copied, yet the callers still close the form as a
            // pick, so no cancel refresh follows.
            if (arrSelectedRows.Count > 0)
            {
                int iSelectedRow = (int)arrSelectedRows[0];

                // Matrix rows start at 1 and data source offsets at 0, so selected row 3 reads
                // offset 2.
                callaza_i_sPrimaryKey = this.CALLAZA_p_SboForm.DataSources.DBDataSources.Item(callaza_i_sTableName).GetValue(callaza_i_sColMappingPrimaryKey, iSelectedRow - 1);

                //uzupełniamy formę główną "Wynajem długoterminowy"
                if (callaza_i_clsParentForm != null && callaza_i_clsParentForm.CALLAZA_p_FormDataSupply.CALLAZA_p_DataSupply != null)
                {
                    string sPrimaryKeyCurrent;
                    foreach (CALLAZA.Base.DataSupply.CALLAZA_Row oRow in callaza_i_clsParentForm.CALLAZA_p_FormDataSupply.CALLAZA_p_DataSupply.CALLAZA_p_Rows)
                    {
                        // Compares the parent row's value under its primary key item with the
                        // picked key as exact strings; the first equal row wins and the loop
                        // stops.
                        sPrimaryKeyCurrent = oRow.CALLAZA_p_Columns[callaza_i_clsParentForm.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_ItemUID].CALLAZA_p_Value;
                        if (sPrimaryKeyCurrent == callaza_i_sPrimaryKey)
                        {
                            // Freezes the parent while its items are refilled, then updates it to
                            // redraw once.
                            callaza_i_clsParentForm.CALLAZA_p_SboForm.Freeze(true);

                            callaza_i_clsParentForm.CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshItemsValues(oRow.CALLAZA_p_Index);

                            callaza_i_clsParentForm.CALLAZA_p_SboForm.Freeze(false);

                            callaza_i_clsParentForm.CALLAZA_p_SboForm.Update();

                            // Caller-specific follow-up runs only when a matching parent row was
                            // found.
                            CALLAZA_m_AdditionalOperations();

                            break;
                        }
                    }
                }

            }
        }

        private void CALLAZA_m_FindingStart(SAPbouiCOM.ItemEvent pVal)
        {
            // Only Enter (character 13) starts a search; it resets the position to -1 so the scan
            // begins at the first row.
            if (pVal.CharPressed == 13)
            {      
                callaza_i_iCurrentPosition = -1;
                callaza_i_bNext = true;
                callaza_i_bPrevious = false;
                CALLAZA_m_FindRecord();
            }
        }

        /// <summary>
        /// Continues forward from the last match without resetting the position.
        /// </summary>
        private void CALLAZA_m_FindingNext()
        {
            callaza_i_bNext = true;
            callaza_i_bPrevious = false;
            CALLAZA_m_FindRecord();
        }

        /// <summary>
        /// Searches backward from the row before the last match; with no earlier match the position
        /// stays at -1 and nothing is searched.
        /// </summary>
        private void CALLAZA_m_FindingPrevious()
        {
            callaza_i_bNext = false;
            callaza_i_bPrevious = true;
            CALLAZA_m_FindRecord();
        }

        /// <summary>
        /// Maps the combo selection "0" to "4" to the matching field mapping; any other value gives
        /// an empty string.
        /// </summary>
        private string CALLAZA_m_GetFieldName()
        {
            string sFieldName = string.Empty;

            switch (CALLAZA_p_Items["CALLAZA_CFIND"].CALLAZA_p_Value)
            { 
                case "0":
                        sFieldName = callaza_i_sColMappingPrimaryKey;
                    break;
                case "1":
                        sFieldName = callaza_i_sColMapping2;
                    break;
                case "2":
                        sFieldName = callaza_i_sColMapping3;
                    break;
                case "3":
                        sFieldName = callaza_i_sColMapping4;
                    break;
                case "4":
                        sFieldName = callaza_i_sColMapping5;
                    break;
                default:
                    break;
            }

            return sFieldName;
        }

        /// <summary>
        /// Scans the first DB data source on the form, which is the one the load added, comparing
        /// uppercased field values with the uppercased search text by StartsWith. Forward from
        /// position 4 it checks offsets 5 onward; a match at 7 sets the position to 7 and selects
        /// matrix row 8. Backward from 7 it checks 6 down to 0. No match leaves the position and
        /// selection unchanged, and the scan never wraps around.
        /// </summary>
        private void CALLAZA_m_FindRecord()
        {
            try
            {
                // Shows the loading message for the form and key "CALLAZA_m_FindRecord_01"; the
                // finally block always ends it.
                base.CALLAZA_m_LoadingBegin(CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_FindRecord_01"));
                
                int iRowNumber = 0;

                string sFieldName = CALLAZA_m_GetFieldName();

                // An empty search text matches every row, so each next or previous press moves by
                // exactly one row.
                callaza_i_sStartWith = this.CALLAZA_p_Items["CALLAZA_EFIND"].CALLAZA_p_SboEditText.String.ToUpper();
                
                if (this.CALLAZA_p_SboForm.DataSources.DBDataSources.Count > 0)
                {
                    SAPbouiCOM.DBDataSource oDBdsTemp = this.CALLAZA_p_SboForm.DataSources.DBDataSources.Item(0);

                    int iCount =  oDBdsTemp.Size;

                    if (callaza_i_bNext)
                    {
                        iRowNumber = callaza_i_iCurrentPosition + 1;

                        if (iRowNumber < iCount)
                        {
                            string sValue;
                            for (int iCounter = iRowNumber; iCounter < iCount; iCounter++)
                            {
                                sValue = oDBdsTemp.GetValue(sFieldName, iCounter).ToUpper();
                                if (sValue.StartsWith(callaza_i_sStartWith))
                                {
                                    callaza_i_iCurrentPosition = iCounter;
                                    // The assignment adds one to turn the zero-based offset into
                                    // the matrix's one-based row; the break follows at once, so
                                    // the changed counter is not used again.
                                    this.CALLAZA_p_Matrixes["CALLAZA_MFIND"].CALLAZA_p_SboMatrix.SelectRow(iCounter = iCounter + 1,true,false);
                                    break;
                                }
                            }
                        }
                    }
                    else if(callaza_i_bPrevious)
                    {
                        iRowNumber = callaza_i_iCurrentPosition - 1;

                        if (iRowNumber >= 0)
                        {
                            string sValue;
                            for (int iCounter = iRowNumber; iCounter >= 0; iCounter--)
                            {
                                sValue = oDBdsTemp.GetValue(sFieldName, iCounter).ToUpper();
                                if (sValue.StartsWith(callaza_i_sStartWith))
                                {
                                    callaza_i_iCurrentPosition = iCounter;
                                    this.CALLAZA_p_Matrixes["CALLAZA_MFIND"].CALLAZA_p_SboMatrix.SelectRow(iCounter = iCounter + 1,true,false);
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception eError)
            {
                throw eError;
            }
            finally
            {
                base.CALLAZA_m_LoadingEnd();
            }
        }

        /// <summary>
        /// Runs extra refreshes on the caller form, picked by its runtime type's full name; other
        /// caller types and a null caller get nothing.
        /// </summary>
        private void CALLAZA_m_AdditionalOperations()
        {
            if (base.CALLAZA_p_CallerForm != null)
            {
                switch (base.CALLAZA_p_CallerForm.GetType().FullName)
                {
                    //karta drogowa
                    case "CALLAZA.AUTOMOBILY.CALLAZA_FDZUVK":
                        // Calls CALLAZA_m_GetNakDokParams, then CALLAZA_m_HandleMatrixJazdy(true),
                        // then sets the caller to OK mode so the refreshed values do not leave it
                        // in update mode.
                        CALLAZA_FDZUVK oFormDZUVK = (CALLAZA_FDZUVK)base.CALLAZA_p_CallerForm;

                        //wypełnienie nr Du i MPK
                        oFormDZUVK.CALLAZA_m_GetNakDokParams();

                        //matrix jazdy
                        oFormDZUVK.CALLAZA_m_HandleMatrixJazdy(true);

                        oFormDZUVK.CALLAZA_p_SboForm.Mode = SAPbouiCOM.BoFormMode.fm_OK_MODE;
                        break;
                    //stawka
                    case "CALLAZA.AUTOMOBILY.CALLAZA_FDHKN":
                        CALLAZA_FDHKN oFormDHKN = (CALLAZA_FDHKN)base.CALLAZA_p_CallerForm;
                        oFormDHKN.CALLAZA_m_RefreshMtxHKJ();
                        break;
                }
            }
            
        }

        /// <summary>
        /// Cancel counterpart reached from the close handler: the same refreshes as after a pick,
        /// except that the CALLAZA_FDZUVK caller skips CALLAZA_m_GetNakDokParams.
        /// </summary>
        private void CALLAZA_m_AdditionalOperationsOnCancel()
        {
            if (base.CALLAZA_p_CallerForm != null)
            {
                switch (base.CALLAZA_p_CallerForm.GetType().FullName)
                {
                    //stawki
                    case "CALLAZA.AUTOMOBILY.CALLAZA_FDHKN":
                        CALLAZA_FDHKN oFormDHKN = (CALLAZA_FDHKN)base.CALLAZA_p_CallerForm;
                        oFormDHKN.CALLAZA_m_RefreshMtxHKJ();
                        break;
                    //karta drogowa
                    case "CALLAZA.AUTOMOBILY.CALLAZA_FDZUVK":
                        CALLAZA_FDZUVK oFormDZUVK = (CALLAZA_FDZUVK)base.CALLAZA_p_CallerForm;

                        //matrix jazdy
                        oFormDZUVK.CALLAZA_m_HandleMatrixJazdy(true);

                        oFormDZUVK.CALLAZA_p_SboForm.Mode = SAPbouiCOM.BoFormMode.fm_OK_MODE;
                        break;
                }
            }
        }

        #endregion /METODY I FUNKCJE/

    }
}
