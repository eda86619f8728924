// Stand-in for the SAP Business One client UI API (SAPbouiCOM): SboGuiApi and the Application (forms, menus, message
// boxes, status bar, the company, the client's events). The user's clicks are typed commands (Commands.cs).
using System;
using System.Collections.Generic;
using System.Threading;

namespace SAPbouiCOM
{
	public partial class SboGuiApi
	{
		/// <summary>Connects to the client: connects the DI company, takes the calling thread as the UI thread and starts
		/// reading commands from standard input. Any connection string is accepted.</summary>
		public void Connect(string ConnectionString)
		{
			if (Application.Current != null) return;
			Application a = new Application();
			a.ConnectDI(new SAPbobsCOM.Company());
			Application.Current = a;
			a.StandardMenus();
			System.Windows.Forms.Control ui = new System.Windows.Forms.Control();
			IntPtr h = ui.Handle;	// creating the handle makes this the UI thread
			Application.Current.ui = ui;
			Application.Current.StartPump();
			new Thread(Application.Current.ReadCommands) { IsBackground = true, Name = "client commands" }.Start();
			AppDomain.CurrentDomain.ProcessExit += (o, e) => Application.Print("[client] ended");
		}
		public Application GetApplication(int ConnectionID = -1)
		{
			if (Application.Current == null) throw new Exception("Not connected to the client");
			return Application.Current;
		}
	}

	public partial class Company
	{
		public string Name { get { return Application.DICompany.CompanyName; } }
		/// <summary>The DI company the client is connected to.</summary>
		public SAPbobsCOM.Company GetDICompany() { return Application.DICompany; }
		/// <summary>Installation number from the client's licence data; the stand-in client runs without licence data.</summary>
		public string InstallationId { get { return string.Empty; } }
		/// <summary>System number (hardware key) from the client's licence data; none in the stand-in client.</summary>
		public string SystemId { get { return string.Empty; } }
	}

	public partial class Application
	{
		internal static Application Current;
		internal static SAPbobsCOM.Company DICompany;
		internal System.Windows.Forms.Control ui;
		internal Form active;
		internal readonly Dictionary<string, MenuItem> menuIndex = new Dictionary<string, MenuItem>();
		internal int answer;
		static readonly object printLock = new object();
		static readonly bool trace = Environment.GetEnvironmentVariable("SBO_TRACE_EVENTS") == "1";

		internal Application()
		{
			Forms = new Forms(); Menus = new Menus(null); Company = new Company();
			Language = BoLanguages.ln_English;
		}
		public Forms Forms { get; private set; }
		public Menus Menus { get; private set; }
		public Company Company { get; private set; }
		public BoLanguages Language { get; private set; }
		public bool MetadataAutoRefresh { get; set; }

		public event _IApplicationEvents_ItemEventEventHandler ItemEvent;
		public event _IApplicationEvents_MenuEventEventHandler MenuEvent;
		public event _IApplicationEvents_AppEventEventHandler AppEvent;
		public event _IApplicationEvents_StatusBarEventEventHandler StatusBarEvent;

		internal static void Print(string s)
		{
			lock (printLock) { Console.Out.WriteLine(s); Console.Out.Flush(); }
		}

		internal void ConnectDI(SAPbobsCOM.Company c)
		{
			int r = c.Connect();
			if (r != 0) throw new Exception("The company could not be connected: " + c.GetLastErrorDescription());
			DICompany = c;
		}

		/// <summary>Shows a message box and returns the pressed button (1-based): the pending `answer`, else the default.</summary>
		public int MessageBox(string Text, int DefaultBtn = 1, string Btn1Caption = "Ok", string Btn2Caption = "", string Btn3Caption = "")
		{
			List<string> b = new List<string>();
			foreach (string c in new[] { Btn1Caption, Btn2Caption, Btn3Caption }) if (!string.IsNullOrEmpty(c)) b.Add(c);
			if (b.Count == 0) b.Add("Ok");
			int n = answer > 0 ? answer : DefaultBtn;
			answer = 0;
			if (n < 1 || n > b.Count) n = 1;
			string bt = "";
			for (int i = 0; i < b.Count; i++) bt += " [" + (i + 1) + ":" + b[i] + "]";
			Print("[msgbox] " + (Text ?? "").Replace("\r", "").Replace("\n", "\n[msgbox] "));
			Print("[msgbox]" + bt + " -> " + n);
			return n;
		}

		public void SetStatusBarMessage(string Text, BoMessageTime Seconds = BoMessageTime.bmt_Short, bool IsError = true)
		{
			Status(Text, IsError ? BoStatusBarMessageType.smt_Error : BoStatusBarMessageType.smt_Warning);
		}

		internal void Status(string text, BoStatusBarMessageType t)
		{
			Print("[status:" + t.ToString().Substring(4) + "] " + text);
			Raise(StatusBarEvent, d => { ((_IApplicationEvents_StatusBarEventEventHandler)d)(text, t); return true; });
		}

		internal static void Error(Exception ex)
		{
			while (ex is System.Reflection.TargetInvocationException && ex.InnerException != null) ex = ex.InnerException;
			Print("[error] " + ex.GetType().Name + ": " + ex.Message);
			if (trace) Print(ex.StackTrace);
		}

		/// <summary>Runs an action on the UI thread after the current work (the current command) and before the next command.</summary>
		internal void Post(Action a)
		{
			lock (later) later.Add(a);
			if (ui != null && ui.IsHandleCreated) ui.BeginInvoke((Action)Drain); else Drain();
		}
		readonly List<Action> later = new List<Action>();
		internal void Drain()
		{
			while (true)
			{
				Action a;
				lock (later) { if (later.Count == 0) return; a = later[0]; later.RemoveAt(0); }
				try { a(); } catch (Exception ex) { Error(ex); }
			}
		}

		/// <summary>Raises the item event to every handler; returns false when a before-action handler set BubbleEvent false.</summary>
		internal bool FireItem(Form f, BoEventTypes t, bool before, string item = "", string col = "", int row = -1, bool changed = false, int ch = 0)
		{
			ItemEvent e = new ItemEvent { FormUID = f.UniqueID, FormTypeEx = f.TypeEx, FormType = f.Type, FormTypeCount = f.TypeCount,
				FormMode = (int)f.Mode, ItemUID = item ?? "", ColUID = col ?? "", Row = row, EventType = t, BeforeAction = before,
				ItemChanged = changed, CharPressed = ch };
			if (trace) Print("[event] " + t + (before ? " before " : " after ") + f.UniqueID + (item != "" ? " " + item : "") + (col != "" ? " " + col : "") + (row >= 0 ? " row " + row : ""));
			return Raise(ItemEvent, d => { bool b; ((_IApplicationEvents_ItemEventEventHandler)d)(f.UniqueID, ref e, out b); return b; }) || !before;
		}

		/// <summary>Calls each handler in turn (one that throws is reported, the others still run); false when one set BubbleEvent false.</summary>
		static bool Raise(Delegate h, Func<Delegate, bool> call)
		{
			bool ok = true;
			if (h != null) foreach (Delegate d in h.GetInvocationList())
				try { ok &= call(d); } catch (Exception ex) { Error(ex); }
			return ok;
		}

		bool FireMenu(string uid, bool before)
		{
			MenuEvent e = new MenuEvent { MenuUID = uid, BeforeAction = before };
			if (trace) Print("[event] menu " + uid + (before ? " before" : " after"));
			return Raise(MenuEvent, d => { bool b; ((_IApplicationEvents_MenuEventEventHandler)d)(ref e, out b); return b; }) || !before;
		}

		internal void FireApp(BoAppEventTypes t)
		{
			if (trace) Print("[event] app " + t);
			Raise(AppEvent, d => { ((_IApplicationEvents_AppEventEventHandler)d)(t); return true; });
		}

		/// <summary>Makes a form the active one: FORM_ACTIVATE (later when deferred).</summary>
		internal void Activate(Form f, bool deferred)
		{
			if (!f.open || !f.Visible) return;
			Forms.list.Remove(f); Forms.list.Add(f);
			if (active == f) return;
			active = f;
			Action a = () => { if (f.open) FireItem(f, BoEventTypes.et_FORM_ACTIVATE, false); };
			if (deferred) Post(a); else a();
		}

		/// <summary>The client's close: FORM_CLOSE before (may be refused) and after, then FORM_UNLOAD; the next form becomes active.</summary>
		internal bool CloseForm(Form f, bool force)
		{
			if (!f.open || f.closing) return false;
			f.closing = true;
			try
			{
				if (!FireItem(f, BoEventTypes.et_FORM_CLOSE, true) && !force) { Print("[client] closing " + f.UniqueID + " refused by the add-on"); return false; }
				FireItem(f, BoEventTypes.et_FORM_CLOSE, false);
				FireItem(f, BoEventTypes.et_FORM_UNLOAD, true);
				f.open = false;
				Forms.list.Remove(f);
				if (active == f) active = null;
				FireItem(f, BoEventTypes.et_FORM_UNLOAD, false);
				Form next = Forms.list.FindLast(x => x.Visible);
				if (active == null && next != null) { active = next; FireItem(next, BoEventTypes.et_FORM_ACTIVATE, false); }
				return true;
			}
			finally { f.closing = false; }
		}

		/// <summary>As the user choosing the menu: MenuEvent before, the client's own action, MenuEvent after.</summary>
		public void ActivateMenuItem(string MenuUID)
		{
			MenuItem m;
			if (menuIndex.TryGetValue(MenuUID, out m) && !m.Enabled) throw new Exception("Menu - " + MenuUID + " is disabled");
			bool flag;
			if (active != null && active.menus.TryGetValue(MenuUID, out flag) && !flag) throw new Exception("Menu - " + MenuUID + " is disabled on form " + active.UniqueID);
			if (!FireMenu(MenuUID, true)) return;
			ClientMenu(MenuUID);
			FireMenu(MenuUID, false);
		}

		/// <summary>{TAB} moves the focus to the next item that takes input; other keys only move the caret.</summary>
		public void SendKeys(string Keys)
		{
			Print("[keys] " + Keys);
			Form f = active;
			if (f == null || Keys != "{TAB}") return;
			List<Item> l = f.Items.list;
			int k = l.FindIndex(x => x.UniqueID == f.ActiveItem);
			for (int i = 1; i <= l.Count; i++)
			{
				Item n = l[(k + i + l.Count) % l.Count];
				if (n.Enabled && n.Visible && f.OnPane(n) && (n.Type == BoFormItemTypes.it_EDIT || n.Type == BoFormItemTypes.it_EXTEDIT || n.Type == BoFormItemTypes.it_COMBO_BOX || n.Type == BoFormItemTypes.it_CHECK_BOX))
				{ Focus(f, n.UniqueID); return; }
			}
		}

		internal void Focus(Form f, string uid)
		{
			if (f.ActiveItem == uid) return;
			f.ActiveItem = uid;
			FireItem(f, BoEventTypes.et_GOT_FOCUS, false, uid);
		}

		internal void StandardMenus()
		{
			MenuItem mod = Menus.Add("43520", "Modules", BoMenuType.mt_POPUP, -1);
			string[] tree = { "1536|Financials|1538|Account Tree", "3072|Inventory|3073|Item Master Data", "3584|Human Resources|3590|Employee Master Data", "3328|Administration|8194|General Settings" };
			foreach (string t in tree)
			{
				string[] p = t.Split('|');
				mod.SubMenus.Add(p[0], p[1], BoMenuType.mt_POPUP, -1).SubMenus.Add(p[2], p[3], BoMenuType.mt_STRING, -1);
			}
			MenuItem data = Menus.Add("1280", "Data", BoMenuType.mt_POPUP, -1);
			string[] recs = { "1281|Find", "1282|Add", "1288|Next Record", "1289|Previous Record", "1290|First Data Record", "1291|Last Data Record" };
			foreach (string r in recs) data.SubMenus.Add(r.Split('|')[0], r.Split('|')[1], BoMenuType.mt_STRING, -1);
		}
	}
}
