/*
 * Drives BsmApp end to end inside a fresh AppFolder per test. Settings are written first through
 * SaveJob or BsmApplicationSettings, then StartApp builds the app around a BackgroundWorker and
 * loads them. Each test then calls the app's public methods and checks job properties, settings
 * files and the reported BsmMessages. Feeds are a FeedServer, a TcpListener that never answers, or
 * Unreachable. Results made on the worker are polled with WaitUntil or WaitForMessage; fixed
 * sleeps appear only where a test shows that something does not happen.
 */
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using BSM.core;
using Xunit;

namespace BSM.Tests
{
    /// <summary>
    /// The program's jobs through BsmApp, its Scheduler and the plug-ins PluginLoader finds.
    /// </summary>
    public class BsmAppTests
    {
        /// <summary>
        /// Loopback port 1 normally has no listener, so jobs on this feed fail to connect; it
        /// serves tests that only need jobs to exist.
        /// </summary>
        private const string Unreachable = "http://127.0.0.1:1/rssAll";

        [Fact]
        public void FindsTheHudsonPluginInThePluginsFolder()
        {
            using (AppFolder folder = new AppFolder())
            {
                BsmApp app = folder.StartApp();

                // AppFolder copies only Hudson.dll into plugins/, so Hudson is the one name found,
                // and an instance made from the first plugin reports that type name.
                Assert.Equal(new[] { "Hudson" }, app.PluginNames);
                Assert.Equal("Hudson", app.Plugins[0].CreateInstance().TypeName);
            }
        }

        [Fact]
        public void StartLoadsTheSavedJobsAndFollowsTheSavedSchedulerState()
        {
            using (AppFolder folder = new AppFolder())
            {
                // Listed first: a job whose plugin is no longer in plugins/.
                BsmApplicationSettings saved = new BsmApplicationSettings();
                saved.AddJobListing(new JobListing { Title = "Alpha", TypeName = "Jenkins", RunInterval = 300 });
                // The later SaveJob calls load this file and append their listings, so Alpha keeps
                // its place ahead of them.
                BsmApplicationSettings.SaveToFile(folder.SettingsFile("BsmApplicationSettings.xml"), saved);
                // Every SaveJob writes Running into the application settings, so it must be set
                // before the saves; the app then starts with its scheduler stopped.
                folder.Running = false;
                folder.SaveJob("Nightly", Unreachable, 120, true, true);
                folder.SaveJob("Release", Unreachable, 600, false, false);
                BsmApp app = folder.StartApp();

                Assert.False(app.IsRunning);
                // Alpha is missing from the titles: with no Jenkins plugin it is not created, and
                // its failure arrives instead as an Exception message titled Alpha whose text
                // names the type.
                Assert.Equal(new[] { "Nightly", "Release" }, app.JobTitles);
                Assert.Contains("Jenkins", folder.WaitForMessage(BsmMessageTypes.Exception, "Alpha").Text);
                Assert.Equal("Hudson", app.GetJobTypeName("Release"));
                Assert.Equal(120, app.GetJobRunInterval("Nightly"));
                Assert.Equal(600, app.GetJobRunInterval("Release"));
                Assert.True(app.GetJobEnabled("Nightly"));
                Assert.False(app.GetJobEnabled("Release"));
                Assert.Equal(new[] { "Nightly" }, app.JobsInTray);
            }
        }

        [Fact]
        public void StartWithoutApplicationSettingsReportsTheMissingFile()
        {
            using (AppFolder folder = new AppFolder())
            {
                // No application settings file was written, so loading reports an Exception
                // message containing the expected path, and no jobs are loaded.
                BsmApp app = folder.StartApp();

                BsmMessage message = folder.WaitForMessage(BsmMessageTypes.Exception, null);
                Assert.Contains(folder.SettingsFile("BsmApplicationSettings.xml"), message.Text);
                Assert.Empty(app.JobTitles);
            }
        }

        [Fact]
        public void ScheduledJobFollowsTheNewestFeedEntryAndRefreshRunsItAgain()
        {
            using (FeedServer server = new FeedServer())
            using (AppFolder folder = new AppFolder())
            {
                // From the expected texts, the job takes #2 here and #3 after the body changes, in
                // both cases the entry paired with the smaller number.
                server.Body = FeedServer.Atom("nightly #1 (broken)", 20, "nightly #2 (back to normal)", 10);
                folder.SaveJob("Nightly", server.Url, 300, true, false);
                BsmApp app = folder.StartApp();

                BsmMessage changed = folder.WaitForMessage(BsmMessageTypes.JobStatusChanged, "Nightly");
                Assert.Equal("nightly #2 (back to normal)", changed.Text);
                folder.WaitForMessage(BsmMessageTypes.JobFinished, "Nightly");
                // The expected codes tie entry text to status: back to normal gives Green, and
                // unstable gives Yellow below.
                Assert.Equal(Status.StatusCode.Green, app.GetJobStatus("Nightly").Code);

                server.Body = FeedServer.Atom("nightly #3 (unstable)", 1, "nightly #2 (back to normal)", 10);
                // AskRefresh runs the job again at once; the 300-second interval would outlast
                // WaitUntil's ten seconds.
                app.AskRefresh();

                Assert.True(AppFolder.WaitUntil(() => app.GetJobStatus("Nightly").Code == Status.StatusCode.Yellow));
                Assert.Equal("nightly #3 (unstable)", app.GetJobStatus("Nightly").Text);
            }
        }

        [Fact]
        public void RefreshRunsJobsNowAndSchedulerOnAndOffStartAndStopTheTimers()
        {
            using (FeedServer server = new FeedServer())
            using (AppFolder folder = new AppFolder())
            {
                server.Body = FeedServer.Atom("nightly #2 (stable)", 10);
                folder.Running = false;
                folder.SaveJob("Nightly", server.Url, 1, true, false);
                BsmApp app = folder.StartApp();
                // The scheduler is saved as stopped and the interval is one second, so 1200 ms
                // spans more than one interval and zero requests shows a stopped scheduler runs
                // nothing on its own.
                Thread.Sleep(1200);
                Assert.Equal(0, server.Requests);

                app.AskRefresh();
                folder.WaitForMessage(BsmMessageTypes.Refresh, null);
                Assert.True(AppFolder.WaitUntil(() => app.GetJobStatus("Nightly").Code == Status.StatusCode.Green));

                app.AskStartScheduler();
                folder.WaitForMessage(BsmMessageTypes.StartingScheduler, null);
                Assert.True(app.IsRunning);
                int started = server.Requests;
                // With a one-second interval, two more requests within ten seconds show the timer
                // runs; started is read after StartingScheduler so earlier requests don't count.
                Assert.True(AppFolder.WaitUntil(() => server.Requests >= started + 2));

                app.AskStopScheduler();
                folder.WaitForMessage(BsmMessageTypes.StoppingScheduler, null);
                Assert.False(app.IsRunning);
                // The 300 ms pause lets a run already in flight reach the server before the count
                // is taken; the next 1500 ms span more than one interval, so an unchanged count
                // means the timer stopped.
                Thread.Sleep(300);
                int stopped = server.Requests;
                Thread.Sleep(1500);
                Assert.Equal(stopped, server.Requests);
            }
        }

        [Fact]
        public void DeleteRemovesTheJobFromSchedulerTrayAndSettings()
        {
            using (AppFolder folder = new AppFolder())
            {
                folder.Running = false;
                folder.SaveJob("Nightly", Unreachable, 300, true, true);
                folder.SaveJob("Release", Unreachable, 300, true, false);
                BsmApp app = folder.StartApp();

                // Removing Nightly also drops its tray pin, leaving the tray empty, and deletes
                // only its own settings file.
                app.RemoveJob("Nightly");

                Assert.Equal(new[] { "Release" }, app.JobTitles);
                Assert.Empty(app.JobsInTray);
                Assert.False(File.Exists(folder.SettingsFile("Hudson.Nightly.xml")));
                Assert.True(File.Exists(folder.SettingsFile("Hudson.Release.xml")));

                // A second removal of the now missing title must not throw; it is reported as an
                // Exception message titled Nightly.
                app.RemoveJob("Nightly");
                // The scheduler's own report of the missing job comes too, in either order.
                Assert.True(AppFolder.WaitUntil(delegate
                {
                    // Messages is appended to from the ProgressChanged handler, so reads take the
                    // same lock AppFolder takes.
                    lock (folder.Messages)
                    {
                        return folder.Messages.Exists(m => m.MessageType == BsmMessageTypes.Exception && m.Title == "Nightly" && m.Text.Contains(Properties.Resources.JobNotFoundErrorMessage));
                    }
                }));
            }
        }

        [Fact]
        public void RenameMovesTitleSettingsFileAndTrayPinAndRejectsTakenOrEmptyTitles()
        {
            using (AppFolder folder = new AppFolder())
            {
                folder.Running = false;
                folder.SaveJob("Nightly", Unreachable, 300, true, false);
                folder.SaveJob("Release", Unreachable, 300, true, true);
                BsmApp app = folder.StartApp();

                // The rename moves the settings file to the new title and keeps the tray pin with
                // the job; JobTitles comes back sorted, so Beta precedes Nightly.
                Assert.True(app.SetNewJobTitle("Release", "Beta"));
                Assert.Equal(new[] { "Beta", "Nightly" }, app.JobTitles);
                Assert.True(File.Exists(folder.SettingsFile("Hudson.Beta.xml")));
                Assert.False(File.Exists(folder.SettingsFile("Hudson.Release.xml")));
                Assert.Equal(new[] { "Beta" }, app.JobsInTray);

                // A title in use and an empty title are both refused with false, leaving the
                // titles and Nightly's settings file as they were.
                Assert.False(app.SetNewJobTitle("Nightly", "Beta"));
                Assert.False(app.SetNewJobTitle("Nightly", ""));
                BsmMessage rejected = folder.WaitForMessage(BsmMessageTypes.General, "JobNightly: New Job title:Beta not executed. Not existing Job title");
                Assert.Equal(Properties.Resources.InvalidInputJobTitle, rejected.Text);
                Assert.Equal(new[] { "Beta", "Nightly" }, app.JobTitles);
                Assert.True(File.Exists(folder.SettingsFile("Hudson.Nightly.xml")));
            }
        }

        [Fact]
        public void RenameWhileTheJobRunsLetsCloseFinish()
        {
            // A feed that accepts the connection and never answers keeps the job running until
            // its 500 ms timeout.
            TcpListener silent = new TcpListener(IPAddress.Loopback, 0);
            silent.Start();
            AppFolder folder = new AppFolder();
            // Port 0 let the system choose a free port, which LocalEndpoint reports for the feed
            // URL.
            folder.SaveJob("Nightly", "http://127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port + "/rssAll", 300, true, false);
            BsmApp app = folder.StartApp();
            // The scheduler runs at start, so a pending connection shows the job's run has begun
            // and is blocked on the feed.
            Assert.True(AppFolder.WaitUntil(() => silent.Pending()));

            Assert.True(app.SetNewJobTitle("Nightly", "Beta"));
            // Close runs on a background thread so that, if it blocks, Join gives up after five
            // seconds and the thread does not keep the test process alive.
            Thread close = new Thread(app.Close);
            close.IsBackground = true;
            close.Start();
            Assert.True(close.Join(5000), "Close still waits for the run started before the rename");
            silent.Stop();
            folder.Dispose();
        }

        [Fact]
        public void ATriggerDuringARunIsSkippedAndTheRunStaysTheOnlyOne()
        {
            // A feed that accepts the connection and never answers keeps the job running.
            TcpListener silent = new TcpListener(IPAddress.Loopback, 0);
            silent.Start();
            using (AppFolder folder = new AppFolder())
            {
                // A 10000 ms timeout keeps the first run blocked for the whole test, unlike the
                // 500 ms default.
                folder.SaveJob("Nightly", "http://127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port + "/rssAll", 300, true, false, 10000);
                BsmApp app = folder.StartApp();
                Assert.True(AppFolder.WaitUntil(() => silent.Pending()));
                // Accepting the first connection clears it from the queue and holds it open
                // unanswered, so Pending afterwards can only mean a new run connected.
                using (TcpClient first = silent.AcceptTcpClient())
                {
                    app.AskRefresh();
                    folder.WaitForMessage(BsmMessageTypes.JobFinished, "Nightly");
                    app.AskRefresh();
                    Thread.Sleep(1000);

                    Assert.False(silent.Pending(), "a second run started while the first was running");
                }
                silent.Stop();
            }
        }

        [Fact]
        public void RunIntervalAndEnabledChangeAndADisabledJobIsNotRun()
        {
            using (FeedServer server = new FeedServer())
            using (AppFolder folder = new AppFolder())
            {
                folder.Running = false;
                folder.SaveJob("Nightly", server.Url, 300, true, false);
                BsmApp app = folder.StartApp();

                app.SetJobRunInterval("Nightly", 60);
                app.SetJobEnabledProperty("Nightly", false);

                Assert.Equal(60, app.GetJobRunInterval("Nightly"));
                Assert.False(app.GetJobEnabled("Nightly"));
                // The scheduler is stopped and the job disabled, so even a refresh leaves the
                // server with no requests and the status at Unknown.
                app.AskRefresh();
                folder.WaitForMessage(BsmMessageTypes.Refresh, null);
                Thread.Sleep(300);
                Assert.Equal(0, server.Requests);
                Assert.Equal(Status.StatusCode.Unknown, app.GetJobStatus("Nightly").Code);
            }
        }

        [Fact]
        public void TrayHoldsAtMostFourJobsListedInOrder()
        {
            using (AppFolder folder = new AppFolder())
            {
                folder.Running = false;
                foreach (string title in new[] { "E", "D", "C", "B", "A" })
                {
                    folder.SaveJob(title, Unreachable, 300, true, false);
                }
                BsmApp app = folder.StartApp();

                Assert.True(app.AddJobToTray("D"));
                Assert.True(app.AddJobToTray("B"));
                Assert.True(app.AddJobToTray("C"));
                // Three pins still leave a spot; after A the tray holds four and has none, so E is
                // refused.
                Assert.True(app.TraySpotsAvailable());
                Assert.True(app.AddJobToTray("A"));

                Assert.False(app.TraySpotsAvailable());
                Assert.False(app.AddJobToTray("E"));
                // The tray comes back sorted by title, not in the order D, B, C, A in which the
                // jobs were pinned.
                Assert.Equal(new[] { "A", "B", "C", "D" }, app.JobsInTray);
            }
        }

        [Fact]
        public void SaveOnExitListsEveryJobWithItsTrayPinAndTheSchedulerStateAndLoadsBack()
        {
            using (AppFolder folder = new AppFolder())
            {
                folder.Running = false;
                folder.SaveJob("Nightly", Unreachable, 120, true, true);
                folder.SaveJob("Release", Unreachable, 600, false, false);
                BsmApp app = folder.StartApp();
                app.RemoveJobFromTray("Nightly");
                app.AddJobToTray("Release");
                app.AskStartScheduler();
                folder.WaitForMessage(BsmMessageTypes.StartingScheduler, null);

                app.SaveApplicationSettings();

                BsmApplicationSettings saved = BsmApplicationSettings.LoadFromFile(folder.SettingsFile("BsmApplicationSettings.xml"));
                Assert.True(saved.Running);
                // JobList[0] is Nightly, whose pin was removed; Release keeps its new pin and its
                // disabled state.
                Assert.Equal(2, saved.JobList.Length);
                Assert.False(saved.JobList[0].DisplayInTray);
                Assert.Equal("Release", saved.JobList[1].Title);
                Assert.True(saved.JobList[1].DisplayInTray);
                Assert.False(saved.JobList[1].Enabled);
                BsmApp loaded = folder.StartApp();
                Assert.True(loaded.IsRunning);
                Assert.Equal(new[] { "Nightly", "Release" }, loaded.JobTitles);
                Assert.Equal(new[] { "Release" }, loaded.JobsInTray);
                Assert.Equal(600, loaded.GetJobRunInterval("Release"));
            }
        }

        [Fact]
        public void SaveWithoutTheSettingsFolderReportsIt()
        {
            using (AppFolder folder = new AppFolder())
            {
                folder.Running = false;
                folder.SaveJob("Nightly", Unreachable, 300, true, false);
                BsmApp app = folder.StartApp();
                // Deleting settings/ after start makes the save fail; the failure comes back as an
                // Exception message naming the folder, not as an exception thrown to the caller.
                Directory.Delete(Path.Combine(folder.Path, "settings"), true);

                app.SaveApplicationSettings();

                Assert.Contains(Path.Combine(folder.Path, "settings"), folder.WaitForMessage(BsmMessageTypes.Exception, null).Text);
            }
        }

        [Fact]
        public void HudsonJobOnAFeedThatAnswers404ShowsTheFeedUrl()
        {
            using (FeedServer server = new FeedServer())
            using (AppFolder folder = new AppFolder())
            {
                // The feed answers 404, so the job ends Red with a status text naming the feed
                // URL.
                server.StatusCode = 404;
                folder.SaveJob("Nightly", server.Url, 300, true, false);
                BsmApp app = folder.StartApp();

                Assert.True(AppFolder.WaitUntil(() => app.GetJobStatus("Nightly").Code == Status.StatusCode.Red));
                Assert.Contains("valid hudson server URL: " + server.Url + ".", app.GetJobStatus("Nightly").Text);
            }
        }

        [Fact]
        public void DebugReportListsPluginsTrayJobsAndScheduledJobs()
        {
            using (AppFolder folder = new AppFolder())
            {
                folder.Running = false;
                folder.SaveJob("Nightly", Unreachable, 300, true, true);
                folder.SaveJob("Release", Unreachable, 300, true, false);
                BsmApp app = folder.StartApp();

                app.WriteDebugReport();

                string report = File.ReadAllText(Path.Combine(folder.Path, "Debug.txt"));
                // Each pattern expects a heading ending in **, a dashed line, then one " : name"
                // line per entry; the tray section must close after Nightly, so Release is not
                // pinned.
                Assert.Matches(@"Plugins \*\*\s+-+\s+ : Hudson", report);
                Assert.Matches(@"Jobs In Tray \*\*\s+-+\s+ : Nightly\s+\*\*", report);
                Assert.Matches(@"Scheduled Jobs \*\*\s+-+\s+ : Nightly\s+ : Release", report);
                Assert.Equal(Properties.Resources.DebugReportCaption, folder.WaitForMessage(BsmMessageTypes.General, null).Title);
            }
        }

        [Fact]
        public void JobTitleValidatorRejectsEmptyAndTakenTitles()
        {
            JobTitleValidator validator = new JobTitleValidator(new[] { "Nightly" });

            Assert.False(validator.IsValid(""));
            Assert.False(validator.IsValid("Nightly"));
            Assert.True(validator.IsValid("Release"));
        }
    }
}
