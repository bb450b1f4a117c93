/*
 * Resolves the sender variable, whose control name is stored in locals.Reg["sender"]. Without a
 * following "." it returns that name as text; otherwise it hands the member access to the named
 * control's Run.
 */
using Dbasic.Controls;
using Dbasic.KeyWords;

namespace Dbasic.KeyWords;

public class CkwSender : CkeyWords {

    public CkwSender(CRunner CRunner) : base(CRunner)
    {
    }

    public MethodReturn MethodHelper(Place place, ref Locals locals, bool fullName)
    {
        var varname = (string)locals.Reg["sender"];
        // Returns one of two name forms: ReturnFullName when fullName is set and UnfixModuleNames
        // otherwise, and Method always passes false.
        if (!CRunner.CheckNextWord(place) || CRunner.nextWord(false, ref place).Value != ".")
        {
            if (fullName)
                return new MethodReturn(place, CRunner.ReturnFullName(varname), 0.0);
            else
            {
                return new MethodReturn(place, CRunner.UnfixModuleNames(varname), 0.0);
            }
        
        }
        CControls control = ((WrapControl)CRunner.htControls[varname]).cControl;
        
        bool includeStart = false;
        // includeStart is true when the sender starts the line or comes after for, then or else.
        if (place.WordI != 0)
        {
            string word = CRunner.GetWord(place.LineI, place.WordI - 1).Value;
            includeStart = word is "for" or "then" or "else";
        }
        else includeStart = true;
        return control.Run(varname, place, includeStart, ref locals);
    }

public override MethodReturn Method(Place place, ref Locals locals)
    {
        return MethodHelper(place, ref locals, false);
    }
}
