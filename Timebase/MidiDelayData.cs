using System;

using Multimedia.Midi;
using GridDefinitions;

namespace Timebase
{
	/// <summary>
	/// Stored settings for the panel; currentNote indexes the note lengths 0 whole to 4 sixteenth.
	/// </summary>
	[Serializable()]
	public class DelayData
	{
		public string halfKey;
		public string quarterKey;
		public string eigthKey;
		public string sixteenthKey;
		public string wholeKey;
		public int currentNote;
		public int repeats;

		public DelayData()
		{
		}
	} // end of DelayData class

	/// <summary>
	/// Carries a copy of the note to send, so handlers do not change the queued original.
	/// </summary>
	public class MidiDelayEventArgs : EventArgs
	{
		public GridNote theNote;
		
		public MidiDelayEventArgs(GridNote theGridNote)
		{
			theNote = theGridNote;
		}
	} // end of MidiDelayEventArgs class

} // end of namespace
