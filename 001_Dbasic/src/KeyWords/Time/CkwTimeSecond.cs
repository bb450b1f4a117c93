/*
 * Evaluates a tick count and returns the second of that moment, 0 to 59, as text.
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
    /// Summary description for CkwTimeSecond.
    /// </summary>
    public class CkwTimeSecond:CkeyWords {
        public CkwTimeSecond(CRunner CRunner):base(CRunner) {
        }
        #region Method
        public override  MethodReturn Method(Place place, ref Locals locals) {
			//':',"(")
            place.WordI ++;
            RunReturn RunReturn = CRunner.RunCode(place , false , true  , ref locals);
			place = RunReturn.place;
            // For example, 54,300,000,000 ticks is 1:30:30, which gives "30". Ticks outside the
            // DateTime range throw in the constructor below.
            long ticks = (long)RunReturn.vDouble;
			//':',"(",')'
            place.WordI ++;
            System.DateTime cTime=new DateTime(ticks);
			return new MethodReturn(place, cTime.Second.ToString(Dbasic.CRunner.cul), 0d);
        }
        #endregion
    }
}
