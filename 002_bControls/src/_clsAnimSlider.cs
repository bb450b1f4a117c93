using System;
using System.Windows.Forms;

namespace bControls
{
	public class _clsAnimSlider
	{
		int timerTick = 10;

		int timerJump = 0;

		Control tc1 = null;
		Control tc2 = null;
		
		Timer timer = null;

		int screenWidth = 320; 
		
		public enum _dir {left, right};
		
		public void Slide (Control c1, Control c2, int timeMS, _dir dirc)
		{
			screenWidth = Screen.PrimaryScreen.WorkingArea.Width;
			
			// Step size in pixels is the screen width over the number of ticks; 300 ms at 10 ms
			// ticks on a 320 pixel screen moves 10 pixels per tick.
			int stepSize = Math.Max(1, screenWidth / Math.Max(1, timeMS / timerTick));
			
			// With left, the first control moves right until its left edge is past 0; with right,
			// it moves left until it is fully off screen.
			if (dirc == _dir.left)
				timerJump = stepSize;
			else
				timerJump = -stepSize;

			// Each call builds a new timer; the one of an earlier call is disposed, so it stops.
			if (timer != null) timer.Dispose();
			timer = new Timer();

			tc1 = c1;
			tc2 = c2;

			timer.Interval = timerTick;
			timer.Tick += new EventHandler(timer_Tick);
			timer.Enabled = true;
		}
		
		private void timer_Tick (object sender, EventArgs e)
		{
			if (timerJump < 0)
			{

				if (tc1 != null)
				{
					if (tc1.Left + tc1.Width < 0)
					{
						if (tc2 != null) tc2.Left  = 0;
						timer.Enabled = false;
					}
					else
					{
						if (tc1 != null)
						{
							tc1.Left = tc1.Left + timerJump;
							// The second control stays attached to the right edge of the first
							// during the slide.
							if (tc2 != null) tc2.Left = tc1.Left + tc1.Width;
						}
					}
				}
				else
				{
					timer.Enabled = false;
				}
			}
			else
			{
				if (tc1 != null)
				{
				
					if (tc1.Left > 0)
					{
						timer.Enabled = false;
						if (tc2 != null) tc2.Left  = screenWidth;
						if (tc1 != null) tc1.Left  = 0;
					}
					else
					{
						if (tc1 != null)
						{
							tc1.Left = tc1.Left + timerJump;
							if (tc2 != null) tc2.Left = tc1.Left + tc1.Width;
						}
					}
				}
				else
				{
					timer.Enabled = false;
				}
			}
		}
	}
}
