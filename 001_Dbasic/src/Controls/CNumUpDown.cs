/*
 * Gives scripts a numeric up-down control. Property first hands any word listed in
 * CRunner.htSharedProperties to SharedProperties, then handles value, minimum, maximum and
 * increment. Each of these is assigned from the numeric result of RunCode and read back as a
 * culture-formatted decimal. Controls are created either from designer strings through ShortAdd or
 * from a script statement through addNumUpDown. Both paths register the control under its
 * lowercase name in htControls, add it to the parent's Controls, and hook ValueChanged when a sub
 * named after the control plus "_valuechanged" exists.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Dbasic.EnhancedControls;

namespace Dbasic.Controls {
    public class CNumUpDown : CControls {

		public CNumUpDown(CRunner CRunner) : base(CRunner) {
		}

		#region " class methods"

		protected override MethodReturn Property(string name, Place place, bool assign, ref Locals locals) {
			CEnhancedNumUpDown num;
			string word;
			RunReturn rr;

			WrapControl wrap = (WrapControl)CRunner.htControls[name];
			num = (CEnhancedNumUpDown)wrap.control;
	
			place.WordI++;
			Word w = CRunner.nextWord(true, ref place);
			word = w.Value;

			if (assign)	place.WordI += 1;
			
			//common properties
			if (CRunner.htSharedProperties.Contains(word))
				return CRunner.SharedProperties(num, word, ref place, assign, ref locals);
			
			// Shared words have already returned above, so only control-specific members reach
			// this switch.
			switch (word) {
				case "value":
					if (assign) {
                        // Numeric members evaluate with false as the second argument and read
                        // vDouble, which is cast to decimal; for example 2.5 becomes 2.5m.
                        rr = CRunner.RunCode(place, false, true, ref locals);
						place = rr.place;
						num.Value = (decimal)rr.vDouble;
						return new MethodReturn(place);
					}
					// The decimal is formatted with CRunner.cul, so the decimal separator follows
					// that culture.
					return new MethodReturn(place, num.Value.ToString(CRunner.cul), 0);
																  
				case "minimum":
					if (assign) {
                        rr = CRunner.RunCode(place, false, true, ref locals);
						place = rr.place;
						num.Minimum = (decimal)rr.vDouble;
						return new MethodReturn(place);
					}
					return new MethodReturn(place, num.Minimum.ToString(CRunner.cul), 0);

				case "maximum":
					if (assign) {
                        rr = CRunner.RunCode(place, false, true, ref locals);
						place = rr.place;
						num.Maximum = (decimal)rr.vDouble;
						return new MethodReturn(place);
					}
					return new MethodReturn(place, num.Maximum.ToString(CRunner.cul), 0);
																	

				case "increment":
					if (assign) {
                        rr = CRunner.RunCode(place, false, true, ref locals);
						place = rr.place;
						num.Increment = (decimal)rr.vDouble;
						return new MethodReturn(place);
					}
					return new MethodReturn(place, num.Increment.ToString(CRunner.cul), 0);
			}
			// Unknown words return the place and change nothing on the control.
			return new MethodReturn(place);
		}
	
		/// <summary>
		/// ValueChanged is hooked only when a matching sub exists, so controls without a handler
		/// raise no script call.
		/// </summary>
		private void AddEvents(CEnhancedNumUpDown num) {
			if (CRunner.htSubs.Contains(num.name + "_valuechanged"))
				num.ValueChanged += new EventHandler(ValueChanged);
		}

		/// <summary>
		/// Hooks ValueChanged for the name "valuechanged" without checking htSubs; other names are
		/// ignored.
		/// </summary>
		public override void AddRunTimeEvent(object sender, string eventName) {
			CEnhancedNumUpDown num = (CEnhancedNumUpDown)sender;

			switch (eventName) {
				case "valuechanged":
					num.ValueChanged += new EventHandler(ValueChanged);
					break;
			}
		}

		private void ValueChanged(object sender, EventArgs e) {
			CEnhancedNumUpDown num = (CEnhancedNumUpDown)sender;
			// Uses the same name plus "_valuechanged" key as AddEvents and passes the control's
			// name as "sender".
			Place place = (Place)CRunner.htSubs[num.name + "_valuechanged"];
			Hashtable senderEvents = new Hashtable();
			senderEvents.Add("sender", num.name);
			CRunner.StartSub(place, senderEvents);
		}

		public override void ShortAdd(string s) {
			CEnhancedNumUpDown num = new CEnhancedNumUpDown();
			int left, top, width, value, maximum;
			string parent, name;
			bool enabled, visible;
			Color backColor;
		
			CBuildDesigner.NumUpDownGetProperties(s, out parent, out name, out left, out top, out width, out value, out maximum, out backColor, out enabled, out visible);
			num.name = name.ToLower(CRunner.cul);
			num.Left = left;
			num.Top = top;
			num.Width = width;
			// The height comes from 21.5 scaled by scaleY / fixY and is truncated by the int cast.
			// For example, scaleY 1.5 and fixY 1 give 32.25, which becomes 32.
			num.Height = (int)(21.5 * CRunner.scaleY / CRunner.fixY);
			// Maximum is set before Value so the designer value is checked against the designer
			// maximum rather than the earlier one.
			num.Maximum = maximum;
			num.Value = value;
			num.BackColor = backColor;
			num.Enabled = enabled;
			num.Visible = visible;
			CRunner.htControls.Add(num.name, new WrapControl(num, this));
			// The parent is looked up after the new control is registered, and it must already be
			// in htControls.
			Control c = (Control)((WrapControl)CRunner.htControls[parent]).control;
			c.Controls.Add(num);
			AddEvents(num);
		}	

		/// <summary>
		/// Reads parent, name, left, top and width in that order, stepping over one word after
		/// each. Place ends just past the word that follows width.
		/// </summary>
		public MethodReturn addNumUpDown(Place place, ref Locals locals) {
			place.WordI++;
			CEnhancedNumUpDown num;
			RunReturn rr;
			string name;
			string parent;
			int left, top, width;

            Word wParent = CRunner.nextWord(false, ref place);
			// An Immediate word that names a registered control is taken directly as the parent.
			// Anything else is evaluated as a string expression, such as a variable that holds the
			// control's name.
			if((wParent.KeyWord & Other.CConstants.Immediate) == Other.CConstants.Immediate && CRunner.htControls.Contains(wParent.Value.ToLower(CRunner.cul)))
				parent = CRunner.nextWord(true, ref place).Value.ToLower(CRunner.cul);
			else {
                rr = CRunner.RunCode(place, true, true, ref locals);
				place = rr.place;
				parent = rr.vString.ToLower(CRunner.cul);
			}
			place.WordI += 1;
		
			rr =  CRunner.RunCode(place, true, true, ref locals);
			place = rr.place;
			name = rr.vString.ToLower(CRunner.cul);
			place.WordI += 1;
			
            rr = CRunner.RunCode(place, false, true, ref locals);
			place = rr.place;
			left = (int)rr.vDouble;
			place.WordI += 1;
		
            rr = CRunner.RunCode(place, false, true, ref locals);
			place = rr.place;
			top = (int)rr.vDouble;
			place.WordI += 1;
		
            rr = CRunner.RunCode(place, false, true, ref locals);
			place = rr.place;
			width = (int)rr.vDouble;
			place.WordI += 1;
			
			// Script-created controls start visible, with value 0, minimum 0 and maximum 100.
			num = new CEnhancedNumUpDown();
			num.name = name;
			num.Left = left;
			num.Top = top;
			num.Width = width;
			num.Visible = true;
			num.Value = 0;
			num.Maximum = 100;
			num.Minimum = 0;
			num.Height = (int)(21.5 * CRunner.scaleY / CRunner.fixY);

			// Here the parent is resolved before the name is added; Hashtable.Add throws
			// ArgumentException if the name is already registered.
			Control c = (Control)((WrapControl)CRunner.htControls[parent]).control;
			CRunner.htControls.Add(name, new WrapControl(num, this));
			c.Controls.Add(num);
			AddEvents(num);
			return new MethodReturn(place);
		}	

		#endregion
	}
}
