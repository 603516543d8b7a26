using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Threading;
using Hudson;
using Xunit;

// BsmApp resolves plugins/ and settings/ against the working directory, which the tests change.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BSM.Tests
{
    /// <summary>
    /// A fresh working directory laid out as the build lays out the program's output folder:
    /// plugins/ holding the Hudson plug-in and an empty settings/.
    /// </summary>
    sealed class AppFolder : IDisposable
    {
        private readonly string previous = Environment.CurrentDirectory;
        private readonly List<BsmApp> apps = new List<BsmApp>();
        public readonly string Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "bsm-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// Every message BsmApp reported through its worker, in order.
        /// </summary>
        public readonly List<BsmMessage> Messages = new List<BsmMessage>();

        /// <summary>
        /// The scheduler state that SaveJob writes into the application settings.
        /// </summary>
        public bool Running = true;

        public AppFolder()
        {
            string output = AppDomain.CurrentDomain.BaseDirectory;
            Directory.CreateDirectory(System.IO.Path.Combine(Path, "plugins"));
            Directory.CreateDirectory(System.IO.Path.Combine(Path, "settings"));
            File.Copy(System.IO.Path.Combine(output, "Hudson.dll"), System.IO.Path.Combine(Path, "plugins", "Hudson.dll"));
            Environment.CurrentDirectory = Path;
        }

        public string SettingsFile(string name)
        {
            return System.IO.Path.Combine(Path, "settings", name);
        }

        /// <summary>
        /// Saves a Hudson job's settings file and lists the job in the application settings file,
        /// as the program does on exit.
        /// </summary>
        public void SaveJob(string title, string urlFeed, int runInterval, bool enabled, bool displayInTray, int timeout = 500)
        {
            HudsonSettings settings = new HudsonSettings();
            settings.UrlFeed = urlFeed;
            settings.Timeout = timeout;
            HudsonJob job = new HudsonJob(settings);
            job.Title = title;
            job.RunIntervalInSeconds = runInterval;
            job.Enabled = enabled;
            job.SaveSettings(SettingsFile("Hudson." + title + ".xml"));
            string file = SettingsFile("BsmApplicationSettings.xml");
            BsmApplicationSettings application = File.Exists(file) ? BsmApplicationSettings.LoadFromFile(file) : new BsmApplicationSettings();
            application.AddJobListing(new JobListing(job, displayInTray));
            application.Running = Running;
            BsmApplicationSettings.SaveToFile(file, application);
        }

        /// <summary>
        /// BsmApp started as MainFrame starts it: with a BackgroundWorker that reports progress and
        /// runs BsmApp.Run, then the saved settings loaded.
        /// </summary>
        public BsmApp StartApp()
        {
            BackgroundWorker worker = new BackgroundWorker();
            worker.WorkerReportsProgress = true;
            worker.WorkerSupportsCancellation = true;
            BsmApp app = new BsmApp(worker);
            worker.DoWork += new DoWorkEventHandler(app.Run);
            worker.ProgressChanged += delegate(object sender, ProgressChangedEventArgs e)
            {
                lock (Messages)
                {
                    Messages.Add((BsmMessage)e.UserState);
                }
            };
            worker.RunWorkerAsync();
            app.LoadApplicationSettings();
            apps.Add(app);
            return app;
        }

        /// <summary>
        /// Waits up to ten seconds for the condition.
        /// </summary>
        public static bool WaitUntil(Func<bool> condition)
        {
            for (int i = 0; i < 200 && !condition(); i++)
            {
                Thread.Sleep(50);
            }
            return condition();
        }

        public BsmMessage WaitForMessage(BsmMessageTypes type, string title)
        {
            BsmMessage found = null;
            WaitUntil(delegate
            {
                lock (Messages)
                {
                    found = Messages.Find(m => m.MessageType == type && (title == null || m.Title == title));
                }
                return found != null;
            });
            Assert.True(found != null, "no " + type + " message for " + title);
            return found;
        }

        public void Dispose()
        {
            foreach (BsmApp app in apps)
            {
                app.Close();
            }
            Environment.CurrentDirectory = previous;
            try { Directory.Delete(Path, true); } catch (IOException) { }
        }
    }
}
