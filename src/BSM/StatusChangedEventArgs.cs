/*
 * Carries the title of a job whose status changed after a completed run.
 */
using System;

namespace BSM
{
    public class StatusChangedEventArgs : System.EventArgs
    {
        string jobTitle;

        public StatusChangedEventArgs(string jobTitle)
        {
            this.jobTitle = jobTitle;
        }

        public string JobTitle
        {
            get { return this.jobTitle; }
        }
    }
}
