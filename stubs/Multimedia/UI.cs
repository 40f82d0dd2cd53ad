// Stand-in for the outside MIDI toolkit's dialogs (Multimedia.Midi.UI): modal forms that list the
// console MIDI devices by name with OK / Cancel and return the chosen id, and a control that picks
// one of the 128 General MIDI (level 1) programs by name.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Multimedia.Midi.UI
{
	public class MidiDeviceDialog : Form
	{
		private ListBox deviceList;
		private Button buttonOk;
		private Button buttonCancel;

		protected MidiDeviceDialog(string title, string[] deviceNames, int currentId)
		{
			InitializeComponent();
			this.Text = title;
			this.deviceList.Items.AddRange(deviceNames);
			this.deviceList.SelectedIndex = currentId >= 0 && currentId < deviceNames.Length ? currentId : 0;
		}

		// The index of the chosen device, which is its id; -1 if none is chosen.
		public int SelectedDeviceID
		{
			get { return deviceList.SelectedIndex; }
		}

		private void InitializeComponent()
		{
			this.deviceList = new ListBox();
			this.buttonOk = new Button();
			this.buttonCancel = new Button();
			this.SuspendLayout();
			// 
			// deviceList
			// 
			this.deviceList.Location = new Point(8, 8);
			this.deviceList.Name = "deviceList";
			this.deviceList.Size = new Size(256, 95);
			this.deviceList.TabIndex = 0;
			// 
			// buttonOk
			// 
			this.buttonOk.DialogResult = DialogResult.OK;
			this.buttonOk.Location = new Point(108, 112);
			this.buttonOk.Name = "buttonOk";
			this.buttonOk.Size = new Size(75, 23);
			this.buttonOk.TabIndex = 1;
			this.buttonOk.Text = "OK";
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = DialogResult.Cancel;
			this.buttonCancel.Location = new Point(189, 112);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new Size(75, 23);
			this.buttonCancel.TabIndex = 2;
			this.buttonCancel.Text = "Cancel";
			// 
			// MidiDeviceDialog
			// 
			this.AcceptButton = this.buttonOk;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new Size(272, 143);
			this.Controls.Add(this.deviceList);
			this.Controls.Add(this.buttonOk);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "MidiDeviceDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.ResumeLayout(false);
		}
	}

	public class MidiOutDeviceDialog : MidiDeviceDialog
	{
		public MidiOutDeviceDialog(int currentId) : base("MIDI Output Device", new string[] { ConsoleMidiOut.Name }, currentId)
		{
		}
	}

	public class MidiInDeviceDialog : MidiDeviceDialog
	{
		public MidiInDeviceDialog(int currentId) : base("MIDI Input Device", new string[] { ConsoleMidiIn.Name }, currentId)
		{
		}
	}

	public class GMProgramSelector : UserControl
	{
		private static readonly string[] programNames =
		{
			"Acoustic Grand Piano", "Bright Acoustic Piano", "Electric Grand Piano", "Honky-tonk Piano",
			"Electric Piano 1", "Electric Piano 2", "Harpsichord", "Clavi",
			"Celesta", "Glockenspiel", "Music Box", "Vibraphone",
			"Marimba", "Xylophone", "Tubular Bells", "Dulcimer",
			"Drawbar Organ", "Percussive Organ", "Rock Organ", "Church Organ",
			"Reed Organ", "Accordion", "Harmonica", "Tango Accordion",
			"Acoustic Guitar (nylon)", "Acoustic Guitar (steel)", "Electric Guitar (jazz)", "Electric Guitar (clean)",
			"Electric Guitar (muted)", "Overdriven Guitar", "Distortion Guitar", "Guitar Harmonics",
			"Acoustic Bass", "Electric Bass (finger)", "Electric Bass (pick)", "Fretless Bass",
			"Slap Bass 1", "Slap Bass 2", "Synth Bass 1", "Synth Bass 2",
			"Violin", "Viola", "Cello", "Contrabass",
			"Tremolo Strings", "Pizzicato Strings", "Orchestral Harp", "Timpani",
			"String Ensemble 1", "String Ensemble 2", "SynthStrings 1", "SynthStrings 2",
			"Choir Aahs", "Voice Oohs", "Synth Voice", "Orchestra Hit",
			"Trumpet", "Trombone", "Tuba", "Muted Trumpet",
			"French Horn", "Brass Section", "SynthBrass 1", "SynthBrass 2",
			"Soprano Sax", "Alto Sax", "Tenor Sax", "Baritone Sax",
			"Oboe", "English Horn", "Bassoon", "Clarinet",
			"Piccolo", "Flute", "Recorder", "Pan Flute",
			"Blown Bottle", "Shakuhachi", "Whistle", "Ocarina",
			"Lead 1 (square)", "Lead 2 (sawtooth)", "Lead 3 (calliope)", "Lead 4 (chiff)",
			"Lead 5 (charang)", "Lead 6 (voice)", "Lead 7 (fifths)", "Lead 8 (bass + lead)",
			"Pad 1 (new age)", "Pad 2 (warm)", "Pad 3 (polysynth)", "Pad 4 (choir)",
			"Pad 5 (bowed)", "Pad 6 (metallic)", "Pad 7 (halo)", "Pad 8 (sweep)",
			"FX 1 (rain)", "FX 2 (soundtrack)", "FX 3 (crystal)", "FX 4 (atmosphere)",
			"FX 5 (brightness)", "FX 6 (goblins)", "FX 7 (echoes)", "FX 8 (sci-fi)",
			"Sitar", "Banjo", "Shamisen", "Koto",
			"Kalimba", "Bag pipe", "Fiddle", "Shanai",
			"Tinkle Bell", "Agogo", "Steel Drums", "Woodblock",
			"Taiko Drum", "Melodic Tom", "Synth Drum", "Reverse Cymbal",
			"Guitar Fret Noise", "Breath Noise", "Seashore", "Bird Tweet",
			"Telephone Ring", "Helicopter", "Applause", "Gunshot"
		};
		private ListBox programList;

		public GMProgramSelector()
		{
			InitializeComponent();
			for (int i = 0; i < programNames.Length; i++)
				this.programList.Items.Add(i + " " + programNames[i]);
			this.programList.SelectedIndex = 0;
		}

		// The chosen program, 0 to 127.
		public int ProgramNumber
		{
			get { return Math.Max(programList.SelectedIndex, 0); }
			set
			{
				if (value < 0 || value > 127)
					throw new ArgumentOutOfRangeException("ProgramNumber", value, "ProgramNumber must be 0 to 127.");
				programList.SelectedIndex = value;
			}
		}

		private void InitializeComponent()
		{
			this.programList = new ListBox();
			this.SuspendLayout();
			// 
			// programList
			// 
			this.programList.Dock = DockStyle.Fill;
			this.programList.IntegralHeight = false;
			this.programList.Name = "programList";
			this.programList.TabIndex = 0;
			// 
			// GMProgramSelector
			// 
			this.Controls.Add(this.programList);
			this.Name = "GMProgramSelector";
			this.Size = new Size(375, 120);
			this.ResumeLayout(false);
		}
	}
}
