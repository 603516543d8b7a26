using System;


namespace BSM.core
{
    // Encapsulates the current state of a job.
    public class Status
    {
        /// <summary>
        /// Represents the status of this job.
        /// </summary>
        public enum StatusCode
        {
            /// <summary>
            /// Job has Unknown state.
            /// </summary>
            Unknown,

            /// <summary>
            /// Job is in Green state.
            /// </summary>
            Green,

            /// <summary>
            /// Job is in Yellow state.
            /// </summary>
            Yellow,

            /// <summary>
            /// Job is in Red state.
            /// </summary>
            Red
        }


        /// <summary>
        /// Initializes an Unknown status with the text set accordingly.
        /// </summary>
        public Status() :
            this(StatusCode.Unknown)
        {
        }


        /// <summary>
        /// Initializes an Unknown status to the specified text.
        /// </summary>
        /// <param name="text">The text to assign to the status. Can be null.</param>
        public Status(string text) :
            this(StatusCode.Unknown, text)
        {
        }


        /// <summary>
        /// Initializes the status to the specified status code.
        /// </summary>
        /// <remarks>
        /// The date and time are initialized to the current date and time and the text
        /// is initialized to the string representation of the StatusCode enum.
        /// </remarks>
        /// <param name="statusCode">The status code to set the status to.</param>
        public Status(StatusCode statusCode) :
            this(statusCode, statusCode.ToString())
        {
        }


        /// <summary>
        /// Initializes the status to include the specified status code and text.
        /// </summary>
        /// <param name="statusCode">The status code to initialize the status with.</param>
        /// <param name="text">The text to initialize the status with.</param>
        public Status(StatusCode statusCode, string text) :
            this(statusCode, text, DateTime.Now)
        {
        }


        /// <summary>
        /// Initializes the status to include the specified status code, text and date.
        /// </summary>
        /// <param name="statusCode">The status code to initialize the status with.</param>
        /// <param name="text">The text to initialize the status with.</param>
        /// <param name="date">The date and time to initialize the status with.</param>
        public Status(Status.StatusCode statusCode, string text, System.DateTime date)
        {
            // The date is taken as given rather than read from the clock, so a caller can rebuild
            // a status with its original timestamp; the field initializer's DateTime.Now is
            // overwritten here.
            this.date = date;

            this.currentStatus = statusCode;
            this.text = text;
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="otherStatus">The status to copy.</param>
        public Status(Status otherStatus)
        {
            if (otherStatus == null)
            {
                // A null source is rejected up front with a bare ArgumentException instead of
                // failing later on a member access.
                throw new ArgumentException(); 
            }
            // All three fields are copied, so the copy compares equal to the source under Equals
            // until either one is changed.
            this.date = otherStatus.date;
            this.currentStatus = otherStatus.currentStatus;
            this.text = otherStatus.text;
        }


        /// <summary>
        /// The status code of the status. Gets and sets the current status code of this status.
        /// </summary>
        public StatusCode Code
        {
            get
            {
                return currentStatus;
            }
            set
            {
                currentStatus = value;
            }
        }

        private StatusCode currentStatus;

        /// <summary>
        /// The date and time of the status.
        /// </summary>
        public DateTime Date
        {
            get
            {
                return date;
            }
            set
            {
                date = value;
            }
        }

        /// <summary>
        /// This default only survives if a constructor leaves the date unset; every constructor
        /// assigns it.
        /// </summary>
        private DateTime date = DateTime.Now;

        /// <summary>
        /// The text of the status.
        /// </summary>
        public string Text
        {
            get
            {
                return text;
            }
            set
            {
                text = value;
            }
        }

        private string text;


        /// <summary>
        /// Returns wether the other status changed comparing to the current one.
        /// </summary>
        /// <param name="otherStatus">The other status to compare to the current one.</param>
        /// <returns>Wether the other status changed comparing to the current one.</returns>
        public bool Changed(Status otherStatus)
        {
            // Only code and text count as a change; a status that differs only in its date is
            // reported as unchanged. Text is compared with string.Equals, so two null texts match.
            // A null argument is not checked here and throws NullReferenceException.
            return !this.Code.Equals(otherStatus.Code) || !string.Equals(this.Text, otherStatus.Text);
        }

        /// <summary>
        /// Unlike Changed, this also compares the date, so two statuses built a moment apart with
        /// the same code and text are not equal. It does not override object.Equals or GetHashCode,
        /// so collections and hash tables keep using reference equality.
        /// </summary>
        public bool Equals(Status otherStatus)
        {
            return this.currentStatus.Equals(otherStatus.currentStatus) &&
                   this.date.Equals(otherStatus.date) &&
                   string.Equals(this.text, otherStatus.text);
        }
    }
}
