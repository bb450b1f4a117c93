/*
 * Evaluates StrToLower(s): runs the string argument and returns it lowercased under the casing
 * rules of CRunner.cul.
 */
namespace Dbasic.KeyWords.CString;

public class CkwStrToLower : CkeyWords

{
    public CkwStrToLower(CRunner CRunner)
        : base(CRunner)
	{
	}
	
	public override MethodReturn Method(Place place, ref Locals locals)
	{
		place.WordI = place.WordI + 1; // skip (
		RunReturn vResult = CRunner.RunCode(place, true, true, ref locals);
		place = vResult.place;
		string containString = vResult.vString;
		place.WordI = place.WordI + 1; // skip )

        // The culture matters here: under a Turkish culture, "I" lowers to dotless "ı" rather than
        // "i".
        return new MethodReturn(place, containString.ToLower(CRunner.cul), 0.0);
	}
}//CkwStrToLower
