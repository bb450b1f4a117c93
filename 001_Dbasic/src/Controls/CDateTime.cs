/*
 * Lets interpreted scripts use a date-time picker control. ShortAdd builds the control from a
 * designer description string, registers it in CRunner.htControls under its lower-cased name and
 * adds it to its parent. Property reads or writes one named property and returns the updated place
 * in a MethodReturn. Event handlers run script subs found in CRunner.htSubs under
 * "<name>_dropdown", "<name>_close" and "<name>_valuechanged". Handlers are attached at build time
 * only for subs the script defines, or later through AddRunTimeEvent.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

using Dbasic.EnhancedControls;
using Dbasic.DesignerCommon;

namespace Dbasic.Controls
{

	public class CDateTime : CControls
	{
		public CDateTime(CRunner CRunner) : base(CRunner)
		{
		}

		protected override MethodReturn Property(string name, Place place, bool assign, ref Locals locals) 
		{
            // The Hashtable indexer returns null for an unknown name, so the following line throws
            // unless the control was added by ShortAdd.
            WrapControl wc = (WrapControl) CRunner.htControls[name];
			CEnhancedDateTime cln = (CEnhancedDateTime) wc.control;

			// Steps past the current word; the property name is the word that nextWord reads after
			// this.
			place.WordI++;
			Word nextWord = CRunner.nextWord(true, ref place);
			string propName = nextWord.Value;
			if (assign) 
			{
				// When assigning, one more word is skipped before the value expression is
				// evaluated.
				place.WordI++;
			}
			switch (propName)
			{
				case "format":
				{
					if (assign)
					{
						// String-valued properties pass true as the second RunCode argument and
						// read vString; numeric ones pass false and read vDouble.
						RunReturn runRet = CRunner.RunCode(place, true, true, ref locals);
						place = runRet.place;
                        cln.dateFormat = runRet.vString;
						// Refresh repaints the control so the new format shows at once.
						cln.Refresh();
						return new MethodReturn(place);
					}
					else 
					{
                        return new MethodReturn(place, cln.dateFormat, 0);
					}
				}
				case "value":
				{
					if (assign)
					{
						RunReturn runRet = CRunner.RunCode(place, false, true, ref locals);
						place = runRet.place;
                        // The date moves between script and control as a tick count. One day is
                        // 864,000,000,000 ticks, so adding that to a read value and assigning it
                        // moves the date by a day.
                        cln.Value = new DateTime((long)runRet.vDouble);
						return new MethodReturn(place);
					}
					else 
					{
                        return new MethodReturn(place, cln.Value.Ticks.ToString(), 0);
					}
				}
				case "firstday":
				{
					if (assign)
					{
						RunReturn runRet = CRunner.RunCode(place, false, true, ref locals);
						place = runRet.place;
                        // Scripts count the first day from 1 but it is stored from 0: assigning 2
                        // stores 1, and the getter adds 1 back to return "2".
                        cln.m_dayPicker.firstDay = (int)runRet.vDouble - 1;
						return new MethodReturn(place);
					}
					else
					{
                        return new MethodReturn(place, (cln.m_dayPicker.firstDay+1).ToString(), 0);
					}
				}
				case "daysstring":
				{
					if (assign)
					{
						RunReturn runRet = CRunner.RunCode(place, true, true, ref locals);
						place = runRet.place;
                        cln.m_dayPicker.dow = runRet.vString;
						return new MethodReturn(place);
					}
					else
					{
                        return new MethodReturn(place, cln.m_dayPicker.dow, 0);
					}
				}
				case "todaystring":
				{
					if (assign)
					{
						RunReturn runRet = CRunner.RunCode(place, true, true, ref locals);
						place = runRet.place;
                        cln.m_dayPicker.todayString = runRet.vString;
						return new MethodReturn(place);
					}
					else
					{
                        return new MethodReturn(place, cln.m_dayPicker.todayString, 0);
					}
				}
				default :
				{
  					// Only non-"text" names listed in htSharedProperties go to SharedProperties;
  					// "text" and unknown names return the place unchanged without evaluating a
  					// value.
  					if (propName != "text" && CRunner.htSharedProperties.Contains(propName))
                        return CRunner.SharedProperties(cln, propName, ref place, assign, ref locals);
                    else
                        return new MethodReturn(place);
				}
			}
		}
		
		/// <summary>
		/// The event name CloseUp maps to the "_close" suffix, and keys use the lower-cased control
		/// name set in ShortAdd.
		/// </summary>
		private void AddEvents(CEnhancedDateTime cln)
		{
            if (CRunner.htSubs.Contains(cln.name + "_dropdown"))
				cln.DropDown += new EventHandler(DropDown);
            if (CRunner.htSubs.Contains(cln.name + "_close"))
				cln.CloseUp += new EventHandler(_Close);
            if (CRunner.htSubs.Contains(cln.name + "_valuechanged"))
				cln.ValueChanged += new EventHandler(ValueChanged);
		}

		/// <summary>
		/// "valuechanged" is wired to ValueChanged, which runs the "&lt;name&gt;_valuechanged" sub.
		/// </summary>
		public override void AddRunTimeEvent(object sender, string name)
		{
			// Unknown event names are ignored; asking twice for the same name attaches the handler
			// twice, so its sub would run twice per event.
			CEnhancedDateTime cln = (CEnhancedDateTime) sender;
			switch (name)
			{
				case "dropdown":
					cln.DropDown += new EventHandler(DropDown);
					break;
				case "close":
					cln.CloseUp += new EventHandler(_Close);
					break;
				case "valuechanged":
					cln.ValueChanged += new EventHandler(ValueChanged);
					break;
			}
		}

		private void DropDown(object sender, EventArgs e)
		{
			CEnhancedDateTime cln = (CEnhancedDateTime) sender;
            // Each handler starts the sub at its stored Place, passing one local, "sender", set to
            // the control's name.
            Place retPlace = (Place)CRunner.htSubs[cln.name + "_dropdown"];
			Hashtable hasht =new Hashtable();
			hasht.Add("sender", cln.name);
            CRunner.StartSub(retPlace, hasht);
		}
		private void _Close(object sender, EventArgs e)
		{
			CEnhancedDateTime cln = (CEnhancedDateTime) sender;
            Place retPlace = (Place)CRunner.htSubs[cln.name + "_close"];
			Hashtable hasht =new Hashtable();
			hasht.Add("sender", cln.name);
            CRunner.StartSub(retPlace, hasht);
		}
		private void ValueChanged(object sender, EventArgs e)
		{
			CEnhancedDateTime cln = (CEnhancedDateTime) sender;
            Place retPlace = (Place)CRunner.htSubs[cln.name + "_valuechanged"];
			Hashtable hasht =new Hashtable();
			hasht.Add("sender", cln.name);
            CRunner.StartSub(retPlace, hasht);
		}

		public override void ShortAdd(string s)
		{
			CEnhancedDateTime cln = new CEnhancedDateTime();
			string name;
			string parentName;
            int left, top, width, height;
			Color backC, foreC;
            float fontSize;
			bool enabled, visible;
            string dformat;
            CBuildDesigner.DateTimeGetProperties(s, out parentName, out name, out left, out top, out width, out height, out dformat, out backC, out foreC, out enabled, out visible, out fontSize);
            // Lower-cased with CRunner.cul because the htSubs keys in AddEvents are built from
            // this name.
            cln.name = name.ToLower(CRunner.cul);
		    cln.Left = left;
			cln.Top = top;
			cln.Width = width;
			cln.Height = height;
			cln.BackColor = backC;
			cln.ForeColor = foreC;
            // The designer string carries no value, so a new control starts at the current time.
            cln.Value = DateTime.Now;
            cln.dateFormat = dformat;
            cln.Enabled = enabled;
            cln.Visible = visible;
            // Only the size comes from the designer; the font name and style stay those of the
            // control.
            cln.Font = new Font(cln.Font.Name, fontSize, cln.Font.Style);
			// Hashtable.Add throws on a duplicate name, and the parent must already be registered
			// under parentName.
			CRunner.htControls.Add(cln.name, new WrapControl(cln, this));

            //Add the control to its parent
            Control parent = (Control)((WrapControl)CRunner.htControls[parentName]).control;
			parent.Controls.Add(cln);

            // Handlers are attached last, so setting Value and the other properties above does not
            // run the "_valuechanged" sub.
            AddEvents(cln);
        }
	}
}
