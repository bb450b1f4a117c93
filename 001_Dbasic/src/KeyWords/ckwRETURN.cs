/*
 * Return only sets CRunner.blnReturnFlag and records the current place in CRunner.ReturnPlace; it
 * evaluates no value and returns place unchanged.
 */
namespace Dbasic.KeyWords;

public class CkwReturn : CkeyWords

{
	
	public CkwReturn(CRunner CRunner) : base(CRunner)
	{
	}
	
	public override MethodReturn Method(Place place, ref Locals locals)
	{
        CRunner.blnReturnFlag = true;
        CRunner.ReturnPlace = place;
		return new MethodReturn(place);
	}
}//CkwReturn
