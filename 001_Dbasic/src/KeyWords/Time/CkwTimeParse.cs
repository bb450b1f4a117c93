/*
 * Parses text with the shared timeFormat and culture and returns the resulting tick count as text.
 * If the format has no date part, ParseExact uses the current date.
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
    /// Summary description for CkwTimeParse.
    /// </summary>
    public class CkwTimeParse:CkeyWords {
        public CkwTimeParse(CRunner CRunner):base(CRunner) {
        }
        #region Method
        public override  MethodReturn Method(Place place, ref Locals locals) {
			//':',"(")
            place.WordI ++;
            RunReturn RunReturn = CRunner.RunCode(place , true , true  , ref locals);
			place = RunReturn.place;
			string text = RunReturn.vString;
			//':',"(",')'
            place.WordI ++;
            System.DateTime cTime;
            try{
                cTime=System.DateTime.ParseExact(text,Dbasic.CRunner.timeFormat,Dbasic.CRunner.cul);
            }
            catch{
                cTime=new System.DateTime(0);
            }
			return new MethodReturn(place, cTime.Ticks.ToString(Dbasic.CRunner.cul), 0d);
        }
        #endregion
    }
}
