/*
 * Plays a sound file named by the parenthesised string argument, resolved against CRunner.b4pDir;
 * Path.Combine returns an absolute argument unchanged, so full paths also work.
 */
using System.IO;

namespace Dbasic.KeyWords;

public class CkwSound : CkeyWords

{
	
	public CkwSound(CRunner CRunner) : base(CRunner)
	{
	}
	
	public override MethodReturn Method(Place place, ref Locals locals)
	{
		if (CRunner.nextWord(true, ref place).Value != "(")
		{
			CRunner.ThrowError("Missing \"(\"", place.LineI);
		}
		RunReturn vResult = CRunner.RunCode(place, true, true, ref locals);
		place = vResult.place;
		place.WordI = place.WordI + 1; // skip )
		Sound sound = new Sound(Path.Combine(CRunner.b4pDir, vResult.vString));
		sound.Play();
		return new MethodReturn(place);
	}
}//CkwSound
