/*
 * Evaluates StrRemove(text, start, count): runs the text and two numeric arguments, and returns
 * the text with count characters deleted from the zero-based start.
 */
namespace Dbasic.KeyWords.CString;

public class CkwStrRemove : CkeyWords

{
    public CkwStrRemove(CRunner CRunner)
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

		
		vResult = CRunner.RunCode(place, false, true, ref locals);
		place = vResult.place;
		place.WordI = place.WordI + 1; // skip ,
		int startIndex = (int)vResult.vDouble;
		
		vResult = CRunner.RunCode(place, false, true, ref locals);
		place = vResult.place;
		place.WordI = place.WordI + 1; // skip )
		int count = (int)vResult.vDouble;
		// StrRemove("abcdef", 1, 2) gives "adef"; both numbers are truncated by the casts above,
		// and a range that runs past the end throws ArgumentOutOfRangeException.
		return new MethodReturn(place, containString.Remove(startIndex, count), 0.0);
	}
}//CkwStrRemove
