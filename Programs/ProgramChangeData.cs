/*
 * Serializable record that pairs a key string with an array of change strings.
 */
using System;
using System.Windows.Forms;

namespace Programs
{
	[Serializable]
	public class ProgramChangeData
	{
		string key;
		string[] changes;

		public string Key
		{
			get
			{
				return this.key;
			}
			set
			{
				this.key = value;
			}
		}
		public string[] Changes
		{
			get
			{
				return this.changes;
			}
			set
			{
				this.changes = value;
			}
		}
		public ProgramChangeData()
		{
			key = null;
			// Starts with sixteen null slots, and the Changes setter can replace this with an
			// array of any length.
			changes = new string[16];
		}
	}
}
