using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Multimedia.Midi;
using XY_Controller;
using Xunit;

namespace TheGrid.Tests
{
	/// <summary>The XY pad end to end: note lists, grid definitions, quantised notes, duration, delay, hold.</summary>
	public class GridPadTests
	{
		static readonly int[] White = { 0, -1, 1, -1, 2, 3, -1, 4, -1, 5, -1, 6 };

		// The main window with the console MIDI output open and Master on, so a clock (F8) goes out every 4 ticks.
		static MainForm Form()
		{
			MainForm f = Ui.NewMainForm();
			Ui.Call(f, "OpenMidiOutput", 0);
			Ui.Call(f, "midiMasterEnabledMenuItem_Click", null, EventArgs.Empty);
			return f;
		}

		// Runs a test on the main window: without a MIDI output (null), with one, or also with the first
		// note list edited to C4 E4 G4 on channel 2 (true).
		static void Run(bool? chord, Action<MainForm> test)
		{
			MainForm f = chord == null ? Ui.NewMainForm() : Form();
			try
			{
				if (chord == true)
				{
					Pick(f, 0, 0);
					Edit(f, List(2, "Chord", CEG));
				}
				test(f);
			}
			finally { f.Close(); f.Dispose(); }
		}

		static Control Defs(MainForm f) { return Ui.Get<Control>(f, "gridDefinitionsCntrl1"); }
		static TreeView Tree(MainForm f) { return Ui.Find<TreeView>(f, "treeView1"); }
		static XYController Pad(MainForm f) { return Ui.Get<XYController>(f, "xyController1"); }

		// Clicks a definition node of the tree, or one of its note lists.
		static void Pick(MainForm f, int def, int list = -1, MouseButtons button = MouseButtons.Left)
		{
			TreeNode n = Tree(f).Nodes[def];
			if (list >= 0) { n.Expand(); n = n.Nodes[list]; }
			Ui.Click(Tree(f), n.Bounds.X + 4, n.Bounds.Y + n.Bounds.Height / 2, button);
		}

		static void Press(MainForm f, string button) { Ui.Click(Ui.Get<Control>(Defs(f), button)); }
		static void Menu(MainForm f, string item) { Ui.Get<MenuItem>(Defs(f), item).PerformClick(); }

		// Edit on the selected node; edit answers the editor that opens.
		static List<string> Edit(MainForm f, Action<Form> edit) { return Ui.Dialogs(() => Press(f, "editButton"), edit); }

		// The note list editor: channel, notes clicked on the piano, the check boxes named, a name.
		static Action<Form> List(int channel, string name, int[] notes, params string[] checks)
		{
			return e =>
			{
				Ui.Get<NumericUpDown>(e, "channelEdit").Value = channel;
				Control piano = Ui.Get<Control>(e, "pianoControl1");
				foreach (int n in notes)
					Ui.Click(piano, (n / 12 * 7 + White[n % 12]) * 8 + 4, piano.Height - 3);
				foreach (string c in checks)
					Ui.Click(Ui.Get<Control>(e, c));
				Ui.Get<TextBox>(e, "nameEdit").Text = name;
			};
		}

		static readonly int[] CEG = { 60, 64, 67 };

		// Opens a MIDI file of quarter notes on channel 1 (tempo 200000: a quarter of 96 ticks is 0.2 s),
		// unlinks duration from time value, presses the given keys in the main window and Start.
		static Sequencer Play(MainForm f, params char[] keys)
		{
			Ui.Call(f, "OpenMidiFile", MidiFiles.Write(200000, 1));
			Ui.Click(Ui.Get<Control>(f, "linkCheck"));
			foreach (char k in keys)
				Ui.Key(f, k);
			Ui.Call(f, "startButton_Click", null, EventArgs.Empty);
			return Ui.Get<Sequencer>(f, "sequencer1");
		}

		// The lines other than clocks, each with its tick: that of the last clock before it (within 3 ticks).
		static List<KeyValuePair<int, string>> Timed(MidiCapture midi, string prefix)
		{
			var r = new List<KeyValuePair<int, string>>();
			int clocks = 0;
			foreach (string l in midi.Lines)
			{
				if (l == "F8") clocks++;
				else if (l.StartsWith(prefix)) r.Add(new KeyValuePair<int, string>(4 * clocks - 4, l));
			}
			return r;
		}

		static int Count(MidiCapture midi, string prefix) { return midi.Lines.Count(l => l.StartsWith(prefix)); }

		static MouseEventArgs At(int x, int y) { return new MouseEventArgs(MouseButtons.Left, 1, x, y, 0); }

		static string[] Texts(TreeNodeCollection nodes) { return nodes.Cast<TreeNode>().Select(n => n.Text).ToArray(); }

		[Fact]
		public void NoteListEditorPicksNotesChannelAndRangesAndNamesTheNode()
		{
			Run(false, f =>
			{
				using (var midi = new MidiCapture())
				{
					Pick(f, 0, 0);
					var boxes = Edit(f, e =>
					{
						List(2, "Chord", CEG)(e);
						Ui.Until(() => midi.Lines.Count == 6);
						Ui.Click(Ui.Get<Control>(e, "buttonClose"));
					});
					Assert.Single(boxes);
					Assert.StartsWith("NoteList Editor", boxes[0]);
					// Each key previews its note on the list's channel, released half a second later.
					Assert.Equal(new[] { "91 3C 7F", "91 40 7F", "91 43 7F" }, midi.Lines.Where(l => l[0] == '9'));
					Assert.Equal(new[] { "81 3C 7F", "81 40 7F", "81 43 7F" }, midi.Lines.Where(l => l[0] == '8').OrderBy(l => l));
				}
				Assert.Equal("Chord", Tree(f).Nodes[0].Nodes[0].Text);
				// Reopened, the editor shows the list's notes; closed at once after a key, it sends the
				// note-off then and its timer stops.
				bool[] keys = null;
				System.Timers.Timer timer = null;
				using (var midi = new MidiCapture())
				{
					Edit(f, e =>
					{
						keys = (bool[])Ui.Get<PianoCntrl.PianoControl>(e, "pianoControl1").KeyStates.Clone();
						timer = Ui.Get<System.Timers.Timer>(e, "timer1");
						List(2, "Chord", new[] { 62 })(e);
						Ui.Click(Ui.Get<Control>(e, "buttonClose"));
					});
					Assert.Equal(new[] { "91 3E 7F", "81 3E 7F" }, midi.Lines);
					Assert.False(timer.Enabled);
				}
				Assert.Equal(CEG, Enumerable.Range(0, 128).Where(n => keys[n]));
			});
		}

		[Fact]
		public void EditWithoutAMidiOutputShowsTheBox()
		{
			Run(null, f =>
			{
				Pick(f, 0, 0);
				string text = null;
				var boxes = Edit(f, b => text = Ui.Get<string>(b, "msgbox_text"));
				Assert.Equal(new[] { "Output not Selected: OK" }, boxes);
				Assert.StartsWith("You must select a Midi Output first", text);
			});
		}

		[Fact]
		public void PadPlaysTheListOnTheTimeValueGridForTheDurationWithVelocityByHeight()
		{
			Run(true, f =>
			{
				XYController pad = Pad(f);
				using (var midi = new MidiCapture())
				{
					// Left low: eighths a sixteenth long; middle: quarters an eighth long; right high: sixteenths a 32nd long.
					var presses = new[] { new { x = 30, y = 200, keys = "cf", step = 48, length = 24 },
						new { x = 128, y = 128, keys = "xd", step = 96, length = 48 },
						new { x = 230, y = 30, keys = "vg", step = 24, length = 12 } };
					Sequencer seq = Play(f);
					var at = new List<int>();
					var heights = new List<int>();
					foreach (var p in presses)
					{
						foreach (char k in p.keys)
							Ui.Key(f, k);
						int offs = Count(midi, "81");
						at.Add(seq.Position);
						Ui.Click(pad, p.x, p.y);
						heights.Add(pad.YValue);
						Ui.Until(() => Count(midi, "81") > offs);
					}
					var notes = Timed(midi, "").Where(t => t.Value.StartsWith("91") || t.Value.StartsWith("81")).ToList();
					Assert.Equal(6, notes.Count);
					string[] names = { "3C", "40", "43" };
					for (int i = 0; i < 3; i++)
					{
						string vel = ((int)(heights[i] * 127f / 200)).ToString("X2");
						Assert.Equal("91 " + names[i] + " " + vel, notes[2 * i].Value);
						Assert.Equal("81 " + names[i] + " " + vel, notes[2 * i + 1].Value);
						// On the next grid point after the press, off in the last tick of its length.
						Assert.Equal((at[i] / presses[i].step + 1) * presses[i].step, notes[2 * i].Key);
						Assert.InRange(notes[2 * i + 1].Key - notes[2 * i].Key, presses[i].length - 4, presses[i].length - 1);
					}
					Assert.True(heights[0] < heights[1] && heights[1] < heights[2]);
				}
			});
		}

		[Fact]
		public void AValueSetOnThePadPutsTheMarkerWhereAPressGivesItBack()
		{
			Run(null, f =>
			{
				XYController pad = Pad(f);
				pad.XValue = 150;
				pad.YValue = 50;
				Ui.Click(pad, Ui.Get<int>(pad, "xPixel"), Ui.Get<int>(pad, "yPixel"));
				Assert.Equal(new[] { 150, 50 }, new[] { pad.XValue, pad.YValue });
			});
		}

		[Fact]
		public void HoldingThePadRepeatsEachGridStepButAUniqueListOnlyOnChange()
		{
			Run(true, f =>
			{
				Press(f, "addButton");
				Pick(f, 0, 1);
				Edit(f, List(3, "Unique", new[] { 72, 76, 79 }, "uniqueNotes"));
				XYController pad = Pad(f);
				using (var midi = new MidiCapture())
				{
					Sequencer seq = Play(f, 'c', 'g');
					Ui.Call(pad, "OnMouseDown", At(128, 128));
					Ui.Until(() => Count(midi, "91 40") >= 3);
					Ui.Call(pad, "OnMouseMove", At(230, 128));
					Ui.Until(() => Count(midi, "92 4F") >= 1);
					Ui.Call(pad, "OnMouseUp", At(230, 128));
					var e = Timed(midi, "91 40");
					Assert.Equal(new[] { e[0].Key + 48, e[0].Key + 96 }, new[] { e[1].Key, e[2].Key });
					Assert.Equal(1, Count(midi, "92 4C"));
					Assert.Equal(1, Count(midi, "92 4F"));
				}
			});
		}

		[Fact]
		public void ReverseInvertTransposeAndGridRangeShapeWhatThePadPlays()
		{
			Run(false, f =>
			{
				Pick(f, 0, 0);
				Edit(f, e =>
				{
					// Drags the grid range's low mark from 0 up to 100 (marks are 8 wide, the scale 0-200).
					Control range = Ui.Get<Control>(e, "gridRange");
					Ui.Call(range, "OnMouseDown", At(4, 20));
					Ui.Call(range, "OnMouseMove", At(4 + (range.Width - 9) / 2, 20));
					Ui.Call(range, "OnMouseUp", At(4 + (range.Width - 9) / 2, 20));
					Assert.Equal(100, Ui.Get<ZzzzRangeBar.RangeBar>(e, "gridRange").RangeMinimum);
					List(2, "Chord", CEG, "reverseNotesCheck", "reverseVelocityCheck")(e);
				});
				Pick(f, 0);
				Edit(f, e =>
				{
					Ui.Get<NumericUpDown>(e, "transposeUpDown").Value = 12;
					Ui.Click(Ui.Get<Control>(e, "buttonOkay"));
				});
				XYController pad = Pad(f);
				using (var midi = new MidiCapture())
				{
					Sequencer seq = Play(f, 'v', 'g');
					Ui.Click(pad, 30, 30);
					Ui.Until(() => Count(midi, "91") == 1);
					Ui.Click(pad, 230, 110);
					Ui.Until(() => Count(midi, "91") == 2);
					Ui.Click(pad, 128, 200);
					int q = seq.Position;
					Ui.Until(() => seq.Position > q + 60);
					var on = midi.Lines.Where(l => l.StartsWith("91")).ToList();
					Assert.Equal(2, on.Count);
					Assert.StartsWith("91 4F", on[0]);
					Assert.StartsWith("91 48", on[1]);
					Assert.True(Convert.ToInt32(on[0].Substring(6), 16) < Convert.ToInt32(on[1].Substring(6), 16));
				}
			});
		}

		[Fact]
		public void NewCloneAndDeleteByButtonsAndContextMenu()
		{
			Run(false, f =>
			{
				TreeView tree = Tree(f);
				ArrayList defs = Ui.Get<ArrayList>(Defs(f), "theDefs");
				Control del = Ui.Get<Control>(Defs(f), "deleteButton");
				MenuItem menuDel = Ui.Get<MenuItem>(Defs(f), "menuDelete");
				Pick(f, 0, 0);
				Assert.False(del.Enabled || menuDel.Enabled);
				Edit(f, List(2, "Chord", CEG));
				// New on a note list adds a list; on a definition (here from the context menu), a definition with one list.
				Press(f, "addButton");
				Assert.Equal(new[] { "Chord", "Note List" }, Texts(tree.Nodes[0].Nodes));
				Assert.True(del.Enabled && menuDel.Enabled);
				Pick(f, 0, -1, MouseButtons.Right);
				Menu(f, "menuNew");
				Assert.Equal(new[] { "Grid Definition", "Grid Definition" }, Texts(tree.Nodes));
				Assert.Equal(new[] { "Note List" }, Texts(tree.Nodes[1].Nodes));
				// The context menu's Clone copies a definition with its lists, then a list with its notes.
				Pick(f, 0, -1, MouseButtons.Right);
				Menu(f, "menuClone");
				Assert.Equal("Grid Definition - clone", tree.Nodes[2].Text);
				Assert.Equal(new[] { "Chord", "Note List" }, Texts(tree.Nodes[2].Nodes));
				Pick(f, 2, 0, MouseButtons.Right);
				Menu(f, "menuClone");
				Assert.Equal(new[] { "Chord", "Note List", "Chord - clone" }, Texts(tree.Nodes[2].Nodes));
				var clone = (GridDefinitions.GridDefinition)defs[2];
				Assert.Equal(new[] { 3, 0, 3 }, clone.TheNoteList.Cast<GridDefinitions.NoteList>().Select(l => l.TheNotes.Count));
				// Del and the menu's Delete remove what is picked, down to one of each.
				Pick(f, 2, 1);
				Press(f, "deleteButton");
				Assert.Equal(new[] { "Chord", "Chord - clone" }, Texts(tree.Nodes[2].Nodes));
				Pick(f, 1, -1, MouseButtons.Right);
				Menu(f, "menuDelete");
				Pick(f, 0);
				Press(f, "deleteButton");
				Assert.Equal(new[] { "Grid Definition - clone" }, Texts(tree.Nodes));
				Assert.Same(clone, defs.Cast<object>().Single());
				// Deleting the selected definition selects the first one: it is what the pad plays.
				Assert.Same(clone, Ui.Get<object>(Defs(f), "currentGridDefinition"));
				Assert.False(del.Enabled || menuDel.Enabled);
				Pick(f, 0, 1);
				Menu(f, "menuDelete");
				Assert.Equal(new[] { "Chord" }, Texts(tree.Nodes[0].Nodes));
				Assert.False(del.Enabled || menuDel.Enabled);
			});
		}

		[Fact]
		public void TriggerKeyAndWheelSelectTheDefinitionThePadPlaysAndSendItsProgramChanges()
		{
			Run(true, f =>
			{
				Pick(f, 0);
				Press(f, "addButton");
				Pick(f, 1, 0);
				Edit(f, List(3, "Low", new[] { 48 }));
				Pick(f, 1);
				Edit(f, e =>
				{
					Ui.Get<TextBox>(e, "nameEdit").Text = "Bass";
					Ui.Get<TextBox>(e, "triggerKey").Text = "k";
					Xceed.Grid.DataRow row = Ui.Get<Xceed.Grid.GridControl>(e, "gridControl1").DataRows.AddNew();
					row.Cells[0].Value = 3;
					row.Cells[1].Value = 33;
					row.EndEdit();
					Ui.Click(Ui.Get<Control>(e, "buttonOkay"));
				});
				Assert.Equal("k - Bass", Tree(f).Nodes[1].Text);
				// A clone (of the first definition) does not make the next one picked pass its notes on twice.
				Pick(f, 0, -1, MouseButtons.Right);
				Menu(f, "menuClone");
				int passed = 0;
				((GridDefinitions.GridDefinitionsCntrl)Defs(f)).GridCntrlNoteEvent += delegate { passed++; };
				XYController pad = Pad(f);
				using (var midi = new MidiCapture())
				{
					Play(f, 'v', 'g');
					Ui.Key(f, 'k');
					Assert.Same(Tree(f).Nodes[1], Tree(f).SelectedNode);
					Ui.Click(pad, 128, 128);
					Ui.Until(() => Count(midi, "92") == 1);
					Assert.Equal(1, passed);
					// Wheel away from the user: the previous definition; towards: the next; none past either end.
					foreach (int delta in new[] { 120, 120 })
						Ui.Call(pad, "OnMouseWheel", new MouseEventArgs(MouseButtons.None, 0, 9, 9, delta));
					Assert.Same(Tree(f).Nodes[0], Tree(f).SelectedNode);
					Ui.Click(pad, 128, 128);
					Ui.Until(() => Count(midi, "91") == 1);
					foreach (int delta in new[] { -120, -120, -120 })
						Ui.Call(pad, "OnMouseWheel", new MouseEventArgs(MouseButtons.None, 0, 9, 9, delta));
					Assert.Same(Tree(f).Nodes[2], Tree(f).SelectedNode);
					Assert.Equal(new[] { "C2 21", "92 30 3F", "91 40 3F", "C2 21" }, midi.Lines.Where(l => l[0] == 'C' || l.StartsWith("91") || l.StartsWith("92")));
				}
			});
		}

		[Fact]
		public void WithCtrlEachNoteEchoesRepeatsTimesAtTheDelayLengthUntilCleared()
		{
			Run(true, f =>
			{
				Ui.Get<NumericUpDown>(Ui.Get<Control>(f, "midiDelay1"), "repeats").Value = 2;
				XYController pad = Pad(f);
				using (var midi = new MidiCapture())
				{
					Sequencer seq = Play(f, 'v', 'g');
					Ui.Call(f, "OnKeyDown", new KeyEventArgs(Keys.ControlKey));
					Ui.Key(f, (char)('r' - 96)); // Ctrl+R: an eighth note delay
					Ui.Click(pad, 128, 128);
					Ui.Until(() => Count(midi, "91 40") == 3);
					int q = seq.Position;
					Ui.Until(() => seq.Position > q + 60);
					var on = Timed(midi, "91 40");
					// The note, then two echoes an eighth (48 ticks) apart, the velocity falling by 63 / 2 + 2.
					Assert.Equal(new[] { "91 40 3F", "91 40 3F", "91 40 1E" }, on.Select(t => t.Value));
					Assert.InRange(on[1].Key - on[0].Key, 44, 47);
					Assert.Equal(48, on[2].Key - on[1].Key);
					Assert.Equal(3, Count(midi, "81 40"));
					// With a quarter note delay (Ctrl+E), the clear-delay button drops the echoes queued.
					Ui.Key(f, (char)('e' - 96));
					Ui.Click(pad, 128, 128);
					Ui.Until(() => Count(midi, "91 40") == 4);
					Ui.Call(f, "resetButton_Click", null, EventArgs.Empty);
					q = seq.Position;
					Ui.Until(() => seq.Position > q + 100);
					Assert.Equal(4, Count(midi, "91 40"));
					Ui.Call(f, "OnKeyUp", new KeyEventArgs(Keys.ControlKey));
				}
			});
		}

		[Fact]
		public void SpaceHoldsEveryNoteUntilReleasedAndPanicSendsResetAndAllNotesOff()
		{
			Run(true, f =>
			{
				XYController pad = Pad(f);
				using (var midi = new MidiCapture())
				{
					Sequencer seq = Play(f, 'v', 'g');
					Ui.Call(f, "OnKeyDown", new KeyEventArgs(Keys.Space));
					Ui.Click(pad, 30, 128);
					Ui.Until(() => Count(midi, "91") == 1);
					Ui.Click(pad, 230, 128);
					Ui.Until(() => Count(midi, "91") == 2);
					int q = seq.Position;
					Ui.Until(() => seq.Position > q + 48);
					Assert.Equal(0, Count(midi, "81"));
					// The Start button, focused since it was pressed, gets the key after the form: it starts nothing.
					q = seq.Position;
					Ui.Call(f, "OnKeyUp", new KeyEventArgs(Keys.Space));
					Ui.Call(Ui.Get<Control>(f, "startButton"), "OnKeyUp", new KeyEventArgs(Keys.Space));
					Assert.True(seq.Position >= q);
					Ui.Until(() => Count(midi, "81") == 2);
					Assert.Equal(new[] { "81 3C 3F", "81 43 3F" }, midi.Lines.Where(l => l.StartsWith("81")).OrderBy(l => l));
					// Panic: a reset, then all notes off on each of the 16 channels.
					int before = midi.Lines.Count;
					Ui.Call(Ui.Get<Control>(f, "midiHandler"), "resetButton_Click_1", null, EventArgs.Empty);
					Assert.Equal(new[] { "FF" }.Concat(Enumerable.Range(0, 16).Select(c => string.Format("B{0:X} 7B 00", c))), midi.Lines.Skip(before));
				}
			});
		}
	}
}
