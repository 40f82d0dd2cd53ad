/*
 * Exercises panels that MainForm hosts: the time value and duration bases and their link, the MIDI
 * delay, the MIDI display's keyboard and filter, the beat LED with the position bar during
 * playback, and a note list editor's program picker. Each panel is reached through the form's
 * named fields. Lengths are read through each panel's five check boxes, indexed from the longest
 * length to the shortest. Key presses go through the form, so the panels' key bindings are tested
 * where the form routes them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using GridDefinitions;
using Multimedia.Midi;
using Timebase;
using Xunit;
using BButton = BitmapButton.BitmapButton;

namespace TheGrid.Tests
{
	/// <summary>The panels and dialogs as MainForm uses them: time bases, MIDI delay, note list editor, MIDI display, playback.</summary>
	public class PanelTests
	{
		static bool[] Checks(Control panel)
		{
			// Reads the panel's five length check boxes in order, from the longest length to the
			// shortest.
			return Ui.Get<CheckEdit[]>(panel, "checkBoxes").Select(c => c.Checked).ToArray();
		}

		static bool[] Only(int i)
		{
			// The expected state when exactly one of the five lengths, index i, is selected.
			return Enumerable.Range(0, 5).Select(n => n == i).ToArray();
		}

		[Fact]
		public void TimeValueAndDurationSelectOneLengthAndFollowEachOtherWhileLinked()
		{
			MainForm f = Ui.NewMainForm();
			try
			{
				TimeBase main = Ui.Get<TimeBase>(f, "mainTimeBase"), dur = Ui.Get<TimeBase>(f, "durationTimeBase");
				Ui.Click(Ui.Get<CheckEdit>(main, "quarterCheck"));
				Assert.Equal(Only(1), Checks(main));
				Assert.Equal(Only(1), Checks(dur));
				Assert.Equal(8, dur.Duration());
				Ui.Key(f, 'c');          // time value eighth
				Assert.Equal(Only(2), Checks(main));
				Assert.Equal(2, dur.CurrentNote);
				Ui.Key(f, 'g');          // duration thirty-second
				Assert.Equal(Only(4), Checks(dur));
				Assert.Equal(Only(4), Checks(main));
				Assert.Equal(4, main.CurrentNote);
				// Unlinked, each panel keeps its own length.
				Ui.Click(Ui.Get<CheckEdit>(f, "linkCheck"));
				Ui.Key(f, 'x');
				Ui.Click(Ui.Get<CheckEdit>(dur, "halfCheck"));
				Assert.Equal(Only(1), Checks(main));
				Assert.Equal(Only(0), Checks(dur));
				Assert.Equal(16, dur.Duration());
				Assert.Equal(1, main.CurrentNote);
			}
			finally { f.Close(); f.Dispose(); }
		}

		[Fact]
		public void DelayKeysPickTheEchoLength()
		{
			MainForm f = Ui.WithOutput();
			try
			{
				MidiDelay d = Ui.Get<MidiDelay>(f, "midiDelay1");
				Ui.Key(f, 'e');
				Assert.Equal(Only(2), Checks(d));
				// A delay at index 2 lasts 8; index 4 lasts 2, a quarter of that.
				Assert.Equal(8, d.Duration());
				Ui.Key(f, 't');
				Assert.Equal(Only(4), Checks(d));
				Assert.Equal(4, d.CurrentNote);
				Assert.Equal(2, d.Duration());
			}
			finally { f.Close(); f.Dispose(); }
		}

		[Fact]
		public void MidiDisplayLightsSentNotesUntilTheirNoteOffFiltersAndTakesNewColours()
		{
			MainForm f = Ui.WithOutput();
			try
			{
				MidiHandler.MidiHandler mh = Ui.Get<MidiHandler.MidiHandler>(f, "midiHandler");
				PianoCntrl.PianoControl piano = Ui.Get<PianoCntrl.PianoControl>(mh, "pianoControl1");
				using (MidiCapture cap = new MidiCapture())
				{
					mh.SendToMidi(new GridNote(1, 60, 100, 2));
					Assert.True(piano.KeyStates[60]);
					mh.ThirtySecondTick();
					// A length of 2 counts thirty-second ticks, so the key stays lit after the
					// first tick and goes dark after the second.
					Assert.True(piano.KeyStates[60]);
					mh.ThirtySecondTick();
					Assert.False(piano.KeyStates[60]);
					// The note-off keeps the note-on's velocity of 100 (64 hex).
					Assert.Equal(new[] { "90 3C 64", "80 3C 64" }, cap.Lines);
				}
				// Only Channel 2: channel 1 still goes out but stays dark.
				Ui.Click(Ui.Get<CheckEdit>(mh, "filterChannels"));
				Ui.Get<NumericUpDown>(mh, "filterNumeric").Value = 2;
				mh.SendToMidi(new GridNote(1, 61, 100, 4));
				mh.SendToMidi(new GridNote(2, 62, 100, 4));
				Assert.False(piano.KeyStates[61]);
				Assert.True(piano.KeyStates[62]);
				// The colour buttons: the dialog's choice becomes the keyboard's velocity colour.
				ColorDialog cd = Ui.Get<ColorDialog>(mh, "colorDialog1");
				List<string> boxes = Ui.Dialogs(() => Ui.Get<Button>(mh, "vHigh").PerformClick(), dlg => cd.Color = Color.Red);
				Assert.Single(boxes);
				// Colours are compared by ARGB, because Color equality also compares names, and a
				// named colour differs from an unnamed one with the same value.
				Assert.Equal(Color.Red.ToArgb(), piano.HighColor.ToArgb());
				Assert.Equal(Color.Red.ToArgb(), Ui.Get<Button>(mh, "vHigh").BackColor.ToArgb());
			}
			finally { f.Close(); f.Dispose(); }
		}

		[Fact]
		public void WhilePlayingTheLedBlinksOnEachBeatAndThePositionBarFollows()
		{
			MainForm f = Ui.WithOutput();
			try
			{
				Ui.Call(f, "OpenMidiFile", MidiFiles.Write(250000, 1));
				GMS.Instruments.LED.LED led = Ui.Get<GMS.Instruments.LED.LED>(f, "led1");
				GradientControls.ColorTrackBar bar = Ui.Get<GradientControls.ColorTrackBar>(f, "cTB");
				// The file spans four quarters of 96 ticks, 384 ticks in all.
				Assert.Equal(384, bar.Maximum);
				List<int> positions = new List<int>();
				int on = 0, off = 0, last = led.Value;
				using (new MidiCapture())
				{
					Ui.Click(Ui.Get<BButton>(f, "startButton"));
					DateTime end = DateTime.Now.AddSeconds(4);   // the file lasts one second
					// The loop stops after four LED-off changes, or after 4 s if playback stalls.
					while (off < 4 && DateTime.Now < end)
					{
						Application.DoEvents();
						System.Threading.Thread.Sleep(2);
						if (led.Value != last)
						{
							// The bar's value is sampled each time the LED lights, giving one
							// position per beat.
							if (led.Value == 1) { on++; positions.Add(bar.Value); } else off++;
							last = led.Value;
						}
					}
				}
				// Four beats in the file: the LED lights on each and goes out between them.
				Assert.Equal(4, on);
				Assert.Equal(4, off);
				// The positions are 96 ticks apart, one for each beat.
				Assert.Equal(new[] { 95, 191, 287, 383 }, positions);
			}
			finally { f.Close(); f.Dispose(); }
		}

		[Fact]
		public void NoteListEditorsSetProgramSendsTheProgramPickedWithOk()
		{
			MainForm f = Ui.WithOutput();
			NoteListEditor ed = new NoteListEditor(new NoteList(DateTime.Now));
			try
			{
				// Set Program in a shown note list editor opens the GM selector through DlgBox.
				ed.initMidi(Ui.Get<Sequencer>(f, "sequencer1").MidiSender);
				ed.Show();
				// Opens the picker from the editor, selects the given program index, and closes
				// the picker with the named button.
				Func<string, int, List<string>> pick = (button, program) => Ui.Dialogs(() => Ui.Click(Ui.Get<BButton>(ed, "bitmapButton1")), d =>
				{
					Ui.Find<ListBox>(d, "programList").SelectedIndex = program;
					Ui.Click(Ui.Get<BButton>(d, button));
				});
				TextBox shown = Ui.Get<TextBox>(ed, "programDisplay");
				using (MidiCapture cap = new MidiCapture())
				{
					Assert.Single(pick("buttonOkay", 42));
					Assert.Equal("42", shown.Text);
					Assert.Single(pick("buttonCancel", 7));
					Assert.Equal("42", shown.Text);
					// Only the confirmed choice, program 42 (2A), was sent on channel 1; the
					// cancelled pick sent nothing and left the display at "42".
					Assert.Equal(new[] { "C0 2A" }, cap.Lines);
				}
			}
			finally { ed.Dispose(); f.Close(); f.Dispose(); }
		}
	}
}
