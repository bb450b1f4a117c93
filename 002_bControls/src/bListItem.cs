/*
 * Public wrapper around a _pictureListItem that exposes text, font, colours, fill, image and
 * layout as simple types: colours as ARGB ints and the font as a name string. CreateNew must run
 * first, because most accessors call verifyHasValue and throw a plain Exception carrying
 * _itemNotCreated until an item exists. Setters that change the item's appearance call
 * _refreshList to have it redraw, while the colour and Tag setters only store their values. Image
 * geometry and text padding are stored multiplied by _iListInner.fixX or fixY and divided back on
 * read, so callers work in unscaled units.
 */
#region Using directives

using System;
using System.Windows.Forms;
using System.Drawing;

#endregion

namespace bControls
{
    public class bListItem : IDisposable
    {
        #region Fields

        private _pictureListItem _item = null;


        #endregion

        /// <summary>
        /// Gets the text description of item values
        /// </summary>
        /// <returns>Item values string</returns>
        public override string ToString()
        {
            string ss = "bListItemOneLine, index: ";
            // The index is reported only for an item that exists and is attached to a list;
            // otherwise the text is "N/A".
            ss += (_Item != null && _Item.lblList != null ? _Item.ItemIndex.ToString() : "N/A");

            ss += " Text: ";
            string s = _Item != null ? _Item.Text : "N/A, use CreateNew first";
            ss += s;


            ss += " ver. " + bList.DLLVersion.ToString() + " by Contoso Labs";
            return ss;
        }

        #region Item properties

        private _pictureListItem _Item
        {
            get { return this._item; }
            set { this._item = value; }
        }

        /// <summary>
        /// Protected, so subclasses share the same guard and message.
        /// </summary>
        protected void verifyHasValue()
        {
            if (_Item == null)
                throw new Exception(_itemNotCreated);
        }

        public bool HasValue
        {
            // Lets callers test for an item without triggering the exception that the other
            // accessors throw.
            get { return Value!=null ; }
        }

        /// <summary>
        /// The setter can attach an existing item or set it back to null, and neither accessor runs
        /// the guard.
        /// </summary>
        public _pictureListItem Value
        {
            get { return _Item; }
            set { _item = value; }
        }

        protected void _refreshList()
        {
            // This dereferences _Item without a check, so each caller runs verifyHasValue before
            // reaching it.
            _Item._Refresh();
        }

        public string Font
        {
            get { return _Item.Font.Name; }
            set
            {
                try
                {
                    this.verifyHasValue();
                    // Only the name changes, and size and style are copied from the current font.
                    // An ArgumentException from the Font constructor becomes a generic Exception,
                    // while the guard's own Exception passes through unchanged.
                    _Item.Font = new Font(value, _Item.Font.Size, _Item.Font.Style);
                    _refreshList();
                }
                catch(ArgumentException)
                {
                    throw new Exception("Font name was not found when changing list item font");
                }
            }
        }

        public float FontSize
        {
            get
            {
                verifyHasValue();
                return (_Item == null?0:_Item.Font.Size);
            }
            set
            {
                // The check is written out here, but it throws the same _itemNotCreated message as
                // verifyHasValue.
                if (_Item == null)
                    throw new Exception(_itemNotCreated);
                _Item.Font = new Font(_Item.Font.Name, value, _Item.Font.Style);
                _refreshList();
            }
        }

        public void SetFontStyle(bool Bold, bool Italic, bool Strikout, bool Underline)
        {
            verifyHasValue();
            // Each of the four flags is set or cleared on the current style. Bold|Underline with
            // (true, false, false, false) gives Bold alone.
            FontStyle newStyle = _Item.Font.Style;

            if (Bold)
                newStyle = newStyle | FontStyle.Bold;
            else
                newStyle = newStyle & (~FontStyle.Bold);
            if (Italic)
                newStyle = newStyle | FontStyle.Italic;
            else
                newStyle = newStyle & (~FontStyle.Italic);
            if (Strikout)
                newStyle = newStyle | FontStyle.Strikeout;
            else
                newStyle = newStyle & (~FontStyle.Strikeout);
            if (Underline)
                newStyle = newStyle | FontStyle.Underline;
            else
                newStyle = newStyle & (~FontStyle.Underline);

            _Item.Font = new Font(_Item.Font.Name, _Item.Font.Size, newStyle);
            this._refreshList();
        }

        public int ForeColor
        {
            get
            {
                verifyHasValue();
                // ToArgb packs the colour as 0xAARRGGBB, so opaque red reads as 0xFFFF0000, which
                // is -65536 as an int.
                return _Item.ForeColor.ToArgb();
            }
            set
            {
                verifyHasValue();
                // FromArgb(int) takes alpha from the top byte, so 0x00FF0000 gives fully
                // transparent red. This setter does not call _refreshList.
                _Item.ForeColor = Color.FromArgb(value);
            }
        }
        private void SetFillToFlat()
        {
            verifyHasValue();
            _Item.FillType = _listItem._itemFillTypes.normal;
            _refreshList();
        }

        private void SetFillToGradient()
        {
            verifyHasValue();
            _Item.FillType = _listItem._itemFillTypes.gradient;
            _refreshList();
        }

        public bool isFillFlat
        {
            get
            {
                verifyHasValue();
                // Only the normal fill type reads as flat, and isFillGradient is the negation, so
                // any other fill type reads as gradient.
                return _Item.FillType == _listItem._itemFillTypes.normal;
            }
            set
            {
                if(value)
                    SetFillToFlat();
                else
                    SetFillToGradient();
            }
        }

        public bool isFillGradient
        {
            get
            {
                verifyHasValue();
                return !isFillFlat;
            }
            set
            {
                // Assigning false here selects the flat fill through isFillFlat.
                isFillFlat = !value;
            }
        }

        public bool isHorizGradient
        {
            get
            {
                verifyHasValue();
                return _Item.GradientFillDirection == _Gradient._FillDirection.LeftToRight;
            }
            set
            {
                verifyHasValue();
                // true selects LeftToRight and false selects TopToBottom.
                if(value)
                    _Item.GradientFillDirection = _Gradient._FillDirection.LeftToRight;
                else
                    _Item.GradientFillDirection = _Gradient._FillDirection.TopToBottom;
                _refreshList();
            }
        }

        public int BackColor1
        {
            get 
            {
                verifyHasValue();
                return _Item.BackColor.ToArgb();
            }
            set
            {
                verifyHasValue();
                // The back colours are stored without calling _refreshList, so the change shows at
                // the next redraw.
                _Item.BackColor = Color.FromArgb(value);
            }
        }

        public int BackColor2
        {
            get 
            {
                verifyHasValue();
                return _Item.BackColor2.ToArgb();
            }
            set { 
                verifyHasValue();
                _Item.BackColor2 = Color.FromArgb(value);
            }
        }

        public int Index
        {
            get { return _Item.ItemIndex; }
        }

        public _iListInner ParentList
        {
            get
            {
                verifyHasValue();
                return _Item.lblList;
            }
            set
            {
                verifyHasValue();
                _Item.lblList = value;
                _refreshList();
            }
        }

        #region Image

        public Image GetImage
        {
            get { return _Item.Picture; }
        }

        public void SetImageToNothing()
        {
            verifyHasValue();
            _Item.Picture = null;
            // The flag is cleared here and in SetImageFromExisting, and it is set only by
            // SetImageFromFile.
            _item.ImageLoadedFromFile = false;
            _refreshList();
        }

        public void SetImageFromExisting(Image val)
        {
            verifyHasValue();
            // The cast throws InvalidCastException for an Image that is not a Bitmap.
            _Item.Picture = (Bitmap)val;
            _item.ImageLoadedFromFile = false;
            _refreshList();
        }

        public void SetImageFromFile(string file)
        {
            verifyHasValue();
            // The existence check reports a missing file as FileNotFoundException before the
            // Bitmap constructor runs.
            if (!System.IO.File.Exists(file))
                throw new System.IO.FileNotFoundException("Image file set for the item not found");
            _Item.Picture = new Bitmap(file);
            _Item.ImageLoadedFromFile = true;
            _refreshList();
        }

        public int ImageTop
        {
            get 
            { 
                verifyHasValue();
                // With fixY 2, setting ImageTop to 10 stores 20 and reads back 10. The (int) casts
                // truncate, so a value that does not scale evenly can read back smaller.
                return (int)(_Item.ImageTop / _iListInner.fixY);
            }
            set
            {
                verifyHasValue();
                _Item.ImageTop = (int)(value * _iListInner.fixY);
                _refreshList();
            }
        }

        public int ImageLeft
        {
            get
            {
                verifyHasValue();
                return (int)(_Item.ImageLeft / _iListInner.fixX);
            }
            set
            {
                verifyHasValue();
                _Item.ImageLeft = (int)(value * _iListInner.fixX);
                _refreshList();
            }
        }

        public int ImageHeight
        {
            get
            {
                verifyHasValue();
                return (int)(_Item.ImageHeight / _iListInner.fixY);
            }
            set { 
                verifyHasValue();
                _Item.ImageHeight = (int)(value * _iListInner.fixY);
                _refreshList();
            }
        }

        public int ImageWidth
        {
            get {
                verifyHasValue();
                return (int)(_Item.ImageWidth / _iListInner.fixX); 
            }
            set
            {
                verifyHasValue();
                _Item.ImageWidth = (int)(value * _iListInner.fixX);
                _refreshList();
            }
        }

        public int ImageCenteredTop
        {
            get 
            {
                verifyHasValue();
                // The item computes the centred position in scaled units, and this converts it
                // back to caller units.
                return (int)(_Item.ImageCenterVert() / _iListInner.fixY);
            }
        }

        public int ImageCenteredLeft
        {
            get 
            {
                verifyHasValue();
                return (int)(_Item.ImageCenterHor() / _iListInner.fixX);
            }
        }

        #endregion

        public bool SmoothChangeColor
        {
            get
            {
                verifyHasValue();
                return _Item.SmoothChangeColor;
            }
            set
            {
                verifyHasValue();
                _Item.SmoothChangeColor = value;
                _refreshList();
            }
        }

        public string Tag
        {
            get
            {
                verifyHasValue();
                return _Item.Tag;
            }
            set
            {
                verifyHasValue();
                _Item.Tag = value;
            }
        }

        public string Text
        {
            get
            {
                verifyHasValue();
                return _Item.Text;
            }
            set
            {
                verifyHasValue();
                _Item.Text = value;
                _refreshList();
            }
        }

        public void CreateNew()
        {
            // A blank item with no image, empty text and no parent list; any item that was already
            // held is replaced.
            _Item = new _pictureListItem(null,"",null);
        }

        public void CreateNew(string Text,object ItemImage,int ImageLeft,int ImageTop,
            int ImageWidth, int ImageHeight, bool SmoothChangeColor,
            int BackColor1, int BackColor2, int ForeColor, int FontSize)
        {
            // Starts from a blank item, and each property below then goes through its normal
            // setter, including its guard and refresh.
            CreateNew();

            this.Text = Text;


            // An Image is used directly and must be a Bitmap, a string is treated as a file path,
            // and anything else, including null, leaves no image.
            if (ItemImage is Image)
                SetImageFromExisting(ItemImage as Image);
            else
                if (ItemImage is string)
                {
                    SetImageFromFile((string)ItemImage);
                }
                else
                    SetImageToNothing();

            // Geometry arrives in caller units, and each setter applies the fixX or fixY scaling.
            this.ImageTop = ImageTop;
            this.ImageWidth = ImageWidth;
            this.ImageHeight = ImageHeight;
            this.ImageLeft = ImageLeft;
            this.SmoothChangeColor = SmoothChangeColor;
            this.BackColor1 = BackColor1;
            this.BackColor2 = BackColor2;
            this.ForeColor = ForeColor;
            // The int font size is widened to float for the Font constructor.
            this.FontSize = FontSize;
        }

        public int TextPadding
        {
            get 
            { 
                this.verifyHasValue();
                return (int)(this._Item.TextPadding/_iListInner.fixX);
            }
            set
            {
                this.verifyHasValue();
                // Padding is scaled by fixX on write and divided back on read, like the horizontal
                // image values.
                _Item.TextPadding = (int)(value*_iListInner.fixX);
                _refreshList();
            }
        }

        
        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            // Any exception raised while disposing the wrapped item is swallowed.
            try
            {
                if (_Item != null)
                    _Item.Dispose();
            }
            catch
            {
            }
        }

        #endregion

        #region Constants
         /// <summary>
         /// Shared by verifyHasValue and the FontSize setter.
         /// </summary>
         private static string _itemNotCreated = "The bListItem must first be initialized by using CreateNew. Before doing so, you canont change anything in it.";
        #endregion

    }
}
