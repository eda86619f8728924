// Stand-in for the SAP Business One client UI API (SAPbouiCOM): the client's menus (the standard ones the add-on uses
// and those the add-on adds), held in memory.
using System;
using System.Collections.Generic;

namespace SAPbouiCOM
{
	public partial class Menus : System.Collections.IEnumerable
	{
		internal readonly List<MenuItem> list = new List<MenuItem>();
		readonly MenuItem parent;
		internal Menus(MenuItem p) { parent = p; }
		public int Count { get { return list.Count; } }
		/// <summary>By index: this collection's entry; by UID: any menu of the client.</summary>
		public MenuItem Item(object Index)
		{
			MenuItem m;
			if (Index is string) Application.Current.menuIndex.TryGetValue((string)Index, out m);
			else { int i = Convert.ToInt32(Index); m = i >= 0 && i < list.Count ? list[i] : null; }
			if (m == null) throw new Exception("Menu - Not found: " + Index);
			return m;
		}
		public bool Exists(string sUID) { return Application.Current.menuIndex.ContainsKey(sUID); }
		public MenuItem Add(string UniqueID, string String, BoMenuType Type, int Position)
		{
			if (Exists(UniqueID)) throw new Exception("Menu - Already exists: " + UniqueID);
			MenuItem m = new MenuItem(UniqueID, String, Type, parent);
			list.Insert(Position < 0 || Position > list.Count ? list.Count : Position, m);
			Application.Current.menuIndex[UniqueID] = m;
			return m;
		}
		public void Remove(MenuItem oMenuItem) { RemoveEx(oMenuItem.UID); }
		public void RemoveEx(string sUniqueID)
		{
			MenuItem m;
			if (!Application.Current.menuIndex.TryGetValue(sUniqueID, out m)) throw new Exception("Menu - Not found: " + sUniqueID);
			Forget(m);
			if (m.parent != null) m.parent.subs.list.Remove(m); else Application.Current.Menus.list.Remove(m);
		}
		static void Forget(MenuItem m) { Application.Current.menuIndex.Remove(m.UID); foreach (MenuItem s in m.subs.list) Forget(s); }
		public System.Collections.IEnumerator GetEnumerator() { return list.ToArray().GetEnumerator(); }
	}

	public partial class MenuItem
	{
		internal readonly Menus subs; internal readonly MenuItem parent;
		internal MenuItem(string uid, string text, BoMenuType type, MenuItem p)
		{
			UID = uid; Type = type; parent = p; subs = new Menus(this); Enabled = true; Image = "";
		}
		public string UID { get; private set; }
		public BoMenuType Type { get; private set; }
		public bool Enabled { get; set; }
		public string Image { get; set; }
		/// <summary>The sub-menus of a pop-up; a string menu has none.</summary>
		public Menus SubMenus { get { if (Type != BoMenuType.mt_POPUP) throw new Exception("Menu - " + UID + " has no sub-menus"); return subs; } }
	}
}
