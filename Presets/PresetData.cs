/*
 * Holds the mute and solo flags for one preset cell, both false until set, and is marked
 * serializable.
 */
using System;

namespace Presets
{
	[Serializable]
	public class PresetData
	{
		private bool mute, solo;

		public bool Mute
		{
			get {return mute;}
			set {mute = value;}
		}

		public bool Solo
		{
			get {return solo;}
			set {solo = value;}
		}

		public PresetData()
		{
			mute = false;
			solo = false;
		}
	}
}
