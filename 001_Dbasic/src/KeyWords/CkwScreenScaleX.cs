/*
 * Keyword returning CRunner.scaleX both as culture-formatted text and as a number, without moving
 * place.
 */
using Dbasic;

namespace Dbasic.KeyWords
{
	public class CkwScreenScaleX : CkeyWords
	{
		public CkwScreenScaleX(CRunner CRunner) : base(CRunner)
		{
		}

		public override MethodReturn Method(Place place, ref Locals locals)
		{
			return new MethodReturn(place, CRunner.scaleX.ToString(CRunner.cul), CRunner.scaleX);
		}
	}
}
