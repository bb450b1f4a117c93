using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Dbasic.EnhancedControls;
using Dbasic.Other;

namespace Dbasic.Controls
{
	/// <summary>
	/// Script-side handler for check boxes; a bare control name with no property reads or sets
	/// Checked, and a click runs the sub named &lt;checkbox&gt;_click.
	/// </summary>
	public class CCheckBox : CControls
	{
		public CCheckBox(CRunner CRunner) : base(CRunner)
		{
		}

		protected override MethodReturn Property(string name, Place place, bool assign, ref Locals locals)
		{
			WrapControl wc = (WrapControl)CRunner.htControls[name];
			CEnhancedCheckBox chk = (CEnhancedCheckBox)wc.control;
			string propertyName = "checked";
			// With no following ".", the default property "checked" is used, as for radio
			// buttons.
			if (CRunner.CheckNextWord(place) && CRunner.nextWord(false, ref place).Value == ".")
			{
				place.WordI++;
				propertyName = CRunner.nextWord(true, ref place).Value;
			}
			if (assign)
			{
				place.WordI++;//Move past the "="
			}
			switch (propertyName)
			{
				case "checked":
					if (assign)
					{
						RunReturn rr = CRunner.RunCode(place, true, true, ref locals);
						place = rr.place;
						// Only "true", "false", "1" and "0" are accepted, as for radio buttons.
						if (rr.vString == "false" || rr.vString == "0")
						{
							chk.Checked = false;
							return new MethodReturn(place);
						}
						if (rr.vString == "true" || rr.vString == "1")
						{
							chk.Checked = true;
							return new MethodReturn(place);
						}
						CRunner.ThrowError("Syntax error", place.LineI);
						break;
					}
					return new MethodReturn(place, chk.Checked.ToString(CRunner.cul).ToLower(CRunner.cul), 0);
			}
			if (CRunner.htSharedProperties.Contains(propertyName))
			{
				return CRunner.SharedProperties(chk, propertyName, ref place, assign, ref locals);
			}
			return new MethodReturn(place);
		}

		/// <summary>
		/// The arguments are parent, name, left, top, width, height and text, as for a radio
		/// button.
		/// </summary>
		public MethodReturn addCheckBox(Place place, ref Locals locals)
		{
			RunReturn rr;
			string parentName, name;
			int left, top, width, height;
			place = ReadAddArguments(place, ref locals, out parentName, out name, out left, out top, out width, out height);
			place.WordI++;
			rr = CRunner.RunCode(place, true, true, ref locals);
			place = rr.place;
			string text = rr.vString;
			place.WordI++;//Move past the ")".

			CEnhancedCheckBox chk = new CEnhancedCheckBox();
			chk.name = name;
			chk.Left = left;
			chk.Top = top;
			chk.Width = width;
			chk.Height = height;
			chk.Text = text;
			chk.BackColor = Color.FromArgb(212, 208, 200);
			chk.ForeColor = Color.Black;
			chk.Visible = true;
			// The parent must already be registered; a duplicate name throws.
			Control parent = (Control)((WrapControl)CRunner.htControls[parentName]).control;
			CRunner.htControls.Add(name, new WrapControl(chk, this));
			parent.Controls.Add(chk);
			AddEvents(chk);
			return new MethodReturn(place);
		}

		private void AddEvents(CEnhancedCheckBox chk)
		{
			if (CRunner.htSubs.Contains(chk.name + "_click"))
			{
				chk.Click += new EventHandler(Click);
			}
		}

		public override void AddRunTimeEvent(object sender, string eventName)
		{
			CEnhancedCheckBox chk = (CEnhancedCheckBox)sender;
			switch (eventName)
			{
				case "click":
					chk.Click += new EventHandler(Click);
					break;
			}
		}

		/// <summary>
		/// Runs after the click has toggled Checked, so the sub reads the new state.
		/// </summary>
		private void Click(object sender, EventArgs e)
		{
			CEnhancedCheckBox chk = (CEnhancedCheckBox)sender;
			Place place = (Place)CRunner.htSubs[chk.name + "_click"];
			Hashtable parameters = new Hashtable();
			parameters.Add("sender", chk.name);
			CRunner.StartSub(place, parameters);
		}

		/// <summary>
		/// Builds a check box from its designer entry, which has the fields of a radio button's.
		/// </summary>
		public override void ShortAdd(string s)
		{
			CEnhancedCheckBox chk = new CEnhancedCheckBox();
			string parent, name, text;
			int left, top, width, height;
			Color backColor, foreColor;
			bool enabled, visible, check;
			float size;
			CBuildDesigner.RadioBtnGetProperties(s, out parent, out name, out left, out top, out width, out height, out text, out backColor, out foreColor, out enabled, out visible, out check, out size);
			chk.name = name.ToLower(CRunner.cul);
			chk.Left = left;
			chk.Top = top;
			chk.Width = width;
			chk.Height = height;
			chk.Text = text;
			chk.BackColor = backColor;
			chk.ForeColor = foreColor;
			chk.Enabled = enabled;
			chk.Visible = visible;
			chk.Checked = check;
			chk.Font = new Font(chk.Font.Name, size, chk.Font.Style);
			CRunner.htControls.Add(chk.name, new WrapControl(chk, this));
			Control chkParent = (Control)((WrapControl)CRunner.htControls[parent]).control;
			chkParent.Controls.Add(chk);
			AddEvents(chk);
		}
	}
}
