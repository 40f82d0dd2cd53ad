// Stand-in for the outside MIDI toolkit (Multimedia.Midi): reading a standard MIDI file into a
// Sequence of Tracks. The parsing is done by the NAudio.Midi package; each track keeps its name,
// its channel events and its tempo events at their ticks. A file that is missing, unreadable or
// not valid MIDI throws an ApplicationException whose message names the file.
using System;
using System.Collections.Generic;
using NAudio.Midi;

namespace Multimedia.Midi
{
	public class MidiFileReader
	{
		private Sequence sequence;

		public MidiFileReader(string path)
		{
			try
			{
				MidiFile file = new MidiFile(path, false);
				sequence = new Sequence(file.DeltaTicksPerQuarterNote);
				for (int i = 0; i < file.Tracks; i++)
					sequence.Add(ReadTrack(file.Events[i]));
			}
			catch (Exception ex)
			{
				throw new ApplicationException("Cannot read the MIDI file \"" + path + "\": " + ex.Message, ex);
			}
		}

		public Sequence Sequence
		{
			get { return sequence; }
		}

		private static Track ReadTrack(IList<MidiEvent> events)
		{
			Track track = new Track();
			foreach (MidiEvent e in events)
			{
				int tick = (int)e.AbsoluteTime;
				int code = (int)e.CommandCode;
				track.Length = Math.Max(track.Length, tick);
				if (code >= 0x80 && code < 0xF0)
				{
					int m = e.GetAsShortMessage();
					track.Events.Add(new TrackEvent(tick, new ChannelMessage((ChannelCommand)(m & 0xF0), m & 0x0F, (m >> 8) & 0x7F, (m >> 16) & 0x7F), 0));
				}
				else if (e is TempoEvent)
					track.Events.Add(new TrackEvent(tick, null, ((TempoEvent)e).MicrosecondsPerQuarterNote));
				else if (e is TextEvent && ((TextEvent)e).MetaEventType == MetaEventType.SequenceTrackName && track.Name.Length == 0)
					track.Name = ((TextEvent)e).Text;
			}
			return track;
		}
	}

	public class Sequence
	{
		private List<Track> tracks = new List<Track>();
		private int division;

		internal Sequence(int division)
		{
			this.division = division;
		}

		public int Count
		{
			get { return tracks.Count; }
		}

		public Track this[int index]
		{
			get { return tracks[index]; }
		}

		// Ticks per quarter note.
		public int Division
		{
			get { return division; }
		}

		// Ticks of the longest track.
		public int Length
		{
			get
			{
				int length = 0;
				foreach (Track t in tracks)
					length = Math.Max(length, t.Length);
				return length;
			}
		}

		internal void Add(Track track)
		{
			tracks.Add(track);
		}
	}

	public class Track
	{
		private string name = "";
		internal List<TrackEvent> Events = new List<TrackEvent>();
		internal int Length;

		public string Name
		{
			get { return name; }
			internal set { name = value; }
		}
	}

	// A channel message to send (Tempo 0) or a tempo change (Message null) at a tick.
	internal class TrackEvent
	{
		public readonly int Tick;
		public readonly ChannelMessage Message;
		public readonly int Tempo;

		public TrackEvent(int tick, ChannelMessage message, int tempo)
		{
			Tick = tick;
			Message = message;
			Tempo = tempo;
		}
	}
}
