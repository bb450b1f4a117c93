/*
 * Lets a script create panels, read or set their properties and run subs on their mouse events.
 * addPanel parses a call's arguments through CRunner, while ShortAdd reads a designer description
 * string. Both build a CEnhancedPanel, register it in CRunner.htControls under its lowercased
 * name, add it to its parent's Controls and call AddEvents. AddEvents wires a mouse handler only
 * when a sub named after the panel and event exists in CRunner.htSubs. Each handler then runs that
 * sub through CRunner.StartSub with sender, x and y locals.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Dbasic.EnhancedControls;
using Dbasic.Other;

namespace Dbasic.Controls
{
	public class CPanel : CControls
	{
		public CPanel(CRunner CRunner)
			: base(CRunner)
		{
		}

		/// <summary>
		/// Expects place at the word after the control name. It steps over the dot and reads the
		/// property name, and when assigning it also steps over the assignment word so the value
		/// expression comes next. Names in CRunner.htSharedProperties go to
		/// CRunner.SharedProperties; any other name returns a MethodReturn that carries only the
		/// advanced place.
		/// </summary>
		protected override MethodReturn Property(string name, Place place, bool assign, ref Locals locals)
		{		
			CEnhancedPanel panel = ((CEnhancedPanel)((WrapControl)CRunner.htControls[name]).control);

			// .
			++place.WordI;

			// Property name
			string pName = CRunner.nextWord(true, ref place).Value;

			// Assignment word -> ignore
			if (assign)
			{
				place.WordI++;
			}

			// Check if it is a shared property, if yes, use it
			if (CRunner.htSharedProperties.Contains(pName))
			{
				return CRunner.SharedProperties(panel, pName, ref place, assign, ref locals);
			}

			return new MethodReturn(place);
		}


		/// <summary>
		/// Parses (parent, name, left, top, width, height), stepping place.WordI over each bracket
		/// and comma. Each CRunner.RunCode call returns the place after its expression. The name is
		/// lowercased, so later htControls lookups need lowercase keys.
		/// </summary>
		public MethodReturn addPanel(Place place, ref Locals locals)
		{
			CEnhancedPanel pnl;	
			RunReturn RR;
			string name;			
			string parName;			
			int left, top, width, height;

			// (
			place.WordI++;			

			// Parent name (immediate value or var)
			Word immW = CRunner.nextWord(false, ref place);
			// A bare word that already names a registered control is taken literally as the
			// parent; anything else is evaluated as an expression, so a variable holding the
			// parent's name also works.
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
			
			// Panel name
			RR = CRunner.RunCode(place, true, true, ref locals);
			place = RR.place;
			name = RR.vString.ToLower(CRunner.cul);
			
			// , 
			place.WordI++;
		
			// Left
			RR = CRunner.RunCode(place, false, true, ref locals);
			place = RR.place;
			// The cast truncates toward zero, so 12.7 gives 12 and -3.9 gives -3.
			left = (int) RR.vDouble;
		
			// ,
			place.WordI++;

			// Top
			RR = CRunner.RunCode(place, false, true, ref locals);
			place = RR.place;
			top= (int) RR.vDouble;
			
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

			// ) 
			place.WordI++;

			pnl = new CEnhancedPanel();
			pnl.name = name;
			pnl.Left = left;
			pnl.Top = top;
			pnl.Height = height;
			pnl.Width = width;
			pnl.BackColor = System.Drawing.Color.White;			
			pnl.Visible = true;
			
			// The parent has to be registered before this call; its lookup comes before the panel
			// is registered.
			Control cont = ((Control) ((WrapControl)CRunner.htControls[parName]).control);
		
			// Hashtable.Add throws on a key already present, so a second panel with the same
			// lowercased name fails here, before it is attached to the parent.
			CRunner.htControls.Add(name, new WrapControl(pnl, this));
			cont.Controls.Add(pnl);
			
			AddEvents(pnl);

			return new MethodReturn(place);
		}

		private void MouseDown(object sender, MouseEventArgs e)
		{
			CEnhancedPanel pnl = (CEnhancedPanel) sender;
			
			// AddEvents attaches this handler only when this key exists, so the lookup finds the
			// sub. The words at index 2 and 3 of the sub's header line are the names under which x
			// and y are passed.
			Place place = (Place) CRunner.htSubs[pnl.name + "_mousedown"];			
			Hashtable tempLocals = new Hashtable();
			
			tempLocals.Add("sender", pnl.name); // sender = pnl.name
			// The coordinate is e.X divided by CRunner.fixX and formatted with CRunner.cul; for
			// example, an X of 150 with a fixX of 2 passes "75".
			tempLocals.Add(((Word) ((Line) CRunner.lines[place.LineI]).words[2]).Value, ((int) e.X / CRunner.fixX).ToString(CRunner.cul)); // x = e.X 					
			tempLocals.Add(((Word) ((Line) CRunner.lines[place.LineI]).words[3]).Value, ((int) e.Y / CRunner.fixY).ToString(CRunner.cul)); // y = e.Y 					

			// Start sub with extra params
			CRunner.StartSub(place, tempLocals);
		}

		private void MouseMove(object sender, MouseEventArgs e)
		{
			CEnhancedPanel pnl = (CEnhancedPanel) sender;
			
			Place place = (Place) CRunner.htSubs[pnl.name + "_mousemove"];			
			Hashtable tempLocals = new Hashtable();
			
			tempLocals.Add("sender", pnl.name); // sender = pnl.name
			tempLocals.Add(((Word) ((Line) CRunner.lines[place.LineI]).words[2]).Value, ((int) e.X / CRunner.fixX).ToString(CRunner.cul)); // x = e.X 					
			tempLocals.Add(((Word) ((Line) CRunner.lines[place.LineI]).words[3]).Value, ((int) e.Y / CRunner.fixY).ToString(CRunner.cul)); // y = e.Y 					

			// Start sub with extra params
			CRunner.StartSub(place, tempLocals);
		}

		private void MouseUp(object sender, MouseEventArgs e)
		{
			CEnhancedPanel pnl = (CEnhancedPanel) sender;
			
			Place place = (Place) CRunner.htSubs[pnl.name + "_mouseup"];			
			Hashtable tempLocals = new Hashtable();

			tempLocals.Add("sender", pnl.name); // sender = pnl.name
			tempLocals.Add(((Word) ((Line) CRunner.lines[place.LineI]).words[2]).Value, ((int) e.X / CRunner.fixX).ToString(CRunner.cul)); // x = e.X 					
			tempLocals.Add(((Word) ((Line) CRunner.lines[place.LineI]).words[3]).Value, ((int) e.Y / CRunner.fixY).ToString(CRunner.cul)); // y = e.Y 					

			// Start sub with extra params
			CRunner.StartSub(place, tempLocals);
		}

		/// <summary>
		/// Only events with a matching name_event sub get a handler, so a panel without script subs
		/// never calls into the runner.
		/// </summary>
		private void AddEvents(CEnhancedPanel pnl)
		{
			if (CRunner.htSubs.Contains(pnl.name + "_mousedown"))
			{
				pnl.MouseDown += new MouseEventHandler(MouseDown);	
			}

			if (CRunner.htSubs.Contains(pnl.name + "_mousemove"))
			{
				pnl.MouseMove += new MouseEventHandler(MouseMove);	
			}

			if (CRunner.htSubs.Contains(pnl.name + "_mouseup"))
			{
				pnl.MouseUp += new MouseEventHandler(MouseUp);	
			}
		}
	
		/// <summary>
		/// Attaches a handler for an event named at run time without checking htSubs; names other
		/// than the three mouse events are ignored.
		/// </summary>
		public override void AddRunTimeEvent(object sender, string eventName)
		{
			CEnhancedPanel pnl = (CEnhancedPanel) sender;
	
			switch(eventName)
			{
				case "mousedown":
				{
					pnl.MouseDown += new MouseEventHandler(MouseDown);	
					break;
				}
				case "mousemove":
				{
					pnl.MouseMove += new MouseEventHandler(MouseMove);	
					break;
				}
				case "mouseup":
				{
					pnl.MouseUp += new MouseEventHandler(MouseUp);	
					break;
				}
			}
		}

		public override void ShortAdd(string s)
		{
			CEnhancedPanel pnl = new CEnhancedPanel();
							
			int left;
			int top;
			int width;
			int height;
			
			string name;
			string parent;
			

			System.Drawing.Color backColor;
			
			bool enabled;
			bool visible;
			
			CBuildDesigner.PanelGetProperties(s, out parent, out name, out left, out top, out width, out height, out backColor, out enabled, out visible);
							
			pnl.name = name.ToLower(CRunner.cul);
			pnl.Left = left;
			pnl.Top = top;
			pnl.Width = width;
			pnl.Height = height;
			pnl.BackColor = backColor;

			pnl.Enabled = enabled;
			pnl.Visible = visible;
		
			CRunner.htControls.Add(pnl.name, new WrapControl(pnl, this));
		
			// This path requires the parent to be a Form, while addPanel accepts any control. It
			// also uses the parent name exactly as PanelGetProperties returned it, without
			// lowercasing.
			Form parFrm = (Form) ((WrapControl)CRunner.htControls[parent]).control;
			parFrm.Controls.Add(pnl);
			
			AddEvents(pnl);
		}
	}
}
