using System;
using System.Collections;
using System.Drawing;
using System.Runtime.Serialization;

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

	/// <summary>
	/// Reads a setup file's types: the program's own, and the framework's lists, strings, dates,
	/// colours and numbers that they hold. Any other type stops the load.
	/// </summary>
	public class StorageBinder : SerializationBinder
	{
		public override Type BindToType(string assemblyName, string typeName)
		{
			Type type = Type.GetType(typeName + ", " + assemblyName);
			Type element = type;
			while (element != null && element.IsArray)
				element = element.GetElementType();
			if (element == null || !(element.Assembly == typeof(Storage).Assembly || element.IsPrimitive
				|| element == typeof(string) || element == typeof(DateTime) || element == typeof(ArrayList) || element == typeof(Color)))
				throw new SerializationException(typeName + " is not part of a setup file");
			return type;
		}
	}
}
