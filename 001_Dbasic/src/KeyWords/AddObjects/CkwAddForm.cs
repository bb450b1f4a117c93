/*
 * Keyword handlers for the add statements of forms, pictures, image buttons, image lists, labels,
 * list boxes, NumUpDown controls, objects, panels, radio buttons, tables and text boxes. Each
 * class forwards the statement's place to the add method of the matching handler on CRunner. It
 * wraps only the returned place in a new MethodReturn, so the statement leaves no value and
 * execution continues where argument parsing stopped.
 */
namespace Dbasic.KeyWords.AddObjects
{
    public class CkwAddForm : CkeyWords
    {
        public CkwAddForm(CRunner CRunner)
            : base(CRunner)
        {
        }
        /// <summary>
        /// Forms go through CRunner.Cform, the same handler the image list's pixel member calls for
        /// GetPixel.
        /// </summary>
        public override MethodReturn Method(Place place, ref Locals locals)
        {
            return new MethodReturn(CRunner.Cform.addForm(place, ref locals).place);
        }
    }

    public class CkwAddImage : CkeyWords
    {
        public CkwAddImage(CRunner CRunner)
            : base(CRunner)
        {
        }
        /// <summary>
        /// CImage.addImage reads parent, name, x, y, width and height, then attaches the picture to
        /// the parent control.
        /// </summary>
        public override MethodReturn Method(Place place, ref Locals locals)
        {
            return new MethodReturn(CRunner.CImage.addImage(place, ref locals).place);
        }
    }

    public class CkwAddImageButton : CkeyWords
    {
        public CkwAddImageButton(CRunner CRunner)
            : base(CRunner)
        {
        }
        /// <summary>
        /// CImageButton.addImageButton reads the same six arguments as a picture, plus a text
        /// argument.
        /// </summary>
        public override MethodReturn Method(Place place, ref Locals locals)
        {
            return new MethodReturn(CRunner.CImageButton.addImageButton(place, ref locals).place);
        }
    }

    public class CkwAddImageList : CkeyWords
    {
        public CkwAddImageList(CRunner CRunner)
            : base(CRunner)
        {
        }
        /// <summary>
        /// CImageList.addImageList reads only a name, because an image list is an ArrayList of
        /// bitmaps with no parent.
        /// </summary>
        public override MethodReturn Method(Place place, ref Locals locals)
        {
            return new MethodReturn(CRunner.CImageList.addImageList(place, ref locals).place);
        }
    }

    public class CkwAddLabel : CkeyWords
    {
        public CkwAddLabel(CRunner CRunner)
            : base(CRunner)
        {
        }
        public override MethodReturn Method(Place place, ref Locals locals)
        {
            return new MethodReturn(CRunner.CLabel.addLabel(place, ref locals).place);
        }
    }

    public class CkwAddListBox : CkeyWords
    {
        public CkwAddListBox(CRunner CRunner)
            : base(CRunner)
        {
        }
        public override MethodReturn Method(Place place, ref Locals locals)
        {
            return new MethodReturn(CRunner.CListBox.addListBox(place, ref locals).place);
        }
    }

    public class CkwAddNumUpDown : CkeyWords
    {
        public CkwAddNumUpDown(CRunner CRunner)
            : base(CRunner)
        {
        }
        public override MethodReturn Method(Place place, ref Locals locals)
        {
            return new MethodReturn(CRunner.CNumUpDown.addNumUpDown(place, ref locals).place);
        }
    }

    public class CkwAddObject : CkeyWords
    {
        public CkwAddObject(CRunner CRunner)
            : base(CRunner)
        {
        }
        public override MethodReturn Method(Place place, ref Locals locals)
        {
            return new MethodReturn(CRunner.CObject.AddObject(place, ref locals).place);
        }
    }

    public class CkwAddPanel : CkeyWords
    {
        public CkwAddPanel(CRunner CRunner)
            : base(CRunner)
        {
        }
        public override MethodReturn Method(Place place, ref Locals locals)
        {
            return new MethodReturn(CRunner.CPanel.addPanel(place, ref locals).place);
        }
    }

    public class CkwAddRadioBtn : CkeyWords
    {
        public CkwAddRadioBtn(CRunner CRunner)
            : base(CRunner)
        {
        }
        public override MethodReturn Method(Place place, ref Locals locals)
        {
            return new MethodReturn(CRunner.CRadioBtn.addRadioBtn(place, ref locals).place);
        }
    }

    public class CkwAddTable : CkeyWords
    {
        public CkwAddTable(CRunner CRunner)
            : base(CRunner)
        {
        }
        public override MethodReturn Method(Place place, ref Locals locals)
        {
            return new MethodReturn(CRunner.CTable.addTable(place, ref locals).place);
        }
    }

    public class CkwAddTextBox : CkeyWords
    {
        public CkwAddTextBox(CRunner CRunner)
            : base(CRunner)
        {
        }
        public override MethodReturn Method(Place place, ref Locals locals)
        {
            return new MethodReturn(CRunner.CtextBox.addTextBox(place, ref locals).place);
        }
    }

}
