/*
 * Backs the picture control of the script language. A script statement creates one through
 * addImage, and a designer description string creates one through ShortAdd; both register it in
 * CRunner.htControls under its lower-cased name and attach a click handler when a sub named
 * "<name>_click" exists. Property then reads or assigns the image, mode and loadpicture members,
 * and hands other shared properties to CRunner. LoadPicture is the only code here that turns the
 * stored mode string into a PictureBoxSizeMode and the stored file string into a bitmap, so
 * imageMode and picFile must be set before it runs.
 */
using System;
using Dbasic.Other;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;
using Dbasic.EnhancedControls;

namespace Dbasic.Controls
{
    public class CImage : CControls
    {

        public CImage(CRunner CRunner)
            : base(CRunner)
        {
        }

        /// <summary>
        /// Reads or assigns one property of the picture registered under name. One word is skipped
        /// before the property name is read, and on assignment one more is skipped before the value
        /// expression. Each branch returns the place where parsing stopped, so the caller continues
        /// from there. A property that matches no case and is not a shared property is ignored, and
        /// the place after its name is returned.
        /// </summary>
        protected override MethodReturn Property(String name, Place place, bool assign, ref Locals locals)
        {
            WrapControl wc = (WrapControl)CRunner.htControls[name];

            CEnhancedImage img = (CEnhancedImage)wc.control;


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
                        img.picFile = rrReturn.vString;
                        // An empty string clears the picture at once, because LoadPicture only
                        // loads when picFile is non-empty and would leave the old image shown.
                        if (rrReturn.vString.Length == 0)
                            img.Image = null;
                        else
                            LoadPicture(img);
                        return new MethodReturn(place);
                    }
                    // The bitmap itself goes out through CRunner.returnObject. The returned string
                    // is only a marker of the form "~" + name + ".", so a picture named pic1
                    // yields "~pic1.".
                    CRunner.returnObject = img.ReturnImage;
                    return new MethodReturn(place, "~" + img.name + ".", 0);

                case "mode":
                    if (assign)
                    {
                        RunReturn rrReturn = CRunner.RunCode(place, true, true, ref locals);
                        place = rrReturn.place;
                        img.imageMode = rrReturn.vString;
                        // Running LoadPicture again applies the new mode at once, and it reloads
                        // the bitmap when picFile is set.
                        LoadPicture(img);
                        return new MethodReturn(place);
                    }
                    return new MethodReturn(place, img.imageMode, 0);
                // Unlike assigning image, an empty argument here keeps the current picture, since
                // LoadPicture skips empty file strings. The final step moves past the word that
                // ends the argument.
                case "loadpicture":
                    {
                        RunReturn rrReturn = CRunner.RunCode(place, true, true, ref locals);
                        place = rrReturn.place;
                        img.picFile = rrReturn.vString;
                        LoadPicture(img);
                        place.WordI++;
                        return new MethodReturn(place);
                    }


                default:
                    if (CRunner.htSharedProperties.Contains(sProperty)) 
                        return CRunner.SharedProperties(img,sProperty,ref place,assign,ref locals);
                    break;
            }

            return new MethodReturn(place);

        }

        /// <summary>
        /// Parses the arguments parent, name, x, y, width and height in that order, stepping one
        /// word past each separator, and builds a visible picture with a beige back color. Numbers
        /// are truncated by the int cast, so 12.9 becomes 12.
        /// </summary>
        public MethodReturn addImage(Place place, ref Locals locals)
        {
            place.WordI++;
            string sParent;
            Word wParent;
            wParent = CRunner.nextWord(false, ref place);
            // A parent given as an Immediate-flagged word that already names a registered control
            // is taken literally. Anything else is evaluated as a string expression, so the parent
            // name can also come from a variable.
            if ((wParent.KeyWord & CConstants.Immediate) == CConstants.Immediate && CRunner.htControls.Contains(wParent.Value.ToLower(CRunner.cul)))
            {
                sParent = CRunner.nextWord(true, ref place).Value.ToLower(CRunner.cul);
            }
            else
            {
                RunReturn rrParent = CRunner.RunCode(place, true, true, ref locals);
                place = rrParent.place;
                sParent = rrParent.vString.ToLower(CRunner.cul);
            }

            place.WordI++;

            //Name
            RunReturn rrName = CRunner.RunCode(place, true, true, ref locals);
            place = rrName.place;
            string sName = rrName.vString.ToLower(CRunner.cul);
            place.WordI++;

            //x
            RunReturn rrX = CRunner.RunCode(place, false, true, ref locals);
            place = rrX.place;
            int x = (int)rrX.vDouble;
            place.WordI++;

            //y
            RunReturn rrY = CRunner.RunCode(place, false, true, ref locals);
            place = rrY.place;
            int y = (int)rrY.vDouble;
            place.WordI++;

            //Width
            RunReturn rrWidth = CRunner.RunCode(place, false, true, ref locals);
            place = rrWidth.place;
            int width = (int)rrWidth.vDouble;
            place.WordI++;

            //Height
            RunReturn rrHeight = CRunner.RunCode(place, false, true, ref locals);
            place = rrHeight.place;
            int Height = (int)rrHeight.vDouble;

            Color backColor = Color.Beige;

            

            place.WordI++;


            CEnhancedImage img = new CEnhancedImage();
            img.name = sName;
            img.Left = x;
            img.Top = y;
            img.Height = Height;
            img.Width = width;
            img.BackColor = backColor;
            img.Visible = true;

            // The parent is looked up before registration, so an unknown parent name throws here
            // and the new picture is never registered.
            Control panel = (Control)((WrapControl)CRunner.htControls[sParent]).control;
            // Adding a name that is already registered throws before the picture is placed on
            // the parent.
            CRunner.htControls.Add(sName, new WrapControl(img, this));
            panel.Controls.Add(img);
            AddEvents(img);
            return new MethodReturn(place);
        }

        /// <summary>
        /// Only a click handler exists for pictures. It is attached only when the script already
        /// defines the matching sub; later bindings go through AddRunTimeEvent.
        /// </summary>
        private void AddEvents(CEnhancedImage img)
        {
            if (CRunner.htSubs.Contains(img.name + "_click"))
                img.Click += new EventHandler(Click);
        }

      
        /// <summary>
        /// Only "click" is handled; any other event name leaves the picture unchanged.
        /// </summary>
        public override void AddRunTimeEvent(object sender, string eventName)
        {
            CEnhancedImage img = (CEnhancedImage)sender;

            switch (eventName)
            {
                case "click":
                    img.Click += new EventHandler(Click);
                    return;


            }
        }

        /// <summary>
        /// The sub is looked up in htSubs each time the event fires, so replacing that entry
        /// redirects the click without attaching the handler again. The picture name is passed in a
        /// table under the key "sender".
        /// </summary>
        private void Click(object sender, EventArgs e)
        {
            CEnhancedImage img = (CEnhancedImage)sender;
            Place p = (Place)CRunner.htSubs[img.name + "_click"];
            Hashtable ht = new Hashtable();
            ht.Add("sender",img.name);
            CRunner.StartSub(p, ht);


        }



        /// <summary>
        /// Builds a picture from a designer description read through
        /// CBuildDesigner.ImageGetProperties. SizeMode is only set inside LoadPicture, so with no
        /// picture file the stored mode has no effect until a later mode or image assignment.
        /// </summary>
        public override void ShortAdd(String s)
        {
            CEnhancedImage img = new CEnhancedImage();

            int x, y, width, Height;
            string name,sParent,imageMode,sPicFile;
            Color BackColor;
            bool enabled, visible;



            CBuildDesigner.ImageGetProperties(s, out sParent, out name, out x, out y, out width, out Height, out imageMode, out sPicFile, out BackColor, out enabled, out visible);

            img.name = name.ToLower(CRunner.cul);
            img.Left = x;
            img.Top = y;
            img.Width = width;
            img.Height = Height;
            img.imageMode = imageMode;

            img.BackColor = BackColor;
            img.Enabled = enabled;
            img.Visible = visible;
            img.picFile = sPicFile;

            if(sPicFile.Length >0)
                LoadPicture(img);


            CRunner.htControls.Add(img.name, new WrapControl(img, this));
            Control ctrParent = (Control)((WrapControl)CRunner.htControls[sParent]).control;
            ctrParent.Controls.Add(img);
            AddEvents(img);

        }

        private void LoadPicture(CEnhancedImage img)
        {
            // Mode names are matched case-insensitively. "cstretchimage" stretches and
            // "ccenterimage" centres; any other string, including an empty one, falls back to
            // Normal.
            switch (img.imageMode.ToLower(CRunner.cul))
            {
                case "cstretchimage":
                    img.SizeMode = PictureBoxSizeMode.StretchImage;
                    break;
                case "ccenterimage":
                    img.SizeMode = PictureBoxSizeMode.CenterImage;
                    break;

                default:
                    img.SizeMode = PictureBoxSizeMode.Normal;
                    break;
            }

            // With an empty picFile the current image is left as it is.
            if (img.picFile.Length > 0) img.Image = CRunner.BitmapFromString(img.picFile);

        }


    }
}
