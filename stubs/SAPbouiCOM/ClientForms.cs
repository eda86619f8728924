// Stand-in for the SAP Business One client UI API (SAPbouiCOM): what the client itself does: its record menus (find,
// add, browse), its own forms that the add-on opens or reads (ClientForms/*.srf) and linked-object targets.
using System;
using System.Collections.Generic;
using System.IO;

namespace SAPbouiCOM
{
	public partial class Application
	{
		static int clientUid;
		static readonly Dictionary<string, string[]> menuForms = new Dictionary<string, string[]>
		{	// menu → client form type, opening mode
			{ "3073", new[] { "150", "0" } }, { "1538", new[] { "751", "1" } }, { "3590", new[] { "60100", "0" } }, { "8194", new[] { "138", "1" } },
		};
		static readonly Dictionary<BoLinkedObject, string> linkForms = new Dictionary<BoLinkedObject, string>
		{	// linked object → client form type (its key item: the first DB-bound edit)
			{ BoLinkedObject.lf_Items, "150" }, { BoLinkedObject.lf_GLAccounts, "804" },
			{ BoLinkedObject.lf_JournalPosting, "392" }, { BoLinkedObject.lf_PurchaseInvoice, "141" }, { BoLinkedObject.lf_GoodsReceiptPO, "143" },
			{ BoLinkedObject.lf_GoodsReceipt, "721" }, { BoLinkedObject.lf_GoodsIssue, "720" },
		};

		/// <summary>The client's own part of a menu, between the before and the after event.</summary>
		void ClientMenu(string uid)
		{
			string[] open;
			if (menuForms.TryGetValue(uid, out open)) { OpenClient(open[0], (BoFormMode)int.Parse(open[1]), null); return; }
			Form f = active;
			if (f == null) return;
			switch (uid)
			{
				case "1281": if (f.Supports(BoAutoFormMode.afm_Find)) { Blank(f); f.Mode = BoFormMode.fm_FIND_MODE; } break;
				case "1282": if (f.Supports(BoAutoFormMode.afm_Add)) { Blank(f); f.Mode = BoFormMode.fm_ADD_MODE; } break;
				case "1288": case "1289": case "1290": case "1291": Browse(f, uid); break;
			}
		}

		static void Blank(Form f) { foreach (DBDataSource d in f.DataSources.DBDataSources.list) d.Blank(); }

		/// <summary>Browsing a form with DataBrowser.BrowseBy moves through its records (the browse item's data source).</summary>
		void Browse(Form f, string uid)
		{
			Item k = f.DataBrowser.BrowseBy == "" ? null : f.Items.Find(f.DataBrowser.BrowseBy);
			DBDataSource d = k == null || !k.DataBind.DataBound ? null : f.DataSources.DBDataSources.Find(k.DataBind.TableName);
			if (d == null) return;
			if (f.Mode == BoFormMode.fm_ADD_MODE || f.Mode == BoFormMode.fm_FIND_MODE || d.Size <= 1) d.Query();
			if (d.Size == 0) { Status("No records", BoStatusBarMessageType.smt_Warning); return; }
			int o = d.Offset, n = d.Size;
			d.Offset = uid == "1290" ? 0 : uid == "1291" ? n - 1 : uid == "1288" ? (o + 1) % n : (o - 1 + n) % n;
			f.Mode = BoFormMode.fm_OK_MODE;
		}

		internal static string ClientXml(string type)
		{
			using (Stream s = typeof(Application).Assembly.GetManifestResourceStream("SAPbouiCOM.ClientForms." + type + ".srf"))
			{
				if (s == null) return null;
				using (StreamReader r = new StreamReader(s)) return r.ReadToEnd();
			}
		}

		/// <summary>Opens one of the client's own forms: in find or add mode empty, in OK mode with its records (those of the key when given).</summary>
		internal Form OpenClient(string type, BoFormMode mode, string key)
		{
			string xml = ClientXml(type);
			if (xml == null) throw new Exception("The client stand-in holds no form " + type);
			System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
			doc.LoadXml(xml);
			System.Xml.XmlElement fe = (System.Xml.XmlElement)doc.SelectSingleNode("//form");
			fe.SetAttribute("uid", "F_" + (++clientUid));
			List<string> errors = new List<string>();
			Form f = AddForm(fe, errors);
			foreach (string e in errors) Print("[batch] " + e);
			f.client = true;
			Item ki = f.Items.list.Find(i => i.Type == BoFormItemTypes.it_EDIT && i.DataBind.DataBound);
			foreach (DBDataSource d in f.DataSources.DBDataSources.list)
			{
				try
				{
					if (mode != BoFormMode.fm_OK_MODE) d.Blank();
					else if (key == null || ki == null || ki.DataBind.TableName != d.TableName) d.Query();
					else { Conditions c = new Conditions(); Condition x = c.Add(); x.Alias = ki.DataBind.Alias; x.CondVal = key; d.Query(c); }
				}
				catch (Exception ex) { Error(ex); }
			}
			foreach (Item i in f.Items.list) if (i.Type == BoFormItemTypes.it_FOLDER && i.pane == 1) ((Folder)i.Specific).Select();
			foreach (Item i in f.Items.list) if (i.Type == BoFormItemTypes.it_OPTION_BUTTON && i.group != null && i.group[0] == i) ((OptionBtn)i.Specific).Select();
			f.Mode = mode;
			return f;
		}

		internal void OpenLinked(BoLinkedObject o, string key)
		{
			string type;
			if (!linkForms.TryGetValue(o, out type)) { Print("[client] no form for linked object " + o); return; }
			OpenClient(type, BoFormMode.fm_OK_MODE, key ?? "");
		}

		/// <summary>"1" in find mode on a client form: finds the records matching the filled DB-bound items.</summary>
		void Find(Form f)
		{
			foreach (DBDataSource d in f.DataSources.DBDataSources.list)
			{
				Conditions c = new Conditions();
				foreach (Item i in f.Items.list)
				{
					string v = i.Value;
					if (!i.DataBind.DataBound || i.DataBind.TableName != d.TableName || v == "" || i.Type == BoFormItemTypes.it_CHECK_BOX) continue;
					Condition x = c.Add(); x.Alias = i.DataBind.Alias; x.CondVal = v.TrimEnd('*'); x.Relationship = BoConditionRelationship.cr_AND;
					if (v.EndsWith("*")) x.Operation = BoConditionOperation.co_START;
				}
				d.Query(c);
				if (d.Size == 0) { Status("No matching records found", BoStatusBarMessageType.smt_Warning); d.Blank(); return; }
			}
			f.Mode = BoFormMode.fm_OK_MODE;
		}
	}
}
