using System.Windows.Forms;

namespace Dbasic.KeyWords
{
	/// <summary>
	/// DoEvents takes no arguments and lets the form process its pending messages.
	/// </summary>
	public class CkwDoEvents : CkeyWords
	{
		public CkwDoEvents(CRunner CRunner) : base(CRunner) { }

		public override MethodReturn Method(Place place, ref Locals locals)
		{
			Application.DoEvents();
			return new MethodReturn(place);
		}
	}
}
