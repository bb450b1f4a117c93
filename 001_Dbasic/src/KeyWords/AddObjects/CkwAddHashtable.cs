/*
 * Script keyword that forwards to CRunner.CHashtable.addHashtable and returns only the resulting
 * place, dropping any value.
 */
using Dbasic;
using Dbasic.EnhancedControls;

namespace Dbasic.KeyWords.AddObjects
{
	public class CkwAddHashtable : CkeyWords
	{
		public CkwAddHashtable(CRunner CRunner) : base(CRunner)
		{
		}

		public override MethodReturn Method(Place place, ref Locals locals)
		{
			return new MethodReturn(this.CRunner.CHashtable.addHashtable(place, ref locals).place);
		}
	}
}
