/*
 * Binds a control event to a script sub at run time. The control and sub names are evaluated and
 * passed through CRunner.FixRuntimeControlName with the current page name. The event word goes
 * through UnfixModuleNames, and the pair is stored in CRunner.htSubs under "<control>_<event>".
 */
using System;
using System.Windows.Forms;
using Dbasic.Controls;


namespace Dbasic.KeyWords
{
    public class CkwAddEvent:CkeyWords
    {
        public CkwAddEvent(CRunner CRunner)
            : base(CRunner)
        {
        }
        public override MethodReturn Method(Place place, ref Locals locals)
        {
            //Object
            place.WordI++;
            RunReturn rrReturn = CRunner.RunCode(place, true, true, ref locals);
            string pageName = ((Line)CRunner.lines[place.LineI]).page.nameToLower;
            
            string ObjName = CRunner.FixRuntimeControlName(rrReturn.vString.ToLower(CRunner.cul),pageName); 
            
            place = rrReturn.place;


            //Event
            place.WordI++;
            string ObjEvent = CRunner.UnfixModuleNames(CRunner.nextWord(true, ref place).Value.ToLower(CRunner.cul));


            //SubName
            place.WordI++;
             rrReturn = CRunner.RunCode(place, true, true, ref locals);
            
             string subName = CRunner.FixRuntimeControlName(rrReturn.vString.ToLower(CRunner.cul),pageName); 
             place = rrReturn.place;

             
             place.WordI++;

             //Add the Event to the SUBs collection. so when it is executed the method will be found. 

             if (CRunner.htSubs.Contains(ObjName + "_" + ObjEvent))
             {
                 CRunner.htSubs[ObjName + "_" + ObjEvent] = (Place)CRunner.htSubs[subName];
             }
             else
             {
                 CRunner.htSubs.Add(ObjName + "_" + ObjEvent, (Place)CRunner.htSubs[subName]);
                 CControls cControl = ((WrapControl)CRunner.htControls[ObjName]).cControl;
                 cControl.AddRunTimeEvent(((WrapControl)CRunner.htControls[ObjName]).control, ObjEvent);
             }
            return new MethodReturn(place); 
        }


    }
}
