/*
 * Delegate signature for handlers that receive MidiDelayEventArgs.
 */
namespace Timebase {
	public delegate void MidiDelayEventHandler(object sender, MidiDelayEventArgs e);
}
