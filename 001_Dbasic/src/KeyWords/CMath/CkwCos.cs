using System;

namespace Dbasic.KeyWords.CMath
{
	/// <summary>
	/// COS(x) takes x in radians and returns the cosine as a culture-formatted string.
	/// </summary>
	public class CkwCos : CkeyWords
	{
		public CkwCos(CRunner CRunner) : base(CRunner) { }

		public override MethodReturn Method(Place place, ref Locals locals)
		{
			place.WordI++; // skip (
			RunReturn rr = CRunner.RunCode(place, MATH, true, ref locals);
			place = rr.place;
			place.WordI++; // skip )
			return new MethodReturn(place, Math.Cos(rr.vDouble).ToString(CRunner.cul), 0);
		}
	}
}
