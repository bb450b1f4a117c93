/*
 * Evaluates Rnd(start, end): returns a random integer from start up to but not including end, so
 * Rnd(1, 7) gives 1 to 6.
 */
using System;

namespace Dbasic.KeyWords;

public class CkwRnd : CkeyWords

{
    /// <summary>
    /// Created once per keyword object, so repeated calls continue a single sequence instead of
    /// reseeding.
    /// </summary>
    private Random rnd;

    public CkwRnd(CRunner CRunner) : base(CRunner)
	{
        rnd = new Random();

	}
	
	public override MethodReturn Method(Place place, ref Locals locals)
	{
		int start;
		int end;
		place.WordI = place.WordI + 1;// pass (
		RunReturn vResult = CRunner.RunCode(place, false, true, ref locals);
		place = vResult.place;
		place.WordI = place.WordI + 1;// pass ,
		start = (int)vResult.vDouble;
		
		vResult = CRunner.RunCode(place, false, true, ref locals);
		place = vResult.place;
		place.WordI = place.WordI + 1;// pass )
		end = (int)vResult.vDouble;
        // When start equals end the result is start, and a start greater than end throws
        // ArgumentOutOfRangeException.
        return new MethodReturn(place, rnd.Next(start, end).ToString(CRunner.cul), 0.0);
	}
}//CkwRnd
