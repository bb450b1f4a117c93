/*
 * Implements the label control for the scripting language. addLabel builds a label from a script
 * call, and ShortAdd builds one from a designer string. Property reads or sets a label's
 * properties at run time. Both builders register the label in CRunner.htControls under its
 * lower-cased name and add it to its parent's Controls, and Property later finds it by that name.
 * Property handles only "transparent" itself and hands names listed in htSharedProperties to
 * CRunner.SharedProperties.
 */
namespace Dbasic.Controls {
    using System;
    using EnhancedControls;
    using System.Windows.Forms;
    using System.Drawing;
    using Dbasic.Other;
    /// <summary>
    /// Summary description for Label.
    /// </summary>
    public class CLabel: CControls {
		#region Constructor
        public CLabel(CRunner CRunner):base (CRunner){}
        #endregion
        #region Methods
        /// <summary>
        /// Called with place on the control name. It steps to the property name and, for an
        /// assignment, one more word past the "=" so that RunCode evaluates the right-hand side. A
        /// name that is neither "transparent" nor shared returns the place with no value.
        /// </summary>
        protected override MethodReturn Property(String name, Place place, bool assign, ref Locals locals) {
			//Get the instance of the object on the form.
			WrapControl wc=(WrapControl)CRunner.htControls[name];
            CEnhancedLabel lbl = (CEnhancedLabel)wc.control;
			//Get the property name.
            place.WordI ++;
            Word word = CRunner.nextWord(true , ref place);
			String propertyName=word.Value;
            if(assign) {
                place.WordI++;//Move past the "="
            }
            switch(propertyName) {//Check for control specific properties.
                case "transparent":
                    if(assign) {//Set
                        RunReturn RunReturn = CRunner.RunCode(place , true , true , ref locals);
                        place = RunReturn.place;
                        // Boolean.Parse throws a FormatException for any text other than true or
                        // false, for example "yes" or "1".
                        lbl.Transparent=Boolean.Parse(RunReturn.vString.ToLower(Dbasic.CRunner.cul));
                        lbl.Refresh();
						return new MethodReturn(place);
                    } //Get
					// The get form returns "true" or "false" in lower case.
					return new MethodReturn(place,lbl.Transparent.ToString(Dbasic.CRunner.cul).ToLower(Dbasic.CRunner.cul),0d);
            }
            if(CRunner.htSharedProperties.Contains(propertyName)) { //Check for shared properties. - Pass the control to the method that handles shared properties
                return CRunner.SharedProperties(lbl,propertyName,ref place,assign,ref locals);
            }
            return new MethodReturn(place);
		}
		/// <summary>
		/// Reads the arguments parent, name, left, top, width, height and text in that order,
		/// stepping place past each separator. The new label always starts visible with black text.
		/// </summary>
		public MethodReturn addLabel(Place place, ref Locals locals) {
            CEnhancedLabel lbl;
            RunReturn RunReturn;
            string name;
            string parentName;
            string text;
            int left;
            int top;
            int width;
            int height;
			Color textColor=Color.Black;
            place.WordI ++;//Move past the ":".
            Word word = CRunner.nextWord(false , ref place);
            // A word flagged Immediate whose lower-cased value is already a registered control is
            // taken as the parent name directly. Any other word is evaluated as a string
            // expression, such as a variable holding the name.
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
			// The int cast truncates toward zero, so 10.9 gives 10 and -0.5 gives 0.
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
            place.WordI ++;//Move past the ",".
            RunReturn = CRunner.RunCode(place , true , true , ref locals);
			place = RunReturn.place;
			text=RunReturn.vString;
			// The back color is a fixed ARGB value that no argument can change.
			Color backColor=Color.FromArgb(-2830136);
            place.WordI ++;//Move past the ")".
            lbl =new CEnhancedLabel();
            lbl.name = name;
            lbl.Left = left;
            lbl.Top = top;
            lbl.Height = height;
            lbl.Width = width;
            lbl.Text = text;
            lbl.BackColor = backColor;
            lbl.ForeColor = textColor;
            lbl.Visible = true;
			// The parent must already be registered; an unknown parent throws before the label
			// is registered.
			Control parent=(Control)((WrapControl)CRunner.htControls[parentName]).control;
            // Hashtable.Add throws ArgumentException for a name that is already registered, and
            // then the label is never added to the parent.
            CRunner.htControls.Add(name,new WrapControl(lbl,this));
            parent.Controls.Add(lbl);
            return new MethodReturn(place);
        }
        private void AddEvents(CEnhancedLabel lbl) {

        }
        public override void AddRunTimeEvent(Object sender, String name) {

        }
        /// <summary>
        /// LabelGetProperties splits the designer string s into its fields. Unlike addLabel, this
        /// path also sets enabled, visible, transparency and font size, and it keeps the default
        /// font's name and style.
        /// </summary>
        public override void ShortAdd(String s) {
            CEnhancedLabel lbl = new CEnhancedLabel();
            float size;
            int left , top , width , height;
            String text;
            String name;
            String parent;
            Color backColor , foreColor;
			bool enabled,visible,transparent;
            CBuildDesigner.LabelGetProperties(s,out parent,out name,out left,out top,out width,out height,out text,out backColor,out foreColor,out enabled,out visible,out size,out transparent);
            lbl.name = name.ToLower(Dbasic.CRunner.cul);
            lbl.Left = left;
            lbl.Top = top;
            lbl.Width = width;
            lbl.Height = height;
            lbl.Text = text;
            lbl.BackColor = backColor;
            lbl.ForeColor = foreColor;
            lbl.Enabled = enabled;
            lbl.Visible = visible;
            lbl.Transparent = transparent;
            lbl.Font = new Font(lbl.Font.Name , size , lbl.Font.Style);
            // Here the label is registered before the parent lookup. An unregistered parent makes
            // the lookup throw after the label is already in htControls but before it is shown.
            CRunner.htControls.Add(lbl.name,new WrapControl(lbl,this));
            Control lblParent = (Control)((WrapControl)CRunner.htControls[parent]).control;
            lblParent.Controls.Add(lbl);
			AddEvents(lbl);
        }
        #endregion
    }
}
