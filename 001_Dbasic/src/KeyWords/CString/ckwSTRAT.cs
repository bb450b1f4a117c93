/*
 * Evaluates StrAt(text, index): runs a string argument and a numeric index, and returns the single
 * character at that zero-based position as text.
 */
namespace Dbasic.KeyWords.CString;

public class CkwStrAt : CkeyWords

{
    public CkwStrAt(CRunner CRunner)
        : base(CRunner)
	{
	}
	
	public override MethodReturn Method(Place place, ref Locals locals)
	{
		place.WordI = place.WordI + 1; // skip (
		RunReturn vResult = CRunner.RunCode(place, true, true, ref locals);
		place = vResult.place;
		string text = vResult.vString;
		
		place.WordI = place.WordI + 1; // skip ,
		vResult = CRunner.RunCode(place, false, true, ref locals);
		place = vResult.place;
		place.WordI = place.WordI + 1; // skip )
		// The cast truncates toward zero, so an index of 1.9 reads position 1; StrAt("abc", 1)
		// gives "b", and an index outside 0..length-1 throws IndexOutOfRangeException.
		int index = (int)vResult.vDouble;
		return new MethodReturn(place, text[index].ToString(CRunner.cul), 0.0);
	}
}//CkwStrAt
