// Stand-in for the SAP Business One client UI API (SAPbouiCOM): Application.LoadBatchActions, reading the client's
// batch-XML form definitions (forms with data sources, items, specifics, bindings, valid values, matrix columns, groups).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace SAPbouiCOM
{
	public partial class Application
	{
		/// <summary>Runs the batch's form actions (add, update); problems are printed.</summary>
		public void LoadBatchActions(ref string XmlStr)
		{
			List<string> errors = new List<string>();
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(XmlStr);
			foreach (XmlElement act in doc.SelectNodes("/Application/forms/action"))
				foreach (XmlElement fe in act.SelectNodes("form"))
				{
					try
					{
						if (act.GetAttribute("type") == "add") AddForm(fe, errors);
						else { Form f = Forms.Item(fe.GetAttribute("uid")); FormAttrs(f, fe); Contents(f, fe, errors); }
					}
					catch (Exception ex) { errors.Add(ex.Message); }
				}
			// Problems are only printed here, while the real client reports them in the result XML
			// read through GetLastBatchResults.
			foreach (string e in errors) Print("[batch] " + e);
		}

		internal Form AddForm(XmlElement fe, List<string> errors)
		{
			string uid = fe.GetAttribute("uid");
			if (Forms.list.Exists(x => x.UniqueID == uid)) throw new Exception("Form - Already exists: " + uid);
			string typeEx = fe.GetAttribute("FormType");
			if (typeEx == "") typeEx = fe.GetAttribute("appformnumber");
			Form f = new Form(uid, typeEx);
			f.TypeCount = Forms.NextCount(typeEx);
			FormAttrs(f, fe);
			Contents(f, fe, errors);
			Forms.list.Insert(0, f);
			if (fe.GetAttribute("visible") != "0")
			{
				f.Visible = true;	// activates it (events deferred)
				Post(() => { if (f.open) FireItem(f, BoEventTypes.et_FORM_RESIZE, false); });
			}
			return f;
		}

		static int Int(XmlElement e, string a, int d) { int n; return int.TryParse(e.GetAttribute(a), NumberStyles.Integer, CultureInfo.InvariantCulture, out n) ? n : d; }
		static bool Flag(XmlElement e, string a, bool d) { string v = e.GetAttribute(a); return v == "" ? d : v == "1" || v.ToLower() == "true"; }

		static void FormAttrs(Form f, XmlElement fe)
		{
			if (fe.HasAttribute("title")) f.Title = fe.GetAttribute("title");
			f.Left = Int(fe, "left", f.Left); f.Top = Int(fe, "top", f.Top); f.Width = Int(fe, "width", f.Width); f.Height = Int(fe, "height", f.Height);
			f.ClientWidth = Int(fe, "client_width", f.ClientWidth); f.ClientHeight = Int(fe, "client_height", f.ClientHeight);
			f.PaneLevel = Int(fe, "pane", f.PaneLevel); f.SupportedModes = Int(fe, "SupportedModes", f.SupportedModes);
			if (fe.HasAttribute("mode")) f.Mode = (BoFormMode)Int(fe, "mode", 1);
		}

		void Contents(Form f, XmlElement fe, List<string> errors)
		{
			foreach (XmlElement d in fe.SelectNodes("datasources/dbdatasources/action[@type='add']/datasource"))
				f.DataSources.DBDataSources.Add(d.GetAttribute("tablename"));
			foreach (XmlElement d in fe.SelectNodes("datasources/userdatasources/action[@type='add']/datasource"))
				f.DataSources.UserDataSources.Add(d.GetAttribute("uid"), (BoDataType)Int(d, "type", 9), Int(d, "size", 10));
			foreach (XmlElement act in fe.SelectNodes("items/action"))
				foreach (XmlElement ie in act.SelectNodes("item"))
				{
					try
					{
						string uid = ie.GetAttribute("uid"), t = act.GetAttribute("type");
						if (t == "group") { Item first = f.Items.Item(((XmlElement)act.SelectSingleNode("item")).GetAttribute("uid")); if (first.UniqueID != uid) Group.With(f.Items.Item(uid), first.UniqueID); }
						else ItemXml(t == "add" ? f.Items.Add(uid, (BoFormItemTypes)Int(ie, "type", 16)) : f.Items.Item(uid), ie);
					}
					catch (Exception ex) { errors.Add(ex.Message); }
				}
			XmlElement s = (XmlElement)fe.SelectSingleNode("Settings");
			if (s != null) { f.Settings.Enabled = Flag(s, "Enabled", true); f.Settings.MatrixUID = s.GetAttribute("MatrixUID"); }
			XmlElement b = (XmlElement)fe.SelectSingleNode("DataBrowser");
			if (b != null) f.DataBrowser.BrowseBy = b.GetAttribute("BrowseBy");
		}

		static void ItemXml(Item i, XmlElement ie)
		{
			i.Left = Int(ie, "left", i.Left); i.Top = Int(ie, "top", i.Top); i.Width = Int(ie, "width", i.Width); i.Height = Int(ie, "height", i.Height);
			i.Visible = Flag(ie, "visible", i.Visible); i.Enabled = Flag(ie, "enabled", i.Enabled);
			i.FromPane = Int(ie, "from_pane", i.FromPane); i.ToPane = Int(ie, "to_pane", i.ToPane);
			i.DisplayDesc = Flag(ie, "disp_desc", i.DisplayDesc);
			if (ie.HasAttribute("linkto")) i.LinkTo = ie.GetAttribute("linkto");
			i.AffectsFormMode = Flag(ie, "AffectsFormMode", i.AffectsFormMode);
			XmlElement sp = (XmlElement)ie.SelectSingleNode("specific");
			if (sp == null) return;
			if (sp.HasAttribute("caption")) i.caption = sp.GetAttribute("caption");
			if (sp.HasAttribute("val_on")) i.valOn = sp.GetAttribute("val_on");
			if (sp.HasAttribute("val_off")) i.valOff = sp.GetAttribute("val_off");
			if (sp.HasAttribute("AffectsFormMode")) i.AffectsFormMode = Flag(sp, "AffectsFormMode", true);
			i.pane = Int(sp, "pane", i.pane);
			i.linked = (BoLinkedObject)Int(sp, "LinkedObject", (int)i.linked);
			Bind(i.DataBind, sp);
			Values(i.vv, sp);
			if (i.Type != BoFormItemTypes.it_MATRIX) return;
			Matrix m = (Matrix)i.Specific;
			m.SelectionMode = (BoMatrixSelect)Int(sp, "SelectionMode", (int)m.SelectionMode);
			foreach (XmlElement ce in sp.SelectNodes("columns/action[@type='add']/column"))
			{
				Column c = m.Columns.Add(ce.GetAttribute("uid"), (BoFormItemTypes)Int(ce, "type", 16));
				c.Title = ce.GetAttribute("title");
				c.Editable = Flag(ce, "editable", true); c.Visible = Flag(ce, "visible", true);
				c.AffectsFormMode = Flag(ce, "AffectsFormMode", true);
				if (ce.HasAttribute("val_on")) c.ValOn = ce.GetAttribute("val_on");
				if (ce.HasAttribute("val_off")) c.ValOff = ce.GetAttribute("val_off");
				c.linked = (BoLinkedObject)Int(ce, "LinkedObject", 0);
				XmlElement eo = (XmlElement)ce.SelectSingleNode("ExtendedObject");
				if (eo != null) c.linked = (BoLinkedObject)Int(eo, "linkedObject", (int)c.linked);
				Bind(c.DataBind, ce);
				Values(c.vv, ce);
			}
		}

		static void Bind(DataBind b, XmlElement e)
		{
			XmlElement d = (XmlElement)e.SelectSingleNode("databind");
			if (d != null) b.SetBound(Flag(d, "databound", false), d.GetAttribute("table"), d.GetAttribute("alias"));
		}

		/// <summary>Valid values listed in the XML, or (the stand-in's client forms) read by the `sql` attribute: value, description.</summary>
		static void Values(ValidValues vv, XmlElement e)
		{
			foreach (XmlElement v in e.SelectNodes("ValidValues/action[@type='add']/ValidValue"))
				if (vv.Find(v.GetAttribute("value")) == null) vv.Add(v.GetAttribute("value"), v.GetAttribute("description"));
			XmlElement q = (XmlElement)e.SelectSingleNode("ValidValues[@sql]");
			if (q == null) return;
			List<string> c; List<string[]> r;
			DBDataSource.Run(q.GetAttribute("sql"), out c, out r);
			foreach (string[] row in r) if (vv.Find(row[0]) == null) vv.Add(row[0], row.Length > 1 ? row[1] : "");
		}
	}
}
