using System;


namespace BSM.core
{
    /// <summary>
    /// Raised for failures while reading, writing or deleting job settings, carrying the thread id
    /// and ToString format from BsmException.
    /// </summary>
    public class SettingsException : BsmException
    {
        /// <summary>
        /// Initializes this exception with the specified message.
        /// </summary>
        /// <param name="message">The message to intialize this exception with.</param>
        /// <param name="innerException">The inner exception to intialize this exception with.</param>
        public SettingsException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
