using System;

namespace Dbasic.KeyWords.CMath
{
	/// <summary>
	/// ASIN(x) returns the arcsine of x in radians, -π/2 to π/2, as a culture-formatted string.
	/// Input outside [-1, 1] gives NaN, which is returned as text.
	/// </summary>
	public class CkwASin : CkeyWords
	{
		public CkwASin(CRunner CRunner) : base(CRunner) { }

		public override MethodReturn Method(Place place, ref Locals locals)
		{
			place.WordI++; // skip (
			RunReturn rr = CRunner.RunCode(place, MATH, true, ref locals);
			place = rr.place;
			place.WordI++; // skip )
			return new MethodReturn(place, Math.Asin(rr.vDouble).ToString(CRunner.cul), 0);
		}
	}
}
