/*
 * One-character text box. A printable key press replaces the whole text with that character.
 * Gaining focus turns the text red on white and hides the caret; leaving restores black on light
 * gray and trims the text to one character. The control paints itself (UserPaint) from the fore
 * and bgrnd fields, so every colour change sets those alongside ForeColor and BackColor.
 */
namespace GridDefinitions
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Runtime.InteropServices ;


	[Serializable()]
	public class SingleChar: System.Windows.Forms.TextBox
	{
		private Color bgrnd;
		private Color fore;
       
       	[DllImport("user32.dll")]
		protected static extern bool HideCaret(IntPtr hWnd);

		public SingleChar() 
		{
			this.KeyPress += new KeyPressEventHandler(OnKeyPress);
			this.Leave += new EventHandler(OnLeave);
			this.ForeColor = Color.Black;
			fore = ForeColor;
			this.BackColor = Color.WhiteSmoke;
			SetStyle(ControlStyles.UserPaint, true);
			bgrnd = BackColor;
		}

		private void OnKeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Accepts codes from space through lowercase 'z', which covers digits, letters and
			// most punctuation; other keys fall to default handling.
			if(e.KeyChar >= ' ' & e.KeyChar <= 'z')
			{
				Text = "";
				Refresh();
				Text = e.KeyChar.ToString() ;
				// Handled, so the default handling does not insert the key a second time.
				e.Handled = true;
			}
		}

	
		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			ForeColor = Color.Red;
			fore = ForeColor;
			BackColor = Color.White;
			bgrnd = BackColor;
			HideCaret(this.Handle);
		}

		private void OnLeave(object sender, EventArgs e)
		{
			ForeColor = Color.Black;
			fore = ForeColor;
			BackColor = Color.WhiteSmoke;
			bgrnd = BackColor;
			if (Text.Length > 1)
				Text = Text.Substring(0,1);
		}


		protected override bool IsInputKey(Keys keyData)
		{
			switch(keyData)
			{
				case Keys.Tab:
				case Keys.Return:
				case Keys.Escape:
					// Tab, Enter and Escape hand focus to the parent and are reported as input
					// keys, so the form does not also act on them.
					Parent.Focus() ;
					return true;
			}

			return base.IsInputKey(keyData);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
		  Rectangle r = new Rectangle(0,0,Width,Height);
		  // Create solid brush.
		  SolidBrush b =  new SolidBrush(bgrnd);
		  // Draw rectangle to screen.
		  e.Graphics.FillRectangle(b,r);
		  b.Dispose();
		  SolidBrush br =  new SolidBrush(fore);
		  try
		  {
			// An empty Text makes Substring throw, and the empty catch leaves just the background
			// painted.
			e.Graphics.DrawString(Text.Substring(0,1),Font,br,r);
		  }
		  catch
		  {
		  }
		  br.Dispose();
		}
	}
}
