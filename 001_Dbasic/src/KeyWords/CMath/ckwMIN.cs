/*
 * Evaluates MIN(a, b) the same way as MAX: two numeric arguments separated by one comma, with the
 * smaller one returned as text formatted with CRunner.cul.
 */
using System;

namespace Dbasic.KeyWords.CMath;

public class CkwMin : CkeyWords

{
	public CkwMin(CRunner CRunner) : base(CRunner)
	{
	}
	
	public override MethodReturn Method(Place place, ref Locals locals)
	{
		place.WordI = place.WordI + 1; // skip (
		
		RunReturn vResult = CRunner.RunCode(place, false, true, ref locals);
		place = vResult.place;
		double number1 = vResult.vDouble;
		
		place.WordI = place.WordI + 1; // skip ,
		
		
		vResult = CRunner.RunCode(place, false, true, ref locals);
		place = vResult.place;
		double number2 = vResult.vDouble;
      place.WordI = place.WordI + 1; // skip )
		// Math.Min also passes NaN through, so a NaN in either argument gives NaN.
		return new MethodReturn(place, Math.Min(number1, number2).ToString(CRunner.cul), 0.0);
	}
}//CkwMin
