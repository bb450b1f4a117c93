/*
 * Returns the current local minute, 0 to 59, as text. It reads no argument and returns place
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
    /// Summary description for CkwTimeM.
    /// </summary>
    public class CkwTimeM:CkeyWords {
        public CkwTimeM(CRunner CRunner):base(CRunner) {
        }
        #region Method
        public override  MethodReturn Method(Place place, ref Locals locals) {
            int minute = System.DateTime.Now.Minute;
			return new MethodReturn(place, minute.ToString(Dbasic.CRunner.cul), 0d);
        }
        #endregion
    }
}
