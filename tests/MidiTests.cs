/*
 * Tests the MIDI side of the main window: device choice and its registry persistence, loading MIDI
 * files, playback timing, looping, stop and seeking, clock master and slave, and thru. Output goes
 * to a console device whose lines MidiCapture records as hex strings such as "90 3C 64". Input
 * comes from a Feed set as Console.In, so the tests can inject clock ticks and messages. WaitFor
 * pumps the message loop until an expected line appears, which keeps timing assertions tolerant of
 * a slow machine. The registry tree is deleted after the device test, and Console.In is restored
 * after each test that replaces it.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GridDefinitions;
using Microsoft.Win32;
using Multimedia.Midi;
using Xunit;

namespace TheGrid.Tests
{
	public class MidiTests
	{
		/// <summary>
		/// The registry key, under the current user, where the chosen devices and the thru flag are
		/// stored as strings.
		/// </summary>
		const string MidiKey = @"Software\Fernwood Software\TheGrid\Midi";

		/// <summary>
		/// Lines for the console MIDI input, as if fed on standard input. Console.SetIn it after the
		/// form is made (the first sequencer notes the real standard input) and before the input opens.
		/// </summary>
		sealed class Feed : TextReader
		{
			readonly BlockingCollection<string> lines = new BlockingCollection<string>();
			public void Send(params string[] l) { foreach (string s in l) lines.Add(s); }
			/// <summary>
			/// Waits up to 3000 ms for a line and returns null if none arrives.
			/// </summary>
			public override string ReadLine() { string s; return lines.TryTake(out s, 3000) ? s : null; }
		}

		/// <summary>
		/// Invokes the named handler with a null sender, as menu and button handlers here ignore
		/// it.
		/// </summary>
		static void Click(object o, string handler) { Ui.Call(o, handler, null, EventArgs.Empty); }

		/// <summary>Pumps until the line has gone out count times (at most 2.5 s); returns the ms waited.</summary>
		static long WaitFor(MidiCapture cap, string line, int count = 1)
		{
			Stopwatch w = Stopwatch.StartNew();
			// Counts only exact matches. The loop ends after 2500 ms even without them, so callers
			// must assert what they need afterwards.
			while (cap.Lines.Count(l => l == line) < count && w.ElapsedMilliseconds < 2500)
				Ui.Pump(5);
			return w.ElapsedMilliseconds;
		}

		/// <summary>The program with the console output open and a test file of the given channels loaded.</summary>
		static MainForm WithFile(int tempo, params int[] channels)
		{
			MainForm f = Ui.NewMainForm();
			Ui.Call(f, "OpenMidiOutput", 0);
			Ui.Call(f, "OpenMidiFile", MidiFiles.Write(tempo, channels));
			return f;
		}

		static void Done(Form f)
		{
			f.Close();
			f.Dispose();
		}

		[Fact]
		public void DevicesChosenInTheMidiMenuAreKeptAndRestoredAtTheNextStart()
		{
			MainForm f = Ui.NewMainForm(), g = null, h = null;
			try
			{
				// Both menu items open a device dialog, and the callback picks the first device in
				// each one.
				var boxes = Ui.Dialogs(() => { Click(f, "midiOutputDeviceMenuItem_Click"); Click(f, "midiInputDeviceMenuItem_Click"); },
					d => Ui.Find<ListBox>(d, "deviceList").SelectedIndex = 0);
				Assert.Equal(2, boxes.Count);
				Assert.StartsWith("MIDI Output Device: Console MIDI out", boxes[0]);
				Assert.StartsWith("MIDI Input Device: Console MIDI in", boxes[1]);
				RegistryKey k = Registry.CurrentUser.OpenSubKey(MidiKey);
				// The device index is stored as a string, "0" rather than an integer.
				Assert.Equal("0", k.GetValue("MidiOutput"));
				Assert.Equal("0", k.GetValue("MidiInput"));
				Done(f);

				// The next start opens both again, silently.
				Assert.Empty(Ui.Dialogs(() => { g = new MainForm(""); g.Show(); }));
				Sequencer s = Ui.Get<Sequencer>(g, "sequencer1");
				Assert.Equal(0, s.OutputDeviceID);
				Assert.Equal(0, s.InputDeviceID);
				// Both flags set confirm that the saved devices were opened at startup, not only
				// read back.
				Assert.True(Ui.Get<bool>(g, "outputSet") && Ui.Get<bool>(g, "inputSet"));
				Done(g);

				// Devices no longer there give the error box, one for each.
				k = Registry.CurrentUser.CreateSubKey(MidiKey);
				k.SetValue("MidiOutput", "3");
				k.SetValue("MidiInput", "5");
				// Neither index 3 nor index 5 exists, so each open fails with its own box.
				boxes = Ui.MessageBoxes(() => { h = new MainForm(""); h.Show(); });
				Assert.Equal(2, boxes.Count);
				// The input is opened first, so its error box comes before the output's.
				Assert.StartsWith("MIDI Error: Error Opening MIDI Input device.", boxes[0]);
				Assert.StartsWith("MIDI Error: Error Opening MIDI Output device.", boxes[1]);
				Assert.False(Ui.Get<bool>(h, "outputSet"));
			}
			finally
			{
				// Any form that an assertion left open is closed here; g and h may still be null.
				foreach (Form x in new Form[] { f, g, h })
					if (x != null && !x.IsDisposed) Done(x);
				// The false argument keeps the delete from throwing when the tree is absent, and
				// removing it keeps saved devices from reaching other tests.
				Registry.CurrentUser.DeleteSubKeyTree(@"Software\Fernwood Software", false);
			}
		}

		[Fact]
		public void OpenMidiFileShowsTheTrackNamesAndTheFileAndEnablesPlayback()
		{
			MainForm f = Ui.NewMainForm();
			try
			{
				Assert.False(Ui.Get<Control>(f, "startButton").Enabled);
				string path = MidiFiles.Write(100000, 1, 3);
				Assert.Empty(Ui.Dialogs(() => Ui.Call(f, "OpenMidiFile", path)));
				var rows = Ui.Get<Tracks.TrackControl[]>(f, "trackControls");
				// Two channels give a conductor and two tracks. The fourth row has no track and
				// stays empty and disabled.
				Assert.Equal(new[] { "Conductor", "Track 2", "Track 3", "" }, rows.Take(4).Select(r => r.TrackName));
				Assert.True(rows[2].Enabled);
				Assert.False(rows[3].Enabled);
				Assert.True(Ui.Get<Control>(f, "startButton").Enabled && Ui.Get<Control>(f, "stopButton").Enabled);
				Assert.Equal(Path.GetFileName(path), Ui.Find<TextBox>(f, "fileName").Text);
			}
			finally { Done(f); }
		}

		[Fact]
		public void AFileThatIsNotMidiGivesTheErrorBoxAndKeepsTheLoadedFile()
		{
			MainForm f = Ui.NewMainForm();
			try
			{
				string good = MidiFiles.Write(100000, 1);
				Ui.Call(f, "OpenMidiFile", good);
				string bad = Path.Combine(Path.GetTempPath(), "thegrid-test-" + Guid.NewGuid().ToString("N") + ".mid");
				File.WriteAllText(bad, "not a MIDI file");
				string box = Assert.Single(Ui.MessageBoxes(() => Ui.Call(f, "OpenMidiFile", bad)));
				Assert.StartsWith("Error!: ", box);
				// The box names the file that failed, and the previously loaded file stays shown
				// with its tracks.
				Assert.Contains(bad, box);
				Assert.Equal(Path.GetFileName(good), Ui.Find<TextBox>(f, "fileName").Text);
				Assert.Equal("Track 2", Ui.Get<Tracks.TrackControl[]>(f, "trackControls")[1].TrackName);
			}
			finally { Done(f); }
		}

		[Fact]
		public void StartPlaysTheFileAtItsTempoLoopsStopSilencesAllChannelsAndTheTrackerSeeks()
		{
			// 250000 us a quarter is 240 BPM: the last note-on (tick 288) comes 0.75 s after the first.
			MainForm f = Ui.NewMainForm();
			Ui.Call(f, "OpenMidiFile", MidiFiles.Write(250000, 1, 3));
			try
			{
				// Without an output Stop still stops, sends nothing and the program goes on.
				using (MidiCapture cap = new MidiCapture())
				{
					// With no output open, Stop has nothing to send to.
					Click(f, "stopButton_Click");
					Assert.Empty(cap.Lines);
				}
				Ui.Call(f, "OpenMidiOutput", 0);
				NumericUpDown tempo = Ui.Find<NumericUpDown>(f, "tempoNumericUpDown");
				// Looping is switched on so that the second start of the file can be observed
				// below.
				Ui.Get<DevExpress.XtraEditors.CheckEdit>(f, "loopCheck").Checked = true;
				using (MidiCapture cap = new MidiCapture())
				{
					Click(f, "startButton_Click");
					long first = WaitFor(cap, "90 3C 64");
					// The tempo box took its value from the file: 60,000,000 / 250,000 = 240.
					Assert.Equal(240, tempo.Value);
					long span = WaitFor(cap, "90 3F 64") - first;
					// The expected 750 ms lies well inside this range, which leaves room for timer
					// jitter.
					Assert.InRange(span, 600, 1200);
					Assert.Contains("92 3F 64", cap.Lines);
					Assert.Contains("80 3C 00", cap.Lines);
					// Past its end the file starts again.
					WaitFor(cap, "92 3C 64", 2);
					Assert.Equal(2, cap.Lines.Count(l => l == "90 3C 64"));

					Click(f, "stopButton_Click");
					var l0 = cap.Lines;
					// Stop sends FF, then an all-notes-off control change (7B) on each of the 16
					// channels, B0 through BF.
					int at = l0.IndexOf("FF");
					Assert.True(at >= 0);
					Assert.Equal(Enumerable.Range(0, 16).Select(c => string.Format("B{0:X} 7B 00", c)), l0.Skip(at + 1).Take(16));
					Ui.Pump(100);
					// 100 ms later the count is unchanged, so no note from the stopped playback
					// went out.
					Assert.Equal(l0.Count, cap.Lines.Count);
				}
				// The tempo box sets the sequencer's tempo.
				tempo.Value = 200;
				// BPM converts to microseconds per quarter: 60,000,000 / 200 = 300,000.
				Assert.Equal(300000, Ui.Get<Sequencer>(f, "sequencer1").Tempo);
				// Loop off: the tracker dropped near the end goes on from there, past the notes between.
				Ui.Get<DevExpress.XtraEditors.CheckEdit>(f, "loopCheck").Checked = false;
				GradientControls.ColorTrackBar bar = Ui.Get<GradientControls.ColorTrackBar>(f, "cTB");
				MenuItem open = Ui.Get<MenuItem>(f, "fileOpenMenuItem");
				using (MidiCapture cap = new MidiCapture())
				{
					Click(f, "startButton_Click");
					WaitFor(cap, "90 3C 64");
					// A click 12 px from the right end lands past tick 288, the last note-on, so
					// playback skips to the file's end.
					Ui.Click(bar, bar.Width - 12, bar.Height / 2);
					Assert.InRange(bar.Value, 289, 383);
					// The Open menu item is enabled again once playback has ended.
					Ui.Until(() => open.Enabled);
					Assert.True(open.Enabled);
					// Only the tick-0 notes on both channels sounded; every note between tick 0
					// and the seek point was skipped.
					Assert.Equal(new[] { "90 3C 64", "92 3C 64" }, cap.Lines.Where(l => l[0] == '9'));
				}
			}
			finally { Done(f); }
		}

		[Fact]
		public void MasterEnabledSendsStartClockAt24AQuarterAndStop()
		{
			MainForm f = WithFile(100000, 1);
			try
			{
				using (MidiCapture cap = new MidiCapture())
				{
					Click(f, "midiMasterEnabledMenuItem_Click");
					Click(f, "startButton_Click");
					WaitFor(cap, "90 3D 64");
					Click(f, "stopButton_Click");
					var l = cap.Lines;
					int a = l.IndexOf("90 3C 64"), b = l.IndexOf("90 3D 64");
					// In master mode, Start (FA) goes out before the first clock (F8).
					Assert.True(l.IndexOf("FA") >= 0 && l.IndexOf("FA") < l.IndexOf("F8"));
					// The two notes are a quarter note apart, so exactly 24 clocks lie between
					// them.
					Assert.Equal(24, l.Skip(a).Take(b - a).Count(x => x == "F8"));
					// Stopping sends Stop (FC).
					Assert.Contains("FC", l);
				}
			}
			finally { Done(f); }
		}

		[Fact]
		public void SlaveEnabledPlaysOnlyAsFarAsTheClockFedOnTheInput()
		{
			TextReader old = Console.In;
			Feed feed = new Feed();
			MainForm f = WithFile(100000, 1);
			try
			{
				// The feed goes in after the form was made and before the input opens, as Feed
				// requires.
				Console.SetIn(feed);
				Ui.Call(f, "OpenMidiInput", 0);
				using (MidiCapture cap = new MidiCapture())
				{
					Click(f, "midiSlaveEnabledMenuItem_Click");
					Click(f, "startButton_Click");
					// Without a clock the slave does not advance, so even the tick-0 note stays
					// silent.
					Ui.Pump(300);
					Assert.DoesNotContain("90 3C 64", cap.Lines);
					// 24 clocks are one quarter note: the first note and its note-off, not the second.
					feed.Send(Enumerable.Repeat("F8", 24).ToArray());
					WaitFor(cap, "80 3C 00");
					Ui.Pump(100);
					Assert.Contains("90 3C 64", cap.Lines);
					Assert.DoesNotContain("90 3D 64", cap.Lines);
					feed.Send("F8");
					WaitFor(cap, "90 3D 64");
					Assert.Contains("90 3D 64", cap.Lines);
				}
			}
			finally
			{
				// Console.In is restored even after a failure, so other tests read the real
				// standard input.
				Console.SetIn(old);
				Done(f);
			}
		}

		[Fact]
		public void ThruEnabledPassesTheInputToTheOutput()
		{
			TextReader old = Console.In;
			Feed feed = new Feed();
			MainForm f = Ui.NewMainForm();
			try
			{
				Console.SetIn(feed);
				// Thru needs an open output, and without one the menu only shows this box.
				Assert.Equal("Output not Selected: You must select a Midi Output first!", Assert.Single(Ui.MessageBoxes(() => Click(f, "menuThru_Click"))));
				Ui.Call(f, "OpenMidiOutput", 0);
				Ui.Call(f, "OpenMidiInput", 0);
				using (MidiCapture cap = new MidiCapture())
				{
					Click(f, "menuThru_Click");
					feed.Send("91 40 7F", "C2 05");
					WaitFor(cap, "C2 05");
					// The fed note-on and program change come out unchanged and in order, with
					// nothing else sent.
					Assert.Equal(new[] { "91 40 7F", "C2 05" }, cap.Lines);
				}
				Assert.Equal("True", Registry.CurrentUser.OpenSubKey(MidiKey).GetValue("MidiThru"));
			}
			finally
			{
				Console.SetIn(old);
				Done(f);
			}
		}
	}
}
