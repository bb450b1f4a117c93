using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Dbasic.EnhancedControls;
using Dbasic.Other;

namespace Dbasic.Controls
{
	/// <summary>
	/// Script-side handler for combo boxes; its item methods and events are those of list boxes.
	/// </summary>
	public class CCombo : CControls
	{
		// Cleared around changes to the item list, so a selection that shifts as a side effect
		// does not run the script sub.
		private bool selectionEvent = true;

		public CCombo(CRunner CRunner) : base(CRunner)
		{
		}

		protected override MethodReturn Property(string name, Place place, bool assign, ref Locals locals)
		{
			WrapControl wc = (WrapControl)CRunner.htControls[name];
			CEnhancedCombo cmb = (CEnhancedCombo)wc.control;
			place.WordI++;
			Word word = CRunner.nextWord(true, ref place);
			string propertyName = word.Value;
			if (assign)
			{
				place.WordI++;//Move past the "="
			}
			RunReturn rr;
			switch (propertyName)
			{
				case "add":
					CheckBracket(place);
					rr = CRunner.RunCode(place, true, true, ref locals);
					place = rr.place;
					place.WordI++;//Move past the ")".
					cmb.Items.Add(rr.vString);
					return new MethodReturn(place);
				case "insert":
					CheckBracket(place);
					rr = CRunner.RunCode(place, false, true, ref locals);
					place = rr.place;
					place.WordI++;//Move past the ",".
					int insertIndex = (int)rr.vDouble;
					rr = CRunner.RunCode(place, true, true, ref locals);
					place = rr.place;
					place.WordI++;//Move past the ")".
					cmb.Items.Insert(insertIndex, rr.vString);
					return new MethodReturn(place);
				case "count":
					return new MethodReturn(place, cmb.Items.Count.ToString(CRunner.cul), 0);
				case "removeat":
					CheckBracket(place);
					rr = CRunner.RunCode(place, false, true, ref locals);
					place = rr.place;
					place.WordI++;
					selectionEvent = false;
					cmb.Items.RemoveAt((int)rr.vDouble);
					selectionEvent = true;
					return new MethodReturn(place);
				case "remove":
					CheckBracket(place);
					rr = CRunner.RunCode(place, true, true, ref locals);
					place = rr.place;
					place.WordI++;
					selectionEvent = false;
					cmb.Items.Remove(rr.vString);
					selectionEvent = true;
					return new MethodReturn(place);
				case "selectedindex":
					if (assign)
					{
						rr = CRunner.RunCode(place, false, true, ref locals);
						place = rr.place;
						// Setting the index runs the selection sub if one is attached; -1 clears it.
						cmb.SelectedIndex = (int)rr.vDouble;
						return new MethodReturn(place);
					}
					return new MethodReturn(place, cmb.SelectedIndex.ToString(CRunner.cul), 0);
				case "clear":
					selectionEvent = false;
					cmb.Items.Clear();
					selectionEvent = true;
					return new MethodReturn(place);
				// When assigning, the index is read first, then the ")" and "=" are skipped before
				// the value; when reading, place steps over "(" first.
				case "item":
					if (assign)
					{
						rr = CRunner.RunCode(place, false, true, ref locals);
						place = rr.place;
						int index = (int)rr.vDouble;
						place.WordI++;//Move past the ")".
						place.WordI++;//Move past the "=".
						rr = CRunner.RunCode(place, true, true, ref locals);
						place = rr.place;
						selectionEvent = false;
						cmb.Items[index] = rr.vString;
						selectionEvent = true;
						return new MethodReturn(place);
					}
					place.WordI++;
					rr = CRunner.RunCode(place, false, true, ref locals);
					place = rr.place;
					int itemIndex = (int)rr.vDouble;
					place.WordI++;//Move past the ")".
					return new MethodReturn(place, cmb.Items[itemIndex].ToString(), 0);
			}
			if (CRunner.htSharedProperties.Contains(propertyName))
			{
				return CRunner.SharedProperties(cmb, propertyName, ref place, assign, ref locals);
			}
			return new MethodReturn(place);
		}

		private void CheckBracket(Place place)
		{
			if (CRunner.GetWord(place.LineI, place.WordI).Value != "(")
			{
				CRunner.ThrowError("Missing \"(\".", place.LineI);
			}
		}

		/// <summary>
		/// The arguments are parent, name, left, top, width and height, as for a list box.
		/// </summary>
		public MethodReturn addCombo(Place place, ref Locals locals)
		{
			string parentName, name;
			int left, top, width, height;
			place = ReadAddArguments(place, ref locals, out parentName, out name, out left, out top, out width, out height);
			place.WordI++;//Move past the ")".

			CEnhancedCombo cmb = new CEnhancedCombo();
			cmb.name = name;
			cmb.Left = left;
			cmb.Top = top;
			cmb.Width = width;
			cmb.Height = height;
			cmb.BackColor = Color.White;
			cmb.ForeColor = Color.Black;
			cmb.Visible = true;
			// The parent must already be registered; a duplicate name throws.
			Control parent = (Control)((WrapControl)CRunner.htControls[parentName]).control;
			CRunner.htControls.Add(name, new WrapControl(cmb, this));
			parent.Controls.Add(cmb);
			AddEvents(cmb);
			return new MethodReturn(place);
		}

		/// <summary>
		/// A handler is attached only when the script has the sub named name_event.
		/// </summary>
		private void AddEvents(CEnhancedCombo cmb)
		{
			if (CRunner.htSubs.Contains(cmb.name + "_selectionchanged"))
			{
				cmb.SelectedIndexChanged += new EventHandler(SelectedIndexChanged);
			}
			if (CRunner.htSubs.Contains(cmb.name + "_gotfocus"))
			{
				cmb.GotFocus += new EventHandler(GotFocus);
			}
			if (CRunner.htSubs.Contains(cmb.name + "_lostfocus"))
			{
				cmb.LostFocus += new EventHandler(LostFocus);
			}
		}

		/// <summary>
		/// The sub gets sender plus its first two declared parameters: the index and the item
		/// text, or "" when nothing is selected.
		/// </summary>
		private void SelectedIndexChanged(object sender, EventArgs e)
		{
			if (!selectionEvent)
			{
				return;
			}
			CEnhancedCombo cmb = (CEnhancedCombo)sender;
			Place place = (Place)CRunner.htSubs[cmb.name + "_selectionchanged"];
			Line line = (Line)CRunner.lines[place.LineI];
			Hashtable parameters = new Hashtable();
			parameters.Add("sender", cmb.name);
			parameters.Add(((Word)line.words[2]).Value, cmb.SelectedIndex.ToString(CRunner.cul));
			parameters.Add(((Word)line.words[3]).Value, cmb.SelectedIndex >= 0 ? cmb.SelectedItem.ToString() : "");
			CRunner.StartSub(place, parameters);
		}

		private void GotFocus(object sender, EventArgs e)
		{
			RunSub((CEnhancedCombo)sender, "_gotfocus");
		}

		private void LostFocus(object sender, EventArgs e)
		{
			RunSub((CEnhancedCombo)sender, "_lostfocus");
		}

		private void RunSub(CEnhancedCombo cmb, string eventName)
		{
			Place place = (Place)CRunner.htSubs[cmb.name + eventName];
			Hashtable parameters = new Hashtable();
			parameters.Add("sender", cmb.name);
			CRunner.StartSub(place, parameters);
		}

		public override void AddRunTimeEvent(object sender, string eventName)
		{
			CEnhancedCombo cmb = (CEnhancedCombo)sender;
			switch (eventName)
			{
				case "selectionchanged":
					cmb.SelectedIndexChanged += new EventHandler(SelectedIndexChanged);
					break;
				case "gotfocus":
					cmb.GotFocus += new EventHandler(GotFocus);
					break;
				case "lostfocus":
					cmb.LostFocus += new EventHandler(LostFocus);
					break;
			}
		}

		/// <summary>
		/// Builds a combo box from its designer entry, which has the fields of a list box's, and
		/// fills it with the stored items.
		/// </summary>
		public override void ShortAdd(string s)
		{
			CEnhancedCombo cmb = new CEnhancedCombo();
			string parent, name, text;
			int left, top, width, height;
			Color backColor, foreColor;
			bool enabled, visible;
			string[] items;
			float size;
			CBuildDesigner.ListBoxGetProperties(s, out parent, out name, out left, out top, out width, out height, out text, out backColor, out foreColor, out enabled, out visible, out items, out size);
			cmb.name = name.ToLower(CRunner.cul);
			cmb.Left = left;
			cmb.Top = top;
			cmb.Width = width;
			cmb.Height = height;
			cmb.BackColor = backColor;
			cmb.ForeColor = foreColor;
			cmb.Enabled = enabled;
			cmb.Visible = visible;
			cmb.Font = new Font(cmb.Font.Name, size, cmb.Font.Style);
			foreach (string item in items)
			{
				cmb.Items.Add(item);
			}
			cmb.Text = text;
			CRunner.htControls.Add(cmb.name, new WrapControl(cmb, this));
			Control cmbParent = (Control)((WrapControl)CRunner.htControls[parent]).control;
			cmbParent.Controls.Add(cmb);
			AddEvents(cmb);
		}
	}
}
