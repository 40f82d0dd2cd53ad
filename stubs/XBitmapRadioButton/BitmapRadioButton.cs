// Stand-in for the outside XBitmapRadioButton library: a RadioButton (Checked, CheckedChanged,
// one checked among its siblings) that takes the look properties of the bitmap buttons. The
// look properties only hold their values, except BorderColor, which is drawn around the control.
using System.Drawing;
using System.Windows.Forms;

namespace XBitmapRadioButton
{
	public class BitmapRadioButton : RadioButton
	{
		private Color borderColor = Color.Empty;

		public Color BorderColor
		{
			get { return borderColor; }
			set { borderColor = value; Invalidate(); }
		}

		public bool FocusRectangleEnabled { get; set; }
		public Color ImageBorderColor { get; set; }
		public bool ImageBorderEnabled { get; set; }
		public bool ImageDropShadow { get; set; }
		public Image ImageFocused { get; set; }
		public Image ImageInactive { get; set; }
		public Image ImageMouseOver { get; set; }
		public Image ImageNormal { get; set; }
		public Image ImagePressed { get; set; }
		public Color InnerBorderColor { get; set; }
		public Color InnerBorderColor_Focus { get; set; }
		public Color InnerBorderColor_MouseOver { get; set; }
		public bool OffsetPressedContent { get; set; }
		public new int Padding { get; set; }
		public bool StretchImage { get; set; }
		public bool TextDropShadow { get; set; }

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (!borderColor.IsEmpty)
			{
				using (Pen p = new Pen(borderColor))
					e.Graphics.DrawRectangle(p, 0, 0, Width - 1, Height - 1);
			}
		}
	}
}
