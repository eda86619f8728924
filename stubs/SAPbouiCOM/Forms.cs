// Stand-in for the SAP Business One client UI API (SAPbouiCOM): the open forms, a form and its items, held in memory.
using System;
using System.Collections.Generic;

namespace SAPbouiCOM
{
	public partial class Forms : System.Collections.IEnumerable
	{
		internal readonly List<Form> list = new List<Form>();	// z-order: the last one is on top
		static readonly Dictionary<string, int> types = new Dictionary<string, int>();
		public Form Item(object Index)
		{
			Form f = Index is string ? list.Find(x => x.UniqueID == (string)Index) : (Convert.ToInt32(Index) < list.Count ? list[Convert.ToInt32(Index)] : null);
			if (f == null) throw new Exception("Form - Invalid Form: " + Index);
			return f;
		}
		/// <summary>The form of that type with that count; a count below 1 finds the latest form of the type.</summary>
		public Form GetFormByTypeAndCount(int Type, int Count)
		{
			Form f = list.Find(x => x.Type == Type && x.TypeCount == Count) ?? (Count < 1 ? list.FindLast(x => x.Type == Type) : null);
			if (f == null) throw new Exception("Form - Not found: type " + Type + ", count " + Count);
			return f;
		}
		public System.Collections.IEnumerator GetEnumerator() { return list.ToArray().GetEnumerator(); }

		internal static int TypeOf(string typeEx)
		{
			int n;
			if (int.TryParse(typeEx, out n)) return n;
			lock (types) { if (!types.TryGetValue(typeEx, out n)) types[typeEx] = n = -(types.Count + 1); }
			return n;
		}
		internal int NextCount(string typeEx)
		{
			int c = 1;
			while (list.Exists(x => x.TypeEx == typeEx && x.TypeCount == c)) c++;
			return c;
		}
	}

	public partial class FormSettings
	{
		public bool Enabled { get; set; }
		public string MatrixUID { get; set; }
		public FormSettings() { Enabled = true; MatrixUID = ""; }
	}

	public partial class DataBrowser
	{
		public string BrowseBy { get; set; }
		public DataBrowser() { BrowseBy = ""; }
	}

	public partial class Form
	{
		internal readonly Dictionary<string, bool> menus = new Dictionary<string, bool>();
		internal bool client, closing, open = true;
		BoFormMode mode = BoFormMode.fm_OK_MODE;
		bool visible;
		internal Form(string uid, string typeEx)
		{
			UniqueID = uid; TypeEx = typeEx; Type = Forms.TypeOf(typeEx);
			Items = new Items(this); DataSources = new DataSources();
			Settings = new FormSettings(); DataBrowser = new DataBrowser();
			SupportedModes = -1; PaneLevel = 1; Title = ""; ActiveItem = "";
		}
		public string UniqueID { get; private set; }
		public string TypeEx { get; private set; }
		public int Type { get; private set; }
		public int TypeCount { get; internal set; }
		public string Title { get; set; }
		public BoFormMode Mode { get { return mode; } set { mode = value; } }
		public int PaneLevel { get; set; }
		public int Left { get; set; }
		public int Top { get; set; }
		public int Width { get; set; }
		public int Height { get; set; }
		public int ClientWidth { get; set; }
		public int ClientHeight { get; set; }
		public int SupportedModes { get; set; }
		public string ActiveItem { get; set; }
		public bool Selected { get { return Application.Current.active == this; } }
		public FormSettings Settings { get; private set; }
		public DataBrowser DataBrowser { get; private set; }
		public Items Items { get; private set; }
		public DataSources DataSources { get; private set; }
		public bool Visible
		{
			get { return visible; }
			set { bool was = visible; visible = value; if (value && !was && open) Application.Current.Activate(this, true); }
		}
		/// <summary>The stand-in paints nothing, and the items read their data sources when read, so the display is always current.</summary>
		public void Freeze(bool newVal) { }
		/// <summary>
		/// Update and Refresh also do nothing here. In the client, they redraw the form to show its
		/// changes.
		/// </summary>
		public void Update() { }
		public void Refresh() { }
		public void Close() { Application.Current.CloseForm(this, false); }
		public void Select() { Application.Current.Activate(this, false); }
		public void EnableMenu(string MenuUID, bool EnableFlag) { menus[MenuUID] = EnableFlag; }
		internal bool Supports(BoAutoFormMode m) { return SupportedModes == -1 || (SupportedModes & (int)m) != 0; }
		internal bool OnPane(Item i) { return (i.FromPane == 0 && i.ToPane == 0) || (PaneLevel >= i.FromPane && PaneLevel <= i.ToPane); }
	}

	public partial class Items : System.Collections.IEnumerable
	{
		readonly Form form; internal readonly List<Item> list = new List<Item>();
		internal Items(Form f) { form = f; }
		public Item Item(object Index)
		{
			Item i = Index is string ? Find((string)Index) : (Convert.ToInt32(Index) < list.Count ? list[Convert.ToInt32(Index)] : null);
			if (i == null) throw new Exception("Item - Invalid item: " + Index + " (form " + form.UniqueID + ")");
			return i;
		}
		internal Item Find(string uid) { return list.Find(x => x.UniqueID == uid); }
		public Item Add(string UniqueID, BoFormItemTypes Type)
		{
			if (Find(UniqueID) != null) throw new Exception("Item - Already exists: " + UniqueID);
			Item i = new Item(form, UniqueID, Type); list.Add(i); return i;
		}
		public System.Collections.IEnumerator GetEnumerator() { return list.ToArray().GetEnumerator(); }
	}

	public partial class Item
	{
		internal readonly Form form;
		internal string own = "", caption = "", valOn = "Y", valOff = "N";
		internal int pane;
		internal BoLinkedObject linked;
		internal readonly ValidValues vv = new ValidValues();
		object specific;
		internal Item(Form f, string uid, BoFormItemTypes type)
		{
			form = f; UniqueID = uid; Type = type; Enabled = true; Visible = true; AffectsFormMode = true;
			DataBind = new DataBind(); LinkTo = "";
		}
		public string UniqueID { get; private set; }
		public BoFormItemTypes Type { get; private set; }
		public bool Enabled { get; set; }
		public bool Visible { get; set; }
		public int Left { get; set; }
		public int Top { get; set; }
		public int Width { get; set; }
		public int Height { get; set; }
		public int FromPane { get; set; }
		public int ToPane { get; set; }
		public bool DisplayDesc { get; set; }
		public bool AffectsFormMode { get; set; }
		public int BackColor { get; set; }
		public string LinkTo { get; set; }
		internal DataBind DataBind;
		internal Matrix matrix;
		internal List<Item> group;
		public object Specific
		{
			get
			{
				if (specific == null) specific = Specifics.Create(Type, new Slot(this, null, 0));
				return specific;
			}
		}
		/// <summary>As a user's click: the client's events and what the client does for this item.</summary>
		public void Click(BoCellClickType ClickType = BoCellClickType.ct_Regular)
		{
			Application.Current.Click(this, "", -1, false);
		}
		/// <summary>The item's value as the client shows it (a combo's value, a check box's ValOn/ValOff...).</summary>
		internal string Value { get { return new Slot(this, null, 0).Get(); } set { new Slot(this, null, 0).Set(value); } }
	}

	/// <summary>Where a value lives: an item (its data source or its own value) or a matrix cell.</summary>
	internal sealed class Slot
	{
		internal readonly Item item; internal readonly Column col; internal readonly int row;
		internal Slot(Item i, Column c, int r) { item = i; col = c; row = r; }
		internal DataBind Bind { get { return col != null ? col.DataBind : item.DataBind; } }
		internal ValidValues VV { get { return col != null ? col.vv : item.vv; } }
		internal string On { get { return col != null ? col.ValOn : item.valOn; } }
		internal string Off { get { return col != null ? col.ValOff : item.valOff; } }
		internal string Get()
		{
			if (col != null) return col.matrix.Cell(col, row);
			DataBind b = item.DataBind;
			if (b.DataBound && !string.IsNullOrEmpty(b.TableName)) { DBDataSource d = item.form.DataSources.DBDataSources.Find(b.TableName); return d == null ? "" : d.Current(b.Alias); }
			if (b.DataBound) { UserDataSource u = item.form.DataSources.UserDataSources.Find(b.Alias); return u == null ? "" : u.Value; }
			return item.own;
		}
		internal void Set(string v)
		{
			v = v ?? "";
			if (col != null) { col.matrix.SetCell(col, row, v); return; }
			DataBind b = item.DataBind;
			if (b.DataBound && !string.IsNullOrEmpty(b.TableName)) { DBDataSource d = item.form.DataSources.DBDataSources.Find(b.TableName); if (d == null) throw new Exception("Data source not found: " + b.TableName); d.SetCurrent(b.Alias, v); }
			else if (b.DataBound) { UserDataSource u = item.form.DataSources.UserDataSources.Find(b.Alias); if (u == null) throw new Exception("User data source not found: " + b.Alias); u.Value = v; }
			else item.own = v;
		}
	}

	public partial class DataBind
	{
		public bool DataBound { get; private set; }
		public string TableName { get; private set; }
		public string Alias { get; private set; }
		public DataBind() { TableName = ""; Alias = ""; }
		public void SetBound(bool Bound, string TableName = "", string Alias = "")
		{
			DataBound = Bound; this.TableName = TableName ?? ""; this.Alias = Alias ?? "";
		}
	}
}
