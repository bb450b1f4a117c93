/*
 * Enables or disables CRunner.inputPanel from one parenthesised argument: the text "true" in any
 * letter case enables it, and any other value, such as "1", disables it.
 */
namespace Dbasic.KeyWords;

public class CkwSIP : CkeyWords

{
	
	public CkwSIP(CRunner CRunner) : base(CRunner)
	{
	}
	
	public override MethodReturn Method(Place place, ref Locals locals)
	{
		place.WordI = place.WordI + 1;
		RunReturn vResult = CRunner.RunCode(place, true, true, ref locals);
		place = vResult.place;
		place.WordI = place.WordI + 1;
		if (vResult.vString.ToLower(CRunner.cul) == "true")
		{
			CRunner.inputPanel.Enabled = true;
		}
		else
		{
			CRunner.inputPanel.Enabled = false;
		}
		return new MethodReturn(place);
	}
}//CkwSIP
