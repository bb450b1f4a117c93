/*
 * Resolves a control name argument. A bare word already registered in CRunner.htControls (compared
 * lowercased) is returned unchanged; anything else is evaluated as an expression, and its string
 * goes through CRunner.FixRuntimeControlName with the current module name.
 */
using System;
using System.Windows.Forms;
using Dbasic.Properties;
using Dbasic.Other;
using Dbasic;

namespace Dbasic.KeyWords.AddObjects
{
    public class CkwFixRuntimeControlsName : CkeyWords
	{
		public CkwFixRuntimeControlsName(CRunner CRunner):base(CRunner){}
	
		public override MethodReturn Method(Place place,ref Locals locals){

		place.WordI++;
		Word next=CRunner.nextWord(true,ref place);
		if((next.KeyWord&CConstants.Immediate)==CConstants.Immediate&&CRunner.htControls.Contains(next.Value.ToLower(CRunner.cul))){
			return new MethodReturn(place,next.Value,0d);
		}else{
			place.WordI--;
			RunReturn rr = CRunner.RunCode(place,true,true,ref locals);
			place = rr.place;
			return new MethodReturn(place,CRunner.FixRuntimeControlName(rr.vString,CRunner.GetModuleName(ref place)),0d);
		}
			
		}
		
	}
	
}
