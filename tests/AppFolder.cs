using System;
using System.ComponentModel;
using System.IO;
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
        public readonly string Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "bsm-" + Guid.NewGuid().ToString("N"));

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
        public void SaveJob(string title, string urlFeed, int runInterval, bool enabled, bool displayInTray)
        {
            HudsonSettings settings = new HudsonSettings();
            settings.UrlFeed = urlFeed;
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
        /// BsmApp as MainFrame creates it: with a BackgroundWorker that reports progress.
        /// </summary>
        public BsmApp CreateApp()
        {
            BackgroundWorker worker = new BackgroundWorker();
            worker.WorkerReportsProgress = true;
            worker.WorkerSupportsCancellation = true;
            return new BsmApp(worker);
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = previous;
            try { Directory.Delete(Path, true); } catch (IOException) { }
        }
    }
}
