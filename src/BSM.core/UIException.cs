using System;


namespace BSM.core
{
    /// <summary>
    /// Raised for failures in the user interface layer. The one-argument constructor passes a null
    /// inner exception, so InnerException is null in that case.
    /// </summary>
    public class UIException : BsmException
    {
        /// <summary>
        /// Initializes this exception with the specified message.
        /// </summary>
        /// <param name="message">The message to intialize this exception with.</param>
        public UIException(string message) : this(message, null)
        {
        }


        /// <summary>
        /// Initializes this exception with the specified message.
        /// </summary>
        /// <param name="message">The message to intialize this exception with.</param>
        /// <param name="innerException">The inner exception to intialize this exception with.</param>
        public UIException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
