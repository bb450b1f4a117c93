/*
 * Gives scripts text boxes backed by CEnhancedTextBox. A box comes from a script statement
 * (addTextBox), whose arguments are evaluated in order through CRunner.RunCode, or from a designer
 * descriptor (ShortAdd). Each box is registered under its lowercased name in CRunner.htControls,
 * placed in its parent control's Controls and wired to events. Property resolves a property name,
 * hands shared properties to CRunner.SharedProperties and handles the box-specific ones itself.
 * KeyPress, GotFocus and LostFocus run the script subs "<name>_keypress", "<name>_gotfocus" and
 * "<name>_lostfocus".
 */
namespace Dbasic.Controls
{
	using System;
	using System.Collections;
	using System.Drawing;

	public class CtextBox : CControls
	{
		public CtextBox(CRunner CRunner) : base(CRunner)
		{
		}

		protected override MethodReturn Property(	string name, Place place, bool assign,
													ref Locals locals)
		{
			string propName;
			RunReturn rr;
			WrapControl wrapControl = (WrapControl) CRunner.htControls[name];
			Dbasic.EnhancedControls.CEnhancedTextBox me = (Dbasic.EnhancedControls.CEnhancedTextBox) wrapControl.control;
			// A box name with no following word, or not followed by ".", stands for its text
			// property; otherwise the dot is skipped and the next word is the property name.
			if (CRunner.CheckNextWord(place))
			{
				Word w = CRunner.nextWord(false, ref place);
				if (w.Value != ".")
				{
					propName = "text";
				}
				else
				{
					place.WordI++;
					Word word = CRunner.nextWord(true, ref place);
					propName = word.Value;
				}
			}
			else
			{
				propName = "text";
			}
	
			if (assign)
				place.WordI++;
	
			// Shared properties are checked first, so a name listed there never reaches the
			// switch; text has no case below and gets an answer only if that table lists it.
			if (CRunner.htSharedProperties.Contains(propName))
			{
				return CRunner.SharedProperties(me, propName, ref place, assign, ref locals);
			}

			switch (propName)
			{
				case "multiline":
					if (assign)
					{
						rr = CRunner.RunCode(place, true, true, ref locals);
						place = rr.place;
						me.Multiline = bool.Parse(rr.vString);
						// Turning multiline on also shows a vertical scroll bar, and turning it
						// off removes scroll bars.
						if (me.Multiline) me.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
						else me.ScrollBars = System.Windows.Forms.ScrollBars.None;
						return new MethodReturn(place);
					}
					else
					{
						return new MethodReturn(place, me.Multiline.ToString(CRunner.cul).ToLower(CRunner.cul), 0);
					}
				// An action, not a value: it runs whether or not the statement is an assignment,
				// and it returns nothing.
				case "scrolltocaret":
					me.ScrollToCaret();
					return new MethodReturn(place);
				case "selectionstart":
					if (assign)
					{
						rr = CRunner.RunCode(place, false, true, ref locals);
						place = rr.place;
						// Numeric values are truncated to int, so 3.7 sets 3.
						me.SelectionStart = (int) rr.vDouble;
						return new MethodReturn(place);
					}
					else
					{
						return new MethodReturn(place, me.SelectionStart.ToString(CRunner.cul), 0);
					}		
				case "selectionlength":
					if (assign)
					{
						rr = CRunner.RunCode(place, false, true, ref locals);
						place = rr.place;
						me.SelectionLength = (int) rr.vDouble;
						return new MethodReturn(place);
					}
					else
					{
						return new MethodReturn(place, me.SelectionLength.ToString(CRunner.cul), 0);
					}	
				// Sets the flag that KeyPress copies into e.Handled once the keypress sub returns,
				// so the typed character is discarded. KeyPress clears the flag first, so it
				// covers only the current key.
				case "ignorekey":
					me.handled = true;
					return new MethodReturn(place);
			}
			return new MethodReturn(place);
		}

		public MethodReturn addTextBox(Place place, ref Locals locals)
		{
			Color color = Color.Black;
			place.WordI++;

			string name; 
			int left, top, width, height;
			string parent;
			Dbasic.EnhancedControls.CEnhancedTextBox txt;

			Word wParent = CRunner.nextWord(false, ref place);
			// A parent given as an immediate word that already names a control is taken literally
			// and lowercased; anything else is evaluated as a string expression.
			if ((wParent.KeyWord & Dbasic.Other.CConstants.Immediate) == Dbasic.Other.CConstants.Immediate &&
				CRunner.htControls.Contains(wParent.Value.ToLower(CRunner.cul)))
			{
				// Is an immediate control.
				parent = CRunner.nextWord(true, ref place).Value.ToLower(CRunner.cul);
			}
			else
			{
				RunReturn rr = CRunner.RunCode(place, true, true, ref locals);
				place = rr.place;
				parent = rr.vString.ToLower(CRunner.cul);
			}
			// Arguments come in the order parent, name, left, top, width, height, text, with one
			// word skipped after each of them, including the last.
			place.WordI++;

			RunReturn rrName = CRunner.RunCode(place, true, true, ref locals);
			place = rrName.place;
			name = rrName.vString.ToLower(CRunner.cul);
			place.WordI++;

			RunReturn rrLeft = CRunner.RunCode(place, false, true, ref locals);
			place = rrLeft.place;
			left = (int) rrLeft.vDouble;
			place.WordI++;

			RunReturn rrTop = CRunner.RunCode(place, false, true, ref locals);
			place = rrTop.place;
			top = (int) rrTop.vDouble;
			place.WordI++;

			RunReturn rrWidth = CRunner.RunCode(place, false, true, ref locals);
			place = rrWidth.place;
			width = (int) rrWidth.vDouble;
			place.WordI++;

			RunReturn rrHeight = CRunner.RunCode(place, false, true, ref locals);
			place = rrHeight.place;
			height = (int) rrHeight.vDouble;
			place.WordI++;

			RunReturn rrText = CRunner.RunCode(place, true, true, ref locals);
			place = rrText.place;
			string text = rrText.vString;

			Color backColor = Color.FromArgb(255,255,255);
			place.WordI++;

			txt = new Dbasic.EnhancedControls.CEnhancedTextBox();
			txt.name = name;
			txt.Left = left;
			txt.Top = top;
			txt.Height = height;
			txt.Width = width;
			txt.Text = text;
			txt.BackColor = backColor;
			txt.ForeColor = color;
			txt.Visible = true;
			// An unknown parent gives null from the table, so this line throws before the box is
			// registered.
			System.Windows.Forms.Control con = (System.Windows.Forms.Control)((WrapControl) CRunner.htControls[parent]).control;
			// Hashtable.Add throws on a duplicate name, before the box is added to its parent.
			CRunner.htControls.Add(name, new WrapControl(txt, this));
			con.Controls.Add(txt);
			AddEvents(txt);
			return new MethodReturn(place);
		}

		private void AddEvents(Dbasic.EnhancedControls.CEnhancedTextBox txt)
		{
			// Each handler is attached only if its sub exists when the box is created;
			// AddRunTimeEvent attaches handlers later by event name.
			if (CRunner.htSubs.Contains(txt.name + "_keypress"))
			{
				txt.KeyPress += new System.Windows.Forms.KeyPressEventHandler(KeyPress);
			}
			if (CRunner.htSubs.Contains(txt.name + "_gotfocus"))
			{
				txt.GotFocus += new System.EventHandler(GotFocus);
			}
			if (CRunner.htSubs.Contains(txt.name + "_lostfocus"))
			{
				txt.LostFocus += new System.EventHandler(LostFocus);
			}
		}

		public override void AddRunTimeEvent(object sender, string eventName)
		{
			Dbasic.EnhancedControls.CEnhancedTextBox txt = (Dbasic.EnhancedControls.CEnhancedTextBox) sender;
			switch (eventName)
			{
				case "keypress":
					txt.KeyPress += new System.Windows.Forms.KeyPressEventHandler(KeyPress);
					break;
				case "gotfocus":
					txt.GotFocus += new System.EventHandler(GotFocus);
					break;
				case "lostfocus":
					txt.LostFocus += new System.EventHandler(LostFocus);
					break;
			}
		}

		private void KeyPress(
			object sender,
			System.Windows.Forms.KeyPressEventArgs e)
		{
			Dbasic.EnhancedControls.CEnhancedTextBox txt = (Dbasic.EnhancedControls.CEnhancedTextBox) sender;
			txt.handled = false;
			Place place = (Place) CRunner.htSubs[txt.name + "_keypress"];
			Hashtable parameters = new Hashtable();
			parameters.Add("sender", txt.name);
			// The word at index 2 of the sub's opening line becomes the name of the parameter that
			// receives the typed character, next to sender.
			parameters.Add(((Word) ((Line) CRunner.lines[place.LineI]).words[2]).Value, e.KeyChar.ToString(CRunner.cul));
			CRunner.StartSub(place, parameters);
			if (txt.handled)
			{
				// Only a true flag is copied; otherwise e.Handled is left as it was.
				e.Handled = txt.handled;
			}
		}

		private void GotFocus(
			object sender,
			System.EventArgs e)
		{
			Dbasic.EnhancedControls.CEnhancedTextBox txt = (Dbasic.EnhancedControls.CEnhancedTextBox) sender;
			Place place = (Place) CRunner.htSubs[txt.name + "_gotfocus"];
			Hashtable parameters = new Hashtable();
			parameters.Add("sender", txt.name);
			CRunner.StartSub(place, parameters);
		}

		private void LostFocus(
			object sender,
			System.EventArgs e)
		{
			Dbasic.EnhancedControls.CEnhancedTextBox txt = (Dbasic.EnhancedControls.CEnhancedTextBox) sender;
			Place place = (Place) CRunner.htSubs[txt.name + "_lostfocus"];
			Hashtable parameters = new Hashtable();
			parameters.Add("sender", txt.name);
			CRunner.StartSub(place, parameters);
		}

		public override void ShortAdd(string s)
		{
			Dbasic.EnhancedControls.CEnhancedTextBox txt =
				new Dbasic.EnhancedControls.CEnhancedTextBox();
			int left, top, width, height;
			string parent, name, text;
			Color backColor, foreColor;
			bool enabled, visible;
			bool multiline;
			float fontSize;
			CBuildDesigner.TextBoxGetProperties(s, out parent, out name, out left, out top,
				out width, out height, out text, out backColor, out foreColor,
				out enabled, out visible, out multiline, out fontSize);
			txt.name = name.ToLower(CRunner.cul);
			txt.Left = left;
			txt.Top = top;
			txt.Width = width;
			txt.Height = height;
			txt.Text = text;
			txt.BackColor = backColor;
			txt.ForeColor = foreColor;
			txt.Enabled = enabled;
			txt.Visible = visible;
			txt.Multiline = multiline;
			if (multiline) txt.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			// The font keeps its name and style and takes the size from the descriptor.
			txt.Font = new Font(txt.Font.Name, fontSize, txt.Font.Style);
			// Unlike addTextBox, this registers the box before looking up its parent, so an
			// unknown parent leaves the name taken in htControls.
			CRunner.htControls.Add(txt.name, new WrapControl(txt, this));
			System.Windows.Forms.Control con = (System.Windows.Forms.Control)((WrapControl) CRunner.htControls[parent]).control;
			con.Controls.Add(txt);
			AddEvents(txt);
		}
	}
}
