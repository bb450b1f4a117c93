/*
 * Defines list items that paint themselves into a rectangle given by a host list, and a wrapper
 * that creates that host list on a form and forwards calls to it. Each item holds colors, a font
 * and a drawer object. Its draw method fills the background through the drawer, records the
 * rectangle in BoundsLastDisplayed, and then calls drawInner, which subclasses override to paint
 * text, a picture, or two stacked sub-items. Most visual setters call the host's MyRefresh only
 * when the item's lblList is set, so an item repaints only after it is attached. bList owns one
 * _iListInner control, adds it to the given form, and raises that control's Click and DoubleClick
 * again with a two-element object array as sender.
 */
using bControls;
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
namespace bControls
{
    public class _listItem : IDisposable
    {
        private string _tag = "";
        public string Tag
        {
            get { return _tag; }
            set { _tag = value; }
        }
        /// <summary>
        /// Finds the item's position by searching the host's Items with IndexOf. It returns -1 when
        /// there is no host, when Items is null, or when the item is not in the list.
        /// </summary>
        public int ItemIndex
        {
            get
            {
                if (lblList == null || lblList.Items == null) return -1;
                else return this.lblList.Items.IndexOf(this);
            }
        }
        private Color _foreColor = Color.White;
        private System.Drawing.SolidBrush _textStringBrush = null;
        /// <summary>
        /// Builds the brush from ForeColor on the first read and reuses it after that. Dispose only
        /// frees it if it was ever created.
        /// </summary>
        protected SolidBrush _TextStringBrush
        {
            get
            {
                if (_textStringBrush == null) _textStringBrush = new SolidBrush(ForeColor);
                return _textStringBrush;
            }
            set { _textStringBrush = value; }
        }
        private Rectangle _bounds;
        public Rectangle BoundsLastDisplayed
        {
            get { return _bounds; }
            set { _bounds = value; }
        }
        /// <summary>
        /// Refers to the host list that setters refresh and that the picture helpers measure
        /// against. It stays null until a constructor, OnAddToList, a collection Add or bList
        /// assigns it, which is why it is public.
        /// </summary>
        public _iListInner lblList = null;
        private _itemDrawer _drawer;
        public Color ForeColor
        {
            get
            {
                return _foreColor;
            }
            set
            {
                _foreColor = value;
                // Reading _TextStringBrush here creates a brush if none exists yet, so there is
                // always one to dispose. The replacement uses the new color, so the next text draw
                // picks it up.
                _TextStringBrush.Dispose();
                _TextStringBrush = new SolidBrush(value);
                if (lblList != null) lblList.MyRefresh();
            }
        }
        /// <summary>
        /// Dispose frees whatever font is assigned at that time, including one set through Font.
        /// </summary>
        private Font _font = new Font("Courier", 12, FontStyle.Regular);
        /// <summary>
        /// Holds half the measured height of "A", cached by _textListItem.drawInner. Zero means not
        /// measured yet, so the Font setter clears it to force a new measurement with the new font.
        /// </summary>
        protected int fontCorrection = 0;
        public Font Font
        {
            get { return _font; }
            set { _font = value; fontCorrection = 0; }
        }
        Color backGroundDefault = Color.FromArgb(20, 20, 20);
        bool smoothChangeColor = false;
        int _smoothColorTick = 0;
        public bool SmoothChangeColor
        {
            get { return smoothChangeColor; }
            set { smoothChangeColor = value; }
        }
        public int SmoothColorTick { get { return _smoothColorTick; } set { _smoothColorTick = value; } }
        /// <summary>
        /// Holds the fade state: the target color, the number of steps, the steps taken so far, and
        /// the amount subtracted from each channel per step.
        /// </summary>
        Color _newBackColor = Color.Purple; int jumps = 0;
        int jumpCounter = 0; int rJump = 0, gJump = 0, bJump = 0;
        private Color _backColor = Color.FromArgb(20, 20, 20);
        public Color BackColor
        {
            get
            {
                return _backColor;
            }
            set
            {
                // Fades only when SmoothChangeColor is on and the item has a host. Otherwise the
                // color is applied at once and the host is refreshed.
                if (SmoothChangeColor && lblList != null) //use this only if possible.
                {
                    // Each assignment creates a new timer that shares jumpCounter and the step
                    // fields with any fade still running. Setting BackColor again during a fade
                    // restarts the count for both timers.
                    System.Windows.Forms.Timer colorSmoothTimer =
                        new System.Windows.Forms.Timer();
                    // Ticks every 2 ms, or every 15 ms when _iListInner.cPPC is set.
                    colorSmoothTimer.Interval = 2;
                    if (_iListInner.cPPC) colorSmoothTimer.Interval = 15;
                    colorSmoothTimer.Tick += new EventHandler(colorSmoothTimer_Tick);
                    _newBackColor = value;
                    jumps = 10;
                    // Each channel step is the integer difference divided by 10, truncated toward
                    // zero. For example, R going from 20 to 200 gives (20-200)/10 = -18, so each
                    // tick adds 18. R going from 20 to 25 gives 0, so R stays put until the final
                    // tick.
                    rJump = (_backColor.R - _newBackColor.R) / jumps;
                    gJump = (_backColor.G - _newBackColor.G) / jumps;
                    bJump = (_backColor.B - _newBackColor.B) / jumps;
                    jumpCounter = 0;
                    colorSmoothTimer.Enabled = true;
                }
                else
                {
                    _backColor = value;
                    if (lblList != null) lblList.MyRefresh();
                }
            }
        }
        public virtual void OnAddToList(_iListInner list)
        {
            lblList = list;
        }
        /// <summary>
        /// Disables the timer first so the handler does not run again while it works, then moves
        /// the color one step. After the last step it snaps to the target, disposes the timer and
        /// refreshes the host; otherwise it re-enables the timer. The host is refreshed only on the
        /// final tick.
        /// </summary>
        void colorSmoothTimer_Tick(object sender, EventArgs e)
        {
            ((System.Windows.Forms.Timer)sender).Enabled = false;
            jumpCounter++;
            // Clamps each channel to 0..255, because Color.FromArgb throws for components outside
            // that range.
            int r_ = Math.Max(0, _backColor.R - rJump); if (r_ > 255) r_ = 255; //in case of any trouble...
            int g_ = Math.Max(0, _backColor.G - gJump); if (g_ > 255) g_ = 255;
            int b_ = Math.Max(0, _backColor.B - bJump); if (b_ > 255) b_ = 255;
            _backColor = Color.FromArgb(r_, g_, b_);
            // After ten steps the exact target replaces the stepped color. This removes the
            // remainder lost to truncation, so the 20-to-25 example ends on 25.
            if (jumpCounter >= jumps)
            {
                _backColor = _newBackColor;
                ((System.Windows.Forms.Timer)sender).Enabled = false;
                ((System.Windows.Forms.Timer)sender).Dispose();
                if (lblList != null) lblList.MyRefresh();
            }
            else
            {
                if (jumpCounter < jumps)
                    ((System.Windows.Forms.Timer)sender).Enabled = true;
            }
        }
        /// <summary>
        /// Second background color; the item constructors below set it from their gradient-end
        /// argument.
        /// </summary>
        Color _backColor2 = Color.FromArgb(30, 30, 30);
        public Color BackColor2
        {
            get
            {
                return _backColor2;
            }
            set
            {
                _backColor2 = value;
                if (lblList != null) lblList.MyRefresh();
            }
        }
        _Gradient._FillDirection gradientFillDirection = _Gradient._FillDirection.TopToBottom;
        public _Gradient._FillDirection GradientFillDirection
        {
            get { return gradientFillDirection; }
            set { gradientFillDirection = value; if (lblList != null) lblList.MyRefresh(); }
        }
        #region Drawer

        /// <summary>
        /// FillType maps normal and gradient to drawer classes. Elliptic is chosen only through the
        /// constructors.
        /// </summary>
        public enum _itemFillTypes { normal, gradient, elliptic }
        /// <summary>
        /// Creates a plain _itemDrawer on first use if no drawer was assigned.
        /// </summary>
        private _itemDrawer drawer
        {
            get
            {
                if (_drawer == null)
                {
                    _drawer = new _itemDrawer(this);
                }
                return _drawer;
            }
            set
            {
                _drawer = value;
            }
        }
        /// <summary>
        /// Ignores null. setItem points the drawer at this item, which matters when the drawer was
        /// built for another item.
        /// </summary>
        public void setDrawer(_itemDrawer d)
        {
            if (d != null)
            {
                this.drawer = d;
                drawer.setItem(this);
                if (lblList != null) lblList.MyRefresh();
            }
        }
        /// <summary>
        /// One brush is reused for every draw; its color is reset to BackColor before each
        /// background fill.
        /// </summary>
        SolidBrush itemBrush = new SolidBrush(Color.Black);
        /// <summary>
        /// Paints the background first, then stores the rectangle, then calls drawInner with a null
        /// brush. The subclasses position text and images from BoundsLastDisplayed, so the
        /// rectangle must be stored before drawInner runs.
        /// </summary>
        public void draw(Graphics g, System.Drawing.Brush backgroundBrush, Rectangle rect)
        {
            itemBrush.Color = this.BackColor;
            drawBackground(itemBrush, rect, g);
            this.BoundsLastDisplayed = rect;
            drawInner(g, null);
        }
        #endregion
        #region Events

        public delegate void _onClickEventHandler(object sender, EventArgs e);
        public delegate void _onDoubleClickEventHandler(object sender, EventArgs e);
        public delegate void _onPaintEventHandler(object sender, PaintEventArgs e);
        /// <summary>
        /// These are public delegate fields, not events. Plain assignment replaces any existing
        /// handler. Paint is invoked by _textListItem.drawInner after the text is drawn.
        /// </summary>
        public _onPaintEventHandler Paint = null;
        public _onClickEventHandler Click = null;
        public _onClickEventHandler DoubleClick = null;

        #endregion

        public virtual void drawBackground(System.Drawing.Brush backgroundBrush, System.Drawing.Rectangle rect, System.Drawing.Graphics g)
        {
            this.drawer.drawBackground(backgroundBrush, rect, g);
        }
        public virtual void drawInner(System.Drawing.Graphics g, System.Drawing.Brush brush)
        {
        }
        /// <summary>
        /// Raises Click with the item itself as sender, whatever sender is passed in.
        /// </summary>
        public virtual void OnClick(object sender)
        {
            if (this.Click != null) this.Click(this, new EventArgs());
        }
        public virtual void OnDoubleClick(object sender)
        {
            if (this.DoubleClick != null) this.DoubleClick(this, new EventArgs());
        }
        public _listItem(_iListInner list)
        {
            this.drawer = new _itemDrawer(this);
            lblList = list;
        }

        /// <summary>
        /// Picks a gradient drawer when gradient is true, otherwise a plain one.
        /// </summary>
        public _listItem(bool gradient, _iListInner list)
        {
            if (!gradient) drawer = new _itemDrawer(this);
            else drawer = new _itemGradientDrawer(this);
            lblList = list;
        }

        /// <summary>
        /// Frees the current font, the background brush and the text brush if one was created.
        /// </summary>
        public virtual void Dispose()
        {
            _font.Dispose(); itemBrush.Dispose();
            if (_textStringBrush != null) _textStringBrush.Dispose();
        }
    }
    public class _textListItem : _listItem
    {
        private string _text = "------";
        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }
        /// <summary>
        /// drawInner passes TextPadding on its own as the x coordinate to DrawString. Text
        /// therefore starts that many pixels from the surface's left edge, not from
        /// BoundsLastDisplayed.X.
        /// </summary>
        private int _TextPadding = 5;
        public int TextPadding
        {
            get { return _TextPadding; }
            set { _TextPadding = value; }
        }

        public override void drawInner(System.Drawing.Graphics g, System.Drawing.Brush brush)
        {
            // Finds the row's vertical middle with integer halving. With Top 100 and Height 40 it
            // is 120. If "A" measures 19.6 high, the cast gives 19 and then 9, so the text top is
            // 111.
            float textTopMargin = BoundsLastDisplayed.Height / 2 + BoundsLastDisplayed.Top;
            if (fontCorrection == 0)
            {
                // The cast applies to Height before the division, so the cached value is a
                // truncated whole number.
                fontCorrection = (int)g.MeasureString("A", this.Font).Height / 2;
                //align the text like in the iphone...(almost;-)
            }
            textTopMargin -= fontCorrection;
            g.DrawString(Text, this.Font, _TextStringBrush, TextPadding, textTopMargin);

            // Runs the user Paint callback after the text, passing the item's last bounds as the
            // clip rectangle.
            if (Paint != null) Paint(this, new PaintEventArgs(g, this.BoundsLastDisplayed));
        }

        public _textListItem(string text, _iListInner list)
            : base(list)
        {
            this.Text = text;

        }
    }
    public class _pictureListItem : _textListItem
    {
        /// <summary>
        /// When true, the Picture setter disposes the old bitmap before replacing it. bList's
        /// file-path AddFromString sets this flag because that overload created the bitmap.
        /// </summary>
        public bool ImageLoadedFromFile = false;
        private System.Drawing.Bitmap _picture = null;
        public System.Drawing.Bitmap Picture
        {
            get { return _picture; }
            set
            {
                // Leaves bitmaps supplied by callers alone, and disposes only bitmaps this item
                // loaded.
                if (ImageLoadedFromFile)
                {
                    if (_picture != null)
                    {
                        _picture.Dispose();
                        _picture = null;
                    }
                }

                _picture = value;
            }
        }
        private _listItem._itemFillTypes _FillType = _listItem._itemFillTypes.normal;
        /// <summary>
        /// Setting Picture to null goes through the setter, so a bitmap loaded from a file is freed
        /// here.
        /// </summary>
        public override void Dispose()
        {
            Picture = null;
            base.Dispose();
        }
        public _listItem._itemFillTypes FillType
        {
            get
            {
                return _FillType;
            }
            // Changing to normal or gradient installs a new drawer and refreshes through
            // setDrawer. Elliptic only records the value and keeps the current drawer.
            set
            {
                if (value != _FillType)
                {
                    if (value == _itemFillTypes.normal) this.setDrawer(new _itemDrawer(this));
                    if (value == _itemFillTypes.gradient) this.setDrawer(new _itemGradientDrawer(this));
                }
                _FillType = value;
            }
        }
        int imageTop = 0;
        public int ImageTop
        {
            get { return imageTop; }
            set { imageTop = value; }
        }
        int imageLeft = 0;
        public int ImageLeft
        {
            get { return imageLeft; }
            set { imageLeft = value; }
        }
        /// <summary>
        /// A width or height of zero or less means the bitmap's own size is used for that
        /// dimension.
        /// </summary>
        int imageWidth = 0;
        public int ImageWidth
        {
            get { return imageWidth; }
            set { imageWidth = value; }
        }
        int imageHeight = 0;
        public int ImageHeight
        {
            get { return imageHeight; }
            set { imageHeight = value; }
        }
        /// <summary>
        /// Gives the top offset that centers the image in one row of the host's ItemHeight. With
        /// ItemHeight 60 and ImageHeight 32 it is 30-16 = 14. It returns 0 with no host.
        /// </summary>
        public int ImageCenterVert() { if (this.lblList == null) return 0; else return this.lblList.ItemHeight / 2 - ImageHeight / 2; }
        /// <summary>
        /// Same centering across the host's Width. With Width 240 and ImageWidth 64 it is 120-32 =
        /// 88.
        /// </summary>
        public int ImageCenterHor() { if (this.lblList == null) return 0; else return this.lblList.Width / 2 - ImageWidth / 2; }
        public _pictureListItem(System.Drawing.Bitmap picture, string text, _iListInner list)
            : base(text, list)
        {
            Picture = picture;
        }
        /// <summary>
        /// The base constructor has already installed a plain drawer, so normal keeps it. The
        /// colors are then set with smoothing turned off so they apply at once instead of starting
        /// fade timers, and the caller's smoothing setting is restored afterwards.
        /// </summary>
        public _pictureListItem(string text, System.Drawing.Bitmap b, _itemFillTypes fill,
            
            Color gradientStart, Color gradientEnd,_iListInner list)
            : this(b, text, list)
        {
            if (fill == _itemFillTypes.gradient) this.setDrawer(new _itemGradientDrawer(this));
            if (fill == _itemFillTypes.elliptic) this.setDrawer(new _itemEllipticDrawer(this));
            bool oldSmooth = this.SmoothChangeColor;
            this.SmoothChangeColor = false; //otherwise changing colors will cause errors
            this.BackColor = gradientStart;
            this.BackColor2 = gradientEnd;
            this.SmoothChangeColor = oldSmooth;
        }
        /// <summary>
        /// Draws the picture and then the base text over it.
        /// </summary>
        public override void drawInner(System.Drawing.Graphics g, System.Drawing.Brush brush)
        {
            if (Picture != null)
            {
                int draw_offset_adjust = 0;
                // Shifts the image one pixel right and down when the host draws rectangles around
                // items.
                if (lblList != null && lblList.DrawRectAroundItems) draw_offset_adjust = 1;
                // With neither size set, the bitmap is drawn at its natural size. Otherwise it is
                // scaled into a target rectangle where a missing dimension falls back to the
                // bitmap's own. For example, a 64x48 bitmap with ImageWidth 32 and ImageHeight 0
                // is drawn at 32x48.
                if (this.ImageWidth <= 0 && this.ImageHeight <= 0)
                {
                    g.DrawImage(Picture, this.ImageLeft + draw_offset_adjust + this.BoundsLastDisplayed.X, this.ImageTop + draw_offset_adjust + this.BoundsLastDisplayed.Y);
                }
                else
                {
                    Rectangle
                        
                        sourceRectangle = new Rectangle(0, 0, Picture.Width, Picture.Height),
                        targetRectangle = new Rectangle(this.ImageLeft + draw_offset_adjust + this.BoundsLastDisplayed.X,
                        this.ImageTop + draw_offset_adjust + this.BoundsLastDisplayed.Y,

                        ImageWidth <= 0 ? Picture.Width : ImageWidth,
                        ImageHeight <= 0 ? Picture.Height : ImageHeight);
                    g.DrawImage(Picture, targetRectangle, sourceRectangle, GraphicsUnit.Pixel);
                }
            }
            base.drawInner(g, brush);
        }
        internal void _Refresh()
        {
            // Calls hardRefresh only when a host exists and is visible.
            if (!(this.lblList == null || !this.lblList.Visible))
                this.lblList.hardRefresh();
        }
        public override void OnAddToList(_iListInner list)
        {
            base.OnAddToList(list);
        }
    }//end of class
    /// <summary>
    /// Draws one row with two stacked sub-items. This item paints the background and each line
    /// paints only its inner content.
    /// </summary>
    public class _doubleLineListItem : _listItem
    {
        _pictureListItem _line1 = null;
        public _pictureListItem Line1
        {
            get { return _line1; }
            set { _line1 = value; }
        }
        _pictureListItem _line2 = null;
        public _pictureListItem Line2
        {
            get { return _line2; }
            set { _line2 = value; }
        }

        public override void drawBackground(System.Drawing.Brush backgroundBrush, System.Drawing.Rectangle rect, System.Drawing.Graphics g)
        {
            base.drawBackground(backgroundBrush, rect, g);
        }
        /// <summary>
        /// Splits the row: Line1 takes the top half, and Line2 starts one pixel below the middle
        /// and is two pixels shorter than half. With Y 100 and Height 50, Line1 is at 100 with
        /// height 25 and Line2 at 126 with height 23. Only the sub-items' drawInner runs, so their
        /// own backgrounds are not painted.
        /// </summary>
        public override void drawInner(System.Drawing.Graphics g, System.Drawing.Brush brush)
        {
            if (Line1 != null)
            {
                Line1.BoundsLastDisplayed = new Rectangle(this.BoundsLastDisplayed.X, this.BoundsLastDisplayed.Y, this.BoundsLastDisplayed.Width, this.BoundsLastDisplayed.Height / 2);
                Line1.drawInner(g, brush);
            }
            if (Line2 != null)
            {
                Line2.BoundsLastDisplayed = new Rectangle(this.BoundsLastDisplayed.X, this.BoundsLastDisplayed.Y + this.BoundsLastDisplayed.Height / 2 + 1, this.BoundsLastDisplayed.Width, this.BoundsLastDisplayed.Height / 2 - 2);
                Line2.drawInner(g, brush);
            }
        }
        /// <summary>
        /// Both lines must be _pictureListItem or null, because the casts throw
        /// InvalidCastException for any other type. Colors are set with smoothing off, as in the
        /// picture constructor.
        /// </summary>
        public _doubleLineListItem(_listItem i1, _listItem i2, _iListInner l, _listItem._itemFillTypes fill, Color grd1, Color grd2)
            : base(l)
        {
            Line1 = (_pictureListItem)i1; Line2 = (_pictureListItem)i2;
            if (fill == _itemFillTypes.gradient)
                this.setDrawer(new _itemGradientDrawer(this));
            if (fill == _itemFillTypes.elliptic)
                this.setDrawer(new _itemEllipticDrawer(this));
            bool oldSmooth = this.SmoothChangeColor;
            this.SmoothChangeColor = false; //otherwise changing colors will cause errors
            this.BackColor = grd1;
            this.BackColor2 = grd2;
            this.SmoothChangeColor = oldSmooth;
        }

        internal void _Refresh()
        {
            if (lblList != null) lblList.MyRefresh();
        }
    }
    /// <summary>
    /// The Add below hides List.Add with new rather than overriding it, so it only runs when called
    /// through this type. A call through a List&lt;_listItem&gt; reference skips the attach step.
    /// </summary>
    public class _listItemscollection : List<_listItem>
    {
        _iListInner list = null;
        public _listItemscollection(_iListInner list)
        {
            this.list = list;
        }
        public _iListInner List { get { return list; } }
        public new void Add(_listItem item)
        {
            // Lets the item attach itself first. If lblList is still null afterwards, the
            // collection's host is assigned.
            item.OnAddToList(List);

            if (item.lblList == null) item.lblList = this.List;
            base.Add(item);
        }
    }
    public class bList : IDisposable
    {
        /// <summary>
        /// These are the sender values for the re-raised events: {bList, "Click"} and {bList,
        /// "DoubleClick"}.
        /// </summary>
        private object[] eventObject;
        private object[] eventObject2;
        /// <summary>
        /// ControlRef is the inner _helperList it can be accessed like this.
        /// </summary>
        private _iListInner _list;
        private _iListInner _List
        {
            get { return _list; }
            set { _list = value; }
        }
        #region miscellaneous
        /// <summary>
        /// Combines the item count, the last clicked index, DLLVersion and a credit line.
        /// </summary>
        public override string ToString()
        {
            return "bList count = " + this.Count.ToString()
                + " last clicked index: " + this.LastClickedIndex.ToString() + " ver. " +
                 DLLVersion.ToString() + " by Contoso Labs ";
        }
        public static double DLLVersion { get { return 0.9; } }
        /// <summary>
        /// Forwards to DrawRectAroundItems, which also makes picture items offset their images by
        /// one pixel.
        /// </summary>
        public bool SeparateItemsWithRectangle
        {
            get { return _List.DrawRectAroundItems; }
            set { _List.DrawRectAroundItems = value; _List.MyRefresh(); }
        }
        /// <summary>
        /// A null item throws with the message below. Otherwise the item is added, linked to this
        /// list and redrawn.
        /// </summary>
        public void Add(_listItem item)
        {
            if (item != null)
            {
                this._List.Add(item);
                item.lblList = this._list;
                _List.MyRefresh();
            }
            else throw new Exception("Error when adding bItem to bList. The bItem is not of the right type. Use syntax: item.CreateNew, list.Add(item.Value)"); ;
        }
        /// <summary>]
        /// note that in windows of course you can have the text with transparency. in .net color it's not true here.
        /// </summary>
        public _listItem AddFromString(string itemText, int backColor, int foreColor)
        {
            // The cast selects the Bitmap overload; a bare null would match both the string and
            // the Bitmap overloads.
            return this.AddFromString(itemText, (Bitmap)null, backColor, foreColor);
        }
        /// <summary>
        /// A null or empty path means no image. Errors from loading the file reach the caller
        /// unchanged.
        /// </summary>
        public _listItem AddFromString(string itemText, string bitmapFile, int backColor, int foreColor)
        {
            Bitmap itemBitmap;
            if (bitmapFile != null && bitmapFile != "")
            {
                try
                {
                    itemBitmap = new Bitmap(bitmapFile);
                }
                catch { throw; }
            }
            else itemBitmap = null;
            // The overload called here always creates a _pictureListItem, so the cast below holds.
            _listItem item = this.AddFromString(itemText, itemBitmap, backColor, foreColor);
            // The item loaded the bitmap, so it disposes it.
            ((_pictureListItem)item).ImageLoadedFromFile = itemBitmap != null;
            return item;
        }
        /// <summary>
        /// Modled after the way the original bList worked, note the loss of transparency in the colors.
        /// </summary>
        public _listItem AddFromString(string itemText, System.Drawing.Bitmap bitmap, int backColor, int foreColor)
        {
            _listItem item;
            item = new _pictureListItem(itemText, bitmap,
                _listItem._itemFillTypes.normal, Color.FromArgb(backColor), Color.White,
                this._List);
            item.ForeColor = Color.FromArgb(foreColor);
            this._List.Add(item);
            item.lblList = _list;
            return item;
        }
        /// <summary>
        /// Modled after the way the original bList worked.
        /// int[] Padding, string[] Text, int[] BackColors, int[] ForeColors, int textSize, string imageFolder, string[] images
        /// 
        /// In windows of course you can have the text with transparency. in .net color it's 
        /// not true here. This version supports the gradients.
        /// </summary>
        public _listItem AddFromString(string Text, int BackColor1, int BackColor2, int ForeColor,
            int FontSize, int TextPadding, object Image,
            int ImageLeft, int ImageTop, int ImageWidth, int ImageHeight)
        {
            bListItem itemStruct = new bListItem();
            itemStruct.CreateNew(Text, Image, ImageLeft, ImageTop, ImageWidth, ImageHeight, true, BackColor1,
                BackColor2, ForeColor, FontSize);
            itemStruct.TextPadding = TextPadding;
            itemStruct.isFillGradient = itemStruct.BackColor1 != itemStruct.BackColor2;
            this._List.Add(itemStruct.Value);
            itemStruct.ParentList = this._List;
            return itemStruct.Value;
        }
        /// <summary>
        /// Items not in the list are ignored and no refresh happens.
        /// </summary>
        public void Remove(_listItem item)
        {
            if (!this._List.Contains(item)) return;
            this._List.Remove(item);
            this._List.MyRefresh();
        }
        public void RemoveAt(int index)
        {
            this._List.RemoveAt(index);
            this._List.MyRefresh();
        }
        public void InsertAt(_listItem item, int index)
        {
            this._List.InsertAt(item, index);
            this._List.MyRefresh();
        }
        public void Clear()
        {
            this._List.ClearAllItems();
            this._List.MyRefresh();
        }
        /// <summary>
        /// SuspendLayout and ResumeLayout are meant as a pair. ResumeLayout clears the flag and
        /// forces a hardRefresh through Refresh.
        /// </summary>
        public void SuspendLayout()
        {
            this._list.suspendLayout = true;
        }
        public void ResumeLayout()
        {
            this._list.suspendLayout = false;
            this.Refresh();
        }
        /// <summary>
        /// Assigning a new control here does not hook its Click or DoubleClick to this wrapper and
        /// does not add it to the form.
        /// </summary>
        public _iListInner ControlRef
        {
            get { return _List; }
            set { _List = value; }
        }
        #endregion
        #region constructors
        /// <summary>
        /// Holds the last two items returned by ClickedItem, shifted on each read of that property.
        /// </summary>
        private _listItem prevClicked1 = null, prevClicked2 = null;
        /// <summary>
        /// Handlers receive the object array {bList, "DoubleClick"} as sender, not the inner
        /// control.
        /// </summary>
        private void _List_DoubleClick(object sender, EventArgs e)
        {
            if (DoubleClick != null) DoubleClick(eventObject2, e);
        }
        private void _List_Click(object sender, EventArgs e)
        {
            if (this.Click != null)
            {
                Click(this.eventObject, e);
            }

        }
        /// <summary>
        /// Places the list at 0,0 with both sides 100 scaled by fixX and fixY.
        /// </summary>
        public bList(System.Windows.Forms.Control formName) : this(formName, 0, 0, (int)(100 * _iListInner.fixX), (int)(100 * _iListInner.fixY)) { }
        /// <summary>
        /// These sizes are passed through unscaled. Height also goes to the inner control's
        /// constructor.
        /// </summary>
        public bList(System.Windows.Forms.Control formName, int left, int top, int width, int height)
        {
            _List = new _iListInner(height);
            this.eventObject = new object[2] { this, "Click" };
            this.eventObject2 = new object[2] { this, "DoubleClick" };
            // The control is added to the form before the Click and DoubleClick handlers are
            // hooked and before it is positioned and sized.
            formName.Controls.Add(_List);
            _List.Click += new EventHandler(_List_Click);
            _List.DoubleClick += new EventHandler(_List_DoubleClick);
            _List.Top = top; _List.Left = left;
            _List.Width = width;
            _List.Height = height;
            this.Refresh();
        }
        public void Focus()
        {
            _List.Focus();
        }
        #endregion
        #region properties
        /// <summary>
        /// The sign of Speed encodes the direction. Setting -3 selects DIRECTION_DOWN with speed 3,
        /// and reading it back gives -3. Zero keeps the current direction and stores speed 0.
        /// </summary>
        public double Speed
        {
            get { if (_List.YDirection == _iListInner.DIRECTION_DOWN) return -_List.Speed; else return _List.Speed; }
            set
            {
                if (value < 0) _List.YDirection = _iListInner.DIRECTION_DOWN;
                else if (value > 0) _List.YDirection = _iListInner.DIRECTION_UP;
                else if (value == 0) _List.Speed = 0;

                _List.Speed = Math.Abs(value);
            }
        }
        #endregion
        #region Events
        /// <summary>
        /// Synchronized makes the add and remove accessors lock the instance while a handler
        /// subscribes or unsubscribes.
        /// </summary>
        [method: MethodImpl(MethodImplOptions.Synchronized)]
        public event System.EventHandler Click;

        [method: MethodImpl(MethodImplOptions.Synchronized)]
        public event System.EventHandler DoubleClick;
        #endregion
        public void Refresh()
        {
            _List.hardRefresh();
        }
        /// <summary>
        /// Setting Enabled also starts or stops the inner mover timer.
        /// </summary>
        public bool Enabled
        {
            get { return _List.Enabled; }
            set { _List.Enabled = value;
                _List.moverTimer.Enabled = value; }
        }
        /// <summary>
        /// Reading returns the inner firstItemShown. Writing goes through jumpTo instead of setting
        /// the field.
        /// </summary>
        public int IndexFirstShown
        {
            get { return this._List.firstItemShown; }
            set
            {
                _List.jumpTo(value);
            }
        }
        /// <summary>
        /// Converts between caller units and inner pixels using fixY. With fixY 2, setting 30
        /// stores 60, and a stored 61 reads back as 30 because of truncation.
        /// </summary>
        public int VerticalOffsetPixels
        {
            get { return (int)(this._List.FirstPixel / _iListInner.fixY); }
            set { this._List.FirstPixel = (int)(value * _iListInner.fixY); }
        }
        public void BringToFront()
        {
            _List.BringToFront();
        }
        /// <summary>
        /// Showing or hiding forces a hardRefresh and starts or stops the mover timer.
        /// </summary>
        public bool Visible
        {
            get
            {
                return _List.Visible;
            }
            set
            {
                _List.Visible = value;
                this._List.hardRefresh();
                _List.moverTimer.Enabled = value;
            }
        }
        /// <summary>
        /// Each read shifts the click history by one and returns the inner LastClickedItem, so
        /// reading has a side effect.
        /// </summary>
        public _listItem ClickedItem
        {
            get
            {
                prevClicked2 = prevClicked1;
                prevClicked1 = _List.LastClickedItem;
                return _List.LastClickedItem;
            }
        }
        public int LastClickedIndex
        {
            get { return _List.LastClickedIndex; }
        }
        /// <summary>
        /// Reading returns the stored getHeight, not the control's Height. Writing ignores
        /// exceptions from resizing the control, but still stores the value and repaints.
        /// </summary>
        public int Height
        {
            get { return _List.getHeight; }
            set
            {
                try
                {
                    _List.Height = value;
                }
                catch
                {
                }
                _List.getHeight = value;
                _List.hardRefresh();
            }
        }
        public void SendToBack()
        {
            _List.SendToBack();
        }
        public bool IsPointDeviceDown { get { return _List.isDown; } }
        /// <summary>
        /// Scaled by fixY in both directions. With fixY 1.5, setting 40 stores 60, which reads back
        /// as 40. The list repaints only when it has items.
        /// </summary>
        public int ItemHeight
        {
            get { return (int)(_List.ItemHeight / _iListInner.fixY); }
            set
            {
                _List.ItemHeight = (int)(value * _iListInner.fixY);
                if (_List.itemsCount > 0) _List.hardRefresh();
            }
        }
        /// <summary>
        /// Returns 0 when there is no inner control.
        /// </summary>
        public int Count
        {
            get
            {
                if (_List == null) return 0;
                else return _List.itemsCount;
            }
        }
        /// <summary>
        /// Width, Left and Top pass through unscaled, unlike ItemHeight and VerticalOffsetPixels.
        /// </summary>
        public int Width
        {
            get
            {
                return _List.Width;
            }
            set
            {
                _List.Width = value;
                this.Refresh();
            }
        }
        /// <summary>
        /// Round-trips the list background as an ARGB int, so the top byte again sets alpha.
        /// </summary>
        public int BackColor
        {
            get { return this._List.ListBackColor.ToArgb(); }
            set { this._List.ListBackColor = Color.FromArgb(value); this.Refresh(); }
        }
        public int Left
        {
            get
            {
                return _List.Left;
            }
            set
            {
                _List.Left = value;
                this.Refresh();
            }
        }
        public int Top
        {
            get
            {
                return _List.Top;
            }
            set
            {
                _List.Top = value;
                this.Refresh();
            }
        }

        /// <summary>
        /// Accepts indexes from 0 to count-1. On an empty list every index throws.
        /// </summary>
        private void checkIndex(int index)
        {
            if (!(index >= 0 && index <= this._List.itemsCount - 1))
            {
                throw new Exception("Index was out of bounds. Index must be between 0 to ItemCount - 1 (currently " + this._List.itemsCount + ". )");
            }
        }
        public _listItem GetItem(int index)
        {
            this.checkIndex(index);
            return this._List.Items[index];
        }

        /// <summary>
        /// Clears the items and then disposes the control. Any exception is caught, so Dispose
        /// never throws.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (this._List != null)
                {
                    this._List.ClearAllItems();

                }
                this._List.Dispose();
            }
            catch
            {
            }
        }
        public static object B4P_AutoScale = null;
    }  //end of bList class
}
