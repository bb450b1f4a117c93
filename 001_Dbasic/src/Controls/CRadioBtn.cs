/*
 * Lets a script create radio buttons, read or set their checked state and other shared properties,
 * and run a click sub. addRadioBtn parses a call's arguments through CRunner, and ShortAdd reads a
 * designer description string. Both register a CEnhancedRadioBtn in CRunner.htControls under its
 * lowercased name, add it to its parent's Controls and call AddEvents. AddEvents and
 * AddRunTimeEvent attach Click, which runs the name_click sub through CRunner.StartSub with a
 * sender local unless the owning CEnhancedForm is inactive.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Forms;
using Dbasic.EnhancedControls;
using Dbasic.Other;

namespace Dbasic.Controls
{
	public class CRadioBtn : CControls
	{
		public CRadioBtn(CRunner CRunner)
			: base(CRunner)
		{
		}

		/// <summary>
		/// With no "." after the control name, the property defaults to "checked", so the bare name
		/// reads or sets the checked state.
		/// </summary>
		protected override MethodReturn Property(string name, Place place, bool assign, ref Locals locals)
		{			
			CEnhancedRadioBtn rdoBtn;
			string pName;
			RunReturn RR;

			WrapControl wCon = ((WrapControl) CRunner.htControls[name]);
			rdoBtn = ((CEnhancedRadioBtn) wCon.control);

			if (CRunner.CheckNextWord(place))
			{
				Word w = CRunner.nextWord(false, ref place);
				if (w.Value == ".")
				{
					++place.WordI;
					w = CRunner.nextWord(true, ref place);
					pName = w.Value;
				}
				else
				{
					pName = "checked";
				}
			}
			else
			{
				pName = "checked";
			}

			// Assignment word -> ignore
			if (assign)
			{
				place.WordI++;
			}

			switch (pName)
			{				
				case "checked":
				{										
					if (assign)
					{
						RR = CRunner.RunCode(place, true, true, ref locals);
						place = RR.place;
						
						// Only the exact strings "false", "0", "true" and "1" are accepted.
						// Anything else, such as "True" or "yes", reaches CRunner.ThrowError,
						// after which control leaves the switch and goes on to the shared property
						// check.
						if (RR.vString == "false" || RR.vString == "0") 
						{
							rdoBtn.Checked = false;
							return new MethodReturn(place);
						}
						if (RR.vString == "true" || RR.vString == "1")
						{
							rdoBtn.Checked = true;
							return new MethodReturn(place);
						}					
						CRunner.ThrowError("Syntax error", place.LineI);
						break;
					}
					else
					{		
						// Reads return "true" or "false": bool.ToString gives "True" or "False",
						// and lowercasing matches the forms accepted on assignment.
						return new MethodReturn(place, rdoBtn.Checked.ToString(CRunner.cul).ToLower(CRunner.cul), 0);
					}
				}
			}					
		
			// Check if it is a shared property, if yes, use it
			if (CRunner.htSharedProperties.Contains(pName))
			{
				return CRunner.SharedProperties(rdoBtn, pName, ref place, assign, ref locals);
			}
			
			return new MethodReturn(place);
		}

		/// <summary>
		/// Parses (parent, name, left, top, width, height, text), the same order as the panel call
		/// plus a text argument. The call has no colour arguments, so the back and fore colours are
		/// fixed.
		/// </summary>
		public MethodReturn addRadioBtn(Place place, ref Locals locals)
		{
			CEnhancedRadioBtn radioBtn;

			RunReturn RR;
			string name;
			string parName;
			int left, top, height, width;
			string text = "";
			System.Drawing.Color foreColor = System.Drawing.Color.Black;
			
			// (
			place.WordI++;			

						// Parent name (immediate value or var)
			Word immW = CRunner.nextWord(false, ref place);
			if ((immW.KeyWord & CConstants.Immediate) == CConstants.Immediate && CRunner.htControls.Contains(immW.Value.ToLower(CRunner.cul))) // this separations is important! Also to work with the parser!
			{
				parName = CRunner.nextWord(true, ref place).Value.ToLower(CRunner.cul);
			}
			else
			{
				RR = CRunner.RunCode(place, true, true, ref locals);
				place = RR.place;
				parName = RR.vString.ToLower(CRunner.cul);
			}
			
			// ,
			place.WordI++;

			// RadioBtn name
			RR = CRunner.RunCode(place, true, true, ref locals);
			place = RR.place;
			name = RR.vString.ToLower(CRunner.cul);
			
			// , 
			place.WordI++;

			// Left
			RR = CRunner.RunCode(place, false, true, ref locals);
			place = RR.place;
			left = (int) RR.vDouble;
		
			// ,
			place.WordI++;

			// Top
			RR = CRunner.RunCode(place, false, true, ref locals);
			place = RR.place;
			top = (int) RR.vDouble;
			
			// ,
			place.WordI++;

			// Width
			RR = CRunner.RunCode(place, false, true, ref locals);
			place = RR.place;
			width = (int) RR.vDouble;

			// ,
			place.WordI++;

			// Height
			RR = CRunner.RunCode(place, false, true, ref locals);
			place = RR.place;
			height = (int) RR.vDouble;

			// ,
			place.WordI++;

			// Text
			RR = CRunner.RunCode(place, true, true, ref locals);
			place = RR.place;
			text = RR.vString;

			System.Drawing.Color backColor = System.Drawing.Color.FromArgb(212, 208, 200);	
			
			// ) 
			place.WordI++;

			radioBtn = new CEnhancedRadioBtn();
			radioBtn.name = name;
			radioBtn.Left = left;
			radioBtn.Top = top;
			radioBtn.Height = height;
			radioBtn.Width = width;
			radioBtn.Text = text;
			radioBtn.BackColor = backColor;
			radioBtn.ForeColor = foreColor;
			radioBtn.Visible = true;
			
			// The parent is looked up before the button is registered, and any registered control
			// can serve as parent.
			Control cont = ((Control) ((WrapControl)CRunner.htControls[parName]).control);
		
			CRunner.htControls.Add(name, new WrapControl(radioBtn, this));
			cont.Controls.Add(radioBtn);
			
			AddEvents(radioBtn);
			
			return new MethodReturn(place);
		}

		private void AddEvents(CEnhancedRadioBtn rdo)
		{
			if (CRunner.htSubs.Contains(rdo.name + "_click"))
			{
				rdo.Click += new EventHandler(Click);				
			}
		}
	
		public override void AddRunTimeEvent(object sender, string eventName)
		{
			CEnhancedRadioBtn rdoBtn = (CEnhancedRadioBtn) sender;
	
			switch(eventName)
			{
				case "click":
				{
					rdoBtn.Click += new EventHandler(Click);
					break;
				}
			}
		}

		private void Click(object sender, EventArgs e)
		{
			CEnhancedRadioBtn rdoBtn = (CEnhancedRadioBtn) sender;

			// Finds the form that owns the button: directly when its parent is a form, otherwise
			// by climbing parents to the control whose parent is a form. The click sub is skipped
			// only when that form is a CEnhancedForm whose activeState is false; forms of other
			// types never block it.
			if (rdoBtn.Parent is Form) 
			{
				if (rdoBtn.Parent is CEnhancedForm) 
				{
					if (!((CEnhancedForm) rdoBtn.Parent).activeState) return;
				}
			}
			else
			{
				Control iC = rdoBtn;
				// For form > panel > button, the loop moves iC to the panel once and stops, since
				// the panel's parent is the form.
				do {iC = iC.Parent;} while (!(iC.Parent is Form));
				
				if (iC.Parent is CEnhancedForm) 
				{
					if (!((CEnhancedForm) iC.Parent).activeState) return;
				}					
			}

			Place place = (Place) CRunner.htSubs[rdoBtn.name + "_click"];
			Hashtable tempLocals = new Hashtable();

			// Add the sender to the locals before starting
			tempLocals.Add("sender", rdoBtn.name); 

			// Start sub with extra params (sender so far)
			CRunner.StartSub(place, tempLocals);
		}

		/// <summary>
		/// Works like addRadioBtn, but every setting, including checked state and text size, comes
		/// from the designer string.
		/// </summary>
		public override void ShortAdd(string s)
		{
			CEnhancedRadioBtn radioBtn = new CEnhancedRadioBtn();
							
			int left;
			int top;
			int width;
			int height;
			
			string name;
			string parName;
			string text;
			
			float textSize;
						
			System.Drawing.Color backColor;
			System.Drawing.Color foreColor;
			
			bool enabled;
			bool visible;

			bool check;
			
			CBuildDesigner.RadioBtnGetProperties(s, out parName, out name, out left, out top, out width, out height, out text, out backColor, out foreColor, out enabled, out visible, out check, out textSize);
							
			radioBtn.name = name.ToLower(CRunner.cul);
			radioBtn.Left = left;
			radioBtn.Top = top;
			radioBtn.Width = width;
			radioBtn.Height = height;
			radioBtn.Text = text;

			radioBtn.BackColor = backColor;
			radioBtn.ForeColor = foreColor;

			radioBtn.Enabled = enabled;
			radioBtn.Visible = visible;

			radioBtn.Checked = check;
			
			// The Font is replaced because a Font's size cannot be changed in place; its name and
			// style are kept and only the size comes from textSize.
			radioBtn.Font = new System.Drawing.Font(radioBtn.Font.Name, textSize, radioBtn.Font.Style);
			
			CRunner.htControls.Add(radioBtn.name, new WrapControl(radioBtn, this));
		
			// The parent name is used exactly as RadioBtnGetProperties returned it, and the parent
			// may be any registered control.
			Control cont = ((Control) ((WrapControl)CRunner.htControls[parName]).control);
			cont.Controls.Add(radioBtn);
			
			AddEvents(radioBtn);
		}
	}
}
