/*
 * Implements Int, which evaluates one numeric argument and returns Math.Floor of it as text, so
 * 2.7 gives "2" and -2.5 gives "-3".
 */
using System;
using System.Windows.Forms;
using Dbasic.Other;
using Dbasic;

namespace Dbasic.KeyWords.CMath
{
	public class CkwInt:CkeyWords
	{
	
		public CkwInt(CRunner CRunner):base(CRunner){}

		public override MethodReturn Method(Place place,ref Locals locals){

		place.WordI++;
		RunReturn rr = CRunner.RunCode(place,false,true,ref locals);
		place = rr.place;
		place.WordI++;
		double dState= rr.vDouble;
		return new MethodReturn(place,Math.Floor(dState).ToString(CRunner.cul),0d);
		}
		
	}
	
}
