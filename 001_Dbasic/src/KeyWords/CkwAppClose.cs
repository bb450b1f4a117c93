using Dbasic.EnhancedControls;

namespace Dbasic.KeyWords
{
	/// <summary>
	/// AppClose takes no arguments and ends the program: CloseProgram closes the streams and the
	/// other forms and sets the quit flags, then the main form is closed here.
	/// </summary>
	public class CkwAppClose : CkeyWords
	{
		public CkwAppClose(CRunner CRunner) : base(CRunner) { }

		public override MethodReturn Method(Place place, ref Locals locals)
		{
			// CloseProgram clears mainForm and leaves closing it to the caller.
			CEnhancedForm mainForm = CRunner.mainForm;
			CRunner.CloseProgram();
			if (mainForm != null)
				mainForm.Close();
			return new MethodReturn(place);
		}
	}
}
