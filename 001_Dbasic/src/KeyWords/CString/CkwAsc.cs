namespace Dbasic.KeyWords.CString
{
	/// <summary>
	/// Asc(s) returns the character code of the first character of s; an empty string is an
	/// error.
	/// </summary>
	public class CkwAsc : CkeyWords
	{
		public CkwAsc(CRunner CRunner) : base(CRunner) { }

		public override MethodReturn Method(Place place, ref Locals locals)
		{
			place.WordI++; // skip (
			RunReturn rr = CRunner.RunCode(place, STRING, true, ref locals);
			place = rr.place;
			place.WordI++; // skip )
			return new MethodReturn(place, ((int)rr.vString[0]).ToString(CRunner.cul), 0);
		}
	}
}
