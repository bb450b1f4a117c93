namespace Dbasic.Other
{
	public class InternalControls
	{
		public static void InitializeControlsTypes(CRunner r) { }
	}
}
