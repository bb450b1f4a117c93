using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Dbasic.EnhancedControls
{
	/// <summary>
	/// Label that keeps its script name; when Transparent, its parent (a form's drawings too)
	/// shows behind the text.
	/// </summary>
	public class CEnhancedLabel : Label, IEnhancedControl
	{
		public string name;
		private bool transparent;

		public CEnhancedLabel() : base()
		{
		}

		public bool Transparent
		{
			get { return transparent; }
			set { transparent = value; }
		}

		/// <summary>
		/// A transparent label paints the part of its parent it covers instead of its BackColor.
		/// </summary>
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

		#region Implementation of IEnhancedControl

		public string propName
		{
			get { return name; }
		}

		#endregion
	}
}
