// Stand-in for the outside editors library's CheckEdit: a check box painted with System.Drawing.
// A left click toggles Checked (or, in a radio group, checks it) before MouseUp is raised. Checking
// a box whose Properties.RadioGroupIndex is set (0 or more) unchecks the boxes of the same parent
// that have the same index. The caption is drawn beside a box (or a circle for the Radio style);
// when PictureChecked / PictureUnchecked is set, that picture is drawn for the state instead.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Controls
{
	public enum CheckStyles
	{
		Standard,
		Radio,
		Style5,
		Style9,
		Style10,
		UltraFlat,
		UserDefined
	}

	public enum BorderStyles
	{
		NoBorder
	}
}

namespace DevExpress.XtraEditors
{
	public class CheckEdit : Control
	{
		public class CheckEditProperties : ISupportInitialize
		{
			private CheckEdit owner;

			public CheckEditProperties(CheckEdit owner)
			{
				this.owner = owner;
				Caption = "";
				AllowFocused = true;
				RadioGroupIndex = -1;
			}

			public string Caption { get; set; }
			public CheckStyles CheckStyle { get; set; }
			public BorderStyles BorderStyle { get; set; }
			public bool AllowFocused { get; set; }
			public Image PictureChecked { get; set; }
			public Image PictureUnchecked { get; set; }
			public int RadioGroupIndex { get; set; }

			public void BeginInit()
			{
			}

			public void EndInit()
			{
				owner.Invalidate();
			}
		}

		private bool isChecked;
		private CheckEditProperties properties;

		public event EventHandler CheckedChanged;

		public CheckEdit()
		{
			properties = new CheckEditProperties(this);
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer | ControlStyles.ResizeRedraw, true);
			SetStyle(ControlStyles.Selectable, false);
		}

		public CheckEditProperties Properties
		{
			get { return properties; }
		}

		public bool Checked
		{
			get { return isChecked; }
			set
			{
				if (value == isChecked)
				{
					return;
				}
				isChecked = value;
				if (isChecked && properties.RadioGroupIndex >= 0 && Parent != null)
				{
					foreach (Control c in Parent.Controls)
					{
						CheckEdit other = c as CheckEdit;
						if (other != null && other != this && other.properties.RadioGroupIndex == properties.RadioGroupIndex)
						{
							other.Checked = false;
						}
					}
				}
				Invalidate();
				if (CheckedChanged != null)
				{
					CheckedChanged(this, EventArgs.Empty);
				}
			}
		}

		public object EditValue
		{
			get { return isChecked; }
			set { Checked = value is bool && (bool)value; }
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (properties.AllowFocused)
			{
				Focus();
			}
			base.OnMouseDown(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left && ClientRectangle.Contains(e.X, e.Y))
			{
				Checked = properties.RadioGroupIndex >= 0 || !isChecked;
			}
			base.OnMouseUp(e);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			Image picture = isChecked ? properties.PictureChecked : properties.PictureUnchecked;
			Size glyph = picture != null ? picture.Size : new Size(13, 13);
			bool noCaption = properties.Caption.Length == 0;
			int x = noCaption ? (Width - glyph.Width) / 2 : 2;
			Rectangle r = new Rectangle(x, (Height - glyph.Height) / 2, glyph.Width, glyph.Height);
			if (picture != null)
			{
				// The pictures are placeholders here, so a frame marks the checked one.
				g.DrawImage(picture, r);
				if (isChecked)
				{
					g.DrawRectangle(Pens.Navy, r.X, r.Y, r.Width - 1, r.Height - 1);
				}
			}
			else if (properties.CheckStyle == CheckStyles.Radio)
			{
				g.FillEllipse(Brushes.White, r.X, r.Y, r.Width - 1, r.Height - 1);
				g.DrawEllipse(Pens.DimGray, r.X, r.Y, r.Width - 1, r.Height - 1);
				if (isChecked)
				{
					g.FillEllipse(Brushes.Black, r.X + 3, r.Y + 3, r.Width - 7, r.Height - 7);
				}
			}
			else
			{
				g.FillRectangle(Brushes.White, r.X, r.Y, r.Width - 1, r.Height - 1);
				g.DrawRectangle(Pens.DimGray, r.X, r.Y, r.Width - 1, r.Height - 1);
				if (isChecked)
				{
					using (Pen p = new Pen(Color.Black, 2))
					{
						g.DrawLines(p, new Point[] { new Point(r.X + 3, r.Y + 6), new Point(r.X + 5, r.Y + 9), new Point(r.X + 10, r.Y + 3) });
					}
				}
			}
			if (!noCaption)
			{
				using (Brush b = new SolidBrush(ForeColor))
				{
					StringFormat f = new StringFormat();
					f.LineAlignment = StringAlignment.Center;
					g.DrawString(properties.Caption, Font, b, new RectangleF(r.Right + 3, 0, Width - r.Right - 3, Height), f);
				}
			}
		}
	}
}
