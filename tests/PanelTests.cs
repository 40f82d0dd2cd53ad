using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BitmapButton;
using CodeProject.Dialog;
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
			return Ui.Get<CheckEdit[]>(panel, "checkBoxes").Select(c => c.Checked).ToArray();
		}

		static bool[] Only(int i)
		{
			return Enumerable.Range(0, 5).Select(n => n == i).ToArray();
		}

		/// <summary>A mouse drag across a control, through its own mouse handlers.</summary>
		static void Drag(Control c, int x0, int x1, int y)
		{
			Ui.Call(c, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, x0, y, 0));
			Ui.Call(c, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, x1, y, 0));
			Ui.Call(c, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, x1, y, 0));
		}

		/// <summary>
		/// Runs an action that opens modal windows and hands each to answer; unlike Ui.Dialogs it does not
		/// close them itself, except one still open 2 s after its answer or whose answer threw (thrown again
		/// after), which gets DialogResult.Abort.
		/// Returns the windows answered (their DialogResult is the one ShowDialog returned).
		/// </summary>
		static List<Form> Answer(Action action, Action<Form> answer)
		{
			List<Form> seen = new List<Form>();
			HashSet<Form> before = new HashSet<Form>(Application.OpenForms.Cast<Form>());
			int wait = 0;
			Exception error = null;
			Timer t = new Timer();
			t.Interval = 50;
			t.Tick += delegate
			{
				foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
				{
					if (before.Contains(f) || !f.Visible || !f.Modal)
						continue;
					before.Add(f);
					seen.Add(f);
					wait = 0;
					try { answer(f); }
					catch (Exception e) { error = e; f.DialogResult = DialogResult.Abort; }
				}
				if (seen.Count > 0 && seen.Last().Visible && ++wait > 40)
					seen.Last().DialogResult = DialogResult.Abort;
			};
			t.Start();
			try { action(); }
			finally { t.Stop(); t.Dispose(); }
			if (error != null)
				throw new InvalidOperationException("answering " + seen.Last().Text + " failed", error);
			return seen;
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
		public void DelayKeysPickTheEchoLengthAndRepeatsTheEchoCount()
		{
			MainForm f = Ui.WithOutput();
			try
			{
				MidiDelay d = Ui.Get<MidiDelay>(f, "midiDelay1");
				Ui.Key(f, 'e');
				Assert.Equal(Only(2), Checks(d));
				Assert.Equal(8, d.Duration());
				Ui.Key(f, 't');
				Assert.Equal(Only(4), Checks(d));
				Assert.Equal(4, d.CurrentNote);
				Assert.Equal(2, d.Duration());
				Ui.Get<NumericUpDown>(d, "repeats").Value = 3;
				using (MidiCapture cap = new MidiCapture())
				{
					// A note played with Ctrl held goes out and into the delay.
					Ui.Call(f, "OnKeyDown", new KeyEventArgs(Keys.ControlKey));
					Ui.Call(f, "sendNote", new GridNote(1, 60, 90, 0));
					Ui.Call(f, "OnKeyUp", new KeyEventArgs(Keys.ControlKey));
					List<int> echoesAt = new List<int>();
					for (int tick = 1; tick <= 10; tick++)
					{
						int before = cap.Lines.Count(l => l.StartsWith("90 3C"));
						d.ThirtySecondTick();
						if (cap.Lines.Count(l => l.StartsWith("90 3C")) > before)
							echoesAt.Add(tick);
					}
					Assert.Equal(new[] { "90 3C 5A", "90 3C 5A", "90 3C 3A", "90 3C 1A" }, cap.Lines.Where(l => l.StartsWith("90")));
					Assert.Equal(new[] { 2, 4, 6 }, echoesAt);
				}
			}
			finally { f.Close(); f.Dispose(); }
		}

		[Fact]
		public void NoteListEditorEntersNotesPreviewsThemAndKeepsItsRanges()
		{
			MainForm f = Ui.WithOutput();
			IMidiSender output = Ui.Get<Sequencer>(f, "sequencer1").MidiSender;
			NoteList list = new NoteList(DateTime.Now);
			list.MidiChannel = 3;
			Func<Action<Form>, DialogResult> edit = act =>
			{
				NoteListEditor ed = new NoteListEditor(list);
				ed.initMidi(output);
				List<Form> shown = Answer(() => DlgBox.ShowDialog(ed), frm =>
				{
					act(frm);
					Ui.Click(Ui.Get<BButton>(frm, "buttonClose"));
				});
				Assert.Equal(new Form[] { ed }, shown);
				return ed.DialogResult;
			};
			try
			{
				int vel = 0;
				int[] ranges = null;
				using (MidiCapture cap = new MidiCapture())
				{
					DialogResult r = edit(ed =>
					{
						Control piano = Ui.Get<Control>(ed, "pianoControl1");
						Ui.Get<NumericUpDown>(ed, "numericUpDown1").Value = 2;   // keyboard from note 24
						GradientControls.ColorTrackBar velocity = Ui.Get<GradientControls.ColorTrackBar>(ed, "velocitySlider");
						Ui.Click(velocity, velocity.Width / 2, 8);
						vel = velocity.Value;
						Control duration = Ui.Get<Control>(ed, "durationSlider");
						Ui.Click(duration, duration.Width - 1, 8);    // shortest: released on the next 100 ms tick
						Ui.Click(piano, 2 * 56 + 4, 40);          // C of the third octave shown, note 48
						Ui.Click(piano, 2 * 56 + 2 * 8 + 4, 40);  // E, note 52
						Ui.Click(piano, 2 * 56 + 4, 40);          // C again: off
						Ui.Pump(300);
						// Each bar: the maximum mark dragged to the middle, the minimum mark to a quarter.
						ZzzzRangeBar.RangeBar g = Ui.Get<ZzzzRangeBar.RangeBar>(ed, "gridRange"), v = Ui.Get<ZzzzRangeBar.RangeBar>(ed, "velocityRange");
						foreach (ZzzzRangeBar.RangeBar b in new[] { g, v })
						{
							Drag(b, b.Width - 5, b.Width / 2, b.Height / 2);
							Drag(b, 4, b.Width / 4, b.Height / 2);
						}
						ranges = new[] { g.RangeMinimum, g.RangeMaximum, v.RangeMinimum, v.RangeMaximum };
					});
					Assert.Equal(DialogResult.Cancel, r);
					// Each new note is previewed on channel 3 at the slider's velocity, then released.
					Assert.InRange(vel, 2, 126);
					string v2 = vel.ToString("X2");
					Assert.Equal(new[] { "92 30 " + v2, "92 34 " + v2 }, cap.Lines.Where(l => l.StartsWith("92")));
					Assert.Equal(new[] { "82 30 " + v2, "82 34 " + v2 }, cap.Lines.Where(l => l.StartsWith("82")).OrderBy(l => l));
				}
				Assert.Equal(new[] { 52 }, list.TheNotes.Cast<GridNote>().Select(n => n.theMidiMsg.Data1));
				int[] near = { 50, 100, 32, 64 };   // a quarter and half of 0..200 and 0..127
				for (int i = 0; i < 4; i++)
					Assert.InRange(ranges[i], near[i] - 3, near[i] + 3);
				Assert.Equal(ranges, new[] { list.YMin, list.YMax, list.VMin, list.VMax });
				// Reopened, the editor shows the same notes and ranges and leaves the list as it was.
				bool[] keys = null;
				int[] shownRanges = null;
				edit(ed =>
				{
					keys = (bool[])Ui.Get<PianoCntrl.PianoControl>(ed, "pianoControl1").KeyStates.Clone();
					ZzzzRangeBar.RangeBar g = Ui.Get<ZzzzRangeBar.RangeBar>(ed, "gridRange"), v = Ui.Get<ZzzzRangeBar.RangeBar>(ed, "velocityRange");
					shownRanges = new[] { g.RangeMinimum, g.RangeMaximum, v.RangeMinimum, v.RangeMaximum };
				});
				Assert.Equal(new[] { 52 }, Enumerable.Range(0, 128).Where(n => keys[n]));
				Assert.Equal(ranges, shownRanges);
				Assert.Equal(ranges, new[] { list.YMin, list.YMax, list.VMin, list.VMax });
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
					Assert.True(piano.KeyStates[60]);
					mh.ThirtySecondTick();
					Assert.False(piano.KeyStates[60]);
					Assert.Equal(new[] { "90 3C 64", "80 3C 64" }, cap.Lines);
				}
				Ui.Get<NumericUpDown>(mh, "lowestOctave").Value = 3;
				Assert.Equal(3, piano.BaseOctave);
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
				Assert.Equal(384, bar.Maximum);
				List<int> positions = new List<int>();
				int on = 0, off = 0, last = led.Value;
				using (new MidiCapture())
				{
					Ui.Click(Ui.Get<BButton>(f, "startButton"));
					DateTime end = DateTime.Now.AddSeconds(4);   // the file lasts one second
					while (off < 4 && DateTime.Now < end)
					{
						Application.DoEvents();
						System.Threading.Thread.Sleep(2);
						if (led.Value != last)
						{
							if (led.Value == 1) { on++; positions.Add(bar.Value); } else off++;
							last = led.Value;
						}
					}
				}
				// Four beats in the file: the LED lights on each and goes out between them.
				Assert.Equal(4, on);
				Assert.Equal(4, off);
				Assert.Equal(new[] { 95, 191, 287, 383 }, positions);
			}
			finally { f.Close(); f.Dispose(); }
		}

		[Fact]
		public void DialogsCloseOnTheirOwnButtonsWithTheirResult()
		{
			MainForm f = Ui.WithOutput();
			NoteListEditor ed = new NoteListEditor(new NoteList(DateTime.Now));
			try
			{
				// Set Program in a shown note list editor opens the GM selector through DlgBox.
				ed.initMidi(Ui.Get<Sequencer>(f, "sequencer1").MidiSender);
				ed.Show();
				ListBox names = null;
				Func<string, int, List<Form>> pick = (button, program) => Answer(() => Ui.Click(Ui.Get<BButton>(ed, "bitmapButton1")), d =>
				{
					names = Ui.Find<ListBox>(d, "programList");
					names.SelectedIndex = program;
					Ui.Click(Ui.Get<BButton>(d, button));
				});
				TextBox shown = Ui.Get<TextBox>(ed, "programDisplay");
				using (MidiCapture cap = new MidiCapture())
				{
					Assert.Equal(DialogResult.OK, pick("buttonOkay", 42).Single().DialogResult);
					Assert.Equal(128, names.Items.Count);
					Assert.Contains("Violin", names.Items[40].ToString());
					Assert.Equal("42", shown.Text);
					Assert.Equal(DialogResult.Cancel, pick("buttonCancel", 7).Single().DialogResult);
					Assert.Equal("42", shown.Text);
					Assert.Equal(new[] { "C0 2A" }, cap.Lines);
				}
				// The definitions panel's Edit: the editor's Close keeps the edits.
				GridDefinitionsCntrl defs = Ui.Get<GridDefinitionsCntrl>(f, "gridDefinitionsCntrl1");
				List<Form> edited = Answer(() => Ui.Click(Ui.Get<BButton>(defs, "editButton")), d =>
				{
					Ui.Find<TextBox>(d, "nameEdit").Text = "Drums";
					Ui.Find<TextBox>(d, "triggerKey").Text = "k";
					Ui.Find<NumericUpDown>(d, "transposeUpDown").Value = 5;
					Ui.Click(Ui.Get<BButton>(d, "buttonOkay"));
				});
				Assert.Equal(DialogResult.OK, edited.Single().DialogResult);
				GridDefinition def = (GridDefinition)defs.TheDefs[0];
				Assert.Equal(new object[] { "Drums", 'k', 5 }, new object[] { def.MyName, def.Trigger, def.Transpose });
				Assert.Equal("k - Drums", Ui.Find<TreeView>(defs, "treeView1").Nodes[0].Text);
			}
			finally { ed.Dispose(); f.Close(); f.Dispose(); }
		}

		[Fact]
		public void DisabledButtonsShowInactiveAndIgnoreClicks()
		{
			MainForm f = Ui.WithOutput();
			try
			{
				GridDefinitionsCntrl defs = Ui.Get<GridDefinitionsCntrl>(f, "gridDefinitionsCntrl1");
				BButton del = Ui.Get<BButton>(defs, "deleteButton");
				BButton[] play = { Ui.Get<BButton>(f, "startButton"), Ui.Get<BButton>(f, "stopButton") };
				List<string> boxes;
				using (MidiCapture cap = new MidiCapture())
				{
					boxes = Ui.Dialogs(() =>
					{
						foreach (BButton b in play.Concat(new[] { del }))
						{
							Assert.Equal(BtnState.Inactive, Ui.Get<BtnState>(b, "state"));
							Ui.Click(b);
						}
					});
					Assert.Empty(cap.Lines);
				}
				Assert.Empty(boxes);
				Assert.Single(defs.TheDefs);
				Assert.True(Ui.Get<MenuItem>(f, "fileOpenMenuItem").Enabled);
				// With a second definition Del is live; deleting back to one makes it inactive again.
				Ui.Click(Ui.Get<BButton>(defs, "addButton"));
				Assert.Equal(BtnState.Normal, Ui.Get<BtnState>(del, "state"));
				Ui.Click(del);
				Assert.Single(defs.TheDefs);
				Assert.Equal(BtnState.Inactive, Ui.Get<BtnState>(del, "state"));
			}
			finally { f.Close(); f.Dispose(); }
		}
	}
}
