/*
 * Loads a BASIC-like program text into CRunner: it sorts "#" directives into CRunner's assembly,
 * object and designer lists, compiles every other line into a Line of Words, and parses designer
 * entries for the control handlers. Load works in passes. A line scan fills per-module statement
 * lists, Declare records every module's subs, globals, arrays and control names, and Compile turns
 * statements into Words through Words, Name and Flags while Blocks fills the jump tables. Every
 * module is declared before any is compiled, so a "module.name" reference can resolve to a later
 * module. The fields modules, htModules and blocks are reset by each Load; sub is set by Compile
 * at each sub line.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Dbasic.Controls;
using Dbasic.Other;

namespace Dbasic
{
	/// <summary>
	/// The loader. It reads the program file (plain text: "#" directives for modules, libraries,
	/// objects and designer controls, and BASIC source), turns every statement into a Line of
	/// Words the way CRunner and the keywords read them, fills CRunner's tables and starts the
	/// program. BuildDesigner and the *GetProperties parsers build the designer controls.
	/// </summary>
	public class CBuildDesigner
	{
		/// <summary>
		/// The runner that Load fills with lines, subs, labels and jump tables, and that
		/// OpenCompiled3 starts once loading succeeds.
		/// </summary>
		private CRunner CRunner;

		/// <summary>
		/// Keywords whose first arguments name a control, with how many: parent and name, or name
		/// only. The loader puts keyword 132 in front of each so the name gets its module.
		/// </summary>
		private static readonly Hashtable htControlArgs = new Hashtable();

		/// <summary>
		/// One "#module" section, or the implicit "main" module, with its statements in source
		/// order and the names Declare found in it.
		/// </summary>
		private class Module
		{
			public string name;
			public ArrayList statements = new ArrayList();
			/// <summary>
			/// Maps a lower-case sub name to the ArrayList of its parameter names.
			/// </summary>
			public Hashtable subs = new Hashtable();
			/// <summary>
			/// Globals and arrays are used as sets: only the keys matter and every value is null.
			/// </summary>
			public Hashtable globals = new Hashtable();
			public Hashtable arrays = new Hashtable();
			/// <summary>
			/// Maps a lower-case control name to its kind: either the directive word or a keyword's
			/// text without its first three characters.
			/// </summary>
			public Hashtable controls = new Hashtable();
		}

		/// <summary>
		/// One non-directive source line: its tokens, its untrimmed text and its 1-based line
		/// number.
		/// </summary>
		private class Statement
		{
			public ArrayList toks;
			public string text;
			public int number;
		}

		/// <summary>
		/// An open block on the compile stack: kind is the opener's Value, and line is the opener's
		/// index in CRunner.lines. For If and Select, entries collects branch values, each followed
		/// by its Place.
		/// </summary>
		private class Block
		{
			public string kind;
			public int line;
			public ArrayList entries = new ArrayList();
		}

		/// <summary>
		/// Kept in declaration order; the first entry's name becomes the program's main name.
		/// </summary>
		private ArrayList modules;
		private Hashtable htModules;
		/// <summary>
		/// A single stack serves every module. Compile reports any block still open at the end of a
		/// module, so each module starts with an empty stack.
		/// </summary>
		private Stack blocks;
		// The sub being compiled: labels are keyed by module and sub.
		private string sub;

		/// <summary>
		/// A count of 2 means the control name is the second argument, after the parent; a count of
		/// 1 means it is the first. Declare uses the count to find a literal name, and Words uses
		/// it to decide how many arguments get the marker words.
		/// </summary>
		static CBuildDesigner()
		{
			foreach (int i in new int[] { 13, 14, 16, 17, 18, 19, 20, 21, 22, 124, 128, 129 })
				htControlArgs.Add(i, 2);
			foreach (int i in new int[] { 15, 23, 109, 110, 115, 136, 137 })
				htControlArgs.Add(i, 1);
		}

		public CBuildDesigner(CRunner CRunner)
		{
			this.CRunner = CRunner;
		}

		/// <summary>
		/// Loads the program and runs it. A program that does not load is reported and not run.
		/// </summary>
		public void OpenCompiled3(Stream s, string[] args)
		{
			// Any exception while loading, CException included, is shown in a message box and the
			// program is not started. Exceptions from StartProgram are not caught here.
			try
			{
				Load(s);
			}
			catch (Exception ex)
			{
				MessageBox.Show("Error loading program.\r\n" + ex.Message);
				return;
			}
			CRunner.StartProgram();
		}

		/// <summary>
		/// Reads the program into CRunner. Errors are thrown as CException with the line number.
		/// </summary>
		public void Load(Stream s)
		{
			// The whole stream is read as UTF-8. Turning CRLF into LF gives one array entry per
			// source line, so entry n is reported as line n + 1.
			string[] text = new StreamReader(s, Encoding.UTF8).ReadToEnd().Replace("\r\n", "\n").Split('\n');
			modules = new ArrayList();
			htModules = new Hashtable();
			blocks = new Stack();
			// These tables are replaced rather than cleared, so a second Load starts from empty
			// tables.
			CRunner.lines = new ArrayList();
			CRunner.htSubs = new Hashtable();
			CRunner.htLabels = new Hashtable();
			CRunner.alGotoWords = new ArrayList();
			CRunner.alDesignText = new ArrayList();
			CRunner.alAssembly = new ArrayList();
			CRunner.objectsText = "";
			// Keywords must be filled before any statement is read, because Declare and Words look
			// names up in htKeyWords.
			FillKeyWords();
			FillConstants();

			// The current module. Directives or code that come before any "#module" line open an
			// implicit "main" module.
			Module m = null;
			for (int n = 0; n < text.Length; n++)
			{
				// Only directive detection uses the trimmed text; a statement keeps its original
				// text for error messages.
				string line = text[n].Trim();
				if (line.StartsWith("#"))
				{
					// The line splits into at most three parts: kind, name and the rest of the
					// line. For example, "#Label Label1 text=Hi left=10" gives "Label", "Label1"
					// and "text=Hi left=10".
					string[] parts = line.Substring(1).Split(new char[] { ' ', '\t' }, 3, StringSplitOptions.RemoveEmptyEntries);
					string kind = parts.Length > 0 ? parts[0].ToLower(CRunner.cul) : "";
					// A directive with only a kind, or a bare "#", is rejected.
					if (parts.Length < 2)
						throw new CException("Line number: " + (n + 1) + "\r\nMissing name.");
					// A module line only switches the current module. It continues early, so the
					// module name is not recorded as a control.
					if (kind == "module")
					{
						m = AddModule(parts[1]);
						continue;
					}
					if (m == null)
						m = AddModule("main");
					// For dll, everything from the first occurrence of the name to the end of the
					// line is kept, which keeps any spaces in it.
					if (kind == "dll")
						CRunner.alAssembly.Add(line.Substring(line.IndexOf(parts[1])));
					else if (kind == "object" && parts.Length == 3)
						CRunner.objectsText += CRunner.FixModuleNames(parts[1].ToLower(CRunner.cul), m.name) + ":" + parts[2].Trim() + "\r\n";
					else if (InternalControls.htTypes.Contains(kind))
						CRunner.alDesignText.Add(m.name + " " + line.Substring(1));
					else
						throw new CException("Line number: " + (n + 1) + "\r\nUnknown directive: " + parts[0]);
					// Each directive accepted here, including dll and object, also records its
					// name in the module's controls with the directive word as its kind.
					m.controls[parts[1].ToLower(CRunner.cul)] = kind;
					continue;
				}
				Statement st = new Statement();
				st.text = text[n];
				st.number = n + 1;
				// Tokenise throws on an unclosed string. A line that is blank or holds only a
				// comment yields no tokens and is dropped, yet the numbers of the other lines
				// still match the file.
				st.toks = Tokenise(text[n], n + 1);
				if (st.toks.Count == 0)
					continue;
				if (m == null)
					m = AddModule("main");
				m.statements.Add(st);
			}
			// The current module is still null only when the file has neither directives nor code.
			if (m == null)
				throw new CException("The program is empty.");

			// Two passes, so that a sub, array or control of any module is known before the first
			// statement is compiled.
			foreach (Module md in modules)
				Declare(md);
			foreach (Module md in modules)
				Compile(md);

			// Module names go to CRunner in source order, and the first module's name becomes
			// MainName.
			CRunner.modulesNames = new string[modules.Count];
			for (int i = 0; i < modules.Count; i++)
				CRunner.modulesNames[i] = ((Module)modules[i]).name;
			B4Pruntime.Program.MainName = ((Module)modules[0]).name;
		}

		/// <summary>
		/// Builds the designer controls, parents first, each through its handler's ShortAdd.
		/// </summary>
		public void BuildDesigner()
		{
			// Entries are handled in the order they appear in the file. The lower-cased second
			// word of each entry selects the handler in InternalControls.htTypes. The handler gets
			// the whole entry, which the *GetProperties methods below can parse.
			foreach (string s in CRunner.alDesignText)
			{
				Hashtable p = Properties(s);
				((CControls)InternalControls.htTypes[p["type"]]).ShortAdd(s);
			}
		}

		private Module AddModule(string name)
		{
			Module m = new Module();
			m.name = name.ToLower(CRunner.cul);
			// Names are lower-cased before the check, so "Main" and "main" count as duplicates.
			// Names containing "_" are rejected.
			if (m.name.IndexOf('_') > -1 || htModules.Contains(m.name))
				throw new CException("Invalid module name: " + name);
			modules.Add(m);
			htModules.Add(m.name, m);
			return m;
		}

		/// <summary>
		/// Keyword spellings: the class name without "Ckw". Keywords 3 and 4 are the two words of
		/// "Do While" and "Do Until"; 121 and 132 are used by the runtime only.
		/// </summary>
		private void FillKeyWords()
		{
			// The array index is the keyword number that ends up in Word.KeyWord. The spelling
			// comes from the class name, so a class named CkwSomething is matched by the source
			// word "something".
			CRunner.htKeyWords.Clear();
			for (int i = 1; i < CRunner.keyWords.Length; i++)
			{
				if (CRunner.keyWords[i] == null || i == 121 || i == 132)
					continue;
				string name = CRunner.keyWords[i].GetType().Name.Substring(3).ToLower(CRunner.cul);
				// The "do_" prefix matches the merged token that Tokenise makes from "Do While" or
				// "Do Until".
				if (i == 3 || i == 4)
					name = "do_" + name;
				CRunner.htKeyWords[name] = i;
			}
		}

		/// <summary>
		/// Constants are keyed by their lower-case name with a "c" prefix, and every value is
		/// stored as text. Words puts the value in place of the name.
		/// </summary>
		private static void FillConstants()
		{
			Hashtable c = CRunner.htConstants;
			c.Clear();
			string[] colors = { "Black", "White", "Red", "Green", "Blue", "Yellow", "Gray", "Cyan", "Purple", "Gold", "Orange", "Brown", "Pink" };
			// Colours are stored as their ARGB value in decimal. For example, cblack becomes
			// "-16777216", which is 0xFF000000 read as a signed int.
			foreach (string color in colors)
				c.Add("c" + color.ToLower(CRunner.cul), new Constant(Color.FromName(color).ToArgb().ToString(CRunner.cul)));
			c.Add("cread", new Constant("0"));
			c.Add("cwrite", new Constant("1"));
			c.Add("crandom", new Constant("2"));
			// Column types of a table (Ctable addcol).
			c.Add("cstring", new Constant("1"));
			c.Add("cnumber", new Constant("2"));
			// Image modes, read as text.
			foreach (string mode in new string[] { "cnormalimage", "cstretchimage", "ccenterimage" })
				c.Add(mode, new Constant(mode));
			// Msgbox buttons and icons, and the answers it returns.
			string[] buttons = { "OK", "OKCancel", "AbortRetryIgnore", "YesNoCancel", "YesNo", "RetryCancel" };
			// Buttons are numbered by their position in the array: cmsgboxok is 0, cmsgboxyesno is
			// 4 and cmsgboxretrycancel is 5.
			for (int i = 0; i < buttons.Length; i++)
				c.Add("cmsgbox" + buttons[i].ToLower(CRunner.cul), new Constant(i.ToString(CRunner.cul)));
			// Icon values come from MessageBoxIcon; for example, cmsgboxquestion is 32 and
			// cmsgboxasterisk is 64.
			foreach (string icon in new string[] { "None", "Hand", "Question", "Exclamation", "Asterisk" })
				c.Add("cmsgbox" + icon.ToLower(CRunner.cul), new Constant(((int)Enum.Parse(typeof(MessageBoxIcon), icon)).ToString(CRunner.cul)));
			// Answer values come from DialogResult; for example, cok is 1, ccancel is 2, cyes is 6
			// and cno is 7.
			foreach (DialogResult answer in new DialogResult[] { DialogResult.OK, DialogResult.Cancel, DialogResult.Abort, DialogResult.Retry, DialogResult.Ignore, DialogResult.Yes, DialogResult.No })
				c.Add("c" + answer.ToString().ToLower(CRunner.cul), new Constant(((int)answer).ToString(CRunner.cul)));
		}

		#region Tokens

		/// <summary>
		/// Splits a source line into tokens: a string keeps its quotes, names are lower-cased,
		/// numbers stay as written and each operator is one token. A comment ends the line.
		/// </summary>
		private ArrayList Tokenise(string line, int number)
		{
			// The list of raw tokens; a second pass below merges some of them into single words.
			ArrayList toks = new ArrayList();
			int i = 0;
			while (i < line.Length)
			{
				char c = line[i];
				int start = i;
				if (char.IsWhiteSpace(c))
				{
					i++;
					continue;
				}
				// An apostrophe ends the line only outside a string, because a string's quote scan
				// steps over any apostrophe inside it.
				if (c == '\'')
					break;
				if (c == '"')
				{
					// A string runs to the next double quote, with no escape for an embedded
					// quote. The token keeps both quotes, so "a'b" stays a single token.
					i = line.IndexOf('"', i + 1);
					if (i == -1)
						throw new CException("Line number: " + number + "\r\n" + line + "\r\nError description: \r\nMissing '\"'.");
					toks.Add(line.Substring(start, ++i - start));
				}
				else if (char.IsDigit(c) || (c == '.' && i + 1 < line.Length && char.IsDigit(line[i + 1])))
				{
					// Digits and dots are taken together. If an e or E follows with a digit or
					// sign, the sign and the exponent digits are taken too, so "1.5e-3" is one
					// token. "2ex" gives "2" and then the name "ex".
					while (i < line.Length && (char.IsDigit(line[i]) || line[i] == '.'))
						i++;
					if (i + 1 < line.Length && (line[i] == 'e' || line[i] == 'E') && (char.IsDigit(line[i + 1]) || line[i + 1] == '-' || line[i + 1] == '+'))
					{
						i += 2;
						while (i < line.Length && char.IsDigit(line[i]))
							i++;
					}
					toks.Add(line.Substring(start, i - start));
				}
				else if (char.IsLetter(c) || c == '_')
				{
					// A name runs over letters, digits and underscores and is lower-cased, so
					// source names are not case sensitive.
					while (i < line.Length && (char.IsLetterOrDigit(line[i]) || line[i] == '_'))
						i++;
					toks.Add(line.Substring(start, i - start).ToLower(CRunner.cul));
				}
				else
				{
					// These pairs become one token: "<>", "<=", ">=", "=<" and "=>". Every other
					// character is a token on its own, so "a<=b" gives "a", "<=" and "b".
					i++;
					if (i < line.Length && ((c == '<' && (line[i] == '>' || line[i] == '=')) || (c == '>' && line[i] == '=') || (c == '=' && (line[i] == '<' || line[i] == '>'))))
						i++;
					toks.Add(line.Substring(start, i - start));
				}
			}
			// Words that the runtime reads as one.
			ArrayList merged = new ArrayList();
			// Merging examples: "End If" becomes "end_if" anywhere in the line. At the start of a
			// line, "Else If" and "elseif" become "else_if" and "Do While" becomes "do_while". A
			// leading "Public" or "Private" is dropped, so "Public Sub X" compiles as "sub x".
			for (int j = 0; j < toks.Count; j++)
			{
				string t = (string)toks[j];
				string next = j + 1 < toks.Count ? (string)toks[j + 1] : "";
				if (t == "elseif" && merged.Count == 0)
					t = "else_if";
				else if ((t == "end" && (next == "if" || next == "sub" || next == "select"))
					|| (merged.Count == 0 && ((t == "else" && next == "if") || (t == "do" && (next == "while" || next == "until")))))
				{
					t = t + "_" + next;
					j++;
				}
				else if ((t == "public" || t == "private") && merged.Count == 0)
					continue;
				merged.Add(t);
			}
			return merged;
		}

		private static bool IsName(string t)
		{
			// This is true only for names and keywords; a string token starts with a quote and a
			// number starts with a digit or a dot.
			return t.Length > 0 && (char.IsLetter(t[0]) || t[0] == '_');
		}

		private static string Tok(ArrayList toks, int i)
		{
			// Returning "" outside the list lets callers look ahead or behind without bounds
			// checks.
			return i >= 0 && i < toks.Count ? (string)toks[i] : "";
		}

		#endregion

		#region Declarations

		/// <summary>
		/// Finds what each name of a module is before any line is compiled: subs and their
		/// parameters, globals (set or declared in Sub Globals), arrays, and the controls that
		/// AddXxx keywords create with a literal name.
		/// </summary>
		private void Declare(Module m)
		{
			// The name of the sub being scanned, or null outside a sub. Only Sub Globals changes
			// what is declared.
			string sub = null;
			foreach (Statement st in m.statements)
			{
				ArrayList t = st.toks;
				string first = Tok(t, 0);
				if (first == "sub")
				{
					sub = Tok(t, 1);
					// The sub name must be a name and must not repeat a sub already declared in
					// the same module.
					if (!IsName(sub) || m.subs.Contains(sub))
						throw LoadError(st, "Invalid sub name.");
					ArrayList pars = new ArrayList();
					// Parameters are read only when "(" follows the sub name, and reading stops at
					// the first ")". A parameter that is followed by "(" is also recorded as an
					// array of the module.
					for (int i = 3; Tok(t, 2) == "(" && i < t.Count && Tok(t, i) != ")"; i++)
					{
						if (IsName(Tok(t, i)))
						{
							pars.Add(Tok(t, i));
							if (Tok(t, i + 1) == "(")
								m.arrays[Tok(t, i)] = null;
						}
					}
					m.subs.Add(sub, pars);
					continue;
				}
				if (first == "end_sub")
					sub = null;
				// Inside Sub Globals, a statement "x = ..." declares x as a global.
				if (sub == "globals" && IsName(first) && Tok(t, 1) == "=")
					m.globals[first] = null;
				// Bracket depth keeps names inside an index out of the declarations. In "Dim a(n),
				// b", n is at depth 1, so only a and b become globals.
				int depth = 0;
				for (int i = 0; i < t.Count; i++)
				{
					string w = Tok(t, i);
					depth += w == "(" ? 1 : w == ")" ? -1 : 0;
					// Inside Sub Globals, a name directly after "dim", or after a comma at depth 0
					// in a Dim statement, is a global.
					if (sub == "globals" && first == "dim" && depth == 0 && IsName(w) && (Tok(t, i - 1) == "dim" || Tok(t, i - 1) == ","))
						m.globals[w] = null;
					// "Dim a(3)" and "a() = ..." make arrays.
					if (IsName(w) && Tok(t, i + 1) == "(" && (Tok(t, i - 1) == "dim" || (Tok(t, i - 1) == "," && first == "dim") || (Tok(t, i + 2) == ")" && !CRunner.htKeyWords.Contains(w))))
						m.arrays[w] = null;
					// For a control keyword, the literal name sits at i + 4 when the count is 2
					// ("kw ( parent , name") and at i + 2 when it is 1. Only a quoted name
					// followed by "," or ")" is recorded, so a computed name is not known at load
					// time.
					if (CRunner.htKeyWords.Contains(w) && htControlArgs.Contains(CRunner.htKeyWords[w]) && Tok(t, i + 1) == "(")
					{
						int pos = i + 2;
						if ((int)htControlArgs[CRunner.htKeyWords[w]] == 2)
							pos = i + 4;
						string name = Tok(t, pos);
						if (name.StartsWith("\"") && (Tok(t, pos + 1) == "," || Tok(t, pos + 1) == ")"))
							AddControlName(m, name.Trim('"').ToLower(CRunner.cul), w.Substring(3));
					}
				}
			}
		}

		private void AddControlName(Module m, string name, string kind)
		{
			// In "other.name", if "other" is a module, the control is recorded in that module
			// under "name"; otherwise the whole dotted name is recorded in the current module.
			int dot = name.IndexOf('.');
			if (dot > -1 && htModules.Contains(name.Substring(0, dot)))
				((Module)htModules[name.Substring(0, dot)]).controls[name.Substring(dot + 1)] = kind;
			else
				m.controls[name] = kind;
		}

		#endregion

		#region Compile

		private void Compile(Module m)
		{
			// One code page per module; each Line of the module points at it.
			CCodePage page = new CCodePage(m.name);
			ArrayList pars = null;
			bool inGlobals = false;
			foreach (Statement st in m.statements)
			{
				// Words runs before the sub check, using the previous sub's parameters and Globals
				// flag; for a sub line it returns early without using them.
				ArrayList words = Words(st, m, pars, inGlobals);
				Word first = (Word)words[0];
				if (first.Value == "sub")
				{
					// Every statement inside a sub runs while that sub's own block is on the
					// stack. So a new sub found with any block open means the previous sub, or a
					// block inside it, was not closed.
					if (blocks.Count > 0)
						throw LoadError(st, "Missing \"end sub\".");
					pars = (ArrayList)m.subs[Tok(st.toks, 1)];
					// Words reads this field to qualify labels as "sub.label".
					sub = Tok(st.toks, 1);
					inGlobals = Tok(st.toks, 1) == "globals";
				}
				else if (blocks.Count == 0)
					throw LoadError(st, "Code outside of a sub.");

				Line line = new Line();
				line.words = words;
				line.text = st.text;
				line.number = st.number;
				line.displayLine = st.number;
				// The index counts across all modules, and every Place and label refers to it.
				line.index = CRunner.lines.Count;
				line.page = page;
				CRunner.lines.Add(line);
				// Blocks runs after the Line is added, because it records line.index and may write
				// a jump level into an earlier opener.
				Blocks(st, line, m);
			}
			if (blocks.Count > 0)
			{
				Block b = (Block)blocks.Peek();
				// The error names the closer that the innermost open block expects and reports the
				// opener's position.
				CRunner.ThrowError("Missing \"" + CRunner.htLoops[b.kind] + "\".", b.line);
			}
		}

		private CException LoadError(Statement st, string message)
		{
			// Tabs are removed from the echoed source text.
			return new CException("Line number: " + st.number + "\r\n\r\n" + st.text.Replace("\t", "") + "\r\nError description: \r\n" + message);
		}

		/// <summary>
		/// Keeps the stack of open blocks and writes the jump tables in CRunner.alGotoWords. Every
		/// place points at the last word the keyword consumes.
		/// </summary>
		private void Blocks(Statement st, Line line, Module m)
		{
			int li = line.index;
			Word first = (Word)line.words[0];
			string v = first.Value;
			// An opener is a key of CRunner.htLoops and its closer the value; a single-line If
			// opens nothing.
			if (v == "sub" || (first.sugMila == Word.SugMila.Shmura && CRunner.htLoops.Contains(v) && (v != "if" || ((Word)line.words[1]).sugMila != Word.SugMila.Klali)))
			{
				Block b = new Block();
				b.kind = v;
				b.line = li;
				blocks.Push(b);
				if (v == "sub")
					CRunner.htSubs.Add(CRunner.FixModuleNames(Tok(st.toks, 1), m.name), new Place(li, 1));
				return;
			}
			// These are Values with their underscores already turned into spaces by Words.
			bool branch = v == "else if" || v == "else" || v == "case";
			if (!branch && !CRunner.htLoops.ContainsValue(v))
			{
				// A line that starts with a general word and is neither a branch nor a closer,
				// such as one starting with "then", is rejected.
				if (first.sugMila == Word.SugMila.Klali)
					throw LoadError(st, "Syntax error.");
				return;
			}
			Block top = blocks.Count > 0 ? (Block)blocks.Peek() : null;
			// A branch or closer needs an open block, and the only closer allowed directly inside
			// a sub is "end sub".
			if (top == null || (top.kind == "sub" && v != "end sub"))
				throw LoadError(st, "Syntax error.");
			// "case" belongs to Select, "else" and "else if" belong to If, and any other closer
			// must equal htLoops[top.kind].
			if (branch ? top.kind != (v == "case" ? "select" : "if") : (string)CRunner.htLoops[top.kind] != v)
				throw LoadError(st, "Missing \"" + CRunner.htLoops[top.kind] + "\".");
			// For If and Select, each branch and the closer add a value and a Place pair. Branches
			// keep the block open.
			if (top.kind == "if" || top.kind == "select")
			{
				top.entries.Add(v);
				top.entries.Add(new Place(li, 0));
				if (branch)
					return;
			}
			blocks.Pop();
			if (top.kind == "sub")
				return;
			// The closer of Do While or Do Until must stand alone on its line.
			if ((top.kind == "do while" || top.kind == "do until") && line.words.Count > 1)
				throw LoadError(st, "Syntax error.");
			// Table layout: when entries exist, a count of entries plus one comes first, then the
			// entries, then the closer's Place. For example, If at index 10, Else at 12 and End If
			// at 14 add 5, "else", (12,0), "end if", (14,0) and (14,0), and the If word gets Level
			// equal to the position of the 5.
			int level = CRunner.alGotoWords.Count;
			if (top.entries.Count > 0)
			{
				CRunner.alGotoWords.Add(top.entries.Count + 1);
				CRunner.alGotoWords.AddRange(top.entries);
			}
			CRunner.alGotoWords.Add(new Place(li, line.words.Count - 1));
			// The opener's first word gets the table's start as its Level and is stored back into
			// the list.
			Line open = (Line)CRunner.lines[top.line];
			Word w = (Word)open.words[0];
			w.Level = level;
			open.words[0] = w;
		}

		/// <summary>
		/// Turns one statement into Words (parser rules in the notes of Word, CConstants and the
		/// keyword classes): kinds and values first, then the flags and levels that depend on the
		/// words around them.
		/// </summary>
		private ArrayList Words(Statement st, Module m, ArrayList pars, bool inGlobals)
		{
			ArrayList t = st.toks;
			ArrayList words = new ArrayList();
			if (Tok(t, 0) == "sub")
			{
				// The sub name word carries minus the parameter count, and array parameters are
				// module-qualified with GlobalParameter, the same keys Name gives arrays.
				ArrayList p = (ArrayList)m.subs[Tok(t, 1)];
				words.Add(new Word(Word.SugMila.Klali, "sub", 0, 0));
				words.Add(new Word(Word.SugMila.noMeaning, CRunner.FixModuleNames(Tok(t, 1), m.name), -p.Count, 0));
				foreach (string par in p)
				{
					if (m.arrays.Contains(par))
						words.Add(new Word(Word.SugMila.noMeaning, CRunner.FixModuleNames(par, m.name), CConstants.GlobalParameter, 0));
					else
						words.Add(new Word(Word.SugMila.noMeaning, par, 0, 0));
				}
				return words;
			}
			// A line that holds only "name:" is a label keyed by module and "sub.name".
			// lines.Count is the index this Line will get, because Compile adds it next.
			if (t.Count == 2 && IsName(Tok(t, 0)) && Tok(t, 1) == ":")
			{
				string label = CRunner.FixModuleNames(sub + "." + Tok(t, 0), m.name);
				CRunner.htLabels[label] = new Place(CRunner.lines.Count, 0);
				words.Add(new Word(Word.SugMila.Tavit, label, 0, 0));
				return words;
			}

			// Each entry is the bracket depth of a control keyword's arguments and the number of
			// name arguments still to mark.
			Stack controlArgs = new Stack();
			int depth = 0;
			for (int i = 0; i < t.Count; i++)
			{
				string tok = (string)t[i];
				string next = Tok(t, i + 1);
				Word w = new Word(Word.SugMila.noMeaning, tok, 0, 0);
				if (tok.StartsWith("\""))
				{
					// Quotes are stripped from the string's value.
					w.sugMila = Word.SugMila.Mahrozet;
					w.Value = tok.Substring(1, tok.Length - 2);
				}
				else if (char.IsDigit(tok[0]) || tok[0] == '.' && tok.Length > 1)
					w.sugMila = Word.SugMila.Mispar;
				else if (!IsName(tok))
				{
					// Brackets and arithmetic signs are Peula, a comma is Klali, comparisons are
					// Klali with KeyWord Condition, and "." stays noMeaning. Any other sign, such
					// as ":" in the middle of a line, is an error.
					switch (tok)
					{
						case "(":
						case ")":
						case "+":
						case "-":
						case "*":
						case "/":
						case "^":
						case "&":
							w.sugMila = Word.SugMila.Peula;
							break;
						case ",":
							w.sugMila = Word.SugMila.Klali;
							break;
						case ".":
							break;
						case "=":
						case "<>":
						case "<":
						case ">":
						case "<=":
						case ">=":
						case "=<":
						case "=>":
							w.sugMila = Word.SugMila.Klali;
							w.KeyWord = CConstants.Condition;
							break;
						default:
							throw LoadError(st, "Unknown word: " + tok);
					}
				}
				else if (Tok(t, i - 1) == "." || Tok(t, i - 1) == "as")
				{
					// A property or method name, or a type name: the keyword or handler reads it.
				}
				else if (tok == "sub" || CRunner.htGeneralKW.Contains(tok.Replace('_', ' ')) || CRunner.htLoops.ContainsValue(tok.Replace('_', ' ')))
				{
					w.sugMila = Word.SugMila.Klali;
					w.Value = tok.Replace('_', ' ');
				}
				else if (tok == "mod")
					w.sugMila = Word.SugMila.Peula;
				else if (tok == "true" || tok == "false")
					w.sugMila = Word.SugMila.Mahrozet;
				else if (tok == "new" && next == "(")
					w.KeyWord = 131;
				else if (CRunner.htConstants.Contains(tok))
				{
					w.Value = ((Constant)CRunner.htConstants[tok]).Value;
					w.sugMila = char.IsLetter(w.Value[0]) ? Word.SugMila.Mahrozet : Word.SugMila.Mispar;
				}
				else if (tok == "cappend" || tok == "cascii")
				{
				}
				else if (CRunner.htKeyWords.Contains(tok))
				{
					w.sugMila = Word.SugMila.Shmura;
					w.KeyWord = (int)CRunner.htKeyWords[tok];
					w.Value = tok.Replace('_', ' ');
					// Empty brackets after a keyword are dropped, so "kw()" compiles like "kw".
					if (next == "(" && Tok(t, i + 2) == ")")
						i += 2;
					else if (w.KeyWord == 26 && IsName(next))
					{
						words.Add(w);
						w = new Word(Word.SugMila.Tavit, CRunner.FixModuleNames(sub + "." + next, m.name), 0, 0);
						i++;
					}
					else if (w.KeyWord == 100 && next == "(" && IsName(Tok(t, i + 2)))
					{
						words.Add(w);
						words.Add(new Word(Word.SugMila.Peula, "(", 0, 0));
						w = new Word(Word.SugMila.Tavit, CRunner.FixModuleNames(sub + "." + Tok(t, i + 2), m.name), 0, 0);
						i += 2;
					}
					else if (htControlArgs.Contains(w.KeyWord) && next == "(")
						controlArgs.Push(new int[] { depth + 1, (int)htControlArgs[w.KeyWord] });
				}
				else
				{
					// A name counts as a statement start when it is first, or follows "then",
					// "else" or "for". next is read again because Name can move i past "module."
					// or "()".
					w = Name(st, m, pars, inGlobals, ref i, words.Count == 0 || Tok(t, i - 1) == "then" || Tok(t, i - 1) == "else" || Tok(t, i - 1) == "for");
					next = Tok(t, i + 1);
				}
				words.Add(w);
				if (tok == "(")
					depth++;
				else if (tok == ")")
					depth--;
				// "Keyword ( parent , name ..." gets keyword 132 and a filler word in front of the
				// control-name arguments.
				if (controlArgs.Count > 0 && (tok == "(" || tok == ",") && depth == ((int[])controlArgs.Peek())[0])
				{
					// The count is decremented after the test. With a count of 2, "(" and the
					// first top-level comma each add the pair, and the second comma pops the
					// entry. So "kw(p, "n", 5)" gets the pair in front of p and in front of "n".
					int[] ca = (int[])controlArgs.Peek();
					if (ca[1]-- > 0)
					{
						words.Add(new Word(Word.SugMila.Shmura, "", 132, 0));
						words.Add(new Word(Word.SugMila.noMeaning, "", 0, 0));
					}
					else
						controlArgs.Pop();
				}
				else if (controlArgs.Count > 0 && tok == ")" && depth < ((int[])controlArgs.Peek())[0])
					controlArgs.Pop();
			}
			Flags(st, words);
			return words;
		}

		/// <summary>
		/// A name that is not a keyword: a sub call, a control or object, an array or a variable,
		/// looked up in its module ("module.name" looks in that module).
		/// </summary>
		private Word Name(Statement st, Module m, ArrayList pars, bool inGlobals, ref int i, bool statementStart)
		{
			ArrayList t = st.toks;
			string name = (string)t[i];
			string written = name;
			Module md = m;
			// "module.name" is looked up in that module, and i moves past the prefix. Parameters
			// are ignored because a parameter of the current sub never names another module's
			// member.
			if (htModules.Contains(name) && Tok(t, i + 1) == "." && IsName(Tok(t, i + 2)))
			{
				md = (Module)htModules[name];
				i += 2;
				name = (string)t[i];
				written = written + "." + name;
				pars = null;
			}
			string key = CRunner.FixModuleNames(name, md.name);
			string next = Tok(t, i + 1);
			// A parameter of the current sub hides a sub or control of the same name.
			bool local = pars != null && pars.Contains(name);
			if (md.subs.Contains(name) && !local)
			{
				// A call to a parameterless sub written with "()" has the brackets dropped.
				if (((ArrayList)md.subs[name]).Count == 0 && next == "(" && Tok(t, i + 2) == ")")
					i += 2;
				return new Word(Word.SugMila.SubCall, key, 0, 0);
			}
			// Arrays are looked up before parameters, so an array parameter resolves to the same
			// module-qualified key as on its sub line.
			if (md.arrays.Contains(name))
				return new Word(Word.SugMila.Mishtane, key, CConstants.Global | CConstants.Array, 0);
			if (md.controls.Contains(name) && !local)
			{
				// FileSearch and DirSearch read their list argument as the control's key.
				if (Tok(t, i - 1) == "(" && (Tok(t, i - 2) == "filesearch" || Tok(t, i - 2) == "dirsearch"))
					return new Word(Word.SugMila.noMeaning, key, 0, 0);
				// A text box, radio button or check box alone stands for its text or checked
				// value, except where AddEvent names it.
				string kind = (string)md.controls[name];
				bool value = (kind == "textbox" || kind == "radiobtn" || kind == "checkbox") && !(Tok(t, i - 1) == "(" && Tok(t, i - 2) == "addevent");
				// The word is a control reference (Pakad) when a property follows, when it is
				// assigned at a statement start, or when it is a value-kind control. Otherwise it
				// is passed as its written name in text. For example, "Button1.Text" is Pakad and
				// "x = Button1" gives the string "button1".
				if (next == "." || (statementStart && next == "=") || value)
					return new Word(Word.SugMila.Pakad, key, 0, 0);
				return new Word(Word.SugMila.Mahrozet, written, 0, 0);
			}
			// Only subs, arrays, controls and keywords may be followed by "(".
			if (next == "(")
				throw LoadError(st, "Unknown word: " + name);
			// Outside a parameter, a declared global, or any name used in Sub Globals of the same
			// module, becomes a module-qualified global.
			if (!local && (md.globals.Contains(name) || (inGlobals && md == m)))
				return new Word(Word.SugMila.Mishtane, key, CConstants.Global, 0);
			// A "module.name" that matches nothing in that module is unknown.
			if (md != m)
				throw LoadError(st, "Unknown word: " + written);
			return new Word(Word.SugMila.Mishtane, name, 0, 0);
		}

		/// <summary>
		/// Sets what depends on neighbouring words: the single-line If marker, bracket levels of
		/// Not and condition groups, Assign on the word that starts a statement, and Immediate on
		/// a value that is a whole expression.
		/// </summary>
		private void Flags(Statement st, ArrayList words)
		{
			Word first = (Word)words[0];
			int then = IndexOf(words, "then", 0);
			// The single-line form is keyword 1 with "then" that is not the last word. For "If a =
			// 1 Then b = 2 Else b = 3", the inserted marker moves "then" to 5 and "else" to 9, so
			// the marker is built with -9 and 5.
			if (first.sugMila == Word.SugMila.Shmura && first.KeyWord == 1 && then > -1 && then < words.Count - 1)
			{
				words.Insert(1, new Word(Word.SugMila.Klali, "", 0, 0));
				then++;
				int els = IndexOf(words, "else", then);
				words[1] = new Word(Word.SugMila.Klali, "", els > -1 ? -els : 0, then);
			}

			// match pairs each "(" with its ")" in both directions; only Peula brackets count, so
			// brackets inside strings are ignored.
			int[] match = new int[words.Count];
			Stack open = new Stack();
			for (int i = 0; i < words.Count; i++)
			{
				Word w = (Word)words[i];
				if (w.sugMila != Word.SugMila.Peula)
					continue;
				if (w.Value == "(")
					open.Push(i);
				else if (w.Value == ")")
				{
					if (open.Count == 0)
						throw LoadError(st, "Missing \"(\".");
					int o = (int)open.Pop();
					match[o] = i;
					match[i] = o;
				}
			}
			if (open.Count > 0)
				throw LoadError(st, "Missing \")\".");

			for (int i = 0; i < words.Count; i++)
			{
				Word w = (Word)words[i];
				Word prev = i > 0 ? (Word)words[i - 1] : new Word();
				// sideStart is true where one side of a condition begins: the start of a
				// condition, after And or Or, or just inside a bracket that opens a condition
				// group or follows keyword 96.
				bool sideStart = i > 0 && (IsCondition(first, prev, i) || prev.Value == "and" || prev.Value == "or"
					|| (prev.Value == "(" && (prev.KeyWord == CConstants.ConditionOpener || IsNot(words, i - 2))));
				if (w.Value == "(" && w.sugMila == Word.SugMila.Peula)
				{
					// A "(" after keyword 96 gets minus the index of its ")" as Level; for a "("
					// at 3 closed at 7, Level is -7.
					if (IsNot(words, i - 1))
						w.Level = -match[i];
					else if (sideStart && GroupIsCondition(words, i, match[i]))
					{
						w.KeyWord = CConstants.ConditionOpener;
						w.Level = -match[i];
					}
				}
				// At a statement start, a variable is an assignment target, as in "For i = 1 To
				// 10". A control is a target only when AssignsOrCalls holds.
				bool start = i == 0 || prev.Value == "then" || prev.Value == "else" || (prev.Value == "for" && prev.sugMila == Word.SugMila.Shmura);
				if (start && (w.sugMila == Word.SugMila.Mishtane || (w.sugMila == Word.SugMila.Pakad && AssignsOrCalls(words, i))))
					w.KeyWord |= CConstants.Assign;
				else if (!start && i > 0 && IsValue(w) && EndsValue(words, i + 1)
					&& (prev.Value == "(" || prev.sugMila == Word.SugMila.Klali || (prev.sugMila == Word.SugMila.Shmura && prev.KeyWord <= 4) || prev.KeyWord == 25 && prev.sugMila == Word.SugMila.Shmura))
					w.KeyWord |= CConstants.Immediate;
				words[i] = w;
			}
		}

		private static int IndexOf(ArrayList words, string value, int from)
		{
			// Only Klali words match, so a string whose text is "then" is never found.
			for (int i = from; i < words.Count; i++)
				if (((Word)words[i]).Value == value && ((Word)words[i]).sugMila == Word.SugMila.Klali)
					return i;
			return -1;
		}

		private static bool IsNot(ArrayList words, int i)
		{
			// The bounds check makes i - 1 or i - 2 at the start of the list read as false.
			return i >= 0 && ((Word)words[i]).sugMila == Word.SugMila.Shmura && ((Word)words[i]).KeyWord == 96;
		}

		/// <summary>
		/// Whether word i starts the condition of If, Else If, Do While, Do Until or Loop While/Until.
		/// </summary>
		private static bool IsCondition(Word first, Word prev, int i)
		{
			// At word 1, a condition starts after keywords 1, 3 or 4, or after "else if". At word
			// 2, it starts after the marker of a single-line If, or after "loop" and its following
			// word.
			if (i == 1)
				return (first.sugMila == Word.SugMila.Shmura && first.KeyWord >= 1 && first.KeyWord <= 4 && first.KeyWord != 2) || first.Value == "else if";
			if (i == 2 && first.sugMila == Word.SugMila.Shmura && first.KeyWord == 1)
				return prev.sugMila == Word.SugMila.Klali;
			return i == 2 && first.Value == "loop";
		}

		/// <summary>
		/// Whether the brackets from o to c hold a comparison, And or Or of their own.
		/// </summary>
		private static bool GroupIsCondition(ArrayList words, int o, int c)
		{
			// Only the group's own top level counts. In "(a + (b = c))" the "=" is at depth 1, so
			// the outer group is not a condition.
			int depth = 0;
			for (int i = o + 1; i < c; i++)
			{
				Word w = (Word)words[i];
				if (w.sugMila == Word.SugMila.Peula && w.Value == "(")
					depth++;
				else if (w.sugMila == Word.SugMila.Peula && w.Value == ")")
					depth--;
				else if (depth == 0 && (w.KeyWord == CConstants.Condition || w.Value == "and" || w.Value == "or"))
					return true;
			}
			return false;
		}

		private static bool IsValue(Word w)
		{
			// Array variables are excluded because an index follows them.
			return w.sugMila == Word.SugMila.Mahrozet || w.sugMila == Word.SugMila.Mispar
				|| (w.sugMila == Word.SugMila.Mishtane && (w.KeyWord & CConstants.Array) == 0);
		}

		private static bool EndsValue(ArrayList words, int i)
		{
			// The end of the line counts as the end of a value.
			if (i >= words.Count)
				return true;
			Word w = (Word)words[i];
			return w.sugMila == Word.SugMila.Klali || (w.sugMila == Word.SugMila.Peula && w.Value == ")");
		}

		/// <summary>
		/// A control word at the start of a statement assigns or calls when its property (or the
		/// default one) is followed by "=" or "(".
		/// </summary>
		private static bool AssignsOrCalls(ArrayList words, int i)
		{
			// The ".property" pair is skipped. "Button1.Text = x" finds "=" three words on, while
			// "Button1.Focus" alone returns false.
			int after = i + 1;
			if (after < words.Count && ((Word)words[after]).Value == ".")
				after += 2;
			if (after >= words.Count)
				return false;
			string v = ((Word)words[after]).Value;
			return v == "=" || v == "(";
		}

		#endregion

		#region Designer entries

		/// <summary>
		/// Splits a designer entry "module Type Name key=value ..." into lower-case keys; a value
		/// may be quoted.
		/// </summary>
		private static Hashtable Properties(string s)
		{
			// Words are split on whitespace. A quoted part may contain spaces and loses its
			// quotes, and an unclosed quote runs to the end. For example, 'main Label L1 text="Hi
			// there"' gives the key text with value "Hi there".
			Hashtable p = new Hashtable();
			ArrayList parts = new ArrayList();
			int i = 0;
			while (i < s.Length)
			{
				if (char.IsWhiteSpace(s[i]))
				{
					i++;
					continue;
				}
				StringBuilder sb = new StringBuilder();
				while (i < s.Length && !char.IsWhiteSpace(s[i]))
				{
					if (s[i] == '"')
					{
						int end = s.IndexOf('"', i + 1);
						if (end == -1)
							end = s.Length;
						sb.Append(s, i + 1, end - i - 1);
						i = end + 1;
					}
					else
						sb.Append(s[i++]);
				}
				parts.Add(sb.ToString());
			}
			// An entry with fewer than three words throws here. Keys are lower-cased but values
			// keep their case; a part without "=" or starting with "=" is ignored, and a repeated
			// key keeps its last value.
			p["module"] = parts[0];
			p["type"] = ((string)parts[1]).ToLower(CRunner.cul);
			p["name"] = CRunner.FixModuleNames(((string)parts[2]).ToLower(CRunner.cul), (string)parts[0]);
			for (int j = 3; j < parts.Count; j++)
			{
				string part = (string)parts[j];
				int eq = part.IndexOf('=');
				if (eq > 0)
					p[part.Substring(0, eq).ToLower(CRunner.cul)] = part.Substring(eq + 1);
			}
			return p;
		}

		private static string Str(Hashtable p, string key, string def)
		{
			return p.Contains(key) ? (string)p[key] : def;
		}

		private static int Int(Hashtable p, string key, int def)
		{
			// The value is parsed as a double and truncated, so "10.7" gives 10.
			return p.Contains(key) ? (int)double.Parse((string)p[key], CRunner.cul) : def;
		}

		private static bool Bool(Hashtable p, string key, bool def)
		{
			// bool.Parse ignores case, so "True" and "false" are both accepted; any other text
			// throws.
			return p.Contains(key) ? bool.Parse((string)p[key]) : def;
		}

		private static float Float(Hashtable p, string key)
		{
			// The font size is 9 when the key is absent.
			return p.Contains(key) ? float.Parse((string)p[key], CRunner.cul) : 9;
		}

		private static Color Col(Hashtable p, string key, Color def)
		{
			return p.Contains(key) ? CRunner.getColorFromString(((string)p[key]).ToLower(CRunner.cul)) : def;
		}

		private static string Parent(Hashtable p)
		{
			// The parent is module-qualified, and an absent parent is passed on as "".
			return CRunner.FixRuntimeControlName(Str(p, "parent", "").ToLower(CRunner.cul), (string)p["module"]);
		}

		private static string[] List(Hashtable p, string key)
		{
			string s = Str(p, key, "");
			// An absent or empty value gives an empty array; "a|b|" gives "a", "b" and "".
			return s.Length == 0 ? new string[0] : s.Split('|');
		}

		/// <summary>
		/// The place and look that most controls share.
		/// </summary>
		private static void Common(Hashtable p, out string parent, out string name, out int left, out int top, out int width, out int height, out Color backColor, out bool enabled, out bool visible)
		{
			// Defaults are position 0,0, size 100 by 20, SystemColors.Window as background, and
			// enabled and visible.
			parent = Parent(p);
			name = (string)p["name"];
			left = Int(p, "left", 0);
			top = Int(p, "top", 0);
			width = Int(p, "width", 100);
			height = Int(p, "height", 20);
			backColor = Col(p, "color", SystemColors.Window);
			enabled = Bool(p, "enabled", true);
			visible = Bool(p, "visible", true);
		}

		public static void FormGetProperties(string s, out string name, out string displayName, out string backPic, out Color color)
		{
			Hashtable p = Properties(s);
			// A form reads no position; its colour defaults to white.
			name = (string)p["name"];
			displayName = Str(p, "text", "");
			backPic = Str(p, "image", "");
			color = Col(p, "color", Color.White);
		}

		public static void TableGetProperties(string s, out string parent, out string name, out int left, out int top, out int width, out int height, out string text, out Color backColor, out Color foreColor, out bool enabled, out bool visible, out float fontSize)
		{
			Hashtable p = Properties(s);
			Common(p, out parent, out name, out left, out top, out width, out height, out backColor, out enabled, out visible);
			text = Str(p, "text", "");
			foreColor = Col(p, "fontcolor", Color.Black);
			fontSize = Float(p, "fontsize");
		}

		public static void DateTimeGetProperties(string s, out string parent, out string name, out int left, out int top, out int width, out int height, out string format, out Color backColor, out Color foreColor, out bool enabled, out bool visible, out float fontSize)
		{
			Hashtable p = Properties(s);
			Common(p, out parent, out name, out left, out top, out width, out height, out backColor, out enabled, out visible);
			format = Str(p, "format", "");
			foreColor = Col(p, "fontcolor", Color.Black);
			fontSize = Float(p, "fontsize");
		}

		public static void ArrayListGetProperties(string s, out string parent, out string name, out int index, out int x, out int y, out int width)
		{
			Hashtable p = Properties(s);
			// The parent is taken as written, without module qualification; index is always 0 and
			// width defaults to 0.
			parent = Str(p, "parent", "");
			name = (string)p["name"];
			index = 0;
			x = Int(p, "left", 0);
			y = Int(p, "top", 0);
			width = Int(p, "width", 0);
		}

		public static void ImageGetProperties(string s, out string parent, out string name, out int x, out int y, out int width, out int height, out string imageMode, out string picFile, out Color backColor, out bool enabled, out bool visible)
		{
			Hashtable p = Properties(s);
			Common(p, out parent, out name, out x, out y, out width, out height, out backColor, out enabled, out visible);
			// The mode is passed on as text, defaulting to "cNormalImage".
			imageMode = Str(p, "mode", "cNormalImage");
			picFile = Str(p, "image", "");
		}

		public static void ImageButtonGetProperties(string s, out string parent, out string name, out int x, out int y, out int width, out int height, out string text, out Color backColor, out Color foreColor, out string imageMode, out string picFile, out bool transparent, out bool enabled, out bool visible, out float fontSize)
		{
			Hashtable p = Properties(s);
			Common(p, out parent, out name, out x, out y, out width, out height, out backColor, out enabled, out visible);
			text = Str(p, "text", "");
			foreColor = Col(p, "fontcolor", Color.Black);
			imageMode = Str(p, "mode", "cNormalImage");
			picFile = Str(p, "image", "");
			transparent = Bool(p, "transparent", false);
			fontSize = Float(p, "fontsize");
		}

		public static void ImageListGetProperties(string s, out string parent, out string name, out int left, out int top, out int width, out int height, out string[] list)
		{
			Hashtable p = Properties(s);
			Color backColor;
			bool enabled, visible;
			// Background, enabled and visible are read but not returned.
			Common(p, out parent, out name, out left, out top, out width, out height, out backColor, out enabled, out visible);
			list = List(p, "images");
		}

		public static void LabelGetProperties(string s, out string parent, out string name, out int left, out int top, out int width, out int height, out string text, out Color backColor, out Color foreColor, out bool enabled, out bool visible, out float fontSize, out bool transparent)
		{
			Hashtable p = Properties(s);
			Common(p, out parent, out name, out left, out top, out width, out height, out backColor, out enabled, out visible);
			text = Str(p, "text", "");
			foreColor = Col(p, "fontcolor", Color.Black);
			fontSize = Float(p, "fontsize");
			transparent = Bool(p, "transparent", false);
		}

		public static void ListBoxGetProperties(string s, out string parent, out string name, out int left, out int top, out int width, out int height, out string text, out Color backColor, out Color foreColor, out bool enabled, out bool visible, out string[] items, out float fontSize)
		{
			Hashtable p = Properties(s);
			Common(p, out parent, out name, out left, out top, out width, out height, out backColor, out enabled, out visible);
			text = Str(p, "text", "");
			foreColor = Col(p, "fontcolor", Color.Black);
			items = List(p, "items");
			fontSize = Float(p, "fontsize");
		}

		public static void MenuGetProperties(string s, out string parent, out string name, out string text, out bool enabled, out bool isChecked)
		{
			Hashtable p = Properties(s);
			// A menu has no position or size; checked defaults to false.
			parent = Parent(p);
			name = (string)p["name"];
			text = Str(p, "text", "");
			enabled = Bool(p, "enabled", true);
			isChecked = Bool(p, "checked", false);
		}

		public static void NumUpDownGetProperties(string s, out string parent, out string name, out int left, out int top, out int width, out int value, out int maximum, out Color backColor, out bool enabled, out bool visible)
		{
			Hashtable p = Properties(s);
			int height;
			// Height is read but not returned; value defaults to 0 and maximum to 100.
			Common(p, out parent, out name, out left, out top, out width, out height, out backColor, out enabled, out visible);
			value = Int(p, "value", 0);
			maximum = Int(p, "maximum", 100);
		}

		public static void OpenDialogGetProperties(string s, out string className, out string name, out int left, out int top, out string filter)
		{
			Hashtable p = Properties(s);
			// className is the entry's type word, lower-cased.
			className = (string)p["type"];
			name = (string)p["name"];
			left = Int(p, "left", 0);
			top = Int(p, "top", 0);
			filter = Str(p, "filter", "All files|*.*");
		}

		public static void PanelGetProperties(string s, out string parent, out string name, out int left, out int top, out int width, out int height, out Color backColor, out bool enabled, out bool visible)
		{
			Common(Properties(s), out parent, out name, out left, out top, out width, out height, out backColor, out enabled, out visible);
		}

		public static void RadioBtnGetProperties(string s, out string parent, out string name, out int left, out int top, out int width, out int height, out string text, out Color backColor, out Color foreColor, out bool enabled, out bool visible, out bool isChecked, out float fontSize)
		{
			Hashtable p = Properties(s);
			Common(p, out parent, out name, out left, out top, out width, out height, out backColor, out enabled, out visible);
			text = Str(p, "text", "");
			foreColor = Col(p, "fontcolor", Color.Black);
			isChecked = Bool(p, "checked", false);
			fontSize = Float(p, "fontsize");
		}

		public static void TimerGetProperties(string s, out string parent, out string name, out int left, out int top, out string interval)
		{
			Hashtable p = Properties(s);
			// The parent is taken as written, and the interval stays text with a default of "100".
			parent = Str(p, "parent", "");
			name = (string)p["name"];
			left = Int(p, "left", 0);
			top = Int(p, "top", 0);
			interval = Str(p, "interval", "100");
		}

		public static void TextBoxGetProperties(string s, out string parent, out string name, out int left, out int top, out int width, out int height, out string text, out Color backColor, out Color foreColor, out bool enabled, out bool visible, out bool multiline, out float fontSize)
		{
			Hashtable p = Properties(s);
			Common(p, out parent, out name, out left, out top, out width, out height, out backColor, out enabled, out visible);
			text = Str(p, "text", "");
			foreColor = Col(p, "fontcolor", Color.Black);
			// Multiline defaults to false when the key is absent.
			multiline = Bool(p, "multiline", false);
			fontSize = Float(p, "fontsize");
		}

		#endregion
	}
}
