/*
 * Returns the current local hour, 0 to 23, as text. It reads no argument and returns place
 * unchanged.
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
    /// Summary description for CkwTimeH.
    /// </summary>
    public class CkwTimeH:CkeyWords {
        public CkwTimeH(CRunner CRunner):base(CRunner) {
        }
        #region Method
        public override  MethodReturn Method(Place place, ref Locals locals) {
            int hour = System.DateTime.Now.Hour;
			return new MethodReturn(place, hour.ToString(Dbasic.CRunner.cul), 0d);
        }
        #endregion
    }
}
