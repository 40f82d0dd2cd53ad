/*
 * Drives the main window through its private handlers and named controls, then checks what reaches
 * the MIDI capture, the message boxes and the recent-files menu. Most tests open a generated MIDI
 * file on output device 0 and then play it, so that mute, solo and preset state can be read from
 * the note-on channels that sound. The setup tests serialize a filled Storage with BinaryFormatter
 * and load it through OpenMRUFile. They then check every panel that takes part of it, both in the
 * same window and in a freshly started one. Each test closes and disposes its form in finally, and
 * deletes the files it made.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using Tracks;
using Xunit;

namespace TheGrid.Tests
{
	public class MainWindowTests
	{
		// Plays the open file from the start to its end and returns the channels whose notes sounded.
		static string Play(MainForm f)
		{
			using (MidiCapture cap = new MidiCapture())
			{
				// The capture must exist before Start is clicked, or notes sent at the first tick
				// are missed.
				Ui.Call(f, "startButton_Click", f, EventArgs.Empty);
				Ui.Pump(700);
				// A note-on line starts with 9, and its first two characters keep the channel
				// nibble, so "91" stands for channel index 1. Distinct and OrderBy make the result
				// independent of how many notes sounded and in which order.
				return string.Join(",", cap.Lines.Where(l => l.StartsWith("9")).Select(l => l.Substring(0, 2)).Distinct().OrderBy(s => s));
			}
		}

		static MainForm OpenFile(out TrackControl[] rows)
		{
			MainForm f = Ui.NewMainForm();
			// Channels 1, 2 and 3 give a conductor row plus three track rows, and row i carries
			// the notes whose status nibble is i-1. For example, muting rows[1] removes "90".
			Ui.Call(f, "OpenMidiFile", MidiFiles.Write(100000, 1, 2, 3));
			Ui.Call(f, "OpenMidiOutput", 0);
			rows = Ui.Get<TrackControl[]>(f, "trackControls");
			return f;
		}

		static void Toggle(TrackControl row, string box)
		{
			// Calls OnClick on the row's check box, so the box's own click handling runs, just as
			// a user click would.
			Ui.Call(Ui.Get<CheckBox>(row, box), "OnClick", EventArgs.Empty);
		}

		[Fact]
		public void TrackRowsShowTheFileAndMuteSoloActOnTheirTrack()
		{
			TrackControl[] rows;
			MainForm f = OpenFile(out rows);
			try
			{
				// Rows 0 to 3 hold the conductor and the file's three tracks. The remaining twelve
				// of the sixteen rows have no track and stay disabled.
				Assert.All(rows.Take(4), r => Assert.True(r.Enabled));
				Assert.All(rows.Skip(4), r => Assert.False(r.Enabled));
				Toggle(rows[1], "muteCheck");
				Assert.True(rows[1].Mute);
				Assert.Equal("91,92", Play(f));
				// The mute button clears every row's mute, which is why rows[1] is unmuted before
				// the solo step checks it.
				Ui.Click(Ui.Find<Control>(f, "mute"));
				Toggle(rows[2], "soloCheck");
				Assert.False(rows[1].Mute);
				Assert.Equal("91", Play(f));
				// The solo button clears the solo, and all three channels sound again.
				Ui.Click(Ui.Find<Control>(f, "solo"));
				Assert.False(rows[2].Solo);
				Assert.Equal("90,91,92", Play(f));
			}
			finally { f.Close(); f.Dispose(); }
		}

		[Fact]
		public void PresetStoresMutesAndRecallGivesThemBackToTheSequencer()
		{
			TrackControl[] rows;
			MainForm f = OpenFile(out rows);
			try
			{
				Control presets = Ui.Find<Control>(f, "trackPresets");
				BitmapButton.BitmapButton one = Ui.Find<BitmapButton.BitmapButton>(presets, "presetButton1");
				rows[1].Mute = true;
				// In the default store mode, clicking preset 1 saves the current mutes and reports
				// it in one message box.
				Assert.Equal(new[] { "Preset: Preset 1 saved" }, Ui.MessageBoxes(() => one.PerformClick()));
				rows[1].Mute = false;
				rows[2].Mute = true;
				Assert.Equal("90,92", Play(f));
				// Switches the preset buttons to recall mode. A preset click then restores the
				// stored mutes without any dialog.
				Ui.Find<RadioButton>(presets, "recallButton").PerformClick();
				Assert.Empty(Ui.Dialogs(() => one.PerformClick()));
				Assert.True(rows[1].Mute);
				Assert.False(rows[2].Mute);
				Assert.Equal("91,92", Play(f));
			}
			finally { f.Close(); f.Dispose(); }
		}

		/// <summary>
		/// Builds a setup in which every part holds a value other than the window's defaults, so
		/// that AssertSetupShown can tell a loaded setup from an untouched one.
		/// </summary>
		static Storage NewSetup()
		{
			Storage s = new Storage();
			s.trackInfo = new ArrayList();
			for (int i = 0; i < 16; i++)
				s.trackInfo.Add(new TrackStorage { TrackNumber = i + 1 });
			s.theDefinitions = new ArrayList();
			foreach (string name in new[] { "Verse", "Chorus" })
			{
				GridDefinitions.GridDefinition d = new GridDefinitions.GridDefinition();
				d.MyName = name;
				s.theDefinitions.Add(d);
			}
			((GridDefinitions.GridDefinition)s.theDefinitions[1]).Trigger = 'k';
			Programs.ProgramChangeData pc = new Programs.ProgramChangeData();
			pc.Key = "p";
			pc.Changes[2] = "17";
			s.theProgramChanges = new ArrayList { pc };
			((TrackStorage)s.trackInfo[2]).TrackName = "Bass";
			((TrackStorage)s.trackInfo[2]).Mute = true;
			// The preset table is 16 by 8, and every cell is filled because the loader reads each
			// one. Only [4, 6] differs from the default.
			s.smPresets = new Presets.PresetData[16, 8];
			for (int i = 0; i < 16; i++)
				for (int j = 0; j < 8; j++)
					s.smPresets[i, j] = new Presets.PresetData();
			s.smPresets[4, 6].Solo = true;
			s.timeValues = new Timebase.TBData { halfKey = "1", quarterKey = "2", eigthKey = "3", sixteenthKey = "4", thirtysecondKey = "5", currentNote = 3 };
			s.durationValues = new Timebase.TBData { halfKey = "6", quarterKey = "7", eigthKey = "8", sixteenthKey = "9", thirtysecondKey = "0", currentNote = 1 };
			s.delayValues = new Timebase.DelayData { wholeKey = "u", halfKey = "i", quarterKey = "o", eigthKey = "j", sixteenthKey = "l", currentNote = 4, repeats = 5 };
			s.midiHandlerData = new MidiHandler.MidiHandlerData { filterChannels = true, filterNumeric = 7, lowestOctave = 2, vLow = Color.Navy, vHigh = Color.Gold };
			s.midiThru = true;
			s.linkCheck = false;
			return s;
		}

		static string WriteSetup(Storage s)
		{
			// The random eight-character suffix keeps parallel runs apart, and the .tgd extension
			// marks the file as a setup.
			string path = Path.Combine(Path.GetTempPath(), "tg-" + Guid.NewGuid().ToString("N").Substring(0, 8) + ".tgd");
			using (FileStream fs = File.Create(path))
				new BinaryFormatter().Serialize(fs, s);
			return path;
		}

		static MenuItem Recent(MainForm f)
		{
			return Ui.Get<MenuItem>(f, "mnuFileMRU");
		}

		static void AssertSetupShown(MainForm f)
		{
			TreeView tree = Ui.Find<TreeView>(f, "treeView1");
			Assert.Equal(new[] { "Verse", "k - Chorus" }, tree.Nodes.Cast<TreeNode>().Select(n => n.Text));
			Programs.ProgramChangeData pc = (Programs.ProgramChangeData)Ui.Get<Programs.ProgramChanges>(f, "programChanges1").Data.Cast<object>().Single();
			Assert.Equal("p", pc.Key);
			Assert.Equal(new string[] { null, null, "17" }, pc.Changes.Take(3));
			TrackControl[] rows = Ui.Get<TrackControl[]>(f, "trackControls");
			Assert.Equal("Bass", rows[2].TrackName);
			Assert.True(rows[2].Mute);
			Assert.True(Ui.Get<Presets.Presets>(f, "trackPresets").Data[4, 6].Solo);
			Timebase.TBData tv = Ui.Get<Timebase.TimeBase>(f, "mainTimeBase").Data;
			// The five keys are concatenated with the current note, so a single assert checks both
			// the order and the values of every field.
			Assert.Equal("12345/3", tv.halfKey + tv.quarterKey + tv.eigthKey + tv.sixteenthKey + tv.thirtysecondKey + "/" + tv.currentNote);
			Timebase.TBData dv = Ui.Get<Timebase.TimeBase>(f, "durationTimeBase").Data;
			Assert.Equal("67890/1", dv.halfKey + dv.quarterKey + dv.eigthKey + dv.sixteenthKey + dv.thirtysecondKey + "/" + dv.currentNote);
			Timebase.DelayData dd = Ui.Get<Timebase.MidiDelay>(f, "midiDelay1").Data;
			Assert.Equal("uiojl/4/5", dd.wholeKey + dd.halfKey + dd.quarterKey + dd.eigthKey + dd.sixteenthKey + "/" + dd.currentNote + "/" + dd.repeats);
			MidiHandler.MidiHandlerData mh = Ui.Get<MidiHandler.MidiHandler>(f, "midiHandler").Data;
			Assert.Equal("True/7/2/Navy/Gold", mh.filterChannels + "/" + mh.filterNumeric + "/" + mh.lowestOctave + "/" + mh.vLow.Name + "/" + mh.vHigh.Name);
			Multimedia.Midi.Sequencer seq = Ui.Get<Multimedia.Midi.Sequencer>(f, "sequencer1");
			Assert.Equal(0, seq.InputDeviceID);
			Assert.Equal(0, seq.OutputDeviceID);
			Assert.True(Ui.Get<MenuItem>(f, "menuThru").Checked);
			Assert.False(Ui.Get<DevExpress.XtraEditors.CheckEdit>(f, "linkCheck").Checked);
		}

		[Fact]
		public void SetupFileLoadsEverythingAndStaysUnderRecentAfterARestart()
		{
			string path = WriteSetup(NewSetup());
			MainForm f = Ui.NewMainForm();
			try
			{
				Assert.Empty(Ui.Dialogs(() => f.OpenMRUFile(path)));
				AssertSetupShown(f);
				Assert.Equal("&1 " + path, Recent(f).MenuItems.Cast<MenuItem>().Single().Text);
			}
			finally { f.Close(); f.Dispose(); }
			// A new form with an empty argument starts as the program does at launch. The recent
			// entry must therefore have been persisted by the first form, not kept only in its
			// memory.
			f = new MainForm("");
			f.Show();
			try
			{
				Ui.Pump(100);
				MenuItem item = Recent(f).MenuItems.Cast<MenuItem>().Single();
				Assert.Equal("&1 " + path, item.Text);
				// Opening the setup from the recent menu must load it as silently as OpenMRUFile
				// did.
				Assert.Empty(Ui.Dialogs(() => item.PerformClick()));
				AssertSetupShown(f);
			}
			finally { f.Close(); f.Dispose(); File.Delete(path); }
		}

		[Fact]
		public void MissingOrForeignFileSaysNotFoundAndLeavesRecent()
		{
			string path = WriteSetup(NewSetup());
			string missing = Path.Combine(Path.GetTempPath(), "tg-missing-" + Guid.NewGuid().ToString("N") + ".tgd");
			Storage odd = NewSetup();
			// A Hashtable in the track list is a type no setup holds, so the whole file is
			// refused.
			odd.trackInfo.Add(new Hashtable());
			string foreign = WriteSetup(odd);
			MainForm f = Ui.NewMainForm();
			try
			{
				Assert.Equal(new[] { "File Not Found: File " + missing + " not found" }, Ui.MessageBoxes(() => f.OpenMRUFile(missing)));
				// A file that fails to open is never added to the recent list.
				Assert.Empty(Recent(f).MenuItems);
				// A file holding a type that no setup has is not read.
				Assert.Equal(new[] { "File Not Found: File " + foreign + " not found" }, Ui.MessageBoxes(() => f.OpenMRUFile(foreign)));
				// The tree still shows its default definition, so nothing from the refused file
				// was applied.
				Assert.Equal("Grid Definition", Ui.Find<TreeView>(f, "treeView1").Nodes[0].Text);
				f.OpenMRUFile(path);
				// The file becomes unreadable only after it is on the recent list. The menu click
				// must then report it and drop the entry.
				File.WriteAllText(path, "not a setup");
				MenuItem item = Recent(f).MenuItems.Cast<MenuItem>().Single();
				Assert.Equal(new[] { "File Not Found: File " + path + " not found" }, Ui.MessageBoxes(() => item.PerformClick()));
				Assert.Empty(Recent(f).MenuItems);
			}
			finally { f.Close(); f.Dispose(); File.Delete(path); File.Delete(foreign); }
		}

		[Fact]
		public void SaveIsTheDemoNoticeAboutNamesTheProgramAndExitCloses()
		{
			MainForm f = Ui.NewMainForm();
			try
			{
				// Save only shows a notice; no file dialog opens.
				Assert.Equal(new[] { "TheGrid: OK Save not available" }, Ui.Dialogs(() => Ui.Get<MenuItem>(f, "menuSave").PerformClick()));
				string about = Ui.Dialogs(() => Ui.Get<MenuItem>(f, "helpAboutMenuItem").PerformClick()).Single();
				Assert.Matches(@"^About TheGrid: OK Version [\d.]+ TheGrid$", about);
				Ui.Get<MenuItem>(f, "fileExitMenuItem").PerformClick();
				Ui.Pump(50);
				// Exit closes the form, so the finally block only has to dispose it.
				Assert.False(f.Visible);
			}
			finally { f.Dispose(); }
		}
	}
}
