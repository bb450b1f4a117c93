/*
 * Keyword returning CRunner.scaleY both as text formatted with CRunner.cul and as a number,
 * leaving place unchanged.
 */
using Dbasic;

namespace Dbasic.KeyWords
{
	public class CkwScreenScaleY : CkeyWords
	{
		public CkwScreenScaleY(CRunner CRunner) : base(CRunner)
		{
		}

		public override MethodReturn Method(Place place, ref Locals locals)
		{
			return new MethodReturn(place, CRunner.scaleY.ToString(CRunner.cul), CRunner.scaleY);
		}
	}
}
