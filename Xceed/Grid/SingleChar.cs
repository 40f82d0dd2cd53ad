/*
 * A borderless grid text box that holds one character. Getting focus turns its text red on white,
 * gives it a sunken border and hides the caret. Each key press from space through 'z' replaces the
 * current text instead of adding to it.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices ;
using System.Drawing;

using Xceed.Grid.Editors ;
using System.ComponentModel.Design.Serialization;

namespace Xceed.Grid
{
	public class SingleChar : GridMaskedTextBox
	{
		#region Safe Native Methods Definition

		[ System.Runtime.InteropServices.DllImport( "user32.dll" ) ]
		protected static extern bool HideCaret( IntPtr hWnd ) ;

		#endregion


		public SingleChar() : base ()
		{
			// look and feel
			this.ForeColor = Color.Black ;
			this.BorderStyle = BorderStyle.None ;
			this.BackColor = Color.WhiteSmoke  ;

            this.MaxLength = 2; //allow for pasting
			this.Mask = @"A" ;
		}	// public SingleChar() : base ()

		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus (e);
			this.ForeColor = System.Drawing.Color.Red ;
			this.BorderStyle = BorderStyle.Fixed3D  ;
			this.BackColor =  System.Drawing.Color.White ;
			// Hides the caret of this control's window, so the red character and border alone show
			// that it has focus.
			HideCaret (this.Handle) ;
		}	// protected override void OnGotFocus(EventArgs e)

		protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);

            // Space through 'z' excludes control keys such as backspace, and clearing first makes
            // the key replace the text rather than append to it.
            if (e.KeyChar >= (char)0x20 & e.KeyChar <= (char)0x7A)
            {
                this.Text = "";
                this.Text = e.KeyChar.ToString();
            }
		}	// protected override void OnKeyPress(KeyPressEventArgs e)

	}	// public class SingleChar : GridMaskedTextBox
}	// namespace Xceed.Grid
