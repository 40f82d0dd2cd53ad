using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Gradient
{
	/// <summary>
	/// Summary description for Gradient.
	/// </summary>
	// ======================================================================
	// This is the control you'll be using
	// ======================================================================
	public class GLabel : Label
	{
		// our two colors that we'll use to construct the
		// gradient brush
		private Color cLeft;
		private Color cRight;
		
		// use some properties here to allow the dynamic
		// setting of the colors, if needed
		public Color BeginColor
		{
			get { return cLeft;  }
			// Setting a colour does not repaint; callers must call Refresh afterwards, as
			// MidiHandler does.
			set { cLeft = value; }
		}

		public Color EndColor
		{
			get { return cRight; }
			set { cRight = value; }
		}

		// ========================================
		// CTor
		// ========================================
		public GLabel()
		{
			// default colors -- adjust to
			// suit whatever your form colors would be
			cLeft  = SystemColors.ActiveCaption;
			cRight = SystemColors.Control;
		}

		// ========================================
		// OnPaint handler
		// ========================================
		protected override void OnPaint(PaintEventArgs e)
		{
			// The gradient runs horizontally across the full width, so BeginColor shows at the
			// left edge and EndColor at the right; a zero-width label gives identical start and
			// end points.
			LinearGradientBrush brush 
				= new LinearGradientBrush( 
					new Point(0,0),							// starting point of gradient
					new Point(this.Width, 0),				// ending point of gradient
					cLeft,									// beginning color
					cRight);								// ending color
			
			// create a rectangle the size of the buttons
			// surface area
			Rectangle r = new Rectangle(0,0,Width,Height);

			// and fill it with our gradient
			e.Graphics.FillRectangle(brush,r);
			brush.Dispose();

			// ---------------------------------
			// create a brush for the text
			// ---------------------------------
			SolidBrush brushString = new SolidBrush(this.ForeColor);

			// ---------------------------------
			// creat a StringFormat and set it's
			// Alignment property to StringAlignment.Center
			// This will center or text message along the
			// X axis of the button
			// ---------------------------------
			StringFormat strFormat = new System.Drawing.StringFormat();
			// Only horizontal centring is set here; vertical centring comes from the rectangle's
			// top offset below.
			strFormat.Alignment = StringAlignment.Center;
            
			// Create a rectangle that is the size of the buttons
			// surface area
			RectangleF rectS = new RectangleF(0,Height/2-this.Font.Height/2,Width,Height);

			// draw the text onto the control
			e.Graphics.DrawString(this.Text,this.Font,brushString,rectS,strFormat);
			brushString.Dispose();
			strFormat.Dispose();
		}
	}
}
