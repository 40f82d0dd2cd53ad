/*
 * Shows a fixed dialog with a General MIDI program selector control above OK and Cancel buttons.
 * Each button sets a DialogResult, and the form's AcceptButton and CancelButton map Enter and
 * Escape to them, so either one ends the dialog.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using BitmapButton;
using Multimedia.Midi.UI;

namespace ProgramChanges
{
	public class GmSelector : System.Windows.Forms.Form
	{
		private BitmapButton.BitmapButton buttonOkay;
		private BitmapButton.BitmapButton buttonCancel;
        private Multimedia.Midi.UI.GMProgramSelector gmProgramSelector1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public GmSelector()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Passes straight through to the embedded selector and keeps no value of its own. It is
		/// usable once the constructor has run InitializeComponent.
		/// </summary>
		public int programNumber
		{
			get { return gmProgramSelector1.ProgramNumber; }
			set {gmProgramSelector1.ProgramNumber = value;}
		}
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.buttonOkay = new BitmapButton.BitmapButton();
            this.buttonCancel = new BitmapButton.BitmapButton();
            this.gmProgramSelector1 = new Multimedia.Midi.UI.GMProgramSelector();
            this.SuspendLayout();
            // 
            // buttonOkay
            // 
            this.buttonOkay.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOkay.BackColor = System.Drawing.Color.Gainsboro;
            this.buttonOkay.BorderColor = System.Drawing.Color.DarkBlue;
            this.buttonOkay.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOkay.FocusRectangleEnabled = true;
            this.buttonOkay.ForeColor = System.Drawing.Color.Navy;
            this.buttonOkay.Image = null;
            this.buttonOkay.ImageBorderColor = System.Drawing.Color.Chocolate;
            this.buttonOkay.ImageBorderEnabled = true;
            this.buttonOkay.ImageDropShadow = true;
            this.buttonOkay.ImageFocused = null;
            this.buttonOkay.ImageInactive = null;
            this.buttonOkay.ImageMouseOver = null;
            this.buttonOkay.ImageNormal = null;
            this.buttonOkay.ImagePressed = null;
            this.buttonOkay.InnerBorderColor = System.Drawing.Color.LightGray;
            this.buttonOkay.InnerBorderColor_Focus = System.Drawing.Color.LightBlue;
            this.buttonOkay.InnerBorderColor_MouseOver = System.Drawing.Color.DeepSkyBlue;
            this.buttonOkay.Location = new System.Drawing.Point(192, 120);
            this.buttonOkay.Name = "buttonOkay";
            this.buttonOkay.OffsetPressedContent = true;
            this.buttonOkay.Padding = 5;
            this.buttonOkay.StretchImage = false;
            this.buttonOkay.TabIndex = 0;
            this.buttonOkay.Text = "OK";
            this.buttonOkay.TextDropShadow = false;
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.BackColor = System.Drawing.Color.Gainsboro;
            this.buttonCancel.BorderColor = System.Drawing.Color.DarkBlue;
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.FocusRectangleEnabled = true;
            this.buttonCancel.ForeColor = System.Drawing.Color.Navy;
            this.buttonCancel.Image = null;
            this.buttonCancel.ImageBorderColor = System.Drawing.Color.Chocolate;
            this.buttonCancel.ImageBorderEnabled = true;
            this.buttonCancel.ImageDropShadow = true;
            this.buttonCancel.ImageFocused = null;
            this.buttonCancel.ImageInactive = null;
            this.buttonCancel.ImageMouseOver = null;
            this.buttonCancel.ImageNormal = null;
            this.buttonCancel.ImagePressed = null;
            this.buttonCancel.InnerBorderColor = System.Drawing.Color.LightGray;
            this.buttonCancel.InnerBorderColor_Focus = System.Drawing.Color.LightBlue;
            this.buttonCancel.InnerBorderColor_MouseOver = System.Drawing.Color.DeepSkyBlue;
            this.buttonCancel.Location = new System.Drawing.Point(280, 120);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.OffsetPressedContent = true;
            this.buttonCancel.Padding = 5;
            this.buttonCancel.StretchImage = false;
            this.buttonCancel.TabIndex = 1;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.TextDropShadow = false;
            // 
            // gmProgramSelector1
            // 
            this.gmProgramSelector1.Location = new System.Drawing.Point(0, 0);
            this.gmProgramSelector1.Name = "gmProgramSelector1";
            this.gmProgramSelector1.ProgramNumber = 0;
            this.gmProgramSelector1.Size = new System.Drawing.Size(375, 120);
            this.gmProgramSelector1.TabIndex = 2;
            // 
            // GmSelector
            // 
            this.AcceptButton = this.buttonOkay;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(370, 152);
            this.ControlBox = false;
            this.Controls.Add(this.gmProgramSelector1);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOkay);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GmSelector";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "General Midi Program Selector";
            this.ResumeLayout(false);

		}
		#endregion
	}
}
