/*
 * Shows a track's number and name beside button-style M and S check boxes, whose Checked state is
 * the Mute and Solo value. Callers set TrackNumber, TrackName, Mute and Solo, then call
 * AttachEvent to start forwarding changes. Between DetachEvent and AttachEvent those setters
 * change the boxes without raising events, so state can be loaded silently.
 */
using System;

namespace Tracks
{
	/// <summary>
	/// One track row: number, name, and M (mute) / S (solo) toggles. While attached, every change
	/// of Mute or Solo, clicked or set in code, raises TrackMuted or TrackSoloed.
	/// </summary>
	public class TrackControl : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label numberLabel;
		private System.Windows.Forms.Label nameLabel;
		private System.Windows.Forms.CheckBox muteCheck;
		private System.Windows.Forms.CheckBox soloCheck;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Kept separately because the label holds only its text form.
		/// </summary>
		private int trackNumber;

		public event EventHandler TrackMuted;
		public event EventHandler TrackSoloed;

		public TrackControl()
		{
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.numberLabel = new System.Windows.Forms.Label();
			this.nameLabel = new System.Windows.Forms.Label();
			this.muteCheck = new System.Windows.Forms.CheckBox();
			this.soloCheck = new System.Windows.Forms.CheckBox();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.SuspendLayout();
			// 
			// numberLabel
			// 
			this.numberLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F);
			this.numberLabel.Location = new System.Drawing.Point(0, 4);
			this.numberLabel.Name = "numberLabel";
			this.numberLabel.Size = new System.Drawing.Size(20, 16);
			this.numberLabel.TabIndex = 0;
			this.numberLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.toolTip1.SetToolTip(this.numberLabel, "Track number");
			// 
			// nameLabel
			// 
			this.nameLabel.AutoEllipsis = true;
			this.nameLabel.Location = new System.Drawing.Point(22, 4);
			this.nameLabel.Name = "nameLabel";
			this.nameLabel.Size = new System.Drawing.Size(98, 16);
			this.nameLabel.TabIndex = 1;
			this.nameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.toolTip1.SetToolTip(this.nameLabel, "Track name");
			// 
			// muteCheck
			// 
			this.muteCheck.Appearance = System.Windows.Forms.Appearance.Button;
			this.muteCheck.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Bold);
			this.muteCheck.Location = new System.Drawing.Point(122, 2);
			this.muteCheck.Name = "muteCheck";
			this.muteCheck.Size = new System.Drawing.Size(20, 20);
			this.muteCheck.TabIndex = 2;
			this.muteCheck.Text = "M";
			this.muteCheck.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.toolTip1.SetToolTip(this.muteCheck, "Mute track");
			// 
			// soloCheck
			// 
			this.soloCheck.Appearance = System.Windows.Forms.Appearance.Button;
			this.soloCheck.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Bold);
			this.soloCheck.Location = new System.Drawing.Point(144, 2);
			this.soloCheck.Name = "soloCheck";
			this.soloCheck.Size = new System.Drawing.Size(20, 20);
			this.soloCheck.TabIndex = 3;
			this.soloCheck.Text = "S";
			this.soloCheck.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.toolTip1.SetToolTip(this.soloCheck, "Solo track");
			// 
			// TrackControl
			// 
			this.Controls.Add(this.soloCheck);
			this.Controls.Add(this.muteCheck);
			this.Controls.Add(this.nameLabel);
			this.Controls.Add(this.numberLabel);
			this.Name = "TrackControl";
			this.Size = new System.Drawing.Size(168, 24);
			this.ResumeLayout(false);

		}
		#endregion

		public int TrackNumber
		{
			get { return trackNumber; }
			set
			{
				trackNumber = value;
				numberLabel.Text = value.ToString();
			}
		}

		public string TrackName
		{
			get { return nameLabel.Text; }
			set { nameLabel.Text = value; }
		}

		public bool Mute
		{
			get { return muteCheck.Checked; }
			set { muteCheck.Checked = value; }
		}

		public bool Solo
		{
			get { return soloCheck.Checked; }
			set { soloCheck.Checked = value; }
		}

		public void AttachEvent()
		{
			// Each call adds one handler pair, so two calls without a DetachEvent between them
			// make each change raise its event twice.
			muteCheck.CheckedChanged += new EventHandler(muteCheck_CheckedChanged);
			soloCheck.CheckedChanged += new EventHandler(soloCheck_CheckedChanged);
		}

		public void DetachEvent()
		{
			muteCheck.CheckedChanged -= new EventHandler(muteCheck_CheckedChanged);
			soloCheck.CheckedChanged -= new EventHandler(soloCheck_CheckedChanged);
		}

		public void ToolTip(bool tv)
		{
			// Turns all four tool tips on or off together.
			toolTip1.Active = tv;
		}

		private void muteCheck_CheckedChanged(object sender, EventArgs e)
		{
			if (TrackMuted != null)
			{
				TrackMuted(this, EventArgs.Empty);
			}
		}

		private void soloCheck_CheckedChanged(object sender, EventArgs e)
		{
			if (TrackSoloed != null)
			{
				TrackSoloed(this, EventArgs.Empty);
			}
		}
	}
}
