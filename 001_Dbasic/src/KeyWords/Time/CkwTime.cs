/*
 * Evaluates a tick count and returns that moment as text, formatted with the shared
 * CRunner.timeFormat and culture.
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
    /// Summary description for CkwTime.
    /// </summary>
    public class CkwTime:CkeyWords {
        public CkwTime(CRunner CRunner):base(CRunner) {
        }
        #region Method
        public override  MethodReturn Method(Place place, ref Locals locals) {
			//':',"(")
            place.WordI ++;
            RunReturn RunReturn = CRunner.RunCode(place , false , true , ref locals);
			place = RunReturn.place;
            // The double is truncated to long. The DateTime constructor throws for ticks below 0
            // or above DateTime.MaxValue.Ticks.
            long ticks = (long)RunReturn.vDouble;
			//':',"(",')'
            place.WordI ++;
			System.DateTime cTime = new DateTime(ticks);
			return new MethodReturn(place,cTime.ToString(Dbasic.CRunner.timeFormat,Dbasic.CRunner.cul),0d);
        }
        #endregion
    }
}
