/*
 * Evaluates SIN(x): runs the one numeric argument and returns its sine as text, with x in radians
 * as Math.Sin expects.
 */
using System;

namespace Dbasic.KeyWords.CMath;

public class CkwSin : CkeyWords

{
	public CkwSin(CRunner CRunner)
        : base(CRunner)
	{
	}
	
	public override MethodReturn Method(Place place, ref Locals locals)
	{
		place.WordI = place.WordI + 1; // skip (
		
		RunReturn vResult = CRunner.RunCode(place, false, true, ref locals);
		place = vResult.place;
		double value = vResult.vDouble;
		
		place.WordI = place.WordI + 1; // skip )
		// SIN(0) gives "0", and an infinite or NaN input gives NaN.
		return new MethodReturn(place, Math.Sin(value).ToString(CRunner.cul), 0.0);
	}
}//CkwSin
