/*
 * Advances a scrolling list by one animation step. Each call reads the list's flick speed and drag
 * state and turns them into a pixel offset, then moves and clamps the list's FirstPixel, decays
 * the offset and repaints. The list's mover timer calls Start once per tick, and the list's mouse
 * handlers fill in the shared fields it reads.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;

namespace bControls
{
	public class _LabelMover
	{
		public _iListInner List;
		int speed0Counter = 0;
		
		long lastDepr = 0;
		/// <summary>
		/// Pixels moved per tick. The field keeps its value between calls, so the step decays over
		/// successive ticks.
		/// </summary>
		public int adjustedSpeed = 0;

		System.Windows.Forms.Timer bottomTimer = new System.Windows.Forms.Timer();
		System.Windows.Forms.Timer topTimer = new System.Windows.Forms.Timer();

		public void Start ()
		{
			if ((List.fingerJustGotUp) && (List.Speed < List.Threshold))
			{
				List.fingerJustGotUp = false;
				List.Speed = 0;
			}
			
			if (List.Speed == 0)
			{
				speed0Counter ++;
				// Clicks are allowed again only after six ticks in a row at zero speed.
				if (speed0Counter > 5)
				{
					List.allowClicks = true; //allow clicks
					speed0Counter = 0;
				}
			}
			else
				speed0Counter = 0;

			if (List.speedChanged)
			{
				List.speedChanged = false;
				// A new flick speed becomes a per-tick step of one third of it, so Speed 40 gives
				// 13 pixels.
				adjustedSpeed = (int) (List.Speed / 3);
			}//if speedChanged
		
			if (List.isDown)
			{	
				//pressed
				if (List.isMoving )
					//sync with mouse
					adjustedSpeed = List.mouseDownYOff;
				else 
					adjustedSpeed = 0;
			}//if isDown
		
			if (((!List.lastDraggingUpdated) && (adjustedSpeed < List.yThreshold)) && (!(List.isDown)))
			{
				adjustedSpeed = 0;
			}
						
			if (adjustedSpeed == 0 && List.Speed != 0)
			{
				List.Speed = 0;
			}
		
			if (adjustedSpeed != 0)
				List.allowClicks = false;
			
			List.isMoving = false;
			
			List.FirstPixel = List.YDirection == _iListInner.DIRECTION_DOWN ? List.FirstPixel + adjustedSpeed : List.FirstPixel - adjustedSpeed;
	
		
			// An engaged spring allows a third of the height as overscroll. At height 240, the top
			// may reach 80 and the last item may stop at 161.
			int bottom = List.BottomSpring.inSpring(true) ? List.getHeight + 1 - List.getHeight / 3 : List.getHeight + 1;
			int top = List.TopSpring.inSpring(false) ? List.getHeight / 3 : 0;
		
			if (List.FirstPixel > top)
			{
				List.FirstPixel = top;
				adjustedSpeed = 0;
				List.Speed = 0;
			}
			else
			{
				if ((List.FirstPixel + List.Items.Count * List.ItemHeight) < bottom)
				{
					// Pins the last item's bottom edge to bottom. Ten 30-pixel items at height 240
					// give -300 + 241 = -59.
					List.FirstPixel = -(List.Items.Count * List.ItemHeight) + bottom;
					adjustedSpeed = 0;
					List.Speed = 0;
				}
			}
					
			if (List.itemsCount * List.ItemHeight < List.getHeight)
			{
				List.FirstPixel = 0;
				adjustedSpeed = 0;
				List.Speed = 0;
				List.Speed = 0;
			}

		
			// Divides the step by 1.3 at most once per 200 ms, or once per 400 ms below 5, so 13
			// becomes 10, 7, 5, 3; a pressed list keeps its step.
			depreciateSpeed(ref adjustedSpeed);
			List.AllowPaint = true;
			List.MyRefresh();
			// Marks the drag offset as consumed, so the next mouse move starts a new offset
			// instead of adding to the old one.
			List.lastDraggingUpdated = true;
		}

		public virtual void depreciateSpeed (ref int Speed)
		{
			if (List.isDown) return;

			double chck = 200;
			if (Speed < 5) chck = 400;
			
			if (lastDepr + chck < System.Environment.TickCount)
			{
				lastDepr = System.Environment.TickCount;
				Speed = (int) (Speed / 1.3);
			}
			
		}
	}
}
