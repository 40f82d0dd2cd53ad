// Stand-in for the outside range bar control: a bar spanning TotalMinimum..TotalMaximum with a
// scale of DivisionNum divisions (ticks above the bar) and two marks for
// RangeMinimum and RangeMaximum, the part between them filled with InnerColor. The user drags the
// mark nearer the pointer (keeping the pointer's offset from it); it stays within the totals and
// does not pass the other mark, and RangeChanging is raised while it moves. The program's own
// settings of the properties are stored as given and raise nothing.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ZzzzRangeBar
{
	public enum RangeBarOrientation
	{
		Horizontal
	}

	public enum TopBottomOrientation
	{
		Top
	}

	public class RangeBar : Control
	{
		public delegate void RangeChangedEventHandler(object sender, EventArgs e);
		public event RangeChangedEventHandler RangeChanging;

		private int totalMinimum = 0;
		private int totalMaximum = 100;
		private int rangeMinimum = 0;
		private int rangeMaximum = 100;
		private int divisionNum = 10;
		private int dragged; // 0 none, 1 minimum mark, 2 maximum mark
		private int grab; // pointer offset from the dragged mark's centre

		public RangeBar()
		{
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer | ControlStyles.ResizeRedraw, true);
			HeightOfBar = 8;
			HeightOfMark = 12;
			HeightOfTick = 3;
			InnerColor = Color.DarkBlue;
		}

		public int TotalMinimum
		{
			get { return totalMinimum; }
			set { totalMinimum = value; Invalidate(); }
		}

		public int TotalMaximum
		{
			get { return totalMaximum; }
			set { totalMaximum = value; Invalidate(); }
		}

		public int RangeMinimum
		{
			get { return rangeMinimum; }
			set { rangeMinimum = value; Invalidate(); }
		}

		public int RangeMaximum
		{
			get { return rangeMaximum; }
			set { rangeMaximum = value; Invalidate(); }
		}

		public int DivisionNum
		{
			get { return divisionNum; }
			set { divisionNum = value; Invalidate(); }
		}

		public int HeightOfBar { get; set; }
		public int HeightOfMark { get; set; }
		public int HeightOfTick { get; set; }
		public Color InnerColor { get; set; }
		public RangeBarOrientation Orientation { get; set; }
		public TopBottomOrientation ScaleOrientation { get; set; }

		// Drawing is done along u, the x position on the bar.
		private int MarkWidth
		{
			get { return Math.Max(4, HeightOfMark * 2 / 3); }
		}

		private int ToU(int value)
		{
			int span = totalMaximum - totalMinimum;
			double f = span != 0 ? (value - totalMinimum) / (double)span : 0;
			f = Math.Max(0, Math.Min(1, f));
			return MarkWidth / 2 + (int)Math.Round(f * (Width - MarkWidth - 1));
		}

		private int FromU(int u)
		{
			double f = (u - MarkWidth / 2) / (double)Math.Max(1, Width - MarkWidth - 1);
			f = Math.Max(0, Math.Min(1, f));
			return totalMinimum + (int)Math.Round(f * (totalMaximum - totalMinimum));
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (e.Button != MouseButtons.Left)
			{
				return;
			}
			int u = e.X;
			int dMin = Math.Abs(u - ToU(rangeMinimum));
			int dMax = Math.Abs(u - ToU(rangeMaximum));
			dragged = dMin < dMax || (dMin == dMax && u < ToU(rangeMinimum)) ? 1 : 2;
			grab = u - ToU(dragged == 1 ? rangeMinimum : rangeMaximum);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (dragged != 0)
			{
				Drag(e);
			}
		}

		private void Drag(MouseEventArgs e)
		{
			int v = FromU(e.X - grab);
			if (dragged == 1)
			{
				v = Math.Min(v, rangeMaximum);
				if (v == rangeMinimum)
				{
					return;
				}
				rangeMinimum = v;
			}
			else
			{
				v = Math.Max(v, rangeMinimum);
				if (v == rangeMaximum)
				{
					return;
				}
				rangeMaximum = v;
			}
			Invalidate();
			if (RangeChanging != null)
			{
				RangeChanging(this, EventArgs.Empty);
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			dragged = 0;
			base.OnMouseUp(e);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			int mid = Height / 2;
			int uMin = ToU(rangeMinimum);
			int uMax = ToU(rangeMaximum);
			Rectangle bar = new Rectangle(ToU(totalMinimum), mid - HeightOfBar / 2, ToU(totalMaximum) - ToU(totalMinimum), HeightOfBar);
			g.FillRectangle(Brushes.White, bar);
			using (Brush inner = new SolidBrush(InnerColor))
			{
				g.FillRectangle(inner, Math.Min(uMin, uMax), bar.Y, Math.Abs(uMax - uMin), HeightOfBar);
			}
			g.DrawRectangle(Pens.Gray, bar);
			int tick = mid - HeightOfMark / 2 - 2 - HeightOfTick;
			for (int i = 0; i <= divisionNum; i++)
			{
				int u = bar.X + (divisionNum > 0 ? bar.Width * i / divisionNum : 0);
				g.DrawLine(Pens.Black, u, tick, u, tick + HeightOfTick);
			}
			foreach (int u in new int[] { uMin, uMax })
			{
				Rectangle mark = new Rectangle(u - MarkWidth / 2, mid - HeightOfMark / 2, MarkWidth, HeightOfMark);
				g.FillRectangle(Brushes.Silver, mark);
				g.DrawRectangle(Pens.Black, mark);
			}
		}
	}
}
