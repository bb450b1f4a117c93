/*
 * Implements the script-level form object for the interpreter. Property reads a member name from
 * the current statement, then runs a command or reads or assigns a value on a CEnhancedForm taken
 * from CRunner.htControls. Drawing commands evaluate their comma-separated arguments one at a time
 * through CRunner.RunCode. Each call returns the Place where the next read starts, and the result
 * is drawn onto either the form's background graphics or its transparent fore layer, after which
 * only the touched rectangle is invalidated. addForm and ShortAdd register forms under a lowercase
 * name and wire mouse and key handlers to script subs named <form>_<event>. HideForm intercepts
 * closing: it runs the _close sub, honours cancelClose, ends the program for the main form and
 * hides the others.
 */
using Dbasic.EnhancedControls;
using System;
using System.ComponentModel;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using System.IO;

namespace Dbasic.Controls {
    /// <summary>
    /// Script-facing wrapper for forms. Each instance is bound to one CRunner and serves every form
    /// registered with this wrapper in htControls.
    /// </summary>
    public class Cform : CControls {
        /// <summary>
        /// Within the event handlers below, the local Hashtable named vars hides this field.
        /// </summary>
        string[] vars = new string[3];
        public Cform(CRunner CRunner) : base(CRunner) { }

        /// <summary>
        /// Dispatches one form member access. name is the form's key in htControls. On entry place
        /// points at the form name; the first increment steps past it, so the word read next is the
        /// member name. For an assignment, the extra increment skips the token between the member
        /// name and the value expression. The method returns the Place where the caller resumes.
        /// Reads also return the value as a string.
        /// </summary>
        protected override MethodReturn Property(string name, Place place, bool assign, ref Locals locals)
        {
            //Current objects wrappercontrol
            WrapControl ctCurrent = (WrapControl)CRunner.htControls[name];
            //It's TagValue with control being converted to the relative type
            CEnhancedForm ctEncForm = (CEnhancedForm)ctCurrent.control;
            //Get the control's Property's name
            string ePropertyName;
            // Moves from the form name to the separator before the member name. nextWord then
            // consumes the member word.
            place.WordI++;
            Word current = CRunner.nextWord(true, ref place);
            ePropertyName = current.Value;
            // Assignments have one more token before the value. Skipping it lets RunCode and
            // GetColor start directly on the value expression.
            if (assign) {
                place.WordI++;
            }
            switch (ePropertyName) {
                // The first form ever shown becomes mainForm. HideForm later treats that form's
                // close as the end of the program.
                case "show":
                    RunReturn retVal;
                    if (CRunner.mainForm == null) {
                        CRunner.mainForm = ctEncForm;
                    }
                    ctEncForm.MinimizeBox = false;

                    // hideEventAdded guards against subscribing HideForm again on every Show. A
                    // second subscription would run the close logic twice per close.
                    if (ctEncForm.hideEventAdded == false) {
                        ctEncForm.Closing += new CancelEventHandler(HideForm);
                        ctEncForm.hideEventAdded = true;
                    }
                    // The _show sub runs before the window appears, so any drawing or property
                    // changes it makes are in place at the first paint.
                    if (CRunner.htSubs.Contains(ctEncForm.name + "_show")) {
                        Show(ctEncForm);
                    }
                    ctEncForm.Show();
                    CRunner.shownForm = ctEncForm;
                    ctEncForm.activeState = true;
                    return new MethodReturn(place);
                // Assigning repaints the whole background bitmap in the new colour, which erases
                // anything drawn on it before. Reading returns the colour as a signed ARGB integer
                // in the runner's culture. For example, opaque white gives "-1".
                case "color":
                    //BackColor
                    if (assign) {
                        ctEncForm.BackColor = CRunner.GetColor(ref place, ref locals);

                        using (SolidBrush brush = new SolidBrush(ctEncForm.BackColor)) ctEncForm.graphics.FillRectangle(brush, 0, 0, ctEncForm.Width, ctEncForm.Height);
                        ctEncForm.Refresh();
                    } else {
                        return new MethodReturn(place, ctEncForm.BackColor.ToArgb().ToString(CRunner.cul), 0);
                    }

                    return new MethodReturn(place);
                // ThrowError reports the error. If it returns, the break leaves the switch and
                // execution reaches the shared-property lookup below.
                case "dispose":
                    //Dispose - not supported
                    CRunner.ThrowError("Forms do not support Dispose method.", place.LineI);

                    break;

                // The assigned string goes to CRunner.BitmapFromString. An empty string clears the
                // background to BackColor instead of loading an image. The bitmap is drawn scaled
                // into destRect.
                case "image":
                    //Image

                    //Assigning adds image to the form
                    if (assign) {
                        retVal = CRunner.RunCode(place, true, true, ref locals);
                        place = retVal.place;

                        if (retVal.vString.Length == 0) {
                            //If it's just blank then fill the background with (BackColor)
                            using (SolidBrush brush = new SolidBrush(ctEncForm.BackColor)) ctEncForm.graphics.FillRectangle(brush, 0, 0, ctEncForm.Width, ctEncForm.Height);
                        } else {
                            LoadPicture(ctEncForm, CRunner.BitmapFromString(retVal.vString));
                        }

                        ctEncForm.Refresh();
                    } else {
                        //otherwise it is return the image in ~picture(x,y)
                        CRunner.returnObject = ctEncForm.ReturnImage;
                        return new MethodReturn(place, "~" + ctEncForm.name + ".", 0);
                    }

                    return new MethodReturn(place);
                case "visible":
                    //Visible
                    CRunner.ThrowError("Use Hide / Show with forms instead of visible.", place.LineI);

                    break;
                // Close is issued only for the main form or a visible form. HideForm then decides
                // whether the form hides, stays open or ends the program.
                case "close":
                    //Close
                    if (ctEncForm == CRunner.mainForm || ctEncForm.Visible) {
                        ctEncForm.Close();
                    }
                    return new MethodReturn(place);
                // Reports the primary screen width in script units. For example, a 480-pixel
                // screen with fixX = 2 gives "240".
                case "width":
                    //Width
                    return new MethodReturn(place, ((float)Screen.PrimaryScreen.Bounds.Width / CRunner.fixX).ToString(CRunner.cul), 0);
                // Like width, but 52 * scaleY pixels are subtracted from the screen height before
                // it is converted to script units.
                case "height":
                    //Height
                    return new MethodReturn(place, (((float)Screen.PrimaryScreen.Bounds.Height - 52 * CRunner.scaleY) / CRunner.fixY).ToString(CRunner.cul), 0);
                // Only sets the flag. HideForm reads it right after the _close sub runs. Close
                // resets it to false before each _close sub, so the sub has to set it again on
                // every close attempt.
                case "cancelclose":

                    ctEncForm.cancelClose = true;

                    return new MethodReturn(place);
                // place is not advanced here: current is only inspected to require "(" at the
                // current word. The expression is evaluated from there, and the final increment
                // steps over the closing parenthesis.
                case "loadpicture":
                    //LoadImage `(filename)

                    current = CRunner.GetWord(place.LineI, place.WordI);
                    // Reports a syntax error when the argument list does not open with "(".
                    if (current.Value != "(") {
                        CRunner.ThrowError("Missing \"(\"", place.LineI);
                    }

                    retVal = CRunner.RunCode(place, true, true, ref locals);
                    place = retVal.place;
                    // An empty file name clears the background to BackColor. Otherwise the file is
                    // loaded relative to the program directory; see LoadPicture.
                    if (retVal.vString.Length == 0) {
                        //If it's just blank then fill the background with (BackColor)
                        using (SolidBrush brush = new SolidBrush(ctEncForm.BackColor)) ctEncForm.graphics.FillRectangle(brush, 0, 0, ctEncForm.Width, ctEncForm.Height);
                    } else {
                        LoadPicture(ctEncForm, retVal.vString);
                    }

                    ctEncForm.Refresh();

                    place.WordI++;

                    return new MethodReturn(place);
                // bool.Parse accepts only "true" or "false", ignoring case and surrounding spaces.
                // Any other value raises a FormatException.
                case "forelayer":
                    //         ForeLayer
                    //A layer which sits on top of the graphic, and has a background colour of Transparent
                    //You can draw sprites onto this layer, then erase them by redrawing the bitmap in that
                    //area with the backcolour
                    if (assign) {
                        retVal = CRunner.RunCode(place, true, true, ref locals);
                        place = retVal.place;
                        ctEncForm.foreLayer = bool.Parse(retVal.vString);
                        // The fore bitmap is created once, on the first enable. Turning the layer
                        // off and on again keeps its contents.
                        if (ctEncForm.foreLayer && ctEncForm.foreBitmap == null) {
                            // The size is the client area divided by the fix factors, so the layer
                            // is measured in script units like the rest of the drawing
                            // coordinates.
                            ctEncForm.foreBitmap = new Bitmap((int)(ctEncForm.ClientSize.Width / CRunner.fixX), (int)(ctEncForm.ClientSize.Height / CRunner.fixY));
                            ctEncForm.foreGraphics = Graphics.FromImage(ctEncForm.foreBitmap);
                            // The whole layer is filled with foreBrush. The colour key then makes
                            // TransColor transparent when the layer is composited through
                            // imageAttr, so only what is drawn later shows through.
                            ctEncForm.foreGraphics.FillRectangle(CRunner.foreBrush, ctEncForm.destRect);
                            ctEncForm.imageAttr.SetColorKey(CRunner.TransColor, CRunner.TransColor);
                        }
                    } else {
                        // Returns "true" or "false" in lowercase, the same form that bool.Parse
                        // accepts on assignment.
                        return new MethodReturn(place, ctEncForm.foreLayer.ToString(CRunner.cul).ToLower(CRunner.cul), 0);
                    }
                    return new MethodReturn(place);
                // Each background drawing command draws on ctEncForm.graphics. The f-prefixed
                // twins below pass foreGraphics instead, sharing the same argument parsing.
                case "line":
                    //Line `(x1, y1, x2, y2, color)
                    return new MethodReturn(Line(ctEncForm, ctEncForm.graphics, place, ref locals));
                case "polygon":
                    //Polygon `(xarray, yarray, l, color)

                    return new MethodReturn(Polygon(ctEncForm, ctEncForm.graphics, place, ref locals));
                case "circle":
                    //Circle `(x, y, r, color)

                    return new MethodReturn(Circle(ctEncForm, ctEncForm.graphics, place, ref locals));
                case "drawstring":
                    //DrawString `(text, size, x1, y1, x2, y2, color)

                    return new MethodReturn(DrawString(ctEncForm, ctEncForm.graphics, place, ref locals));
                case "drawimage":
                    //DrawImage `(image, x1, y1, x2, y2)

                    return new MethodReturn(DrawImage(ctEncForm, ctEncForm.graphics, place, ref locals));
                // Reads from the background bitmap. fgetpixel reads from foreBitmap instead.
                case "getpixel":
                    //printGetPixel `(x, y)

                    return GetPixel(ctEncForm.bitmap, place, ref locals);
                // Each fore-layer command first requires foreLayer to be true, because
                // foreGraphics and foreBitmap exist only after the layer has been enabled.
                case "fcircle":
                    //        Foreground Draw
                    //Draw on the foreground layer instead of the background

                    //fCircle `(x, y, r, color)
                    if (!ctEncForm.foreLayer) {
                        CRunner.ThrowError("ForeLayer property must be true.", place.LineI);
                    }
                    return new MethodReturn(Circle(ctEncForm, ctEncForm.foreGraphics, place, ref locals));
                case "fdrawstring":
                    //fDrawString `(text, size, x1, y1, x2, y2, color)
                    if (!ctEncForm.foreLayer) {
                        CRunner.ThrowError("ForeLayer property must be true.", place.LineI);
                    }
                    return new MethodReturn(DrawString(ctEncForm, ctEncForm.foreGraphics, place, ref locals));
                case "fdrawimage":
                    //fDrawImage `(image, x1, y1, x2, y2)
                    if (!ctEncForm.foreLayer) {
                        CRunner.ThrowError("ForeLayer property must be true.", place.LineI);
                    }
                    return new MethodReturn(DrawImage(ctEncForm, ctEncForm.foreGraphics, place, ref locals));
                case "fline":
                    //fLine `(x1, y1, x2, y2, color)
                    if (!ctEncForm.foreLayer) {
                        CRunner.ThrowError("ForeLayer property must be true.", place.LineI);
                    }
                    return new MethodReturn(Line(ctEncForm, ctEncForm.foreGraphics, place, ref locals));
                case "fpolygon":
                    //fPolygon `(xarray, yarray, l, color)
                    if (!ctEncForm.foreLayer) {
                        CRunner.ThrowError("ForeLayer property must be true.", place.LineI);
                    }
                    return new MethodReturn(Polygon(ctEncForm, ctEncForm.foreGraphics, place, ref locals));
                // Erase always works on foreGraphics and clears the area back to foreBrush, the
                // same fill that makes the layer transparent.
                case "ferase":
                    //fErase `(x1, y1, width, height)
                    if (!ctEncForm.foreLayer) {
                        CRunner.ThrowError("ForeLayer property must be true.", place.LineI);
                    }
                    return new MethodReturn(Erase(ctEncForm, place, ref locals));
                case "fgetpixel":
                    //fPrintGetPixel `(x, y)
                    if (!ctEncForm.foreLayer) {
                        CRunner.ThrowError("ForeLayer property must be true.", place.LineI);
                    }

                    return GetPixel(ctEncForm.foreBitmap, place, ref locals);
            }
            // Members not handled above, such as position or size, may be handled by the runner's
            // shared implementation. An unknown name falls through and returns place without doing
            // anything.
            if (CRunner.htSharedProperties.Contains(ePropertyName)) {
                return CRunner.SharedProperties(ctEncForm, ePropertyName, ref place, assign, ref locals);
            }

            return new MethodReturn(place);
        }

        /// <summary>
        /// Expects "(x, y)". Each increment skips one punctuation token: the "(", the comma and the
        /// ")". The coordinates are truncated toward zero, so 3.7 reads pixel 3. Bitmap.GetPixel
        /// throws if the point lies outside the bitmap. The result is the ARGB integer as a string.
        /// </summary>
        public MethodReturn GetPixel(Bitmap bmp, Place place, ref Locals locals)
        {
            //printGetPixel `(x, y)
            place.WordI++;
            //x-coordinate
            RunReturn retVal = CRunner.RunCode(place, false, true, ref locals);
            place = retVal.place;
            int x = (int)retVal.vDouble;
            place.WordI++;
            //y-coordinate
            retVal = CRunner.RunCode(place, false, true, ref locals);
            place = retVal.place;
            int y = (int)retVal.vDouble;
            place.WordI++;
            return new MethodReturn(place, bmp.GetPixel(x, y).ToArgb().ToString(CRunner.cul), 0);
        }

        /// <summary>
        /// Parses "x1, y1, x2, y2, color[, b|bf]" and draws a line, an outline box or a filled box.
        /// It returns the Place after the statement so Property can resume there.
        /// </summary>
        private Place Line(CEnhancedForm form, Graphics g, Place place, ref Locals locals)
        {
            int x1;
            int y1;
            int x2;
            int y2;
            //x1
            RunReturn retVal = CRunner.RunCode(place, false, true, ref locals);
            place = retVal.place;
            x1 = (int)retVal.vDouble;
            place.WordI++;
            //y1
            retVal = CRunner.RunCode(place, false, true, ref locals);
            place = retVal.place;
            y1 = (int)retVal.vDouble;
            place.WordI++;
            //x2
            retVal = CRunner.RunCode(place, false, true, ref locals);
            place = retVal.place;
            x2 = (int)retVal.vDouble;
            place.WordI++;
            //y2
            retVal = CRunner.RunCode(place, false, true, ref locals);
            place = retVal.place;
            y2 = (int)retVal.vDouble;
            place.WordI++;
            //Color
            Color clr = CRunner.GetColor(ref place, ref locals);
            // Normalises the corners so that reversed coordinates still give a positive size. For
            // example, x1 = 10 and x2 = 4 give X = 4 and Width = 6.
            Rectangle r = new Rectangle(Math.Min(x1, x2), Math.Min(y1, y2), Math.Abs(x2 - x1), Math.Abs(y2 - y1));
            string BOrF;
            //See if B or BF
            if (CRunner.nextWord(false, ref place).Value == ",") {
                place.WordI++;
                BOrF = CRunner.nextWord(true, ref place).Value.ToLower(CRunner.cul);
                switch ((CRunner.UnfixModuleNames(BOrF))) {
                    case "b":
                        using (Pen pen = new Pen(clr)) g.DrawRectangle(pen, r);
                        break;
                    case "bf":
                        using (SolidBrush brush = new SolidBrush(clr)) g.FillRectangle(brush, r);
                        break;
                }
            } else {
                using (Pen pen = new Pen(clr)) g.DrawLine(pen, x1, y1, x2, y2);
            }

            // DrawRectangle and DrawLine cover the end pixel, one beyond Width and Height. Growing
            // the rectangle by 1 keeps the right and bottom edges inside the repainted area.
            r.Height++;
            r.Width++;
            form.FixedInvalidate(r);
            place.WordI++;

            return place;
        }

        /// <summary>
        /// Parses "xarray(i), yarray(j), l, color[, f]" and draws l points. If xarray is a
        /// two-dimensional string array, the y array is omitted and row i + k supplies x in column
        /// 0 and y in column 1. Values are stored as strings and parsed as doubles, then truncated
        /// to int.
        /// </summary>
        private Place Polygon(CEnhancedForm form, Graphics g, Place place, ref Locals locals)
        {
            int i;
            int j = 0;
            int l;
            string xarray;
            string yarray = "";
            bool XisArray;
            bool YisArray = false;

            //array name
            Word current = CRunner.nextWord(true, ref place);
            //Get the name of the array
            xarray = current.Value;
            current = CRunner.nextWord(true, ref place);
            // When "(" follows the array name, two words are skipped so that RunCode starts on the
            // index expression.
            if (current.Value == "(")
                place.WordI += 2;

            //Get xarray values
            object O = CRunner.globals.Arrays[xarray];
            if (O == null) {
                XisArray = false;
            } else {
                XisArray = true;
                if (O is string[,]) {
                    YisArray = true;
                }
            }

            // i is the first index used from the x source. Points k = 0 to l - 1 read entries i +
            // k, so the source must hold at least i + l entries.
            RunReturn retVal = CRunner.RunCode(place, false, true, ref locals);
            place = retVal.place;
            i = (int)retVal.vDouble;

            // A separate y source is read only for one-dimensional input. j plays the same role
            // for it as i does for x.
            if (!YisArray) {
                //Get yarray values
                place.WordI++;
                current = CRunner.nextWord(true, ref place);
                yarray = current.Value;
                current = CRunner.nextWord(true, ref place);
                if (current.Value == "(")
                    place.WordI += 2;
                retVal = CRunner.RunCode(place, false, true, ref locals);
                place = retVal.place;
                j = (int)retVal.vDouble;
            }


            //l
            place.WordI++;
            retVal = CRunner.RunCode(place, false, true, ref locals);
            place = retVal.place;
            l = (int)retVal.vDouble;
            place.WordI++;

            //color
            Color clr = CRunner.GetColor(ref place, ref locals);

            //Draw the polygon
            Point[] points = new Point[l];
            int max_x;
            int max_y;
            int min_x;
            int min_y;
            if (YisArray) {
                string[,] s = (string[,])O;
                max_x = min_x = points[0].X = (int)double.Parse(s[i, 0], CRunner.cul);
                max_y = min_y = points[0].Y = (int)double.Parse(s[i, 1], CRunner.cul);

                for (int k = 1; k < l; k++) {
                    min_x = Math.Min(min_x, points[k].X = (int)double.Parse(s[i + k, 0], CRunner.cul));
                    max_x = Math.Max(max_x, points[k].X);

                    min_y = Math.Min(min_y, points[k].Y = (int)double.Parse(s[i + k, 1], CRunner.cul));
                    max_y = Math.Max(max_y, points[k].Y);
                }
            } else {
                if (!XisArray) {
                    ArrayList s = (ArrayList)((WrapControl)CRunner.htControls[xarray]).control;
                    max_x = min_x = points[0].X = (int)double.Parse((string)s[i], CRunner.cul);

                    for (int k = 1; k < l; k++) {
                        min_x = Math.Min(min_x, points[k].X = (int)double.Parse((string)s[i + k], CRunner.cul));
                        max_x = Math.Max(max_x, points[k].X);
                    }
                } else {
                    string[] s = (string[])O;
                    max_x = min_x = points[0].X = (int)double.Parse(s[i], CRunner.cul);

                    for (int k = 1; k < l; k++) {
                        min_x = Math.Min(min_x, points[k].X = (int)double.Parse(s[i + k], CRunner.cul));
                        max_x = Math.Max(max_x, points[k].X);
                    }
                }


                // The y source's kind is decided by the same XisArray flag that was set for the x
                // name.
                if (!XisArray) {
                    ArrayList s = ((ArrayList)((WrapControl)CRunner.htControls[yarray]).control);
                    max_y = min_y = points[0].Y = (int)double.Parse(((string)s[j]), CRunner.cul);
                    for (int k = 1; k < l; k++) {
                        min_y = Math.Min(min_y, points[k].Y = (int)double.Parse(((string)s[j + k]), CRunner.cul));
                        max_y = Math.Max(max_y, points[k].Y);
                    }
                } else {
                    string[] s = (string[])CRunner.globals.Arrays[yarray];

                    max_y = min_y = points[0].Y = (int)double.Parse(s[j], CRunner.cul);
                    for (int k = 1; k < l; k++) {
                        min_y = Math.Min(min_y, points[k].Y = (int)double.Parse(s[j + k], CRunner.cul));
                        max_y = Math.Max(max_y, points[k].Y);
                    }
                }
            }
            // The +1 counts both ends. For example, x values 2, 8 and 5 give X = 2 and Width = 7.
            Rectangle r = new Rectangle(min_x, min_y, max_x - min_x + 1, max_y - min_y + 1);

            //See if F is present
            current = CRunner.nextWord(true, ref place);
            // The comma and the optional f are consumed with nextWord. In the fill path the extra
            // increment moves past the f before returning.
            if (current.Value == ",") {
                current = CRunner.nextWord(true, ref place);
                if (CRunner.UnfixModuleNames(current.Value.ToLower(CRunner.cul)) == "f") {
                    SolidBrush b = new SolidBrush(clr);
                    g.FillPolygon(b, points);
                    b.Dispose();

                    //increment pointer to get the rest of the line
                    place.WordI++;
                    //Invalidate the area
                    form.FixedInvalidate(r);
                    return place;
                }
            }



            Pen p = new Pen(clr);
            g.DrawPolygon(p, points);
            p.Dispose();

            form.FixedInvalidate(r);
            return place;
        }

        /// <summary>
        /// Parses "x1, y1, x2, y2" as two opposite corners, not a width and height, and clears that
        /// area of the fore layer back to foreBrush.
        /// </summary>
        private Place Erase(CEnhancedForm form, Place place, ref Locals locals)
        {
            int x1;
            int y1;
            int x2;
            int y2;
            //x1
            RunReturn retVal = CRunner.RunCode(place, false, true, ref locals);
            place = retVal.place;
            x1 = (int)retVal.vDouble;
            place.WordI++;
            //y1
            retVal = CRunner.RunCode(place, false, true, ref locals);
            place = retVal.place;
            y1 = (int)retVal.vDouble;
            place.WordI++;
            //x2
            retVal = CRunner.RunCode(place, false, true, ref locals);
            place = retVal.place;
            x2 = (int)retVal.vDouble;
            place.WordI++;
            //y2
            retVal = CRunner.RunCode(place, false, true, ref locals);
            place = retVal.place;
            y2 = (int)retVal.vDouble;

            // Both corners are included in the cleared area. For example, (5, 5, 9, 9) gives a 5
            // by 5 rectangle at (5, 5), and the invalidated area grows to 6 by 6 below.
            Rectangle r = new Rectangle(Math.Min(x1, x2), Math.Min(y1, y2), Math.Abs(x2 - x1) + 1, Math.Abs(y2 - y1) + 1);
            form.foreGraphics.FillRectangle(CRunner.foreBrush, r);
            r.Height++;
            r.Width++;
            form.FixedInvalidate(r);
            place.WordI++;

            return place;
        }

        /// <summary>
        /// Parses "x, y, r, color[, f]". x and y are the centre, and the ellipse sits in the square
        /// of side 2r around it. For example, x = 50, y = 40, r = 10 gives the square (40, 30, 20,
        /// 20), and a 21 by 21 area is invalidated.
        /// </summary>
        private Place Circle(CEnhancedForm form, Graphics g, Place place, ref Locals locals)
        {
            int x;
            int y;
            int r;
            //x-coordinate
            RunReturn retVal = CRunner.RunCode(place, false, true, ref locals);
            place = retVal.place;
            x = (int)retVal.vDouble;
            place.WordI++;
            //y-coordinate
            retVal = CRunner.RunCode(place, false, true, ref locals);
            place = retVal.place;
            y = (int)retVal.vDouble;
            place.WordI++;
            //r
            retVal = CRunner.RunCode(place, false, true, ref locals);
            place = retVal.place;
            r = (int)retVal.vDouble;
            place.WordI++;
            //color
            Color clr = CRunner.GetColor(ref place, ref locals);
            Rectangle re = new Rectangle(x - r, y - r, 2 * r, 2 * r);
            //See if there's an F, if it's just a circle draw it
            string currentFOrNot;
            // A comma followed by f fills the circle. A comma followed by any other word draws
            // nothing. Without a comma, only the outline is drawn.
            if (CRunner.nextWord(true, ref place).Value == ",") {
                currentFOrNot = CRunner.nextWord(true, ref place).Value.ToLower(CRunner.cul);
                if (CRunner.UnfixModuleNames(currentFOrNot) == "f") {
                    using (SolidBrush brush = new SolidBrush(clr)) g.FillEllipse(brush, x - r, y - r, 2 * r, 2 * r);
                }
                //increment pointer to F, so when it increments again its at the end
                place.WordI++;
            } else {
                using (Pen pen = new Pen(clr)) g.DrawEllipse(pen, x - r, y - r, 2 * r, 2 * r);
            }

            re.Height++;
            re.Width++;
            form.FixedInvalidate(re);

            return place;
        }

        /// <summary>
        /// Parses "text, size, x1, y1, x2, y2, color". The text is drawn inside the normalised
        /// rectangle, where GDI+ wraps it and clips it to that box.
        /// </summary>
        private Place DrawString(CEnhancedForm form, Graphics g, Place place, ref Locals locals)
        {
            int x1;
            int y1;
            int x2;
            int y2;
            string Variable;
            double FontSize;
            //Variable
            RunReturn retVal = CRunner.RunCode(place, true, true, ref locals);
            place = retVal.place;
            Variable = retVal.vString;
            place.WordI++;
            //Fontsize
            retVal = CRunner.RunCode(place, false, true, ref locals);
            place = retVal.place;
            FontSize = retVal.vDouble;
            place.WordI++;
            //x1
            retVal = CRunner.RunCode(place, false, true, ref locals);
            place = retVal.place;
            x1 = (int)retVal.vDouble;
            place.WordI++;
            //y1
            retVal = CRunner.RunCode(place, false, true, ref locals);
            place = retVal.place;
            y1 = (int)retVal.vDouble;
            place.WordI++;
            //x2
            retVal = CRunner.RunCode(place, false, true, ref locals);
            place = retVal.place;
            x2 = (int)retVal.vDouble;
            place.WordI++;
            //y2
            retVal = CRunner.RunCode(place, false, true, ref locals);
            place = retVal.place;
            y2 = (int)retVal.vDouble;
            place.WordI++;
            //Color
            Color clr = CRunner.GetColor(ref place, ref locals);
            Rectangle r = new Rectangle(Math.Min(x1, x2), Math.Min(y1, y2), Math.Abs(x2 - x1), Math.Abs(y2 - y1));
            // Divides the font size by fixY so text scales with the same factor as the
            // coordinates. The form's font family and style are reused. The font and brush are
            // disposed after the single draw.
            using (Font font = new Font(form.Font.Name, (float)(FontSize / CRunner.fixY), form.Font.Style))
            using (SolidBrush brush = new SolidBrush(clr))
                g.DrawString(Variable, font, brush, r);

            r.Height++;
            r.Width++;
            form.FixedInvalidate(r);
            place.WordI++;

            return place;
        }

        /// <summary>
        /// Parses "image, x1, y1[, x2, y2]". The image string goes to CRunner.BitmapFromString.
        /// With two corners the whole bitmap is stretched into their rectangle. Otherwise it is
        /// drawn at native size with its top-left corner at (x1, y1).
        /// </summary>
        private Place DrawImage(CEnhancedForm form, Graphics g, Place place, ref Locals locals)
        {
            int x1;
            int y1;
            int x2;
            int y2;
            string Picture;
            //Variable / Object
            RunReturn retVal = CRunner.RunCode(place, true, true, ref locals);
            place = retVal.place;
            Picture = retVal.vString;
            place.WordI++;
            //x1
            retVal = CRunner.RunCode(place, false, true, ref locals);
            place = retVal.place;
            x1 = (int)retVal.vDouble;
            place.WordI++;
            //y1
            retVal = CRunner.RunCode(place, false, true, ref locals);
            place = retVal.place;
            y1 = (int)retVal.vDouble;
            Bitmap img = CRunner.BitmapFromString(Picture);

            //See if they want to scale the picture
            Rectangle r;
            // The comma after y1 is consumed here. Only the scaled path adds the final increment,
            // after reading y2.
            if (CRunner.nextWord(true, ref place).Value == ",") {
                retVal = CRunner.RunCode(place, false, true, ref locals);
                place = retVal.place;
                x2 = (int)retVal.vDouble;
                place.WordI++;
                //y2
                retVal = CRunner.RunCode(place, false, true, ref locals);
                place = retVal.place;
                y2 = (int)retVal.vDouble;
                r = new Rectangle(Math.Min(x1, x2), Math.Min(y1, y2), Math.Abs(x2 - x1), Math.Abs(y2 - y1));

                g.DrawImage(img, r, new Rectangle(0, 0, img.Width, img.Height), GraphicsUnit.Pixel);
                place.WordI++;
            } else {
                r = new Rectangle(x1, y1, img.Width, img.Height);
                g.DrawImage(img, x1, y1, new Rectangle(0, 0, img.Width, img.Height), GraphicsUnit.Pixel);
            }
            // Grows the invalidation by one pixel in each direction to match the edge handling
            // used by the other drawing helpers.
            r.Height++;
            r.Width++;
            form.FixedInvalidate(r);

            return place;
        }

        /// <summary>
        /// Creates a form from two string expressions: the key and the title. The key is
        /// lowercased, so script lookups do not depend on case. Hashtable.Add throws if a control
        /// with that key already exists.
        /// </summary>
        public MethodReturn addForm(Place place, ref Locals locals)
        {
            place.WordI++;
            CEnhancedForm ctAdd;
            RunReturn retVal = CRunner.RunCode(place, true, true, ref locals);
            place = retVal.place;
            string Name = retVal.vString.ToLower(CRunner.cul);
            place.WordI++;
            retVal = CRunner.RunCode(place, true, true, ref locals);
            place = retVal.place;
            string displayName = retVal.vString;
            // ARGB -1 is 0xFFFFFFFF, so new forms start opaque white.
            Color clr = Color.FromArgb(-1);
            place.WordI++;

            ctAdd = new CEnhancedForm();

            // The form stays hidden until the script calls show, which also attaches HideForm and
            // may make the form the main form.
            ctAdd.Visible = false;
            CRunner.htControls.Add(Name, new WrapControl(ctAdd, this));
            ctAdd.name = Name;
            ctAdd.Text = displayName;
            ctAdd.BackColor = clr;
            ctAdd.graphics.FillRectangle(new SolidBrush(ctAdd.BackColor), 0, 0, ctAdd.Width, ctAdd.Height);
            ctAdd.Refresh();
            // Event wiring happens after registration and naming, because AddEvents builds sub
            // names from form.name.
            AddEvents(ctAdd);
            return new MethodReturn(place);
        }

        /// <summary>
        /// Runs the form's _mousedown sub. Its declaration line supplies the parameter names at
        /// word positions 2 and 3, which receive X and Y converted to script units. For example,
        /// with fixX = 2 a click at pixel 100 passes "50". A sender variable holds the form name.
        /// </summary>
        private void MouseDown(object sender, MouseEventArgs e)
        {
            CEnhancedForm frm = ((CEnhancedForm)sender);
            Place P = (Place)CRunner.htSubs[frm.name + "_mousedown"];
            Hashtable vars = new Hashtable();
            vars.Add("sender", frm.name);
            vars.Add(((Word)((Line)CRunner.lines[P.LineI]).words[2]).Value, (e.X / CRunner.fixX).ToString(CRunner.cul));
            vars.Add(((Word)((Line)CRunner.lines[P.LineI]).words[3]).Value, (e.Y / CRunner.fixY).ToString(CRunner.cul));
            CRunner.StartSub(P, vars);
        }

        /// <summary>
        /// Same binding as MouseDown, for the _mousemove sub.
        /// </summary>
        private void MouseMove(object sender, MouseEventArgs e)
        {
            CEnhancedForm frm = ((CEnhancedForm)sender);
            Place P = (Place)CRunner.htSubs[frm.name + "_mousemove"];
            Hashtable vars = new Hashtable();
            vars.Add("sender", frm.name);
            vars.Add(((Word)((Line)CRunner.lines[P.LineI]).words[2]).Value, (e.X / CRunner.fixX).ToString(CRunner.cul));
            vars.Add(((Word)((Line)CRunner.lines[P.LineI]).words[3]).Value, (e.Y / CRunner.fixY).ToString(CRunner.cul));
            CRunner.StartSub(P, vars);
        }

        /// <summary>
        /// Same binding as MouseDown, for the _mouseup sub.
        /// </summary>
        private void MouseUp(object sender, MouseEventArgs e)
        {
            CEnhancedForm frm = ((CEnhancedForm)sender);
            Place P = (Place)CRunner.htSubs[frm.name + "_mouseup"];
            Hashtable vars = new Hashtable();
            vars.Add("sender", frm.name);
            vars.Add(((Word)((Line)CRunner.lines[P.LineI]).words[2]).Value, (e.X / CRunner.fixX).ToString(CRunner.cul));
            vars.Add(((Word)((Line)CRunner.lines[P.LineI]).words[3]).Value, (e.Y / CRunner.fixY).ToString(CRunner.cul));
            CRunner.StartSub(P, vars);
        }

        /// <summary>
        /// Runs the form's _show sub with only sender bound. The caller has already checked that
        /// the sub exists.
        /// </summary>
        private void Show(CEnhancedForm form)
        {
            Place P = (Place)CRunner.htSubs[form.name + "_show"];
            Hashtable vars = new Hashtable();
            vars.Add("sender", form.name);
            CRunner.StartSub(P, vars);
        }

        /// <summary>
        /// Clears cancelClose before running the _close sub. A close is then refused only if the
        /// sub sets cancelclose during this attempt.
        /// </summary>
        private void Close(CEnhancedForm form)
        {
            form.cancelClose = false;
            Place P = (Place)CRunner.htSubs[form.name + "_close"];
            Hashtable vars = new Hashtable();
            vars.Add("sender", form.name);
            CRunner.StartSub(P, vars);
        }

        /// <summary>
        /// Runs the _keypress sub on KeyDown. The first parameter name, at word position 2 of the
        /// declaration, receives the numeric Keys code of the key.
        /// </summary>
        private void KeyDown(object sender, KeyEventArgs e)
        {
            CEnhancedForm frm = ((CEnhancedForm)sender);
            Place P = (Place)CRunner.htSubs[frm.name + "_keypress"];
            Hashtable vars = new Hashtable();
            vars.Add("sender", frm.name);
            vars.Add(((Word)((Line)CRunner.lines[P.LineI]).words[2]).Value, ((int)e.KeyCode).ToString(CRunner.cul));
            CRunner.StartSub(P, vars);
        }

        /// <summary>
        /// Subscribes a handler only when the matching sub exists, because the handlers cast htSubs
        /// entries to Place and assume the sub is present.
        /// </summary>
        private void AddEvents(CEnhancedForm form)
        {
            if (CRunner.htSubs.Contains(form.name + "_mousedown")) {
                form.MouseDown += new MouseEventHandler(MouseDown);
            }
            if (CRunner.htSubs.Contains(form.name + "_mousemove")) {
                form.MouseMove += new MouseEventHandler(MouseMove);
            }
            if (CRunner.htSubs.Contains(form.name + "_mouseup")) {
                form.MouseUp += new MouseEventHandler(MouseUp);
            }
            if (CRunner.htSubs.Contains(form.name + "_keypress")) {
                form.KeyDown += new KeyEventHandler(KeyDown);
            }
        }

        /// <summary>
        /// Adds a handler by event name after creation. An unknown name is ignored, and each call
        /// adds one more subscription.
        /// </summary>
        public override void AddRunTimeEvent(object sender, string eventName)
        {
            CEnhancedForm frm = (CEnhancedForm)sender;
            switch (eventName) {
                case "mousedown":
                    frm.MouseDown += new MouseEventHandler(MouseDown);
                    break;
                case "mousemove":
                    frm.MouseMove += new MouseEventHandler(MouseMove);
                    break;
                case "mouseup":
                    frm.MouseUp += new MouseEventHandler(MouseUp);
                    break;
                case "keypress":
                    frm.KeyDown += new KeyEventHandler(KeyDown);
                    break;
            }
        }

        /// <summary>
        /// Builds a form from a designer description string. The parsed properties are applied the
        /// same way as in addForm. A non-empty background picture name is then loaded from the
        /// program directory.
        /// </summary>
        public override void ShortAdd(string s)
        {
            CEnhancedForm ctAdd = new CEnhancedForm();
            string Name;
            string displayName;
            string backPic;
            Color clr;
            CBuildDesigner.FormGetProperties(s, out Name, out displayName, out backPic, out clr);

            ctAdd.name = Name.ToLower(CRunner.cul);
            ctAdd.Text = displayName;
            ctAdd.BackColor = clr;
            ctAdd.Visible = false;
            CRunner.htControls.Add(ctAdd.name, new WrapControl(ctAdd, this));
            ctAdd.graphics.FillRectangle(new SolidBrush(ctAdd.BackColor), 0, 0, ctAdd.Width, ctAdd.Height);

            if (backPic.Length > 0) {
                LoadPicture(ctAdd, backPic);
            }

            ctAdd.Refresh();
            AddEvents(ctAdd);
        }

        /// <summary>
        /// Closing handler for every shown form. For the main form outside a quit, the _close sub
        /// runs first, and a set cancelClose keeps the form open. Otherwise CloseProgram is called.
        /// Any form reaching the lower part is never really closed: the close is always cancelled,
        /// and the form is hidden unless cancelClose asks for it to stay visible.
        /// </summary>
        public void HideForm(object sender, CancelEventArgs e)
        {
            if (sender == CRunner.mainForm) {
                if (!CRunner.blnQuitFlag) {
                    if (CRunner.htSubs.Contains(CRunner.mainForm.name + "_close")) {
                        Close(CRunner.mainForm);
                    }
                    if (!CRunner.blnQuitFlag && CRunner.mainForm.cancelClose) {
                        e.Cancel = true;
                        return;
                    }
                }

                if (CRunner.mainForm != null) {
                    CRunner.CloseProgram();
                }
            }
            // Once the quit flag is set, the handler returns with Cancel left as it was, so the
            // close goes ahead during shutdown.
            if (CRunner.blnQuitFlag)
                return;
            CEnhancedForm frm = ((CEnhancedForm)sender);
            if (CRunner.htSubs.Contains(frm.name + "_close")) {
                Close(frm);
            }
            if (frm.cancelClose) {
                e.Cancel = true;
                return;
            }
            e.Cancel = true;
            frm.Hide();
        }

        /// <summary>
        /// Loads the file relative to CRunner.b4pDir and stretches it into destRect. Any failure,
        /// such as a missing file or an unreadable image, is caught and ignored, so the background
        /// stays as it was. The bitmap is disposed once it has been drawn.
        /// </summary>
        private void LoadPicture(CEnhancedForm frm, string file)
        {
            try {
                Bitmap bmp = new Bitmap(Path.Combine(CRunner.b4pDir, file));
                Rectangle r = new Rectangle(0, 0, bmp.Width, bmp.Height);
                frm.graphics.DrawImage(bmp, frm.destRect, r, GraphicsUnit.Pixel);
                bmp.Dispose();
            } catch { }
        }

        /// <summary>
        /// Draws a bitmap the caller already holds, stretched into destRect. It does not dispose
        /// the bitmap, which stays with the caller.
        /// </summary>
        private void LoadPicture(CEnhancedForm frm, Bitmap bitmap)
        {
            Rectangle r = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
            frm.graphics.DrawImage(bitmap, frm.destRect, r, GraphicsUnit.Pixel);
        }
    }
}
