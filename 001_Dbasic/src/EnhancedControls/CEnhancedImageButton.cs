using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Threading;
using System.Windows.Forms;

namespace Dbasic.EnhancedControls
{
	/// <summary>
	/// Button that draws MyBitmap as imageMode says ("cnormalimage" at the top left,
	/// "cstretchimage" stretched, "ccenterimage" centred) with its text over it. When Transparent,
	/// the parent shows behind it and the image's pixels in the transparent colour are skipped.
	/// </summary>
	public class CEnhancedImageButton : Control, IImage, IEnhancedControl
	{
		public string name;
		public string imageMode;
		public Bitmap MyBitmap;
		private bool transparent;

		public CEnhancedImageButton() : base()
		{
		}

		public bool Transparent
		{
			get { return transparent; }
			set { transparent = value; }
		}

		protected override void OnPaintBackground(PaintEventArgs e)
		{
			if (!transparent || Parent == null)
			{
				base.OnPaintBackground(e);
				return;
			}
			GraphicsState state = e.Graphics.Save();
			e.Graphics.TranslateTransform(-Left, -Top);
			PaintEventArgs pe = new PaintEventArgs(e.Graphics, Bounds);
			InvokePaintBackground(Parent, pe);
			InvokePaint(Parent, pe);
			e.Graphics.Restore(state);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			if (MyBitmap != null)
			{
				Rectangle dest;
				switch (imageMode == null ? "" : imageMode.ToLower(CRunner.cul))
				{
					case "cstretchimage":
						dest = ClientRectangle;
						break;
					case "ccenterimage":
						dest = new Rectangle((Width - MyBitmap.Width) / 2, (Height - MyBitmap.Height) / 2, MyBitmap.Width, MyBitmap.Height);
						break;
					default:
						dest = new Rectangle(0, 0, MyBitmap.Width, MyBitmap.Height);
						break;
				}
				ImageAttributes attr = null;
				if (transparent)
				{
					// The runner is kept in the UI thread's "CRunner" slot by whoever starts it.
					Color trans = ((CRunner)Thread.GetData(Thread.GetNamedDataSlot("CRunner"))).TransColor;
					attr = new ImageAttributes();
					attr.SetColorKey(trans, trans);
				}
				// libgdiplus paints the keyed pixels of a 24-bit bitmap white, so a transparent
				// picture is drawn from a 32-bit copy.
				using (Bitmap copy = transparent ? new Bitmap(MyBitmap) : null)
					e.Graphics.DrawImage(copy ?? MyBitmap, dest, 0, 0, MyBitmap.Width, MyBitmap.Height, GraphicsUnit.Pixel, attr);
			}
			TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle, ForeColor,
				TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak);
			base.OnPaint(e);
		}

		#region Implementation of IImage

		public Image ReturnImage
		{
			get { return MyBitmap; }
		}

		#endregion

		#region Implementation of IEnhancedControl

		public string propName
		{
			get { return name; }
		}

		#endregion
	}
}
