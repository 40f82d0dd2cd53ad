/*
 * Owner-drawn push button that implements IButtonControl, so a form can use it as its accept or
 * cancel button. Mouse, enabled and focus events update the over and held flags. UpdateState turns
 * those flags into one BtnState and repaints only when the state changes. OnPaint draws from that
 * state in layers: a darkened pressed background, the state's image (placed by ImageAlign or
 * stretched), the text in the room left beside the image, then the inner and outer borders and an
 * optional focus rectangle. Every appearance setter goes through Set, which stores the value and
 * repaints.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;

namespace BitmapButton
{
	/// <summary>
	/// A push button painted from one image per state (BtnState), with its text and borders.
	/// Click fires on a left mouse-up inside after a press, on Enter, and on PerformClick;
	/// a DialogResult other than None is handed to the form, which closes a modal dialog.
	/// </summary>
	public class BitmapButton : Control, IButtonControl
	{
		/// <summary>
		/// Last state computed by UpdateState. OnPaint and StateImage read this rather than the
		/// flags, so it must be refreshed after every flag change.
		/// </summary>
		private BtnState state = BtnState.Normal;
		/// <summary>
		/// True while the pointer is inside the client area.
		/// </summary>
		private bool over;
		/// <summary>
		/// True from a left press on the enabled button until the left release. With the pointer
		/// held and dragged out, the button shows Normal; dragging back in shows Pushed again.
		/// </summary>
		private bool held;

		private Color borderColor = Color.Black;
		private Color innerBorderColor = Color.LightGray;
		private Color innerBorderColorFocus = Color.LightBlue;
		private Color innerBorderColorMouseOver = Color.DeepSkyBlue;
		private Color imageBorderColor = Color.Black;
		private bool focusRectangleEnabled;
		private bool imageBorderEnabled;
		private bool imageDropShadow;
		private bool textDropShadow;
		private bool offsetPressedContent;
		private bool stretchImage;
		/// <summary>
		/// Inset of the image area on every side. With the default 2, a 72x24 button leaves a 68x20
		/// area.
		/// </summary>
		private int padding = 2;
		private ContentAlignment imageAlign = ContentAlignment.MiddleCenter;
		private ContentAlignment textAlign = ContentAlignment.MiddleCenter;
		private Image image, imageNormal, imageMouseOver, imagePressed, imageInactive, imageFocused;

		public BitmapButton()
		{
			// Buffered painting avoids flicker. ResizeRedraw is needed because the whole layout
			// depends on Width and Height. Selectable lets Focus() and tabbing give the button
			// focus.
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer
				| ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
			// Click is raised here from the mouse-up, so the control's own click handling is off.
			SetStyle(ControlStyles.StandardClick | ControlStyles.StandardDoubleClick, false);
		}

		protected override Size DefaultSize
		{
			get { return new Size(72, 24); }
		}

		public Color BorderColor { get { return borderColor; } set { Set(ref borderColor, value); } }
		public Color InnerBorderColor { get { return innerBorderColor; } set { Set(ref innerBorderColor, value); } }
		public Color InnerBorderColor_Focus { get { return innerBorderColorFocus; } set { Set(ref innerBorderColorFocus, value); } }
		public Color InnerBorderColor_MouseOver { get { return innerBorderColorMouseOver; } set { Set(ref innerBorderColorMouseOver, value); } }
		public Color ImageBorderColor { get { return imageBorderColor; } set { Set(ref imageBorderColor, value); } }
		public bool FocusRectangleEnabled { get { return focusRectangleEnabled; } set { Set(ref focusRectangleEnabled, value); } }
		public bool ImageBorderEnabled { get { return imageBorderEnabled; } set { Set(ref imageBorderEnabled, value); } }
		public bool ImageDropShadow { get { return imageDropShadow; } set { Set(ref imageDropShadow, value); } }
		public bool TextDropShadow { get { return textDropShadow; } set { Set(ref textDropShadow, value); } }
		public bool OffsetPressedContent { get { return offsetPressedContent; } set { Set(ref offsetPressedContent, value); } }
		public bool StretchImage { get { return stretchImage; } set { Set(ref stretchImage, value); } }
		public ContentAlignment ImageAlign { get { return imageAlign; } set { Set(ref imageAlign, value); } }
		public ContentAlignment TextAlign { get { return textAlign; } set { Set(ref textAlign, value); } }
		public Image Image { get { return image; } set { Set(ref image, value); } }
		public Image ImageNormal { get { return imageNormal; } set { Set(ref imageNormal, value); } }
		public Image ImageMouseOver { get { return imageMouseOver; } set { Set(ref imageMouseOver, value); } }
		public Image ImagePressed { get { return imagePressed; } set { Set(ref imagePressed, value); } }
		public Image ImageInactive { get { return imageInactive; } set { Set(ref imageInactive, value); } }
		public Image ImageFocused { get { return imageFocused; } set { Set(ref imageFocused, value); } }

		/// <summary>
		/// Space in pixels between the edge and the image.
		/// </summary>
		public new int Padding { get { return padding; } set { Set(ref padding, value); } }

		/// <summary>
		/// Shared store-and-repaint path for every appearance property; it repaints even when the
		/// value is unchanged.
		/// </summary>
		private void Set<T>(ref T field, T value)
		{
			field = value;
			Invalidate();
		}

		#region IButtonControl
		/// <summary>
		/// Copied to the parent form on each click unless it is None, its default, so a plain
		/// button leaves the form open.
		/// </summary>
		public DialogResult DialogResult { get; set; }

		public void NotifyDefault(bool value)
		{
			// The look does not mark the default button.
		}

		/// <summary>
		/// Reached from Enter and from the form's accept and cancel keys; a disabled button ignores
		/// it.
		/// </summary>
		public void PerformClick()
		{
			if (Enabled)
			{
				OnClick(EventArgs.Empty);
			}
		}
		#endregion

		protected override void OnClick(EventArgs e)
		{
			// FindForm returns null for a button not placed on a form; then only Click is raised.
			Form form = FindForm();
			if (form != null && DialogResult != DialogResult.None)
			{
				// Set before base.OnClick, so Click handlers already see the form's result.
				form.DialogResult = DialogResult;
			}
			base.OnClick(e);
		}

		private void UpdateState()
		{
			// Disabled outranks everything, then a press with the pointer inside, then hover. For
			// example, Enabled with held true and over false gives Normal.
			BtnState s = !Enabled ? BtnState.Inactive : (held && over) ? BtnState.Pushed : over ? BtnState.MouseOver : BtnState.Normal;
			// Comparing first keeps ordinary mouse moves from repainting.
			if (s != state)
			{
				state = s;
				Invalidate();
			}
		}

		protected override void OnEnabledChanged(EventArgs e)
		{
			if (!Enabled)
			{
				// A press in progress when the button is disabled yields no Click. After
				// re-enabling, the button shows Normal until the next move sets over.
				held = over = false;
			}
			UpdateState();
			base.OnEnabledChanged(e);
		}

		protected override void OnMouseEnter(EventArgs e)
		{
			over = true;
			UpdateState();
			base.OnMouseEnter(e);
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			over = false;
			UpdateState();
			base.OnMouseLeave(e);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			// While captured, moves keep arriving even outside the bounds, so over is recomputed
			// from the position each time.
			over = ClientRectangle.Contains(e.Location);
			UpdateState();
			base.OnMouseMove(e);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			// A disabled button takes no press, so no Click can follow.
			if (e.Button == MouseButtons.Left && Enabled)
			{
				// Taking focus first lets ImageFocused and the focus border apply during the
				// press.
				Focus();
				// Capture sends the mouse-up here even when released outside, which is how a
				// release outside cancels the click.
				Capture = true;
				held = over = true;
				UpdateState();
			}
			base.OnMouseDown(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			bool click = false;
			// Ignores a release without a prior press on this button, and releases of other mouse
			// buttons.
			if (e.Button == MouseButtons.Left && held)
			{
				click = ClientRectangle.Contains(e.Location);
				held = false;
				Capture = false;
				UpdateState();
			}
			// MouseUp handlers run before Click, and the state is already MouseOver or Normal when
			// Click fires.
			base.OnMouseUp(e);
			if (click)
			{
				OnClick(e);
			}
		}

		protected override bool IsInputKey(Keys keyData)
		{
			// Marking Enter as an input key sends it to OnKeyDown instead of the form's dialog-key
			// handling.
			return keyData == Keys.Enter || base.IsInputKey(keyData);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			// Only a bare Enter clicks; Ctrl+Enter and similar keys pass on, and Space does not
			// click.
			if (e.KeyCode == Keys.Enter && e.Modifiers == Keys.None)
			{
				e.Handled = true;
				PerformClick();
			}
			base.OnKeyDown(e);
		}

		protected override void OnGotFocus(EventArgs e)
		{
			// Repaints because the image, the inner border colour and the focus rectangle all
			// depend on Focused.
			Invalidate();
			base.OnGotFocus(e);
		}

		protected override void OnLostFocus(EventArgs e)
		{
			Invalidate();
			base.OnLostFocus(e);
		}

		protected override void OnTextChanged(EventArgs e)
		{
			Invalidate();
			base.OnTextChanged(e);
		}

		/// <summary>
		/// The image of the current state; a state without its own image shows ImageNormal, then Image.
		/// </summary>
		private Image StateImage()
		{
			Image img = null;
			// Focus outranks hover and press but not Inactive. A focused button being pressed
			// shows ImageFocused when one is set.
			if (Focused && state != BtnState.Inactive)
				img = imageFocused;
			if (img == null && state == BtnState.MouseOver)
				img = imageMouseOver;
			if (img == null && state == BtnState.Pushed)
				img = imagePressed;
			if (img == null && state == BtnState.Inactive)
				img = imageInactive;
			// When none of the three is set, the result is null and OnPaint draws no image.
			return img ?? imageNormal ?? image;
		}

		// Position of a span of 'room' spare pixels along one axis of a ContentAlignment.
		private static int Place(ContentAlignment a, int near, int far, int start, int room)
		{
			// Near edge gives start, far edge gives start + room, otherwise the span is centred.
			// For MiddleCenter with start 2 and room 52, it gives 2 + 26 = 28. A negative room
			// (image larger than the area) centres the image overhanging both sides.
			return ((int)a & near) != 0 ? start : ((int)a & far) != 0 ? start + room : start + room / 2;
		}

		private static StringAlignment Along(ContentAlignment a, int near, int far)
		{
			// Same near, far and centre choice for text, expressed as StringFormat alignment.
			return ((int)a & near) != 0 ? StringAlignment.Near : ((int)a & far) != 0 ? StringAlignment.Far : StringAlignment.Center;
		}

		// Masks of ContentAlignment: left, right, top and bottom column / row.
		private const int AlignLeft = 0x111, AlignRight = 0x444, AlignTop = 0x7, AlignBottom = 0x700;

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			// A 40-alpha black wash over the whole control, drawn first so the image, text and
			// borders go on top.
			if (state == BtnState.Pushed)
			{
				using (SolidBrush b = new SolidBrush(Color.FromArgb(40, Color.Black)))
					g.FillRectangle(b, ClientRectangle);
			}
			// One pixel right and down while pushed, applied to the image, its shadow and the
			// text.
			int shift = offsetPressedContent && state == BtnState.Pushed ? 1 : 0;
			// Covers the whole control, not inset by padding.
			Rectangle textArea = new Rectangle(shift, shift, Width, Height);

			Image img = StateImage();
			// A 75x23 button with padding 5 gives a 65x13 area at (5,5).
			Rectangle area = new Rectangle(padding + shift, padding + shift, Width - 2 * padding, Height - 2 * padding);
			// When padding is at least half the width or height, the image is skipped but the text
			// is still drawn.
			if (img != null && area.Width > 0 && area.Height > 0)
			{
				Rectangle ir = stretchImage ? area : new Rectangle(
					Place(imageAlign, AlignLeft, AlignRight, area.X, area.Width - img.Width),
					Place(imageAlign, AlignTop, AlignBottom, area.Y, area.Height - img.Height), img.Width, img.Height);
				// The shadow is drawn 2 pixels down and right before the image, so only its offset
				// edge shows.
				if (imageDropShadow)
				{
					using (SolidBrush b = new SolidBrush(Color.FromArgb(80, Color.Black)))
						g.FillRectangle(b, ir.X + 2, ir.Y + 2, ir.Width, ir.Height);
				}
				g.DrawImage(img, ir);
				if (state == BtnState.Inactive && img != imageInactive)
				{
					// No image of its own for the inactive state: fade the one shown.
					using (SolidBrush b = new SolidBrush(Color.FromArgb(150, BackColor)))
						g.FillRectangle(b, ir);
				}
				if (imageBorderEnabled)
				{
					// The frame is drawn one pixel outside the image on every side.
					using (Pen p = new Pen(imageBorderColor))
						g.DrawRectangle(p, ir.X - 1, ir.Y - 1, ir.Width + 1, ir.Height + 1);
				}
				// The text takes the room beside the image, unless the image fills the button.
				if (!stretchImage)
				{
					int a = (int)imageAlign;
					// Row masks are tested before column masks, so TopLeft puts the text below the
					// image. MiddleCenter (0x20) matches no mask, so text and image share the
					// whole area.
					if ((a & AlignTop) != 0)
						textArea = Rectangle.FromLTRB(textArea.Left, ir.Bottom, textArea.Right, textArea.Bottom);
					else if ((a & AlignBottom) != 0)
						textArea = Rectangle.FromLTRB(textArea.Left, textArea.Top, textArea.Right, ir.Top);
					else if ((a & AlignLeft) != 0)
						textArea = Rectangle.FromLTRB(ir.Right, textArea.Top, textArea.Right, textArea.Bottom);
					else if ((a & AlignRight) != 0)
						textArea = Rectangle.FromLTRB(textArea.Left, textArea.Top, ir.Left, textArea.Bottom);
				}
			}

			if (Text.Length > 0)
			{
				// Keeps the text on one line and lets it run past textArea instead of being cut.
				using (StringFormat sf = new StringFormat(StringFormatFlags.NoWrap | StringFormatFlags.NoClip))
				{
					sf.Alignment = Along(textAlign, AlignLeft, AlignRight);
					sf.LineAlignment = Along(textAlign, AlignTop, AlignBottom);
					// An ampersand in Text underlines the next character instead of being drawn.
					sf.HotkeyPrefix = HotkeyPrefix.Show;
					if (textDropShadow)
					{
						using (SolidBrush b = new SolidBrush(Color.FromArgb(100, Color.Black)))
							g.DrawString(Text, Font, b, new RectangleF(textArea.X + 1, textArea.Y + 1, textArea.Width, textArea.Height), sf);
					}
					using (SolidBrush b = new SolidBrush(state == BtnState.Inactive ? SystemColors.GrayText : ForeColor))
						g.DrawString(Text, Font, b, textArea, sf);
				}
			}

			// Hover or press colour first, then focus colour, then the normal colour.
			Color inner = state == BtnState.MouseOver || state == BtnState.Pushed ? innerBorderColorMouseOver
				: Focused ? innerBorderColorFocus : innerBorderColor;
			// DrawRectangle covers width plus one pixel, so Width - 3 spans columns 1 to Width -
			// 2, just inside the outer frame at 0 to Width - 1.
			using (Pen p = new Pen(inner))
				g.DrawRectangle(p, 1, 1, Width - 3, Height - 3);
			using (Pen p = new Pen(borderColor))
				g.DrawRectangle(p, 0, 0, Width - 1, Height - 1);
			if (focusRectangleEnabled && Focused)
				ControlPaint.DrawFocusRectangle(g, Rectangle.Inflate(ClientRectangle, -3, -3));
			// Paint handlers run after this, so they draw over the button.
			base.OnPaint(e);
		}
	}
}
