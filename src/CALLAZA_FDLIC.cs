/*
 * Drives the add-on's licence form. On load it fills the form fields with company, add-on,
 * database and SAP Business One installation data, and fills a module matrix from a query read in
 * the constructor. The user picks a licence file in a dialog that runs on a separate STA thread,
 * which writes the path into the form and calls CALLAZA_m_ModeUpdate; pressing item "1" in update
 * mode then checks the file and registers it. Registration parses the file, stores a keyed hash of
 * the licence values and verifies it; on success it writes the module rows and reloads the matrix.
 * A thread flag blocks closing while the dialog is open, and a resize flag with a hashtable keeps
 * the original label position across resize events.
 */
#region using library
using System;
using System.IO;
using System.Text;
using System.Data;
using System.Threading;
using System.Runtime;
using System.Windows.Forms;
using System.Collections;
using System.Xml.XPath;
using CALLAZA.Base.Form;
using CALLAZA.Base.Hash;
using DF = CALLAZA.Base;
using SAP = SAPbouiCOM;
using CR = CrystalDecisions;
#endregion

namespace CALLAZA.AUTOMOBILY
{
    public class CALLAZA_FDLIC : CALLAZA.Base.Form.CALLAZA_Form
    {
        #region private variables
        /// <summary>
        /// Form name used as the lookup key for localized messages through
        /// CALLAZA_Lang.CALLAZA_m_GetErrMsgForm.
        /// </summary>
        private string callaza_i_sFormName = "CALLAZA_FDLIC";
        /// <summary>
        /// Holds the last message text; each method overwrites it just before showing it in a
        /// message box.
        /// </summary>
        private string callaza_i_sErrMsg = string.Empty;
        private CALLAZA_AddOn callaza_i_clsAddOn;
        /// <summary>
        /// Receives the version from CALLAZA_m_ParseLicenceDFL as an out parameter; it is not read
        /// elsewhere in this form.
        /// </summary>
        private string callaza_i_sDFLVer = "";
        /// <summary>
        /// Holds the top and left of CALLAZA_LLF, captured on the first resize under the keys
        /// CALLAZA_LLF_T and CALLAZA_LLF_L.
        /// </summary>
        private Hashtable callaza_i_htResize = new Hashtable();
        /// <summary>
        /// Module rows parsed from the licence file; CALLAZA_m_RegistryModuls reads their "code",
        /// "subcode" and "reg" columns.
        /// </summary>
        private DataRow[] callaza_i_drcLicM;
        /// <summary>
        /// Assigned in CALLAZA_m_LoadForm only when the add-on has modules; the matrix-press,
        /// activation and registration paths all use it.
        /// </summary>
        private CALLAZA_Matrix callaza_i_clsMatrix;
        /// <summary>
        /// Query template with the placeholder "callaza_parameter", which is replaced by the module
        /// table name before each load.
        /// </summary>
        private string callaza_i_sSelectModuls = "";
        /// <summary>
        /// True while the file-dialog thread runs; the close handler reads it on the UI thread to
        /// refuse closing.
        /// </summary>
        private bool callaza_i_bThread;
        /// <summary>
        /// Stays false until the first resize event has captured the label position.
        /// </summary>
        private bool callaza_i_bResize;
        #endregion

        #region Constructors
        public CALLAZA_FDLIC(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject)
            : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            this.callaza_i_clsAddOn = callaza_a_clsAddOn;
            // Entry 1 of the SQL source XML is read once here, so both CALLAZA_m_LoadForm and
            // CALLAZA_m_RegistryModuls reuse the same template.
            this.callaza_i_sSelectModuls = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 1);
        }
        #endregion

        #region Properties
        public CALLAZA_AddOn CALLAZA_p_AddOn { get { return this.callaza_i_clsAddOn; } }
        public CALLAZA_Bussiness CALLAZA_p_Bussiness { get { return this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness; } }
        #endregion

        #region UIapplication events
        protected override void CALLAZA_m_FormLoadEvent()
        {
            // The items are filled before the base load event runs.
            this.CALLAZA_m_LoadForm();
            base.CALLAZA_m_FormLoadEvent();
        }
        protected override void CALLAZA_m_FORM_RESIZE_BeforeActionFALSE(ref SAP.ItemEvent pVal, out bool BubbleEvent)
        {
            bool bFrozen = false;
            try
            {
                // The first resize only records the layout; every later one rebuilds positions
                // from that record.
                if (this.callaza_i_bResize)
                {
                    // Freezing avoids a redraw per moved item; bFrozen makes the finally block
                    // unfreeze only when the freeze actually happened.
                    this.CALLAZA_p_SboForm.Freeze(true); bFrozen = true;
                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LLF").Top = (int)this.callaza_i_htResize["CALLAZA_LLF_T"];
                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LLF").Left = (int)this.callaza_i_htResize["CALLAZA_LLF_L"];
                    // The file-path edit sits right after the label and takes the remaining width.
                    // For example, with ClientWidth 600, label width 100 and button width 30, ELF
                    // gets 600-100-30-10 = 460, and the button starts 460 pixels after ELF's left.
                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_ELF").Top = this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LLF").Top;
                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_ELF").Left = this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LLF").Left + this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LLF").Width;
                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_ELF").Width = this.CALLAZA_p_SboForm.ClientWidth - this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LLF").Width - this.CALLAZA_p_SboForm.Items.Item("CALLAZA_BLF").Width - 10;
                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_BLF").Top = this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LLF").Top;
                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_BLF").Left = this.CALLAZA_p_SboForm.Items.Item("CALLAZA_ELF").Left + this.CALLAZA_p_SboForm.Items.Item("CALLAZA_ELF").Width;
                    // The labels are stacked 15 pixels apart inside the R3 frame. For example, if
                    // R3's top is 100, L3 is at 105, LOD at 120, LDO at 135 and LICO at 150; the
                    // edits take the same tops and start right of LOD.
                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_L3").Top = this.CALLAZA_p_SboForm.Items.Item("CALLAZA_R3").Top + 5;
                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_L3").Left = this.CALLAZA_p_SboForm.Items.Item("CALLAZA_R3").Left + 5;
                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LOD").Top = this.CALLAZA_p_SboForm.Items.Item("CALLAZA_L3").Top + 15;
                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LOD").Left = this.CALLAZA_p_SboForm.Items.Item("CALLAZA_L3").Left;
                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LDO").Top = this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LOD").Top + 15;
                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LDO").Left = this.CALLAZA_p_SboForm.Items.Item("CALLAZA_L3").Left;
                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LICO").Top = this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LDO").Top + 15;
                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LICO").Left = this.CALLAZA_p_SboForm.Items.Item("CALLAZA_L3").Left;
                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_EOD").Top = this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LOD").Top;
                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_EOD").Left = this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LOD").Left + this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LOD").Width;
                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_EDO").Top = this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LDO").Top;
                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_EDO").Left = this.CALLAZA_p_SboForm.Items.Item("CALLAZA_EOD").Left;
                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_EICO").Top = this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LICO").Top;
                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_EICO").Left = this.CALLAZA_p_SboForm.Items.Item("CALLAZA_EOD").Left;
                    // R4 frames the module matrix: 20 pixels above it, 5 wider on each side, and
                    // 25 taller in total, with L4 inset 5 from the frame's corner.
                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_R4").Top = this.CALLAZA_p_SboForm.Items.Item("CALLAZA_MMOD").Top - 20;
                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_R4").Left = this.CALLAZA_p_SboForm.Items.Item("CALLAZA_MMOD").Left - 5;
                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_R4").Height = this.CALLAZA_p_SboForm.Items.Item("CALLAZA_MMOD").Height + 25;
                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_R4").Width = this.CALLAZA_p_SboForm.Items.Item("CALLAZA_MMOD").Width + 10;
                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_L4").Top = this.CALLAZA_p_SboForm.Items.Item("CALLAZA_R4").Top + 5;
                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_L4").Left = this.CALLAZA_p_SboForm.Items.Item("CALLAZA_R4").Left + 5;
                }
                else
                {
                    // Hashtable.Add throws on a duplicate key; setting the flag right after the
                    // adds keeps this capture to a single run.
                    this.callaza_i_htResize.Add("CALLAZA_LLF_T", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LLF").Top);
                    this.callaza_i_htResize.Add("CALLAZA_LLF_L", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LLF").Left);
                    this.callaza_i_bResize = true;
                }
            }
            catch { }
            finally
            {
                if (bFrozen) this.CALLAZA_p_SboForm.Freeze(false);
            }
            // Any layout exception is swallowed above, so a failed move does not stop the base
            // handler here.
            base.CALLAZA_m_FORM_RESIZE_BeforeActionFALSE(ref  pVal, out BubbleEvent);
        }
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref SAP.ItemEvent pVal, out bool BubbleEvent)
        {
            try
            {
                switch (pVal.ItemUID)
                {
                    case "CALLAZA_BLF":
                        this.CALLAZA_m_SetFile();
                        break;
                    case "CALLAZA_BLR":
                        // Licence request and module activation react only in OK mode; in update
                        // mode the form expects item "1" to register the chosen file instead.
                        if (pVal.FormMode == (int)SAP.BoFormMode.fm_OK_MODE) this.CALLAZA_m_LicenceRequest(this.CALLAZA_p_SboForm);
                        break;
                    case "CALLAZA_BMOD":
                        if (pVal.FormMode == (int)SAP.BoFormMode.fm_OK_MODE) this.CALLAZA_m_ActiveModuls();
                        break;
                    case "1":
                        // Registration needs update mode, and the file must pass
                        // CALLAZA_m_TestFile before the licence key is registered.
                        if (pVal.FormMode == (int)SAP.BoFormMode.fm_UPDATE_MODE)
                            if (this.CALLAZA_m_TestFile()) this.CALLAZA_m_RegistryLicenceKey();
                        break;
                    case "CALLAZA_MMOD":
                        // Only presses on the enable column of an existing row are handled;
                        // CALLAZA_m_SelectOne then decides the cell value.
                        if ((pVal.Row <= this.callaza_i_clsMatrix.CALLAZA_m_RowsCount()) && (pVal.ColUID == "CALLAZA_ENBL")) this.CALLAZA_m_SelectOne(pVal.Row);
                        break;
                }
            }
            catch { }
            base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }
        protected override void CALLAZA_m_FORM_CLOSE_BeforeActionTRUE(ref SAP.ItemEvent pVal, out bool BubbleEvent)
        {
            BubbleEvent = true;
            try
            {
                // The form stays open while the dialog thread runs, because that thread still
                // writes to form items.
                if (this.callaza_i_bThread) BubbleEvent = false;
            }
            catch { }
            // When the close is refused, BubbleEvent stays false and the base handler is skipped,
            // so SAP Business One cancels the close.
            if (BubbleEvent) base.CALLAZA_m_FORM_CLOSE_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }
        #endregion

        #region private Method
        private void CALLAZA_m_LoadForm()
        {
            try
            {
                // All toolbar icons are switched off for this form.
                this.CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);
                bool hK = false;
                bool sB = false;
                this.CALLAZA_p_Items["CALLAZA_EPAR"].CALLAZA_p_Value = this.CALLAZA_p_Bussiness.CALLAZA_m_GetAssemblyAttribute("Company");
                this.CALLAZA_p_Items["CALLAZA_EAD"].CALLAZA_p_Value = this.CALLAZA_p_AddOn.CALLAZA_p_AddOnName;
                // The two ref flags are filled by CALLAZA_m_GetLicenceKeyFile but are not read
                // here.
                this.CALLAZA_p_Items["CALLAZA_ELIC"].CALLAZA_p_Value = this.CALLAZA_p_AddOn.CALLAZA_m_GetLicenceKeyFile(ref hK, ref sB);
                this.CALLAZA_p_Items["CALLAZA_EVAD"].CALLAZA_p_Value = this.CALLAZA_p_AddOn.CALLAZA_p_AddOnVersion;
                this.CALLAZA_p_Items["CALLAZA_EVDB"].CALLAZA_p_Value = this.CALLAZA_p_AddOn.CALLAZA_p_CompanyFileVersion;
                this.CALLAZA_p_Items["CALLAZA_EVSP"].CALLAZA_p_Value = this.CALLAZA_p_AddOn.CALLAZA_p_CompanySPFileVersion;
                this.CALLAZA_p_Items["CALLAZA_EVOB"].CALLAZA_p_Value = this.CALLAZA_p_AddOn.CALLAZA_p_CompanyOBFileVersion;
                this.CALLAZA_p_Items["CALLAZA_EVCL"].CALLAZA_p_Value = this.CALLAZA_p_AddOn.CALLAZA_p_CompanyCLVersionCur;
                this.CALLAZA_p_Items["CALLAZA_ECI"].CALLAZA_p_Value = this.CALLAZA_p_AddOn.CALLAZA_p_SBOInstallationNumber;
                this.CALLAZA_p_Items["CALLAZA_ECS"].CALLAZA_p_Value = this.CALLAZA_p_AddOn.CALLAZA_p_SBOSystemNumber;
                this.CALLAZA_p_Items["CALLAZA_EHWK"].CALLAZA_p_Value = this.CALLAZA_p_AddOn.CALLAZA_p_SBOHardwareKeyNumber;
                this.CALLAZA_p_Items["CALLAZA_EOD"].CALLAZA_p_ValueConverted = this.CALLAZA_p_AddOn.CALLAZA_p_DFLicenceFrom;
                this.CALLAZA_p_Items["CALLAZA_EDO"].CALLAZA_p_ValueConverted = this.CALLAZA_p_AddOn.CALLAZA_p_DFLicenceTo;
                this.CALLAZA_p_Items["CALLAZA_EICO"].CALLAZA_p_Value = this.CALLAZA_p_AddOn.CALLAZA_p_DFLicenceICO;
                // The module button is enabled only when the add-on has modules, and the matrix is
                // loaded only in that case.
                this.CALLAZA_p_Items["CALLAZA_BMOD"].CALLAZA_p_SboItem.Enabled = (this.CALLAZA_p_AddOn.CALLAZA_p_Moduls.Count > 0);
                if (this.CALLAZA_p_AddOn.CALLAZA_p_Moduls.Count > 0)
                {
                    this.CALLAZA_p_Items["CALLAZA_BMOD"].CALLAZA_p_SboItem.Enabled = true;
                    this.callaza_i_clsMatrix = this.CALLAZA_p_Matrixes["CALLAZA_MMOD"];
                    // The template placeholder is swapped for the module table name before the
                    // matrix is filled.
                    string callaza_l_sSelect = this.callaza_i_sSelectModuls.Replace("callaza_parameter", this.CALLAZA_p_AddOn.CALLAZA_p_TableMODUL);
                    this.CALLAZA_p_Bussiness.CALLAZA_m_SetMatrixFromDataSupply(this.CALLAZA_p_SboForm, "CALLAZA_MMOD", callaza_l_sSelect);
                }
                if (this.CALLAZA_p_AddOn.CALLAZA_p_CompanyCLTestOK) this.CALLAZA_p_Items["CALLAZA_EVCL"].CALLAZA_p_SboItem.BackColor = -1;
            }
            catch (Exception callazaExc)
            {
                throw callazaExc;
            }
        }
        private void CALLAZA_m_SetFile()
        {
            try
            {
                System.Threading.Thread thread = new System.Threading.Thread(new System.Threading.ThreadStart(this.CALLAZA_m_ThreadSetFile));
                // Common file dialogs need a single-threaded apartment, so the state is set before
                // Start. The thread is not joined, and the press handler returns at once.
                thread.SetApartmentState(System.Threading.ApartmentState.STA);
                thread.Start();
            }
            catch (Exception callazaExc)
            {
                throw callazaExc;
            }
        }
        private void CALLAZA_m_ThreadSetFile()
        {
            try
            {
                // The flag is set before the dialog opens, so a close attempt during the dialog is
                // refused.
                this.callaza_i_bThread = true;
                this.callaza_i_sErrMsg = DF.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.callaza_i_sFormName, "CALLAZA_m_SetFile_01");
                string filePath = this.CALLAZA_p_AddOn.CALLAZA_m_OpenFileDialog(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnStartUpPath, this.callaza_i_sErrMsg, "DFL");
                // An empty path, as after a cancelled dialog, leaves both the field and the form
                // mode untouched.
                if (filePath != "")
                {
                    this.CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(this.CALLAZA_p_SboForm, "CALLAZA_ELF", filePath);
                    this.CALLAZA_m_ModeUpdate();
                }
                // "{END}" is sent to the SBO application whether or not a file was chosen.
                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.SendKeys("{END}");
            }
            catch (Exception callazaExc)
            {
                // Exceptions on this thread are shown here, since no caller on the UI thread would
                // catch them.
                this.CALLAZA_p_SboApplication.MessageBox(callazaExc.Message, 1, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel, "", "");
            }
            finally
            {
                // Cleared in finally, so the form can close even after the dialog fails.
                this.callaza_i_bThread = false;
            }
        }
        private bool CALLAZA_m_TestFile()
        {
            // Starts true; only an empty path or a path to a file that does not exist sets it to
            // false.
            bool ret = true;
            try
            {
                string callaza_w_sFilePath = this.CALLAZA_p_Items["CALLAZA_ELF"].CALLAZA_p_Value;
                if (callaza_w_sFilePath == string.Empty)
                {
                    this.callaza_i_sErrMsg = DF.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.callaza_i_sFormName, "CALLAZA_m_TestFile_01");
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "OK", "", "");
                    ret = false;
                }
                else if (!System.IO.File.Exists(callaza_w_sFilePath))
                {
                    this.callaza_i_sErrMsg = DF.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.callaza_i_sFormName, "CALLAZA_m_TestFile_02");
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "OK", "", "");
                    ret = false;
                }
            }
            catch (Exception callazaExc)
            {
                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sFormName + " :: TestFile:: " + callazaExc.Message, 1, "OK", "", "");
            }
            return ret;
        }

        #region Value registry
        private void CALLAZA_m_RegistryLicenceKey()
        {
            // CALLAZA_m_GetSboLicence runs first. When CALLAZA_m_ParseLicenceDFL returns false,
            // nothing below runs: no backup, no hash, no menu refresh.
            this.CALLAZA_p_AddOn.CALLAZA_m_GetSboLicence(false);
            if (this.CALLAZA_p_AddOn.CALLAZA_m_ParseLicenceDFL(this.CALLAZA_p_Items["CALLAZA_ELF"].CALLAZA_p_Value, this.CALLAZA_p_SboForm, out this.callaza_i_sDFLVer, out this.callaza_i_drcLicM))
            {
                this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness.CALLAZA_m_BackupOldLicence();
                ASCIIEncoding encoding = new ASCIIEncoding();
                // The key is the first character of the add-on code, then the add-on name, then
                // the second character. For example, code "AB" and name "X" give the bytes of
                // "AXB". The code must be at least two characters long, or Substring throws.
                byte[] myKey = encoding.GetBytes(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode.Substring(0, 1) + this.CALLAZA_p_AddOn.CALLAZA_p_AddOnName + this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode.Substring(1, 1));
                // The values are concatenated in a fixed order, so the same values in a different
                // order give a different hash.
                string callaza_w_sLicenceValue = this.CALLAZA_p_AddOn.CALLAZA_p_DFLicenceFrom + this.CALLAZA_p_AddOn.CALLAZA_p_DFLicenceTo
                    + this.CALLAZA_p_AddOn.CALLAZA_p_SBOInstallationNumber + this.CALLAZA_p_AddOn.CALLAZA_p_SBOSystemNumber
                    + this.CALLAZA_p_AddOn.CALLAZA_p_SBOHardwareKeyNumber + this.CALLAZA_p_AddOn.CALLAZA_p_DFLicenceACOD + this.CALLAZA_p_AddOn.CALLAZA_p_DFLicenceICO;

                CALLAZA_Hashing crypt = new CALLAZA_Hashing(myKey, new ASCIIEncoding());
                string callaza_w_sLicHash = crypt.CALLAZA_m_ComputeHash(callaza_w_sLicenceValue);
                // The hash is stored before CALLAZA_m_VerifyLicences runs.
                this.CALLAZA_p_AddOn.CALLAZA_m_RegistryLicenceKeyDB2(callaza_w_sLicHash);
                if (this.CALLAZA_p_AddOn.CALLAZA_m_VerifyLicences())
                {
                    this.CALLAZA_p_AddOn.CALLAZA_m_RegistryLicenceKeyDB();
                    // Modules are registered only after successful verification; their warning
                    // text is shown after the success message, and only when it is not empty.
                    string callaza_w_sWarrMsg = this.CALLAZA_m_RegistryModuls();
                    this.CALLAZA_p_Items["CALLAZA_EOD"].CALLAZA_p_ValueConverted = this.CALLAZA_p_AddOn.CALLAZA_p_DFLicenceFrom;
                    this.CALLAZA_p_Items["CALLAZA_EDO"].CALLAZA_p_ValueConverted = this.CALLAZA_p_AddOn.CALLAZA_p_DFLicenceTo;
                    this.CALLAZA_p_Items["CALLAZA_EICO"].CALLAZA_p_Value = this.CALLAZA_p_AddOn.CALLAZA_p_DFLicenceICO;
                    this.CALLAZA_p_AddOn.CALLAZA_m_UseDemoSettingF();
                    this.callaza_i_sErrMsg = DF.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.callaza_i_sFormName, "CALLAZA_m_RegistryLicenceKey_01");
                    this.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "", "", "");
                    if (callaza_w_sWarrMsg != "") this.CALLAZA_p_SboApplication.MessageBox(callaza_w_sWarrMsg, 1, "", "", "");
                }
                else
                {
                    // Failed verification calls CALLAZA_m_UseDemoSettingT and shows the failure
                    // message; the date and ICO fields keep their previous values.
                    this.CALLAZA_p_AddOn.CALLAZA_m_UseDemoSettingT();
                    this.callaza_i_sErrMsg = DF.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.callaza_i_sFormName, "CALLAZA_m_RegistryLicenceKey_02");
                    this.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                }
                // The menu is refreshed after either branch, as long as parsing succeeded.
                this.CALLAZA_p_AddOn.CALLAZA_m_RefreshMenu();
            }
        }
        #endregion

        #region Queries

        private void CALLAZA_m_LicenceRequest(SAP.Form callaza_a_sParentForm)
        {
            // A request form is opened with this form as its parent only when the company ICO is
            // filled in; otherwise a message is shown.
            if (this.CALLAZA_p_AddOn.CALLAZA_p_CompanyICO != "")
                this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDLICR", this, true);
            else
            {
                this.callaza_i_sErrMsg = DF.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.callaza_i_sFormName, "CALLAZA_m_LicenceRequest_01");
                this.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
            }
        }
        private void CALLAZA_m_SelectOne(int callaza_a_iRow)
        {
            // The freeze is undone in finally, even when reading or writing a cell throws.
            this.CALLAZA_p_SboForm.Freeze(true);
            try
            {
                string oldvalue = this.callaza_i_clsMatrix.CALLAZA_m_GetCellValue("CALLAZA_REG", callaza_a_iRow);
                string curvalue = this.callaza_i_clsMatrix.CALLAZA_m_GetCellValue("CALLAZA_ENBL", callaza_a_iRow);
                // Toggles the enable flag. For example, "Y" becomes "N", and any other value,
                // including empty, becomes "Y".
                string callaza_w_sSelectedValue = (curvalue == "Y" ? "N" : "Y");
                // Rows already registered ("Y" in CALLAZA_REG) get their current enable value
                // written back, so the press does not change them.
                if (oldvalue == "Y")
                    this.callaza_i_clsMatrix.CALLAZA_m_SetCellValue("CALLAZA_ENBL", callaza_a_iRow, curvalue);
                else
                    this.callaza_i_clsMatrix.CALLAZA_m_SetCellValue("CALLAZA_ENBL", callaza_a_iRow, callaza_w_sSelectedValue);
            }
            finally
            {
                this.CALLAZA_p_SboForm.Freeze(false);
            }
        }
        private void CALLAZA_m_ActiveModuls()
        {
            try
            {
                ArrayList callaza_w_clpTmpValue = new ArrayList();
                string callaza_w_sCodeValue; string callaza_w_sSubCodeValue; string callaza_w_sRegValue;
                // Matrix rows are 1-based, so the loop runs from 1 up to and including the count.
                int i_RowsCount = this.callaza_i_clsMatrix.CALLAZA_m_RowsCount();
                for (int i = 1; i <= i_RowsCount; i++)
                {
                    callaza_w_sCodeValue = this.callaza_i_clsMatrix.CALLAZA_m_GetCellValue("CALLAZA_CODE", i);
                    callaza_w_sSubCodeValue = this.callaza_i_clsMatrix.CALLAZA_m_GetCellValue("CALLAZA_SCODE", i);
                    callaza_w_sRegValue = this.callaza_i_clsMatrix.CALLAZA_m_GetCellValue("CALLAZA_ENBL", i);
                    // The same ArrayList is cleared and refilled for each row, so each call gets
                    // that row's code, subcode and enable value in that order.
                    callaza_w_clpTmpValue.Clear();
                    callaza_w_clpTmpValue.Add(callaza_w_sCodeValue);
                    callaza_w_clpTmpValue.Add(callaza_w_sSubCodeValue);
                    callaza_w_clpTmpValue.Add(callaza_w_sRegValue);
                    this.CALLAZA_p_Bussiness.CALLAZA_m_ActiveModuls(callaza_w_clpTmpValue);
                }
                // With no rows, no confirmation is shown and the menu is not refreshed.
                if (i_RowsCount > 0)
                {
                    this.callaza_i_sErrMsg = DF.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.callaza_i_sFormName, "CALLAZA_m_ActiveModuls_01");
                    this.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "", "", "");
                    this.CALLAZA_p_AddOn.CALLAZA_m_RefreshMenu();
                }
            }
            catch (Exception callazaExc)
            {
                throw callazaExc;
            }
        }
        private string CALLAZA_m_RegistryModuls()
        {
            string callaza_i_sWarrMsg = "";
            this.CALLAZA_p_SboForm.Freeze(true);
            try
            {
                // With no parsed module rows, nothing is written, and an empty warning is
                // returned.
                if ((this.callaza_i_drcLicM != null) && (this.callaza_i_drcLicM.Length > 0))
                {
                    ArrayList callaza_w_clpTmpValue = new ArrayList();
                    foreach (DataRow drcM in this.callaza_i_drcLicM)
                    {
                        callaza_w_clpTmpValue.Clear();
                        callaza_w_clpTmpValue.Add(drcM["code"]);
                        callaza_w_clpTmpValue.Add(drcM["subcode"]);
                        callaza_w_clpTmpValue.Add(drcM["reg"]);
                        this.CALLAZA_p_Bussiness.CALLAZA_m_RegistryModuls(callaza_w_clpTmpValue);
                    }
                    // The matrix is cleared before it is reloaded, so it shows the newly
                    // registered module values.
                    this.callaza_i_clsMatrix.CALLAZA_m_Clear();
                    string callaza_w_sSelect = this.callaza_i_sSelectModuls.Replace("callaza_parameter", this.CALLAZA_p_AddOn.CALLAZA_p_TableMODUL);
                    this.CALLAZA_p_Bussiness.CALLAZA_m_SetMatrixFromDataSupply(this.CALLAZA_p_SboForm, "CALLAZA_MMOD", callaza_w_sSelect);
                    this.CALLAZA_p_AddOn.CALLAZA_m_RefreshMenu();
                    callaza_i_sWarrMsg = DF.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.callaza_i_sFormName, "CALLAZA_m_RegistryModuls_01");
                    // The "%par1%" placeholder in the localized warning becomes a line break.
                    callaza_i_sWarrMsg = callaza_i_sWarrMsg.Replace("%par1%", "\r\n");
                }
            }
            catch (Exception callazaExc)
            {
                throw callazaExc;
            }
            finally
            {
                this.CALLAZA_p_SboForm.Freeze(false);
            }
            return callaza_i_sWarrMsg;
        }
        #endregion

        #endregion
    }
}
