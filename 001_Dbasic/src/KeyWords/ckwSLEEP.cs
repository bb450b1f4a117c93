/*
 * Pauses the interpreter's thread for the given number of milliseconds, truncated to int; Sleep(0)
 * only yields the thread, and -1 waits without end.
 */
namespace Dbasic.KeyWords;

public class CkwSleep : CkeyWords

{
	
	public CkwSleep(CRunner CRunner) : base(CRunner)
	{
	}
	
	public override MethodReturn Method(Place place, ref Locals locals)
	{
		place.WordI = place.WordI + 1; // skip (
		RunReturn vResult = CRunner.RunCode(place, false, true, ref locals);
		place = vResult.place;
		place.WordI = place.WordI + 1; // skip )
		System.Threading.Thread.Sleep((int)vResult.vDouble);
		return new MethodReturn(place);
    }
}//CkwSleep
