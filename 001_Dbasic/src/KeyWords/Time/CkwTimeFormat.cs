/*
 * Stores a new format string in the shared static CRunner.timeFormat. The time keywords that
 * format or parse text use that string.
 */
namespace Dbasic.KeyWords.Time {
    using System;
    using Microsoft.Win32;
    using System.Windows.Forms;
    using System.Resources;
    using Dbasic;
    using Dbasic.KeyWords;
    using Dbasic.Other;
    using Dbasic.EnhancedControls;
    /// <summary>
    /// Summary description for CkwTimeFormat.
    /// </summary>
    public class CkwTimeFormat:CkeyWords {
        public CkwTimeFormat(CRunner CRunner):base(CRunner) {
        }
        #region Method
        public override  MethodReturn Method(Place place, ref Locals locals) {
			//':',"(")
            place.WordI ++;
            RunReturn RunReturn = CRunner.RunCode(place , true , true  , ref locals);
			place = RunReturn.place;
			string format=RunReturn.vString;
			//':',"(",')'
            place.WordI ++;
            // Upper-case M, S and T are lowered, so "HH:MM:SS" becomes "HH:mm:ss". An upper-case M
            // therefore always means minutes, never months.
            Dbasic.CRunner.timeFormat = format.Replace("M","m").Replace("S","s").Replace("T","t");
			return new MethodReturn(place);
        }
        #endregion
    }
}
