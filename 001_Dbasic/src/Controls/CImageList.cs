/*
 * Keeps named lists of bitmaps for scripts. The entry registered in CRunner.htControls wraps a
 * plain ArrayList rather than a window control, so an image list has no parent, position or
 * events. addImageList creates an empty list from a name, ShortAdd fills one from a designer
 * description, and Property works on the list through its members. Entries are produced by
 * CRunner.BitmapFromString, and the pixel, width and height members cast them back to Bitmap.
 */
using System;
using System.Windows.Forms;
using System.Collections;

using System.Drawing;
using Dbasic.Other;

namespace Dbasic.Controls
{
    public class CImageList:CControls 
    {
        public CImageList(CRunner CRunner):base(CRunner){}

        /// <summary>
        /// Runs one member against the list registered under name. Member names are matched exactly
        /// as read. An unknown member does nothing and returns the place after its name, and unlike
        /// the window controls there is no fallback to shared properties.
        /// </summary>
        protected override MethodReturn Property(String name, Place place, bool assign, ref Locals locals)
        {
            ArrayList al;
            RunReturn rrReturn;

            WrapControl wc = (WrapControl)CRunner.htControls[name];
            al = (ArrayList)wc.control;


            string sProperty;
            place.WordI++;

            Word wProperty = CRunner.nextWord(true, ref place);
            sProperty = wProperty.Value;
            if (assign) place.WordI++;


            switch (sProperty)
            {
                case "add":
                    {
                        // add, insert and removeat require the current word to be an opening
                        // parenthesis and report a missing one through CRunner.ThrowError.
                        wProperty = CRunner.GetWord(place.LineI, place.WordI);
                        if (wProperty.Value != "(")
                            CRunner.ThrowError("Missing \"(\".", place.LineI);

                        rrReturn = CRunner.RunCode(place, true, true, ref locals);
                        place = rrReturn.place;

                        place.WordI++;

                        al.Add(CRunner.BitmapFromString(rrReturn.vString));

                        return new MethodReturn(place);
                    }

                case "insert":
                    {
                        wProperty = CRunner.GetWord(place.LineI, place.WordI);
                        if (wProperty.Value != "(")
                            CRunner.ThrowError("Missing \"(\".", place.LineI);

                        rrReturn = CRunner.RunCode(place, false, true, ref locals);
                        place = rrReturn.place;

                        place.WordI++;
                        // ArrayList.Insert accepts indexes from 0 to Count. With three bitmaps,
                        // index 3 appends and index 4 throws ArgumentOutOfRangeException.
                        int i = (int) rrReturn.vDouble;

                        rrReturn = CRunner.RunCode(place, true, true, ref locals);
                        place = rrReturn.place;

                        place.WordI++;

                        al.Insert(i,CRunner.BitmapFromString(rrReturn.vString));

                        return new MethodReturn(place);
                    }
                case "count":
                    return new MethodReturn(place, al.Count.ToString(CRunner.cul), 0);

                case "removeat":
                     {
                        wProperty = CRunner.GetWord(place.LineI, place.WordI);
                        if (wProperty.Value != "(")
                            CRunner.ThrowError("Missing \"(\".", place.LineI);

                        rrReturn = CRunner.RunCode(place, false, true, ref locals);
                        place = rrReturn.place;

                        place.WordI++;

                        // The index is truncated, so 1.9 removes entry 1. An index below 0, or at
                        // or past Count, throws.
                        al.RemoveAt((int)(rrReturn.vDouble));

                        return new MethodReturn(place);
                    }
                case "clear":
                    {
                        al.Clear();
                        return new MethodReturn(place);
                    }
                case "item":
                    // Assignment evaluates the index, skips two words, then evaluates the bitmap
                    // string and replaces the entry at that index, which must already exist.
                    if (assign)
                    {
                        rrReturn = CRunner.RunCode(place, false, true, ref locals);
                        place = rrReturn.place;
                        int index = (int)rrReturn.vDouble;
                        place.WordI++;

                        place.WordI++;

                        rrReturn = CRunner.RunCode(place, true, true, ref locals);
                        place = rrReturn.place;

                        al[index] = CRunner.BitmapFromString(rrReturn.vString);

                        return new MethodReturn(place);
                    }
                    else
                    {
                        place.WordI++;
                        rrReturn = CRunner.RunCode(place, false, true, ref locals);
                        place = rrReturn.place;
                        int index = (int)rrReturn.vDouble;
                        place.WordI++;


                        // The bitmap goes out through CRunner.returnObject, and the string result
                        // is a marker such as "~icons.2" for entry 2 of the list icons.
                        CRunner.returnObject = al[index];
                        return new MethodReturn(place, "~" + name + "." + index.ToString(CRunner.cul), 0);
                    }
                case "pixel":
                    {
                        place.WordI++;
                        rrReturn = CRunner.RunCode(place, false, true, ref locals);
                        place = rrReturn.place;

                        // The chosen bitmap and the place after the index go to
                        // CRunner.Cform.GetPixel, whose result is returned unchanged.
                        return CRunner.Cform.GetPixel((Bitmap)al[(int)rrReturn.vDouble], place, ref locals);
                    }
                case "width":
                    {
                        place.WordI++;
                        rrReturn = CRunner.RunCode(place, false, true, ref locals);
                        place = rrReturn.place;

                        place.WordI++;

                        return new MethodReturn(place, ((Bitmap)al[(int)rrReturn.vDouble]).Width.ToString(CRunner.cul), 0);
                    }
                case "height":
                     {
                        place.WordI++;
                        rrReturn = CRunner.RunCode(place, false, true, ref locals);
                        place = rrReturn.place;

                        place.WordI++;

                        return new MethodReturn(place, ((Bitmap)al[(int)rrReturn.vDouble]).Height.ToString(CRunner.cul), 0);
                    }

               
            }

            return new MethodReturn(place);

        }


        /// <summary>
        /// Image lists raise no events, so a run-time event request does nothing here.
        /// </summary>
        public override void AddRunTimeEvent(object sender, String name)
        {
        }


        /// <summary>
        /// Takes a single name argument and registers a new empty list under its lower-cased form.
        /// A name already used by any control makes Hashtable.Add throw ArgumentException.
        /// </summary>
        public MethodReturn addImageList(Place place, ref Locals locals)
        {
            place.WordI++;

            ArrayList al;
            string name;
            RunReturn rrReturn;

            //name
            
            rrReturn = CRunner.RunCode(place, true, true, ref locals);
            place = rrReturn.place;
            name = rrReturn.vString.ToLower(CRunner.cul);
            
            place.WordI++;

            
           

            al = new ArrayList();



            CRunner.htControls.Add(name, new WrapControl(al, this));


            return new MethodReturn(place);
        }


        public override void ShortAdd(String s)
        {

            ArrayList al = new ArrayList();

            int left,top,width,height;
            string sName,sParent;
            string[] sList;


            // The described parent, position and size are read but not used, since the list is
            // never placed on a window.
            CBuildDesigner.ImageListGetProperties(s, out sParent, out sName, out left, out top, out width, out height, out sList);



            // Each string in the description becomes one bitmap, in the same order.
            for (int i = 0; i < sList.Length; i++)
                al.Add(CRunner.BitmapFromString(sList[i]));

            

            CRunner.htControls.Add(sName.ToLower(CRunner.cul), new WrapControl(al,this));



        }
 








    }
}
