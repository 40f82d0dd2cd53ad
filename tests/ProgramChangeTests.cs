using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GridDefinitions;
using Xceed.Grid;
using Xunit;

namespace TheGrid.Tests
{
	public class ProgramChangeTests
	{
		// Clicks the middle of a cell where the grid shows it (field null: the row selector).
		static void ClickCell(GridControl g, Row row, string field, MouseButtons button = MouseButtons.Left)
		{
			Ui.Call(g, "LayoutGrid");
			Rectangle band = Ui.Get<List<KeyValuePair<Row, Rectangle>>>(g, "bands").First(b => b.Key == row).Value;
			Rectangle r = field == null ? new Rectangle(band.X, band.Y, 10, band.Height) : (Rectangle)Ui.Call(g, "CellBounds", band, g.Columns[field]);
			Ui.Click(g, r.X + r.Width / 2, r.Y + r.Height / 2, button);
		}

		// The column's editor, open over its cell inside the grid.
		static Control Editor(GridControl g, string field)
		{
			Control editor = g.Columns[field].CellEditor.Control;
			Assert.True(editor.Visible && editor.Parent == g, field + " editor is not open");
			return editor;
		}

		// Types into the open editor's text box, then presses a key through the grid's own handling.
		// A number goes in place of the up-down box's selection, as typed keys do.
		static void Type(GridControl g, string field, string text, Keys key)
		{
			Control editor = Editor(g, field);
			if (editor is TextBoxBase)
				editor.Text = text;
			else
				editor.Controls.OfType<TextBoxBase>().First().SelectedText = text;
			if (key != Keys.None)
				Ui.Call(g, "ProcessDialogKey", key);
		}

		static string Cells(DataRow r)
		{
			return string.Join(",", r.Cells.Cast<Cell>().Select(c => Convert.ToString(c.Value)));
		}

		[Fact]
		public void GridDefinitionEditorKeepsTheTablesProgramChangesAndTheDefinitionSendsThem()
		{
			MainForm f = Ui.WithOutput();
			try
			{
				var defs = Ui.Find<GridDefinitionsCntrl>(f, "gridDefinitionsCntrl1");
				TreeView tree = Ui.Find<TreeView>(defs, "treeView1");
				Rectangle node = tree.Nodes[0].Bounds;
				Ui.Click(tree, node.X + 5, node.Y + node.Height / 2);
				List<string> picker = null, shown = null;
				var seen = Ui.Dialogs(() => Ui.Click(Ui.Find<Control>(defs, "editButton")), w =>
				{
					var g = Ui.Find<GridControl>(w, "gridControl1");
					var insertion = Ui.Get<InsertionRow>(w, "insertionRow1");
					// Channel 3 program 5, Enter adds the row.
					ClickCell(g, insertion, "column1");
					Type(g, "column1", "3", Keys.Tab);
					Type(g, "column2", "5", Keys.Enter);
					// Channel 10, the program from the General MIDI picker (right click on the editor).
					ClickCell(g, insertion, "column1");
					Type(g, "column1", "10", Keys.Tab);
					picker = Ui.Dialogs(() => Ui.Click(Editor(g, "column2"), 5, 5, MouseButtons.Right),
						gm => ((ProgramChanges.GmSelector)gm).programNumber = 40);
					Ui.Call(g, "ProcessDialogKey", Keys.Enter);
					Assert.Equal(new[] { "3,5", "10,40" }, g.DataRows.Cast<DataRow>().Select(Cells));
					// The first row goes with Delete.
					ClickCell(g, g.DataRows.Cast<DataRow>().First(), null);
					Ui.Call(g, "OnKeyDown", new KeyEventArgs(Keys.Delete));
					shown = g.DataRows.Cast<DataRow>().Select(Cells).ToList();
					Ui.Click(Ui.Find<Control>(w, "buttonOkay"));
				});
				Assert.Equal("Grid Definition Editor", seen.Single().Split(':')[0]);
				Assert.StartsWith("General Midi Program Selector:", picker.Single());
				Assert.Equal(new[] { "10,40" }, shown);
				var def = (GridDefinition)defs.TheDefs[0];
				Assert.Equal(new[] { "9 40" }, def.ProgramChanges.Cast<Multimedia.Midi.ChannelMessage>().Select(m => m.MidiChannel + " " + m.Data1));
				using (var midi = new MidiCapture())
				{
					defs.SelectFirstDef();
					Assert.Equal(new[] { "C9 28" }, midi.Lines);
				}
			}
			finally { f.Close(); f.Dispose(); }
		}

		[Fact]
		public void ProgramChangesPanelSendsARowsProgramsOnItsKeyButNotWhileEditing()
		{
			MainForm f = Ui.WithOutput();
			try
			{
				var panel = Ui.Find<Programs.ProgramChanges>(f, "programChanges1");
				var g = Ui.Find<GridControl>(panel, "dataGrid");
				PictureBox expander = Ui.Find<PictureBox>(panel, "expander");
				Rectangle collapsed = panel.Bounds;
				// Collapsed, the grid has no room for data rows: the expander enlarges the panel.
				Ui.Call(expander, "OnClick", EventArgs.Empty);
				Assert.Equal(new Size(715, 264), panel.Size);
				Assert.Equal(258, g.Height);

				var insertion = Ui.Get<InsertionRow>(panel, "insertionRow1");
				ClickCell(g, insertion, "Key");
				Control key = Editor(g, "Key");
				// The Key editor hid its caret when it got the focus (user32 HideCaret mapped away).
				Assert.True(key.Focused);
				Assert.Equal(Color.Red, key.ForeColor);
				Ui.Call(key, "OnKeyPress", new KeyPressEventArgs('p'));
				Ui.Call(g, "ProcessDialogKey", Keys.Tab);
				Type(g, "PC1", "5", Keys.None);
				ClickCell(g, insertion, "PC10");
				Type(g, "PC10", "33", Keys.Enter);
				DataRow row = g.DataRows.Cast<DataRow>().Single();
				Assert.Equal("p,5,,,,,,,,,33,,,,,,", Cells(row));
				// A row left without a key matches no key.
				ClickCell(g, insertion, "PC2");
				Type(g, "PC2", "7", Keys.Enter);
				Assert.Equal(",,7,,,,,,,,,,,,,,", Cells(g.DataRows.Cast<DataRow>().Last()));
				using (var midi = new MidiCapture())
				{
					Ui.Key(f, 'p');
					Assert.Equal(new[] { "C0 05", "C9 21" }, midi.Lines);
				}
				// While the row is being edited the key sends nothing.
				ClickCell(g, row, "PC1");
				using (var midi = new MidiCapture())
				{
					Ui.Key(f, 'p');
					Assert.Empty(midi.Lines);
				}
				Ui.Call(g, "ProcessDialogKey", Keys.Escape);
				// A second click gives back the collapsed layout.
				Ui.Call(expander, "OnClick", EventArgs.Empty);
				Assert.Equal(collapsed, panel.Bounds);
				Assert.Equal(panel.Height - 6, g.Height);
			}
			finally { f.Close(); f.Dispose(); }
		}

		[Fact]
		public void AnEmptyKeyGivesOneBoxAndTheCellStaysOpen()
		{
			MainForm f = Ui.WithOutput();
			try
			{
				var panel = Ui.Find<Programs.ProgramChanges>(f, "programChanges1");
				var g = Ui.Find<GridControl>(panel, "dataGrid");
				panel.Data = new ArrayList { new Programs.ProgramChangeData { Key = "q" } };
				Ui.Call(Ui.Find<PictureBox>(panel, "expander"), "OnClick", EventArgs.Empty);
				DataRow row = g.DataRows.Cast<DataRow>().Single();
				ClickCell(g, row, "Key");
				var texts = new List<string>();
				Ui.Dialogs(() => Type(g, "Key", "", Keys.Enter), box => texts.Add(Ui.Get<string>(box, "msgbox_text")));
				Assert.Equal(new[] { " is not a valid value for Key" }, texts);
				Assert.True(Editor(g, "Key").Focused);
				Assert.Equal('q', row.Cells[0].Value);
				Assert.True(Ui.Get<bool>(panel, "inEdit"));
			}
			finally { f.Close(); f.Dispose(); }
		}
	}
}
