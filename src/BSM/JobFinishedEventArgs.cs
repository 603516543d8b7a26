/*
 * Carries the title of a job that finished running, passed to JobFinished handlers.
 */
using System;

namespace BSM
{
    public class JobFinishedEventArgs : System.EventArgs
    {
        string jobTitle;

        public JobFinishedEventArgs(string jobTitle)
        {
            this.jobTitle = jobTitle;
        }

        public string JobTitle
        {
            get { return this.jobTitle; }
        }

    }
}
