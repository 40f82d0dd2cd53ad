/*
 * Starts the main window and checks that it opens without any dialog, with every named panel
 * present and with sixteen track rows numbered 1 to 16. It also checks that the definition tree
 * and the main time base start with their default content.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace TheGrid.Tests
{
	public class StartTests
	{
		[Fact]
		public void MainWindowOpensWithAllItsPanelsAndNoErrorBox()
		{
			MainForm f = null;
			// Dialogs are captured during construction, so any error box shown at startup would be
			// recorded.
			var boxes = Ui.Dialogs(() => f = Ui.NewMainForm());
			try
			{
				Assert.Empty(boxes);
				Assert.True(f.Visible);
				foreach (string name in new[] { "gridDefinitionsCntrl1", "programChanges1", "midiDelay1", "midiHandler",
					"xyController1", "durationTimeBase", "mainTimeBase", "playbackGroupBox", "trackPresets" })
					Ui.Find<Control>(f, name);   // throws where the panel is missing
				var rows = Ui.Get<Tracks.TrackControl[]>(f, "trackControls");
				for (int i = 0; i < 16; i++)
					Assert.Equal(i + 1, rows[i].TrackNumber);
				// The tree holds the first definition and its note list; the resources gave the keys.
				TreeView tree = Ui.Find<TreeView>(f, "treeView1");
				Assert.Equal("Grid Definition", tree.Nodes[0].Text);
				Assert.Equal("Note List", tree.Nodes[0].Nodes[0].Text);
				// The search covers nested controls, and among the controls named halfKey it picks
				// the one inside the main time base.
				Assert.Equal("z", f.Controls.Find("halfKey", true).First(c => c.Parent.Name == "mainTimeBase").Text);
				// At startup the main time base has the first length, index 0, selected.
				Assert.Equal(0, f.Controls.Find("mainTimeBase", true).Cast<Timebase.TimeBase>().First().CurrentNote);
			}
			finally { f.Close(); f.Dispose(); }
		}
	}
}
