/*
 * Evaluates LOG(x): runs the single parenthesised numeric argument and returns its base-10
 * logarithm as text, so LOG(1000) gives "3".
 */
using System;

namespace Dbasic.KeyWords.CMath;

public class CkwLog : CkeyWords

{
    public CkwLog(CRunner CRunner)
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
		// As with Math.Log, a negative input gives NaN and zero gives negative infinity.
		return new MethodReturn(place, Math.Log10(number).ToString(CRunner.cul), 0.0);
	}
}//CkwLog
