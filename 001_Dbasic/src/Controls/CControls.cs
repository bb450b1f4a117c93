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

		/// <summary>
		/// Reads the arguments that the AddXxx keywords of Cbutton, CCheckBox and CCombo start
		/// with, "( parent , name , left , top , width , height", the way CLabel.addLabel reads
		/// them, and returns the place of the height. A parent that is an immediate word naming a
		/// control is taken as written.
		/// </summary>
		protected Place ReadAddArguments(Place place, ref Locals locals, out string parent, out string name, out int left, out int top, out int width, out int height)
		{
			RunReturn rr;
			place.WordI++;//Move past the "(".
			Word word = CRunner.nextWord(false, ref place);
			if (((word.KeyWord & Other.CConstants.Immediate) == Other.CConstants.Immediate) && CRunner.htControls.Contains(word.Value.ToLower(CRunner.cul)))
			{
				parent = CRunner.nextWord(true, ref place).Value.ToLower(CRunner.cul);
			}
			else
			{
				rr = CRunner.RunCode(place, true, true, ref locals);
				place = rr.place;
				parent = rr.vString.ToLower(CRunner.cul);
			}
			place.WordI++;//Move past the ",".
			rr = CRunner.RunCode(place, true, true, ref locals);
			place = rr.place;
			name = rr.vString.ToLower(CRunner.cul);
			int[] values = new int[4];
			for (int i = 0; i < values.Length; i++)
			{
				place.WordI++;//Move past the ",".
				rr = CRunner.RunCode(place, false, true, ref locals);
				place = rr.place;
				values[i] = (int)rr.vDouble;
			}
			left = values[0];
			top = values[1];
			width = values[2];
			height = values[3];
			return place;
		}

		public MethodReturn Run(string name, Place place, bool assign, ref Locals locals)
		{
			return Property(name, place, assign, ref locals);
		}
	}
}
