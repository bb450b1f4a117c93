/*
 * Evaluates StrCompare(a, b [, mode]): compares two strings under CRunner.cul and returns the
 * String.Compare result as text, which is negative, zero or positive.
 */
using System;

namespace Dbasic.KeyWords.CString;

public class CkwStrCompare : CkeyWords

{
   public CkwStrCompare(CRunner CRunner)
        : base(CRunner)
	{
	}
	
	public override MethodReturn Method(Place place, ref Locals locals)
	{
		
		int result;
		
		place.WordI = place.WordI + 1; // skip (
		RunReturn vResult = CRunner.RunCode(place, true, true, ref locals);
		place = vResult.place;
		string str1 = vResult.vString;
		
		place.WordI = place.WordI + 1; // skip ,
		vResult = CRunner.RunCode(place, true, true, ref locals);
		string str2 = vResult.vString;
		place = vResult.place;
		
		
		// This read moves past the word after the second string: a comma means a mode argument
		// follows, and any other word is taken as the closing parenthesis.
		if (CRunner.nextWord( true, ref place).Value == ",")
		{
			vResult = CRunner.RunCode(place, false, true, ref locals);
			place = vResult.place;
			place.WordI = place.WordI + 1; // skip )
			
			// Mode 0 makes the comparison case-sensitive; any other mode, or no mode at all,
			// ignores case, so StrCompare("a", "A") returns "0".
			if (vResult.vDouble == 0.0)
			{
				result = String.Compare(str1, str2, false, CRunner.cul);
			}
			else
			{
				result = String.Compare(str1, str2, true, CRunner.cul);
			}
		}
		else
		{
			result = String.Compare(str1, str2, true, CRunner.cul);
		}
		return new MethodReturn(place, result.ToString( CRunner.cul), 0.0);
	}
}//CkwStrCompare
