namespace Dbasic.KeyWords
{
	/// <summary>
	/// ErrorLabel(label) makes an error in the current sub continue after that label
	/// (StartSub reads the "~error" local).
	/// </summary>
	public class CkwErrorLabel : CkeyWords
	{
		public CkwErrorLabel(CRunner CRunner) : base(CRunner) { }

		public override MethodReturn Method(Place place, ref Locals locals)
		{
			place.WordI++; // skip (
			string l = CRunner.nextWord(true, ref place).Value;
			place.WordI++; // skip )
			if (!CRunner.htLabels.Contains(l))
				CRunner.ThrowError("Can't find Label: " + l + ".", place.LineI);
			locals.Reg["~error"] = (Place)CRunner.htLabels[l];
			return new MethodReturn(place);
		}
	}
}
