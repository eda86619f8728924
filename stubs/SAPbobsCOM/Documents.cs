// Stand-in for the SAP Business One DI API (SAPbobsCOM): the business objects the add-on posts with or reads:
// Documents for goods issues (OIGE/IGE1) with their journal entry (OJDT/JDT1) and stock change on the item (OITM),
// Items (OITM) and Currencies (OCRN).
using System;
using System.Collections.Generic;

namespace SAPbobsCOM
{
	/// <summary>A goods issue (60) with its lines.</summary>
	public partial class Documents
	{
		/// <summary>
		/// Only goods issues exist here, because the tables and object type 60 are fixed, while the
		/// real Documents object serves many document types.
		/// </summary>
		private const int type = 60;
		private const string head = "OIGE", line = "IGE1";
		private readonly Company co;

		internal Documents(Company company)
		{
			co = company;
			Lines = new Document_Lines(co, line);
			UserFields = new UserFields(co, head);
		}

		public int DocEntry { get; private set; }
		public int TransNum { get; private set; }
		public DateTime DocDate { get; set; } = Field.NoDate;
		public DateTime TaxDate { get; set; } = Field.NoDate;
		public string Reference2 { get; set; } = "";
		public string Comments { get; set; } = "";
		public string JournalMemo { get; set; } = "";
		public string Project { get; set; } = "";
		/// <summary>Taken by the client only for a hand-written document; numbering gives the number here.</summary>
		public string ManualNumber { get; set; } = "";
		public Document_Lines Lines { get; private set; }
		public UserFields UserFields { get; private set; }

		public bool GetByKey(int DocEntry)
		{
			co.Clear();
			List<Dictionary<string, object>> h = co.Rows("SELECT * FROM " + head + " WHERE DocEntry=@p0", DocEntry);
			if (h.Count == 0) { co.Fail(-2028, "No matching records found (" + head + ")"); return false; }
			Func<string, string> s = n => Convert.ToString(h[0][n]);
			this.DocEntry = DocEntry; TransNum = Convert.ToInt32(h[0]["TransId"] ?? 0);
			DocDate = (DateTime)Field.Typed(h[0]["DocDate"], BoFieldTypes.db_Date); TaxDate = (DateTime)Field.Typed(h[0]["TaxDate"], BoFieldTypes.db_Date);
			Reference2 = s("Ref2"); Comments = s("Comments"); JournalMemo = s("JrnlMemo"); Project = s("Project");
			UserFields.Load(h[0]);
			Lines.Load(co.Rows("SELECT * FROM " + line + " WHERE DocEntry=@p0 ORDER BY LineNum", DocEntry));
			return true;
		}

		/// <summary>Adds the document: lines, stock issued, and the journal entry (the line's account against the
		/// stock account), all or nothing.</summary>
		public int Add()
		{
			return co.Atomic(() =>
			{
				List<Document_Lines.Line> lines = Lines.All.FindAll(l => !string.IsNullOrEmpty(l.ItemCode));
				if (lines.Count == 0) return co.Fail(-5002, "The document has no lines");
				int entry = co.NextKey(head, "DocEntry"), trans = co.NextKey("OJDT", "TransId");
				int num = co.NextKey(head, "DocNum");
				int dec = Convert.ToInt32(co.Scalar("SELECT SumDec FROM OADM"));
				DateTime date = DocDate > Field.NoDate ? DocDate.Date : DateTime.Today, tax = TaxDate > Field.NoDate ? TaxDate.Date : date;
				var debit = new List<object[]>();
				var credit = new List<object[]>();
				double total = 0;
				for (int n = 0; n < lines.Count; n++)
				{
					Document_Lines.Line l = lines[n];
					string at = " [" + line + ".ItemCode][line: " + (n + 1) + "]";
					List<Dictionary<string, object>> it = co.Rows("SELECT T0.*, T1.BalInvntAc, T1.DecresGlAc FROM OITM T0 LEFT JOIN OITB T1 ON T1.ItmsGrpCod=T0.ItmsGrpCod WHERE T0.ItemCode=@p0", l.ItemCode);
					if (it.Count == 0) return co.Fail(-10, "Item '" + l.ItemCode + "' not found" + at);
					if (Convert.ToString(it[0]["InvntItem"]) != "Y") return co.Fail(-10, "Item '" + l.ItemCode + "' is not an inventory item" + at);
					if (l.Quantity <= 0) return co.Fail(-5002, "Enter a quantity greater than zero" + at);
					double onHand = Convert.ToDouble(it[0]["OnHand"] ?? 0.0), avg = Convert.ToDouble(it[0]["AvgPrice"] ?? 0.0);
					if (onHand < l.Quantity) return co.Fail(-10, "Quantity falls into negative inventory" + at);
					string acct = l.AccountCode != "" ? l.AccountCode : Convert.ToString(it[0]["DecresGlAc"]);
					string stock = Convert.ToString(it[0]["BalInvntAc"]);
					foreach (string a in new[] { acct, stock })
						if (!co.Exists("SELECT 1 FROM OACT WHERE AcctCode=@p0 AND Postable='Y'", a)) return co.Fail(-10, "Invalid G/L account '" + a + "'" + at);
					double price = l.Price != 0 ? l.Price : l.UnitPrice;
					double amount = Math.Round(l.LineTotal != 0 ? l.LineTotal : l.Quantity * (price != 0 ? price : avg), dec);
					var cols = new List<string> { "DocEntry", "LineNum", "ItemCode", "Dscription", "Quantity", "Price", "PriceBefDi", "LineTotal", "AcctCode", "WhsCode", "OcrCode", "Project", "ObjType", "DocDate" };
					var vals = new List<object> { entry, n, l.ItemCode, l.ItemDescription != "" ? l.ItemDescription : it[0]["ItemName"], l.Quantity, Math.Round(amount / l.Quantity, 6),
						l.UnitPrice, amount, acct, it[0]["DfltWH"], l.CostingCode, l.ProjectCode, type.ToString(), date };
					l.UserFields.AddTo(cols, vals);
					co.Insert(line, cols, vals);
					// Stock is reduced on OITM alone, while the real DI API also keeps the
					// quantities for each warehouse.
					co.Exec("UPDATE OITM SET OnHand=OnHand-@p0 WHERE ItemCode=@p1", l.Quantity, l.ItemCode);
					debit.Add(new object[] { acct, amount, l.ProjectCode, l.CostingCode });
					credit.Add(new object[] { stock, amount, l.ProjectCode, "" });
					total += amount;
				}
				var hc = new List<string> { "DocEntry", "DocNum", "ObjType", "DocDate", "DocDueDate", "TaxDate", "Ref1", "Ref2", "Comments", "JrnlMemo", "Project", "TransId", "DocTotal", "UserSign", "CreateDate" };
				string memo = JournalMemo != "" ? JournalMemo : "Goods Issue";
				var hv = new List<object> { entry, num, type.ToString(), date, date, tax, num.ToString(), Reference2, Comments, memo, Project, trans, total, co.UserSignature, DateTime.Today };
				UserFields.AddTo(hc, hv);
				co.Insert(head, hc, hv);
				co.Exec("INSERT INTO OJDT (TransId, Number, TransType, BaseRef, CreatedBy, RefDate, DueDate, TaxDate, Memo, Ref1, Ref2, LocTotal, Project) VALUES (@p0,@p0,@p1,@p2,@p3,@p4,@p4,@p5,@p6,@p7,@p8,@p9,@p10)",
					trans, type.ToString(), num.ToString(), entry, date, tax, memo, num.ToString(), Reference2, total, Project);
				int lineId = 0;
				foreach (List<object[]> side in new[] { debit, credit })
					foreach (object[] j in side)
						co.Exec("INSERT INTO JDT1 (TransId, Line_ID, Account, ShortName, Debit, Credit, LineMemo, RefDate, TaxDate, Project, ProfitCode, TransType, BaseRef, CreatedBy) VALUES (@p0,@p1,@p2,@p2,@p3,@p4,@p5,@p6,@p7,@p8,@p9,@p10,@p11,@p12)",
							trans, lineId++, j[0], side == debit ? j[1] : 0.0, side == credit ? j[1] : 0.0, memo, date, tax, j[2], j[3], type.ToString(), num.ToString(), entry);
				this.DocEntry = entry; TransNum = trans;
				co.SetNewObject(entry.ToString());
				return 0;
			});
		}
	}

	/// <summary>A document's lines; the properties act on the current line.</summary>
	public partial class Document_Lines
	{
		internal class Line
		{
			public string ItemCode = "", ItemDescription = "", AccountCode = "", CostingCode = "", ProjectCode = "";
			public double Quantity, Price, UnitPrice, LineTotal;
			public UserFields UserFields;
		}

		private readonly Company co;
		private readonly string table;
		internal List<Line> All = new List<Line>();
		private int current;

		internal Document_Lines(Company company, string lineTable) { co = company; table = lineTable; Add(); }

		private Line L { get { return All[current]; } }
		public int Count { get { return All.Count; } }
		public string ItemCode { get { return L.ItemCode; } set { L.ItemCode = value ?? ""; } }
		public string ItemDescription { get { return L.ItemDescription; } set { L.ItemDescription = value ?? ""; } }
		public string AccountCode { get { return L.AccountCode; } set { L.AccountCode = value ?? ""; } }
		public string CostingCode { get { return L.CostingCode; } set { L.CostingCode = value ?? ""; } }
		public string ProjectCode { get { return L.ProjectCode; } set { L.ProjectCode = value ?? ""; } }
		public double Quantity { get { return L.Quantity; } set { L.Quantity = value; } }
		public double Price { get { return L.Price; } set { L.Price = value; } }
		public double UnitPrice { get { return L.UnitPrice; } set { L.UnitPrice = value; } }
		public double LineTotal { get { return L.LineTotal; } set { L.LineTotal = value; } }

		/// <summary>Appends a new line and makes it the current one.</summary>
		public void Add() { All.Add(new Line { UserFields = new UserFields(co, table) }); current = All.Count - 1; }
		public void SetCurrentLine(int LineNum) { if (LineNum < 0 || LineNum >= All.Count) throw co.Error(-1, "Invalid row " + LineNum); current = LineNum; }

		internal void Load(List<Dictionary<string, object>> rows)
		{
			All.Clear();
			foreach (Dictionary<string, object> r in rows)
			{
				Add();
				Func<string, string> s = n => Convert.ToString(r[n]);
				Func<string, double> d = n => Convert.ToDouble(r[n] ?? 0.0);
				L.ItemCode = s("ItemCode"); L.ItemDescription = s("Dscription"); L.AccountCode = s("AcctCode");
				L.CostingCode = s("OcrCode"); L.ProjectCode = s("Project");
				L.Quantity = d("Quantity"); L.Price = d("Price"); L.UnitPrice = d("PriceBefDi"); L.LineTotal = d("LineTotal");
				L.UserFields.Load(r);
			}
			if (All.Count == 0) Add();
			current = 0;
		}
	}

	/// <summary>An item of the item master (OITM).</summary>
	public partial class Items
	{
		private readonly Company co;
		internal Items(Company company) { co = company; }
		/// <summary>
		/// Only the code and name are read here, while the real Items object carries the whole item
		/// master and can also add, update and remove items.
		/// </summary>
		public string ItemCode { get; set; } = "";
		public string ItemName { get; set; } = "";

		public bool GetByKey(string ItemCode)
		{
			co.Clear();
			List<Dictionary<string, object>> r = co.Rows("SELECT ItemCode, ItemName FROM OITM WHERE ItemCode=@p0", ItemCode);
			if (r.Count == 0) { co.Fail(-2028, "No matching records found (OITM: '" + ItemCode + "')"); return false; }
			this.ItemCode = (string)r[0]["ItemCode"];
			ItemName = Convert.ToString(r[0]["ItemName"]);
			return true;
		}
	}

	/// <summary>A currency (OCRN) with its rounding method.</summary>
	public partial class Currencies
	{
		private readonly Company co;
		internal Currencies(Company company) { co = company; }
		/// <summary>
		/// Only the code, name and rounding are kept here, unlike the real Currencies object, which
		/// has further fields and can add currencies.
		/// </summary>
		public string Code { get; set; } = "";
		public string Name { get; set; } = "";
		public RoundingSysEnum Rounding { get; set; }

		public bool GetByKey(string Code)
		{
			co.Clear();
			List<Dictionary<string, object>> r = co.Rows("SELECT * FROM OCRN WHERE CurrCode=@p0", Code);
			if (r.Count == 0) { co.Fail(-2028, "No matching records found (OCRN: '" + Code + "')"); return false; }
			this.Code = (string)r[0]["CurrCode"];
			Name = Convert.ToString(r[0]["CurrName"]);
			Rounding = (RoundingSysEnum)Convert.ToInt32(r[0]["RoundSys"] ?? 0);
			return true;
		}

		public int Update()
		{
			return co.Atomic(() => co.Exec("UPDATE OCRN SET CurrName=@p0, RoundSys=@p1 WHERE CurrCode=@p2", Name, Rounding, Code) == 1 ? 0
				: co.Fail(-2028, "No matching records found (OCRN: '" + Code + "')"));
		}
	}
}
