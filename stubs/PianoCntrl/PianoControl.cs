// Stand-in for the outside piano keyboard control: paints a keyboard with System.Drawing whose
// lowest key is note BaseOctave * 12, as many whole octaves as fit the width (white keys 8 px wide,
// notes above 127 left out). KeyStates holds the on/off state of the 128 notes. ProcessNote lights
// a key for a note-on with velocity above 0 in the colour for that velocity (BuildColorArray spreads
// the colours from LowerColor at velocity 0 to HighColor at 127) and releases it for a note-off or a
// note-on with velocity 0. When MouseEnabled, a left click toggles the key under the pointer (black
// keys are hit first), shows it in MouseKeyOnColor while on and raises PianoStateChanged with the
// key counted from the lowest key shown.
using System;
using System.Drawing;
using System.Windows.Forms;
using Multimedia.Midi;

namespace PianoCntrl
{
	public delegate void PianoControlEventHandler(object sender, KeyEventArgs e);

	public class KeyEventArgs : EventArgs
	{
		private int keyNum;
		private bool keyOn;

		public KeyEventArgs(int keyNum, bool keyOn)
		{
			this.keyNum = keyNum;
			this.keyOn = keyOn;
		}

		public int KeyNum
		{
			get { return keyNum; }
		}

		public bool KeyOn
		{
			get { return keyOn; }
		}
	}

	public class PianoControl : Control
	{
		private const int WhiteWidth = 8;
		private const int BlackWidth = 5;
		// Position of each of the 12 notes among the 7 white keys of an octave; -1 for a black key.
		private static readonly int[] whiteIndex = { 0, -1, 1, -1, 2, 3, -1, 4, -1, 5, -1, 6 };

		private bool[] keyStates = new bool[128];
		// Velocity that lit each key, or -1 when it was switched on by the mouse or through KeyStates.
		private int[] keyVelocity = new int[128];
		private Color[] velocityColors = new Color[128];
		private int baseOctave;

		public event PianoControlEventHandler PianoStateChanged;

		public PianoControl()
		{
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer | ControlStyles.ResizeRedraw, true);
			LowerColor = Color.White;
			HighColor = Color.Blue;
			MouseKeyOnColor = Color.Blue;
			BuildColorArray();
		}

		public Color LowerColor { get; set; }
		public Color HighColor { get; set; }
		public Color MouseKeyOnColor { get; set; }
		public bool MouseEnabled { get; set; }

		public int BaseOctave
		{
			get { return baseOctave; }
			set { baseOctave = value; Invalidate(); }
		}

		public bool[] KeyStates
		{
			get { return keyStates; }
			set
			{
				keyStates = value;
				for (int i = 0; i < keyVelocity.Length; i++)
				{
					keyVelocity[i] = -1;
				}
				Invalidate();
			}
		}

		public void BuildColorArray()
		{
			for (int v = 0; v < 128; v++)
			{
				velocityColors[v] = Color.FromArgb(
					LowerColor.R + (HighColor.R - LowerColor.R) * v / 127,
					LowerColor.G + (HighColor.G - LowerColor.G) * v / 127,
					LowerColor.B + (HighColor.B - LowerColor.B) * v / 127);
			}
			Invalidate();
		}

		public void ClearAllKeys()
		{
			Array.Clear(keyStates, 0, keyStates.Length);
			Invalidate();
		}

		public void ProcessNote(ChannelMessage m)
		{
			int note = m.Data1;
			if (m.Command == ChannelCommand.NoteOn && m.Data2 > 0)
			{
				keyStates[note] = true;
				keyVelocity[note] = m.Data2;
			}
			else if (m.Command == ChannelCommand.NoteOn || m.Command == ChannelCommand.NoteOff)
			{
				keyStates[note] = false;
			}
			else
			{
				return;
			}
			Invalidate();
		}

		// Number of keys shown, counted from the lowest.
		private int KeyCount
		{
			get { return Math.Min(Math.Max(1, Width / (7 * WhiteWidth)) * 12, 128 - baseOctave * 12); }
		}

		private static bool IsBlack(int key)
		{
			return whiteIndex[key % 12] < 0;
		}

		private Rectangle KeyRect(int key)
		{
			int octave = key / 12 * 7;
			if (!IsBlack(key))
			{
				return new Rectangle((octave + whiteIndex[key % 12]) * WhiteWidth, 0, WhiteWidth, Height - 1);
			}
			// A black key sits on the right edge of the white key below it.
			int x = (octave + whiteIndex[key % 12 - 1] + 1) * WhiteWidth - BlackWidth / 2;
			return new Rectangle(x, 0, BlackWidth, Height * 6 / 10);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (!MouseEnabled || e.Button != MouseButtons.Left)
			{
				return;
			}
			for (int pass = 0; pass < 2; pass++)
			{
				for (int key = 0; key < KeyCount; key++)
				{
					if (IsBlack(key) == (pass == 0) && KeyRect(key).Contains(e.X, e.Y))
					{
						int note = key + baseOctave * 12;
						keyStates[note] = !keyStates[note];
						keyVelocity[note] = -1;
						Invalidate();
						if (PianoStateChanged != null)
						{
							PianoStateChanged(this, new KeyEventArgs(key, keyStates[note]));
						}
						return;
					}
				}
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			for (int pass = 0; pass < 2; pass++)
			{
				for (int key = 0; key < KeyCount; key++)
				{
					if (IsBlack(key) != (pass == 1))
					{
						continue;
					}
					int note = key + baseOctave * 12;
					Color c = IsBlack(key) ? Color.Black : Color.White;
					if (keyStates[note])
					{
						c = keyVelocity[note] < 0 ? MouseKeyOnColor : velocityColors[keyVelocity[note]];
					}
					Rectangle r = KeyRect(key);
					using (Brush b = new SolidBrush(c))
					{
						g.FillRectangle(b, r);
					}
					g.DrawRectangle(Pens.Black, r);
				}
			}
		}
	}
}
