/*
 * Implements IsNumber: evaluates a string and returns "true" when Double.Parse accepts it under
 * CRunner.cul, or "false" when parsing throws for any reason, including empty text.
 */
using System;
using System.Windows.Forms;
using Dbasic.Other;
using Dbasic;

namespace Dbasic.KeyWords.CString
{
	public class CkwIsNumber:CkeyWords
	{
	
		public CkwIsNumber(CRunner CRunner):base(CRunner){}

		public override MethodReturn Method(Place place,ref Locals locals)
		{
			place.WordI++;
			bool b;
			RunReturn rr = CRunner.RunCode(place,true,true,ref locals);
			place = rr.place;
			place.WordI++;
			try{Double.Parse(rr.vString,CRunner.cul);b=true;}
			catch{b=false;}
			return new MethodReturn(place,b.ToString(CRunner.cul).ToLower(CRunner.cul),0d);
		}
		
	}
	
}
