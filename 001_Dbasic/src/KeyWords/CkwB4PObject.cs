using Dbasic.Other;

namespace Dbasic.KeyWords
{
	/// <summary>
	/// B4PObject(name) leaves the .NET object behind a control or library object in returnObject,
	/// so it can be passed to a library method, and returns "".
	/// </summary>
	public class CkwB4PObject : CkeyWords
	{
		public CkwB4PObject(CRunner CRunner) : base(CRunner) { }

		public override MethodReturn Method(Place place, ref Locals locals)
		{
			place.WordI++; // skip (
			RunReturn rr = CRunner.RunCode(place, STRING, true, ref locals);
			place = rr.place;
			place.WordI++; // skip )
			string name = CRunner.FixRuntimeControlName(rr.vString.ToLower(CRunner.cul), CRunner.GetModuleName(ref place));
			object o = ((WrapControl)CRunner.htControls[name]).control;
			if (o is SWrapObject)
				o = ((SWrapObject)o).Object;
			CRunner.returnObject = o;
			return new MethodReturn(place, "", 0);
		}
	}
}
