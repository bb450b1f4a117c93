/*
 * Binds script timers to CEnhancedTimer instances. A timer is created by a script statement
 * (addTimer) or from a designer descriptor string (ShortAdd). Both register it under its
 * lowercased name in CRunner.htControls and leave it disabled. Property reads or writes enabled
 * and interval. Each Tick runs the script sub named "<name>_tick" through CRunner.StartSub.
 */
namespace Dbasic.Controls
{
	using System;

	public class CTimer : CControls
	{
		public CTimer(CRunner CRunner) : base(CRunner)
		{
		}

		protected override MethodReturn Property(string name, Place place, bool assign, ref Locals locals)
		{
			WrapControl wrapControl = (WrapControl) CRunner.htControls[name];
			Dbasic.EnhancedControls.CEnhancedTimer tmr =
				(Dbasic.EnhancedControls.CEnhancedTimer) wrapControl.control;
			// Steps over the word between the timer name and the property name; on assignment one
			// more word is skipped before the value expression.
			place.WordI++;

			Word w = CRunner.nextWord(true, ref place);
			string propName = w.Value;

			if (assign)
				place.WordI++;

			switch (propName)
			{
				case "enabled":
					if (assign)
					{
						RunReturn rr = CRunner.RunCode(place, true, true, ref locals);
						place = rr.place;
						// bool.Parse accepts only true or false, in any letter case, and throws on
						// anything else; reads return the value lowercased.
						tmr.Enabled = bool.Parse(rr.vString);
						return new MethodReturn(place);
					}
					else
					{
						return new MethodReturn(place, tmr.Enabled.ToString(CRunner.cul).ToLower(CRunner.cul), 0);
					}
				case "interval":
					if (assign)
					{
						RunReturn rr = CRunner.RunCode(place, false, true, ref locals);
						place = rr.place;
						// The numeric result is truncated toward zero, so 250.9 becomes 250.
						tmr.Interval = (int) rr.vDouble;
						return new MethodReturn(place);
					}
					else
					{
						return new MethodReturn(place, tmr.Interval.ToString(CRunner.cul), 0);
					}
			}
			// Unknown property names consume nothing more and yield no value.
			return new MethodReturn(place);
		}

		public MethodReturn addTimer(Place place, ref Locals locals)
		{
			place.WordI++;
			RunReturn rr = CRunner.RunCode(place, true, true, ref locals);
			place = rr.place;
			string name = rr.vString.ToLower(CRunner.cul);
			place.WordI++;
			
			Dbasic.EnhancedControls.CEnhancedTimer tmr = new Dbasic.EnhancedControls.CEnhancedTimer();
			// Hashtable.Add throws on a name already in use, so a duplicate is rejected before any
			// handler is attached.
			CRunner.htControls.Add(name, new WrapControl(tmr, this));
			tmr.name = name;
			tmr.Enabled = false;
			AddEvents(tmr);
			return new MethodReturn(place);
		}

		private void AddEvents(Dbasic.EnhancedControls.CEnhancedTimer tmr)
		{
			// The handler is attached only if the sub exists when the timer is created;
			// AddRunTimeEvent can attach it later.
			if (CRunner.htSubs.Contains(tmr.name + "_tick"))
			{
				tmr.Tick += new System.EventHandler(Tick);
			}
		}

		private void Tick(
			object sender,
			System.EventArgs e)
		{
			Dbasic.EnhancedControls.CEnhancedTimer tmr = (Dbasic.EnhancedControls.CEnhancedTimer) sender;
			Place place = (Place) CRunner.htSubs[tmr.name + "_tick"];
			System.Collections.Hashtable parameters = new System.Collections.Hashtable();
			parameters.Add("sender", tmr.name);
			CRunner.StartSub(place, parameters);
		}

		public override void AddRunTimeEvent(object sender, string eventName)
		{
			Dbasic.EnhancedControls.CEnhancedTimer tmr = (Dbasic.EnhancedControls.CEnhancedTimer) sender;
			switch (eventName)
			{
				case "tick":
					tmr.Tick += new System.EventHandler(Tick);
					break;
			}
		}

		public override void ShortAdd(string s)
		{
			Dbasic.EnhancedControls.CEnhancedTimer tmr =
				new Dbasic.EnhancedControls.CEnhancedTimer();
			int left, top;
			string parent, name, interval;
			CBuildDesigner.TimerGetProperties(s, out parent, out name, out left, out top, out interval);
			tmr.name = name.ToLower(CRunner.cul);
			tmr.Enabled = false;
			tmr.Interval = Int32.Parse(interval, CRunner.cul);
			CRunner.htControls.Add(tmr.name, new WrapControl(tmr, this));
			AddEvents(tmr);
		}
	}
}
