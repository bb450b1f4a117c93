namespace Dbasic.KeyWords.CString
{
	/// <summary>
	/// Chr(n) returns the character with code n; the number is truncated to an integer.
	/// </summary>
	public class CkwChr : CkeyWords
	{
		public CkwChr(CRunner CRunner) : base(CRunner) { }

		public override MethodReturn Method(Place place, ref Locals locals)
		{
			place.WordI++; // skip (
			RunReturn rr = CRunner.RunCode(place, MATH, true, ref locals);
			place = rr.place;
			place.WordI++; // skip )
			return new MethodReturn(place, ((char)(int)rr.vDouble).ToString(), 0);
		}
	}
}
