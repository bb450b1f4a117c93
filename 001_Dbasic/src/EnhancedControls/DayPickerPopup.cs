using System;
using System.Drawing;
using System.Windows.Forms;

namespace Dbasic.DesignerCommon
{
	/// <summary>
	/// Month calendar that CEnhancedDateTime opens under its field. The arrows in the top row
	/// change the month; a tap on a day, or on the today line at the bottom, picks that date and
	/// closes the popup.
	/// </summary>
	public class DayPickerPopup : Control
	{
		public event EventHandler CloseUp;
		public event EventHandler ValueChanged;

		// The first day of the week: 0 is Sunday.
		public int firstDay;
		// The day-name heading, one character per day starting with Sunday.
		public string dow = "SMTWTFS";
		public string todayString = "Today:";

		private DateTime value = DateTime.Now;
		// The first day of the month shown.
		private DateTime month;

		private const int cellWidth = 22;
		private const int cellHeight = 16;
		private const int headHeight = 20;
		private const int footHeight = 18;

		public DayPickerPopup()
		{
			Visible = false;
			Size = new Size(7 * cellWidth, headHeight + 7 * cellHeight + footHeight);
			month = new DateTime(value.Year, value.Month, 1);
		}

		/// <summary>
		/// A new value also shows its month and raises ValueChanged.
		/// </summary>
		public DateTime Value
		{
			get { return value; }
			set
			{
				if (this.value == value)
				{
					return;
				}
				this.value = value;
				month = new DateTime(value.Year, value.Month, 1);
				Invalidate();
				if (ValueChanged != null)
				{
					ValueChanged(this, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Shows the popup at (x, y) of its parent in the field's colours, or hides it.
		/// </summary>
		public void Display(bool show, int x, int y, Color back, Color fore)
		{
			if (show)
			{
				Location = new Point(x, y);
				BackColor = back;
				ForeColor = fore;
				month = new DateTime(value.Year, value.Month, 1);
				BringToFront();
			}
			Visible = show;
		}

		/// <summary>
		/// The date in the top left cell of the day grid.
		/// </summary>
		private DateTime GridStart()
		{
			return month.AddDays(-(((int)month.DayOfWeek - firstDay) % 7 + 7) % 7);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			Brush fore = new SolidBrush(ForeColor);
			Brush back = new SolidBrush(BackColor);
			StringFormat center = new StringFormat();
			center.Alignment = StringAlignment.Center;
			center.LineAlignment = StringAlignment.Center;

			g.DrawString("<", Font, fore, new Rectangle(0, 0, cellWidth, headHeight), center);
			g.DrawString(">", Font, fore, new Rectangle(Width - cellWidth, 0, cellWidth, headHeight), center);
			g.DrawString(month.ToString("MMMM yyyy", CRunner.cul), Font, fore, new Rectangle(cellWidth, 0, Width - 2 * cellWidth, headHeight), center);
			for (int c = 0; c < 7; c++)
			{
				int day = ((firstDay + c) % 7 + 7) % 7;
				if (day < dow.Length)
				{
					g.DrawString(dow.Substring(day, 1), Font, fore, new Rectangle(c * cellWidth, headHeight, cellWidth, cellHeight), center);
				}
			}
			DateTime date = GridStart();
			for (int i = 0; i < 42; i++, date = date.AddDays(1))
			{
				Rectangle cell = new Rectangle(i % 7 * cellWidth, headHeight + (i / 7 + 1) * cellHeight, cellWidth, cellHeight);
				Brush text = date.Month == month.Month ? fore : SystemBrushes.GrayText;
				if (date == value.Date)
				{
					g.FillRectangle(fore, cell);
					text = back;
				}
				g.DrawString(date.Day.ToString(CRunner.cul), Font, text, cell, center);
			}
			g.DrawString(todayString + " " + DateTime.Today.ToShortDateString(), Font, fore,
				new Rectangle(0, Height - footHeight, Width, footHeight), center);
			g.DrawRectangle(SystemPens.WindowFrame, 0, 0, Width - 1, Height - 1);
			fore.Dispose();
			back.Dispose();
			base.OnPaint(e);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (e.Y < headHeight)
			{
				if (e.X < cellWidth)
				{
					month = month.AddMonths(-1);
				}
				else if (e.X >= Width - cellWidth)
				{
					month = month.AddMonths(1);
				}
				Invalidate();
			}
			else if (e.Y >= Height - footHeight)
			{
				Pick(DateTime.Today);
			}
			else if (e.Y >= headHeight + cellHeight)
			{
				int row = (e.Y - headHeight - cellHeight) / cellHeight;
				Pick(GridStart().AddDays(row * 7 + Math.Min(e.X / cellWidth, 6)));
			}
		}

		/// <summary>
		/// Takes the picked day, keeping the time of day of the old value, and closes.
		/// </summary>
		private void Pick(DateTime day)
		{
			Value = day.Date + value.TimeOfDay;
			Visible = false;
			if (CloseUp != null)
			{
				CloseUp(this, EventArgs.Empty);
			}
		}
	}
}
