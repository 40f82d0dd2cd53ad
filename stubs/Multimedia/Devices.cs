// Stand-in for the outside MIDI toolkit (Multimedia.Midi): the devices. There is one output and
// one input, both id 0. The output writes each message, at the moment it is sent, as one line on
// standard output ("MIDI OUT 90 3C 64": status byte first, then the data bytes, in hex). The
// input reads lines of hex bytes ("F8", "90 3C 64") from standard input on a background thread,
// only when standard input is redirected or Console.SetIn has put another reader in place of the
// terminal, and stops at the end of the input; lines that are not one whole message are skipped.
using System;
using System.Globalization;
using System.IO;
using System.Threading;

namespace Multimedia.Midi
{
	internal class ConsoleMidiOut : IMidiSender
	{
		public const string Name = "Console MIDI out";
		private static readonly object writeLock = new object();

		public static ConsoleMidiOut Open(int id)
		{
			if (id != 0)
				throw new ArgumentException("There is no MIDI output device " + id + ".", "id");
			return new ConsoleMidiOut();
		}

		public void Send(ChannelMessage message)
		{
			Write(message.GetBytes());
		}

		public void Send(SysRealtimeMessage message)
		{
			Write(new byte[] { (byte)message.Type });
		}

		private static void Write(byte[] bytes)
		{
			lock (writeLock)
			{
				Console.Out.WriteLine("MIDI OUT " + BitConverter.ToString(bytes).Replace('-', ' '));
				Console.Out.Flush();
			}
		}
	}

	internal class ConsoleMidiIn
	{
		public const string Name = "Console MIDI in";
		// Console.In as the first sequencer found it, so a reader set later in its place is read.
		internal static TextReader StandardIn;
		private Action<object> received;

		// received gets each ChannelMessage or SysRealtimeMessage, on the reading thread.
		public ConsoleMidiIn(int id, Action<object> received)
		{
			if (id != 0)
				throw new ArgumentException("There is no MIDI input device " + id + ".", "id");
			this.received = received;
			if (Console.IsInputRedirected || Console.In != StandardIn)
			{
				Thread reader = new Thread(Read);
				reader.IsBackground = true;
				reader.Start();
			}
		}

		private void Read()
		{
			string line;
			while ((line = Console.In.ReadLine()) != null)
			{
				object message = Parse(line);
				if (message != null)
					received(message);
			}
		}

		private static object Parse(string line)
		{
			string[] parts = line.Split(new char[] { ' ', '\t', ',' }, StringSplitOptions.RemoveEmptyEntries);
			int[] b = new int[parts.Length];
			for (int i = 0; i < parts.Length; i++)
			{
				if (!int.TryParse(parts[i], NumberStyles.HexNumber, CultureInfo.InvariantCulture, out b[i]) || b[i] > 0xFF)
					return null;
			}
			if (b.Length == 1 && Enum.IsDefined(typeof(SysRealtimeType), b[0]))
				return new SysRealtimeMessage((SysRealtimeType)b[0]);
			if (b.Length == 0 || b[0] < 0x80 || b[0] >= 0xF0)
				return null;
			ChannelCommand command = (ChannelCommand)(b[0] & 0xF0);
			int count = command == ChannelCommand.ProgramChange || command == ChannelCommand.ChannelPressure ? 1 : 2;
			if (b.Length != count + 1)
				return null;
			try
			{
				return new ChannelMessage(command, b[0] & 0x0F, b[1], count == 2 ? b[2] : 0);
			}
			catch (ArgumentOutOfRangeException)
			{
				return null;
			}
		}
	}
}
