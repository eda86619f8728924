// Stand-in for the SAP Business One DI API (SAPbobsCOM): the company database server's dialect. The add-on
// sends T-SQL; this translates to SQLite only what the project's SQL uses: [@TABLE] names (SQLite reads them
// as they are), TOP n -> LIMIT n, N'..' -> '..', '+' next to a text operand -> '||', dbo. prefixes,
// ISNULL -> IFNULL, CONVERT of a date to text with style 112 (dates are yyyyMMdd text; a date literal as .NET writes
// it is converted), dbo.sysobjects with object_id() and OBJECTPROPERTY(.., 'IsProcedure'). EXEC of a stored procedure
// fails as on the server: no procedure exists in the company.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Mono.Data.Sqlite;

namespace SAPbobsCOM
{
	internal static class SboSql
	{
		private enum K { Str, Word, Num, Op, Ws }
		private struct Tok { public K Kind; public string Text; public Tok(K k, string t) { Kind = k; Text = t; } }
		private class Piece { public string Text; public bool IsText, IsCol, IsPlus, IsWs; }

		private static readonly HashSet<string> Rewritten = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
			{ "ISNULL", "OBJECT_ID", "OBJECTPROPERTY", "CONVERT" };

		/// <summary>Translates a T-SQL batch for SQLite.</summary>
		internal static string Translate(string sql, HashSet<string> textColumns)
		{
			List<Tok> t = Lex(sql);
			int i = 0;
			bool isText;
			return Level(t, ref i, false, textColumns, out isText);
		}

		private static List<Tok> Lex(string s)
		{
			var l = new List<Tok>();
			int i = 0;
			while (i < s.Length)
			{
				char c = s[i];
				int st = i;
				if (c == '\'' || ((c == 'N' || c == 'n') && i + 1 < s.Length && s[i + 1] == '\'' && (i == 0 || !IsWordChar(s[i - 1]))))
				{
					if (c != '\'') st = ++i;
					for (i++; i < s.Length; i++) if (s[i] == '\'') { if (i + 1 < s.Length && s[i + 1] == '\'') i++; else break; }
					l.Add(new Tok(K.Str, s.Substring(st, Math.Min(i + 1, s.Length) - st))); i++;
				}
				else if (c == '[' || c == '"')
				{
					i = s.IndexOf(c == '[' ? ']' : '"', i + 1); if (i < 0) i = s.Length - 1;
					l.Add(new Tok(K.Word, s.Substring(st, ++i - st)));
				}
				else if (c == '-' && i + 1 < s.Length && s[i + 1] == '-') { while (i < s.Length && s[i] != '\n') i++; l.Add(new Tok(K.Ws, " ")); }
				else if (c == '/' && i + 1 < s.Length && s[i + 1] == '*') { i = s.IndexOf("*/", i + 2); i = i < 0 ? s.Length : i + 2; l.Add(new Tok(K.Ws, " ")); }
				else if (char.IsWhiteSpace(c)) { while (i < s.Length && char.IsWhiteSpace(s[i])) i++; l.Add(new Tok(K.Ws, s.Substring(st, i - st))); }
				else if (char.IsDigit(c) || (c == '.' && i + 1 < s.Length && char.IsDigit(s[i + 1])))
				{
					while (i < s.Length && (char.IsDigit(s[i]) || s[i] == '.')) i++;
					l.Add(new Tok(K.Num, s.Substring(st, i - st)));
				}
				else if (IsWordChar(c)) { while (i < s.Length && IsWordChar(s[i])) i++; l.Add(new Tok(K.Word, s.Substring(st, i - st))); }
				else
				{
					string two = i + 1 < s.Length ? s.Substring(i, 2) : "";
					int n = two == "<=" || two == ">=" || two == "<>" || two == "!=" || two == "||" ? 2 : 1;
					l.Add(new Tok(K.Op, s.Substring(i, n))); i += n;
				}
			}
			return l;
		}

		/// <summary>A date as .NET writes it ('12/01/2026 00:00:00'), which the server converts where it meets a date
		/// column, becomes the stored yyyyMMdd text.</summary>
		private static string DateLiteral(string lit)
		{
			DateTime d;
			return lit.Length == 21 && DateTime.TryParseExact(lit.Substring(1, 19), "MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out d)
				? "'" + d.ToString("yyyyMMdd", CultureInfo.InvariantCulture) + "'" : lit;
		}

		private static bool IsWordChar(char c) { return char.IsLetterOrDigit(c) || c == '_' || c == '@' || c == '#' || c == '$'; }
		private static bool Is(Tok t, string word) { return t.Kind != K.Str && string.Equals(t.Text, word, StringComparison.OrdinalIgnoreCase); }
		private static string Bare(string name) { return name.Trim('[', ']', '"'); }
		private static int Skip(List<Tok> t, int i) { while (i < t.Count && t[i].Kind == K.Ws) i++; return i; }

		/// <summary>Translates tokens up to the closing parenthesis of this level (consumed) or the end.</summary>
		private static string Level(List<Tok> t, ref int i, bool inParen, HashSet<string> textCols, out bool isText)
		{
			var sb = new StringBuilder();
			var p = new List<Piece>();
			string limit = null;
			bool anyConcat = false;
			Action flush = () =>
			{
				for (int k = 0; k < p.Count; k++)
				{
					if (!p[k].IsPlus) continue;
					int a = k - 1, b = k + 1;
					while (a >= 0 && p[a].IsWs) a--;
					while (b < p.Count && p[b].IsWs) b++;
					// text next to text joins; a text column next to a number adds (as the server converts)
					Piece pa = a >= 0 ? p[a] : new Piece(), pb = b < p.Count ? p[b] : new Piece();
					if (pa.IsText || pb.IsText || (pa.IsCol && pb.IsCol)) { p[k].Text = "||"; p[k].IsText = true; anyConcat = true; }
				}
				foreach (Piece x in p) sb.Append(x.Text);
				if (limit != null) sb.Append(" LIMIT ").Append(limit);
			};
			int operands = 0;
			bool lastText = false;
			while (i < t.Count)
			{
				Tok k = t[i];
				if (k.Kind == K.Op && k.Text == ")" && inParen) { i++; break; }
				if (k.Kind == K.Op && k.Text == ";" && !inParen) { flush(); sb.Append(';'); p.Clear(); limit = null; i++; continue; }
				bool stmtStart = !inParen && p.TrueForAll(x => x.IsWs);
				if (stmtStart && (Is(k, "EXEC") || Is(k, "EXECUTE")))
				{
					int n = Skip(t, i + 1);
					string name = n < t.Count ? t[n].Text : "";
					while (n + 2 < t.Count && t[n + 1].Text == ".") { n += 2; name = t[n].Text; }
					throw new SqlError(2812, "Could not find stored procedure '" + Bare(name) + "'.");
				}
				var piece = new Piece { Text = k.Kind == K.Str ? DateLiteral(k.Text) : k.Text, IsWs = k.Kind == K.Ws, IsText = k.Kind == K.Str };
				i++;
				if (k.Kind == K.Op && k.Text == "(")
				{
					bool inner;
					piece.Text = "(" + Level(t, ref i, true, textCols, out inner) + ")";
					piece.IsText = inner;
				}
				else if (k.Kind == K.Op && k.Text == "+") piece.IsPlus = true;
				else if (k.Kind == K.Word)
				{
					int n = Skip(t, i);
					Piece prev = p.FindLast(x => !x.IsWs);
					if (Is(k, "TOP") && prev != null && (Is(new Tok(K.Word, prev.Text), "SELECT") || Is(new Tok(K.Word, prev.Text), "DISTINCT")))
					{
						bool paren = n < t.Count && t[n].Text == "(";
						if (paren) n = Skip(t, n + 1);
						limit = t[n].Text;
						i = n + 1;
						if (paren) i = Skip(t, i) + 1;
						continue;
					}
					if ((Is(k, "dbo") || Is(k, "[dbo]")) && i < t.Count && t[i].Text == ".") { i++; continue; }
					if (n < t.Count && t[n].Text == "(" && (i == n || Rewritten.Contains(k.Text))) { i = n; Function(k.Text, t, ref i, textCols, piece); }
					else
					{
						string last = k.Text;
						while (i + 1 < t.Count && t[i].Text == "." && t[i + 1].Kind == K.Word) { piece.Text += "." + t[i + 1].Text; last = t[i + 1].Text; i += 2; }
						piece.IsCol = textCols.Contains(Bare(last));
					}
				}
				if (!piece.IsWs) { operands++; lastText = piece.IsText || piece.IsCol; }
				p.Add(piece);
			}
			flush();
			isText = anyConcat || (operands == 1 && lastText);
			return sb.ToString();
		}

		/// <summary>A function call: t[i] is its '('. Rewrites the T-SQL functions SQLite lacks.</summary>
		private static void Function(string name, List<Tok> t, ref int i, HashSet<string> textCols, Piece piece)
		{
			i++;
			var args = new List<string>();
			var raw = new List<List<Tok>>();
			bool anyText = false;
			// split the arguments at the top-level commas, each translated on its own
			int depth = 0, start = i;
			for (; i < t.Count; i++)
			{
				string x = t[i].Kind == K.Str ? "" : t[i].Text;
				if (x == "(") depth++;
				else if ((x == ")" && depth == 0) || (x == "," && depth == 0))
				{
					List<Tok> part = t.GetRange(start, i - start);
					raw.Add(part);
					int j = 0; bool txt;
					args.Add(Level(part, ref j, false, textCols, out txt).Trim());
					anyText |= txt;
					start = i + 1;
					if (x == ")") { i++; break; }
				}
				else if (x == ")") depth--;
			}
			if (args.Count == 1 && args[0] == "") args.Clear();
			string up = name.ToUpperInvariant(), a0 = args.Count > 0 ? args[0] : "", a1 = args.Count > 1 ? args[1] : "";
			piece.IsText = up == "ISNULL" && anyText;
			switch (up)
			{
				case "ISNULL": piece.Text = "IFNULL(" + string.Join(",", args) + ")"; return;
				case "OBJECT_ID": piece.Text = "(SELECT id FROM sysobjects WHERE name=SBO_OBJNAME(" + a0 + "))"; return;
				case "OBJECTPROPERTY": piece.Text = "(SELECT CASE UPPER(" + a1 + ") WHEN 'ISPROCEDURE' THEN xtype='P' END FROM sysobjects WHERE id=" + a0 + ")"; return;
				case "CONVERT":
					// to text, style 112: a date is stored as its style-112 text (yyyyMMdd), cut to the type's length
					string type = TokText(raw[0]);
					piece.IsText = true;
					piece.Text = "SUBSTR(" + a1 + ",1," + (type.Contains("(") ? type.Substring(type.IndexOf('(') + 1).TrimEnd(')') : "30") + ")";
					return;
			}
			piece.Text = name + "(" + string.Join(",", args) + ")";
		}

		private static string TokText(List<Tok> l) { var sb = new StringBuilder(); foreach (Tok x in l) sb.Append(x.Text); return sb.ToString().Trim(); }

		/// <summary>The server-style text of an SQLite error.</summary>
		internal static string Message(SqliteException ex)
		{
			string m = ex.Message.Replace("SQLite error", "").Trim();
			int at = m.IndexOf(": ");
			if (m.StartsWith("no such table: ")) return "Invalid object name '" + m.Substring(at + 2) + "'.";
			if (m.StartsWith("no such column: ")) return "Invalid column name '" + m.Substring(at + 2) + "'.";
			return m;
		}

		internal static void Register()
		{
			if (registered) return;
			registered = true;
			SqliteFunction.RegisterFunction(typeof(ObjNameFn));
		}
		private static bool registered;

		[SqliteFunction(Name = "SBO_OBJNAME", Arguments = 1, FuncType = FunctionType.Scalar)]
		private class ObjNameFn : SqliteFunction
		{
			public override object Invoke(object[] args)
			{
				string s = Convert.ToString(args[0]);
				return Bare(s.Substring(s.LastIndexOf('.') + 1));
			}
		}
	}

	/// <summary>A server error raised by the SQL itself (not by SQLite).</summary>
	internal class SqlError : Exception
	{
		internal readonly int Code;
		internal SqlError(int code, string message) : base(message) { Code = code; }
	}
}
