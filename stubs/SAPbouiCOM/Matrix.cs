// Stand-in for the SAP Business One client UI API (SAPbouiCOM): the matrix, its columns and cells, held in memory.
using System;
using System.Collections.Generic;

namespace SAPbouiCOM
{
	public partial class Matrix
	{
		internal readonly Item item;
		internal readonly List<string[]> rows = new List<string[]>();
		readonly List<int> selected = new List<int>();
		internal Column focusCol;
		internal Matrix(Item i) { item = i; Columns = new Columns(this); SelectionMode = BoMatrixSelect.ms_None; }
		public Columns Columns { get; private set; }
		public int RowCount { get { return rows.Count; } }
		public BoMatrixSelect SelectionMode { get; set; }
		/// <summary>
		/// In the SAP client this fits each column's width to its content; here it does nothing, so
		/// column widths are never changed.
		/// </summary>
		public void AutoResizeColumns() { }

		internal string Cell(Column c, int row)
		{
			Check(row);
			int k = Columns.list.IndexOf(c);
			string[] r = rows[row - 1];
			return k < r.Length ? r[k] ?? "" : "";
		}
		internal void SetCell(Column c, int row, string v)
		{
			Check(row);
			int k = Columns.list.IndexOf(c);
			string[] r = rows[row - 1];
			if (k >= r.Length) { Array.Resize(ref r, Columns.list.Count); rows[row - 1] = r; }
			r[k] = v;
		}
		void Check(int row) { if (row < 1 || row > rows.Count) throw new Exception("Row - Invalid row: " + row + " (matrix " + item.UniqueID + ")"); }
		string[] Empty() { string[] r = new string[Columns.list.Count]; for (int i = 0; i < r.Length; i++) r[i] = ""; return r; }

		public void Clear() { rows.Clear(); selected.Clear(); }
		/// <summary>Adds empty rows after Position (1-based; -1 or beyond the end appends).</summary>
		public void AddRow(int RowCount = 1, int Position = -1)
		{
			int at = Position < 0 || Position > rows.Count ? rows.Count : Position;
			for (int i = 0; i < RowCount; i++) rows.Insert(at + i, Empty());
		}
		public void SelectRow(int lRow, bool bSelect, bool bMultiSelect)
		{
			Check(lRow);
			if (!bMultiSelect) selected.Clear();
			selected.Remove(lRow);
			if (bSelect) selected.Add(lRow);
		}
		public bool IsRowSelected(int lRow) { return selected.Contains(lRow); }
		public void ClearSelections() { selected.Clear(); }

		/// <summary>Rows from the bound DB data source (its Size), each column from its alias; user-bound columns from the value.</summary>
		public void LoadFromDataSource()
		{
			DBDataSource main = null;
			foreach (Column c in Columns.list)
				if (c.DataBind.DataBound && c.DataBind.TableName != "") { main = item.form.DataSources.DBDataSources.Find(c.DataBind.TableName); if (main != null) break; }
			int n = main == null ? rows.Count : main.Size;
			rows.Clear(); selected.Clear();
			for (int r = 0; r < n; r++)
			{
				string[] row = Empty();
				for (int k = 0; k < Columns.list.Count; k++) row[k] = Source(Columns.list[k], r, row[k]);
				rows.Add(row);
			}
		}
		string Source(Column c, int r, string dflt)
		{
			DataBind b = c.DataBind;
			if (!b.DataBound) return dflt;
			if (b.TableName == "") { UserDataSource u = item.form.DataSources.UserDataSources.Find(b.Alias); return u == null ? dflt : u.Value; }
			DBDataSource d = item.form.DataSources.DBDataSources.Find(b.TableName);
			return d != null && r < d.Size ? d.GetValue(b.Alias, r) : dflt;
		}
	}

	public partial class Columns : System.Collections.IEnumerable
	{
		readonly Matrix m; internal readonly List<Column> list = new List<Column>();
		internal Columns(Matrix mx) { m = mx; }
		public int Count { get { return list.Count; } }
		public Column Item(object Index)
		{
			Column c = Index is string ? list.Find(x => x.UniqueID == (string)Index) : (Convert.ToInt32(Index) < list.Count ? list[Convert.ToInt32(Index)] : null);
			if (c == null) throw new Exception("Column - Invalid column: " + Index + " (matrix " + m.item.UniqueID + ")");
			return c;
		}
		public Column Add(string UniqueID, BoFormItemTypes Type)
		{
			Column c = new Column(m, UniqueID, Type); list.Add(c);
			for (int r = 0; r < m.rows.Count; r++) { string[] a = m.rows[r]; Array.Resize(ref a, list.Count); a[list.Count - 1] = ""; m.rows[r] = a; }
			return c;
		}
		public System.Collections.IEnumerator GetEnumerator() { return list.ToArray().GetEnumerator(); }
	}

	public partial class Column
	{
		internal readonly Matrix matrix;
		internal readonly ValidValues vv = new ValidValues();
		internal BoLinkedObject linked;
		internal Column(Matrix m, string uid, BoFormItemTypes type)
		{
			matrix = m; UniqueID = uid; Type = type; Editable = true; Visible = true; AffectsFormMode = true;
			DataBind = new DataBind(); TitleObject = new ColumnTitle(); ValOn = "Y"; ValOff = "N";
			Cells = new Cells(this);
		}
		public string UniqueID { get; private set; }
		public BoFormItemTypes Type { get; private set; }
		public ColumnTitle TitleObject { get; private set; }
		/// <summary>Whether the focus is in this column (the last cell typed into or clicked).</summary>
		public bool Selected { get { return matrix.item.form.ActiveItem == matrix.item.UniqueID && matrix.focusCol == this; } }
		public string Title { get { return TitleObject.Caption; } set { TitleObject.Caption = value; } }
		public bool Editable { get; set; }
		public bool Visible { get; set; }
		public bool DisplayDesc { get; set; }
		public bool AffectsFormMode { get; set; }
		public string ValOn { get; set; }
		public string ValOff { get; set; }
		public DataBind DataBind { get; private set; }
		public Cells Cells { get; private set; }
	}

	public partial class ColumnTitle
	{
		public string Caption { get; set; }
		public ColumnTitle() { Caption = ""; }
	}

	public partial class Cells
	{
		readonly Column c; internal Cells(Column col) { c = col; }
		public Cell Item(object Index)
		{
			int r = Convert.ToInt32(Index);
			if (r < 1 || r > c.matrix.RowCount) throw new Exception("Row - Invalid row: " + r + " (matrix " + c.matrix.item.UniqueID + ")");
			return new Cell(c, r);
		}
	}

	public partial class Cell
	{
		readonly Column c; readonly int r;
		internal Cell(Column col, int row) { c = col; r = row; }
		public object Specific { get { return Specifics.Create(c.Type, new Slot(c.matrix.item, c, r)); } }
	}
}
