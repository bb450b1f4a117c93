namespace Dbasic.KeyWords
{
	/// <summary>
	/// ControlType(name) returns the type of a control as the designer and the AddXxx keywords
	/// name it ("Button", "TextBox", "Table", "Object", ...).
	/// </summary>
	public class CkwControlType : CkeyWords
	{
		public CkwControlType(CRunner CRunner) : base(CRunner) { }

		public override MethodReturn Method(Place place, ref Locals locals)
		{
			place.WordI++; // skip (
			RunReturn rr = CRunner.RunCode(place, STRING, true, ref locals);
			place = rr.place;
			place.WordI++; // skip )
			string name = CRunner.FixRuntimeControlName(rr.vString.ToLower(CRunner.cul), CRunner.GetModuleName(ref place));
			string type = ((WrapControl)CRunner.htControls[name]).cControl.GetType().Name;
			// The handler class is the type name with a "C" in front, except for these.
			switch (type)
			{
				case "Cbutton": type = "Button"; break;
				case "CtextBox": type = "TextBox"; break;
				case "Cform": type = "Form"; break;
				case "CCombo": type = "ComboBox"; break;
				case "CDateTime": type = "Calendar"; break;
				default: type = type.Substring(1); break;
			}
			return new MethodReturn(place, type, 0);
		}
	}
}
