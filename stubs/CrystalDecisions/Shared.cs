// Stand-in for the Crystal Reports runtime (namespace CrystalDecisions.Shared): the logon and parameter value types
// that a report document and its viewer take. A renderer is not rebuilt here; see ReportDocument.cs.
using System.Collections;
using System.Collections.Generic;

namespace CrystalDecisions.Shared
{
	public class ConnectionInfo
	{
		public string ServerName { get; set; }
		public string DatabaseName { get; set; }
		public bool IntegratedSecurity { get; set; }
		public string UserID { get; set; }
		public string Password { get; set; }
		public bool AllowCustomConnection { get; set; }
	}

	public class TableLogOnInfo
	{
		public ConnectionInfo ConnectionInfo { get; set; } = new ConnectionInfo();
	}

	public class TableLogOnInfos : List<TableLogOnInfo> { }

	public enum ParameterValueKind { NumberParameter = 0, CurrencyParameter = 1, BooleanParameter = 2, DateParameter = 3, StringParameter = 4, DateTimeParameter = 5, TimeParameter = 6 }

	public enum ReportObjectKind { FieldObject = 1, TextObject = 2, LineObject = 3, BoxObject = 4, SubreportObject = 5, PictureObject = 7 }

	public enum ToolPanelViewType { None = 0, GroupTree = 1, ParameterPanel = 2 }

	public abstract class ParameterValue { }

	public class ParameterDiscreteValue : ParameterValue
	{
		public object Value { get; set; }
	}

	public class ParameterValues : List<ParameterValue> { }

	public class ParameterField
	{
		public string Name { get; set; }
		public ParameterValueKind ParameterValueType { get; set; }
		public ParameterValues CurrentValues { get; set; } = new ParameterValues();
	}

	/// <summary>The parameters of a report. The stand-in holds no report definition, so a parameter the
	/// caller names is created on first use as a text parameter.</summary>
	public class ParameterFields : IEnumerable
	{
		private readonly List<ParameterField> callaza_i_Fields = new List<ParameterField>();
		public int Count { get { return callaza_i_Fields.Count; } }
		public ParameterField this[string name]
		{
			get
			{
				ParameterField field = callaza_i_Fields.Find(f => string.Equals(f.Name, name, System.StringComparison.OrdinalIgnoreCase));
				if (field == null)
				{
					field = new ParameterField { Name = name, ParameterValueType = ParameterValueKind.StringParameter };
					callaza_i_Fields.Add(field);
				}
				return field;
			}
		}
		public IEnumerator GetEnumerator() { return callaza_i_Fields.GetEnumerator(); }
	}
}
