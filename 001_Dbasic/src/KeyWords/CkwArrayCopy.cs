using System;

namespace Dbasic.KeyWords
{
	/// <summary>
	/// ArrayCopy(source(), sourceIndex, target(), targetIndex, count) copies count elements with
	/// Array.Copy. The arrays are taken from returnObject after their arguments.
	/// </summary>
	public class CkwArrayCopy : CkeyWords
	{
		public CkwArrayCopy(CRunner CRunner) : base(CRunner) { }

		public override MethodReturn Method(Place place, ref Locals locals)
		{
			place.WordI++; // skip (
			place = CRunner.RunCode(place, STRING, true, ref locals).place;
			Array source = (Array)CRunner.returnObject;
			place.WordI++; // skip ,
			RunReturn rr = CRunner.RunCode(place, MATH, true, ref locals);
			place = rr.place;
			int sourceIndex = (int)rr.vDouble;
			place.WordI++; // skip ,
			place = CRunner.RunCode(place, STRING, true, ref locals).place;
			Array target = (Array)CRunner.returnObject;
			place.WordI++; // skip ,
			rr = CRunner.RunCode(place, MATH, true, ref locals);
			place = rr.place;
			int targetIndex = (int)rr.vDouble;
			place.WordI++; // skip ,
			rr = CRunner.RunCode(place, MATH, true, ref locals);
			place = rr.place;
			place.WordI++; // skip )
			Array.Copy(source, sourceIndex, target, targetIndex, (int)rr.vDouble);
			return new MethodReturn(place);
		}
	}
}
