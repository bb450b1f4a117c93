/*
 * Implements the list box control. addListBox and ShortAdd create and register list boxes,
 * Property runs the script's list methods and properties, and private handlers forward list events
 * to script subs. A handler is hooked only when htSubs holds a sub named after the control and the
 * event, such as list1_selectionchanged, or when AddRunTimeEvent asks for it. Property clears the
 * list's selectionEvent flag around removals and item assignments, so SelectedIndexChanged returns
 * early instead of starting the sub during those changes.
 */
namespace Dbasic.Controls {
    using System;
    using System.Collections;
    using EnhancedControls;
    using System.Windows.Forms;
    using System.Drawing;
    using Dbasic.Other;

    /// <summary>
    /// Summary description for ListBox.
    /// </summary>
    public class CListBox: CControls {
        #region Constructor
        public CListBox(CRunner CRunner):base (CRunner){}
        #endregion
        #region Methods
        /// <summary>
        /// Called with place on the control name. It moves to the property name and, for an
        /// assignment, one word further. Method-like cases such as add and insert then expect place
        /// on their "(".
        /// </summary>
        protected override MethodReturn Property(String name, Place place, bool assign, ref Locals locals) {
			//Get the instance of the object on the form.
			WrapControl wc=(WrapControl)CRunner.htControls[name];
            CEnhancedListBox list = (CEnhancedListBox)wc.control;
			//Get the property name.
            place.WordI ++;
            Word word = CRunner.nextWord(true , ref place);
			String propertyName=word.Value;
            if(assign) {
                place.WordI++;//Move past the "="
            }
            RunReturn RunReturn;
			// Shared properties are checked before the switch, so a name in htSharedProperties
			// never reaches the list-specific cases.
			if(CRunner.htSharedProperties.Contains(propertyName)) { //Check for shared properties. - Pass the control to the method that handles shared properties
				return CRunner.SharedProperties(list,propertyName,ref place,assign,ref locals);
			}
            switch(propertyName) {//Check for control specific properties.
                case "add":
                    // The current word must be "(", otherwise ThrowError reports the current line.
                    // The evaluated text is appended at the end of the list.
                    word = CRunner.GetWord(place.LineI , place.WordI);
                    if(word.Value != "(") {
                        CRunner.ThrowError("Missing \"(\".",place.LineI);
                    }
                    RunReturn = CRunner.RunCode(place , true , true , ref locals);
                    place = RunReturn.place;
                    place.WordI ++;//Move past the ")".
                    list.Items.Add(RunReturn.vString);
					return new MethodReturn(place);
				case "insert":
                    word = CRunner.GetWord(place.LineI , place.WordI);
                    if(word.Value != "(") {
                        CRunner.ThrowError("Missing \"(\".",place.LineI);
                    }
                    // The index is evaluated first as a number, then the text. Items.Insert throws
                    // for an index below 0 or above Count, for example 5 in a three-item list.
                    RunReturn = CRunner.RunCode(place , false , true , ref locals);
                    place = RunReturn.place;
                    place.WordI ++;//Move past the ",".
                    int itemIndex = (int)RunReturn.vDouble;
                    RunReturn = CRunner.RunCode(place , true , true , ref locals);
                    place = RunReturn.place;
                    place.WordI ++;//Move past the ")".
                    list.Items.Insert(itemIndex,RunReturn.vString);
					return new MethodReturn(place);
				case "count":
					// Returns the number of items as text formatted with CRunner.cul.
					return new MethodReturn(place,list.Items.Count.ToString(Dbasic.CRunner.cul),0.0);
                case "removeat":
                    word = CRunner.GetWord(place.LineI , place.WordI);
                    if(word.Value != "(") {
                        CRunner.ThrowError("Missing \"(\".",place.LineI);
                    }
                    RunReturn = CRunner.RunCode(place , false , true , ref locals);
                    place = RunReturn.place;
                    place.WordI ++;
                    // Removing an item can raise SelectedIndexChanged, so the flag is cleared to
                    // keep the script sub from running and is restored afterwards. If RemoveAt
                    // throws for a bad index, the flag stays false.
                    list.selectionEvent = false;
                    list.Items.RemoveAt((int)RunReturn.vDouble);
                    list.selectionEvent = true;
					return new MethodReturn(place);
                case "remove":
                    word = CRunner.GetWord(place.LineI , place.WordI);
                    if(word.Value != "(") {
                        CRunner.ThrowError("Missing \"(\".",place.LineI);
                    }
                    RunReturn = CRunner.RunCode(place , true , true , ref locals);
                    place = RunReturn.place;
                    place.WordI ++;
                    list.selectionEvent = false;
                    // Items.Remove removes the first item equal to the string and does nothing if
                    // no item matches.
                    list.Items.Remove(RunReturn.vString);
                    list.selectionEvent = true;
					return new MethodReturn(place);
				case "selectedindex":
					if(assign) {//Set
                        RunReturn = CRunner.RunCode(place , false , true , ref locals);
                        place = RunReturn.place;
                        // Here selectionEvent is left set, so a change of selection raises
                        // SelectedIndexChanged and runs a hooked selectionchanged sub. A value of
                        // -1 clears the selection.
                        list.SelectedIndex=(int)RunReturn.vDouble;
						return new MethodReturn(place);
					} //Get
					return new MethodReturn(place,list.SelectedIndex.ToString(Dbasic.CRunner.cul),0.0);
                case "clear":
                    list.Items.Clear();
					return new MethodReturn(place);
				case "item":
                    // The assignment form item(index) = text reads the index first, then steps
                    // past ")" and "=" before evaluating the new text.
                    if(assign) {
                        RunReturn = CRunner.RunCode(place , false , true , ref locals);
                        place = RunReturn.place;
                        int index = (int)RunReturn.vDouble;
                        place.WordI ++;//Move past the ")".
                        place.WordI ++;//Move past the "=".
                        RunReturn = CRunner.RunCode(place , true , true , ref locals);
                        place = RunReturn.place;
                        list.selectionEvent = false;
                        list.Items[index]=RunReturn.vString;
                        list.selectionEvent = true;
						return new MethodReturn(place);
					}
					// The get form steps one word itself before evaluating the index. Items[index]
					// throws for an index outside 0 to Count-1.
					place.WordI ++;
					RunReturn = CRunner.RunCode(place,false , true , ref locals);
					place = RunReturn.place;
					int itemIndex2 = (int)RunReturn.vDouble;
                    place.WordI ++;//Move past the ")".
					return new MethodReturn(place,list.Items[itemIndex2].ToString(),0.0);
            }
            // A property name that matches no case returns the place unchanged with no value.
            return new MethodReturn(place);
		}
		/// <summary>
		/// Uses the label argument order without the text: parent, name, left, top, width, height.
		/// The list starts empty, visible, white and with black text.
		/// </summary>
		public MethodReturn addListBox(Place place, ref Locals locals) {
            CEnhancedListBox list;
            RunReturn RunReturn;
            string name; 
            string parentName; 
            int left; 
            int top; 
            int width;
			int height;
            Color textColor=Color.Black;
            place.WordI ++;//Move past the ":".
            Word word = CRunner.nextWord(false , ref place);
            // Same parent rule as for labels: an Immediate word naming a registered control is
            // used as is, and anything else is evaluated as a string.
            if(((word.KeyWord & CConstants.Immediate) == CConstants.Immediate) && (CRunner.htControls.Contains(word.Value.ToLower(Dbasic.CRunner.cul)))) {
                parentName=CRunner.nextWord(true , ref place).Value.ToLower(Dbasic.CRunner.cul);
            }
            else {
                RunReturn = CRunner.RunCode(place , true , true , ref locals);
                place = RunReturn.place;
                parentName=RunReturn.vString.ToLower(Dbasic.CRunner.cul);
            }
            place.WordI ++;//Move past the ",".
            RunReturn = CRunner.RunCode(place , true , true , ref locals);
			place = RunReturn.place;
			name=RunReturn.vString.ToLower(Dbasic.CRunner.cul);
            place.WordI ++;//Move past the ",".
            RunReturn = CRunner.RunCode(place , false , true , ref locals);
			place = RunReturn.place;
			left=(int)RunReturn.vDouble;
            place.WordI ++;//Move past the ",".
            RunReturn = CRunner.RunCode(place , false , true , ref locals);
			place = RunReturn.place;
			top=(int)RunReturn.vDouble;
            place.WordI ++;//Move past the ",".
            RunReturn = CRunner.RunCode(place , false , true , ref locals);
			place = RunReturn.place;
			width=(int)RunReturn.vDouble;
            place.WordI ++;//Move past the ",".
            RunReturn = CRunner.RunCode(place , false , true , ref locals);
			place = RunReturn.place;
			height=(int)RunReturn.vDouble;
            Color backColor = Color.White;
            place.WordI ++;//Move past the ")".
            list =new CEnhancedListBox();
            list.name = name;
            list.Left = left;
            list.Top = top;
            list.Height = height;
            list.Width = width;
            list.Text = "";
            list.BackColor = backColor;
            list.ForeColor = textColor;
            list.Visible = true;
            // The parent must already be registered. A duplicate name throws.
			Control parent=(Control)((WrapControl)CRunner.htControls[parentName]).control;
            CRunner.htControls.Add(name,new WrapControl(list,this));
            parent.Controls.Add(list);
            // The list is already registered and its name is lower case, so AddEvents builds sub
            // names from that lower-cased name.
            AddEvents(list);
            return new MethodReturn(place);
        }
        /// <summary>
        /// Each handler is hooked only if the matching name_event sub exists in htSubs at the time
        /// of the call.
        /// </summary>
        private void AddEvents(CEnhancedListBox list) {
            if(CRunner.htSubs.Contains(list.name+"_selectionchanged")) {
                list.SelectedIndexChanged += new EventHandler(SelectedIndexChanged);
            }
            if(CRunner.htSubs.Contains(list.name+"_gotfocus")) {
                list.GotFocus += new EventHandler(GotFocus);
            }
            if(CRunner.htSubs.Contains(list.name+"_lostfocus")) {
                list.LostFocus += new EventHandler(LostFocus);
            }
        }
        /// <summary>
        /// Starts the selectionchanged sub with three parameters. "sender" holds the control name.
        /// The values of words 2 and 3 on the sub's declaration line name the parameters that
        /// receive the selected index and the selected item's text. With nothing selected these are
        /// "-1" and "".
        /// </summary>
        private void SelectedIndexChanged(Object sender , EventArgs e) {
            CEnhancedListBox list = (CEnhancedListBox)sender;
            // Returns without running the sub while Property is changing items with the flag
            // cleared.
            if(!list.selectionEvent) {
                return;
            }
            Place place = (Place)CRunner.htSubs[list.name+"_selectionchanged"];
            Hashtable parameters = new Hashtable();
            parameters.Add("sender",list.name);
            parameters.Add(((Word)((Line)CRunner.lines[place.LineI]).words[2]).Value , list.SelectedIndex.ToString(Dbasic.CRunner.cul));
            parameters.Add(((Word)((Line)CRunner.lines[place.LineI]).words[3]).Value , (list.SelectedIndex >= 0 ? list.SelectedItem.ToString() : ""));
            CRunner.StartSub(place , parameters);
        }
        /// <summary>
        /// Focus subs receive only the sender parameter holding the control name.
        /// </summary>
        private void GotFocus(Object sender , EventArgs e) {
            CEnhancedListBox list = (CEnhancedListBox)sender;
            Place place = (Place)CRunner.htSubs[list.name+"_gotfocus"];
            Hashtable parameters = new Hashtable();
            parameters.Add("sender",list.name);
            CRunner.StartSub(place , parameters);
        }
        private void LostFocus(Object sender , EventArgs e) {
            CEnhancedListBox list = (CEnhancedListBox)sender;
            Place place = (Place)CRunner.htSubs[list.name+"_lostfocus"];
            Hashtable parameters = new Hashtable();
            parameters.Add("sender",list.name);
            CRunner.StartSub(place , parameters);
        }
        /// <summary>
        /// Hooks one handler on demand for an event name, and ignores names it does not know. The
        /// handler still finds its sub through htSubs under the control name and event name.
        /// </summary>
        public override void AddRunTimeEvent(Object sender, String eventName) {
            CEnhancedListBox list = (CEnhancedListBox)sender;
            switch(eventName) {
                case "selectionchanged":
                    list.SelectedIndexChanged += new EventHandler(SelectedIndexChanged);
                    break;
                case "gotfocus":
                    list.GotFocus += new EventHandler(GotFocus);
                    break;
                case "lostfocus":
                    list.LostFocus += new EventHandler(LostFocus);
                    break;
            }
        }
        /// <summary>
        /// Builds a list box from a designer string, including its initial items, text and font
        /// size. As in CLabel.ShortAdd, the list is registered before its parent is looked up.
        /// </summary>
        public override void ShortAdd(String s) {
            CEnhancedListBox list = new CEnhancedListBox();
            float size;
            int left , top , width , height;
            String text;
            String name;
            String parent;
            String[] items;
            Color backColor , foreColor;
            bool enabled , visible;
			CBuildDesigner.ListBoxGetProperties(s,out parent,out name,out left,out top,out width,out height,out text,out backColor,out foreColor,out enabled,out visible,out items,out size);
            list.name = name.ToLower(Dbasic.CRunner.cul);
            list.Left = left;
            list.Top = top;
            list.Width = width;
            list.Height = height;
            list.Text = text;
            list.BackColor = backColor;
            list.ForeColor = foreColor;
            list.Enabled = enabled;
            list.Visible = visible;
            list.Font = new Font(list.Font.Name , size , list.Font.Style);
            // Items are added in the order ListBoxGetProperties returns them.
            foreach(String item in items) {
                list.Items.Add(item);
            }
            CRunner.htControls.Add(list.name,new WrapControl(list,this));
            Control listParent = (Control)((WrapControl)CRunner.htControls[parent]).control;
            listParent.Controls.Add(list);
            AddEvents(list);
        }
        #endregion
    }
}
