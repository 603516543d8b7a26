/*
 * Runs the application core behind a Windows Forms UI. It loads plugins into a dictionary keyed by
 * name, owns one scheduler of jobs, tracks which job titles appear in the tray, and saves
 * application and per-job settings as files. UI-thread calls either act on the scheduler directly
 * or set a request flag under that flag's own lock. Run executes on the BackgroundWorker, polls
 * those flags and carries out each request on the worker thread. Every user notice goes through
 * DisplayMessage, which decides whether it is shown and forwards it with ReportProgress. A job's
 * properties change only while the job is out of the scheduler, so each edit removes the job,
 * changes it and adds it back.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.ComponentModel;
using System.Xml.Serialization;

using DataBinding;
using DataBinding.Validators;
using BSM.core;

namespace BSM
{
    /// <summary>
    /// Most public members catch BsmException, turn it into an Exception message and return a
    /// fallback value. CreateJob(IWin32Window) and anything not derived from BsmException still
    /// reach the caller.
    /// </summary>
    class BsmApp
    {
        /// <summary>
        /// Capacity of the tray. TraySpotsAvailable compares the tray count against it: with 3
        /// titles in the tray a spot is free, and with 4 none is.
        /// </summary>
        internal const int maxNrOfJobsInTray = 4;

        //fields
        IDictionary<string, IPlugin> plugins;
        /// <summary>
        /// Kept separately from the scheduler. Removing a job with scheduler.RemoveJob alone leaves
        /// its title here.
        /// </summary>
        UniqueList<string> jobsInTray;
        IScheduler scheduler;
        BsmApplicationSettings settings;
        /// <summary>
        /// Its DoWork runs Run. DisplayMessage also uses it to pass messages to the UI thread
        /// through ReportProgress.
        /// </summary>
        BackgroundWorker threadSyncher;
        TextWriter log; //necessary for exception logging
        /// <summary>
        /// Request flags. The Ask methods set them on the UI thread, and the worker clears each one
        /// after acting on it.
        /// </summary>
        bool askRefresh;
        bool askStopScheduler;
        bool askStartScheduler;
        bool askCloseApp;
        /// <summary>
        /// One lock object per flag. Each Ask method and its matching CheckAndDo method take the
        /// same lock, so one kind of request never waits on another.
        /// </summary>
        Object refreshLock;
        Object startLock;
        Object stopLock;
        Object closeLock;

        //initialization
        public BsmApp(BackgroundWorker threadSyncher)
        {
            this.threadSyncher = threadSyncher;
            InitMessageFlags();
            // Plugins load before anything can create a job. The scheduler is created and started
            // here with no jobs; LoadApplicationSettings later fills it and may stop it again.
            LoadPlugins();
            InitScheduler();
            InitJobsInTray();
            InitApplicationSettings();
        }

        private void InitMessageFlags()
        {
            askRefresh = false;
            askStartScheduler = false;
            askStopScheduler = false;
            askCloseApp = false;
            refreshLock = new Object();
            startLock = new Object();
            stopLock = new Object();
            closeLock = new Object();
        }

        private void InitApplicationSettings()
        {
            try
            {
                // Builds settings from the application's default property values.
                // LoadApplicationSettings later replaces this object with the one read from file.
                settings = new BsmApplicationSettings();
                settings.DisplayMessageOnJobFinished = Properties.Settings.Default.DefaultDisplayMessageOnJobFinished;
                settings.DisplayMessageOnJobStatusChanged = Properties.Settings.Default.DefaultDisplayMessageOnJobStatusChanged;
                settings.DisplayMessageOnError = Properties.Settings.Default.DefaultDisplayMessageOnError;
                // The stored defaults are numbers cast to ActionOnClick. An enum cast does not
                // check range, so a number with no matching member is kept as it is.
                settings.MainFormActionOnClick = (ActionOnClick)Properties.Settings.Default.DefaultMainFormActionOnClick;
                settings.TrayActionOnClick = (ActionOnClick)Properties.Settings.Default.DefaultTrayActionOnClick;
            }
            catch
            {
                // A failure of any exception type is reported as an error message instead of
                // leaving the constructor.
                BsmMessage message = new BsmMessage("", Properties.Resources.ErrorCaption,
                    Properties.Resources.InitSettingsErrorMessage, BsmMessageTypes.Exception);
                this.DisplayMessage(message);
            }
        }

        private void InitJobsInTray()
        {
           jobsInTray = new UniqueList<string>(maxNrOfJobsInTray);
        }

        private void InitScheduler()
        {
            //setup new scheduler
            scheduler = new Scheduler();
            // The handlers turn scheduler events into JobFinished and JobStatusChanged messages.
            // Close detaches these same two handlers.
            scheduler.JobFinished += new JobFinishedEventHandler(Scheduler_JobFinished);
            scheduler.StatusChanged += new StatusChangedEventHandler(Scheduler_StatusChanged);

            //start scheduler
            scheduler.Start();
        }
 
        /// <summary>
        /// Because of the Conditional attribute, calls to this method are compiled only when the
        /// LOG symbol is defined.
        /// </summary>
        [Conditional("LOG")]
        private void InitLog()
        {
            // The false argument means an existing log file is overwritten rather than appended
            // to.
            log = new StreamWriter(Properties.Settings.Default.BsmApplicationDebugLogFilePath, false);
        }

        private void LoadPlugins()
        {
            // The directory setting is resolved to an absolute path against the current working
            // directory. The resulting map from name to plugin is the only source of job types for
            // CreateJob.
            plugins = PluginLoader.Load(Path.GetFullPath(Properties.Settings.Default.PluginDirectory));
        }

        //properties
        public string[] PluginNames
        {
            get
            {
                // Each call returns a new array of the dictionary's keys, in the dictionary's
                // enumeration order.
                string[] pluginNames = new string[plugins.Count];
                plugins.Keys.CopyTo(pluginNames, 0);
                return pluginNames;
            }
        }

        public IPlugin[] Plugins
        {
            get
            {
                IPlugin[] plugins = new IPlugin[this.plugins.Count];
                this.plugins.Values.CopyTo(plugins, 0);
                return plugins;
            }
        }
 
        public string[] JobTitles
        {
            get
            {
                return scheduler.JobTitles;
            }
        }

        public bool IsRunning
        {
            get
            {
                return scheduler.IsRunning;
            }
        }

        public ActionOnClick MainFormActionOnClick
        {
            get
            {
                return settings.MainFormActionOnClick;
            }
        }

        public ActionOnClick TrayActionOnClick
        {
            get
            {
                return settings.TrayActionOnClick;
            }
        }

        //job methods
        public bool CreateJob(IWin32Window owner)
        {
            // The dialog receives the plugin names to choose a type from, the existing titles, and
            // whether the tray still has room.
            JobFrame jobFrame = new JobFrame(this.PluginNames, this.JobTitles, this.TraySpotsAvailable());
            if (jobFrame.ShowDialog() == DialogResult.OK)
            {
                string jobTitle = jobFrame.Title;
                // A new job is always created enabled. A BsmException for an unknown type is not
                // caught here.
                IJob job = CreateJob(jobFrame.JobType, jobTitle, jobFrame.RunInterval, true);
                // The job is scheduled only if the user accepts its configuration, and by then its
                // settings are already saved. An accepted dialog returns true even when
                // configuration is cancelled and nothing is added.
                if (this.ConfigureJob(job, owner))
                {
                    this.AddJob(job, jobFrame.DisplayInTray);
                }
                return true;
            }
            else
            {
                return false;
            }
        }

        private void AddJob(IJob job, bool displayInTray)
        {
            // The return value of AddJobToTray is not used, so the job stays scheduled whatever
            // the tray outcome.
            scheduler.AddJob(job);
            if (displayInTray)
            {
                this.AddJobToTray(job.Title);
            }
        }

        private IJob CreateJob(string type, string title, int runInterval, bool enabled)
        {
            // A type that no loaded plugin provides, e.g. one named in saved settings whose plugin
            // was removed, is reported like any other failure to create the job.
            IPlugin plugin;
            // A missing key and a null entry both count as an unknown type.
            if (!plugins.TryGetValue(type, out plugin) || plugin == null)
            {
                throw new BsmException("Invalid plugin type: " + type, null);
            }

            // Title, interval and enabled flag are set before the job is scheduled. The private
            // setters refuse a job whose title is already in the scheduler.
            IJob job = plugin.CreateInstance();
            SetNewJobTitle(job, title);
            SetJobRunInterval(job, runInterval);
            SetJobEnabledProperty(job, enabled);
            return job;
        }

        public void RemoveJob(string title)
        {
            try
            {
                // Settings are deleted first because DeleteJobSettings finds the job through the
                // scheduler and needs its type and title to build the file path. It reports its
                // own failures, so the removal still goes ahead.
                this.DeleteJobSettings(title);
                this.RemoveJobWithoutDeletingSettings(title);
            }
            catch (BsmException exception)
            {
                this.DisplayMessage(new BsmMessage(title, title, exception.Message, BsmMessageTypes.Exception));
            }
        }

        private void RemoveJobWithoutDeletingSettings(string title)
        {
            // Removes the job from both the scheduler and the tray but leaves its settings file on
            // disk, so it can be added back with the same settings.
            scheduler.RemoveJob(title);
            jobsInTray.Remove(title);
        }

        private IJob GetJob(string title)
        {
            try
            {
                // A KeyNotFoundException for an unknown title is rewrapped, so callers in this
                // class only need to catch BsmException.
                return scheduler.GetJob(title);
            }
            catch (KeyNotFoundException exception)
            {
                throw new BsmException(Properties.Resources.JobNotFoundErrorMessage, exception);
            }
        }

        public bool GetJobExists(string jobTitle)
        {
            return scheduler.GetJobExists(jobTitle);
        }

        public Status GetJobStatus(string title)
        {
            return scheduler.GetJobStatus(title);
        }

        public string GetJobTypeName(string title)
        {
            try
            {
                return GetJob(title).TypeName;
            }
            catch (BsmException exception)
            {
                this.DisplayMessage(new BsmMessage(title, title, exception.Message, BsmMessageTypes.Exception));
                // Each of these getters reports a missing job and returns a fallback: an empty
                // string here, false for the enabled flag, and the default run interval for the
                // interval.
                return string.Empty;
            }
        }

        public bool GetJobEnabled(string title)
        {
            try
            {
                return GetJob(title).Enabled;
            }
            catch (BsmException exception)
            {
                this.DisplayMessage(new BsmMessage(title, title, exception.Message, BsmMessageTypes.Exception));
                return false;
            }
        }

        public int GetJobRunInterval(string title)
        {
            try
            {
                return GetJob(title).RunIntervalInSeconds;
            }
            catch (BsmException exception)
            {
                this.DisplayMessage(new BsmMessage(title, title, exception.Message, BsmMessageTypes.Exception));
                return Properties.Settings.Default.DefaultRunInterval;
            }
        }

        public bool SetNewJobTitle(string currentTitle, string newTitle)
        {
            try
            {
                // The new title is checked against all current titles before anything changes. A
                // rejected title is reported as a General message, which is always displayed.
                DataField<string> title = new DataField<string>(new JobTitleValidator(JobTitles), null, newTitle);
                if (!title.IsValid())
                {
                    DisplayMessage(new BsmMessage(currentTitle, string.Format(Properties.Resources.SetNewJobTitleFailedCaptionFormat, currentTitle, newTitle), Properties.Resources.InvalidInputJobTitle, BsmMessageTypes.General));
                    return false;
                }

                IJob job = GetJob(currentTitle);
                // Tray membership is read before RemoveJob, because RemoveJob also drops the title
                // from the tray.
                bool displayJobInTray = this.DisplayJobInTray(currentTitle);
                // RemoveJob deletes the settings file under the old title and unschedules the job.
                // This must come before the rename, since the private SetNewJobTitle refuses a
                // scheduled job.
                this.RemoveJob(currentTitle);
                this.SetNewJobTitle(job, newTitle);
                // The path embeds the title, so the in-memory settings go to a new file: a job of
                // type Copy renamed from A to B moves from Copy.A.xml to Copy.B.xml.
                this.SaveJobSettings(job);
                this.AddJob(job, displayJobInTray);
                return true;
            }
            catch (BsmException exception)
            {
                this.DisplayMessage(new BsmMessage(currentTitle, currentTitle, exception.Message, BsmMessageTypes.Exception));
                return false;
            }
        }

        private void SetNewJobTitle(IJob job, string newTitle)
        {
            // The guard checks the job's current title, so a job must be out of the scheduler
            // before any of the private setters runs.
            if (scheduler.GetJobExists(job.Title))
            {
                throw new ModifyScheduledJobException();
            }
            job.Title = newTitle;
        }

        public void SetJobRunInterval(string title, int runInterval)
        {
            try
            {
                IJob job = GetJob(title);
                // Only the scheduler entry is removed and re-added; tray membership and the
                // settings file are untouched.
                scheduler.RemoveJob(title);
                this.SetJobRunInterval(job, runInterval);
                scheduler.AddJob(job);
            }
            catch (BsmException exception)
            {
                this.DisplayMessage(new BsmMessage(title, title, exception.Message, BsmMessageTypes.Exception));
            }
        }

        private void SetJobRunInterval(IJob job, int runInterval)
        {
            if (scheduler.GetJobExists(job.Title))
            {
                throw new ModifyScheduledJobException();
            }
            job.RunIntervalInSeconds = runInterval;
        }

        public void SetJobEnabledProperty(string title, bool enabled)
        {
            try
            {
                IJob job = GetJob(title);
                // Nothing is removed or added when the flag already has the requested value.
                if (job.Enabled != enabled)
                {
                    scheduler.RemoveJob(title);
                    SetJobEnabledProperty(job, enabled);
                    scheduler.AddJob(job);
                }
            }
            catch (BsmException exception)
            {
                this.DisplayMessage(new BsmMessage(title, title, exception.Message, BsmMessageTypes.Exception));
            }
        }

        private void SetJobEnabledProperty(IJob job, bool enabled)
        {
            if (scheduler.GetJobExists(job.Title))
            {
                throw new ModifyScheduledJobException();
            }
            job.Enabled = enabled;
        }

        public void ConfigureJob(string title, IWin32Window owner)
        {
            try
            {
                IJob job = GetJob(title);
                bool displayJobInTray = this.DisplayJobInTray(title);
                // Unlike RemoveJob, this keeps the settings file. The job is added back whether or
                // not the user accepts the configuration dialog.
                this.RemoveJobWithoutDeletingSettings(title);
                this.ConfigureJob(job, owner);
                this.AddJob(job, displayJobInTray);
            }
            catch (BsmException exception)
            {
                this.DisplayMessage(new BsmMessage(title, title, exception.Message, BsmMessageTypes.Exception));
            }
        }

        private bool ConfigureJob(IJob job, IWin32Window owner)
        {
            if (scheduler.GetJobExists(job.Title))
            {
                throw new ModifyScheduledJobException();
            }
            // Settings are saved only when Configure returns true; a cancelled dialog leaves the
            // file as it was.
            if (job.Configure(owner))
            {
                job.SaveSettings(this.GetSettingsFilePath(job));
                return true;
            }
            else
            {
                return false;
            }
        }

        public void LaunchJobApplication(string title)
        {
            try
            {
                // A missing job is reported before any thread is created.
                IJob job = GetJob(title);
                //since Launch may show a modal form, it needs to be run on its own thread
                Thread launchThread = new Thread(new ThreadStart(job.Launch));
                // Forms and common dialogs need a single-threaded apartment; TrySet ignores
                // failure instead of throwing.
                launchThread.TrySetApartmentState(ApartmentState.STA);
                // A background thread does not keep the process alive after the UI exits.
                launchThread.IsBackground = true;
                launchThread.Name = "Launch "+title+" Application";
                launchThread.Start();
                // Sleep(0) gives up the rest of the current time slice so the new thread can start
                // promptly.
                Thread.Sleep(0);
            }
            catch (BsmException exception)
            {
                this.DisplayMessage(new BsmMessage(title, title, exception.Message, BsmMessageTypes.Exception));
            }
        }

        public bool AddJobToTray(string title)
        {
           return jobsInTray.Add(title);
        }

        public bool DisplayJobInTray(string title)
        {
            return jobsInTray.Contains(title);
        }

        public bool TraySpotsAvailable()
        {
            return jobsInTray.Count < maxNrOfJobsInTray;
        }

        public string[] JobsInTray
        {
            get
            {
                // Sorts the stored list in place, so reading this property also reorders
                // jobsInTray. The caller gets a sorted copy.
                jobsInTray.Sort();
                string[] titles = new string[jobsInTray.Count];
                jobsInTray.CopyTo(titles);
                return titles;
            }
        }

        public void RemoveJobFromTray(string title)
        {
            jobsInTray.Remove(title);
        }

        public void Run(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Polls every 20 milliseconds until the worker is cancelled or Close sets
                // askCloseApp. Each pass handles refresh, then start, then stop, so a start and a
                // stop requested in the same interval leave the scheduler stopped.
                while (!threadSyncher.CancellationPending && !askCloseApp)
                {
                    this.CheckMessageFlagsAndDoAction();

                    Thread.Sleep(20);
                }
                e.Cancel = true;
                e.Result = true; //true indicates normal termination
            }
            catch (System.Exception exception)
            {
                // Any exception from an action ends the loop. That action's flag stays set,
                // because a flag is cleared only after its action succeeds. The message points to
                // the directory of the debug log file.
                this.DisplayMessage(new BsmException(string.Format(Properties.Resources.RunExceptionFormat, "", Path.GetDirectoryName(Path.GetFullPath(Properties.Settings.Default.BsmApplicationDebugLogFilePath)), exception.Message), exception));
                e.Cancel = true;
                e.Result = false;  //false indicates abnormal termination
            }
        }

        private void CheckMessageFlagsAndDoAction()
        {
            this.CheckAndDoRefresh();
            this.CheckAndDoStartScheduler();
            this.CheckAndDoStopScheduler();
        }

        private void CheckAndDoRefresh()
        {
            lock (refreshLock)
            {
                if (askRefresh)
                {
                    // The action runs while the lock is held, so an AskRefresh during a long
                    // RunJobs waits for it to finish. The flag is cleared afterward and the notice
                    // is sent while still inside the lock.
                    scheduler.RunJobs();
                    askRefresh = false;
                    this.DisplayMessage(new BsmMessage(BsmMessageTypes.Refresh));
                }
            }
        }

        private void CheckAndDoStartScheduler()
        {
            lock (startLock)
            {
                if (askStartScheduler)
                {
                    scheduler.Start();
                    askStartScheduler = false;
                    this.DisplayMessage(new BsmMessage(BsmMessageTypes.StartingScheduler));
                }
            }
        }

        private void CheckAndDoStopScheduler()
        {
            lock (stopLock)
            {
                if (askStopScheduler)
                {
                    scheduler.Stop();
                    askStopScheduler = false;
                    this.DisplayMessage(new BsmMessage(BsmMessageTypes.StoppingScheduler));
                }
            }
        }

        //called from ui thread, assumes that Refresh command will be transferred
        public void AskRefresh()
        {
            lock (refreshLock)
            {
                // Several requests made before the worker's next pass collapse into one action,
                // since the flag is a single boolean.
                askRefresh = true;
            }
        }

        //called from ui thread, assumes that StartScheduler command will be transferred
        public void AskStartScheduler()
        {
            lock (startLock)
            {
                askStartScheduler = true;
            }
        }

        //called from ui thread, assumes that StopScheduler command will be transferred
        public void AskStopScheduler()
        {
            lock (stopLock)
            {
                askStopScheduler = true;
            }
        }

        public void Close()
        {
            lock (closeLock)
            {
                // Run sees this on its next pass and leaves its loop.
                askCloseApp = true;
            }
            // Removing a newly created delegate works because delegates compare equal by target
            // and method, so the handlers added in InitScheduler are detached.
            scheduler.JobFinished -= new JobFinishedEventHandler(Scheduler_JobFinished);
            scheduler.StatusChanged -= new StatusChangedEventHandler(this.Scheduler_StatusChanged);
            scheduler.Close();
            scheduler.WaitForAllStartedJobsToFinish(); //wait for started jobs to finish so they can log any messages; and because some plugin jobs may need worker thread to perform there action (example of a job would be a install job that need to wait for msi to finish)
            GC.Collect(); //ensures plugin jobs get an Dispose opertunity; see comments in get settings in plugin classes
        }

        [Conditional("LOG")]
        private void CloseLog()
        {
            // Locks on the writer itself, as WriteExceptionToLog does, so closing never
            // interleaves with a write.
            lock (log)
            {
                log.Close();
            }
        }

        public void ConfigureApplication(IWin32Window owner)
        {
            try
            {
                // Only BsmException is turned into a message; anything else from the dialog
                // reaches the caller.
                settings.Configure(owner);
            }
            catch (BsmException exception)
            {
                this.DisplayMessage(exception);
            }
        }

        public void LoadApplicationSettings()
        {
            try
            {
                string filePath = GetApplicationSettingsFilePath();
                // The loaded object replaces the defaults, so display options and click actions
                // come from the file from here on.
                settings = BsmApplicationSettings.LoadFromFile(filePath);
                // The saved running state is restored before any job is added.
                if (settings.Running)
                {
                    scheduler.Start();
                }
                else
                {
                    scheduler.Stop();
                }
                foreach (JobListing listing in settings.JobList)
                {
                    try
                    {
                        // Each listing is created, has its settings loaded, then is scheduled.
                        // Loading must come before AddJob because LoadJobSettings refuses a
                        // scheduled job.
                        IJob job = CreateJob(listing.TypeName, listing.Title, listing.RunInterval, listing.Enabled);
                        LoadJobSettings(job);
                        AddJob(job, listing.DisplayInTray);
                    }
                    catch (BsmException exception)
                    {
                        // A job that cannot be created is reported, and the remaining jobs still
                        // load.
                        DisplayMessage(new BsmMessage(listing.Title, listing.Title, exception.Message, BsmMessageTypes.Exception));
                    }
                }
            }
            catch (BsmException exception)
            {
                DisplayMessage(exception);
            }
        }

        private static string GetApplicationSettingsFilePath()
        {
           // Joins the directory and file name with a slash and resolves the result against the
           // current directory. For example, settings and bsm.xml give an absolute path ending in
           // settings/bsm.xml.
           return Path.GetFullPath(string.Format(@"{0}/{1}", Properties.Settings.Default.SettingsDirectory, Properties.Settings.Default.BsmApplicationSettingsFileName));
        }

        public void SaveApplicationSettings()
        {
            try
            {
                string filePath = GetApplicationSettingsFilePath();
                // The job list is rebuilt from the scheduler on every save, so removed jobs drop
                // out. Each entry records whether its title is in the tray.
                settings.ClearJobListing();
                foreach (IJob job in scheduler.Jobs)
                {
                    settings.AddJobListing(new JobListing(job, jobsInTray.Contains(job.Title)));
                }
                settings.Running = scheduler.IsRunning;
                BsmApplicationSettings.SaveToFile(filePath, settings);
            }
            catch (BsmException exception)
            {
                DisplayMessage(exception);
            }
        }

        public void DisplayMessage(BsmMessage message)
        {
            // Exception, JobStatusChanged and JobFinished messages follow the user's settings, and
            // General messages are always shown. Every other type, such as Refresh or UIException,
            // is marked not to display but is still forwarded.
            switch (message.MessageType)
            {
                case BsmMessageTypes.Exception:
                    message.Display = settings.DisplayMessageOnError;
                    break;
                case BsmMessageTypes.JobStatusChanged:
                    message.Display = settings.DisplayMessageOnJobStatusChanged;
                    break;
                case BsmMessageTypes.JobFinished:
                    message.Display = settings.DisplayMessageOnJobFinished;
                    break;
                case BsmMessageTypes.General:
                    message.Display = true;
                    break;
                default:
                    message.Display = false;
                    break;
            }

            // Nothing is sent when the worker is missing, not running or being cancelled, so
            // messages raised at those times are dropped.
            if (threadSyncher != null  &&  threadSyncher.IsBusy  && !threadSyncher.CancellationPending) //may receive an exception if uithread already exited gui loop and if job manager receives a close command
            {
                threadSyncher.ReportProgress(0, message);
            }
        }

        private void DisplayMessage(BsmException exception)
        {
            this.DisplayMessage(new BsmMessage("", Properties.Resources.ErrorCaption, exception.Message, BsmMessageTypes.Exception));
        }

        public void DisplayMessage(UIException exception)
        {
            this.DisplayMessage(new BsmMessage("", Properties.Resources.ErrorCaption, exception.Message, BsmMessageTypes.UIException));
        }

        private void Scheduler_JobFinished(object sender, JobFinishedEventArgs args)
        {
            try
            {
                // The finished job's current status text becomes the message body.
                Status status = GetJobStatus(args.JobTitle);
                BsmMessage message = new BsmMessage(args.JobTitle, args.JobTitle, status.Text, BsmMessageTypes.JobFinished);
                this.DisplayMessage(message);
            }
            catch (BsmException exception)
            {
                this.DisplayMessage(exception);
            }
        }

        private void Scheduler_StatusChanged(object sender, StatusChangedEventArgs args)
        {
            // Unlike the JobFinished handler, this one catches no exceptions, so they go back to
            // the scheduler that raised the event.
            Status status = GetJobStatus(args.JobTitle);
            BsmMessage message = new BsmMessage(args.JobTitle, args.JobTitle, status.Text, BsmMessageTypes.JobStatusChanged);
            this.DisplayMessage(message);
        }

        private void SaveJobSettings(IJob job)
        {
            try
            {
                job.SaveSettings(GetSettingsFilePath(job));
            }
            catch (BsmException exception)
            {
                this.DisplayMessage(new BsmMessage(job.Title,job.Title, exception.Message, BsmMessageTypes.Exception));
            }
        }

        private void LoadJobSettings(IJob job)
        {
            try
            {
                if (scheduler.GetJobExists(job.Title))
                {
                    throw new ModifyScheduledJobException();
                }
                job.LoadSettings(GetSettingsFilePath(job));
            }
            catch (BsmException exception)
            {
                //the file may not exist or the structure may be different,
                //or we may be trying to modify a scheduled job settings (should never happend)
                //the job is just created with the initial properties
                this.DisplayMessage(new BsmMessage(job.Title, job.Title, exception.Message, BsmMessageTypes.Exception));
            }
        }

        private void DeleteJobSettings(string title)
        {
            try
            {
                IJob job = GetJob(title);
                // The path is built from the job's type and title, which is why the job must still
                // be found in the scheduler.
                job.DeleteSettings(GetSettingsFilePath(job));
            }
            catch (BsmException exception)
            {
                this.DisplayMessage(new BsmMessage(title, title, exception.Message, BsmMessageTypes.Exception));
            }
        }

        private string GetSettingsFilePath(IJob job)
        {
            //currently each job in a plugin has the same filepath the only difference is the job title is use in the filename to make it unique
            return Path.GetFullPath(string.Format(@"{0}/{1}.{2}.xml", Properties.Settings.Default.SettingsDirectory, job.TypeName, job.Title));
        }

        public void WriteDebugReport()
        {
            try
            {
                string filePath = Properties.Settings.Default.BsmApplicationDebugReportFilePath;
                // The report file is overwritten each time. Only BsmException is handled, so an
                // I/O error from opening or writing the file reaches the caller.
                using (TextWriter writer = new StreamWriter(filePath))
                {
                    this.WriteDebugReport(writer);
                    writer.Close();
                    // The confirming message names the file and is sent after the writer has been
                    // closed.
                    this.DisplayMessage(new BsmMessage("", Properties.Resources.DebugReportCaption, Properties.Resources.DebugReportMessage + @" " + filePath, BsmMessageTypes.General));
                }
            }
            catch (BsmException exception)
            {
                this.DisplayMessage(new BsmMessage("", Properties.Resources.ErrorCaption, exception.Message, BsmMessageTypes.Exception));
            }
        }

        private void WriteDebugReport(TextWriter writer)
        {
            //write a general information section
            DebugReporter debugReporter = new DebugReporter(writer);
            // Sections are written in a fixed order: header and assembly info, the three title
            // lists, the request flags, then the resources of Properties.Resources.
            debugReporter.WriteHeader("Build System Monitor Debug Report");
            debugReporter.WriteAssemblyInfo();
            debugReporter.WriteArray(PluginNames, "Plugins");
            // Reading JobsInTray here also sorts the stored tray list.
            debugReporter.WriteArray(JobsInTray, "Jobs In Tray");
            debugReporter.WriteArray(JobTitles, "Scheduled Jobs");

            //write the private/protected fields
            debugReporter.WriteHeader("Fields");
            // The flags are read without their locks, so these values are a snapshot that may
            // already be stale.
            debugReporter.WriteValuePair("askRefresh", this.askRefresh.ToString());
            debugReporter.WriteValuePair("askStartScheduler", this.askStartScheduler.ToString());
            debugReporter.WriteValuePair("askStopScheduler", this.askStopScheduler.ToString());

            //write resources
            debugReporter.WriteParagraph("");
            debugReporter.WriteResources(typeof(Properties.Resources));
        }

        /// <summary>
        /// Like InitLog and CloseLog, calls are kept only when LOG is defined. Writes are
        /// serialized by locking the writer, and the flush keeps the file current after each entry.
        /// </summary>
        [Conditional("LOG")]
        public void WriteExceptionToLog(BsmException exception)
        {
            lock (log)
            {
                log.WriteLine(DateTime.Now.ToString() + " " + exception.ToString());
                log.WriteLine("  "+exception.StackTrace);
                log.Flush();
            }
        }
    }
}
