using System;
using System.Threading;


namespace BSM.core
{
    /// <summary>
    /// Base class for all exceptions in BSM.
    /// </summary>
    public class BsmException : Exception
    {
        private readonly int threadId;

        /// <summary>
        /// Initializes this exception with the specified message.
        /// </summary>
        /// <param name="message">The message to intialize this exception with.</param>
        /// <param name="innerException">The inner exception to intialize this exception with.</param>
        public BsmException(string message, Exception innerException)
            : base(message, innerException)
        {
            // The id is captured when the exception is built, which is usually the thread that
            // threw it, not the one that later logs it.
            this.threadId = Thread.CurrentThread.ManagedThreadId;
        }


        /// <summary>
        /// Returns the full string representation of this exception.
        /// </summary>
        /// <returns>The full string representation of the exception.</returns>
        public override string ToString()
        {
            // The stack trace and inner exception are left out of this text, so callers who need
            // them must read those properties directly.
            return string.Format("Thread id: {0}, Message: {1}, Type: {2}, Method: {3}",
                                 this.threadId, this.Message, this.GetType().ToString(), this.TargetSite);
        }
    }
}
