/*
 * Runs a Select block: evaluates the selector, then walks the case entries recorded in
 * CRunner.alGotoWords and runs the first case whose comma-separated values match. The Level of the
 * Select word gives an index into that list. That entry holds the entry count and is followed by
 * pairs of a case word and its Place. The Place after the block sits at selectI + arrayCount, and
 * a match jumps there.
 */
using Dbasic.Controls;
using Dbasic.KeyWords;

namespace Dbasic.KeyWords;

public class CkwSelect : CkeyWords

{
	
	public CkwSelect(CRunner CRunner) : base(CRunner)
	{
	}
	
	public override MethodReturn Method(Place place, ref Locals locals)
	{

		// take out the select
		int selectI = CRunner.GetWord(place.LineI, place.WordI).Level; //get the position in the array
		
		int arrayCount = (int)CRunner.alGotoWords[selectI];
		
		RunReturn vResult = CRunner.RunCode(place, true, true, ref locals);
		place = vResult.place;
		string selected = vResult.vString;
		
		Word.SugMila selectedSugMila = vResult.word.sugMila;
		
		// i moves through the pairs two at a time, reading the case word at selectI + i and its
		// place at selectI + i + 1; an "end select" entry ends the search.
		int i = 1;
		while (i < arrayCount)
		{
			string word = (string)CRunner.alGotoWords[selectI + i];
			
			place = (Place)(CRunner.alGotoWords[selectI + i + 1]);
			i += 2;
			
			if (word == "end select")
			{
				break;
			}
			
			
			while (true)
			{
				vResult = CRunner.RunCode(place, true, true, ref locals);
				
				place = vResult.place;
				
				
				string s = vResult.vString;

                // An else case matches by copying the selector's value, so it always succeeds.
                if (vResult.word.Value == "else")
                {
                    s = selected;
                    place.WordI = place.WordI + 1; //skip else
                }

                // An empty value from a Mishtane word counts as equal to "0": a selector of "0"
                // matches such an empty case value, and an empty selector matches a case of "0".
                if (selected == "0" || s == "0")
				{
					if (selected == "" && selectedSugMila == Word.SugMila.Mishtane || s == "" && vResult.word.sugMila == Word.SugMila.Mishtane)
					{
						s = selected;
					}
				}
				
				if (selected == s)
				{
					// The case body starts on the next line, and WordI -1 makes the next word read
					// that line's first word.
					place.LineI = place.LineI + 1;
					place.WordI = -1;
					vResult = CRunner.RunCode(place, true, false, ref locals);
					
					place = (Place)CRunner.alGotoWords[selectI + arrayCount];
					return new MethodReturn(place);
				}
				
				// This case stops being tested when the line has no more words or the next word is
				// not a comma.
				if (!CRunner.CheckNextWord(place))
				{
					break;
				}
				if (CRunner.nextWord(false, ref place).Value == ",")
				{
					place.WordI = place.WordI + 1;
				}
				else
				{
					break;
				}
			}
		}
		
		return new MethodReturn(place);
	}
}//CkwSelect
