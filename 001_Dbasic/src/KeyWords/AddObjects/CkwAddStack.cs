/*
 * Script keyword that delegates to CRunner.CStack.addStack and passes back only the place it
 * reached.
 */
using Dbasic;
using Dbasic.EnhancedControls;

namespace Dbasic.KeyWords.AddObjects
{
	public class CkwAddStack : CkeyWords
	{
		public CkwAddStack(CRunner CRunner) : base(CRunner)
		{
		}

		public override MethodReturn Method(Place place, ref Locals locals)
		{
			return new MethodReturn(this.CRunner.CStack.addStack(place, ref locals).place);
		}
	}
}
