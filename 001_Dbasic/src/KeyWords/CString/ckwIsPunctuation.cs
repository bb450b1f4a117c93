/*
 * Evaluates IsPunctuation(s): runs the string argument and returns "true" or "false" for whether
 * its first character is a Unicode punctuation character.
 */
namespace Dbasic.KeyWords.CString;

public class CkwIsPunctuation : CkeyWords

{

    public CkwIsPunctuation(CRunner CRunner)
        : base(CRunner)
	{
	}
	
	public override MethodReturn Method(Place place, ref Locals locals)
	{
		place.WordI = place.WordI + 1; // (
		RunReturn vResult = CRunner.RunCode(place, true, true, ref locals);
		place = vResult.place;
		place.WordI = place.WordI + 1; // )
		string containString = vResult.vString;
        // Only the first character is tested, and an empty string throws IndexOutOfRangeException;
        // the bool text "True"/"False" is lowercased, as CkwNot also does.
        return new MethodReturn(place, char.IsPunctuation(containString[0]).ToString( CRunner.cul).ToLower(CRunner.cul), 0.0);
	}
}//CkwIsPunctuation
