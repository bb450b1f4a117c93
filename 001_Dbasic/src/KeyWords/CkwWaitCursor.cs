/*
 * Evaluates one string argument and shows the wait cursor when it equals "true" in any letter
 * case. Any other value, such as "1" or "yes", restores the default cursor. place steps one word
 * before and one after the argument.
 */
namespace Dbasic.KeyWords {
    using System;
    using Microsoft.Win32;
    using System.Windows.Forms;
    using System.Resources;
    using Dbasic.Other;

    /// <summary>
    /// Summary description for CkwWaitCursor.
    /// </summary>
    public class CkwWaitCursor: CkeyWords {
        #region Constructor
        public CkwWaitCursor(CRunner CRunner):base(CRunner) {
        }
        #endregion
        #region Method
        public override  MethodReturn Method(Place place, ref Locals locals) {
            place.WordI ++;
            RunReturn RunReturn = CRunner.RunCode(place , true , true , ref locals);
            place = RunReturn.place;
            place.WordI ++;
            if(RunReturn.vString.ToLower(Dbasic.CRunner.cul)=="true") {
                Cursor.Current = Cursors.WaitCursor;
            }
            else {
                Cursor.Current = Cursors.Default;
            }
            return new MethodReturn(place);
        }
        #endregion
    }
}
