// Stand-in for the Crystal Reports viewer control (namespace CrystalDecisions.Windows.Forms). It renders nothing of
// a report's layout; it shows as text what the report was asked for: its name, its parameter values, each table's
// location and logon server/database, and any bound data.
using System;
using System.Text;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;

namespace CrystalDecisions.Windows.Forms
{
	public class ExceptionEventArgs : EventArgs
	{
		public Exception Exception { get; private set; }
		public bool Handled { get; set; }
	}

	public delegate void ExceptionEventHandler(object source, ExceptionEventArgs e);

	public class CrystalReportViewer : System.Windows.Forms.UserControl
	{
		private readonly System.Windows.Forms.TextBox callaza_i_Text = new System.Windows.Forms.TextBox();
		private object callaza_i_ReportSource;

		public CrystalReportViewer()
		{
			callaza_i_Text.Multiline = true;
			callaza_i_Text.ReadOnly = true;
			callaza_i_Text.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			callaza_i_Text.Dock = System.Windows.Forms.DockStyle.Fill;
			Controls.Add(callaza_i_Text);
		}

		/// <summary>
		/// This stub never raises Error, while the real viewer raises it when a report fails to
		/// load or show.
		/// </summary>
		public event ExceptionEventHandler Error;
		/// <summary>
		/// These three are only stored here and change nothing shown, unlike the real viewer's
		/// toolbar and panels.
		/// </summary>
		public bool ShowRefreshButton { get; set; }
		public int ActiveViewIndex { get; set; }
		public ToolPanelViewType ToolPanelView { get; set; }

		public object ReportSource
		{
			get { return callaza_i_ReportSource; }
			set { callaza_i_ReportSource = value; callaza_i_Text.Text = Describe(value as ReportDocument); }
		}

		private string Describe(ReportDocument report)
		{
			if (report == null) return string.Empty;
			StringBuilder text = new StringBuilder();
			text.AppendLine("Report: " + System.IO.Path.GetFileNameWithoutExtension(report.FileName));
			foreach (ParameterField field in report.ParameterFields)
				foreach (ParameterValue value in field.CurrentValues)
					text.AppendLine("Parameter " + field.Name + " = " + Convert.ToString(((ParameterDiscreteValue)value).Value, System.Globalization.CultureInfo.InvariantCulture));
			foreach (Table table in report.Database.Tables)
			{
				ConnectionInfo info = table.LogOnInfo.ConnectionInfo;
				text.AppendLine("Table " + table.Name + " at " + table.Location + " on " + info.ServerName + "/" + info.DatabaseName + (info.IntegratedSecurity ? " (integrated)" : " as " + info.UserID));
				if (table.Data != null)
					foreach (System.Data.DataRow row in table.Data.Rows)
						text.AppendLine("  " + string.Join(" | ", row.ItemArray));
			}
			return text.ToString();
		}
	}
}
