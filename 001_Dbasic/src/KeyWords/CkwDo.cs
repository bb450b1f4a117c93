namespace Dbasic.KeyWords
{
	/// <summary>
	/// Do ... Loop: the body runs at least once, and an optional "while" or "until" condition on
	/// the Loop line decides whether it runs again. A plain Loop repeats until Exit or Return.
	/// </summary>
	public class CkwDo : CkeyWords
	{
		public CkwDo(CRunner CRunner) : base(CRunner) { }

		public override MethodReturn Method(Place place, ref Locals locals)
		{
			CRunner.blnExitFlag = false;
			// The Level of the keyword word indexes the jump table entry that holds the place of
			// the matching Loop line.
			int goToWord = CRunner.GetWord(place.LineI, place.WordI).Level;
			int bodyLine = place.LineI + 1;
			while (true)
			{
				place.LineI = bodyLine;
				place.WordI = -1;
				RunReturn RunReturn = CRunner.RunCode(place, true, false, ref locals);

				if (CRunner.blnReturnFlag || CRunner.blnExitFlag) //Exit or return
					break;
				if (RunReturn.word.Value != "loop") //Check that we haven't lost our way!
					CRunner.ThrowError("Syntax error.", RunReturn.place.LineI);

				// The condition is read from the word after "while" or "until".
				Place condPlace = new Place(RunReturn.place.LineI, 0);
				if (CRunner.CheckNextWord(condPlace))
				{
					bool blnWhile = CRunner.nextWord(true, ref condPlace).Value == "while";
					if (CRunner.Condition(ref condPlace, ref locals) != blnWhile)
						break;
				}
			}
			// Resets the flag so an Exit only leaves the innermost loop.
			CRunner.blnExitFlag = false;
			place = (Place)CRunner.alGotoWords[goToWord];
			return new MethodReturn(place);
		}
	}
}
