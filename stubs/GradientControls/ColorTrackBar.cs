// Stand-in for the outside colour track bar control: a bar with a tracker painted with
// System.Drawing. Value is kept within Minimum..Maximum (a value set outside is clamped). Pressing
// the left button on the bar and dragging moves the tracker under the pointer, changes Value and
// raises Scroll. MaximumValueSide Poles.Left puts Maximum at the left end, Poles.Right at
// the right end. CornerStyles.Angled cuts the corners of the bar and the tracker.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace GradientControls
{
	public enum Orientations
	{
		Horizontal
	}

	public enum CornerStyles
	{
		Square,
		Angled
	}

	public enum Poles
	{
		Left,
		Right
	}

	public class ColorTrackBar : Control
	{
		public delegate void ScrollEventHandler(object sender, EventArgs e);
		public event ScrollEventHandler Scroll;

		private int minimum = 0;
		private int maximum = 100;
		private int current = 0;
		private bool dragging;

		public ColorTrackBar()
		{
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer | ControlStyles.ResizeRedraw, true);
			BarColor = Color.AliceBlue;
			BarBorderColor = Color.Black;
			TrackerColor = Color.DeepSkyBlue;
			TrackerBorderColor = Color.Navy;
			TrackerSize = 10;
			MaximumValueSide = Poles.Right;
		}

		public Color BarColor { get; set; }
		public Color BarBorderColor { get; set; }
		public Color TrackerColor { get; set; }
		public Color TrackerBorderColor { get; set; }
		public int TrackerSize { get; set; }
		public Orientations BarOrientation { get; set; }
		public CornerStyles ControlCornerStyle { get; set; }
		public Poles MaximumValueSide { get; set; }

		public int Minimum
		{
			get { return minimum; }
			set { minimum = value; Value = current; }
		}

		public int Maximum
		{
			get { return maximum; }
			set { maximum = value; Value = current; }
		}

		public int Value
		{
			get { return current; }
			set
			{
				current = Math.Max(minimum, Math.Min(maximum, value));
				Invalidate();
			}
		}

		// Room the tracker travels along the bar, in pixels.
		private int Travel
		{
			get { return Math.Max(1, Width - TrackerSize); }
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (e.Button == MouseButtons.Left)
			{
				dragging = true;
				Drag(e);
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (dragging)
			{
				Drag(e);
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			dragging = false;
			base.OnMouseUp(e);
		}

		private void Drag(MouseEventArgs e)
		{
			double f = (e.X - TrackerSize / 2) / (double)Travel;
			f = Math.Max(0, Math.Min(1, f));
			if (MaximumValueSide == Poles.Left)
			{
				f = 1 - f;
			}
			int v = minimum + (int)Math.Round(f * (maximum - minimum));
			if (v != current)
			{
				Value = v;
				if (Scroll != null)
				{
					Scroll(this, EventArgs.Empty);
				}
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			double f = maximum > minimum ? (current - minimum) / (double)(maximum - minimum) : 0;
			if (MaximumValueSide == Poles.Left)
			{
				f = 1 - f;
			}
			int pos = (int)Math.Round(f * Travel);
			Rectangle bar = new Rectangle(TrackerSize / 2, Height / 3, Width - TrackerSize, Height - 2 * (Height / 3));
			Rectangle tracker = new Rectangle(pos, 0, TrackerSize, Height);
			Draw(g, bar, BarColor, BarBorderColor);
			Draw(g, tracker, TrackerColor, TrackerBorderColor);
		}

		private void Draw(Graphics g, Rectangle r, Color fill, Color border)
		{
			r.Width--;
			r.Height--;
			using (GraphicsPath path = new GraphicsPath())
			{
				int c = ControlCornerStyle == CornerStyles.Angled ? Math.Min(3, Math.Min(r.Width, r.Height) / 3) : 0;
				path.AddPolygon(new Point[] {
					new Point(r.Left + c, r.Top), new Point(r.Right - c, r.Top), new Point(r.Right, r.Top + c), new Point(r.Right, r.Bottom - c),
					new Point(r.Right - c, r.Bottom), new Point(r.Left + c, r.Bottom), new Point(r.Left, r.Bottom - c), new Point(r.Left, r.Top + c) });
				using (Brush b = new SolidBrush(fill))
				{
					g.FillPath(b, path);
				}
				using (Pen p = new Pen(border))
				{
					g.DrawPath(p, path);
				}
			}
		}
	}
}
