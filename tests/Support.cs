using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using NAudio.Midi;
using TheGrid;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: TheGrid.Tests.CleanRegistry]

namespace TheGrid.Tests
{
	/// <summary>Drives the program's forms as a user would, through their own handlers.</summary>
	public static class Ui
	{
		const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

		public static void CleanRegistry()
		{
			Registry.CurrentUser.DeleteSubKeyTree(@"Software\Fernwood Software", false);
			Registry.CurrentUser.DeleteSubKeyTree(@"Software\Example Tools", false);
		}

		public static T Get<T>(object o, string field)
		{
			for (Type t = o.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(field, All);
				if (f != null)
					return (T)f.GetValue(o);
			}
			throw new MissingFieldException(o.GetType().Name, field);
		}

		public static object Call(object o, string method, params object[] args)
		{
			for (Type t = o.GetType(); t != null; t = t.BaseType)
			{
				MethodInfo m = t.GetMethods(All).FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
				if (m != null)
				{
					try { return m.Invoke(o, args); }
					catch (TargetInvocationException e) { throw e.InnerException; }
				}
			}
			throw new MissingMethodException(o.GetType().Name, method);
		}

		public static void Pump(int ms)
		{
			DateTime end = DateTime.Now.AddMilliseconds(ms);
			do
			{
				Application.DoEvents();
				Thread.Sleep(2);
			} while (DateTime.Now < end);
		}

		/// <summary>Pumps until done (at most 1.5 s).</summary>
		public static void Until(Func<bool> done)
		{
			for (DateTime end = DateTime.Now.AddMilliseconds(1500); !done() && DateTime.Now < end; )
				Pump(5);
		}

		/// <summary>A left click at (x, y), or the middle of the control, through its own mouse handlers.</summary>
		public static void Click(Control c, int x = -1, int y = -1, MouseButtons button = MouseButtons.Left)
		{
			if (x < 0) { x = c.Width / 2; y = c.Height / 2; }
			MouseEventArgs e = new MouseEventArgs(button, 1, x, y, 0);
			Call(c, "OnMouseDown", e);
			Call(c, "OnMouseUp", e);
			Application.DoEvents();
		}

		public static void Key(Form f, char c)
		{
			Call(f, "OnKeyPress", new KeyPressEventArgs(c));
		}

		/// <summary>
		/// Runs an action that opens modal windows; each window that appears is handed to answer
		/// and its title and texts are returned, one string per window. A window the answer leaves
		/// without a DialogResult is closed with OK.
		/// </summary>
		public static List<string> Dialogs(Action action, Action<Form> answer = null)
		{
			List<string> seen = new List<string>();
			HashSet<Form> before = new HashSet<Form>(Application.OpenForms.Cast<Form>());
			System.Windows.Forms.Timer t = new System.Windows.Forms.Timer();
			t.Interval = 50;
			t.Tick += delegate
			{
				foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
				{
					if (before.Contains(f) || !f.Visible || !f.Modal)
						continue;
					before.Add(f);
					seen.Add(f.Text + ": " + string.Join(" ", Texts(f)));
					if (answer != null)
						answer(f);
					if (f.Visible && f.DialogResult == DialogResult.None)
						f.DialogResult = DialogResult.OK;
				}
			};
			t.Start();
			try { action(); Pump(100); }
			finally { t.Stop(); t.Dispose(); }
			return seen;
		}

		/// <summary>
		/// Like Dialogs for message boxes: title and text of each box the action opens, "caption: text"
		/// per box (Mono draws the text itself, so it is read from the box).
		/// </summary>
		public static List<string> MessageBoxes(Action action)
		{
			List<string> seen = new List<string>();
			Dialogs(action, d => seen.Add(d.Text + ": " + Get<string>(d, "msgbox_text")));
			return seen;
		}

		static IEnumerable<string> Texts(Control c)
		{
			foreach (Control k in c.Controls)
			{
				if (k.Text.Length != 0) yield return k.Text;
				foreach (string s in Texts(k)) yield return s;
			}
		}

		public static T Find<T>(Control root, string name) where T : Control
		{
			return (T)root.Controls.Find(name, true).First();
		}

		/// <summary>The program's form as Main makes it, shown, with a clean registry.</summary>
		public static MainForm NewMainForm(string setup = "")
		{
			CleanRegistry();
			MainForm f = new MainForm(setup);
			f.Show();
			Pump(100);
			return f;
		}

		/// <summary>The form with the console MIDI output chosen, as MIDI ▸ Output Device… does.</summary>
		public static MainForm WithOutput()
		{
			MainForm f = NewMainForm();
			Call(f, "OpenMidiOutput", 0);
			return f;
		}
	}

	/// <summary>The program keeps its devices, recent files and colours in the registry: each test leaves none behind.</summary>
	[AttributeUsage(AttributeTargets.Assembly)]
	public sealed class CleanRegistryAttribute : Xunit.Sdk.BeforeAfterTestAttribute
	{
		public override void After(MethodInfo methodUnderTest) { Ui.CleanRegistry(); }
	}

	/// <summary>Collects the MIDI OUT lines the output device writes while it is alive.</summary>
	public sealed class MidiCapture : IDisposable
	{
		readonly TextWriter old = Console.Out;
		readonly StringWriter sw = new StringWriter();

		public MidiCapture() { Console.SetOut(sw); }

		public List<string> Lines
		{
			get
			{
				return sw.ToString().Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith("MIDI OUT ")).Select(l => l.Substring(9)).ToList();
			}
		}

		public void Dispose() { Console.SetOut(old); }
	}

	/// <summary>Writes small MIDI files for the tests with NAudio.</summary>
	public static class MidiFiles
	{
		/// <summary>
		/// A file of a conductor track and one named track per channel given; each of those plays
		/// its channel's notes, one quarter note each, at 96 ticks a quarter.
		/// </summary>
		public static string Write(int tempo, params int[] channels)
		{
			string path = Path.Combine(Path.GetTempPath(), "thegrid-test-" + Guid.NewGuid().ToString("N") + ".mid");
			MidiEventCollection events = new MidiEventCollection(1, 96);
			events.AddTrack();
			events[0].Add(new TextEvent("Conductor", MetaEventType.SequenceTrackName, 0));
			events[0].Add(new TempoEvent(tempo, 0));
			events[0].Add(new MetaEvent(MetaEventType.EndTrack, 0, 384));
			for (int i = 0; i < channels.Length; i++)
			{
				IList<MidiEvent> track = events.AddTrack();
				track.Add(new TextEvent("Track " + (i + 2), MetaEventType.SequenceTrackName, 0));
				for (int n = 0; n < 4; n++)
				{
					track.Add(new NoteOnEvent(n * 96, channels[i], 60 + n, 100, 48));
					track.Add(new NoteEvent(n * 96 + 48, channels[i], MidiCommandCode.NoteOff, 60 + n, 0));
				}
				track.Add(new MetaEvent(MetaEventType.EndTrack, 0, 384));
			}
			MidiFile.Export(path, events);
			return path;
		}
	}
}
