using System;


namespace BSM.core
{
    /// <summary>
    /// Thrown whenever a job fails to be run (not when the check detects a problem, but when the check itself fails).
    /// </summary>
    public class RunFailedException : BsmException
    {
        /// <summary>
        /// Initializes this exception with the specified message.
        /// </summary>
        /// <param name="message">The message to intialize this exception with.</param>
        /// <param name="innerException">The inner exception to intialize this exception with.</param>
        public RunFailedException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
