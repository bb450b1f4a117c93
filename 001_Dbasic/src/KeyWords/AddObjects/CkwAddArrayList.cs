/*
 * Keyword handlers for the add statements of array lists, buttons, check boxes and combo boxes.
 * Each forwards the statement's place to the add method of the matching handler held by CRunner,
 * which parses the arguments. Only the resulting place is kept, so the statement yields no value
 * and execution resumes where parsing stopped.
 */
namespace Dbasic.KeyWords.AddObjects
{
    public class CkwAddArrayList : CkeyWords
    {
        public CkwAddArrayList(CRunner CRunner)
            : base(CRunner)
        {
        }

        public override MethodReturn Method(Place place, ref Locals locals)
        {
            return new MethodReturn(CRunner.CArrayList.addArrayList(place, ref locals).place);

        }
    }

    public class CkwAddButton : CkeyWords
    {
        public CkwAddButton(CRunner CRunner)
            : base(CRunner)
        {
        }
        public override MethodReturn Method(Place place, ref Locals locals)
        {
            return new MethodReturn(CRunner.Cbutton.addButton(place, ref locals).place);
        }
    }
    public class CkwAddCheckBox : CkeyWords
    {
        public CkwAddCheckBox(CRunner CRunner)
            : base(CRunner)
        {
        }
        public override MethodReturn Method(Place place, ref Locals locals)
        {
            return new MethodReturn(CRunner.CCheckBox.addCheckBox(place, ref locals).place);
        }
    }

    public class CkwAddCombo : CkeyWords
    {
        public CkwAddCombo(CRunner CRunner)
            : base(CRunner)
        {
        }
        public override MethodReturn Method(Place place, ref Locals locals)
        {
            return new MethodReturn(CRunner.CCombo.addCombo(place, ref locals).place);
        }
    }
}
