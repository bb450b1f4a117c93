/*
 * Gives scripts access to menu items. Property looks a menu up by name in CRunner.htControls, then
 * reads or assigns text, enabled and checked, or reads the name. ShortAdd builds a menu item from
 * a designer string and attaches it under a form's main menu or under a parent menu. Click is
 * wired at build time only when a sub named after the menu plus "_click" exists in CRunner.htSubs,
 * or later through AddRunTimeEvent. Each click then starts that sub with the menu's name as
 * "sender".
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Dbasic.EnhancedControls;

namespace Dbasic.Controls {
    public class CMenu : CControls {

        public CMenu(CRunner CRunner) : base(CRunner){
        }

        #region " class methods "

        /// <summary>
        /// Steps place past the member word and returns a MethodReturn with the updated place; for
        /// reads it also carries the value as a string.
        /// </summary>
        protected override MethodReturn Property(string name, Place place, bool assign, ref Locals locals) {
            CEnhancedMenu menu;
            string word;
            RunReturn rr;
            

            WrapControl wrap = (WrapControl)CRunner.htControls[name];
            menu = (CEnhancedMenu)wrap.control;

            place.WordI++;
            Word w = CRunner.nextWord(true, ref place);
            word = w.Value;

            // When assigning, one more word is stepped over before RunCode evaluates the
            // right-hand side.
            if (assign)	place.WordI += 1;

			switch (word) {
				case "text":
					if (assign) {
                        rr = CRunner.RunCode(place, true, true, ref locals);
						place = rr.place;
						menu.Text = rr.vString;
						return new MethodReturn(place);
					}
					else
						return new MethodReturn(place, menu.Text, 0);
			
				case "enabled":
					if (assign) {
                        rr = CRunner.RunCode(place, true, true, ref locals);
						place = rr.place;
						// Only the exact strings "false", "0", "true" and "1" are matched; any
						// other result, such as "yes", goes to ThrowError.
						if (rr.vString == "false" || rr.vString == "0") {
							menu.Enabled = false;
							return new MethodReturn(place);
						}
						else if (rr.vString == "true" || rr.vString == "1") {
							menu.Enabled = true;
							return new MethodReturn(place);
						}
						else
							CRunner.ThrowError("Syntax error", place.LineI);
						break;
					}
					else
						return new MethodReturn(place, menu.Enabled.ToString(CRunner.cul).ToLower(CRunner.cul), 0);
				
				case "checked":
					if (assign) {
						// This test runs before the value is evaluated: a top-level item of a
						// MainMenu, or any item that has child items, can't be checked.
						if (menu.Parent is MainMenu || menu.MenuItems.Count > 0) 
							CRunner.ThrowError("Can't set checked property for main menu items or menus with child menus.", place.LineI);

                        rr = CRunner.RunCode(place, true, true, ref locals);
						place = rr.place;
						if (rr.vString == "false" || rr.vString == "0") {
							menu.Checked = false;
							return new MethodReturn(place);
						}
						else if (rr.vString == "true" || rr.vString == "1") {
							menu.Checked = true;
							return new MethodReturn(place);
						}
						else
							CRunner.ThrowError("Syntax error", place.LineI);
						break;
					}
					else
						return new MethodReturn(place, menu.Checked.ToString(CRunner.cul).ToLower(CRunner.cul), 0);
				
				case "name":
					// The name has no assign branch. A read returns the stored lowercase name
					// passed through UnfixModuleNames.
					return new MethodReturn(place, Dbasic.CRunner.UnfixModuleNames(menu.name), 0);
			}

			// Unknown words, and an assignment to name, end here with only the place and no change
			// to the menu.
			return new MethodReturn(place);
		}

	 
		/// <summary>
		/// The handler is hooked only when a matching "_click" sub exists, so menus without one
		/// never start a script sub.
		/// </summary>
		private void AddEvents(CEnhancedMenu mnu) {
			if (CRunner.htSubs.Contains(mnu.name + "_click"))
				mnu.Click += new EventHandler(Click);
		}


		/// <summary>
		/// Attaches Click whenever eventName is "click", without looking in htSubs; every other
		/// name is ignored.
		/// </summary>
		public override void AddRunTimeEvent(object sender, string eventName) {
			CEnhancedMenu menu = (CEnhancedMenu)sender;

			switch (eventName) {
				case "click":
					menu.Click += new EventHandler(Click);
					break;
			}
		}

		private void Click(object sender, EventArgs e) {
			CEnhancedMenu menu = (CEnhancedMenu)sender;
			
			// The sub's start Place is looked up with the same name plus "_click" key that
			// AddEvents checks.
			Place place = (Place)CRunner.htSubs[menu.name + "_click"];
			Hashtable senderEvents = new Hashtable();
			senderEvents.Add("sender", menu.name);
			CRunner.StartSub(place, senderEvents);
		}

		public override void ShortAdd(string s) {
			CEnhancedMenu m = new CEnhancedMenu();

            string parent, name, text;
            bool enabled, isChecked;

			CBuildDesigner.MenuGetProperties(s, out parent, out name, out text, out enabled, out isChecked);
			// The name is lowercased so that later lookups, which use lowercased names, find this
			// entry.
			m.name = name.ToLower(CRunner.cul);
			m.Text = text;
			m.Enabled = enabled;
			m.Checked = isChecked;
			CRunner.htControls.Add(m.name, new WrapControl(m, this));

			// The parent must already be registered in htControls, so parent items have to be
			// built before their children.
			object parentControl = ((WrapControl)CRunner.htControls[parent]).control;

            // A form parent receives the item on its mainMenu1; any other parent is cast to a menu
            // and receives it as a child item.
            if (parentControl is CEnhancedForm)
				((CEnhancedForm)parentControl).mainMenu1.MenuItems.Add(m);
			else
				((CEnhancedMenu)parentControl).MenuItems.Add(m);

				AddEvents(m);
		}

		#endregion
	}
}
