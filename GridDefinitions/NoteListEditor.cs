/*
 * Dialog that edits a NoteList through an on-screen piano and a set of option controls. OnLoad
 * copies the list's settings and notes into the controls, and each control's change handler writes
 * its value straight back to the list. Pressing a key plays a preview note on MIDI and rebuilds
 * the list from the piano's 128 key states. SendToMidi sends each preview note-on and queues the
 * note. The timer counts the queued notes down and sends their note-offs, and Close flushes any
 * that remain. initMidi must be called before any key press or program change, because every send
 * goes through midiOut.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using Multimedia.Midi;
using System.Timers;
using CodeProject.Dialog;

namespace GridDefinitions
{
	/// <summary>
	/// Editor dialog for a NoteList.
	/// </summary>
	public class NoteListEditor : System.Windows.Forms.Form
	{
		private BitmapButton.BitmapButton buttonClose;
		private PianoCntrl.PianoControl pianoControl1;
		private System.Windows.Forms.NumericUpDown numericUpDown1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label label3;
		private GradientControls.ColorTrackBar velocitySlider;
		private System.Windows.Forms.Label label2;
		private GradientControls.ColorTrackBar durationSlider;
		private DevExpress.XtraEditors.CheckEdit reverseVelocityCheck;
		private System.Windows.Forms.NumericUpDown channelEdit;
		private System.Windows.Forms.Label label4;
		private IMidiSender midiOut;
		private System.Timers.Timer timer1;
		private BitmapButton.BitmapButton bitmapButton1;
		private System.Windows.Forms.TextBox programDisplay;
		private BitmapButton.BitmapButton clearButton;
		private System.Windows.Forms.TextBox nameEdit;
		private System.Windows.Forms.Label label5;
		/// <summary>
		/// Notes whose note-on has been sent and whose note-off is still pending; only the timer
		/// and Close drain it.
		/// </summary>
		ArrayList queuedNotes = new ArrayList();
		private int currentProgram = 0;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label7;
		private NoteList myEdit;
		private DevExpress.XtraEditors.CheckEdit reverseNotesCheck;
		private ZzzzRangeBar.RangeBar gridRange;
		private ZzzzRangeBar.RangeBar velocityRange;
		private DevExpress.XtraEditors.CheckEdit uniqueNotes;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// One flag per MIDI note number 0–127; true means the note is in the edited list.
		/// </summary>
		private bool[] keyStates = new bool[128];

		public NoteListEditor(NoteList theList)
		{
			myEdit = theList;
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.buttonClose = new BitmapButton.BitmapButton();
			this.pianoControl1 = new PianoCntrl.PianoControl();
			this.numericUpDown1 = new System.Windows.Forms.NumericUpDown();
			this.label1 = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.programDisplay = new System.Windows.Forms.TextBox();
			this.bitmapButton1 = new BitmapButton.BitmapButton();
			this.label3 = new System.Windows.Forms.Label();
			this.velocitySlider = new GradientControls.ColorTrackBar();
			this.label2 = new System.Windows.Forms.Label();
			this.durationSlider = new GradientControls.ColorTrackBar();
			this.reverseVelocityCheck = new DevExpress.XtraEditors.CheckEdit();
			this.channelEdit = new System.Windows.Forms.NumericUpDown();
			this.label4 = new System.Windows.Forms.Label();
			this.timer1 = new System.Timers.Timer();
			this.clearButton = new BitmapButton.BitmapButton();
			this.nameEdit = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.gridRange = new ZzzzRangeBar.RangeBar();
			this.velocityRange = new ZzzzRangeBar.RangeBar();
			this.reverseNotesCheck = new DevExpress.XtraEditors.CheckEdit();
			this.uniqueNotes = new DevExpress.XtraEditors.CheckEdit();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).BeginInit();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.reverseVelocityCheck.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.channelEdit)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.timer1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.reverseNotesCheck.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.uniqueNotes.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// buttonClose
			// 
			this.buttonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonClose.BorderColor = System.Drawing.Color.DarkBlue;
			this.buttonClose.FocusRectangleEnabled = false;
			this.buttonClose.ForeColor = System.Drawing.Color.MidnightBlue;
			this.buttonClose.Image = null;
			this.buttonClose.ImageBorderColor = System.Drawing.Color.DeepSkyBlue;
			this.buttonClose.ImageBorderEnabled = true;
			this.buttonClose.ImageDropShadow = true;
			this.buttonClose.ImageFocused = null;
			this.buttonClose.ImageInactive = null;
			this.buttonClose.ImageMouseOver = null;
			this.buttonClose.ImageNormal = null;
			this.buttonClose.ImagePressed = null;
			this.buttonClose.InnerBorderColor = System.Drawing.Color.LightGray;
			this.buttonClose.InnerBorderColor_Focus = System.Drawing.Color.LightBlue;
			this.buttonClose.InnerBorderColor_MouseOver = System.Drawing.Color.DeepSkyBlue;
			this.buttonClose.Location = new System.Drawing.Point(160, 312);
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.OffsetPressedContent = true;
			this.buttonClose.Padding = 5;
			this.buttonClose.StretchImage = false;
			this.buttonClose.TabIndex = 2;
			this.buttonClose.Text = "Close";
			this.buttonClose.TextDropShadow = true;
			this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
			// 
			// pianoControl1
			// 
			this.pianoControl1.BaseOctave = 0;
			this.pianoControl1.HighColor = System.Drawing.Color.Blue;
			this.pianoControl1.KeyStates = new bool[128];
			this.pianoControl1.Location = new System.Drawing.Point(1, 32);
			this.pianoControl1.LowerColor = System.Drawing.Color.White;
			this.pianoControl1.MouseEnabled = true;
			this.pianoControl1.MouseKeyOnColor = System.Drawing.Color.RoyalBlue;
			this.pianoControl1.Name = "pianoControl1";
			this.pianoControl1.Size = new System.Drawing.Size(392, 48);
			this.pianoControl1.TabIndex = 3;
			this.pianoControl1.PianoStateChanged += new PianoCntrl.PianoControlEventHandler(this.pianoControl1_PianoStateChanged);
			// 
			// numericUpDown1
			// 
			this.numericUpDown1.BackColor = System.Drawing.Color.White;
			this.numericUpDown1.Location = new System.Drawing.Point(96, 120);
			this.numericUpDown1.Maximum = new System.Decimal(new int[] {
																		   6,
																		   0,
																		   0,
																		   0});
			this.numericUpDown1.Name = "numericUpDown1";
			this.numericUpDown1.Size = new System.Drawing.Size(32, 21);
			this.numericUpDown1.TabIndex = 58;
			this.numericUpDown1.ValueChanged += new System.EventHandler(this.numericUpDown1_ValueChanged);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(9, 120);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(79, 17);
			this.label1.TabIndex = 57;
			this.label1.Text = "Lowest Octave";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.programDisplay);
			this.groupBox1.Controls.Add(this.bitmapButton1);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Controls.Add(this.velocitySlider);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.durationSlider);
			this.groupBox1.Location = new System.Drawing.Point(145, 80);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(240, 112);
			this.groupBox1.TabIndex = 63;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Preview Parameters";
			// 
			// programDisplay
			// 
			this.programDisplay.Location = new System.Drawing.Point(168, 80);
			this.programDisplay.Name = "programDisplay";
			this.programDisplay.ReadOnly = true;
			this.programDisplay.Size = new System.Drawing.Size(32, 21);
			this.programDisplay.TabIndex = 68;
			this.programDisplay.Text = "0";
			// 
			// bitmapButton1
			// 
			this.bitmapButton1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.bitmapButton1.BorderColor = System.Drawing.Color.DarkBlue;
			this.bitmapButton1.FocusRectangleEnabled = false;
			this.bitmapButton1.ForeColor = System.Drawing.Color.MidnightBlue;
			this.bitmapButton1.Image = null;
			this.bitmapButton1.ImageBorderColor = System.Drawing.Color.DeepSkyBlue;
			this.bitmapButton1.ImageBorderEnabled = true;
			this.bitmapButton1.ImageDropShadow = true;
			this.bitmapButton1.ImageFocused = null;
			this.bitmapButton1.ImageInactive = null;
			this.bitmapButton1.ImageMouseOver = null;
			this.bitmapButton1.ImageNormal = null;
			this.bitmapButton1.ImagePressed = null;
			this.bitmapButton1.InnerBorderColor = System.Drawing.Color.LightGray;
			this.bitmapButton1.InnerBorderColor_Focus = System.Drawing.Color.LightBlue;
			this.bitmapButton1.InnerBorderColor_MouseOver = System.Drawing.Color.DeepSkyBlue;
			this.bitmapButton1.Location = new System.Drawing.Point(80, 80);
			this.bitmapButton1.Name = "bitmapButton1";
			this.bitmapButton1.OffsetPressedContent = true;
			this.bitmapButton1.Padding = 5;
			this.bitmapButton1.StretchImage = false;
			this.bitmapButton1.TabIndex = 67;
			this.bitmapButton1.Text = "Set Program";
			this.bitmapButton1.TextDropShadow = false;
			this.toolTip1.SetToolTip(this.bitmapButton1, "Select program for preview");
			this.bitmapButton1.Click += new System.EventHandler(this.bitmapButton1_Click);
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(16, 48);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(56, 16);
			this.label3.TabIndex = 66;
			this.label3.Text = "Velocity";
			// 
			// velocitySlider
			// 
			this.velocitySlider.BarBorderColor = System.Drawing.Color.Black;
			this.velocitySlider.BarColor = System.Drawing.Color.AliceBlue;
			this.velocitySlider.BarOrientation = GradientControls.Orientations.Horizontal;
			this.velocitySlider.ControlCornerStyle = GradientControls.CornerStyles.Square;
			this.velocitySlider.Location = new System.Drawing.Point(72, 48);
			this.velocitySlider.Maximum = 127;
			this.velocitySlider.MaximumValueSide = GradientControls.Poles.Left;
			this.velocitySlider.Minimum = 1;
			this.velocitySlider.Name = "velocitySlider";
			this.velocitySlider.Size = new System.Drawing.Size(152, 16);
			this.velocitySlider.TabIndex = 65;
			this.toolTip1.SetToolTip(this.velocitySlider, "Velocity for note entry");
			this.velocitySlider.TrackerBorderColor = System.Drawing.Color.Navy;
			this.velocitySlider.TrackerColor = System.Drawing.Color.DeepSkyBlue;
			this.velocitySlider.TrackerSize = 16;
			this.velocitySlider.Value = 127;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(16, 16);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(56, 16);
			this.label2.TabIndex = 64;
			this.label2.Text = "Duration";
			// 
			// durationSlider
			// 
			this.durationSlider.BarBorderColor = System.Drawing.Color.DarkBlue;
			this.durationSlider.BarColor = System.Drawing.Color.AliceBlue;
			this.durationSlider.BarOrientation = GradientControls.Orientations.Horizontal;
			this.durationSlider.ControlCornerStyle = GradientControls.CornerStyles.Square;
			this.durationSlider.Location = new System.Drawing.Point(72, 16);
			this.durationSlider.Maximum = 20;
			this.durationSlider.MaximumValueSide = GradientControls.Poles.Left;
			this.durationSlider.Minimum = 1;
			this.durationSlider.Name = "durationSlider";
			this.durationSlider.Size = new System.Drawing.Size(152, 16);
			this.durationSlider.TabIndex = 63;
			this.toolTip1.SetToolTip(this.durationSlider, "Duration for note entry");
			this.durationSlider.TrackerBorderColor = System.Drawing.Color.Navy;
			this.durationSlider.TrackerColor = System.Drawing.Color.DeepSkyBlue;
			this.durationSlider.TrackerSize = 16;
			this.durationSlider.Value = 5;
			// 
			// reverseVelocityCheck
			// 
			this.reverseVelocityCheck.Location = new System.Drawing.Point(120, 200);
			this.reverseVelocityCheck.Name = "reverseVelocityCheck";
			this.reverseVelocityCheck.Properties.AllowFocused = false;
			this.reverseVelocityCheck.Properties.Caption = "Invert Velocity";
			this.reverseVelocityCheck.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.UltraFlat;
			this.reverseVelocityCheck.Size = new System.Drawing.Size(104, 22);
			this.reverseVelocityCheck.TabIndex = 66;
			this.toolTip1.SetToolTip(this.reverseVelocityCheck, "Velocity direction");
			this.reverseVelocityCheck.CheckedChanged += new System.EventHandler(this.reverseVelocityCheck_CheckedChanged);
			// 
			// channelEdit
			// 
			this.channelEdit.BackColor = System.Drawing.Color.White;
			this.channelEdit.Location = new System.Drawing.Point(96, 152);
			this.channelEdit.Maximum = new System.Decimal(new int[] {
																		16,
																		0,
																		0,
																		0});
			this.channelEdit.Minimum = new System.Decimal(new int[] {
																		1,
																		0,
																		0,
																		0});
			this.channelEdit.Name = "channelEdit";
			this.channelEdit.Size = new System.Drawing.Size(32, 21);
			this.channelEdit.TabIndex = 67;
			this.channelEdit.Value = new System.Decimal(new int[] {
																	  1,
																	  0,
																	  0,
																	  0});
			this.channelEdit.ValueChanged += new System.EventHandler(this.channelEdit_ValueChanged);
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(9, 152);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(79, 17);
			this.label4.TabIndex = 68;
			this.label4.Text = "MidiChannel";
			// 
			// timer1
			// 
			this.timer1.Enabled = true;
			this.timer1.SynchronizingObject = this;
			this.timer1.Elapsed += new System.Timers.ElapsedEventHandler(this.timer1_Elapsed);
			// 
			// clearButton
			// 
			this.clearButton.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.clearButton.BorderColor = System.Drawing.Color.DarkBlue;
			this.clearButton.FocusRectangleEnabled = false;
			this.clearButton.ForeColor = System.Drawing.Color.MidnightBlue;
			this.clearButton.Image = null;
			this.clearButton.ImageBorderColor = System.Drawing.Color.DeepSkyBlue;
			this.clearButton.ImageBorderEnabled = true;
			this.clearButton.ImageDropShadow = true;
			this.clearButton.ImageFocused = null;
			this.clearButton.ImageInactive = null;
			this.clearButton.ImageMouseOver = null;
			this.clearButton.ImageNormal = null;
			this.clearButton.ImagePressed = null;
			this.clearButton.InnerBorderColor = System.Drawing.Color.LightGray;
			this.clearButton.InnerBorderColor_Focus = System.Drawing.Color.LightBlue;
			this.clearButton.InnerBorderColor_MouseOver = System.Drawing.Color.DeepSkyBlue;
			this.clearButton.Location = new System.Drawing.Point(16, 88);
			this.clearButton.Name = "clearButton";
			this.clearButton.OffsetPressedContent = true;
			this.clearButton.Padding = 5;
			this.clearButton.Size = new System.Drawing.Size(96, 16);
			this.clearButton.StretchImage = false;
			this.clearButton.TabIndex = 69;
			this.clearButton.Text = "Clear All Notes";
			this.clearButton.TextDropShadow = true;
			this.clearButton.Click += new System.EventHandler(this.clearButton_Click);
			// 
			// nameEdit
			// 
			this.nameEdit.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.nameEdit.Location = new System.Drawing.Point(56, 8);
			this.nameEdit.Name = "nameEdit";
			this.nameEdit.Size = new System.Drawing.Size(128, 21);
			this.nameEdit.TabIndex = 70;
			this.nameEdit.Text = "";
			this.toolTip1.SetToolTip(this.nameEdit, "NoteList name");
			this.nameEdit.TextChanged += new System.EventHandler(this.nameEdit_TextChanged);
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(16, 8);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(40, 24);
			this.label5.TabIndex = 71;
			this.label5.Text = "Name";
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(9, 240);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(95, 17);
			this.label6.TabIndex = 73;
			this.label6.Text = "Grid Active Range";
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(8, 280);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(120, 17);
			this.label7.TabIndex = 75;
			this.label7.Text = "Output Velocity Range";
			// 
			// gridRange
			// 
			this.gridRange.DivisionNum = 10;
			this.gridRange.HeightOfBar = 8;
			this.gridRange.HeightOfMark = 12;
			this.gridRange.HeightOfTick = 3;
			this.gridRange.InnerColor = System.Drawing.Color.DarkBlue;
			this.gridRange.Location = new System.Drawing.Point(144, 232);
			this.gridRange.Name = "gridRange";
			this.gridRange.Orientation = ZzzzRangeBar.RangeBarOrientation.Horizontal;
			this.gridRange.RangeMaximum = 10;
			this.gridRange.RangeMinimum = 0;
			this.gridRange.ScaleOrientation = ZzzzRangeBar.TopBottomOrientation.Top;
			this.gridRange.Size = new System.Drawing.Size(240, 40);
			this.gridRange.TabIndex = 76;
			this.toolTip1.SetToolTip(this.gridRange, "Active area on grid");
			this.gridRange.TotalMaximum = 200;
			this.gridRange.TotalMinimum = 0;
			this.gridRange.RangeChanging += new ZzzzRangeBar.RangeBar.RangeChangedEventHandler(this.gridRange_RangeChanging);
			// 
			// velocityRange
			// 
			this.velocityRange.DivisionNum = 10;
			this.velocityRange.HeightOfBar = 8;
			this.velocityRange.HeightOfMark = 12;
			this.velocityRange.HeightOfTick = 3;
			this.velocityRange.InnerColor = System.Drawing.Color.DarkBlue;
			this.velocityRange.Location = new System.Drawing.Point(144, 272);
			this.velocityRange.Name = "velocityRange";
			this.velocityRange.Orientation = ZzzzRangeBar.RangeBarOrientation.Horizontal;
			this.velocityRange.RangeMaximum = 10;
			this.velocityRange.RangeMinimum = 0;
			this.velocityRange.ScaleOrientation = ZzzzRangeBar.TopBottomOrientation.Top;
			this.velocityRange.Size = new System.Drawing.Size(240, 40);
			this.velocityRange.TabIndex = 77;
			this.toolTip1.SetToolTip(this.velocityRange, "Output velocity scale");
			this.velocityRange.TotalMaximum = 127;
			this.velocityRange.TotalMinimum = 0;
			this.velocityRange.RangeChanging += new ZzzzRangeBar.RangeBar.RangeChangedEventHandler(this.velocityRange_RangeChanging);
			// 
			// reverseNotesCheck
			// 
			this.reverseNotesCheck.Location = new System.Drawing.Point(8, 200);
			this.reverseNotesCheck.Name = "reverseNotesCheck";
			this.reverseNotesCheck.Properties.AllowFocused = false;
			this.reverseNotesCheck.Properties.Caption = "Reverse Notes";
			this.reverseNotesCheck.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.UltraFlat;
			this.reverseNotesCheck.Size = new System.Drawing.Size(104, 22);
			this.reverseNotesCheck.TabIndex = 78;
			this.toolTip1.SetToolTip(this.reverseNotesCheck, "Select note direction");
			this.reverseNotesCheck.CheckedChanged += new System.EventHandler(this.reverseNotesCheck_CheckedChanged);
			// 
			// uniqueNotes
			// 
			this.uniqueNotes.Location = new System.Drawing.Point(232, 200);
			this.uniqueNotes.Name = "uniqueNotes";
			this.uniqueNotes.Properties.AllowFocused = false;
			this.uniqueNotes.Properties.Caption = "Unique consecutive notes";
			this.uniqueNotes.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.UltraFlat;
			this.uniqueNotes.Size = new System.Drawing.Size(152, 22);
			this.uniqueNotes.TabIndex = 79;
			this.toolTip1.SetToolTip(this.uniqueNotes, "Do not allow the same note twice in a row");
			this.uniqueNotes.CheckedChanged += new System.EventHandler(this.uniqueNotes_CheckedChanged);
			// 
			// NoteListEditor
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.BackColor = System.Drawing.Color.WhiteSmoke;
			this.ClientSize = new System.Drawing.Size(394, 344);
			this.ControlBox = false;
			this.Controls.Add(this.uniqueNotes);
			this.Controls.Add(this.reverseNotesCheck);
			this.Controls.Add(this.velocityRange);
			this.Controls.Add(this.gridRange);
			this.Controls.Add(this.label7);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.nameEdit);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.clearButton);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.channelEdit);
			this.Controls.Add(this.reverseVelocityCheck);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.numericUpDown1);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.pianoControl1);
			this.Controls.Add(this.buttonClose);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "NoteListEditor";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "NoteList Editor";
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).EndInit();
			this.groupBox1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.reverseVelocityCheck.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.channelEdit)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.timer1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.reverseNotesCheck.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.uniqueNotes.Properties)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		public void initMidi(IMidiSender midiSender)

		{
			midiOut = midiSender;
		}

		public void SendToMidi(GridNote theNote)

		{
			// The same message object is reused: after the note-on goes out, its command is
			// switched to NoteOff so the timer can send it later as the release.
			midiOut.Send(theNote.theMidiMsg);
			theNote.theMidiMsg.Command = ChannelCommand.NoteOff;

			queuedNotes.Add(theNote);
			// The timer runs on the form's thread because SynchronizingObject is the form, so the
			// list is never touched from two threads.
			this.timer1.Start();
		}
		public void ToolTip(bool tv)

		{
			toolTip1.Active = tv;
		}
		private void numericUpDown1_ValueChanged(object sender, System.EventArgs e)
		{
			this.pianoControl1.BaseOctave = (int) this.numericUpDown1.Value;
		}

		private void timer1_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			if (queuedNotes.Count!=0)

			{

				// Walks backwards so RemoveAt does not shift entries that have not been visited
				// yet.
				for (int i=queuedNotes.Count-1; i>=0; i--)

				{
					GridNote testNote = (GridNote) queuedNotes[i];

					// Each tick (100 ms, set in OnLoad) takes one from the note's counter; the
					// note-off goes out on the tick that reaches zero.
					if((--testNote.counter) == 0)

					{
						this.midiOut.Send(testNote.theMidiMsg);
						queuedNotes.RemoveAt(i);
					}
					else

					{
						// Writing the note back keeps the decremented counter even if GridNote is
						// a value type unboxed as a copy.
						queuedNotes[i] = testNote;
					}
				}
			}

		
		}

		private void pianoControl1_PianoStateChanged(object sender, PianoCntrl.KeyEventArgs e)
		{
			int noteNum;
			if(e.KeyOn)
			{

				// Key numbers are relative to the displayed octave, so with BaseOctave 2 and
				// KeyNum 5 the MIDI note is 29.
				noteNum = e.KeyNum + pianoControl1.BaseOctave*12;
				GridNote theNote = new GridNote((int) this.channelEdit.Value, noteNum, (int) velocitySlider.Value, (int) durationSlider.Value);
				SendToMidi(theNote);
			}
			keyStates = pianoControl1.KeyStates;
		

			// The list is rebuilt from all key states rather than patched, so key-off events
			// remove notes too; stored notes carry velocity 0 and duration 0.
			this.myEdit.DeleteAllNotes();
			for (int i=0; i<128; i++)

			{
				if (keyStates[i])

				{
					GridNote theNote = new GridNote((int) this.channelEdit.Value, i, 0, 0);
					myEdit.AddNote(theNote);
				}
			}

		}

		protected override void OnLoad(EventArgs e)
		{
			this.pianoControl1.MouseEnabled = true;
			this.pianoControl1.MouseKeyOnColor = Color.DodgerBlue;
			this.timer1.Interval = 100;
			this.nameEdit.Text = myEdit.MyName;
			// Setting the controls here fires their change handlers, which write the same values
			// back to the list.
			this.channelEdit.Value = myEdit.MidiChannel;
			this.reverseNotesCheck.Checked = myEdit.ReverseNotes;
			this.reverseVelocityCheck.Checked = myEdit.ReverseVelocity;
			this.uniqueNotes.Checked = myEdit.UniqueNotes;
			this.gridRange.RangeMaximum = myEdit.YMax;
			this.gridRange.RangeMinimum = myEdit.YMin;
			this.velocityRange.RangeMaximum = myEdit.VMax;
			this.velocityRange.RangeMinimum = myEdit.VMin;

			
			
			for (int i=0; i<128; i++)

			{
				keyStates[i] = false;
			}

			ArrayList listNotes = myEdit.TheNotes;
			foreach (GridNote theNote in listNotes)

			{
				// Data1 is the note number and indexes the 128-entry array, so it must lie in
				// 0–127.
				keyStates[theNote.theMidiMsg.Data1] = true;
			}
			pianoControl1.KeyStates = keyStates;

			base.OnLoad(e);
		}

		private void buttonClose_Click(object sender, System.EventArgs e)
		{
			// The editor is not shown again: its timer goes, and the notes still sounding get
			// their note-offs now.
			this.timer1.Dispose();
			foreach (GridNote theNote in queuedNotes)
				this.midiOut.Send(theNote.theMidiMsg);
			queuedNotes.Clear();
			this.Close();
		}

		private void bitmapButton1_Click(object sender, System.EventArgs e)
		{
			ProgramChanges.GmSelector mySelector = new ProgramChanges.GmSelector();
			mySelector.programNumber = currentProgram;
			if (CodeProject.Dialog.DlgBox.ShowDialog(mySelector) == DialogResult.OK) 
				
			{
				// The control shows channels 1–16, while the message takes them 0-based, so
				// channel 10 is sent as 9.
				ChannelMessage midiMsg = new ChannelMessage(ChannelCommand.ProgramChange, (int) this.channelEdit.Value-1, mySelector.programNumber);
				// Remembered so the selector opens on the last chosen program next time.
				currentProgram = mySelector.programNumber;
				programDisplay.Text = currentProgram.ToString();
				midiOut.Send(midiMsg);
			}
		}

		private void clearButton_Click(object sender, System.EventArgs e)
		{
			// The piano, the key array and the list are cleared together so they stay in step.
			pianoControl1.ClearAllKeys();
			keyStates = pianoControl1.KeyStates;
			myEdit.DeleteAllNotes();
		}

		private void reverseVelocityCheck_CheckedChanged(object sender, System.EventArgs e)
		{
			myEdit.ReverseVelocity = reverseVelocityCheck.Checked;
		}

		private void reverseNotesCheck_CheckedChanged(object sender, System.EventArgs e)
		{
			myEdit.ReverseNotes = reverseNotesCheck.Checked;
		}

		private void nameEdit_TextChanged(object sender, System.EventArgs e)
		{
			myEdit.MyName = nameEdit.Text;
		}

		private void channelEdit_ValueChanged(object sender, System.EventArgs e)
		{
			myEdit.MidiChannel = (int) channelEdit.Value;
		}

		private void gridRange_RangeChanging(object sender, System.EventArgs e)
		{
			// RangeChanging fires during the drag, so the list follows the bar live.
			myEdit.YMax = gridRange.RangeMaximum;
			myEdit.YMin = gridRange.RangeMinimum;
		}

		private void velocityRange_RangeChanging(object sender, System.EventArgs e)
		{
			myEdit.VMax = velocityRange.RangeMaximum;
			myEdit.VMin = velocityRange.RangeMinimum;
		}

		private void uniqueNotes_CheckedChanged(object sender, System.EventArgs e)
		{
			myEdit.UniqueNotes = uniqueNotes.Checked;
		}
	}
}
