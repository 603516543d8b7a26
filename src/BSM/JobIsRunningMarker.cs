#region Using Directives

using System.Threading;

using BSM.core;

#endregion

namespace BSM
{
    /// <summary>
    /// This marker has two state properties: whether the job IsClosed and whether the job IsRunning.
    /// The two properties are not synchronized, it may happen that a job is closed but isRunning
    /// is still true. A closed job has no more access to the collector nor to the analyzers since
    /// those things are destroyed with the UI. One shall ensure the underlying jobs have
    /// finished after this is closed, because when the job is accessing shared resources,
    /// the program can get into trouble of accessing released resources.
    /// </summary>
    class JobIsRunningMarker
    {
        /// <summary>
        /// Read and written from several threads without a lock; it can still read true after the
        /// job is closed.
        /// </summary>
        private bool isRunning;
        private bool hasBeenClosed;
        private string title;
        private Semaphore runLock;
        private object waitLock;

        public JobIsRunningMarker(string title)
        {
            this.title = title;
            this.isRunning = false;
            this.hasBeenClosed = false;
            this.waitLock = new object();

            // The count starts at one with a maximum of one: one holder at a time, and free at the
            // start.
            runLock = new Semaphore(1, 1);
        }

        public string JobTitle { get { return title; } }
        public bool IsRunning
        {
            get { return isRunning; }
            set { isRunning = value; }
        }
        public bool IsClosed { get { return hasBeenClosed; } }
        /// <summary>
        /// Closing twice throws, so only one caller may close a marker.
        /// </summary>
        public void Close()
        {
            lock (this)
            {
                if (IsClosed)
                    throw new JobDoesNotExistException(title);
                hasBeenClosed = true;
                runLock.Close();
                isRunning = false;
            }
        }
        public void Claim()
        {
            if (IsClosed)
                throw new JobDoesNotExistException(title);

            lock (waitLock)
            {
                // The semaphore is taken while waitLock is held, so WaitForJobToFinish cannot run
                // between taking it and setting isRunning.
                runLock.WaitOne();
                isRunning = true;
            }
        }
        public void Release()
        {
            if (IsClosed)
                throw new JobDoesNotExistException(title);

            // Close takes the same lock, so a waiter that sees the flag cleared cannot close the
            // semaphore before it is released here.
            lock (this)
            {
                // The flag is cleared before the semaphore is released. Otherwise the next Claim
                // could set it to true and then have it overwritten with false here.
                isRunning = false;
                // Releasing without a matching Claim goes over the maximum of one and throws
                // SemaphoreFullException.
                runLock.Release();
            }
        }
        public void WaitForJobToFinish()
        {
            lock (waitLock)
            {
                while (isRunning)
                {
                    // Sleep this thread to the next execution cycle to avoid CPU starvation
                    Thread.Sleep(0);
                }
            }
        }
        public void WaitForJobToFinishAndClose()
        {
            lock (waitLock)
            {
                // Monitor locks are reentrant, so the nested lock on waitLock inside
                // WaitForJobToFinish does not deadlock this thread.
                WaitForJobToFinish();
                Close();
            }
        }
    }
}
