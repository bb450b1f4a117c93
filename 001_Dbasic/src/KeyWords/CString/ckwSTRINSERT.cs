/*
 * Evaluates StrInsert(text, index, value): runs the text, a numeric position and the string to
 * insert, and returns a new string with value placed at that position.
 */
namespace Dbasic.KeyWords.CString;

public class CkwStrInsert : CkeyWords

{
    public CkwStrInsert(CRunner CRunner)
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
		place.WordI = place.WordI + 1; // skip ,
		// The cast truncates toward zero, so a position of 1.8 becomes 1.
		int idx = (int)vResult.vDouble;
		
		vResult = CRunner.RunCode(place, true, true, ref locals);
		string value;
		place = vResult.place;
		place.WordI = place.WordI + 1; // skip )
		value = vResult.vString;
		// StrInsert("abc", 1, "X") gives "aXbc"; an index below 0 or past the text's length throws
		// ArgumentOutOfRangeException.
		return new MethodReturn(place, text.Insert(idx, value), 0.0);
	}
}//CkwStrInsert
