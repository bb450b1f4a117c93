/*
 * Paints list item backgrounds. The base drawer fills the rectangle inset by one pixel with a
 * brush, then optionally outlines it with the list's pen. The gradient drawer renders each
 * combination of colours, direction and size once through _Gradient.Fill, keeps the result in the
 * list's gradientCache and blits it. Both drawers draw the outline last so it sits above the fill.
 */
using System;
using System.Drawing;

namespace bControls
{
    public class _itemDrawer
    {
        protected _listItem item;

        public void setItem(_listItem i) { item = i; }

        public _itemDrawer(_listItem itm) { item = itm; }

        public _itemDrawer() { }

        Brush _backBrush = null;
        public Brush backBrush
        {
            get {
                
                // The brush is created from item.BackColor on first read and kept afterwards. A
                // later BackColor change therefore reaches it only if the setter replaces the
                // brush.
                if (_backBrush == null)
                    _backBrush = new SolidBrush(item.BackColor);
                return _backBrush;
            }
            set {
                _backBrush = value;
            }
        }

        public virtual void drawBackground(Brush backgroundBrush, Rectangle rect, Graphics g)
        {
            // The one-pixel inset keeps the fill off the outline drawn on rect. Math.Max stops a
            // zero-sized rect from producing a negative width or height.
            Rectangle rect2 = new Rectangle(rect.X + 1, rect.Y + 1, Math.Max(0, rect.Width - 1), Math.Max(0, rect.Height - 1));
            g.FillRectangle(backgroundBrush, rect2);

            if (
                (item != null && item.lblList != null &&
                item.lblList.DrawRectAroundItems &&
                item.lblList.ListBackPen!=null))
            {
                g.DrawRectangle(item.lblList.ListBackPen,rect);
            }
        }
    }

    public class _itemGradientDrawer : _itemDrawer
    {
        public _itemGradientDrawer(_listItem itm) : base(itm) { }

        public override void drawBackground(Brush backgroundBrush, Rectangle rect, Graphics g)
        {
            // An item not attached to a list draws nothing, because the bitmap cache lives on the
            // list.
            if (item.lblList == null)
                return;

            _BitmapKey key = new _BitmapKey(item.BackColor, item.BackColor2, item.GradientFillDirection);
            Size s = new Size(rect.Width, rect.Height);

            // getBitmap empties the cache whenever the size changes, so alternating item sizes
            // force the bitmaps to be rebuilt.
            Bitmap bkgnd = item.lblList.gradientCache.getBitmap(key, s);
            if (bkgnd == null)
            {
                // The bitmap is at least 1×1 because a Bitmap cannot have a zero dimension.
                bkgnd = new Bitmap(Math.Max(1, s.Width), Math.Max(s.Height, 1));
                Graphics gr = Graphics.FromImage(bkgnd);
                Rectangle rc;
                rc = new Rectangle(0, 0, s.Width, s.Height);

                _Gradient.Fill(gr, rc, item.BackColor, item.BackColor2, item.GradientFillDirection);
                // Ownership passes to the cache, which disposes the bitmap on eviction; only the
                // Graphics is disposed here.
                item.lblList.gradientCache.addBitmap(key, bkgnd);
                gr.Dispose();
            }
            g.DrawImage(bkgnd, rect.X, rect.Y);

            // The outline is drawn over the bitmap, as the base drawer draws it over the fill.
            if (
                (item.lblList != null &&
                item.lblList.DrawRectAroundItems &&
                item.lblList.ListBackPen!=null))
            {
                g.DrawRectangle(item.lblList.ListBackPen,rect);
            }
        }


    }
}
