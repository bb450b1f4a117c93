using System.Collections;
using Dbasic.Other;

namespace Dbasic.KeyWords
{
	/// <summary>
	/// CallSub(name [, arg ...]) calls a sub whose name is computed at run time ("Sub" of the
	/// current module or "Module.Sub") and returns its value. Arguments are passed the way a
	/// direct sub call passes them.
	/// </summary>
	public class CkwCallSub : CkeyWords
	{
		public CkwCallSub(CRunner CRunner) : base(CRunner) { }

		public override MethodReturn Method(Place place, ref Locals locals)
		{
			place.WordI++; // skip (
			RunReturn rr = CRunner.RunCode(place, STRING, true, ref locals);
			place = rr.place;
			string name = rr.vString.ToLower(CRunner.cul);
			string key;
			if (name.IndexOf(".") > -1)
				key = "_" + name.Replace(".", "_");
			else
				key = CRunner.FixModuleNames(name, CRunner.GetModuleName(ref place));
			if (!CRunner.htSubs.Contains(key))
				CRunner.ThrowError("Can't find Sub: " + name + ".", place.LineI);

			Place subPlace = (Place)CRunner.htSubs[key];
			Line header = (Line)CRunner.lines[subPlace.LineI];
			// The name word holds minus the parameter count; the parameter names follow it.
			int count = -((Word)header.words[1]).KeyWord;
			Hashtable procReg = new Hashtable();
			for (int j = 0; j < count; j++)
			{
				place.WordI++; // skip ,
				rr = CRunner.RunCode(place, STRING, true, ref locals);
				place = rr.place;
				Word param = (Word)header.words[2 + j];
				if (param.KeyWord == CConstants.GlobalParameter)
				{
					CRunner.globals.Arrays.Remove(param.Value);
					CRunner.globals.Arrays.Add(param.Value, CRunner.returnObject);
				}
				else
					procReg.Add(param.Value, rr.vString);
			}
			place.WordI++; // skip )

			return new MethodReturn(place, CRunner.StartSub(subPlace, procReg), 0);
		}
	}
}
