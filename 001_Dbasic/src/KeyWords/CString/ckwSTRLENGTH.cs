/*
 * Evaluates StrLength(s): runs the string argument and returns its length in UTF-16 code units as
 * text, so StrLength("") gives "0".
 */
namespace Dbasic.KeyWords.CString;

public class CkwStrLength : CkeyWords

{
	public CkwStrLength(CRunner CRunner) : base(CRunner)
	{
	}
	
	public override MethodReturn Method(Place place, ref Locals locals)
	{
		place.WordI = place.WordI + 1; // skip (
		RunReturn vResult = CRunner.RunCode(place, true, true, ref locals);
		place = vResult.place;
		place.WordI = place.WordI + 1; // skip )
		return new MethodReturn(place, vResult.vString.Length.ToString( CRunner.cul), 0.0);
	}
}//CkwStrLength
