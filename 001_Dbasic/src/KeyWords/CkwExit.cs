namespace Dbasic.KeyWords
{
	/// <summary>
	/// Exit only raises the flag; the enclosing loop stops at it and clears it.
	/// </summary>
	public class CkwExit : CkeyWords
	{
		public CkwExit(CRunner CRunner) : base(CRunner) { }

		public override MethodReturn Method(Place place, ref Locals locals)
		{
			CRunner.blnExitFlag = true;
			return new MethodReturn(place);
		}
	}
}
