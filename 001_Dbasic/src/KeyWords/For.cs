/*
 * Implements the control-flow keywords For, If and Goto, plus the helpers Format, GetControls and
 * GetRGB. For, If and Goto run body code with CRunner.RunCode and then jump to places precomputed
 * in CRunner.alGotoWords or CRunner.htLabels. They use the shared blnExitFlag, blnReturnFlag and
 * blnGotoFlag to unwind early. GetControls and GetRGB hand their arrays back through
 * CRunner.returnObject and return an empty string.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Dbasic;
using System.Collections;

namespace Dbasic.KeyWords
{
	
	 /// <summary>
	 /// Runs a For loop; the upper bound is read into iTo and the loop variable is re-read from
	 /// storage each pass so changes made in the body take effect.
	 /// </summary>
	 public class CkwFor:CkeyWords
	{
	
		public CkwFor(CRunner CRunner):base(CRunner){}

		public override MethodReturn Method(Place place,ref Locals locals)
		{
			
			RunReturn rr;
			double iTo;
			double iStep=0;
			double iIndex;
			
			int vI=0;
			bool blnIsArray=false;
			
			// Cleared on entry and again on exit, so only an Exit raised inside this loop's body
			// ends it.
			CRunner.blnExitFlag= false;
			
    		// The For word's Level indexes CRunner.alGotoWords, where the place after the loop is
    		// stored.
    		int wcI = CRunner.GetWord(place.LineI,place.WordI).Level;

    		string wName=CRunner.GetWord(place.LineI,place.WordI+1).Value;
    		// A "(" right after the variable name would make it an array element, which the loop
    		// does not accept.
    		if(CRunner.GetWord(place.LineI,place.WordI+2).Value=="("){CRunner.ThrowError("Index cannot be an array variable.",place.LineI);}
			
    		// The start value is read back from variable storage below, not taken from this
    		// result.
    		rr = CRunner.RunCode(place,true,true,ref locals);
    		place = rr.place;
			place.WordI++;
			rr = CRunner.RunCode(place,false,true,ref locals);
			iTo = rr.vDouble;
			place = rr.place;
			// Another word after the bound may be Step with its own expression; with nothing after
			// the bound, the step is 1.
			if(CRunner.CheckNextWord(place)){
				if(CRunner.nextWord(true,ref place).Value=="step"){
	    			rr = CRunner.RunCode(place,false,true,ref locals);
					iStep = rr.vDouble;
					place = rr.place;
				}
			}else{
				iStep = 1;
			}
			
				Hashtable ht=null;
			if(blnIsArray==false){
				// Loop variables are culture-formatted strings in locals.Reg when defined locally,
				// else in globals.Reg, so every read and write goes through double.Parse and
				// ToString with CRunner.cul.
				if(locals.Reg.Contains(wName)){ht=locals.Reg;}
				else{ht=CRunner.globals.Reg;}
				iIndex = double.Parse((string)ht[wName],CRunner.cul);
			}else{
				ht=CRunner.globals.Arrays;
				iIndex = double.Parse(((string[])CRunner.globals.Arrays[wName])[vI],CRunner.cul);
			}

			if(blnIsArray==false){
				if(iStep>0){
					// Each pass runs the body until it stops on a word that must be Next. For i =
					// 1 To 3 runs the body for 1, 2 and 3 and leaves i at 4; Return or Exit stops
					// before the step is added.
					while(iIndex<=iTo){
						rr = CRunner.RunCode(place,true,false,ref locals);
						if(CRunner.blnReturnFlag||CRunner.blnExitFlag){break;}
						if(rr.word.Value!="next"){CRunner.ThrowError("Syntax Error",rr.place.LineI);}
						iIndex = double.Parse((string)ht[wName],CRunner.cul);
						iIndex += iStep;
						ht[wName] = iIndex.ToString(CRunner.cul);
					}
				}else if(iStep<0){
					// A negative step reverses the test: For i = 3 To 1 Step -1 runs for 3, 2 and
					// 1 and leaves i at 0.
					while(iIndex>=iTo){
						rr = CRunner.RunCode(place,true,false,ref locals);
						if(CRunner.blnReturnFlag||CRunner.blnExitFlag){break;}
						if(rr.word.Value!="next"){CRunner.ThrowError("Syntax Error",rr.place.LineI);}
						iIndex = double.Parse((string)ht[wName],CRunner.cul);
						iIndex += iStep;
						ht[wName]=iIndex.ToString(CRunner.cul);
					}
				}
			}else{
				if(iStep>0){
					while(iIndex<=iTo){
						rr = CRunner.RunCode(place,true,false,ref locals);
						if(CRunner.blnReturnFlag||CRunner.blnExitFlag){break;}
						if(rr.word.Value!="next"){CRunner.ThrowError("Syntax Error",rr.place.LineI);}
						iIndex = double.Parse(((string[])CRunner.globals.Arrays[wName])[vI],CRunner.cul);
						iIndex += iStep;
						((string[])CRunner.globals.Arrays[wName])[vI] = iIndex.ToString(CRunner.cul);
					}
				}else if(iStep<0){
					while(iIndex>=iTo){
						rr = CRunner.RunCode(place,true,false,ref locals);
						if(CRunner.blnReturnFlag||CRunner.blnExitFlag){break;}
						if(rr.word.Value!="next"){CRunner.ThrowError("Syntax Error",rr.place.LineI);}
						iIndex = double.Parse(((string[])CRunner.globals.Arrays[wName])[vI],CRunner.cul);
						iIndex += iStep;
						((string[])CRunner.globals.Arrays[wName])[vI] = iIndex.ToString(CRunner.cul);
					}
				}
			}
	
			CRunner.blnExitFlag= false;
			
			// Execution resumes at the place stored for this loop, whichever way the loop ended.
			place = (Place)CRunner.alGotoWords[wcI];
			
			return new MethodReturn(place);
		}
		
	}

}

namespace Dbasic.KeyWords.CString
{
	
	public class CkwFormat:CkeyWords
	{
	
		public CkwFormat(CRunner CRunner):base(CRunner){}

		public override MethodReturn Method(Place place,ref Locals locals)
		{
			place.WordI++;	
			RunReturn rr = CRunner.RunCode(place,false,true,ref locals);
			place = rr.place;
			double d = rr.vDouble;
			place.WordI++;
			rr = CRunner.RunCode(place,true,true,ref locals);
			place = rr.place;
			// The format is lowercased, so "F2" and "f2" behave the same.
			string sFormat = rr.vString.ToLower(CRunner.cul);
			place.WordI++;
			// Format strings starting with d accept only integers in .NET, so the number is
			// truncated to int first: 12.7 with "d4" gives "0012".
			if(sFormat.Length>0 && sFormat[0]=='d'){
				return new MethodReturn(place,((int)d).ToString(sFormat,CRunner.cul),0d);
			}else{
				return new MethodReturn(place,d.ToString(sFormat,CRunner.cul),0d);
			}
		}
		
	}
}

namespace Dbasic.KeyWords
{
	
	public class CkwGetControls:CkeyWords
	{
	
		public CkwGetControls(CRunner CRunner):base(CRunner){}

		public override MethodReturn Method(Place place,ref Locals locals)
		{
			place.WordI++;
			RunReturn rr = CRunner.RunCode(place,true,true,ref locals);
			place = rr.place;
			place.WordI++;

			string[] sA = null;
			
			Line line = (Line)CRunner.lines[place.LineI];
			string pageName = line.page.nameToLower;
			// An empty name lists every control in htControls by full name; otherwise only the
			// direct children of the named control or menu that implement IEnhancedControl are
			// listed.
			if(rr.vString==""){
				sA = new string[CRunner.htControls.Count];
				int iI = 0;
				foreach(DictionaryEntry de in CRunner.htControls){
					sA[iI++] = CRunner.ReturnFullName(de.Key.ToString());
				}
			}else{
				WrapControl wp = (WrapControl)CRunner.htControls[CRunner.FixRuntimeControlName(rr.vString.ToLower(CRunner.cul),pageName)];
				if(wp.control is Control){
					Control c = (Control)wp.control;
					sA = new string[c.Controls.Count];
					int iI = 0;
					foreach(Control cI in c.Controls)
					{
						if(cI is IEnhancedControl){
							sA[iI++] = CRunner.ReturnFullName(((IEnhancedControl)cI).propName);
						}
					}
				}else if(wp.control is Menu){
					Menu m = (Menu)wp.control;
					sA = new string[m.MenuItems.Count];
					int iI = 0;
					foreach(object o in m.MenuItems){
						if(o is IEnhancedControl){
							sA[iI++] = CRunner.ReturnFullName(((IEnhancedControl)o).propName);
						}
					}
				}
			}
			
			CRunner.returnObject = sA;
			
			return new MethodReturn(place,"",0d);
		}
		
	}
}

namespace Dbasic.KeyWords
{
	
	public class CkwGetRGB:CkeyWords
	{
	
		public CkwGetRGB(CRunner CRunner):base(CRunner){}

		public override MethodReturn Method(Place place,ref Locals locals)
		{
		
		place.WordI++;
		RunReturn rr = CRunner.RunCode(place,false,true,ref locals);
		// The number is truncated to long, then to int, and FromArgb reads it as 0xAARRGGBB, so
		// 16711680 (0xFF0000) gives R 255, G 0, B 0.
		Color cr=Color.FromArgb((int)(long)rr.vDouble);
		place = rr.place;
		place.WordI++;
		CRunner.returnObject = new string[]{cr.R.ToString(),cr.G.ToString(),cr.B.ToString()};
		
		return new MethodReturn(place,"",0d);
		}	
	
	}
	
}


namespace Dbasic.KeyWords
{
	
	public class CkwGoto:CkeyWords
	{
	
		public CkwGoto(CRunner CRunner):base(CRunner){}

		public override MethodReturn Method(Place place,ref Locals locals)
		{
			string l = CRunner.nextWord(true,ref place).Value;
			// Labels match by exact text. blnReturnFlag makes enclosing runs such as For's loop
			// stop, and blnGotoFlag with gotoPlace marks where to continue.
			if(CRunner.htLabels.Contains(l)){
					CRunner.blnGotoFlag = true;
					CRunner.blnReturnFlag = true;
					CRunner.gotoPlace = (Place)CRunner.htLabels[l];
			}else{
				CRunner.ThrowError("Can't find Label: "+l+".",place.LineI);
			}
			
			return new MethodReturn(place);
		}
		
	}
}



namespace Dbasic.KeyWords
{
	
	public class CkwIf:CkeyWords
	{
	
		public CkwIf(CRunner CRunner):base(CRunner){}

		public override MethodReturn Method(Place place,ref Locals locals)
		{
			RunReturn rrRes;
			bool b;
			int i;
			// A word of kind Klali at index 1 marks the one-line form. Its Level gives where the
			// Then part starts, and its negated KeyWord gives where an Else part starts, or zero
			// or less when there is none.
			if(CRunner.GetWord(place.LineI,1).sugMila==Word.SugMila.Klali)
			{
				place.WordI++;
				b = CRunner.Condition(ref place,ref locals);
				if(b){
					place.WordI=CRunner.GetWord(place.LineI,1).Level;
					rrRes = CRunner.RunCode(place,true,true,ref locals);
					place = rrRes.place;
					place.WordI = -1;
					place.LineI++;
				}else{
					i = -CRunner.GetWord(place.LineI,1).KeyWord;
					if(i>0){
						place.WordI = i;
						rrRes = CRunner.RunCode(place,true,true,ref locals);
						place = rrRes.place;
					}else{
						place.LineI++;
						place.WordI=-1;
					}
				}
				return new MethodReturn(place);
			}
			
			// In the block form, alGotoWords at the If word's Level holds a count iWcI, then pairs
			// of branch keyword and place, then at offset iWcI the place after End If. With iWcI =
			// 5, the pairs are at +1/+2 and +3/+4 and the exit is at +5.
			int iSI = CRunner.GetWord(place.LineI,place.WordI).Level;
			int iWcI = (int)CRunner.alGotoWords[iSI];
			b = CRunner.Condition(ref place,ref locals);
			place.WordI++;
			if(b){
				place.WordI = -1;
				place.LineI++;
		    	rrRes = CRunner.RunCode(place,true,false,ref locals);
				place = (Place)CRunner.alGotoWords[iSI+iWcI];
		    	// The body must stop on a word of kind Klali unless Exit or Return ended it early.
		    	if(rrRes.word.sugMila!=Word.SugMila.Klali&&!CRunner.blnExitFlag&&!CRunner.blnReturnFlag){CRunner.ThrowError("Syntax error.",rrRes.place.LineI);}

				return new MethodReturn(place);
		    }else{
		    	i = 1;
		    	while(i<iWcI)
		    	{

		    		string elseif=(string)CRunner.alGotoWords[iSI+i];
		    		place = (Place)CRunner.alGotoWords[iSI+i+1];
		    		i+=2;
		    		// Branches are tried in order: a false Else If falls through to the next pair,
		    		// and reaching End If means no branch ran.
		    		switch(elseif)
		    		{
		    			case("else if"):
		    				b = CRunner.Condition(ref place,ref locals);
		    				place.WordI = -1;
		    				place.LineI++;
		    				if(!b){break;}
				    	rrRes = CRunner.RunCode(place,true,false,ref locals);
						place = (Place)CRunner.alGotoWords[iSI+iWcI];
				    		if(rrRes.word.sugMila!=Word.SugMila.Klali&&!CRunner.blnExitFlag&&!CRunner.blnReturnFlag){CRunner.ThrowError("Syntax error.",rrRes.place.LineI);}
						
				    	return new MethodReturn(place);
		    				
		    			case("else"):
				    	rrRes = CRunner.RunCode(place,true,false,ref locals);
						place = (Place)CRunner.alGotoWords[iSI+iWcI];
				    		if(rrRes.word.sugMila!=Word.SugMila.Klali&&!CRunner.blnExitFlag&&!CRunner.blnReturnFlag){CRunner.ThrowError("Syntax error.",rrRes.place.LineI);}
						
				    	return new MethodReturn(place);
		    				
						case("end if"):
						return new MethodReturn(place);
		    				
		    			default:
		    				throw new Exception("Syntax error.");
		    				
		    		}
		    	}
		    	return new MethodReturn(place);
		    }
		}	
	}
}
