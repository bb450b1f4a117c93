/*
 * Backs the image-button control. addImageButton builds one from script arguments and ShortAdd
 * builds one from a designer description. Both register the button in CRunner.htControls and
 * attach click, button-down and button-up handlers for whichever "<name>_click",
 * "<name>_buttondown" and "<name>_buttonup" subs exist. Property reads or assigns the image, mode,
 * transparent and text members and passes other shared properties to CRunner. Unlike the picture
 * control, the bitmap is stored straight into MyBitmap with no file string kept, and each
 * assignment ends with Refresh so the button repaints with its new state.
 */
using System;
using System.Windows.Forms;
using Dbasic.Other;
using System.Collections;
using System.Drawing;
using Dbasic.EnhancedControls;

namespace Dbasic.Controls
{
    public class CImageButton : CControls
    {   
        public CImageButton(CRunner CRunner)
            : base(CRunner)
        {
        }

        /// <summary>
        /// Reads or assigns one property of the button registered under name. It uses the same word
        /// stepping as the picture control: one step before the property name is read, and on
        /// assignment one more before the value expression. Unknown names that are not shared
        /// properties are ignored, and the place after the name is returned.
        /// </summary>
        protected override MethodReturn Property(String name, Place place, bool assign, ref Locals locals)
        {
            WrapControl wc = (WrapControl)CRunner.htControls[name];

            CEnhancedImageButton btn = (CEnhancedImageButton)wc.control;


            string sProperty;
            place.WordI++;

            Word wProperty = CRunner.nextWord(true, ref place);
            sProperty = wProperty.Value;
            if (assign) place.WordI++;


            switch (sProperty)
            {
                case "image":
                    if (assign)
                    {
                        RunReturn rrReturn = CRunner.RunCode(place, true, true, ref locals);
                        place = rrReturn.place;
                        // An empty string removes the bitmap; any other string is converted
                        // through CRunner.BitmapFromString.
                        if (rrReturn.vString.Length == 0)
                            btn.MyBitmap = null;
                        else
                            btn.MyBitmap = CRunner.BitmapFromString(rrReturn.vString);
                        btn.Refresh();
                        return new MethodReturn(place);
                    }
                    // As with pictures, the bitmap goes out through CRunner.returnObject, and the
                    // string result is only the marker "~name.", for example "~btn1." for a button
                    // named btn1.
                    CRunner.returnObject = btn.ReturnImage;
                    return new MethodReturn(place, "~" + btn.name+".", 0);

                case "mode":
                    if (assign)
                    {
                        RunReturn rrReturn = CRunner.RunCode(place, true, true, ref locals);
                        place = rrReturn.place;
                        // Only the mode string is stored; the button is then repainted with it.
                        btn.imageMode = rrReturn.vString;
                        btn.Refresh();
                        return new MethodReturn(place);
                    }
                    return new MethodReturn(place, btn.imageMode, 0);

                case "transparent":
                    if (assign)
                    {
                        RunReturn rrReturn = CRunner.RunCode(place, true, true, ref locals);
                        place = rrReturn.place;
                        // bool.Parse accepts only "true" or "false", so a value such as "yes" or
                        // "1" throws FormatException.
                        btn.Transparent= bool.Parse(rrReturn.vString.ToLower(CRunner.cul));
                        btn.Refresh();
                        return new MethodReturn(place);
                    }
                    // bool.ToString gives "True" or "False". Lower-casing turns these into "true"
                    // or "false", which are the same forms the assignment accepts.
                    return new MethodReturn(place, btn.Transparent.ToString(CRunner.cul).ToLower(CRunner.cul), 0);

                case "text":
                    if (assign)
                    {
                        RunReturn rrReturn = CRunner.RunCode(place, true, true, ref locals);
                        place = rrReturn.place;
                        btn.Text = rrReturn.vString;
                        btn.Refresh();
                        return new MethodReturn(place);
                    }
                    return new MethodReturn(place, btn.Text, 0);


                default:
                    if (CRunner.htSharedProperties.Contains(sProperty)) return CRunner.SharedProperties(btn, sProperty, ref place, assign, ref locals);
                    break;
            }

            return new MethodReturn(place);

        }


        /// <summary>
        /// Each of the three handlers is attached only when the script defines its sub, so a button
        /// without a buttondown sub makes no script call on a mouse press.
        /// </summary>
        private void AddEvents(CEnhancedImageButton btn)
        {
            if (CRunner.htSubs.Contains(btn.name + "_click"))
                btn.Click += new EventHandler(Click);
            if (CRunner.htSubs.Contains(btn.name + "_buttondown"))
                btn.MouseDown+=new MouseEventHandler(_MouseDown);
            if (CRunner.htSubs.Contains(btn.name + "_buttonup"))
                btn.MouseUp+=new MouseEventHandler(_MouseUp);
        }

        /// <summary>
        /// Handles the three event names that can be bound at run time; other names are ignored.
        /// </summary>
        public override void AddRunTimeEvent(object sender, string eventName)
        {
            CEnhancedImageButton btn = (CEnhancedImageButton )sender;

            switch (eventName)
            {
                case "click":
                    btn.Click += new EventHandler(Click);
                    break;
                case "buttondown":
                    btn.MouseDown += new MouseEventHandler(_MouseDown);
                    break;
                case "buttonup":
                    btn.MouseUp+=new MouseEventHandler(_MouseUp);
                    break;

            }
        }


        /// <summary>
        /// Fires for any mouse button. The sub is not told which button was pressed; it receives
        /// only the button name under "sender".
        /// </summary>
        private void _MouseDown(object sender, MouseEventArgs e)
        {

            CEnhancedImageButton btn = (CEnhancedImageButton)sender;
            Place p = (Place)CRunner.htSubs[btn.name + "_buttondown"];
            Hashtable ht = new Hashtable();
            ht.Add("sender", btn.name);
            CRunner.StartSub(p, ht);
        }
        private void _MouseUp(object sender, MouseEventArgs e)
        {

            CEnhancedImageButton btn = (CEnhancedImageButton)sender;
            Place p = (Place)CRunner.htSubs[btn.name + "_buttonup"];
            Hashtable ht = new Hashtable();
            ht.Add("sender", btn.name);
            CRunner.StartSub(p, ht);
        }



        /// <summary>
        /// The sub is read from htSubs on every click, so rebinding the entry takes effect without
        /// attaching the handler again.
        /// </summary>
        private void Click(object sender, EventArgs e)
        {

            CEnhancedImageButton btn = (CEnhancedImageButton)sender;
            Place p = (Place)CRunner.htSubs[btn.name + "_click"];
            Hashtable ht = new Hashtable();
            ht.Add("sender", btn.name);
            CRunner.StartSub(p, ht);


        }

        /// <summary>
        /// Builds a button from a designer description read through
        /// CBuildDesigner.ImageButtonGetProperties.
        /// </summary>
        public override void ShortAdd(String s)
        {
            CEnhancedImageButton btn = new CEnhancedImageButton();
            float fontSize;
            int x, y, width, Height;
            string name,sParent,imageMode,Text,sPicFile;
            System.Drawing.Color BackColor, ForeColor;
            bool enabled, visible,Transparant;
            

            CBuildDesigner.ImageButtonGetProperties(s, out sParent, out name, out x, out y, out width, out Height,out Text, out BackColor, out ForeColor, out imageMode,out sPicFile, out Transparant, out enabled, out visible, out fontSize);

            btn.name =name.ToLower(CRunner.cul);
            btn.Left = x;
            btn.Top = y;
            btn.Width = width;
            btn.Height = Height;

            btn.Text = Text;
            btn.BackColor = BackColor;
            btn.ForeColor = ForeColor;
            btn.Enabled = enabled;
            btn.Visible = visible;
            btn.imageMode = imageMode;
            btn.Transparent = Transparant;

            if (sPicFile.Length > 0)
                btn.MyBitmap = CRunner.BitmapFromString(sPicFile);


            // A Font's size cannot be changed in place, so a new font is built with the described
            // size, keeping the current family and style.
            btn.Font = new System.Drawing.Font(btn.Font.Name, fontSize, btn.Font.Style);


            CRunner.htControls.Add(btn.name,new WrapControl(btn,this));
            Control ctrParent = (Control)((WrapControl)CRunner.htControls[sParent]).control;
            ctrParent.Controls.Add(btn);
            AddEvents(btn);
        }




        /// <summary>
        /// Parses parent, name, x, y, width, height and text in that order, stepping past the word
        /// after each. It creates a visible button with black text, a fixed back color and the
        /// "cnormalimage" mode. Numbers are truncated by the int cast, so a width of 80.7 becomes
        /// 80.
        /// </summary>
        public MethodReturn addImageButton(Place place, ref Locals locals)
        {
            RunReturn rrReturn;


            Color ForeColor = Color.Black;

            //parent
            string sParent;
            place.WordI++;
            Word wParent;
            wParent = CRunner.nextWord(false, ref place);
            // A parent written as an Immediate-flagged word that names a registered control is
            // used as it is; otherwise it is evaluated as a string expression.
            if ((wParent.KeyWord & CConstants.Immediate) == CConstants.Immediate && CRunner.htControls.Contains(wParent.Value.ToLower(CRunner.cul)))
            {
                sParent = CRunner.nextWord(true, ref place).Value.ToLower(CRunner.cul);
            }
            else
            {
                rrReturn = CRunner.RunCode(place, true, true, ref locals);
                place = rrReturn.place;
                sParent = rrReturn.vString.ToLower(CRunner.cul);
            }

            place.WordI++;

            //Name
            rrReturn = CRunner.RunCode(place, true, true, ref locals);
            place = rrReturn.place;
            string sName = rrReturn.vString.ToLower(CRunner.cul);
           
            place.WordI++;

            //x
            rrReturn = CRunner.RunCode(place, false, true, ref locals);
            place = rrReturn.place;
            int x =(int) rrReturn.vDouble;
            place.WordI++;

            //y
            rrReturn = CRunner.RunCode(place, false, true, ref locals);
            place = rrReturn.place;
            int y = (int)rrReturn.vDouble;
            place.WordI++;

            //Width
            rrReturn = CRunner.RunCode(place, false, true, ref locals);
            place = rrReturn.place;
            int width = (int)rrReturn.vDouble;
            place.WordI++;

            //Height
            rrReturn = CRunner.RunCode(place, false, true, ref locals);
            place = rrReturn.place;
            int Height = (int)rrReturn.vDouble;
            place.WordI++;

            //Text
            rrReturn = CRunner.RunCode(place, true, true, ref locals);
            place = rrReturn.place;
            string Text = rrReturn.vString;
            
            Color BackColor = Color.FromArgb(212, 208, 200);


            place.WordI++;


            CEnhancedImageButton btn = new CEnhancedImageButton();
            btn.name = sName;
            btn.Left = x;
            btn.Top = y;
            btn.Height = Height;
            btn.Width = width;
            btn.Text = Text;
            btn.BackColor = BackColor;
            btn.ForeColor = ForeColor;
            btn.Visible = true;
            btn.imageMode = "cnormalimage";

            // An unknown parent throws here, before the button is registered.
            Control panel = (Control)((WrapControl)CRunner.htControls[sParent]).control;
            // A duplicate name throws here, before the button is on the parent.
            CRunner.htControls.Add(sName, new WrapControl(btn, this));
            panel.Controls.Add(btn);
            AddEvents(btn);
            return new MethodReturn(place);
        }

    }
}
