// Stand-in for the outside MIDI toolkit (Multimedia.Midi): the sequencer. It opens the console
// devices (id 0 only), plays a Sequence by sending each track's channel events at their ticks to
// the output (honouring mute and solo), follows the file's tempo events, and calls the attached
// tick handlers once per tick. All playback runs on the thread that created it (the form's UI
// thread), from a 10 ms Windows Forms timer that catches up on the ticks due since its last run.
// As master it also sends clock (24 per quarter note) and start/continue/stop; as slave it moves
// only on clock and start/continue/stop read from the input. With thru on, the input thread
// passes every incoming message straight to the output.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;

namespace Multimedia.Midi
{
	public class Sequencer : Component
	{
		private ConsoleMidiOut output;
		private ConsoleMidiIn input;
		private int outputDeviceID = -1;
		private int inputDeviceID = -1;
		private Sequence sequence;
		private int[] next = new int[0];
		private int position;
		private int tempo = 500000;
		private bool playing;
		private bool masterEnabled;
		private volatile bool slaveEnabled;
		private volatile bool thru;
		private HashSet<int> muted = new HashSet<int>();
		private HashSet<int> soloed = new HashSet<int>();
		private EventHandler tick;
		private System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
		private Stopwatch clock = new Stopwatch();
		private double lastMicroseconds;
		private double dueMicroseconds;
		private int slaveAnchor;
		private int slaveClocks;
		private ConcurrentQueue<SysRealtimeType> fromInput = new ConcurrentQueue<SysRealtimeType>();

		public event EventHandler EndReached;
		public event EventHandler TempoChanged;

		public Sequencer(IContainer container)
		{
			container.Add(this);
			if (ConsoleMidiIn.StandardIn == null)
				ConsoleMidiIn.StandardIn = Console.In;
			timer.Interval = 10;
			timer.Tick += new EventHandler(timer_Tick);
		}

		public int OutputDeviceID
		{
			get { return outputDeviceID; }
			set
			{
				if (output == null || value != outputDeviceID)
					output = ConsoleMidiOut.Open(value);
				outputDeviceID = value;
			}
		}

		public int InputDeviceID
		{
			get { return inputDeviceID; }
			set
			{
				if (input == null || value != inputDeviceID)
					input = new ConsoleMidiIn(value, Received);
				inputDeviceID = value;
			}
		}

		public IMidiSender MidiSender
		{
			get { return output; }
		}

		public Sequence Sequence
		{
			get { return sequence; }
			set
			{
				sequence = value;
				next = new int[sequence == null ? 0 : sequence.Count];
				Position = 0;
			}
		}

		// The next tick to play.
		public int Position
		{
			get { return position; }
			set
			{
				position = value;
				for (int i = 0; i < next.Length; i++)
				{
					List<TrackEvent> events = sequence[i].Events;
					next[i] = 0;
					while (next[i] < events.Count && events[next[i]].Tick < position)
						next[i]++;
				}
				slaveAnchor = position;
				slaveClocks = 0;
			}
		}

		// The position in sixteenth notes.
		public int SongPositionPointer
		{
			get { return position * 4 / Division; }
			set { Position = value * Division / 4; }
		}

		// Microseconds per quarter note.
		public int Tempo
		{
			get { return tempo; }
			set { tempo = value; }
		}

		public bool MasterEnabled
		{
			get { return masterEnabled; }
			set { masterEnabled = value; }
		}

		public bool SlaveEnabled
		{
			get { return slaveEnabled; }
			set
			{
				slaveEnabled = value;
				slaveAnchor = position;
				slaveClocks = 0;
				dueMicroseconds = 0;
				lastMicroseconds = clock.Elapsed.TotalMilliseconds * 1000;
				timer.Enabled = playing || slaveEnabled;
			}
		}

		public void Start()
		{
			Position = 0;
			Play(SysRealtimeType.Start);
		}

		public void Continue()
		{
			Position = position;
			Play(SysRealtimeType.Continue);
		}

		public void Stop()
		{
			if (playing && masterEnabled && output != null)
				output.Send(new SysRealtimeMessage(SysRealtimeType.Stop));
			playing = false;
			timer.Enabled = slaveEnabled;
		}

		public void MuteTrack(int index, bool mute)
		{
			if (mute)
				muted.Add(index);
			else
				muted.Remove(index);
		}

		public void SoloTrack(int index, bool solo)
		{
			if (solo)
				soloed.Add(index);
			else
				soloed.Remove(index);
		}

		public void ThruEnabled()
		{
			thru = true;
		}

		public void ThruDisabled()
		{
			thru = false;
		}

		public void AttachToTickGenerator(EventHandler handler)
		{
			tick += handler;
		}

		public void DetachFromTickGenerator(EventHandler handler)
		{
			tick -= handler;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				timer.Dispose();
			base.Dispose(disposing);
		}

		private int Division
		{
			get { return sequence == null ? 24 : sequence.Division; }
		}

		private void Play(SysRealtimeType realtime)
		{
			if (sequence == null)
				return;
			if (masterEnabled && output != null)
				output.Send(new SysRealtimeMessage(realtime));
			playing = true;
			clock.Restart();
			lastMicroseconds = 0;
			dueMicroseconds = 0;
			timer.Enabled = true;
		}

		private void timer_Tick(object sender, EventArgs e)
		{
			SysRealtimeType realtime;
			while (fromInput.TryDequeue(out realtime))
			{
				if (!slaveEnabled)
					continue;
				if (realtime == SysRealtimeType.Start)
					Start();
				else if (realtime == SysRealtimeType.Continue)
					Continue();
				else if (realtime == SysRealtimeType.Stop)
					Stop();
				else if (realtime == SysRealtimeType.Clock && playing)
				{
					slaveClocks++;
					while (playing && slaveEnabled && position < slaveAnchor + (long)slaveClocks * Division / 24)
						PlayTick();
				}
			}
			double now = clock.Elapsed.TotalMilliseconds * 1000;
			if (playing && !slaveEnabled)
				dueMicroseconds += now - lastMicroseconds;
			lastMicroseconds = now;
			// Start() from an EndReached handler sets dueMicroseconds to 0, which ends this loop.
			while (playing && !slaveEnabled && dueMicroseconds >= (double)tempo / Division)
			{
				dueMicroseconds -= (double)tempo / Division;
				PlayTick();
			}
		}

		// Plays the tick at Position, then moves on one; once past the longest track it stops and
		// raises EndReached.
		private void PlayTick()
		{
			if (position > sequence.Length)
			{
				Stop();
				if (EndReached != null)
					EndReached(this, EventArgs.Empty);
				return;
			}
			if (masterEnabled && output != null)
			{
				long clocks = (((long)position + 1) * 24 + Division - 1) / Division - ((long)position * 24 + Division - 1) / Division;
				for (long c = 0; c < clocks; c++)
					output.Send(new SysRealtimeMessage(SysRealtimeType.Clock));
			}
			for (int i = 0; i < next.Length; i++)
			{
				List<TrackEvent> events = sequence[i].Events;
				bool audible = !muted.Contains(i) && (soloed.Count == 0 || soloed.Contains(i));
				for (; next[i] < events.Count && events[next[i]].Tick <= position; next[i]++)
				{
					TrackEvent ev = events[next[i]];
					if (ev.Message == null)
					{
						tempo = ev.Tempo;
						if (TempoChanged != null)
							TempoChanged(this, EventArgs.Empty);
					}
					else if (audible && output != null)
						output.Send(ev.Message);
				}
			}
			if (tick != null)
				tick(this, EventArgs.Empty);
			position++;
		}

		// Called on the input's reading thread.
		private void Received(object message)
		{
			ConsoleMidiOut o = output;
			if (thru && o != null)
			{
				if (message is ChannelMessage)
					o.Send((ChannelMessage)message);
				else
					o.Send((SysRealtimeMessage)message);
			}
			SysRealtimeMessage realtime = message as SysRealtimeMessage;
			if (slaveEnabled && realtime != null)
				fromInput.Enqueue(realtime.Type);
		}
	}
}
