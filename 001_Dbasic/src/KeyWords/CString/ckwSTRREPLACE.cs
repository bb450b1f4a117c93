/*
 * Evaluates StrReplace(text, old, new): runs three string arguments and returns text with every
 * occurrence of old replaced by new.
 */
namespace Dbasic.KeyWords.CString;

public class CkwStrReplace : CkeyWords

{
	public CkwStrReplace(CRunner CRunner) : base(CRunner)
	{
	}
	
	public override MethodReturn Method(Place place, ref Locals locals)
	{
		place.WordI = place.WordI + 1; // skip (
		RunReturn vResult = CRunner.RunCode(place, true, true, ref locals);
		place = vResult.place;
		string containString = vResult.vString;
		
		place.WordI = place.WordI + 1; // skip ,
		
		
		vResult = CRunner.RunCode(place, true, true, ref locals);
		place = vResult.place;
		place.WordI = place.WordI + 1; // skip ,
		
		string oldValue = vResult.vString;
		
		vResult = CRunner.RunCode(place, true, true, ref locals);
		place = vResult.place;
		place.WordI = place.WordI + 1; // skip )
		string newValue = vResult.vString;
		// String.Replace(string, string) matches ordinally and case-sensitively, so
		// StrReplace("aAa", "a", "b") gives "bAb"; an empty old value throws ArgumentException.
		return new MethodReturn(place, containString.Replace(oldValue, newValue), 0.0);
	}
}//CkwStrReplace
