// Stand-in for the outside MIDI toolkit (Multimedia.Midi): the message types. A ChannelMessage is
// a mutable, serializable class whose setters check the MIDI ranges (channel 0-15, data 0-127)
// and throw ArgumentOutOfRangeException outside them; the enums carry the MIDI status values.
using System;

namespace Multimedia.Midi
{
	public enum ChannelCommand
	{
		NoteOff = 0x80,
		NoteOn = 0x90,
		PolyPressure = 0xA0,
		ControlChange = 0xB0,
		ProgramChange = 0xC0,
		ChannelPressure = 0xD0,
		PitchWheel = 0xE0
	}

	[Serializable]
	public class ChannelMessage
	{
		private ChannelCommand command;
		private int midiChannel;
		private int data1;
		private int data2;

		public ChannelMessage(ChannelCommand command) : this(command, 0, 0, 0)
		{
		}

		public ChannelMessage(ChannelCommand command, int midiChannel, int data1) : this(command, midiChannel, data1, 0)
		{
		}

		public ChannelMessage(ChannelCommand command, int midiChannel, int data1, int data2)
		{
			Command = command;
			MidiChannel = midiChannel;
			Data1 = data1;
			Data2 = data2;
		}

		public ChannelCommand Command
		{
			get { return command; }
			set { command = value; }
		}

		public int MidiChannel
		{
			get { return midiChannel; }
			set { midiChannel = Check(value, 15, "MidiChannel"); }
		}

		public int Data1
		{
			get { return data1; }
			set { data1 = Check(value, 127, "Data1"); }
		}

		public int Data2
		{
			get { return data2; }
			set { data2 = Check(value, 127, "Data2"); }
		}

		// The bytes as sent: status (command | channel) first; program change and channel
		// pressure carry one data byte.
		internal byte[] GetBytes()
		{
			byte status = (byte)((int)command | midiChannel);
			if (command == ChannelCommand.ProgramChange || command == ChannelCommand.ChannelPressure)
				return new byte[] { status, (byte)data1 };
			return new byte[] { status, (byte)data1, (byte)data2 };
		}

		private static int Check(int value, int max, string name)
		{
			if (value < 0 || value > max)
				throw new ArgumentOutOfRangeException(name, value, name + " must be 0 to " + max + ".");
			return value;
		}
	}

	public enum SysRealtimeType
	{
		Clock = 0xF8,
		Start = 0xFA,
		Continue = 0xFB,
		Stop = 0xFC,
		SystemReset = 0xFF
	}

	public class SysRealtimeMessage
	{
		private SysRealtimeType type;

		public SysRealtimeMessage(SysRealtimeType type)
		{
			this.type = type;
		}

		internal SysRealtimeType Type
		{
			get { return type; }
		}
	}

	public interface IMidiSender
	{
		void Send(ChannelMessage message);
		void Send(SysRealtimeMessage message);
	}
}
