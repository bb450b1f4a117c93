/*
 * Keyword that owns its own CkwSender, created in the constructor, and answers by calling that
 * instance's MethodHelper with the flag set to true.
 */
using System.Windows.Forms;
using Dbasic;

namespace Dbasic.KeyWords
{
	public class CkwSenderFullName : CkeyWords
	{
		private CkwSender CkwSender;

		public CkwSenderFullName(CRunner CRunner) : base(CRunner)
		{
			this.CkwSender = new CkwSender(CRunner);
		}

		public override MethodReturn Method(Place place, ref Locals locals)
		{
			return this.CkwSender.MethodHelper(place, ref locals, true);
		}
	}
}
