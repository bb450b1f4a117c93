/*
 * Evaluates RGB(r, g, b): runs three numeric arguments, truncates each to int and returns the
 * packed ARGB integer of the opaque colour as text.
 */
using System.Drawing;

namespace Dbasic.KeyWords;

public class CkwRGB : CkeyWords

{
	
	public CkwRGB(CRunner CRunner) : base(CRunner)
	{
	}
	
	public override MethodReturn Method(Place place, ref Locals locals)
	{
		int red;
		int green;
		int blue;
		place.WordI = place.WordI + 1; // pass (
		RunReturn vResult = CRunner.RunCode(place, false, true, ref locals);
		place = vResult.place;
		place.WordI = place.WordI + 1; // pass ,
		red = (int)vResult.vDouble;
		
		vResult = CRunner.RunCode(place, false, true, ref locals);
		place = vResult.place;
		place.WordI = place.WordI + 1; // pass ,
		green = (int)vResult.vDouble;
		
		vResult = CRunner.RunCode(place, false, true, ref locals);
		place = vResult.place;
		place.WordI = place.WordI + 1; // pass )
		blue = (int)vResult.vDouble;
        // Color.FromArgb sets alpha to 255, so RGB(255, 0, 0) gives 0xFFFF0000, printed as
        // "-65536"; a component outside 0..255 throws ArgumentException.
        return new MethodReturn(place, Color.FromArgb(red, green, blue).ToArgb().ToString(CRunner.cul), 0.0);
	}
}//CkwRGB
