// Stand-in for the SAP Business One client UI API (SAPbouiCOM): the item kinds (Item.Specific, Cell.Specific) and valid values.
using System;
using System.Collections.Generic;

namespace SAPbouiCOM
{
	internal static class Specifics
	{
		internal static object Create(BoFormItemTypes t, Slot s)
		{
			switch (t)
			{
				case BoFormItemTypes.it_EDIT: case BoFormItemTypes.it_EXTEDIT: return new EditText(s);
				case BoFormItemTypes.it_COMBO_BOX: return new ComboBox(s);
				case BoFormItemTypes.it_CHECK_BOX: return new CheckBox(s);
				case BoFormItemTypes.it_BUTTON: return new Button(s);
				case BoFormItemTypes.it_STATIC: return new StaticText(s);
				case BoFormItemTypes.it_FOLDER: return new Folder(s);
				case BoFormItemTypes.it_LINKED_BUTTON: return new LinkedButton(s);
				case BoFormItemTypes.it_OPTION_BUTTON: return new OptionBtn(s);
				case BoFormItemTypes.it_MATRIX: return s.item.matrix ?? (s.item.matrix = new Matrix(s.item));
				// Any other item kind gives null here, while the SAP client returns an object of
				// that kind, such as a grid.
				default: return null;
			}
		}
	}

	public partial class EditText
	{
		internal readonly Slot s; internal EditText(Slot slot) { s = slot; }
		public string Value { get { return s.Get(); } set { Put(value); } }
		public string String { get { return s.Get(); } set { Put(value); } }
		/// <summary>A value set through the API counts as typed: a form in OK mode goes to update mode.</summary>
		void Put(string v)
		{
			bool changed = s.col == null && s.Get() != (v ?? "");
			s.Set(v);
			if (changed && s.item.AffectsFormMode && s.item.form.Mode == BoFormMode.fm_OK_MODE) s.item.form.Mode = BoFormMode.fm_UPDATE_MODE;
		}
		public DataBind DataBind { get { return s.Bind; } }
	}

	public partial class ComboBox
	{
		internal readonly Slot s; internal ComboBox(Slot slot) { s = slot; }
		public ValidValues ValidValues { get { return s.VV; } }
		public DataBind DataBind { get { return s.Bind; } }
		public string Value { get { return s.Get(); } }
		public ValidValue Selected { get { return s.VV.Find(s.Get()); } }
		public void Select(object Index, BoSearchKey SearchKey = BoSearchKey.psk_ByValue) { s.Set(s.VV.Resolve(Index, SearchKey).Value); }
	}

	public partial class ValidValues : System.Collections.IEnumerable
	{
		internal readonly List<ValidValue> list = new List<ValidValue>();
		public int Count { get { return list.Count; } }
		public ValidValue Add(string Value, string Description)
		{
			if (Find(Value) != null) throw new Exception("Valid value already exists: " + Value);
			ValidValue v = new ValidValue { Value = Value ?? "", Description = Description ?? "" }; list.Add(v); return v;
		}
		public void Remove(object Index, BoSearchKey SearchKey = BoSearchKey.psk_Index) { list.Remove(Resolve(Index, SearchKey)); }
		internal ValidValue Find(string v) { return list.Find(x => x.Value == v); }
		internal ValidValue Resolve(object Index, BoSearchKey k)
		{
			ValidValue v = k == BoSearchKey.psk_Index ? (Convert.ToInt32(Index) >= 0 && Convert.ToInt32(Index) < list.Count ? list[Convert.ToInt32(Index)] : null)
				: Find(Convert.ToString(Index));
			if (v == null) throw new Exception("Valid value not found: " + Index);
			return v;
		}
		public System.Collections.IEnumerator GetEnumerator() { return list.ToArray().GetEnumerator(); }
	}

	public partial class ValidValue
	{
		public string Value { get; internal set; }
		public string Description { get; internal set; }
	}

	public partial class CheckBox
	{
		internal readonly Slot s; internal CheckBox(Slot slot) { s = slot; }
		public bool Checked { get { return s.Get() == ValOn; } set { s.Set(value ? ValOn : ValOff); } }
		public string ValOn { get { return s.On; } set { if (s.col != null) s.col.ValOn = value; else s.item.valOn = value; } }
		public string ValOff { get { return s.Off; } set { if (s.col != null) s.col.ValOff = value; else s.item.valOff = value; } }
		public DataBind DataBind { get { return s.Bind; } }
	}

	public partial class OptionBtn
	{
		internal readonly Slot s; internal OptionBtn(Slot slot) { s = slot; }
		public bool Selected { get { return s.Get() == ValOn; } }
		public void Select() { Group.Select(s.item); }
		public string ValOn { get { return s.item.valOn; } set { s.item.valOn = value; } }
		public string ValOff { get { return s.item.valOff; } set { s.item.valOff = value; } }
		public DataBind DataBind { get { return s.Bind; } }
	}

	public partial class Folder
	{
		internal readonly Slot s; internal Folder(Slot slot) { s = slot; }
		public bool Selected { get { return s.Get() == s.item.valOn; } }
		/// <summary>Selects the folder (the others of its group are cleared) and shows its pane.</summary>
		public void Select() { Group.Select(s.item); if (s.item.pane > 0) s.item.form.PaneLevel = s.item.pane; }
	}

	/// <summary>Folders and option buttons grouped with GroupWith: one of them selected at a time.</summary>
	internal static class Group
	{
		internal static List<Item> Of(Item i) { return i.group ?? (i.group = new List<Item> { i }); }
		internal static void With(Item i, string other)
		{
			List<Item> g = Of(i.form.Items.Item(other)), mine = Of(i);
			if (g == mine) return;
			foreach (Item x in mine) { if (!g.Contains(x)) g.Add(x); x.group = g; }
		}
		internal static void Select(Item i)
		{
			foreach (Item x in Of(i)) if (x != i && x.Value == x.valOn) x.Value = x.valOff;
			i.Value = i.valOn;
		}
	}

	public partial class Button
	{
		internal readonly Slot s; internal Button(Slot slot) { s = slot; }
		public string Caption { get { return s.item.caption; } set { s.item.caption = value ?? ""; } }
	}

	public partial class StaticText
	{
		internal readonly Slot s; internal StaticText(Slot slot) { s = slot; }
		public string Caption { get { return s.item.caption; } set { s.item.caption = value ?? ""; } }
	}

	public partial class LinkedButton
	{
		internal readonly Slot s; internal LinkedButton(Slot slot) { s = slot; }
		public BoLinkedObject LinkedObject
		{
			get { return s.col != null ? s.col.linked : s.item.linked; }
			set { if (s.col != null) s.col.linked = value; else s.item.linked = value; }
		}
	}
}
