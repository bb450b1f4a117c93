/*
 * Evaluates one numeric argument and returns its arc cosine in radians as text. Inputs outside -1
 * to 1 give NaN, and 1 gives "0".
 */
using System;

namespace Dbasic.KeyWords.CMath
{
    public class CkwACos:CkeyWords
    {
        public CkwACos(CRunner CRunner)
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


            return new MethodReturn(place, Math.Acos(d).ToString(CRunner.cul), 0);
        }
    }

}
