using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace Dbasic.EnhancedControls
{
	/// <summary>
	/// Window of a script form. What is drawn on graphics (the base layer bitmap, in script units)
	/// is what the window shows; with foreLayer on, foreBitmap is painted over it, its pixels in
	/// the colour keyed in imageAttr left see-through.
	/// </summary>
	public class CEnhancedForm : Form, IImage, IEnhancedControl
	{
		public string name;
		public Bitmap bitmap;
		public Graphics graphics;
		public Bitmap foreBitmap;
		public Graphics foreGraphics;
		// The whole base layer in script units; pictures are stretched to it.
		public Rectangle destRect;
		public ImageAttributes imageAttr = new ImageAttributes();
		public bool cancelClose;
		public bool activeState;
		public bool hideEventAdded;
		public MainMenu mainMenu1 = new MainMenu();

		/// <summary>
		/// The base layer is made here, sized for the client area in script units.
		/// </summary>
		public CEnhancedForm() : base()
		{
			Menu = mainMenu1;
			bitmap = new Bitmap((int)(ClientSize.Width / CRunner.fixX), (int)(ClientSize.Height / CRunner.fixY));
			graphics = Graphics.FromImage(bitmap);
			destRect = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
		}

		public bool foreLayer { get; set; }

		/// <summary>
		/// Invalidates an area given in script units, with the child controls over it, so
		/// transparent ones repaint what is now behind them.
		/// </summary>
		public void FixedInvalidate(Rectangle r)
		{
			Invalidate(ToClient(r), true);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			DrawLayer(e.Graphics, bitmap, null);
			if (foreLayer)
			{
				DrawLayer(e.Graphics, foreBitmap, imageAttr);
			}
			base.OnPaint(e);
		}

		private static void DrawLayer(Graphics g, Bitmap layer, ImageAttributes attr)
		{
			g.DrawImage(layer, ToClient(new Rectangle(0, 0, layer.Width, layer.Height)), 0, 0, layer.Width, layer.Height, GraphicsUnit.Pixel, attr);
		}

		private static Rectangle ToClient(Rectangle r)
		{
			return new Rectangle((int)(r.X * CRunner.fixX), (int)(r.Y * CRunner.fixY), (int)(r.Width * CRunner.fixX), (int)(r.Height * CRunner.fixY));
		}

		#region Implementation of IImage

		public Image ReturnImage
		{
			get { return bitmap; }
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
