namespace Dbasic.KeyWords.AddObjects
{
	/// <summary>
	/// Thin adapter like those in CkwAddForm.cs: AddTimer(name) is parsed by CTimer.addTimer.
	/// </summary>
	public class CkwAddTimer : CkeyWords
	{
		public CkwAddTimer(CRunner CRunner) : base(CRunner) { }

		public override MethodReturn Method(Place place, ref Locals locals)
		{
			return new MethodReturn(CRunner.CTimer.addTimer(place, ref locals).place);
		}
	}
}
