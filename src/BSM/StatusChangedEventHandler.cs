/*
 * Signature for handlers of the scheduler's StatusChanged event, receiving StatusChangedEventArgs.
 */
namespace BSM
{
	public delegate void StatusChangedEventHandler(object sender, StatusChangedEventArgs args);
}
