/*
 * Implements IsNull: evaluates the argument only for its effect on the shared
 * CRunner.returnObject, then returns "true" when that object is null.
 */
using System;
using System.Windows.Forms;
using Dbasic.Other;
using Dbasic;

namespace Dbasic.KeyWords
{
	public class CkwIsNull:CkeyWords
	{
	
		public CkwIsNull(CRunner CRunner):base(CRunner){}

		public override MethodReturn Method(Place place,ref Locals locals)
		{

			place.WordI++;
			place = CRunner.RunCode(place,true,true,ref locals).place;
			place.WordI++;
			return new MethodReturn(place,(CRunner.returnObject==null).ToString(CRunner.cul).ToLower(CRunner.cul),0d);
		}
		
	}
	
}
