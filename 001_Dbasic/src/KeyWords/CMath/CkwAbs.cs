/*
 * Evaluates one numeric argument, stepping past the word before and after it, and returns its
 * absolute value as text, so -3.5 gives "3.5".
 */
using System;

namespace Dbasic.KeyWords.CMath
{
    public class CkwAbs : CkeyWords
    {
        public CkwAbs(CRunner CRunner)
            : base(CRunner)
        {
        }

        public override MethodReturn Method(Place place, ref Locals locals)
        {
            place.WordI++;
            RunReturn rr = CRunner.RunCode(place, false, true, ref locals);
            place = rr.place;
            place.WordI++;

            double d = rr.vDouble;


            return new MethodReturn(place, Math.Abs(d).ToString(CRunner.cul), 0);
        }
    }
}
