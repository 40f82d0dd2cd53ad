/*
 * Provides a one-character key-entry box. A key press replaces the text with the pressed
 * character, and gaining focus switches to red-on-white colors and hides the caret. Leaving
 * restores the plain colors and trims the text to one character. Painting is done by hand from the
 * cached colors bgrnd and fore, drawing only the first character.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace Timebase {
[Serializable()]
public class TBSingleChar : System.Windows.Forms.TextBox
{
	private Color bgrnd;
	private Color fore;

	[DllImport("user32.dll")]
    protected static extern bool HideCaret(IntPtr hWnd);

	public TBSingleChar()
	{
		base.KeyPress += new KeyPressEventHandler(OnKeyPress);
		base.Leave += new EventHandler(OnLeave);
		this.ForeColor = Color.Black;
		fore= this.ForeColor;
		this.BorderStyle = BorderStyle.None;
		this.BackColor = Color.WhiteSmoke;
		this.SetStyle(ControlStyles.UserPaint, true);
		bgrnd = this.BackColor;
	}
	private void OnKeyPress(object sender, KeyPressEventArgs e)
	{
		// Accepts codes 32 through 122, which is space through lowercase z in ASCII, and replaces
		// the text with that one character; other keys get the default handling.
		if ((e.KeyChar >= (char)32) && (e.KeyChar <= (char)122))
		{
			this.Text = "";
			this.Refresh();
			this.Text = ""+e.KeyChar;
			// Handled, so the default handling does not insert the key a second time.
			e.Handled = true;
		}
	}
	protected override void OnGotFocus(EventArgs e) 
	{
		base.OnGotFocus (e);
		this.ForeColor = Color.Red;
		fore= this.ForeColor;
		this.BorderStyle = BorderStyle.Fixed3D;
		this.BackColor = Color.White;
		bgrnd = this.BackColor;
		HideCaret(Handle);
	}
	private void OnLeave(object sender, EventArgs e)
	{
		this.ForeColor = Color.Black;
		fore= this.ForeColor;
		this.BorderStyle = BorderStyle.None;
		this.BackColor = Color.WhiteSmoke;
		bgrnd = this.BackColor;
		if (this.Text.Length > 1)
			this.Text=this.Text.Substring(0,1);
	}

	protected override bool IsInputKey(Keys keyData)
	{
		switch (keyData){
			case Keys.Tab:
			case Keys.Return:
			case Keys.Escape:
				// Tab, Return and Escape move focus to the parent, which fires OnLeave and ends
				// editing.
				this.Parent.Focus();
				return true;
		}
		return base.IsInputKey(keyData);
	}
	protected override void OnPaint(PaintEventArgs e)
	{
		//Draw "invisible" border
		Rectangle r=new Rectangle(0,0,this.Width,this.Height);
		SolidBrush b = new SolidBrush(bgrnd);
		e.Graphics.FillRectangle(b,r);
		b.Dispose();
		SolidBrush c = new SolidBrush(fore);
		try 
		{
			// Empty text makes Substring throw; the exception is caught, so only the background is
			// drawn.
			e.Graphics.DrawString(this.Text.Substring(0,1),this.Font,c,r);
		}
		catch{}
		c.Dispose();
    }
}
}
