/*
 * Implements IsLetter: evaluates a string and returns "true" or "false" depending on whether
 * Char.IsLetter accepts its first character only, so "a7" gives "true".
 */
using System;
using System.Windows.Forms;
using Dbasic.Other;
using Dbasic;

namespace Dbasic.KeyWords.CString
{
	public class CkwIsLetter:CkeyWords
	{
	
		public CkwIsLetter(CRunner CRunner):base(CRunner){}

		public override MethodReturn Method(Place place,ref Locals locals)
		{

			place.WordI++;
			RunReturn rr = CRunner.RunCode(place,true,true,ref locals);
			place = rr.place;
			place.WordI++;
			
			return new MethodReturn(place,Char.IsLetter(rr.vString[0]).ToString(CRunner.cul).ToLower(CRunner.cul),0d);
		}
		
	}
	
}
