/*
 * Evaluates a tick count and returns the hour of that moment, 0 to 23, as text.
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
    /// Summary description for CkwTimeHour.
    /// </summary>
    public class CkwTimeHour:CkeyWords {
        public CkwTimeHour(CRunner CRunner):base(CRunner) {
        }
        #region Method
        public override  MethodReturn Method(Place place, ref Locals locals) {
			//':',"(")
            place.WordI ++;
            RunReturn RunReturn = CRunner.RunCode(place , false , true  , ref locals);
			place = RunReturn.place;
            // For example, 36,000,000,000 ticks is one hour past the start of day one, which gives
            // "1". Ticks outside the DateTime range throw.
            long ticks = (long)RunReturn.vDouble;
			//':',"(",')'
            place.WordI ++;
            System.DateTime cTime=new DateTime(ticks);
			return new MethodReturn(place, cTime.Hour.ToString(Dbasic.CRunner.cul), 0d);
        }
        #endregion
    }
}
