using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Dbasic.EnhancedControls;
using Dbasic.Other;

namespace Dbasic.Controls
{
	/// <summary>
	/// Script-side handler for push buttons; a click runs the sub named &lt;button&gt;_click.
	/// </summary>
	public class Cbutton : CControls
	{
		public Cbutton(CRunner CRunner) : base(CRunner)
		{
		}

		/// <summary>
		/// A button has only the shared properties; an unknown name is silently ignored.
		/// </summary>
		protected override MethodReturn Property(string name, Place place, bool assign, ref Locals locals)
		{
			WrapControl wc = (WrapControl)CRunner.htControls[name];
			CEnhancedButton btn = (CEnhancedButton)wc.control;
			place.WordI++;
			Word word = CRunner.nextWord(true, ref place);
			string propertyName = word.Value;
			if (assign)
			{
				place.WordI++;//Move past the "="
			}
			if (CRunner.htSharedProperties.Contains(propertyName))
			{
				return CRunner.SharedProperties(btn, propertyName, ref place, assign, ref locals);
			}
			return new MethodReturn(place);
		}

		/// <summary>
		/// The arguments are parent, name, left, top, width, height and text, as for a label.
		/// </summary>
		public MethodReturn addButton(Place place, ref Locals locals)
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

			CEnhancedButton btn = new CEnhancedButton();
			btn.name = name;
			btn.Left = left;
			btn.Top = top;
			btn.Width = width;
			btn.Height = height;
			btn.Text = text;
			// The same fixed grey as buttons and radio buttons made from script elsewhere.
			btn.BackColor = Color.FromArgb(212, 208, 200);
			btn.ForeColor = Color.Black;
			btn.Visible = true;
			// The parent must already be registered; a duplicate name throws.
			Control parent = (Control)((WrapControl)CRunner.htControls[parentName]).control;
			CRunner.htControls.Add(name, new WrapControl(btn, this));
			parent.Controls.Add(btn);
			AddEvents(btn);
			return new MethodReturn(place);
		}

		/// <summary>
		/// Click is attached only when the script has the sub; AddEvent attaches it later.
		/// </summary>
		private void AddEvents(CEnhancedButton btn)
		{
			if (CRunner.htSubs.Contains(btn.name + "_click"))
			{
				btn.Click += new EventHandler(Click);
			}
		}

		public override void AddRunTimeEvent(object sender, string eventName)
		{
			CEnhancedButton btn = (CEnhancedButton)sender;
			switch (eventName)
			{
				case "click":
					btn.Click += new EventHandler(Click);
					break;
			}
		}

		private void Click(object sender, EventArgs e)
		{
			CEnhancedButton btn = (CEnhancedButton)sender;
			Place place = (Place)CRunner.htSubs[btn.name + "_click"];
			Hashtable parameters = new Hashtable();
			parameters.Add("sender", btn.name);
			CRunner.StartSub(place, parameters);
		}

		/// <summary>
		/// Builds a button from its designer entry, which has the fields of a label's.
		/// </summary>
		public override void ShortAdd(string s)
		{
			CEnhancedButton btn = new CEnhancedButton();
			string parent, name, text;
			int left, top, width, height;
			Color backColor, foreColor;
			bool enabled, visible, transparent;
			float size;
			CBuildDesigner.LabelGetProperties(s, out parent, out name, out left, out top, out width, out height, out text, out backColor, out foreColor, out enabled, out visible, out size, out transparent);
			btn.name = name.ToLower(CRunner.cul);
			btn.Left = left;
			btn.Top = top;
			btn.Width = width;
			btn.Height = height;
			btn.Text = text;
			btn.BackColor = backColor;
			btn.ForeColor = foreColor;
			btn.Enabled = enabled;
			btn.Visible = visible;
			btn.Font = new Font(btn.Font.Name, size, btn.Font.Style);
			CRunner.htControls.Add(btn.name, new WrapControl(btn, this));
			Control btnParent = (Control)((WrapControl)CRunner.htControls[parent]).control;
			btnParent.Controls.Add(btn);
			AddEvents(btn);
		}
	}
}
