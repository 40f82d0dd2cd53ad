/*
 * Provides a Windows Forms control in which pressing and dragging the mouse moves a square marker
 * over a bordered area, turning its position into integer X and Y values between set minimums and
 * maximums, with Y growing upward. SetRanges derives the reachable pixel span from size, border
 * and marker size. ValuesFromPixels maps a marker position to values and PixelsFromValues maps
 * values back, and both rely on SetRanges having run first. Value changes, presses, releases and
 * wheel turns are reported through events, the wheel as a step of one in MouseWheelEventArgs. A
 * designer class hides unused inherited properties from the property grid.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace XY_Controller
{
	/// <summary>
	/// The toolbox attributes list the control in the designer toolbox, and the Designer attribute
	/// attaches XYControllerDesigner to trim its property list.
	/// </summary>
	[ToolboxBitmap(typeof(XYController))]
	[ToolboxItem(true)]
	[Designer(typeof(XYControllerDesigner))]
	public class XYController : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Raised both when XValue is set and when a press or drag changes X; handlers run before
		/// the repaint.
		/// </summary>
		[Description("Occurs when the X changes"), Category("Action")]
		public event EventHandler XValueChanged;
		[Description("Occurs when the Y changes"), Category("Action")]
		public event EventHandler YValueChanged;
		[Category("Action"), Description("Occurs when mouse down")]
		public event EventHandler GridMouseDown;
		[Category("Action"), Description("Occurs when mouse up")]
		public event EventHandler GridMouseUp;
		/// <summary>
		/// Reports each wheel message as a step of -1 or +1 instead of the raw delta; the control
		/// itself changes no value on the wheel.
		/// </summary>
		[Description("Occurs when wheel moves"), Category("Action")]
		public event MouseWheelEventHandler XYMouseWheel;

		private int xValue, yValue;
		/// <summary>
		/// xRange and yRange are cached by SetRanges as max minus min and are stale until it runs.
		/// </summary>
		private int xMin, xMax, xRange;
		private int yMin, yMax, yRange;
		private int borderWidth;
		private Color borderColor;
		private Color activeColor;
		private bool gridEnabled;
		private Color gridColor;
		private int gridInterval;
		/// <summary>
		/// Center of the marker in client pixels; Y is flipped so a larger yValue sits nearer the
		/// top.
		/// </summary>
		private int xPixel, yPixel;
		/// <summary>
		/// Largest pixel coordinate the marker center may take on each axis: Width or Height minus
		/// offset.
		/// </summary>
		private int xPixelRange, yPixelRange;
		/// <summary>
		/// Smallest pixel coordinate the marker center may take: border width plus half the locator
		/// size.
		/// </summary>
		private int offset;
		/// <summary>
		/// True between a press and the next release; it enables dragging in OnMouseMove and picks
		/// the active color for the marker.
		/// </summary>
		private bool theMouseDown;

		private int locatorSize;
		private int halfLocator;

		#region Constructor

		public XYController()
		{
			// initialize member variables			
			xValue = 0;
			yValue = 0;
			xMin = 0;
			xMax = 100;
			xRange = 100;
			yMin = 0;
			yMax = 100;
			yRange = 100;
			// The property is set here, not the field; SetRanges below runs again once the locator
			// size is set.
			BorderWidth = 4;
			locatorSize = 10;
			borderColor = Color.Navy;
			activeColor = Color.RoyalBlue;
			gridColor = Color.Azure;
			gridInterval = 10;
			gridEnabled = false;
		   
			BackColor = Color.Azure;
			// The marker starts at the top-left pixel until OnCreateControl maps the initial
			// values.
			xPixel = 0;
			yPixel = 0;
			offset = 0;
			theMouseDown = false;

			SetRanges();

			// set some control styles
			this.SetStyle(ControlStyles.UserPaint, true);
			// Together with UserPaint and double buffering, this routes all drawing through
			// OnPaint into an off-screen buffer, which avoids flicker while dragging.
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.DoubleBuffer, true);
		}

		#endregion

		#region Properties

		[Bindable(true), Category("Appearance"), DefaultValue(false),
		DescriptionAttribute("Grid Enabled")]		
		public bool GridEnabled
		{
			get
			{
				return gridEnabled;
			}
			set
			{
				gridEnabled = value;					
				Invalidate();
			}
		}

		[Bindable(true), Category("Appearance"), DescriptionAttribute("Grid Color")]
		public Color GridColor
		{
			get
			{
				return gridColor;
			}
			set
			{
				gridColor = value;					
				Invalidate();
			}
		}

		[Bindable(true), Category("Appearance"), DefaultValue(10),
		DescriptionAttribute("Grid Interval")]		
		public int GridInterval
		{
			get
			{
				return gridInterval;
			}
			set
			{
				gridInterval = value;					
				Invalidate();
			}
		}

		/// <summary>
		/// Setting this does not repaint, so the marker color changes only on the next paint; it
		/// also starts or stops drag tracking.
		/// </summary>
		public bool TheMouseDown
		{
			set 
			{
				theMouseDown = value;
			}
			get 
			{
				return theMouseDown;
			}
		}

		[Bindable(true), Category("Behavior"), DefaultValue(0),
		Description("Current X Value")]		
		public int XValue
		{
			get
			{
				return xValue;
			}
			set
			{
				// Only a real change runs. The pixel position is recomputed first, so
				// XValueChanged handlers and the repaint see the new marker. The value is not
				// checked against XMin or XMax.
				if( xValue != value )
				{
					xValue = value;
					PixelsFromValues();
					if( XValueChanged != null )
					{
						XValueChanged(this, new EventArgs());
					}
					Invalidate();
				}
			}
		}

		[Bindable(true), Category("Behavior"), DefaultValue(0),
		Description("CurrentY Value")]		
		public int YValue
		{
			get
			{
				return yValue;
			}
			set
			{
				// Same order as XValue; values outside YMin to YMax are not rejected.
				if( yValue != value )
				{
					yValue = value;
					PixelsFromValues();
					if( YValueChanged != null )
					{
						YValueChanged(this, new EventArgs());
					}
					Invalidate();
				}
			}
		}

		[Bindable(true), Category("Behavior"), DefaultValue(0),
		Description("Miniumu X Value")]		
		public int XMin
		{
			get
			{
				return xMin;
			}
			set
			{
				// Changing a bound recomputes the cached range but neither moves the marker nor
				// adjusts the current value.
				if( xMin != value )
				{
					xMin = value;
					SetRanges();
					Invalidate();
				}
			}
		}

		[Bindable(true), Category("Behavior"), DefaultValue(100),
		Description("Maximum X Value")]		
		public int XMax
		{
			get
			{
				return xMax;
			}
			set
			{
				if( xMax != value )
				{
					xMax = value;
					SetRanges();
					Invalidate();
				}
			}
		}

		[Bindable(true), Category("Behavior"), DefaultValue(0),
		Description("Miniumu Y Value")]		
		public int YMin
		{
			get
			{
				return yMin;
			}
			set
			{
				if( yMin != value )
				{
					yMin = value;
					SetRanges();
					Invalidate();
				}
			}
		}

		[Bindable(true), Category("Behavior"), DefaultValue(100),
		Description("Maximum Y Value")]		
		public int YMax
		{
			get
			{
				return yMax;
			}
			set
			{
				if( yMax != value )
				{
					yMax = value;
					SetRanges();
					Invalidate();
				}
			}
		}

		[Bindable(true), Category("Appearance"), DefaultValue(4),
		Description("Border Width")]		
		public int BorderWidth
		{
			get
			{
				return borderWidth;
			}
			set
			{
				// Border width feeds offset, so a change shrinks or grows the area the marker can
				// reach.
				if( borderWidth != value )
				{
					borderWidth = value;
					SetRanges();
					Invalidate();
				}
			}
		}

		[Bindable(true), Category("Appearance"), DefaultValue(10),
		Description("Locator Diameter")]		
		public int LocatorSize
		{
			get
			{
				return locatorSize;
			}
			set
			{
				// Only half the size, by integer division, enters offset, so an odd size loses a
				// pixel: 11 gives halfLocator 5.
				if( locatorSize != value )
				{
					locatorSize = value;
					SetRanges();
					Invalidate();
				}
			}
		}

		[Bindable(true), Category("Appearance"), DefaultValue(0),
		Description("Border Color")]		
		public Color BorderColor
		{
			get
			{
				return borderColor;
			}
			set
			{
				if( borderColor != value )
				{
					borderColor = value;
					Invalidate();
				}
			}
		}

		[Bindable(true), Category("Appearance"), DefaultValue(0),
		Description("Active Locator Color")]		
		public Color ActiveColor
		{
			get
			{
				return activeColor;
			}
			set
			{
				if( activeColor != value )
				{
					activeColor = value;
					Invalidate();
				}
			}
		}
		#endregion

		#region Overrides

		protected override void OnPaint(PaintEventArgs e)
		{
			// Drawing order is grid, then border, then marker, so the marker paints over both.
			base.OnPaint (e);

			if( gridEnabled == true )
			{
				// draw the grid

				int tempI = gridInterval;
				int d = 0; 
				float f = 0.0f; 
				Point p1 = new Point(0,0);
				Point p2 = new Point(0,0);
				Pen gp = new Pen(gridColor,1.0f);

				// Horizontal lines start at half the border width and run to the right edge.
				p1.X = borderWidth / 2;
				p2.X = Width;
				do
				{
					// The grid maps each interval over the full pixel range and flips it as
					// PixelsFromValues does. The do/while always draws at least one
					// line even when gridInterval is at least yMax, and a gridInterval of zero or
					// less never ends the loop.
					f = (float)tempI / (float)yRange;
					// For a 100 by 100 control with border 4 and locator 10 (offset 9, yPixelRange
					// 91), tempI 10 gives d = 9, then 14, then |14-91|+9 = 86.
					d = Convert.ToInt32( f * yPixelRange ); 
					d = Math.Max( d, offset) + halfLocator;
					d = Math.Abs( d - yPixelRange ) + offset;
					p1.Y = d;
					p2.Y = d;

					e.Graphics.DrawLine(gp,p1,p2);

					tempI += gridInterval;
				} while (tempI < yMax); 

				p1.Y = borderWidth / 2;
				p2.Y = Height;
				tempI = gridInterval;

				do
				{
					// Vertical lines use the same mapping without the flip: in the 100 by 100
					// example, tempI 10 gives x = 9 + 5 = 14.
					f = (float)tempI / (float)xRange;
					d = Convert.ToInt32( f * xPixelRange ); 
					d = Math.Max( d, offset ) + halfLocator;				
					p1.X = d;
					p2.X = d;

					e.Graphics.DrawLine(gp,p1,p2);

					tempI += gridInterval;
				} while (tempI < xMax);      
				gp.Dispose();
			}

			if( borderWidth != 0 )
			{
				// draw boder
				
				Pen p = new Pen(borderColor, (float)BorderWidth);
				// A pen is centered on its path, so insetting the rectangle by half the pen width
				// puts the border's outer edge on the control's edges.
				e.Graphics.DrawRectangle
					( p,
					BorderWidth / 2, BorderWidth /2,
					Width-BorderWidth, Height-BorderWidth);
				p.Dispose();
			}

			if( theMouseDown == true )
			{
				// The marker is a square of side locatorSize centered on the pixel position,
				// outlined with a pen half as wide. It uses the active color while pressed and the
				// border color otherwise.
				Pen p2 = new Pen(activeColor, (float)(locatorSize/2) );
				e.Graphics.DrawRectangle(p2, 
					xPixel-halfLocator, yPixel-halfLocator,
					locatorSize,locatorSize);    
				p2.Dispose();
			}
			else
			{
				Pen p3 = new Pen(borderColor, (float)(locatorSize/2) );
				e.Graphics.DrawRectangle(p3,
					xPixel-halfLocator, yPixel-halfLocator,
					locatorSize,locatorSize);    
				p3.Dispose();
			}
		}



		protected override void OnResize(EventArgs e)
		{
			base.OnResize (e);
			// Only the mapping is refreshed; xPixel and yPixel keep their old values until a value
			// setter or the mouse recomputes them.
			SetRanges();
			Invalidate();			
		}

		/// <summary>
		/// Must run after any change to size, border, locator size or min/max.
		/// </summary>
		protected void SetRanges()
		{
			// recompute the ranges for mapping
			halfLocator = locatorSize / 2;
			// Example: a 100 by 100 control with border 4 and locator 10 gives halfLocator 5,
			// offset 9 and pixel ranges 91, so the marker center stays within 9 to 91 on both
			// axes.
			offset = BorderWidth + halfLocator;
			xPixelRange = Width - offset;
			yPixelRange = Height - offset;        
			xRange = xMax - xMin;
			yRange = yMax - yMin;
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			// The base class is always notified; moves change the marker only while a press is in
			// progress.
			base.OnMouseMove (e);            
			if( theMouseDown == true )
			{
				bool newValue = false;

				// Comparing with the raw e.X means a cursor beyond the reachable area counts as a
				// change on every move; the values then stay put and no events fire, but the
				// control still repaints.
				if( xPixel != e.X )
				{
					// While dragging, the cursor can leave the control, so each coordinate is
					// clamped to offset through the pixel range before mapping.
					xPixel = Math.Max( Math.Min(xPixelRange, e.X),offset ); 
					newValue = true;
				}

				if( yPixel != e.Y )
				{
					yPixel = Math.Max( Math.Min(yPixelRange, e.Y),offset ); 
					newValue = true;
				}

				if( newValue == true )
				{
					ValuesFromPixels();
					Invalidate();
				}
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			// Any release ends the press, and GridMouseUp fires before the repaint that returns
			// the marker to the border color.
			theMouseDown = false;
			if( GridMouseUp != null )
			{
				GridMouseUp(this,new EventArgs() );
			}
			Invalidate();
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown (e);
			// Any mouse button starts a press; value change events from ValuesFromPixels fire
			// before GridMouseDown.
			theMouseDown = true;
			// set xPixel and yPixel and then the xValue and yValue
			xPixel = Math.Max( Math.Min(xPixelRange, e.X),offset ); 
			yPixel = Math.Max( Math.Min(yPixelRange, e.Y),offset ); 
			ValuesFromPixels();
			if( GridMouseDown != null )
			{
				GridMouseDown(this,new EventArgs() );
			}
			// This reuses the drag path. Because xPixel and yPixel were just set from the same
			// point, the move handler finds no change unless clamping altered them, so the press
			// repaints here.
			this.OnMouseMove(e);
			Invalidate();
		}

		protected void PixelsFromValues()
		{
			// The inverse of ValuesFromPixels: the value's share of its range is laid over the span
			// from offset to the pixel range, and the result is clamped to offset before the flip,
			// so the top pixel is never above offset. Example: yValue 50, yRange 100, yPixelRange 86,
			// offset 14 gives 36+14 = 50, flipped to |50-86|+offset = 36+14 = 50.
			float f = (float)(yValue - yMin) / (float)yRange;            
			yPixel = Convert.ToInt32( f * (yPixelRange - offset) ) + offset;
			yPixel = Math.Max( yPixel, offset ); 
			yPixel = Math.Abs(yPixel - yPixelRange) + offset;

			// X uses the same scaling without the flip. On either axis a zero range makes f
			// infinite or NaN, and Convert.ToInt32 then throws OverflowException.
			f = (float)(xValue - xMin) / (float)xRange;
			xPixel = Convert.ToInt32( f * (xPixelRange - offset) ) + offset;
			xPixel = Math.Max( xPixel, offset );
		}

		protected void ValuesFromPixels()
		{
			float f = 0;
			int tempX = 0;
			int tempY = 0;

			// Y is measured up from the bottom of the span. Example: pixel ranges 91 and offset 9
			// give a span of 82, and yPixel 50 yields |50-91| = 41, f 0.5 and yValue 50 for 0 to
			// 100, while yPixel 9 yields yMax.
			int offsetYPixel = Math.Abs( yPixel - yPixelRange );
			// The span is Height minus twice offset; when it is zero, f becomes infinite or NaN
			// and Convert.ToInt32 throws OverflowException.
			int diff = (yPixelRange) - offset;
			f = (float)offsetYPixel / (float)diff;                
			// Convert.ToInt32 rounds to the nearest integer, with ties going to the even neighbor.
			tempY = Convert.ToInt32( f * yRange ) + YMin;

			int offsetXPixel = xPixel - offset;
			diff = ( xPixelRange ) - offset;
			f = (float)offsetXPixel / (float)diff;
			tempX = Convert.ToInt32( f * xRange ) + XMin;

			// The fields are written directly rather than through XValue and YValue, so the marker
			// keeps the exact dragged pixel instead of being re-snapped by PixelsFromValues. X is
			// reported before Y, each only when it changed.
			if( tempX != xValue )
			{
				xValue = tempX;
				if( XValueChanged != null )
				{
					XValueChanged(this, new EventArgs());
				}
			}
			if( tempY != yValue )
			{
				yValue = tempY;
				if( YValueChanged != null )
				{
					YValueChanged(this, new EventArgs());
				}
			}      
		}

		protected override void OnCreateControl()
		{
			base.OnCreateControl ();
			// By now the control has its real size, so the ranges are recomputed and the initial
			// values become a marker position before the first paint.
			SetRanges();
			PixelsFromValues();
		}   

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel (e);
			if( XYMouseWheel != null )
			{
				int val;
				// A positive delta becomes -1; any other delta, zero included, becomes +1. The
				// event args are built only when a handler is attached.
				if( e.Delta > 0 )
				{
					val = -1;
				}
				else
				{
					val = 1;
				}
				MouseWheelEventArgs e1 = new MouseWheelEventArgs(val);
				XYMouseWheel(this,e1);
			}
		}

		#endregion
	}

	/// <summary>
	/// Carries the wheel step from OnMouseWheel; handlers may overwrite it, but the control never
	/// reads it back.
	/// </summary>
	public class MouseWheelEventArgs : EventArgs
	{
		private int theValue;

		public int TheValue
		{
			set 
			{
				theValue = value;
			}
			get 
			{
				return theValue;
			}
		}

		public MouseWheelEventArgs(int v)
		{
			theValue = v;
		}
	}

	/// <summary>
	/// Strips inherited properties this control does not use from the design-time property grid.
	/// </summary>
	public class XYControllerDesigner : ScrollableControlDesigner
	{
		public XYControllerDesigner()
		{
		}

		protected override void PreFilterProperties(IDictionary properties)
		{
			// The base call fills the dictionary first, so the removals act on the full property
			// set.
			base.PreFilterProperties(properties);
			properties.Remove("BackgroundImage");
			properties.Remove("Font");		   
			properties.Remove("ForeColor");
			properties.Remove("RightToLeft");
			properties.Remove("AllowDrop");
			properties.Remove("ContextMenu");
			properties.Remove("ImeMode");
			properties.Remove("AutoScroll");
			properties.Remove("AutoScrollMargin");
			properties.Remove("AutoScrollMinSize");
			properties.Remove("DockPadding");			
		}
	}

	/// <summary>
	/// Signature of XYMouseWheel, which receives the step in MouseWheelEventArgs.
	/// </summary>
	public delegate void MouseWheelEventHandler(object sender, MouseWheelEventArgs e);
}
