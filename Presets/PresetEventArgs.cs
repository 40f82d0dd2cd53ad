/*
 * Event arguments that name a control and a preset slot, and carry that cell's PresetData value
 * between the preset panel and its handlers.
 */
using System;

namespace Presets
{
	public class PresetEventArgs : EventArgs
	{
		private int controlNumber;
		private PresetData controlValue;
		private int buttonNumber;

		public int ControlNumber
		{
			get {return controlNumber;}
			set {controlNumber = value;}
		}

		public PresetData ControlValue
		{
			get {return controlValue;}
			set {controlValue = value;}
		}

		public int ButtonNumber
		{
			get {return buttonNumber;}
			set {buttonNumber = value;}
		}

		public PresetEventArgs(int cn , int bn )
		{
			ControlNumber = cn;
			ButtonNumber = bn;
			// ControlValue starts as a fresh all-false PresetData rather than null.
			controlValue = new PresetData();
		}
	}
}
