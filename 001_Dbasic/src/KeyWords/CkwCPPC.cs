using System;
using System.Threading;

namespace Dbasic.KeyWords
{
	/// <summary>
	/// CPPC takes no arguments and returns "true" or "false": the "cPPC" thread slot that the
	/// start-up code sets.
	/// </summary>
	public class CkwCPPC : CkeyWords
	{
		public CkwCPPC(CRunner CRunner) : base(CRunner) { }

		public override MethodReturn Method(Place place, ref Locals locals)
		{
			// An unset slot reads as false.
			bool ppc = Convert.ToBoolean(Thread.GetData(Thread.GetNamedDataSlot("cPPC")));
			return new MethodReturn(place, ppc.ToString(CRunner.cul).ToLower(CRunner.cul), 0);
		}
	}
}
