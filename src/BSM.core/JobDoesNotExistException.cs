using System;


namespace BSM.core
{
    /// <summary>
    /// Thrown whenever a job with the specified title does not exist.
    /// </summary>
    public class JobDoesNotExistException : BsmException
    {
        /// <summary>
        /// Initializes this exception with the specified message.
        /// </summary>
        /// <param name="message">The message to intialize this exception with.</param>
        public JobDoesNotExistException(string message) : this(message, null)
        {
        }


        /// <summary>
        /// Initializes this exception with the specified message.
        /// </summary>
        /// <param name="message">The message to intialize this exception with.</param>
        /// <param name="innerException">The inner exception to intialize this exception with.</param>
        public JobDoesNotExistException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
