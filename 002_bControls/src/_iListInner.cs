/*
 * A vertically scrolling list control that paints into an off-screen bitmap. The mouse handlers
 * record drags and flicks in shared fields; a timer runs a _LabelMover step on each tick, which
 * turns them into changes of FirstPixel; OnPaint then draws the visible items from that offset.
 * FirstPixel is the vertical offset of item 0: it is zero or negative while scrolled and positive
 * only in spring overscroll. A short, still tap on a stopped list raises Click with
 * LastClickedItem set. The item-changing methods force a full redraw.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using Timer = System.Windows.Forms.Timer;

namespace bControls
{
	public class _iListInner : System.Windows.Forms.UserControl
	{
		public static bool cPPC;
		public static int STOP_TICKS = 100;
		/// <summary>
		/// A release that barely moved stops the list only if the press lasted longer than this
		/// many milliseconds.
		/// </summary>
		public static int ignoreTicks = 30;
		private static double _YChangeForStopPercent = 0.05;
		/// <summary>
		/// Drag distance in pixels that counts as movement. The YChangeForStopPercent setter
		/// recomputes it, with a floor of 4.
		/// </summary>
		public static int YChangeForStop = 20;
		public static double scaleY;

		/// <summary>
		/// This field is static, so every list instance shares this drag reference point.
		/// </summary>
		public static int startYDragging = 0;
		// 1 until the first inner list reads the runtime's factors from the thread slots.
		public static double fixY = 1;
		public static double fixX = 1;

		public static int DIRECTION_NONE = -1;
		public static int DIRECTION_UP = 0;
		public static int DIRECTION_DOWN = 1;
		
		public Timer moverTimer;

		/// <summary>
		/// False while OnMouseMove has stored a drag offset that the mover has not yet applied.
		/// </summary>
		public bool lastDraggingUpdated = true;
		private bool _allowClicks = true;
		int clicksAllowedCount = 0;
		/// <summary>
		/// The mover turns this off while the list moves and back on after six still ticks;
		/// OnMouseUp also turns it back on.
		/// </summary>
		public bool allowClicks
		{
			get
			{
				return _allowClicks;
			}
			set
			{
				_allowClicks = value;

				if (value) clicksAllowedCount ++;
			}
		}
		public bool fingerJustGotUp = false;
		
		private IContainer components = null;
		
		public bool bScreenBufferChanged = false;

		public int movementStart = 0;
		public int yThreshold = 15;
		public bool yMouseMovement = false;
		public int yMovementTooSmall = -1;
		
		public bool isDown = false;
		public bool isMoving = false;
		public int mouseDownYdir = DIRECTION_NONE;
		public int mouseDownYOff = 0;
		public Point mouseLastClick = Point.Empty;

		long startClickTicks = 0;
		int startClickX = 0;
		int startClickY = 0;
		long mouseClickTicks = 50;
		

		long mouseClickTicksMax = 400;
		
		private int _firstPixel = 0;
		private int _YDirection = DIRECTION_NONE;

		public int[] LabelPositions = null;
		public ArrayList SelectedItems = new ArrayList();

		private bool _approvedClick = false;

		private bool inDblClk = false;
		
		public bool ApprovedClick
		{
			get {return _approvedClick;}
			set
			{
				_approvedClick = value;
			}
		}

		private _listItemscollection _Items;
		public _listItemscollection Items
		{
			get {return _Items;}
		}

		private bool _stop = true;
		public bool Stop
		{
			get {return _stop;}
		}
	
		public bool speedChanged = false;
		
		private double _Threshold = 20;
		public double Threshold
		{
			get {return _Threshold;}
			set {_Threshold = value;}
		}

		private double _speed = 40;
		
		private int _itemHeight = 40;
		
		private int _CurrentPosition = 0;

		private int _height = 0;
		
		private Color _listBackColor = Color.Black;

		private bool drawRectAroundItems = true;

		private int numberOfItemsOnScreen = 0;
		
		/// <summary>
		/// Setting the speed flags speedChanged so the mover recomputes its step, and makes Stop
		/// follow whether the speed is zero.
		/// </summary>
		public double Speed
		{
			get {return _speed;}
			set 
			{
				_speed = value;
				speedChanged = true;

				if (value == 0 && (Stop == false)) _stop = true;
				if (value != 0 && (Stop == true)) _stop = false;

				if (value == 0 && _speed != 0)
				{
					isMoving = false;
				}

			}
		}

		public int ItemHeight
		{
			get {return _itemHeight;}
			set {_itemHeight = value;}
		}

		public int CurrentPosition
		{
			get {return _CurrentPosition;}
			set {_CurrentPosition = value;}
		}

		/// <summary>
		/// Disposing the buffer here makes OnPaint rebuild it at the new height.
		/// </summary>
		public int getHeight
		{
			get {return _height;}
			set 
			{						
				if (ScreenBuffer != null)
					ScreenBuffer.Dispose();
				ScreenBuffer = null;
				_height = value;
			}
		}
		
		/// <summary>
		/// The brush and pen setters dispose the previous objects before storing the new ones.
		/// </summary>
		public Color ListBackColor
		{
			get {return _listBackColor;}
			set 
			{
				_listBackColor = value;
				ListBackBrush = new SolidBrush(value);
				ListBackPen = new Pen(ListBackColor);
				hardRefresh();
			}
		}

		public bool DrawRectAroundItems
		{
			get {return drawRectAroundItems;}
			set {drawRectAroundItems = value;}
		}

		private Brush listBackBrush = null; 
		public Brush ListBackBrush
		{
			get 
			{
				if (listBackBrush == null)
				listBackBrush = new SolidBrush(ListBackColor); 
				return listBackBrush;
			}
			set 
			{
				if (listBackBrush != null)
				listBackBrush.Dispose();
				listBackBrush = value;
			}
		}

		private Pen listBackPen = null;
		public Pen ListBackPen
		{
			get {return listBackPen;}
			set 
			{
				if (listBackPen != null)
				listBackPen.Dispose();
				listBackPen = value;
			}
		}

		public int NumberOfItemsOnScreen
		{
			get {return numberOfItemsOnScreen;}
			set {numberOfItemsOnScreen = value;}
		}


		private _listItem _lastClickedItem = null;
		public _listItem LastClickedItem
		{
			get {return _lastClickedItem;}
			set 
			{
				_lastClickedItem = value;
			}
		}

		/// <summary>
		/// Returns -1 when nothing was clicked or the clicked item is no longer in Items.
		/// </summary>
		public int LastClickedIndex
		{
			get {return _lastClickedItem != null && Items.Contains (LastClickedItem) ? _lastClickedItem.ItemIndex : -1;}
		}

		public int itemsCount
		{
			get {return Items != null ? Items.Count : 0;}
		}

		public int StartClickY
		{
			get {return startClickY;}
			set {startClickY = value;}
		}

		private _clsSpring _bottomSpring = null;
		public _clsSpring BottomSpring
		{
			get {return _bottomSpring;}
			set {_bottomSpring = value;}
		}

		private _clsSpring _topSpring = null;
		public _clsSpring TopSpring
		{
			get {return _topSpring;}
			set {_topSpring = value;}
		}

		public int FirstPixel
		{
			get {return _firstPixel;}
			set {_firstPixel = value;}
		}

		//The item in top
		//ex: 3 means
		//that Items[3] is the first item in top of the list
		public int firstItemShown
		{
			get 
			{ 
				// Integer division truncates toward zero: FirstPixel -95 with ItemHeight 40 gives
				// 2. A positive FirstPixel gives 0.
				if (ItemHeight == 0) return 0;

				return Math.Max (0, -(FirstPixel / ItemHeight));
			}
		}

		//The Item in bottom
		public int lastItemShown
		{
			get 
			{
				try
				{ 
				// A height of 240 with 40-pixel items starting at item 2 gives 2 + 6 + 1 = 9,
				// capped at the last index. A zero ItemHeight throws and returns -1.
				return Math.Min ( itemsCount - 1, firstItemShown + getHeight / ItemHeight + 1);
				}
				catch {return -1;}
			}
		}

		public int YDirection
		{
			get {return _YDirection;}
			set {_YDirection = value;}
		}

		public bool AllowPaint = true;
		public bool threadMoverStarted = false;
		public _LabelMover LabelMover = new _LabelMover();
		
		public _GradientBitmapsCache gradientCache = new _GradientBitmapsCache();
		
		/// <summary>
		/// The height passed in is raised to at least 1; ItemHeight starts at an eighth of it.
		/// </summary>
		public _iListInner (int hght)
		{
			try
			{
				// A missing slot makes the unboxing throw. The catch then keeps the values read so
				// far and skips the remaining slots.
				cPPC = (bool) Thread.GetData (Thread.GetNamedDataSlot ("cPPC"));
				fixY = (double) Thread.GetData (Thread.GetNamedDataSlot ("fixY"));
				fixX = (double) Thread.GetData (Thread.GetNamedDataSlot ("fixX"));
				scaleY = (double) Thread.GetData (Thread.GetNamedDataSlot ("scaleY"));
			}
			catch 
			{
			}

			YChangeForStopPercent = 0.005;
			InitializeComponent();

			this.AutoScroll = false;
			
			if (hght < 1) hght = 1;
				this.Height = hght;
			
			_height = this.Height;
						
			// Height 240 gives 30-pixel items. Very small heights get at least 5 pixels.
			ItemHeight = Math.Max(_height / 8, 5);

			ScreenBuffer = new Bitmap (Math.Max (1, this.Width), Math.Max (1, getHeight));

			if (ItemHeight > getHeight) ItemHeight = Math.Max (getHeight, 5);

			_Items = new _listItemscollection(this);
			
			if (BottomSpring == null)
				BottomSpring = new _clsSpring(this);
			BottomSpring.IsActive = false;

			if (TopSpring == null)
				TopSpring = new _clsSpring(this);
			TopSpring.IsActive = false;
			
			ListBackBrush = new SolidBrush(ListBackColor); 
			ListBackPen = new Pen(ListBackColor);
			
			ListBackPen.Width = 2;

			moverTimer = new Timer();

			if (cPPC)
				moverTimer.Interval = 10;
			else
				moverTimer.Interval = (20);
			
			// The timer starts off; OnMouseDown turns it on, and after that each tick turns it
			// back on.
			moverTimer.Enabled = false;
			moverTimer.Tick += new EventHandler(timer_Tick);	
			
			// The timer drives this private mover, not the public LabelMover field.
			mover.List = this;
		}

		/// <summary>
		/// Items, the buffer and the gradient cache are released on both paths. The timer, brushes
		/// and graphics are released only when disposing is true.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}

			ClearAllItems();

			if (ScreenBuffer != null)
				ScreenBuffer.Dispose();
			
			gradientCache.Dispose();

			if (disposing)
			{
				moverTimer.Dispose();
				if (g != null) g.Dispose();
				if (brush != null) brush.Dispose();
				LabelBrush1.Dispose(); LabelBrush2.Dispose(); SelectedBrush.Dispose();
				ListBackBrush = null; ListBackPen = null;
			}
			
			base.Dispose(disposing);
		}
		
		private bool timerok = true;
		private _LabelMover mover = new _LabelMover();
		
		/// <summary>
		/// The timer stays off during a step so that ticks do not stack up behind a slow repaint.
		/// The finally block turns it back on even if Start throws.
		/// </summary>
		private void timer_Tick(object sender, EventArgs e)
		{
			try
			{
				if (!timerok) return;
				timerok = false;
			
				moverTimer.Enabled = false;
				mover.Start();
			}
			finally
			{
				moverTimer.Enabled = true;
				timerok = true;
			}
		}
		
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// LabelList
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Name = "LabelList";
			this.Size = new System.Drawing.Size(240, 240);
			this.ResumeLayout(false);

		}


		/// <summary>
		/// The value is a fraction of the primary screen height. The constructor's 0.005 on a
		/// 640-pixel screen gives 3, which is raised to 4.
		/// </summary>
		public static double YChangeForStopPercent
		{
			get {return _YChangeForStopPercent;}
			set 
			{
				_YChangeForStopPercent = value;
				YChangeForStop = (int) (_YChangeForStopPercent * Screen.PrimaryScreen.Bounds.Height);
				if (YChangeForStop < 4) YChangeForStop = 4;
			}
		}
		
		public bool suspendLayout = false;

		private Size prevSize = new Size();
		
		/// <summary>
		/// A real size change scrolls back to the top and redraws. _height is set directly, so
		/// OnPaint detects the new size by comparing the buffer with the control.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			//the size is the same
			if (this.Size == prevSize) return;

			prevSize = this.Size;
			
			_height = this.Height;
			
			FirstPixel = 0;

			AllowPaint = true;
			hardRefresh();
		}

		protected override void OnDoubleClick(EventArgs e)
		{
		}

		private void LabelList_Resize(object sender, EventArgs e)
		{
			_height = this.Height;
			Speed = 0;
			Invalidate();
		}

		private void LabelMover_OnRefresh(object sender, EventArgs e)
		{
			AllowPaint = true;
			Invalidate();
			AllowPaint = false;
		}
		
		Brush LabelBrush1 = new SolidBrush (Color.FromArgb (20,20,20));
		Brush LabelBrush2 = new SolidBrush (Color.FromArgb (0,0,0));
		Brush SelectedBrush = new SolidBrush (Color.LightSlateGray);
		
		private Bitmap ScreenBuffer = null;
	
		Brush brush = null;
		Graphics g = null;

		bool cleared = false;
		/// <summary>
		/// The buffer is rebuilt when its size differs from the control. Items are redrawn into it
		/// only when bScreenBufferChanged is set; otherwise the previous bitmap is copied to the
		/// screen unchanged.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			if (suspendLayout) return;

			//buffer
			if (ScreenBuffer != null && ScreenBuffer.Height != Height) 
			{
				ScreenBuffer.Dispose();
				ScreenBuffer = null;
			}
			
			if (ScreenBuffer != null && ScreenBuffer.Width != Width) 
			{
				ScreenBuffer.Dispose();
				ScreenBuffer = null;
			}
			
			if (ScreenBuffer == null)
			{
				bScreenBufferChanged = true;
				ScreenBuffer = new Bitmap (Math.Max (1, Width), Math.Max (1, getHeight));
				if (g != null) 
				{
					g.Dispose();
					g = null;
				}
			}
			
			if (g == null)
				g = Graphics.FromImage (ScreenBuffer);
			
			// A new buffer or a MyRefresh call sets this flag, so a plain Invalidate only copies
			// the existing bitmap.
			if (bScreenBufferChanged)
			{			
				if (brush == null)
					brush = new SolidBrush (BackColor);

				int firstItem = firstItemShown;
				int lastItem = lastItemShown;
			
				int firstPixelStart = 0;
			
				// The C# remainder keeps the sign: FirstPixel -95 with ItemHeight 40 gives -15, so
				// the first visible item starts 15 pixels above the top.
				if (ItemHeight > 0)
					firstPixelStart = FirstPixel % ItemHeight;
			
				// In top overscroll the items start at FirstPixel itself. For example, 50 replaces
				// the remainder 10.
				if (FirstPixel > 0 && FirstPixel > firstPixelStart)
				{
					firstPixelStart = FirstPixel;
				}

				for (int j = firstItem ; j <= lastItem ; ++j)
				{
					//we will now draw some rectangles
					//on the screen, the number of them is
					//equal with the number of items we got
					//that are currently shown
					
					Rectangle r = new Rectangle
						(0,(j - firstItem ) * ItemHeight + firstPixelStart,this.Width,ItemHeight);

					// Items are indexed from CurrentPosition, and out-of-range or null entries are
					// skipped.
					if ((this.Items != null) && (Items.Count > this.CurrentPosition + j) && (Items[CurrentPosition + j] != null))
					{//draw item
						Items[CurrentPosition + j].draw(g, brush, r);
					}
				}
				
				// Paints the background below the last item. Three 40-pixel items at FirstPixel 0
				// leave the area from 120 downward empty.
				int lastItemPos = (itemsCount == 0 ? 0 : ((FirstPixel) + itemsCount * ItemHeight));
				if ( lastItemPos < getHeight)
				{
					g.FillRectangle(ListBackBrush,
						new Rectangle(0 , (
							lastItemPos) , Width, getHeight));
				}

				// Paints the overscroll gap above the first item.
				if (FirstPixel > 0)
				{
					g.FillRectangle(ListBackBrush,
						new Rectangle(0 , 0 , Width, FirstPixel));
				}
			}

			e.Graphics.DrawImage (ScreenBuffer, 0,0);
			
			bScreenBufferChanged = false;
			AllowPaint = false;
		}
		
		/// <summary>
		/// Clears to black only on the first paint; later paints rely on the buffer covering the
		/// whole control.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
			if (!cleared)
			{
				e.Graphics.Clear(Color.Black);
				cleared = true;
			}
		}
		
		/// <summary>
		/// Records the press time and position that OnMouseUp uses to tell a tap from a flick.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{	
			if (!moverTimer.Enabled)
			{
				moverTimer.Enabled = true;
			}
			
			ApprovedClick = false;
			
			startClickTicks = System.Environment.TickCount;
			startClickX = e.X; StartClickY = e.Y;
			startYDragging = e.Y;
			
			isDown = true;
		}

		/// <summary>
		/// Drag offsets add up until the mover applies them, and their direction goes into
		/// YDirection.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			if (!isDown) return;
			isMoving = true;
			base.OnMouseMove(e);

			// Small moves are counted. On the fourth small move in a row the counter goes from -1
			// through 0, 1 and 2 to 3, and the reference point moves to the pointer.
			if (Math.Abs(startYDragging - e.Y) < YChangeForStop)
			{
				yMovementTooSmall ++;
				if (yMovementTooSmall >= 3)
				{//second attempt last moving was too small
					yMovementTooSmall = -1; //ready for next
					startYDragging = e.Y;
				}
			
			}
			else 
			{
				yMovementTooSmall = -1;
			}

			// Because && binds tighter than ||, a stopped list needs more than YChangeForStop
			// pixels of drag, while a moving list follows every pixel.
			if (Stop && Math.Abs (e.Y - startYDragging) > YChangeForStop || !Stop)
			{
				if (e.Y > startYDragging)
				{//down
					
					if (lastDraggingUpdated)
						mouseDownYOff = e.Y - startYDragging;
					else 
						mouseDownYOff = mouseDownYOff + (e.Y - startYDragging);

					lastDraggingUpdated = false;
					startYDragging = e.Y;
					
					mouseDownYdir = DIRECTION_DOWN;

					if (TopSpring.inSpring(false))
					{
						// An engaged top spring halves the drag offset, so the list moves half as
						// far.
						mouseDownYOff = mouseDownYOff / 2;
					}

					YDirection = mouseDownYdir;
					
						_stop = false;

				}
				else
				{//up
					if (e.Y < startYDragging)
					{
						if (lastDraggingUpdated)
							mouseDownYOff = startYDragging - e.Y;
						else 
							mouseDownYOff = mouseDownYOff + (startYDragging - e.Y);
					
						lastDraggingUpdated = false;
						startYDragging = e.Y;
		
						mouseDownYdir = DIRECTION_UP;
						
						YDirection = mouseDownYdir;
						
						_stop = false;

					}
				}
			}
		}
	
		/// <summary>
		/// The distance is measured from the press point, not from the last drag point.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			isDown = false;
			mouseDownYOff = 0;

			double clickTicks = System.Environment.TickCount - startClickTicks;
			
			fingerJustGotUp = true;
		
			//calculate at wich distance did the finger move
			//on Y axis
			int distance = Math.Abs (startYDragging - e.Y);
			
			if (e.Y > StartClickY)
			{
				distance = e.Y - StartClickY;
				YDirection = DIRECTION_DOWN;
			}
			else
			{
				distance = StartClickY - e.Y;
				YDirection = DIRECTION_UP;
			}
			
			// A click needs every one of these: no spring engaged, zero speed, a press of 50 to
			// 400 ms, clicks allowed and a move of at most YChangeForStop. Any other release
			// becomes a flick.
			if ((TopSpring.inSpring(false) == false && BottomSpring.inSpring(true) == false) && !inDblClk)
			{
				//throw the _LabelList around
				if (Speed == 0 && clickTicks > mouseClickTicks && clickTicks < mouseClickTicksMax && allowClicks == true && distance <= YChangeForStop)
				{
					mouseLastClick = new Point (e.X, e.Y);
					LastClickedItem = getClickedItem(e);
					
					if (LastClickedItem != null)
					{
						ApprovedClick = true;
						OnClick(e);
					}
				}
				else
				{
					int speedPeriodMs = 100;

					// Flick speed is set only while the current speed is under 200.
					if (Speed < 200)
					{
						// Flick speed is pixels per 100 ms; 60 pixels in 150 ms gives 40. It is
						// set only while Speed is under 200. A tap within one tick counts as 1 ms.
						Speed = ((distance) * (speedPeriodMs) / Math.Max(1, clickTicks));
					}
				}
			}
			
			// A nearly still release held past ignoreTicks stops the list, even right after a
			// flick speed was set.
			if (distance < YChangeForStop && clickTicks > ignoreTicks)
			{
				Speed = 0;
			}
			
			if (TopSpring.inSpring(false) == true || BottomSpring.inSpring(true) == true)
			{
				distance = 0;
			}
			
			inDblClk = false;
			
			// The mover may turn clicks off again on its next tick if the list is still moving.
			allowClicks = true;
		}

		/// <summary>
		/// Only clicks approved in OnMouseUp reach the handlers. The timer is paused while they
		/// run.
		/// </summary>
		protected override void OnClick(EventArgs e)
		{
			if (!ApprovedClick) return;
			ApprovedClick = false;
			
			moverTimer.Enabled = false;
			
			base.OnClick(e);
			
			// A handler may have disposed the list; its timer stays off then.
			moverTimer.Enabled = !IsDisposed;

		}

		
		/// <summary>
		/// Hit-tests the bounds each item stored when it was last drawn. The search stops at the
		/// first item whose top lies below the control.
		/// </summary>
		public _listItem getClickedItem (MouseEventArgs e)
		{
			Point p = new Point (e.X, e.Y);
			
			for (int i = firstItemShown; i <= lastItemShown; ++i)
			{	
				if (i < Items.Count && i >= 0 && Items[i].BoundsLastDisplayed.Contains (p) && Items[i].BoundsLastDisplayed.Top < Height)
				{
					return Items[i];
				}
				else if (i < Items.Count && i >= 0 && Items[i].BoundsLastDisplayed.Top > Height)
				{
					return null;
				}
			}
			return null;
		}

		public void Add (_listItem item)
		{
			try
			{
				Items.Add(item);
				hardRefresh();
			}
			catch (Exception e)
			{
				
				throw new Exception ("Add failed, error: " + e.Message);
			}
		}

		/// <summary>
		/// An index equal to itemsCount passes the first check but then fails the inner check. Each
		/// failure is rethrown as a plain Exception carrying the inner message.
		/// </summary>
		public void InsertAt (_listItem item, int index)
		{
			if (index < 0 || index > itemsCount) 
				throw new Exception ("Index out of range");
			
			try
			{
				if (Items == null)
					throw new Exception ("No items, cannot insert at");

				if (index >= 0 && index < itemsCount)
				{
					Items.Insert(index, item);
					hardRefresh();
				}
				else
				{
					throw new Exception ("Index out of range, cannot InsertAt");
				}
			}
			catch (Exception e)
			{
				throw new Exception ("InsertAt failed, error: " + e.Message);
			}
		}

		public void RemoveAt (int index)
		{
			if (index < 0 || index >= itemsCount) 
			{
				throw new Exception ("Index out of range, cannot RemoveAt");
			}

			try
			{
				if (Items == null)
					throw new Exception ("No items, cannot RemoveAt");
				if (index >= 0 && index < itemsCount)
				{
					Items.RemoveAt(index);
					hardRefresh();
				}
				else
				{
					throw new Exception ("Index out of range, cannot RemoveAt");
				}
			}
			catch (Exception e)
			{
				throw new Exception ("RemoveAt failed, error: " + e.Message);
			}
		}

		/// <summary>
		/// Flags the buffer for a full redraw and then paints at once through Refresh.
		/// </summary>
		public void MyRefresh ()
		{
			
			
			bScreenBufferChanged = true;
			Refresh();
		}
		
		public override void Refresh()
		{
			AllowPaint = true;
			base.Refresh();
			AllowPaint = false;
		}
		
		public void hardRefresh()
		{
			try
			{
				AllowPaint = true;
				MyRefresh ();
				AllowPaint = false;
			}
			catch (Exception e)
			{
				throw new Exception ("List MyRefresh failed, error: " + e.Message);
			}
		}

		public void Remove (_listItem item)
		{	
			if (Items != null && !Items.Contains (item)) 
				throw new Exception ("Item not found");
			
			try
			{
				if (Items == null)
					throw new Exception ("No items, cannot Remove");
				if (Items.Contains (item))
				{
					Items.Remove(item);
					hardRefresh();
				}
				else
				{
					throw new Exception ("Item not found, cannot remove");
				}
			}
			catch (Exception e)
			{
				throw new Exception ("Remove failed, error:" + e.Message);
			}
		}
		
		
		public bool Contains (_listItem item)
		{
			try
			{
				if (Items == null) return false;
				return Items.Contains (item);
			}
			catch (Exception e )
			{
				throw new Exception ("Contains failed, error: " + e.Message);
			}
		}
		
		/// <summary>
		/// Moves the index up until the items below it fill the screen. With 20 items and 6 fitting
		/// on screen, jumpTo(18) ends at index 14, so FirstPixel becomes -560 with 40-pixel items.
		/// </summary>
		public void jumpTo (int index)
		{
			if (index < 0 || index >= itemsCount) 
			{
				throw new Exception ("Index out of range, cannot Jump");
			}

			try
			{
				//try to fill the screen with the items above
				while (index > 0 && itemsCount - index < getHeight / ItemHeight)
				{
					index--;
					
					if (index == 0) 
						break;
				}

				FirstPixel = -index * ItemHeight;
				MyRefresh();
			}
			catch (Exception e)
			{
				throw new Exception ("Jump failed, , error: " + e.Message);
			}
		}
		 
		/// <summary>
		/// Dispose also calls this method, so its redraw runs while the control is being torn down.
		/// </summary>
		public void ClearAllItems ()
		{
			try
			{
				Items.Clear();
				hardRefresh();
			}
			catch (Exception e)
			{
				throw new Exception ("ClearAllItems failed, error: " + e.Message);
			}
		}
	}
}
