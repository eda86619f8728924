/*
 * Loads a stored report file, points every table of it and of its subreports at the current
 * company database, optionally feeds it data from a DataSet, fills in its parameters from a
 * hashtable and shows it in a maximized modal window. The report login settings are read once by
 * the constructor and reused for every report this instance shows. Each call of the full
 * ShowReport overload builds a fresh viewer, blocks in ShowDialog until the window closes, and
 * then disposes the viewer in its finally block, so the viewer field holds a value only during a
 * call. Failures end in an application message box rather than reaching the caller.
 */
using System;
using SAPbouiCOM;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using CrystalDecisions.Shared;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Windows.Forms;

namespace CALLAZA.AUTOMOBILY
{
    public class CALLAZA_ReportView
    {
        #region Members
        private CALLAZA_AddOn callaza_i_clsAddOn;
        /// <summary>
        /// Viewer of the report being shown. It is set near the end of the full ShowReport
        /// overload, used by the error handler to find its window, and disposed and set back to
        /// null in the finally block.
        /// </summary>
        private CrystalReportViewer callaza_i_crCrystalReportViewer;
        /// <summary>
        /// Passed as the form name when the text of the missing-login message is looked up.
        /// </summary>
        private string callaza_i_sFormName = "CALLAZA_ReportView";
        private string callaza_i_sErrMsg = string.Empty;
        /// <summary>
        /// Report login settings filled by the constructor; the password field holds the value
        /// after decryption.
        /// </summary>
        private string callaza_i_sUserRpt = "";
        private string callaza_i_sPassword = "";
        /// <summary>
        /// When true the report connects with integrated security and the user and password are not
        /// used; the constructor overwrites this default from the settings.
        /// </summary>
        private bool callaza_i_bIntegratedSecurity = true;
        #endregion

        #region Constructors
        public CALLAZA_ReportView(CALLAZA_AddOn callaza_a_clsAddOn)
        {
            this.callaza_i_clsAddOn = callaza_a_clsAddOn;
            this.callaza_i_sUserRpt = this.CALLAZA_p_Bussiness.CALLAZA_m_GetNastaveniaDF("U_CALLAZA_RPTN");
            this.callaza_i_sPassword = this.CALLAZA_p_Bussiness.CALLAZA_m_GetNastaveniaDF("U_CALLAZA_RPTP");
            // The setting holds the password in encrypted form, so it is decrypted once here and
            // kept for every report this instance shows.
            this.callaza_i_sPassword = this.CALLAZA_p_Bussiness.CALLAZA_p_GlobalCrypting.CALLAZA_m_DecryptDataG("G", this.callaza_i_sPassword);
            // Only the exact value "Y" turns integrated security on; any other value, empty
            // included, means login with the report user and password.
            this.callaza_i_bIntegratedSecurity = (this.CALLAZA_p_Bussiness.CALLAZA_m_GetNastaveniaDF("U_CALLAZA_RPTIS") == "Y" ? true : false);
        }
        #endregion

        #region Properties
        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get { return this.callaza_i_clsAddOn; }
        }

        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get { return this.callaza_i_clsAddOn.CALLAZA_p_Bussiness; }
        }
        #endregion

        #region Functions

        /// <summary>
        /// Shortest overload: no input data, the login check is required, and the report is taken
        /// from the add-on's report directory.
        /// </summary>
        public void CALLAZA_m_ShowReport(string callaza_a_sNameRpt, string callaza_a_sLocation, Hashtable callaza_a_htParams)
        {
            this.CALLAZA_m_ShowReport(callaza_a_sNameRpt, callaza_a_sLocation, callaza_a_htParams, null, true);
        }

        /// <summary>
        /// Keeps a given DataSet assigned to the whole report and keeps the default report
        /// directory.
        /// </summary>
        public void CALLAZA_m_ShowReport(string callaza_a_sNameRpt, string callaza_a_sLocation, Hashtable callaza_a_htParams, DataSet callaza_a_dsInputData, bool callaza_a_bSetConnectionInfo)
        {
            this.CALLAZA_m_ShowReport(callaza_a_sNameRpt, callaza_a_sLocation, callaza_a_htParams, callaza_a_dsInputData, callaza_a_bSetConnectionInfo, true);
        }

        /// <summary>
        /// An empty file path makes the full overload fall back to the add-on's report directory.
        /// </summary>
        public void CALLAZA_m_ShowReport(string callaza_a_sNameRpt, string callaza_a_sLocation, Hashtable callaza_a_htParams, DataSet callaza_a_dsInputData, bool callaza_a_bSetConnectionInfo, bool callaza_a_bSetDataSourceDataSet)
        {
            this.CALLAZA_m_ShowReport(callaza_a_sNameRpt, callaza_a_sLocation, callaza_a_htParams, callaza_a_dsInputData, callaza_a_bSetConnectionInfo, callaza_a_bSetDataSourceDataSet, "");
        }

        /// <summary>
        /// Builds the report path, applies the login to all tables, binds the input data, sets the
        /// parameters and shows the report modally.
        /// </summary>
        public void CALLAZA_m_ShowReport(string callaza_a_sNameRpt, string callaza_a_sLocation, Hashtable callaza_a_htParams, DataSet callaza_a_dsInputData, bool callaza_a_bSetConnectionInfo, bool callaza_a_bSetDataSourceDataSet, string callaza_a_sFilePath)
        {
            ReportDocument oReport = null;
            try
            {
                #region Check User and password
                // Goes on when a report user is configured, integrated security is on, or the
                // caller asked for no login check; otherwise a localized message says the report
                // login is missing. Example: with user "" and integrated security off,
                // callaza_a_bSetConnectionInfo true ends in the message, while false still loads
                // the report.
                if (this.callaza_i_sUserRpt != "" || this.callaza_i_bIntegratedSecurity == true || !callaza_a_bSetConnectionInfo)
                {
                    #region Set Report
                    ConnectionInfo crConnectionInfo = new ConnectionInfo();
                    // The connection info is built and applied to every table whatever
                    // callaza_a_bSetConnectionInfo is; that flag only affects the check above.
                    CALLAZA_m_SetConnectionInfo(ref crConnectionInfo, ref callaza_i_sUserRpt, ref callaza_i_sPassword, ref callaza_i_bIntegratedSecurity);

                    string sFilePath = "";

                    // The parts are joined without adding a separator, so a directory must end
                    // with one. For example "D:\Rpt\" and "Faktura" give "D:\Rpt\Faktura" followed
                    // by the add-on's report extension.
                    if (!string.IsNullOrEmpty(callaza_a_sFilePath))
                    {
                        sFilePath = callaza_a_sFilePath + callaza_a_sNameRpt + this.CALLAZA_p_AddOn.CALLAZA_p_RptExtension;
                    }
                    else
                    {
                        sFilePath = this.CALLAZA_p_AddOn.CALLAZA_p_RptDirectoryPath + callaza_a_sNameRpt + this.CALLAZA_p_AddOn.CALLAZA_p_RptExtension;
                    }

                    oReport = new ReportDocument();
                    oReport.Load(sFilePath);

                    TableLogOnInfos crTableLogOnInfos = new TableLogOnInfos();
                    TableLogOnInfo crTableLogOnInfo;
                    // The same Tables collection is reused below when DataTables are matched to
                    // report tables by name.
                    Tables crTables = oReport.Database.Tables;

                    try
                    {
                        #region Set Connection for report Tables
                        // Every table gets the same server, database and login, so a report
                        // designed against another database runs against the current company.
                        foreach (Table crTable in crTables)
                        {
                            crTableLogOnInfo = crTable.LogOnInfo;
                            crTableLogOnInfo.ConnectionInfo = crConnectionInfo;
                            crTable.ApplyLogOnInfo(crTableLogOnInfo);
                            crTableLogOnInfos.Add(crTableLogOnInfo);

                            #region Set storeproc location
                            // Tables whose names start with "sp_" get a fully qualified location
                            // in the current database. Only whether callaza_a_sLocation is empty
                            // matters; its text is not used. Example: database "DB1" and table
                            // "sp_List" give "[DB1].dbo.[sp_List]".
                            if (callaza_a_sLocation != "" && crTable.Name.StartsWith("sp_"))
                            {
                                crTable.Location = "[" + crConnectionInfo.DatabaseName + "].dbo.[" + crTable.Name + "]";
                            }
                            #endregion
                        }
                        #endregion

                        #region Set Datasource (DDL)
                        // With the flag true the whole DataSet goes to the report. With it false,
                        // each DataTable goes only to the report table of exactly the same name,
                        // and DataTables without a match are passed over. With no DataSet the
                        // report reads through the connection set above.
                        if (callaza_a_dsInputData != null && callaza_a_bSetDataSourceDataSet == true)
                        {
                            oReport.SetDataSource(callaza_a_dsInputData);
                        }
                        else if (callaza_a_dsInputData != null && callaza_a_bSetDataSourceDataSet == false)
                        {
                            foreach (DataTable dtTable in callaza_a_dsInputData.Tables)
                            {
                                foreach (Table crTable in crTables)
                                {
                                    if (crTable.Name == dtTable.TableName)
                                        crTable.SetDataSource(dtTable);
                                }
                            }
                        }
                        #endregion

                        #region Set logiin DataConnection for the subreports
                        {
                            // Subreports keep their own table lists, so the same login and "sp_"
                            // location rules are applied to each subreport found in any section;
                            // otherwise their tables would not receive the connection above.
                            foreach (Section section in oReport.ReportDefinition.Sections)
                            {
                                foreach (ReportObject reportObject in section.ReportObjects)
                                {
                                    if (reportObject.Kind == ReportObjectKind.SubreportObject)
                                    {
                                        SubreportObject subreportObject = (SubreportObject)reportObject;

                                        ReportDocument subReportDocument = subreportObject.OpenSubreport(subreportObject.SubreportName);

                                        foreach (Table crTable in subReportDocument.Database.Tables)
                                        {
                                            crTableLogOnInfo = crTable.LogOnInfo;
                                            crTableLogOnInfo.ConnectionInfo = crConnectionInfo;
                                            crTable.ApplyLogOnInfo(crTableLogOnInfo);
                                            crTableLogOnInfos.Add(crTableLogOnInfo);

                                            #region Set storeproc location
                                            if (callaza_a_sLocation != "" && crTable.Name.StartsWith("sp_"))
                                            {
                                                crTable.Location = "[" + crConnectionInfo.DatabaseName + "].dbo.[" + crTable.Name + "]";
                                            }
                                            #endregion
                                        }
                                    }
                                }
                            }
                        }
                        #endregion
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }

                    // From here on a viewer exists, so any later failure leaves it for the finally
                    // block to dispose.
                    this.callaza_i_crCrystalReportViewer = new CrystalReportViewer();

                    #region Set parametres
                    {
                        ParameterFields parameterFields = oReport.ParameterFields;
                        {
                            {
                                ParameterValues crParameterValues;
                                ParameterField crParameterField;
                                ParameterDiscreteValue crParameterDiscreteValue;

                                if (callaza_a_htParams != null)
                                {
                                    foreach (DictionaryEntry crParameter in callaza_a_htParams)
                                    {
                                        crParameterValues = new ParameterValues();
                                        // The hashtable key must be the report parameter's name.
                                        // Each parameter gets exactly one discrete value, which
                                        // replaces its current values.
                                        crParameterField = parameterFields[crParameter.Key.ToString()];

                                        #region Set parameter DiscretValue
                                        crParameterDiscreteValue = new ParameterDiscreteValue();
                                        // The value type is matched by its enum name. Dates,
                                        // numbers and currency are parsed from the value's text by
                                        // the business helpers, and any other type receives the
                                        // text unchanged. Example: a NumberParameter with value
                                        // "12.5" is set to the result of CALLAZA_m_ParseDecimal("12.5").
                                        switch (crParameterField.ParameterValueType.ToString())
                                        {
                                            case "DateParameter":
                                                crParameterDiscreteValue.Value = this.CALLAZA_p_Bussiness.CALLAZA_m_ParseDateTime(crParameter.Value.ToString());
                                                break;
                                            case "NumberParameter":
                                                crParameterDiscreteValue.Value = this.CALLAZA_p_Bussiness.CALLAZA_m_ParseDecimal(crParameter.Value.ToString());
                                                break;
                                            case "CurrencyParameter":
                                                crParameterDiscreteValue.Value = this.CALLAZA_p_Bussiness.CALLAZA_m_ParseDecimal(crParameter.Value.ToString());
                                                break;
                                            default:
                                                crParameterDiscreteValue.Value = crParameter.Value.ToString();
                                                break;
                                        }
                                        #endregion

                                        crParameterValues.Add(crParameterDiscreteValue);
                                        crParameterField.CurrentValues = crParameterValues;
                                    }
                                    // With parameters supplied the refresh button is hidden. It is
                                    // shown only when no hashtable was passed and the report has
                                    // parameter fields; otherwise the viewer keeps its default.
                                    callaza_i_crCrystalReportViewer.ShowRefreshButton = false;
                                }
                                else
                                {
                                    if (parameterFields.Count > 0)
                                    {
                                        callaza_i_crCrystalReportViewer.ShowRefreshButton = true;
                                    }
                                }
                            }

                            callaza_i_crCrystalReportViewer.ActiveViewIndex = 0;
                            callaza_i_crCrystalReportViewer.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                            // The viewer is docked to fill the window, so the fixed size and
                            // location only matter until the form lays it out.
                            callaza_i_crCrystalReportViewer.Dock = System.Windows.Forms.DockStyle.Fill;
                            callaza_i_crCrystalReportViewer.Location = new System.Drawing.Point(0, 0);
                            callaza_i_crCrystalReportViewer.Name = "CALLAZA_CrystalReportViewer";
                            callaza_i_crCrystalReportViewer.Size = new System.Drawing.Size(545, 379);
                            callaza_i_crCrystalReportViewer.TabIndex = 0;
                            // The loaded report document becomes the viewer's source; the window
                            // opened next blocks until the user closes it.
                            callaza_i_crCrystalReportViewer.ReportSource = oReport;
                            callaza_i_crCrystalReportViewer.ToolPanelView = ToolPanelViewType.None;

                            CALLAZA_m_CrystalReportViewer(callaza_a_sNameRpt);
                        }
                    }
                    #endregion
                    #endregion
                }
                else
                {
                    // Reached only when no report user is set, integrated security is off and the
                    // caller asked for the login check; the report is not loaded.
                    callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, this.callaza_i_sFormName, "CALLAZA_m_ShowReport_01");
                    this.CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "", "", "");
                }
                #endregion
            }
            catch (Exception ex)
            {
                // Any failure while loading, binding or showing ends here as a message box, so
                // callers never see the exception.
                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(ex.Message, 1, "", "", "");
            }
            finally
            {
                // This runs after the modal window has closed or after an error, so the viewer is
                // disposed only once the report is no longer shown.
                if (this.callaza_i_crCrystalReportViewer != null)
                {
                    this.callaza_i_crCrystalReportViewer.Dispose();
                    this.callaza_i_crCrystalReportViewer = null;
                }
                if (oReport != null)
                {
                    oReport.Close();
                    oReport.Dispose();
                }
            }
        }
        /// <summary>
        /// Hosts the viewer in a new base form that is named and titled after the report, shows it
        /// maximized as a modal dialog, and releases the form once the dialog returns.
        /// </summary>
        private void CALLAZA_m_CrystalReportViewer(string callaza_a_sNameRpt)
        {
            try
            {
                CALLAZA.Base.BaseForm.CALLAZA_BaseForm form = new CALLAZA.Base.BaseForm.CALLAZA_BaseForm();
                form.Controls.Add(this.callaza_i_crCrystalReportViewer);

                // Viewer errors go to CALLAZA_m_CrystalReportViewer_Error, which reports them and
                // closes this window.
                this.callaza_i_crCrystalReportViewer.Error += new ExceptionEventHandler(CALLAZA_m_CrystalReportViewer_Error);

                form.SuspendLayout();

                ((Control)form).Name = callaza_a_sNameRpt;
                form.Text = callaza_a_sNameRpt;
                if (form.CanSelect) form.Select();

                form.ShowInTaskbar = true;
                form.ControlBox = true;
                form.MaximizeBox = true;
                form.MinimizeBox = true;
                form.Opacity = 1.0;
                form.WindowState = FormWindowState.Maximized;

                // The icon is read from "Report.ico" in the add-on's images directory. If it
                // cannot be loaded, the exception reaches ShowReport's message box and the report
                // is not shown.
                System.Drawing.Icon ico = new System.Drawing.Icon(this.CALLAZA_p_AddOn.CALLAZA_p_ImagesDirectoryPath + "Report.ico");
                form.Icon = ico;

                form.ResumeLayout(false);
                // ShowDialog blocks until the window closes; the calls that follow release the
                // form and force a garbage collection.
                form.ShowDialog();
                form.Select();
                form.Close();
                form.Dispose();
                form = null;
                GC.Collect();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Marks the error as handled so the viewer does not raise it further, shows it in the
        /// application message box, and closes the viewer's window, which returns ShowDialog to its
        /// caller.
        /// </summary>
        private void CALLAZA_m_CrystalReportViewer_Error(object source, CrystalDecisions.Windows.Forms.ExceptionEventArgs e)
        {
            e.Handled = true;
            this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(e.Exception.Message, 1, "", "", "");
            this.callaza_i_crCrystalReportViewer.ParentForm.Close();
        }

        /// <summary>
        /// Fills the connection with the server and database of the current company. With
        /// integrated security only that flag is set; otherwise the report user and password are
        /// used. A failure here is shown in a message box and not passed on, so the report goes on
        /// with whatever was already set.
        /// </summary>
        private void CALLAZA_m_SetConnectionInfo(ref ConnectionInfo callaza_a_crConnectionInfo, ref string callaza_a_sRptUser, ref string callaza_a_sPassword, ref bool callaza_a_bIntegratedSecurity)
        {
            try
            {
                callaza_a_crConnectionInfo.ServerName = this.CALLAZA_p_AddOn.CALLAZA_p_SboCompany.Server;
                callaza_a_crConnectionInfo.DatabaseName = this.CALLAZA_p_AddOn.CALLAZA_p_SboCompany.CompanyDB;

                if (callaza_a_bIntegratedSecurity)
                {
                    callaza_a_crConnectionInfo.IntegratedSecurity = true;
                }
                else
                {
                    callaza_a_crConnectionInfo.UserID = callaza_a_sRptUser;
                    callaza_a_crConnectionInfo.Password = callaza_a_sPassword;
                    callaza_a_crConnectionInfo.AllowCustomConnection = true;
                }
            }
            catch (Exception ex)
            {
                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(ex.Message, 1, "", "", "");
            }
        }
        #endregion
    }
}
