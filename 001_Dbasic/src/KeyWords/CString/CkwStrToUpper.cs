/*
 * Evaluates one string argument and returns it in upper case. place steps over one word before the
 * argument and one after it.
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
    /// Summary description for CkwStrToUpper.
    /// </summary>
    public class CkwStrToUpper:CkeyWords {
        public CkwStrToUpper(CRunner CRunner):base(CRunner) {
        }
        #region Method
        public override  MethodReturn Method(Place place, ref Locals locals) {
			//':',"(","(")
            place.WordI ++;
            RunReturn RunReturn = CRunner.RunCode(place , true , true , ref locals);
			place = RunReturn.place;
			string text = RunReturn.vString;
			//':',"(",")"
            place.WordI ++;
			// ToUpper with no argument uses the current thread culture, unlike the CRunner.cul
			// used by the number and time keywords.
			return new MethodReturn(place, text.ToUpper(), 0d);
        }
        #endregion
    }
}
