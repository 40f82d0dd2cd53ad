/*
 * Shows the program name and the running assembly's version. OK is both AcceptButton and
 * CancelButton, so Enter and Escape both close it with DialogResult OK.
 */
namespace TheGrid
{
	/// <summary>
	/// Modal about box: the program's name and version, and OK.
	/// </summary>
	public class About : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label nameLabel;
		private System.Windows.Forms.Label versionLabel;
		private BitmapButton.BitmapButton okButton;

		public About()
		{
			InitializeComponent();
			// Built from the assembly's four-part version, so it changes with each build without
			// editing the form.
			versionLabel.Text = "Version " + typeof(About).Assembly.GetName().Version.ToString();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.nameLabel = new System.Windows.Forms.Label();
			this.versionLabel = new System.Windows.Forms.Label();
			this.okButton = new BitmapButton.BitmapButton();
			this.SuspendLayout();
			// 
			// nameLabel
			// 
			this.nameLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold);
			this.nameLabel.Location = new System.Drawing.Point(12, 12);
			this.nameLabel.Name = "nameLabel";
			this.nameLabel.Size = new System.Drawing.Size(236, 28);
			this.nameLabel.TabIndex = 0;
			this.nameLabel.Text = "TheGrid";
			this.nameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// versionLabel
			// 
			this.versionLabel.Location = new System.Drawing.Point(12, 44);
			this.versionLabel.Name = "versionLabel";
			this.versionLabel.Size = new System.Drawing.Size(236, 20);
			this.versionLabel.TabIndex = 1;
			this.versionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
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
			this.okButton.Location = new System.Drawing.Point(92, 76);
			this.okButton.Name = "okButton";
			this.okButton.OffsetPressedContent = true;
			this.okButton.Padding = 5;
			this.okButton.Size = new System.Drawing.Size(75, 23);
			this.okButton.StretchImage = false;
			this.okButton.TabIndex = 2;
			this.okButton.Text = "OK";
			this.okButton.TextDropShadow = false;
			// 
			// About
			// 
			this.AcceptButton = this.okButton;
			this.CancelButton = this.okButton;
			this.ClientSize = new System.Drawing.Size(260, 111);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.versionLabel);
			this.Controls.Add(this.nameLabel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "About";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "About TheGrid";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
