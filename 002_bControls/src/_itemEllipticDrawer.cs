using System;
using System.Drawing;

namespace bControls
{
    /// <summary>
    /// Paints the row in BackColor2 with an ellipse of BackColor filling it. The colours are read
    /// at draw time, because the items set them after choosing this drawer.
    /// </summary>
    public class _itemEllipticDrawer : _itemDrawer
    {
        public _itemEllipticDrawer(_listItem itm) : base(itm) { }

        public override void drawBackground(Brush backgroundBrush, Rectangle rect, Graphics g)
        {
            // The whole row is covered, because the list reuses its screen buffer without
            // clearing it. The ellipse keeps the one-pixel inset of the flat fill.
            using (SolidBrush cornerBrush = new SolidBrush(item.BackColor2))
                g.FillRectangle(cornerBrush, rect);
            g.FillEllipse(backgroundBrush, rect.X + 1, rect.Y + 1, Math.Max(0, rect.Width - 1), Math.Max(0, rect.Height - 1));

            if (item.lblList != null &&
                item.lblList.DrawRectAroundItems &&
                item.lblList.ListBackPen != null)
            {
                g.DrawRectangle(item.lblList.ListBackPen, rect);
            }
        }
    }
}
