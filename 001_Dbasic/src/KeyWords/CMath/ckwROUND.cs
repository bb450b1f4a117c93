/*
 * Evaluates ROUND(x) or ROUND(x, digits) and returns x rounded to that many decimal places as
 * text, using zero places when digits is omitted.
 */
using System;

namespace Dbasic.KeyWords.CMath;

public class CkwRound : CkeyWords

{
    public CkwRound(CRunner CRunner)
        : base(CRunner)
	{
	}
	
	public override MethodReturn Method(Place place, ref Locals locals)
	{
		place.WordI = place.WordI + 1; // skip (
		
		RunReturn vResult = CRunner.RunCode(place, false, true, ref locals);
		place = vResult.place;
		double number = vResult.vDouble;
		
		int digits = 0;
		
		// Checks whether a comma follows the first argument; without one, the next word is treated
		// as the closing parenthesis.
		if (CRunner.nextWord(false, ref place).Value == ",")
		{
			place.WordI = place.WordI + 1; // skip ,
			
			
			vResult = CRunner.RunCode(place, false, true, ref locals);
			place = vResult.place;
			// The cast truncates, so ROUND(3.14159, 2.9) rounds to 2 places and gives "3.14".
			digits = (int)vResult.vDouble;
		}
		
		place.WordI = place.WordI + 1; // skip )
		// Math.Round rounds halves to even, so ROUND(2.5) gives "2" and ROUND(3.5) gives "4"; a
		// digits value outside 0..15 throws ArgumentOutOfRangeException.
		return new MethodReturn(place, Math.Round(number, digits).ToString(CRunner.cul), 0.0);
	}
}//CkwRound
