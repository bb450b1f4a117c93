/*
 * Evaluates one numeric argument and returns its tangent as text formatted with CRunner.cul,
 * treating the argument as radians. place moves one word before the argument and one after it, so
 * an argument of 0 gives "0".
 */
namespace Dbasic.KeyWords.CMath {
    using System;
    using Microsoft.Win32;
    using System.Windows.Forms;
    using System.Resources;
    using Dbasic;
    using Dbasic.KeyWords;
    using Dbasic.Other;
    using Dbasic.EnhancedControls;
    /// <summary>
    /// Summary description for CkwTan.
    /// </summary>
    public class CkwTan:CkeyWords {
        public CkwTan(CRunner CRunner):base(CRunner) {
        }
        #region Method
        public override  MethodReturn Method(Place place, ref Locals locals) {
			//':',"(")
            place.WordI ++;
            RunReturn RunReturn = CRunner.RunCode(place , false , true  , ref locals);
			place = RunReturn.place;
            place.WordI ++;
            double value = RunReturn.vDouble;
			return new MethodReturn(place,System.Math.Tan(value).ToString(Dbasic.CRunner.cul),0.0);
        }
        #endregion
    }
}
