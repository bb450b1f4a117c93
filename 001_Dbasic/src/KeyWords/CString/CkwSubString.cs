/*
 * Evaluates text, start and length in that order, stepping one word before each, and returns that
 * slice of the text. When the slice runs past the end of the text, the text is padded with spaces.
 */
namespace Dbasic.KeyWords.CString {
    using System;
    using Microsoft.Win32;
    using System.Windows.Forms;
    using System.Resources;
    using Dbasic;
    using Dbasic.KeyWords;
    using Dbasic.Other;
    using Dbasic.EnhancedControls;
    /// <summary>
    /// Summary description for CkwSubString.
    /// </summary>
    public class CkwSubString:CkeyWords {
        public CkwSubString(CRunner CRunner):base(CRunner) {
        }
        #region Method
        public override  MethodReturn Method(Place place, ref Locals locals) {
			//':',"(","(")
            place.WordI ++;
            RunReturn RunReturn = CRunner.RunCode(place , true , true , ref locals);
			place = RunReturn.place;
			string text = RunReturn.vString;
            place.WordI ++;
            RunReturn = CRunner.RunCode(place , false , true  , ref locals);
			place = RunReturn.place;
            place.WordI ++;
			int start = (Int32)RunReturn.vDouble;
            RunReturn = CRunner.RunCode(place , false , true  , ref locals);
			place = RunReturn.place;
            place.WordI ++;
			int length = (Int32)RunReturn.vDouble;
            // For example, text "abc" with start 1 and length 5 gets 3 spaces added to become "abc
            // ", which gives "bc   ". A negative start or length still makes Substring throw.
            if(start+length>text.Length) {
                string padding = new string(' ',start+length-text.Length);
                text+=padding;
            }
			return new MethodReturn(place, text.Substring(start,length), 0d);
        }
        #endregion
    }
}
