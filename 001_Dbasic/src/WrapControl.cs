namespace Dbasic
{
	/// <summary>
	/// An entry of CRunner.htControls: the object (a control, list, dialog or wrapped object) and
	/// the handler that runs its properties.
	/// </summary>
	public struct WrapControl
	{
		public object control;

		public Controls.CControls cControl;

		public WrapControl(object control, Controls.CControls cControl)
		{
			this.control = control;
			this.cControl = cControl;
		}
	}
}
