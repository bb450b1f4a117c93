/*
 * Evaluates SQRT(x): runs the one numeric argument and returns its square root as text, so
 * SQRT(16) gives "4".
 */
using System;

namespace Dbasic.KeyWords.CMath;

public class CkwSqrt : CkeyWords

{
    public CkwSqrt(CRunner CRunner)
        : base(CRunner)
	{
	}
	
	public override MethodReturn Method(Place place, ref Locals locals)
	{
		place.WordI = place.WordI + 1; // skip (
		
		RunReturn vResult = CRunner.RunCode(place, false, true, ref locals);
		place = vResult.place;
		double number = vResult.vDouble;
		
		place.WordI = place.WordI + 1; // skip )
		// Math.Sqrt returns NaN for a negative input instead of throwing, so SQRT(-4) yields the
		// culture text of NaN.
		return new MethodReturn(place, Math.Sqrt(number).ToString(CRunner.cul), 0.0);
	}
}//CkwSqrt
