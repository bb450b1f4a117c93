using System;

namespace Dbasic.KeyWords
{
	/// <summary>
	/// ArrayLen(a()) returns the number of elements of the array that its argument leaves in
	/// returnObject.
	/// </summary>
	public class CkwArrayLen : CkeyWords
	{
		public CkwArrayLen(CRunner CRunner) : base(CRunner) { }

		public override MethodReturn Method(Place place, ref Locals locals)
		{
			place.WordI++; // skip (
			place = CRunner.RunCode(place, STRING, true, ref locals).place;
			place.WordI++; // skip )
			return new MethodReturn(place, ((Array)CRunner.returnObject).Length.ToString(CRunner.cul), 0);
		}
	}
}
