/*
 * Runs a loop body until its condition becomes true, testing the condition before each pass.
 */
namespace Dbasic.KeyWords {
    using Microsoft.Win32;
    using System.Windows.Forms;
    using System.Resources;
    using Dbasic.Other;

    /// <summary>
    /// Summary description for CkwUntil.
    /// </summary>
    public class CkwUntil: CkeyWords {
        #region Constructor
        public CkwUntil(CRunner CRunner):base(CRunner) {
        }
        #endregion
        #region Methods
        /// <summary>
        /// The Level of the starting word is an index into alGotoWords, which gives where execution
        /// resumes after the loop. This holds whether the loop ends normally, by exit or by return.
        /// </summary>
        public override  MethodReturn Method(Place place, ref Locals locals) {
            CRunner.blnExitFlag = false;
            RunReturn RunReturn;
            Place tempPlace = place;
            int goToWord = CRunner.GetWord(place.LineI,place.WordI).Level;
            // Because the test comes first, a condition that is already true at entry skips the
            // body. Each pass re-evaluates the condition from the saved tempPlace.
            while(!CRunner.Condition(ref place, ref locals)) {
                place.LineI ++;
                place.WordI = -1;
                RunReturn = CRunner.RunCode(place , true , false  , ref locals);

                if(CRunner.blnReturnFlag ||  CRunner.blnExitFlag) {//Exit or return
                    break;
                }
                // When neither flag is set, the body must stop at "loop"; any other word is
                // reported as a syntax error on that line.
                if(RunReturn.word.Value != "loop") {//Check that we haven't lost our way!
                    CRunner.ThrowError("Syntax error.",RunReturn.place.LineI);
                }


                place = tempPlace;
            }
            // Clearing blnExitFlag makes an exit leave only this loop. blnReturnFlag is left set
            // for the enclosing code.
            CRunner.blnExitFlag = false;
            place = (Place)CRunner.alGotoWords[goToWord];
            return new MethodReturn(place);
        }
        #endregion
    }
}
