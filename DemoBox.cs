/*
 * Shows a caller-given message above OK. Only Enter, as AcceptButton, clicks OK; no cancel button
 * is set.
 */
namespace TheGrid
{
	/// <summary>
	/// Small fixed modal notice: the message and an OK button.
	/// </summary>
	public class DemoBox : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label messageLabel;
		private BitmapButton.BitmapButton okButton;

		public DemoBox(string message)
		{
			InitializeComponent();
			messageLabel.Text = message;
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.messageLabel = new System.Windows.Forms.Label();
			this.okButton = new BitmapButton.BitmapButton();
			this.SuspendLayout();
			// 
			// messageLabel
			// 
			this.messageLabel.Location = new System.Drawing.Point(12, 12);
			this.messageLabel.Name = "messageLabel";
			this.messageLabel.Size = new System.Drawing.Size(236, 40);
			this.messageLabel.TabIndex = 0;
			this.messageLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// okButton
			// 
			this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.okButton.BackColor = System.Drawing.Color.Gainsboro;
			this.okButton.BorderColor = System.Drawing.Color.DarkBlue;
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.FocusRectangleEnabled = true;
			this.okButton.ForeColor = System.Drawing.Color.Navy;
			this.okButton.Image = null;
			this.okButton.ImageBorderColor = System.Drawing.Color.Chocolate;
			this.okButton.ImageBorderEnabled = true;
			this.okButton.ImageDropShadow = true;
			this.okButton.ImageFocused = null;
			this.okButton.ImageInactive = null;
			this.okButton.ImageMouseOver = null;
			this.okButton.ImageNormal = null;
			this.okButton.ImagePressed = null;
			this.okButton.InnerBorderColor = System.Drawing.Color.LightGray;
			this.okButton.InnerBorderColor_Focus = System.Drawing.Color.LightBlue;
			this.okButton.InnerBorderColor_MouseOver = System.Drawing.Color.DeepSkyBlue;
			this.okButton.Location = new System.Drawing.Point(92, 60);
			this.okButton.Name = "okButton";
			this.okButton.OffsetPressedContent = true;
			this.okButton.Padding = 5;
			this.okButton.Size = new System.Drawing.Size(75, 23);
			this.okButton.StretchImage = false;
			this.okButton.TabIndex = 1;
			this.okButton.Text = "OK";
			this.okButton.TextDropShadow = false;
			// 
			// DemoBox
			// 
			this.AcceptButton = this.okButton;
			this.ClientSize = new System.Drawing.Size(260, 95);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.messageLabel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DemoBox";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "TheGrid";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
