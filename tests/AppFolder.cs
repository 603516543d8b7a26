using System;
using System.ComponentModel;
using System.IO;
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
