using System;

namespace Dbasic.KeyWords.CMath
{
	/// <summary>
	/// ATAN(x) returns the arctangent of x in radians, between -π/2 and π/2, as a
	/// culture-formatted string.
	/// </summary>
	public class CkwATan : CkeyWords
	{
		public CkwATan(CRunner CRunner) : base(CRunner) { }

		public override MethodReturn Method(Place place, ref Locals locals)
		{
			place.WordI++; // skip (
			RunReturn rr = CRunner.RunCode(place, MATH, true, ref locals);
			place = rr.place;
			place.WordI++; // skip )
			return new MethodReturn(place, Math.Atan(rr.vDouble).ToString(CRunner.cul), 0);
		}
	}
}
