/*
 * Draws a date field with a drop-down arrow and shows a DayPickerPopup calendar on a click. The
 * date lives in the popup: Value reads and writes it, and the popup's ValueChanged and CloseUp are
 * raised again from this control. Painting goes to a cached bitmap the size of the control, and
 * the finished bitmap is copied to the screen in one step.
 */
namespace Dbasic.EnhancedControls {
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using Dbasic.DesignerCommon;

	public class CEnhancedDateTime : System.Windows.Forms.Control, IEnhancedControl {

		#region Properties

		public static DateTime MaxDateTime
		{
			get { return DateTime.MaxValue; }
		}

		public static DateTime MinDateTime
		{
			get { return DateTime.MinValue; }
		}

		public DateTimePickerFormat Format
		{
			get { return m_format; }

			set
			{
				m_format = value;
				Invalidate();
			}
		}

		#endregion

		#region Events

		public event EventHandler ValueChanged;
		public event EventHandler CloseUp;
		public event EventHandler DropDown;

		#endregion

		#region Member variables

		public string name;
		public string dateFormat;
		private Point[] m_arrowPoints = new Point[3];

		#endregion

		#region Drawing variables

		private Bitmap m_bmp;
		private Graphics m_graphics;
		private SolidBrush m_brushFore;
		private SolidBrush m_brushDisabled;
		private SolidBrush m_brushFrame;
		private Pen m_penFrame;

		#endregion

		public DayPickerPopup m_dayPicker = new DayPickerPopup();

		// Modifiable properties
		private DateTimePickerFormat m_format = DateTimePickerFormat.Long;

		public CEnhancedDateTime()
		{
			m_dayPicker.CloseUp += new EventHandler(m_dayPicker_CtxClosed);
			m_dayPicker.ValueChanged += new EventHandler(m_dayPicker_CtxValueChanged);
		}

		public DateTime Value
		{
			get { return m_dayPicker.Value;   }
			set { m_dayPicker.Value = value; }
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			CreateMemoryBitmap(e.Graphics);
			CreateGdiObjects();

			m_graphics.Clear(BackColor);
			Size size = m_graphics.MeasureString(Text, Font).ToSize();
			m_graphics.DrawString(Text, Font, Enabled ? m_brushFore : m_brushDisabled, 4, (Height - size.Height) / 2);

			m_graphics.FillPolygon(m_brushFrame, m_arrowPoints);
			m_graphics.DrawRectangle(m_penFrame, 0, 0, Width - 1, Height - 1);
			e.Graphics.DrawImage(m_bmp, 0, 0);
		}

		/// <summary>
		/// Left empty; OnPaint clears the whole bitmap with BackColor itself.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);

			if (m_dayPicker.Parent == null)
			{
				TopLevelControl.Controls.Add(m_dayPicker);
			}

			Point pt = new Point(Left, Bottom + 1);
			// The difference between these two screen points is the offset of the parent's client
			// area inside the top-level client area. Adding it converts pt into top-level
			// coordinates. Example: with an offset of (20, 40), a control at Left 10 and Bottom 50
			// gets pt (30, 91).
			Point scrn = Parent.PointToScreen(Parent.Location);
			Point winParentScrn = TopLevelControl.PointToScreen(Parent.Location);
			pt.Offset(scrn.X - winParentScrn.X, scrn.Y - winParentScrn.Y);

			// If the popup would run past the bottom edge, it goes above the control. For Top 300,
			// Height 20 and a popup 150 high, 321 - 172 = 149. If the result is negative, the
			// popup is pinned to the bottom edge.
			if (pt.Y + m_dayPicker.Size.Height > TopLevelControl.ClientRectangle.Height)
			{
				pt.Y -= Height + m_dayPicker.Size.Height + 2;
				if (pt.Y < 0)
				{
					pt.Y = TopLevelControl.ClientRectangle.Height - m_dayPicker.Size.Height;
				}
			}

			if (pt.X + m_dayPicker.Size.Width > TopLevelControl.ClientRectangle.Width)
			{
				pt.X = TopLevelControl.ClientRectangle.Width - m_dayPicker.Size.Width;
			}

			// The first argument inverts the popup's current visibility; the event raised below
			// depends on its visibility after the call.
			m_dayPicker.Display(!m_dayPicker.Visible,
				pt.X, pt.Y, BackColor, ForeColor);

			if (m_dayPicker.Visible && DropDown != null)
			{
				DropDown(this, EventArgs.Empty);
			}
			if (!m_dayPicker.Visible && CloseUp != null)
			{
				CloseUp(this, EventArgs.Empty);
			}
		}

		private void m_dayPicker_CtxClosed(object sender, EventArgs e)
		{
			if (CloseUp != null)
			{
				CloseUp(this, EventArgs.Empty);
			}
		}

		private void m_dayPicker_CtxValueChanged(object sender, EventArgs e)
		{
			Invalidate();
			if (ValueChanged != null)
			{
				ValueChanged(this, e);
			}
		}

		private void CreateMemoryBitmap(Graphics g)
		{
			// Rebuilding also resets Height to 1.5 times the height of "T" in the current font.
			if (m_bmp == null || m_bmp.Width != Width || m_bmp.Height != Height)
			{
				// Make sure our height is appropriate.
				Height = (int) (g.MeasureString("T", Font).Height * 1.5);

				// Initialize our entire drawing system; the old bitmap and its Graphics go.
				if (m_graphics != null) m_graphics.Dispose();
				if (m_bmp != null) m_bmp.Dispose();
				m_bmp = new Bitmap(Width, Height);
				m_graphics = Graphics.FromImage(m_bmp);

				// Builds a downward triangle 7 scaled units wide and 4 high, starting 11 units
				// from the right edge.
				m_arrowPoints[0].X = Width - (int) (11 * Dbasic.CRunner.scaleX);
				m_arrowPoints[0].Y = (Height - (int) (5 * Dbasic.CRunner.scaleY)) / 2;
				m_arrowPoints[1].X = m_arrowPoints[0].X + (int) (7 * Dbasic.CRunner.scaleX);
				m_arrowPoints[1].Y = m_arrowPoints[0].Y;
				m_arrowPoints[2].X = m_arrowPoints[0].X + (int) (7 * Dbasic.CRunner.scaleX) / 2;
				m_arrowPoints[2].Y = m_arrowPoints[0].Y + (int) (4 * Dbasic.CRunner.scaleY);
			}
		}

		private void CreateGdiObjects()
		{
			if (m_brushFrame == null)
			{
				m_brushFrame = new SolidBrush(SystemColors.WindowFrame);
			}
			if (m_penFrame == null)
			{
				m_penFrame = new Pen(SystemColors.WindowFrame);
			}
			// The foreground brush is replaced whenever ForeColor changes; the other brushes and
			// the pen are made once.
			if (m_brushFore == null || m_brushFore.Color != ForeColor)
			{
				if (m_brushFore != null) m_brushFore.Dispose();
				m_brushFore = new SolidBrush(ForeColor);
			}
			if (m_brushDisabled == null)
			{
				m_brushDisabled = new SolidBrush(SystemColors.GrayText);
			}
		}
		#region IEnhancedControl Members

		public string propName
		{
			get
			{
				return name;
			}
		}

		public override string Text
		{
			get
			{
				string str;
				try
				{
					// The format is lowercased and then every m becomes M, so "DD/mm/YYYY" becomes
					// "dd/MM/yyyy". Any failure, including a null dateFormat, shows "?????".
					str = Value.ToString(dateFormat.ToLower(Dbasic.CRunner.cul).Replace("m", "M"), Dbasic.CRunner.cul);
				}
				catch
				{
					str = "?????";
				}
				return str;
			}
			set
			{
				// DateTime.Parse uses the current culture and throws on text it cannot read.
				this.Value = DateTime.Parse(value);
			}
		}

		#endregion
	}
}
