/*
 * Returns the current local second, 0 to 59, as text. It reads no argument and returns place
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
    /// Summary description for CkwTimeS.
    /// </summary>
    public class CkwTimeS:CkeyWords {
        public CkwTimeS(CRunner CRunner):base(CRunner) {
        }
        #region Method
        public override  MethodReturn Method(Place place, ref Locals locals) {
            int second = System.DateTime.Now.Second;
			return new MethodReturn(place, second.ToString(Dbasic.CRunner.cul), 0d);
        }
        #endregion
    }
}
