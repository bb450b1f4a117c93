/*
 * Evaluates StrSplit(text, separators): splits text at each character found in separators and
 * passes the resulting string array back through CRunner.returnObject, while the returned value
 * stays empty.
 */
namespace Dbasic.KeyWords.CString;

public class CkwStrSplit : CkeyWords

{
    public CkwStrSplit(CRunner CRunner)
        : base(CRunner)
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
		string separators = vResult.vString;
		
		place.WordI = place.WordI + 1; // pass )
		// Each character is a separator on its own, and adjacent separators give empty elements,
		// so StrSplit("a,,b", ",") gives "a", "", "b"; CkwLet's whole-array assignment reads
		// returnObject after running its right-hand side.
		CRunner.returnObject = containString.Split(separators.ToCharArray());
        return new MethodReturn(place, "", 0.0);
	}
}//CkwStrSplit
