/*
 * Evaluates StrIndexOf(text, value, start): runs two string arguments and a numeric start
 * position, and returns where value first occurs in text at or after start.
 */
namespace Dbasic.KeyWords.CString;

public class CkwStrIndexOf : CkeyWords

{
	public CkwStrIndexOf(CRunner CRunner) : base(CRunner)
	{
	}
	
	public override MethodReturn Method(Place place, ref Locals locals)
	{
		place.WordI = place.WordI + 1; // skip (
		RunReturn vResult = CRunner.RunCode(place, true, true, ref locals);
		place = vResult.place;
		string text = vResult.vString;
		
		place.WordI = place.WordI + 1; // skip ,
		vResult = CRunner.RunCode(place, true, true, ref locals);
		place = vResult.place;
		place.WordI = place.WordI + 1; // skip ,
		string value = vResult.vString;
		
		
		vResult = CRunner.RunCode(place, false, true, ref locals);
		place = vResult.place;
		place.WordI = place.WordI + 1; // skip )
		int startIndex = (int)vResult.vDouble;
		// The result is zero-based and is -1 when value is not found, so StrIndexOf("hello", "l",
		// 3) gives "3"; a start past the text's length throws ArgumentOutOfRangeException, and
		// this overload compares under the current culture.
		return new MethodReturn(place, text.IndexOf(value, startIndex).ToString(CRunner.cul), 0.0);
	}
}//CkwStrIndexOf
