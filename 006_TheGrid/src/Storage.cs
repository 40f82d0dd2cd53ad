using System;
using System.Collections;

namespace TheGrid
{
	/// <summary>
	/// One setup file (.tgd): a BinaryFormatter stream of one Storage.
	/// </summary>
	[Serializable]
	public class Storage
	{
		public ArrayList theDefinitions;		// GridDefinitions.GridDefinition
		public string midiFileName;
		public ArrayList trackInfo;				// one TrackStorage per track
		public ArrayList theProgramChanges;		// as Programs.ProgramChanges.Data
		public Presets.PresetData[,] smPresets;
		public Timebase.TBData timeValues;
		public Timebase.DelayData delayValues;
		public Timebase.TBData durationValues;
		public int midiInput;
		public int midiOutput;
		public MidiHandler.MidiHandlerData midiHandlerData;
		public bool midiThru;
		public bool linkCheck;
	}

	[Serializable]
	public class TrackStorage
	{
		public string TrackName;
		public int TrackNumber;
		public bool Solo;
		public bool Mute;
	}
}
