/*
 * Runs a loop body while its condition is true, testing the condition before each pass. The
 * structure matches the until loop except that the test is not negated.
 */
namespace Dbasic.KeyWords {
    using Microsoft.Win32;
    using System.Windows.Forms;
    using System.Resources;
    using Dbasic.Other;

    /// <summary>
    /// Summary description for CkwWhile.
    /// </summary>
    public class CkwWhile: CkeyWords {
        #region Constructor
        public CkwWhile(CRunner CRunner):base(CRunner) {
        }
        #endregion
        #region Methods
        public override  MethodReturn Method(Place place, ref Locals locals) {
            CRunner.blnExitFlag = false;
            RunReturn RunReturn;
            Place tempPlace = place;
            // The Level of the starting word indexes alGotoWords to find where execution resumes
            // after the loop, also after an exit or return.
            int goToWord = CRunner.GetWord(place.LineI,place.WordI).Level;
            while(CRunner.Condition(ref place, ref locals)) {
                // The body starts on the next line. WordI is set to -1, and RunCode then runs that
                // block until it stops at "loop".
                place.WordI = -1;
                place.LineI ++;
                RunReturn = CRunner.RunCode(place , true , false  , ref locals);

                if(CRunner.blnReturnFlag ||  CRunner.blnExitFlag) {//Exit or return
                    break;
                }
                if(RunReturn.word.Value != "loop") {//Check that we haven't lost our way!
                    CRunner.ThrowError("Syntax error.",RunReturn.place.LineI);
                }


                // Restoring tempPlace makes the next test start again from the loop's own line.
                place = tempPlace;
            }
            // Clearing blnExitFlag lets an exit end only this loop.
            CRunner.blnExitFlag = false;
            place = (Place)CRunner.alGotoWords[goToWord];
            return new MethodReturn(place);
        }
        #endregion
    }
}
