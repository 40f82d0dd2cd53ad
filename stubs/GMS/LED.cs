// Stand-in for the outside LED instrument control: paints its LEDs with System.Drawing side by side,
// each a circle in the on or off colour of the style named for it (Styles.Create defines a
// style, LEDs.UpdateItem gives LED number index a style); Value 0 shows the off colour, any other
// value the on colour. A sunken ring BorderWidth wide (BorderType Etched) is drawn round each LED.
// ImageCollection and XMLDataType only carry the DataStream value the designer hands over.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using GMS.Instruments.Common;

namespace GMS.Instruments.Common
{
	public enum BevelTypeEnum
	{
		Etched
	}

	public enum LEDShapeStyle
	{
		Circle
	}

	[Serializable]
	public class XMLDataType
	{
	}

	public class ImageCollection
	{
		public XMLDataType DataStream { get; set; }
	}
}

namespace GMS.Instruments.LED
{
	public class LED : Control, ISupportInitialize
	{
		public class Style
		{
			public Color OnColor, OffColor;
		}

		public class StyleCollection
		{
			private LED owner;
			internal Dictionary<string, Style> styles = new Dictionary<string, Style>();

			internal StyleCollection(LED owner)
			{
				this.owner = owner;
			}

			public void Create(string name, string onText, string offText, Color onColor, Color offColor, LEDShapeStyle shape)
			{
				Style s = new Style();
				s.OnColor = onColor;
				s.OffColor = offColor;
				styles[name] = s;
				owner.Invalidate();
			}
		}

		public class LEDCollection
		{
			private LED owner;
			internal List<string> styleNames = new List<string>();

			internal LEDCollection(LED owner)
			{
				this.owner = owner;
			}

			public void UpdateItem(int index, string styleName)
			{
				while (styleNames.Count <= index)
				{
					styleNames.Add(null);
				}
				styleNames[index] = styleName;
				owner.Invalidate();
			}
		}

		private int value;
		private StyleCollection styles;
		private LEDCollection leds;

		public LED()
		{
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer | ControlStyles.ResizeRedraw, true);
			styles = new StyleCollection(this);
			leds = new LEDCollection(this);
			AntiAlias = true;
			BorderType = BevelTypeEnum.Etched;
			BorderWidth = 1;
		}

		public bool AntiAlias { get; set; }
		public BevelTypeEnum BorderType { get; set; }
		public int BorderWidth { get; set; }
		public ImageCollection Images { get; set; }

		public StyleCollection Styles
		{
			get { return styles; }
		}

		public LEDCollection LEDs
		{
			get { return leds; }
		}

		public int Value
		{
			get { return value; }
			set { this.value = value; Invalidate(); }
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			g.SmoothingMode = AntiAlias ? SmoothingMode.AntiAlias : SmoothingMode.None;
			int n = leds.styleNames.Count;
			for (int i = 0; i < n; i++)
			{
				Style s;
				if (leds.styleNames[i] == null || !styles.styles.TryGetValue(leds.styleNames[i], out s))
				{
					continue;
				}
				Rectangle r = new Rectangle(Width * i / n, 0, Width / n - 1, Height - 1);
				if (BorderWidth > 0)
				{
					using (Pen dark = new Pen(SystemColors.ControlDark, BorderWidth))
					using (GraphicsPath outer = Outline(r))
					{
						g.DrawPath(dark, outer);
					}
					r.Inflate(-BorderWidth, -BorderWidth);
					using (GraphicsPath inner = Outline(r))
					{
						g.DrawPath(SystemPens.ControlLightLight, inner);
					}
					r.Inflate(-BorderWidth, -BorderWidth);
				}
				using (Brush b = new SolidBrush(value != 0 ? s.OnColor : s.OffColor))
				using (GraphicsPath light = Outline(r))
				{
					g.FillPath(b, light);
				}
			}
		}

		private static GraphicsPath Outline(Rectangle r)
		{
			GraphicsPath path = new GraphicsPath();
			path.AddEllipse(r);
			return path;
		}
	}
}
