using System.IO;
using System.Threading;
using BSM.core;
using Xunit;

namespace BSM.Tests
{
    public class BsmAppTests
    {
        [Fact]
        public void FindsTheHudsonPluginInThePluginsFolder()
        {
            using (AppFolder folder = new AppFolder())
            {
                BsmApp app = folder.CreateApp();
                try
                {
                    Assert.Equal(new[] { "Hudson" }, app.PluginNames);
                    IJob job = app.Plugins[0].CreateInstance();
                    Assert.Equal("Hudson", job.TypeName);
                }
                finally
                {
                    app.Close();
                }
            }
        }

        [Fact]
        public void RenameToATakenTitleIsRejectedAndTheJobKeepsItsTitleAndSettingsFile()
        {
            using (AppFolder folder = new AppFolder())
            {
                folder.SaveJob("Nightly", "http://127.0.0.1:1/rssAll", 300, false, false);
                folder.SaveJob("Release", "http://127.0.0.1:1/rssAll", 300, false, false);
                BsmApp app = folder.CreateApp();
                try
                {
                    app.LoadApplicationSettings();

                    Assert.False(app.SetNewJobTitle("Nightly", "Release"));
                    Assert.False(app.SetNewJobTitle("Nightly", ""));

                    Assert.Equal(new[] { "Nightly", "Release" }, app.JobTitles);
                    Assert.True(File.Exists(folder.SettingsFile("Hudson.Nightly.xml")));
                }
                finally
                {
                    app.Close();
                }
            }
        }

        [Fact]
        public void HudsonJobOnAFeedThatAnswers404ShowsTheFeedUrl()
        {
            using (FeedServer server = new FeedServer())
            using (AppFolder folder = new AppFolder())
            {
                server.StatusCode = 404;
                folder.SaveJob("Nightly", server.Url, 300, true, false);
                BsmApp app = folder.CreateApp();
                try
                {
                    app.LoadApplicationSettings();

                    Status status = WaitForStatus(app, "Nightly");
                    Assert.Equal(Status.StatusCode.Red, status.Code);
                    Assert.Contains("valid hudson server URL: " + server.Url + ".", status.Text);
                }
                finally
                {
                    app.Close();
                }
            }
        }

        /// <summary>
        /// Waits for the scheduler to give the job a status other than the initial Unknown one.
        /// </summary>
        internal static Status WaitForStatus(BsmApp app, string title)
        {
            for (int i = 0; i < 200 && app.GetJobStatus(title).Code == Status.StatusCode.Unknown; i++)
            {
                Thread.Sleep(50);
            }
            return app.GetJobStatus(title);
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
