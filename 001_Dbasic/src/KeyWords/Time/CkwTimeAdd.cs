/*
 * Reads a tick count and then hours, minutes and seconds, each of which may be fractional or
 * negative. It adds them to the moment and returns the new tick count as text.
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
    /// Summary description for CkwTimeAdd.
    /// </summary>
    public class CkwTimeAdd:CkeyWords {
        public CkwTimeAdd(CRunner CRunner):base(CRunner) {
        }
        #region Method
        public override  MethodReturn Method(Place place, ref Locals locals) {
			//':',"(")
            place.WordI ++;
            RunReturn RunReturn = CRunner.RunCode(place , false , true  , ref locals);
			place = RunReturn.place;
			long ticks = (long)RunReturn.vDouble;
            //' '
			place.WordI ++;
            RunReturn = CRunner.RunCode(place , false , true  , ref locals);
			place = RunReturn.place;
            double hours = RunReturn.vDouble;
            //' '
			place.WordI ++;
            RunReturn = CRunner.RunCode(place , false , true  , ref locals);
			place = RunReturn.place;
            double minutes = RunReturn.vDouble;
            //' '
			place.WordI ++;
            RunReturn = CRunner.RunCode(place , false , true  , ref locals);
			place = RunReturn.place;
            double seconds = RunReturn.vDouble;
			//':',"(",')'
            place.WordI ++;

            // For example, ticks 0 with 1.5 hours, 0 minutes and 30 seconds gives 1:30:30, which
            // is 54,300,000,000 ticks. A result before year 1 or past DateTime.MaxValue throws.
            System.DateTime cTime = new DateTime(ticks);
            cTime = cTime.AddHours(hours);
            cTime = cTime.AddMinutes(minutes);
            cTime = cTime.AddSeconds(seconds);
			return new MethodReturn(place,cTime.Ticks.ToString(Dbasic.CRunner.cul),0.0);
        }
        #endregion
    }
}
