using System.Collections;

namespace Dbasic
{
	/// <summary>
	/// The variables of a sub (Reg) and the global arrays (Arrays, used only on the globals).
	/// </summary>
	public struct Locals
	{
		public Hashtable Reg;

		public Hashtable Arrays;
	}
}
