/*
 * Reads a colour with CRunner.GetColor, stepping over the word before it and the word after it,
 * and stores the colour in CRunner.TransColor.
 */
namespace Dbasic.KeyWords;

public class CkwSetTransparentColor : CkeyWords
{
    public CkwSetTransparentColor(CRunner CRunner)
        : base(CRunner)
	{
	}
	
	public override MethodReturn Method(Place place, ref Locals locals)
	{
		place.WordI = place.WordI + 1;
		CRunner.TransColor = CRunner.GetColor(ref place, ref locals);
		place.WordI = place.WordI + 1;
		return new MethodReturn(place);
	}
}//CkwSetTransparentColor
