/*
 * Evaluates LN(x): runs the single parenthesised numeric argument and returns its natural
 * logarithm as text formatted with CRunner.cul.
 */
using System;

namespace Dbasic.KeyWords.CMath;

public class CkwLN : CkeyWords

{
    public CkwLN(CRunner CRunner)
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
		// Math.Log returns NaN for a negative x and negative infinity for zero, and raises no
		// error for either.
		return new MethodReturn(place, Math.Log(number).ToString(CRunner.cul), 0.0);
	}
}//CkwLN
