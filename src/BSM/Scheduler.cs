/*
 * Keeps jobs keyed by title and runs them in one of two ways: once, each on its own thread, or
 * repeatedly through one timer per enabled job while started. Every run goes through RunJob.
 * RunJob marks the title as running, calls the job outside any lock, then stores the new status
 * and raises StatusChanged and JobFinished. The statuses map also records that a job still exists,
 * so a run that ends after RemoveJob stores no result. Timers are created only while IsRunning is
 * true.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using BSM.core;

namespace BSM
{
    class Scheduler : IScheduler
    {
        #region Private Members

        /// <summary>
        /// Sorted by title, so JobTitles and Jobs come back in title order.
        /// </summary>
        private IDictionary<string, IJob> jobs;
        /// <summary>
        /// Also the lock-guarded record that a job exists, read by ThreadSafeJobExist.
        /// </summary>
        private IDictionary<string, Status> statuses;
        private IDictionary<string, Timer> timers;
        /// <summary>
        /// A title's presence marks a run in progress, and the value is always true;
        /// WaitForAllStartedJobsToFinish watches the count.
        /// </summary>
        private IDictionary<string, Boolean> workerThreads;
        private Boolean isRunning;

        #endregion

        #region Construction

        public Scheduler()
        {
            this.jobs = new SortedList<string, IJob>();
            this.statuses = new Dictionary<string, Status>();
            this.timers = new Dictionary<string, Timer>();
            this.workerThreads = new Dictionary<string, bool>();
            this.isRunning = false;
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised on the thread that ran the job, after every RunJob call, including calls that
        /// returned early.
        /// </summary>
        public event JobFinishedEventHandler JobFinished;

        private void OnJobFinished(JobFinishedEventArgs args)
        {
            if (this.JobFinished != null)
            {
                this.JobFinished(this, args);
            }
        }

        /// <summary>
        /// Raised only when a completed run's status differs from the stored one; failed runs store
        /// a red status without raising it.
        /// </summary>
        public event StatusChangedEventHandler StatusChanged;

        private void OnStatusChanged(StatusChangedEventArgs args)
        {
            if (this.StatusChanged != null)
            {
                this.StatusChanged(this, args);
            }
        }

        #endregion

        #region IScheduler Members

        /// <summary>
        /// A duplicate title makes the sorted list throw before any status or timer is added; a
        /// disabled job, or any job added while stopped, gets no timer.
        /// </summary>
        public void AddJob(IJob job)
        {
            this.jobs.Add(job.Title, job);
            AddJobStatus(job, new Status());
            if (job.Enabled)
            {
                AddJobTimer(job);
            }
        }

        private void AddJobStatus(IJob job, Status jobStatus)
        {
            lock (this.statuses)
            {
                this.statuses.Add(job.Title, jobStatus);
            }
        }

        private void AddJobTimer(IJob job)
        {
            if (IsRunning)
            {
                // Due time 0 runs the job at once; the period is in milliseconds, e.g. 300 seconds
                // gives 300000.
                this.timers.Add(job.Title, new System.Threading.Timer(new TimerCallback(this.RunJob), job, 0, job.RunIntervalInSeconds * 1000));
            }
        }

        public void RemoveJob(string title)
        {
            try
            {
                IJob job = GetJob(title);
                // The job lock keeps removal out of RunJob's locked checks, so a run inside
                // job.Run() later finds its status gone and stores nothing.
                lock (job)
                {
                    RemoveTimer(job);
                    RemoveJobStatus(job);
                    this.jobs.Remove(title);
                }
            }
            catch (KeyNotFoundException e)
            {
                // GetJob reports an unknown title with KeyNotFoundException; callers get
                // JobDoesNotExistException instead.
                throw new JobDoesNotExistException(title, e);
            }
        }

        private void RemoveJobStatus(IJob job)
        {
            string title = job.Title;
            lock (this.statuses)
            {
                if (this.statuses.ContainsKey(title))
                {
                    this.statuses.Remove(title);
                }
            }
        }

        private void RemoveTimer(IJob job)
        {
            string key = job.Title;
            if (this.timers.ContainsKey(key))
            {
                this.timers[key].Dispose();
                this.timers.Remove(key);
            }
        }

        public bool GetJobExists(string title)
        {
            return this.jobs.ContainsKey(title);
        }

        public IJob GetJob(string title)
        {
            return this.jobs[title];
        }

        /// <summary>
        /// While started, resets each enabled job's timer so it runs now; while stopped, starts one
        /// thread per enabled job and returns once each has registered or ended.
        /// </summary>
        public void RunJobs()
        {
            if (IsRunning)
            {
                UpdateTimers();
            }
            else
            {
                RunJobsOneTime();
            }
        }

        private void RunJobsOneTime()
        {
            foreach (IJob job in this.jobs.Values)
            {
                if (job.Enabled)
                {
                    RunJobInNewThread(job);
                }
            }
        }

        private void RunJobInNewThread(IJob job)
        {
            Thread workerThread = new Thread(new ParameterizedThreadStart(this.RunJob));
            workerThread.Start(job);
            // Waits until the worker has registered the job as running, or has ended, so that
            // WaitForAllStartedJobsToFinish sees the job started here.
            while (workerThread.IsAlive && !JobIsRunning(job))
            {
                Thread.Sleep(0); // Relinquish control to allow run job to start
            }
        }

        private void UpdateTimers()
        {
            foreach (IJob job in this.jobs.Values)
            {
                if (job.Enabled)
                {
                    UpdateTimer(job);
                }
            }
        }

        private void UpdateTimer(IJob job)
        {
            if (this.timers.ContainsKey(job.Title))
            {
                // Due time 0 runs the job now, and recomputing the period applies a changed
                // interval.
                this.timers[job.Title].Change(0, job.RunIntervalInSeconds * 1000);
            }
            else
            {
                // No timer yet, e.g. a job enabled after Start; AddJobTimer creates one only while
                // started.
                AddJobTimer(job);
            }
        }

        /// <summary>
        /// Shared by TimerCallback and ParameterizedThreadStart, which pass the job as object;
        /// anything that is not an IJob is ignored.
        /// </summary>
        private void RunJob(object job)
        {
            IJob jobToRun = job as IJob;
            if (jobToRun != null) RunJob(jobToRun);
        }

        private void RunJob(IJob job)
        {
            // A rename changes job.Title while the job runs, so the running flag is set and
            // cleared under the title read here.
            string title = job.Title;
            bool registered = false;
            // The outer try swallows everything, handler exceptions included, so nothing escapes
            // the timer or worker thread.
            try
            {
                Status status = null;
                try
                {
                    // Checked and registered under the job lock, so overlapping ticks or a tick
                    // and a one-time run never run one job twice, and a removed job is not
                    // started.
                    lock (job)
                    {
                        if (JobIsRunning(job) || ! ThreadSafeJobExist(job))
                        {
                            return;
                        }
                        RegisterJobAsRunning(title, Thread.CurrentThread);
                        registered = true;
                    }
                    // Runs outside the lock so a long run does not block RemoveJob.
                    status = new Status(job.Run());
                    // Throws JobDoesNotExistException if the job was removed during the run, which
                    // skips storing a status.
                    Status oldStatus = GetJobStatus(job.Title);
                    lock (job)
                    {
                        // Rechecked because RemoveJob may run between the two locked sections.
                        if (!ThreadSafeJobExist(job))
                        {
                            return;
                        }
                        SetJobStatus(job, status);
                        if (StatusHasChanged(status, oldStatus))
                        {
                            OnStatusChanged(new StatusChangedEventArgs(job.Title));
                        }
                    }
                }
                catch (JobDoesNotExistException)
                {
                    // Do not set status
                }
                catch (RunFailedException e)
                {
                    // SetJobStatus writes only while the title exists, so a removed job's failure
                    // is not recorded.
                    SetJobStatus(job, new Status(Status.StatusCode.Red, e.Message));
                }
                catch (Exception)
                {
                    // Other exceptions also give a red status, with a resource text instead of the
                    // exception message.
                    SetJobStatus(job, new Status(Status.StatusCode.Red, Properties.Resources.NullStatusText));
                }
                finally
                {
                    // Clears the running flag this run set, so the job can run again; a run that
                    // returned early set none and leaves the flag of a run still in progress.
                    if (registered)
                    {
                        UnregisterJobAsRunning(title);
                    }
                    // The early returns above pass through here too, so this event fires for them.
                    OnJobFinished(new JobFinishedEventArgs(job.Title));
                }
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Reads statuses, not jobs, because statuses is the map guarded by its own lock.
        /// </summary>
        private bool ThreadSafeJobExist(IJob job)
        {
            lock (this.statuses)
            {
                return this.statuses.ContainsKey(job.Title);
            }
        }

        private bool StatusHasChanged(Status newStatus, Status oldStatus)
        {
            return (oldStatus == null || newStatus == null || oldStatus.Changed(newStatus));
        }

        private void RegisterJobAsRunning(string title, Thread thread)
        {
            lock (this.workerThreads)
            {
                this.workerThreads.Add(title, true);
            }
        }

        private void UnregisterJobAsRunning(string title)
        {
            lock (this.workerThreads)
            {
                if (this.workerThreads.ContainsKey(title))
                {
                    this.workerThreads.Remove(title);
                }
            }
        }

        private bool JobIsRunning(IJob job)
        {
            lock (this.workerThreads)
            {
                return this.workerThreads.ContainsKey(job.Title);
            }
        }

        /// <summary>
        /// Polls until no title is registered as running; a run registered after a zero count is
        /// seen is not waited for.
        /// </summary>
        public void WaitForAllStartedJobsToFinish()
        {
            int workerThreadsCount;

            do
            {
                Thread.Sleep(0); // Relinquish control to allow another thread to modify the count, just encase
                lock (this.workerThreads)
                {
                    workerThreadsCount = this.workerThreads.Count;
                }
            } while(workerThreadsCount != 0);
        }

        /// <summary>
        /// A second Start does nothing; the first creates timers for enabled jobs, each due at
        /// once.
        /// </summary>
        public void Start()
        {
            if (!this.isRunning)
            {
                this.isRunning = true;
                RunJobs();
            }
        }

        /// <summary>
        /// Clearing the flag first stops later AddJob and UpdateTimer calls from creating timers;
        /// runs in progress are not waited on.
        /// </summary>
        public void Stop()
        {
            this.isRunning = false;
            ClearAllTimers();
        }

        private void ClearAllTimers()
        {
            // Keys are copied because removing entries while enumerating the dictionary throws.
            string[] keys = new string[this.timers.Count];
            this.timers.Keys.CopyTo(keys, 0);
            foreach (string key in keys)
            {
                this.timers[key].Dispose();
                this.timers.Remove(key);
            }
        }

        /// <summary>
        /// JobTitles returns a copy, so removing jobs inside the loop is allowed; IsRunning keeps
        /// its value.
        /// </summary>
        public void Close()
        {
            foreach (string title in JobTitles)
            {
                RemoveJob(title);
            }
        }

        public bool IsRunning
        {
            get { return isRunning; }
        }

        public Status GetJobStatus(string title)
        {
            lock (this.statuses)
            {
                if (!this.statuses.ContainsKey(title))
                {
                    throw new JobDoesNotExistException(title);
                }

                return this.statuses[title];
            }
        }

        /// <summary>
        /// Ignores titles already removed, so a late run cannot recreate a removed job's status.
        /// </summary>
        private void SetJobStatus(IJob job, Status newStatus)
        {
            lock (this.statuses)
            {
                string key = job.Title;
                if (this.statuses.ContainsKey(key))
                {
                    this.statuses[key] = newStatus;
                }
            }
        }

        public string[] JobTitles
        {
            get 
            {
                string[] titles = new string[this.jobs.Count];
                this.jobs.Keys.CopyTo(titles, 0);
                return titles;
            }
        }

        public IJob[] Jobs
        {
            get 
            {
                IJob[] jobs = new IJob[this.jobs.Count];
                this.jobs.Values.CopyTo(jobs, 0);
                return jobs;
            }
        }

        #endregion
    }
}
