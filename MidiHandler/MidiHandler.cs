/*
 * A Windows Forms user control that sends grid notes to a MIDI output, lights them on a
 * display-only piano, and later sends a matching note-off for each one. SendToMidi sends a note,
 * turns its message into a NoteOff and queues it. ThirtySecondTick counts each queued note down
 * and sends its note-off when the count reaches zero, unless Hold has paused it. initMidi must run
 * before any send, or SendToMidi and the panic button show an error and return. Velocity colors
 * stay in step across the two color buttons, the gradient bar and the piano; they are read from
 * the registry in OnLoad, written back on Dispose, and copied to and from MidiHandlerData through
 * the Data property.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using Microsoft.Win32;

using Multimedia.Midi;
using GMS.Instruments.Common;
using GridDefinitions;

namespace MidiHandler
{
    public class MidiHandler : System.Windows.Forms.UserControl
	{
		// registry data
		private static string appRegPath = @"Software\Example Tools\TheGrid";

		// data that doesn't get saved
		private System.ComponentModel.IContainer components;
		private IMidiSender midiOut;
		private GMS.Instruments.Common.ImageCollection ImageCollection1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ColorDialog colorDialog1;
        private DevExpress.XtraEditors.CheckEdit filterChannels;
        private System.Windows.Forms.NumericUpDown filterNumeric;
        private System.Windows.Forms.Button vHigh;
        private System.Windows.Forms.Button vLow;
		private NumericUpDown lowestOctave;
        /// <summary>
        /// Holds notes that have already been sent and whose message is now a NoteOff;
        /// ThirtySecondTick removes each one once its counter runs out.
        /// </summary>
        private ArrayList queuedNotes = new ArrayList();
        private Gradient.GLabel gradient;
        private GroupBox groupBox2;
        private BitmapButton.BitmapButton resetButton;
        /// <summary>
        /// While true, ThirtySecondTick does nothing, so queued note-offs wait and new ones keep
        /// piling up.
        /// </summary>
        private bool hold;
        /// <summary>
        /// Only initMidi sets this; it guards every send that the user can start.
        /// </summary>
        private bool outputSet;
        private ToolTip toolTip1;
		
        private MidiHandlerData data = new MidiHandlerData();

        // start serializable data - anything added here will automatically
        // get saved and restored when running
        public MidiHandlerData Data
        {
            // Copies the current control values into the same instance it returns, so any earlier
            // caller holding that object sees them change.
            get 
            { 
                // First, read values from the controls into the structure.
                data.filterNumeric = (int)filterNumeric.Value;
                data.lowestOctave = (int)lowestOctave.Value;
                data.filterChannels = filterChannels.Checked;
                data.vLow = vLow.BackColor;
                data.vHigh = vHigh.BackColor;

                return data;
            }
            set 
            {
                // The object is kept by reference. Values outside the NumericUpDown ranges (1-16
                // and 0-6) throw ArgumentOutOfRangeException, and each assignment can fire that
                // control's ValueChanged handler.
                data = value;

                // Second, initialize controls from the structure.
                filterNumeric.Value = data.filterNumeric;
                lowestOctave.Value = data.lowestOctave;
                filterChannels.Checked = data.filterChannels;
                vLow.BackColor = data.vLow;
                vHigh.BackColor = data.vHigh;

                gradient.BeginColor = data.vLow;
                pianoControl1.LowerColor = data.vLow;
                pianoControl1.HighColor = data.vHigh;
                gradient.EndColor = data.vHigh;

                // Both colors are set before the color array is rebuilt. The gradient needs a
                // Refresh because the GLabel setters only store the color.
                pianoControl1.BuildColorArray();
                gradient.Refresh();
            }
        }
        // end serializeable data
		private PianoCntrl.PianoControl pianoControl1;
		
        public MidiHandler()
		{
			InitializeComponent();

			// The piano only displays notes. The colors of the designer's buttons then override
			// the piano and gradient colors set in the designer.
			pianoControl1.MouseEnabled = false;

			pianoControl1.LowerColor = vLow.BackColor;
			gradient.BeginColor = vLow.BackColor;
			pianoControl1.HighColor  = vHigh.BackColor;
			gradient.EndColor = vHigh.BackColor;

			pianoControl1.BuildColorArray();

            hold = false;
            outputSet = false;
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Saves only on an explicit dispose with components present. Colors are stored as
				// signed ARGB strings; for example, opaque (214,238,254) is stored as "-2691330",
				// which OnLoad parses back with Convert.ToInt32.
				if(components != null)
				{
					// Save values here
					RegistryKey argKey = Registry.CurrentUser.CreateSubKey(appRegPath);
					
					if (argKey != null)
					{
						argKey.SetValue("VelocityLow",  vLow.BackColor.ToArgb().ToString());
						argKey.SetValue("VelocityHigh", vHigh.BackColor.ToArgb().ToString());
						argKey.Close();
					}

					components.Dispose();
				}
			}

			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MidiHandler));
			this.ImageCollection1 = new GMS.Instruments.Common.ImageCollection();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.pianoControl1 = new PianoCntrl.PianoControl();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.resetButton = new BitmapButton.BitmapButton();
			this.gradient = new Gradient.GLabel();
			this.filterNumeric = new System.Windows.Forms.NumericUpDown();
			this.filterChannels = new DevExpress.XtraEditors.CheckEdit();
			this.vHigh = new System.Windows.Forms.Button();
			this.label5 = new System.Windows.Forms.Label();
			this.vLow = new System.Windows.Forms.Button();
			this.label4 = new System.Windows.Forms.Label();
			this.lowestOctave = new System.Windows.Forms.NumericUpDown();
			this.label1 = new System.Windows.Forms.Label();
			this.colorDialog1 = new System.Windows.Forms.ColorDialog();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.filterNumeric)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.filterChannels.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lowestOctave)).BeginInit();
			this.SuspendLayout();
			// 
			// ImageCollection1
			// 
			this.ImageCollection1.DataStream = ((GMS.Instruments.Common.XMLDataType)(resources.GetObject("ImageCollection1.DataStream")));
			// 
			// groupBox1
			// 
			this.groupBox1.BackColor = System.Drawing.Color.WhiteSmoke;
			this.groupBox1.Controls.Add(this.pianoControl1);
			this.groupBox1.Controls.Add(this.groupBox2);
			this.groupBox1.Controls.Add(this.gradient);
			this.groupBox1.Controls.Add(this.filterNumeric);
			this.groupBox1.Controls.Add(this.filterChannels);
			this.groupBox1.Controls.Add(this.vHigh);
			this.groupBox1.Controls.Add(this.label5);
			this.groupBox1.Controls.Add(this.vLow);
			this.groupBox1.Controls.Add(this.label4);
			this.groupBox1.Controls.Add(this.lowestOctave);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Location = new System.Drawing.Point(0, 0);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(400, 120);
			this.groupBox1.TabIndex = 55;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Midi Display";
			// 
			// pianoControl1
			// 
			this.pianoControl1.BaseOctave = 0;
			this.pianoControl1.HighColor = System.Drawing.Color.Blue;
			this.pianoControl1.KeyStates = new bool[128];
			this.pianoControl1.Location = new System.Drawing.Point(4, 12);
			this.pianoControl1.LowerColor = System.Drawing.Color.White;
			this.pianoControl1.MouseEnabled = true;
			this.pianoControl1.MouseKeyOnColor = System.Drawing.Color.Blue;
			this.pianoControl1.Name = "pianoControl1";
			this.pianoControl1.Size = new System.Drawing.Size(392, 48);
			this.pianoControl1.TabIndex = 71;
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.resetButton);
			this.groupBox2.Location = new System.Drawing.Point(338, 58);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(56, 56);
			this.groupBox2.TabIndex = 70;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Panic";
			// 
			// resetButton
			// 
			this.resetButton.BackColor = System.Drawing.Color.LightGray;
			this.resetButton.BorderColor = System.Drawing.Color.Black;
			this.resetButton.FocusRectangleEnabled = false;
			this.resetButton.Image = null;
			this.resetButton.ImageBorderColor = System.Drawing.Color.Chocolate;
			this.resetButton.ImageBorderEnabled = false;
			this.resetButton.ImageDropShadow = false;
			this.resetButton.ImageFocused = null;
			this.resetButton.ImageInactive = null;
			this.resetButton.ImageMouseOver = null;
			this.resetButton.ImageNormal = ((System.Drawing.Image)(resources.GetObject("resetButton.ImageNormal")));
			this.resetButton.ImagePressed = ((System.Drawing.Image)(resources.GetObject("resetButton.ImagePressed")));
			this.resetButton.InnerBorderColor = System.Drawing.Color.LightGray;
			this.resetButton.InnerBorderColor_Focus = System.Drawing.Color.LightBlue;
			this.resetButton.InnerBorderColor_MouseOver = System.Drawing.Color.DeepSkyBlue;
			this.resetButton.Location = new System.Drawing.Point(16, 16);
			this.resetButton.Name = "resetButton";
			this.resetButton.OffsetPressedContent = true;
			this.resetButton.Padding = 0;
			this.resetButton.Size = new System.Drawing.Size(24, 24);
			this.resetButton.StretchImage = false;
			this.resetButton.TabIndex = 67;
			this.resetButton.TextDropShadow = true;
			this.toolTip1.SetToolTip(this.resetButton, "Panic button, sends all notes off");
			this.resetButton.Click += new System.EventHandler(this.resetButton_Click_1);
			// 
			// gradient
			// 
			this.gradient.BeginColor = System.Drawing.Color.PowderBlue;
			this.gradient.EndColor = System.Drawing.Color.Blue;
			this.gradient.Location = new System.Drawing.Point(152, 96);
			this.gradient.Name = "gradient";
			this.gradient.Size = new System.Drawing.Size(176, 8);
			this.gradient.TabIndex = 69;
			this.toolTip1.SetToolTip(this.gradient, "Display velocity range");
			// 
			// filterNumeric
			// 
			this.filterNumeric.BackColor = System.Drawing.Color.White;
			this.filterNumeric.Enabled = false;
			this.filterNumeric.Location = new System.Drawing.Point(99, 88);
			this.filterNumeric.Maximum = new decimal(new int[] {
            16,
            0,
            0,
            0});
			this.filterNumeric.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.filterNumeric.Name = "filterNumeric";
			this.filterNumeric.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.filterNumeric.Size = new System.Drawing.Size(37, 20);
			this.filterNumeric.TabIndex = 68;
			this.toolTip1.SetToolTip(this.filterNumeric, "Midi Channel to display");
			this.filterNumeric.UpDownAlign = System.Windows.Forms.LeftRightAlignment.Left;
			this.filterNumeric.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.filterNumeric.ValueChanged += new System.EventHandler(this.filterNumeric_ValueChanged);
			// 
			// filterChannels
			// 
			this.filterChannels.Location = new System.Drawing.Point(11, 88);
			this.filterChannels.Name = "filterChannels";
			// 
			// 
			// 
			this.filterChannels.Properties.AllowFocused = false;
			this.filterChannels.Properties.Caption = "Only Channel ";
			this.filterChannels.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Style9;
			this.filterChannels.Size = new System.Drawing.Size(95, 22);
			this.filterChannels.TabIndex = 67;
			this.toolTip1.SetToolTip(this.filterChannels, "Enable/Disalbe channel display filter");
			this.filterChannels.CheckedChanged += new System.EventHandler(this.filterChannels_CheckedChanged);
			// 
			// vHigh
			// 
			this.vHigh.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(5)), ((System.Byte)(94)), ((System.Byte)(190)));
			this.vHigh.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.vHigh.Location = new System.Drawing.Point(312, 72);
			this.vHigh.Name = "vHigh";
			this.vHigh.Size = new System.Drawing.Size(16, 14);
			this.vHigh.TabIndex = 64;
			this.toolTip1.SetToolTip(this.vHigh, "Maximum velocity color");
			this.vHigh.Click += new System.EventHandler(this.vHigh_Click);
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(240, 72);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(72, 16);
			this.label5.TabIndex = 63;
			this.label5.Text = "Velocity high:";
			// 
			// vLow
			// 
			this.vLow.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(214)), ((System.Byte)(238)), ((System.Byte)(254)));
			this.vLow.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.vLow.Location = new System.Drawing.Point(216, 72);
			this.vLow.Name = "vLow";
			this.vLow.Size = new System.Drawing.Size(16, 14);
			this.vLow.TabIndex = 62;
			this.toolTip1.SetToolTip(this.vLow, "Minimum velocity color");
			this.vLow.Click += new System.EventHandler(this.vLow_Click);
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(144, 72);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(69, 16);
			this.label4.TabIndex = 61;
			this.label4.Text = "Velocity low:";
			// 
			// lowestOctave
			// 
			this.lowestOctave.BackColor = System.Drawing.Color.White;
			this.lowestOctave.Location = new System.Drawing.Point(99, 64);
			this.lowestOctave.Maximum = new decimal(new int[] {
            6,
            0,
            0,
            0});
			this.lowestOctave.Name = "lowestOctave";
			this.lowestOctave.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.lowestOctave.Size = new System.Drawing.Size(37, 20);
			this.lowestOctave.TabIndex = 56;
			this.toolTip1.SetToolTip(this.lowestOctave, "Lowest octave for display keyboard");
			this.lowestOctave.UpDownAlign = System.Windows.Forms.LeftRightAlignment.Left;
			this.lowestOctave.ValueChanged += new System.EventHandler(this.lowestOctave_ValueChanged);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(19, 66);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(79, 17);
			this.label1.TabIndex = 55;
			this.label1.Text = "Lowest Octave";
			// 
			// MidiHandler
			// 
			this.Controls.Add(this.groupBox1);
			this.Name = "MidiHandler";
			this.Size = new System.Drawing.Size(400, 120);
			this.groupBox1.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.filterNumeric)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.filterChannels.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lowestOctave)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// No null check is made; outputSet becomes true for whatever sender is passed.
		/// </summary>
		public void initMidi(IMidiSender midiSender)
		{
			midiOut = midiSender;
            outputSet = true;
		}

        public void SendToMidi(GridNote theNote)
        {
            if (!outputSet)
            {
                CodeProject.Dialog.MsgBox.Show("You must select a Midi Output first!", "Output not Selected", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
 
            try 
            {
                // MidiChannel counts from 0 and the filter counts from 1, so channel 9 shows when
                // the filter reads 10. Display errors are swallowed, and the note is still sent.
                if (filterChannels.Checked)
                {
                    if (theNote.theMidiMsg.MidiChannel + 1 == (int)filterNumeric.Value)
                    {
                        pianoControl1.ProcessNote(theNote.theMidiMsg);
                    }
                }
                else
                {
                    pianoControl1.ProcessNote(theNote.theMidiMsg);
                }
            }
            catch {}

            midiOut.Send(theNote.theMidiMsg);

            // Only the command changes, so the queued message keeps the channel and data of the
            // note just sent and later serves as its note-off.
            theNote.theMidiMsg.Command = ChannelCommand.NoteOff;
            queuedNotes.Add(theNote);
        }

        public void ThirtySecondTick()
        {
            if (queuedNotes.Count != 0 && hold == false)
            {
                // Walking backwards lets RemoveAt(i) run without shifting entries that have not
                // been visited yet.
                for (int i = queuedNotes.Count - 1; i >= 0; i--)
                {
                    GridNote test = (GridNote)queuedNotes[i];

                    // The counter is decremented before the test, so a note queued with 3 sends
                    // its note-off on the third tick. A counter that starts at zero or below keeps
                    // falling and the note stays queued.
                    if (--test.counter == 0)
                    {
                        if (filterChannels.Checked)
                        {
                            if (test.theMidiMsg.MidiChannel + 1 == (int)filterNumeric.Value)
                            {
                                pianoControl1.ProcessNote(test.theMidiMsg);
                            }
                        }
                        else
                        {
                            pianoControl1.ProcessNote(test.theMidiMsg);
                        }

                        midiOut.Send(test.theMidiMsg);

                        queuedNotes.RemoveAt(i);
                    }
                    else
                    {
                        // Writing the element back keeps the decremented counter in the list even
                        // when the cast hands out a copy, as it does for a boxed struct.
                        queuedNotes[i] = test;
                    }
                }
            }
        }

        public void Hold(bool hval)
        {
            hold = hval;
        }

        public void ToolTip(bool tv)
        {
            toolTip1.Active = tv;
        }

        private void lowestOctave_ValueChanged(object sender, System.EventArgs e)
        {
            // The value is 0-6, taken from the designer range.
            pianoControl1.BaseOctave = (int)lowestOctave.Value;
        }

        /// <summary>
        /// The dialog opens on the current color. On OK the button, piano and gradient all get the
        /// new low color, and then the gradient is redrawn and the piano colors are rebuilt.
        /// </summary>
        private void vLow_Click(object sender, System.EventArgs e)
        {
            colorDialog1.Color = vLow.BackColor;

            if (CodeProject.Dialog.DlgBox.ShowDialog(colorDialog1) == DialogResult.OK)
            {
                vLow.BackColor = colorDialog1.Color;

                pianoControl1.LowerColor = colorDialog1.Color;
                gradient.BeginColor = colorDialog1.Color;

                gradient.Refresh();
                pianoControl1.BuildColorArray();
            }
        }

        /// <summary>
        /// Mirrors vLow_Click for the high end of the velocity range.
        /// </summary>
        private void vHigh_Click(object sender, System.EventArgs e)
        {
            colorDialog1.Color = vHigh.BackColor;

            if (CodeProject.Dialog.DlgBox.ShowDialog(colorDialog1) == DialogResult.OK)
            {
                vHigh.BackColor = colorDialog1.Color;

                pianoControl1.HighColor  = colorDialog1.Color;
                gradient.EndColor = colorDialog1.Color;

                gradient.Refresh();
                pianoControl1.BuildColorArray();
             }
        }

        public void ClearAll()
        {
            pianoControl1.ClearAllKeys();
        }

        private void filterChannels_CheckedChanged(object sender, System.EventArgs e)
        {
            filterNumeric.Enabled = filterChannels.Checked;
            // Note-offs for channels that the filter hides never reach the piano, so keys are
            // cleared to keep lit keys from sticking.
            pianoControl1.ClearAllKeys();
        }

        private void resetButton_Click_1(object sender, System.EventArgs e)
        {
            if (!outputSet)
            {
                CodeProject.Dialog.MsgBox.Show("You must select a Midi Output first!", "Output not Selected", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Send Midi Reset
            SysRealtimeMessage resetMessage = new SysRealtimeMessage (SysRealtimeType.SystemReset);
            midiOut.Send(resetMessage);

            // Clear Piano Keys
            pianoControl1.ClearAllKeys();
            
            // Send All Notes Off on all channels
            ChannelMessage message = new ChannelMessage(ChannelCommand.ControlChange);
            // Controller 123 is the standard MIDI All Notes Off message. It is sent on channels 0
            // to 15 after the system reset. queuedNotes is left untouched, so pending note-offs
            // still go out on later ticks.
            message.Data1 = 123;
            for (int channel = 0; channel < 16; channel++)
            {
                message.MidiChannel = channel;
                midiOut.Send(message);
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            // Restore values here
            RegistryKey argKey = Registry.CurrentUser.OpenSubKey(appRegPath);

            // A missing key or value leaves the designer colors in place; a missing value reads as
            // an empty string.
            if (argKey != null)
            {
                string returnValue;
                returnValue = (String)argKey.GetValue("VelocityLow",  "");
                if (returnValue.Length != 0)
                {
                    vLow.BackColor  = Color.FromArgb(Convert.ToInt32(returnValue));
                }
                returnValue = (String)argKey.GetValue("VelocityHigh", "");
                if (returnValue.Length != 0)
                {
                    vHigh.BackColor = Color.FromArgb(Convert.ToInt32(returnValue));
                }

                pianoControl1.LowerColor = vLow.BackColor;
                gradient.BeginColor = vLow.BackColor;
                pianoControl1.HighColor  = vHigh.BackColor;
                gradient.EndColor = vHigh.BackColor;

                gradient.Refresh();
                pianoControl1.BuildColorArray();
                argKey.Close();
            }

            base.OnLoad(e);
        }

        private void filterNumeric_ValueChanged(object sender, System.EventArgs e)
        {
            pianoControl1.ClearAllKeys();
        }
	}

    /// <summary>
    /// Plain serializable fields that the Data property copies into and out of the controls.
    /// </summary>
    [Serializable] public class MidiHandlerData
    {
        public bool filterChannels;
        public int filterNumeric;
        public int lowestOctave;
        public Color vLow;
        public Color vHigh;
    }
}
