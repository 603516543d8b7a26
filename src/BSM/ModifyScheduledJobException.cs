/*
 * Signals, with a fixed message, an attempt to schedule a job that is being modified.
 */
using System;

namespace BSM {
    internal class ModifyScheduledJobException : Exception {
        public ModifyScheduledJobException() : base("A job can not be scheduled while being modified") {
        }
    }
}
