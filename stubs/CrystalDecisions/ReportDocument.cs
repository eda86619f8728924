// Stand-in for the Crystal Reports runtime (namespace CrystalDecisions.CrystalReports.Engine). A report definition
// (.rpt) is a binary file of the vendor's that is not here; the stand-in loads the named file (an empty placeholder
// gives a report with no tables of its own) and keeps what the caller asks of it: logon, table locations, parameters
// and bound data, so that the viewer can show them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using CrystalDecisions.Shared;

namespace CrystalDecisions.CrystalReports.Engine
{
	public class Table
	{
		public string Name { get; set; }
		public string Location { get; set; }
		public TableLogOnInfo LogOnInfo { get; private set; } = new TableLogOnInfo();
		public System.Data.DataTable Data { get; private set; }
		public void ApplyLogOnInfo(TableLogOnInfo logOnInfo) { LogOnInfo = logOnInfo; }
		public void SetDataSource(System.Data.DataTable table) { Data = table; }
	}

	public class Tables : IEnumerable
	{
		internal readonly List<Table> Items = new List<Table>();
		public IEnumerator GetEnumerator() { return Items.GetEnumerator(); }
	}

	public class Database
	{
		public Tables Tables { get; } = new Tables();
	}

	public class ReportObject
	{
		public ReportObjectKind Kind { get; protected set; }
	}

	public class SubreportObject : ReportObject
	{
		public SubreportObject() { Kind = ReportObjectKind.SubreportObject; }
		public string SubreportName { get; set; }
		internal ReportDocument Document { get; set; }
		public ReportDocument OpenSubreport(string name) { return Document; }
	}

	public class ReportObjects : List<ReportObject> { }

	public class Section
	{
		public ReportObjects ReportObjects { get; } = new ReportObjects();
	}

	public class Sections : List<Section> { }

	public class ReportDefinition
	{
		public Sections Sections { get; } = new Sections();
	}

	public class ReportDocument
	{
		public string FileName { get; private set; }
		public Database Database { get; } = new Database();
		public ReportDefinition ReportDefinition { get; } = new ReportDefinition();
		public ParameterFields ParameterFields { get; } = new ParameterFields();

		/// <summary>Loads a report file; the file must exist, as for the real runtime.</summary>
		public void Load(string filename)
		{
			if (!File.Exists(filename))
				throw new LoadSaveReportException("Load report failed: " + filename);
			FileName = filename;
		}

		public void SetDataSource(System.Data.DataSet dataSet)
		{
			foreach (System.Data.DataTable table in dataSet.Tables)
			{
				Table crTable = Database.Tables.Items.Find(t => t.Name == table.TableName);
				if (crTable == null) { crTable = new Table { Name = table.TableName }; Database.Tables.Items.Add(crTable); }
				crTable.SetDataSource(table);
			}
		}

		/// <summary>Releases the loaded report file.</summary>
		public void Close() { FileName = null; }

		public void Dispose() { Close(); }
	}

	public class LoadSaveReportException : Exception
	{
		public LoadSaveReportException(string message) : base(message) { }
	}
}
