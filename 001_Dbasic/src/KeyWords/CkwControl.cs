using Dbasic.Controls;

namespace Dbasic.KeyWords
{
	/// <summary>
	/// Control(name) reaches a control whose name is computed at run time: a following ".member"
	/// is run by the control's handler as if the control's name were written there. Without "."
	/// it returns the name, like Sender.
	/// </summary>
	public class CkwControl : CkeyWords
	{
		public CkwControl(CRunner CRunner) : base(CRunner) { }

		public override MethodReturn Method(Place place, ref Locals locals)
		{
			// A member call at the start of a statement, or right after for, then or else, is run
			// as a statement (the same test as Sender).
			bool includeStart = true;
			if (place.WordI != 0)
			{
				string word = CRunner.GetWord(place.LineI, place.WordI - 1).Value;
				includeStart = word is "for" or "then" or "else";
			}

			place.WordI++; // skip (
			RunReturn rr = CRunner.RunCode(place, STRING, true, ref locals);
			place = rr.place;
			place.WordI++; // skip )
			string name = CRunner.FixRuntimeControlName(rr.vString.ToLower(CRunner.cul), CRunner.GetModuleName(ref place));

			if (!CRunner.CheckNextWord(place) || CRunner.nextWord(false, ref place).Value != ".")
				return new MethodReturn(place, CRunner.UnfixModuleNames(name), 0);

			CControls control = ((WrapControl)CRunner.htControls[name]).cControl;
			return control.Run(name, place, includeStart, ref locals);
		}
	}
}
