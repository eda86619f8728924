// Stand-in for the SAP Business One client UI API (SAPbouiCOM): the user at the client, as typed commands read one per
// line and run on the UI thread, with the events and the client's own actions each user action brings.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace SAPbouiCOM
{
	public partial class Application
	{
		internal void ReadCommands()
		{
			string line;
			try { while (!quitting && (line = Console.In.ReadLine()) != null) Queue(line); }
			catch (Exception ex) { Print("[error] reading commands: " + ex.Message); }
			Queue("quit");
		}

		readonly Queue<string> lines = new Queue<string>();
		/// <summary>Set by `wait`: the next command waits until then while the UI thread goes on with its messages.</summary>
		DateTime holdUntil = DateTime.MinValue;
		/// <summary>Set by `quit`: no command is read or run any more.</summary>
		bool quitting;
		void Queue(string line) { lock (lines) if (!quitting) lines.Enqueue(line); }

		/// <summary>A UI-thread timer hands the queued commands to the UI thread one at a time, so a modal window's own
		/// message loop runs them too and can end between two commands.</summary>
		internal void StartPump()
		{
			System.Windows.Forms.Timer t = new System.Windows.Forms.Timer { Interval = 10 };
			bool posted = false;
			t.Tick += (o, e) =>
			{
				lock (lines) if (posted || lines.Count == 0 || DateTime.Now < holdUntil) return;
				posted = true;
				ui.BeginInvoke((Action)(() =>
				{
					posted = false;
					string l;
					lock (lines) { if (lines.Count == 0) return; l = lines.Dequeue(); }
					Drain();
					RunCommand(l);
				}));
			};
			t.Start();
		}

		/// <summary>Runs one typed command (on the UI thread; a call from another thread waits for it).</summary>
		public void RunCommand(string line)
		{
			if (ui != null && ui.InvokeRequired) { ui.Invoke((Action)(() => RunCommand(line))); return; }
			line = (line ?? "").Trim();
			if (line == "" || line.StartsWith("#")) return;
			Print("> " + line);
			try { Execute(line); }
			catch (Exception ex) { Error(ex); }
			Drain();
		}

		/// <summary>The next word of the line, the rest stays in `rest`.</summary>
		static string Word(ref string rest)
		{
			Match m = Regex.Match(rest, @"^\s*(\S+)\s?(.*)$", RegexOptions.Singleline);
			if (!m.Success) { rest = ""; return ""; }
			rest = m.Groups[2].Value; return m.Groups[1].Value;
		}

		Form Active() { if (active == null) throw new Exception("no active form"); return active; }
		static int Num(string s) { int n; if (!int.TryParse(s, out n)) throw new Exception("not a number: " + s); return n; }

		void Execute(string line)
		{
			string rest = line, cmd = Word(ref rest).ToLowerInvariant();
			switch (cmd)
			{
				case "menu": Menu(Word(ref rest)); break;
				case "forms": ListForms(); break;
				case "activate": Activate(Forms.Item(Word(ref rest)), false); break;
				case "set": { string uid = Word(ref rest); Set(UserItem(Active(), uid), null, -1, rest); break; }
				case "cell": { Form f = Active(); Item m = UserItem(f, Word(ref rest)); string c = Word(ref rest); int r = Num(Word(ref rest)); Set(m, c, r, rest); break; }
				case "click": { Item i = UserItem(Active(), Word(ref rest)); string c = Word(ref rest); Click(i, c, c == "" ? -1 : Num(Word(ref rest)), true); break; }
				case "dblclick": { Item i = UserItem(Active(), Word(ref rest)); string c = Word(ref rest); DoubleClick(i, c, c == "" ? -1 : Num(Word(ref rest))); break; }
				case "key": { Item i = UserItem(Active(), Word(ref rest)); Key(i, rest); break; }
				case "wait": holdUntil = DateTime.Now.AddMilliseconds(Num(Word(ref rest))); break;
				case "answer": answer = Num(Word(ref rest)); break;
				case "show": { string uid = Word(ref rest); Show(uid == "" ? Active() : Forms.Item(uid)); break; }
				case "windows": Windows(false); break;
				case "close-window": Windows(true); break;
				case "company": SwitchCompany(Word(ref rest)); break;
				case "language": Language = (BoLanguages)Num(Word(ref rest)); Print("[client] language " + Language); FireApp(BoAppEventTypes.aet_LanguageChanged); break;
				case "quit": Quit(); break;
				default: Print("[error] unknown command: " + cmd + " (menu, forms, activate, set, cell, click, dblclick, key, answer, show, windows, close-window, wait, company, language, quit)"); break;
			}
		}

		void Menu(string uid)
		{
			bool flag;
			if (active != null && active.menus.TryGetValue(uid, out flag) && !flag) { Print("[error] menu " + uid + " is disabled on form " + active.UniqueID); return; }
			ActivateMenuItem(uid);
		}

		Item UserItem(Form f, string uid)
		{
			Item i = f.Items.Find(uid);
			if (i == null) throw new Exception("no item " + uid + " on form " + f.UniqueID);
			if (!i.Visible || !f.OnPane(i)) throw new Exception("item " + uid + " is not visible");
			if (!i.Enabled) throw new Exception("item " + uid + " is disabled");
			return i;
		}

		/// <summary>A value typed by the user: OK mode turns into update mode when the item affects the form mode.</summary>
		static void Typed(Form f, bool affects) { if (affects && f.Mode == BoFormMode.fm_OK_MODE) f.Mode = BoFormMode.fm_UPDATE_MODE; }

		static Slot SlotOf(Item i, string col, int row)
		{
			if (col == null || col == "") return new Slot(i, null, 0);
			Column c = ((Matrix)i.Specific).Columns.Item(col);
			return new Slot(i, c, row);
		}

		/// <summary>`set`/`cell`: types into an edit, picks a combo value, ticks a check box or an option button.</summary>
		void Set(Item i, string col, int row, string text)
		{
			Form f = i.form;
			Slot s = SlotOf(i, col, row);
			BoFormItemTypes t = s.col != null ? s.col.Type : i.Type;
			bool affects = s.col != null ? s.col.AffectsFormMode && i.AffectsFormMode : i.AffectsFormMode;
			if (s.col != null && (!s.col.Editable || !s.col.Visible)) throw new Exception("column " + col + " is not editable");
			col = col ?? "";
			Focus(f, i.UniqueID);
			if (s.col != null) i.matrix.focusCol = s.col;
			switch (t)
			{
				case BoFormItemTypes.it_EDIT: case BoFormItemTypes.it_EXTEDIT: case BoFormItemTypes.it_LINKED_BUTTON:
				{
					DataBind b = s.col == null ? i.DataBind : null;
					DateTime d;
					if (b != null && b.DataBound && b.TableName != "" && f.DataSources.DBDataSources.Find(b.TableName).IsDate(b.Alias)
						&& DateTime.TryParseExact(text, new[] { "dd.MM.yyyy", "d.M.yyyy", "dd.MM.yy", "yyyyMMdd", "yyyy-MM-dd" }, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out d))
						text = d.ToString("yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture); // the client keeps a typed date as yyyyMMdd
					bool changed = s.Get() != text;
					s.Set(text);
					if (changed) Typed(f, affects);
					if (!FireItem(f, BoEventTypes.et_VALIDATE, true, i.UniqueID, col, row, changed)) { Print("[client] the add-on refused the value of " + i.UniqueID); return; }
					FireItem(f, BoEventTypes.et_VALIDATE, false, i.UniqueID, col, row, changed);
					break;
				}
				case BoFormItemTypes.it_COMBO_BOX:
				{
					ValidValue v = s.VV.Find(text) ?? s.VV.list.Find(x => x.Description == text);
					if (v == null) throw new Exception("no value '" + text + "' in combo " + i.UniqueID);
					bool changed = s.Get() != v.Value;
					if (!FireItem(f, BoEventTypes.et_COMBO_SELECT, true, i.UniqueID, col, row, changed)) return;
					s.Set(v.Value);
					if (changed) Typed(f, affects);
					FireItem(f, BoEventTypes.et_COMBO_SELECT, false, i.UniqueID, col, row, changed);
					break;
				}
				case BoFormItemTypes.it_CHECK_BOX: case BoFormItemTypes.it_OPTION_BUTTON:
				{
					string l = text.Trim().ToLowerInvariant();
					bool on = l == "y" || l == "1" || l == "true" || l == "on" || text == s.On;
					if ((s.Get() == s.On) == on) { Print("[client] " + i.UniqueID + " unchanged"); return; }
					if (t == BoFormItemTypes.it_OPTION_BUTTON && !on) throw new Exception("an option button is cleared by selecting another");
					Click(i, col, row, true);
					break;
				}
				default: throw new Exception("item " + i.UniqueID + " takes no input (" + t + ")");
			}
		}

		/// <summary>A click: CLICK before/after, then for what can be pressed ITEM_PRESSED before, the client's action, after.</summary>
		internal void Click(Item i, string col, int row, bool user)
		{
			Form f = i.form;
			col = col ?? "";
			if (i.Type == BoFormItemTypes.it_MATRIX) { CellClick(i, col, row); return; }
			if (user) Focus(f, i.UniqueID);
			if (!FireItem(f, BoEventTypes.et_CLICK, true, i.UniqueID)) return;
			FireItem(f, BoEventTypes.et_CLICK, false, i.UniqueID);
			switch (i.Type)
			{
				case BoFormItemTypes.it_BUTTON: case BoFormItemTypes.it_LINKED_BUTTON:
				case BoFormItemTypes.it_FOLDER: case BoFormItemTypes.it_CHECK_BOX: case BoFormItemTypes.it_OPTION_BUTTON: break;
				default: return;
			}
			BoFormMode pressed = f.Mode; // the client acts on the mode the form had when the button was pressed
			// A check box shows its new state already to the before-event of the press (the add-on's handlers read it there).
			CheckBox box = i.Type == BoFormItemTypes.it_CHECK_BOX ? (CheckBox)i.Specific : null;
			if (box != null) box.Checked = !box.Checked;
			if (!FireItem(f, BoEventTypes.et_ITEM_PRESSED, true, i.UniqueID)) { if (box != null) box.Checked = !box.Checked; return; }
			bool changed = false, close = false;
			switch (i.Type)
			{
				case BoFormItemTypes.it_FOLDER: ((Folder)i.Specific).Select(); break;
				case BoFormItemTypes.it_OPTION_BUTTON: changed = i.Value != i.valOn; ((OptionBtn)i.Specific).Select(); break;
				case BoFormItemTypes.it_CHECK_BOX: changed = true; break;
				case BoFormItemTypes.it_LINKED_BUTTON:
					if (i.linked != BoLinkedObject.lf_None) { Item to = f.Items.Find(i.LinkTo); OpenLinked(i.linked, to == null ? "" : to.Value); }
					break;
				case BoFormItemTypes.it_BUTTON:
					if (i.UniqueID == "2") close = true;
					else if (i.UniqueID == "1")
					{
						// Pressing "1" in update mode here only returns the form to OK mode and
						// writes nothing to the database, whereas the real client saves the record
						// on forms it manages, such as UDO forms.
						if (pressed == BoFormMode.fm_OK_MODE && f.Mode == BoFormMode.fm_OK_MODE) close = true;
						else if (f.client && f.Mode == BoFormMode.fm_FIND_MODE) Find(f);
						else if (f.Mode == BoFormMode.fm_UPDATE_MODE) f.Mode = BoFormMode.fm_OK_MODE; // the client's own update step, any form
					}
					break;
			}
			if (changed && i.Type != BoFormItemTypes.it_FOLDER) Typed(f, i.AffectsFormMode);
			FireItem(f, BoEventTypes.et_ITEM_PRESSED, false, i.UniqueID, "", -1, changed);
			if (close && CloseForm(f, false) && f.client && f.TypeEx == "751" && i.UniqueID == "1") OpenClient("750", BoFormMode.fm_OK_MODE, null);
		}

		void CellClick(Item i, string col, int row)
		{
			Form f = i.form;
			Matrix m = (Matrix)i.Specific;
			Column c = col == "" ? null : m.Columns.Item(col);
			Focus(f, i.UniqueID);
			if (c != null) m.focusCol = c;
			if (!FireItem(f, BoEventTypes.et_CLICK, true, i.UniqueID, col, row)) return;
			if (row > 0 && m.SelectionMode != BoMatrixSelect.ms_None) m.SelectRow(row, true, false);
			FireItem(f, BoEventTypes.et_CLICK, false, i.UniqueID, col, row);
			if (c == null || row < 1) return;
			if (c.Type == BoFormItemTypes.it_LINKED_BUTTON && c.linked != BoLinkedObject.lf_None) { OpenLinked(c.linked, m.Cell(c, row)); return; }
			if (!FireItem(f, BoEventTypes.et_ITEM_PRESSED, true, i.UniqueID, col, row)) return;
			bool changed = false;
			if (c.Type == BoFormItemTypes.it_CHECK_BOX && c.Editable)
			{
				m.SetCell(c, row, m.Cell(c, row) == c.ValOn ? c.ValOff : c.ValOn);
				changed = true; Typed(f, c.AffectsFormMode && i.AffectsFormMode);
			}
			FireItem(f, BoEventTypes.et_ITEM_PRESSED, false, i.UniqueID, col, row, changed);
		}

		internal void DoubleClick(Item i, string col, int row)
		{
			if (FireItem(i.form, BoEventTypes.et_DOUBLE_CLICK, true, i.UniqueID, col ?? "", row))
				FireItem(i.form, BoEventTypes.et_DOUBLE_CLICK, false, i.UniqueID, col ?? "", row);
		}

		void Key(Item i, string k)
		{
			k = k.Trim();
			int ch = k.ToLowerInvariant() == "enter" ? 13 : k.ToLowerInvariant() == "tab" ? 9 : k.ToLowerInvariant() == "esc" ? 27 : k.Length > 1 ? Num(k) : k.Length == 1 ? k[0] : 13;
			Focus(i.form, i.UniqueID);
			if (FireItem(i.form, BoEventTypes.et_KEY_DOWN, true, i.UniqueID, "", -1, false, ch))
				FireItem(i.form, BoEventTypes.et_KEY_DOWN, false, i.UniqueID, "", -1, false, ch);
		}

		void ListForms()
		{
			List<Form> l = new List<Form>(Forms.list);
			l.Reverse();
			if (active != null) { l.Remove(active); l.Insert(0, active); }
			foreach (Form f in l)
				Print("[form] " + f.UniqueID + " type=" + f.TypeEx + " count=" + f.TypeCount + " \"" + f.Title + "\" " + f.Mode + (f == active ? " (active)" : "") + (f.Visible ? "" : " (hidden)"));
			if (l.Count == 0) Print("[form] none");
		}

		internal void Show(Form f)
		{
			Print("[show] " + f.UniqueID + " type=" + f.TypeEx + " \"" + f.Title + "\" mode=" + f.Mode + " pane=" + f.PaneLevel + (f.ActiveItem != "" ? " focus=" + f.ActiveItem : ""));
			foreach (Item i in f.Items.list)
			{
				string flags = (i.Enabled ? "" : " disabled") + (!i.Visible ? " hidden" : !f.OnPane(i) ? " pane " + i.FromPane + "-" + i.ToPane : "");
				string v;
				try { v = Describe(i); } catch (Exception ex) { v = "<" + ex.Message + ">"; }
				Print("  " + i.UniqueID + " " + i.Type.ToString().Substring(3).ToLowerInvariant() + flags + v);
				if (i.Type != BoFormItemTypes.it_MATRIX) continue;
				Matrix m = (Matrix)i.Specific;
				StringBuilder h = new StringBuilder("    columns:");
				foreach (Column c in m.Columns.list) if (c.Visible) h.Append(" " + c.UniqueID + "=\"" + c.Title + "\"");
				Print(h.ToString());
				for (int r = 1; r <= m.RowCount; r++)
				{
					StringBuilder b = new StringBuilder("    row " + r + (m.IsRowSelected(r) ? "*" : "") + ":");
					foreach (Column c in m.Columns.list) if (c.Visible) b.Append(" " + c.UniqueID + "=" + Shown(m.Cell(c, r), c.vv));
					Print(b.ToString());
				}
			}
			foreach (DBDataSource d in f.DataSources.DBDataSources.list) Print("  [db] " + d.TableName + " size=" + d.Size + " offset=" + d.Offset);
			foreach (UserDataSource u in f.DataSources.UserDataSources.list) Print("  [ud] " + u.UID + " = " + u.Value);
		}

		static string Shown(string v, ValidValues vv) { ValidValue x = vv.Find(v); return "\"" + v + "\"" + (x != null && x.Description != "" && x.Description != v ? " (" + x.Description + ")" : ""); }

		static string Describe(Item i)
		{
			switch (i.Type)
			{
				case BoFormItemTypes.it_BUTTON: case BoFormItemTypes.it_STATIC: return " \"" + i.caption + "\"";
				case BoFormItemTypes.it_FOLDER: return " \"" + i.caption + "\"" + (((Folder)i.Specific).Selected ? " selected" : "");
				case BoFormItemTypes.it_MATRIX: return " rows=" + ((Matrix)i.Specific).RowCount;
				case BoFormItemTypes.it_RECTANGLE: return "";
				case BoFormItemTypes.it_CHECK_BOX: case BoFormItemTypes.it_OPTION_BUTTON: return (i.caption != "" ? " \"" + i.caption + "\"" : "") + " = " + i.Value + (i.Value == i.valOn ? " (on)" : "");
				case BoFormItemTypes.it_LINKED_BUTTON: return " -> " + i.LinkTo + " " + i.linked;
				default: return " = " + Shown(i.Value, i.vv);
			}
		}

		void Windows(bool close)
		{
			System.Windows.Forms.FormCollection l = System.Windows.Forms.Application.OpenForms;
			if (!close)
			{
				for (int k = 0; k < l.Count; k++) { Print("[window] " + k + ": \"" + l[k].Text + "\" " + l[k].GetType().Name + (l[k].Modal ? " (modal)" : "")); PrintTexts(l[k]); }
				if (l.Count == 0) Print("[window] none");
				return;
			}
			if (l.Count == 0) { Print("[window] none to close"); return; }
			System.Windows.Forms.Form w = System.Windows.Forms.Form.ActiveForm;
			if (w == null || !ContainsForm(l, w)) w = l[l.Count - 1];
			for (int k = l.Count - 1; k >= 0; k--) if (l[k].Modal) { w = l[k]; break; }
			Print("[window] closing \"" + w.Text + "\"");
			w.Invoke((Action)w.Close);	// on the thread that owns the window (the add-on shows some from a thread of its own)
		}
		/// <summary>The text a window shows in its text boxes, line by line.</summary>
		void PrintTexts(System.Windows.Forms.Control c)
		{
			foreach (System.Windows.Forms.Control x in c.Controls)
			{
				if (x is System.Windows.Forms.TextBoxBase) foreach (string line in x.Text.Split('\n')) if (line.Trim() != "") Print("  " + line.TrimEnd('\r'));
				PrintTexts(x);
			}
		}
		static bool ContainsForm(System.Windows.Forms.FormCollection l, System.Windows.Forms.Form w) { foreach (System.Windows.Forms.Form x in l) if (x == w) return true; return false; }

		void SwitchCompany(string db)
		{
			SAPbobsCOM.Company c = new SAPbobsCOM.Company();
			c.CompanyDB = db;
			ConnectDI(c);
			Print("[client] company " + db);
			FireApp(BoAppEventTypes.aet_CompanyChanged);
		}

		/// <summary>The client shuts down: it stops taking commands and tells the add-on, whose own exit ends the program.
		/// An add-on still running a few seconds later is ended by the client.</summary>
		void Quit()
		{
			Print("[client] shutting down");
			lock (lines) { quitting = true; lines.Clear(); }
			FireApp(BoAppEventTypes.aet_ShutDown);
			new System.Threading.Thread(() =>
			{
				System.Threading.Thread.Sleep(5000);
				Print("[client] the add-on has not ended after 5 seconds: the client ends it");
				Environment.Exit(1);
			}) { IsBackground = true }.Start();
		}
	}
}
