namespace Dbasic.Controls
{
	/// <summary>
	/// Base class of the control handlers. Run is the entry point for a control word and the
	/// subclasses implement Property.
	/// </summary>
	public abstract class CControls
	{
		protected CRunner CRunner;

		public CControls(CRunner CRunner)
		{
			this.CRunner = CRunner;
		}

		protected abstract MethodReturn Property(string name, Place place, bool assign, ref Locals locals);

		/// <summary>
		/// Wires a script event of a control made at run time to its event sub.
		/// </summary>
		public abstract void AddRunTimeEvent(object sender, string eventName);

		/// <summary>
		/// Creates the control from its designer entry.
		/// </summary>
		public abstract void ShortAdd(string s);

		public MethodReturn Run(string name, Place place, bool assign, ref Locals locals)
		{
			return Property(name, place, assign, ref locals);
		}
	}
}
