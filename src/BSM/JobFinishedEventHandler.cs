/*
 * Signature for handlers of the scheduler's JobFinished event, receiving JobFinishedEventArgs.
 */
using BSM.core;

namespace BSM
{
	public delegate void JobFinishedEventHandler(object sender, JobFinishedEventArgs args);
}
