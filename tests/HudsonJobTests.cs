/*
 * Runs HudsonJob against feeds built by FeedServer and checks the Status or exception it returns.
 * The cases cover how an entry title maps to a status code, how the filter pattern picks an entry,
 * empty feeds and documents that are not feeds, Basic authentication, and a round trip of settings
 * through a file.
 */
using System.IO;
using BSM.core;
using Hudson;
using Xunit;

namespace BSM.Tests
{
    /// <summary>
    /// The Hudson plug-in's job as the scheduler runs it, against a local feed.
    /// </summary>
    public class HudsonJobTests
    {
        /// <summary>
        /// An empty filter pattern leaves every entry eligible, as the tests using it show.
        /// </summary>
        private static HudsonJob Job(FeedServer server, string filterPattern)
        {
            HudsonSettings settings = new HudsonSettings();
            settings.UrlFeed = server.Url;
            settings.FilterPattern = filterPattern;
            return new HudsonJob(settings);
        }

        [Theory]
        [InlineData("nightly #7 (stable)", Status.StatusCode.Green)]
        [InlineData("nightly #7 (back to normal)", Status.StatusCode.Green)]
        [InlineData("nightly #7 (unstable)", Status.StatusCode.Yellow)]
        [InlineData("nightly #7 (broken since this build)", Status.StatusCode.Red)]
        [InlineData("nightly #7 failed", Status.StatusCode.Red)]
        [InlineData("nightly #7 (aborted)", Status.StatusCode.Unknown)]
        public void TheNewestEntrysTitleGivesTheStatus(string title, Status.StatusCode code)
        {
            using (FeedServer server = new FeedServer())
            {
                // The entry under test was published ten minutes ago, between the others at thirty
                // and fifty, so it is the newest by date but neither first nor last in the
                // document; picking by position would return another title.
                server.Body = FeedServer.Atom("nightly #6 (stable)", 30, title, 10, "nightly #5 (broken)", 50);

                Status status = Job(server, "").Run();

                Assert.Equal(code, status.Code);
                Assert.Equal(title, status.Text);
            }
        }

        [Fact]
        public void TheFilterPicksTheNewestMatchingEntry()
        {
            using (FeedServer server = new FeedServer())
            {
                server.Body = FeedServer.Atom("release #3 (unstable)", 40, "docs #9 (broken)", 5, "release #4 (stable)", 20, "nightly #8 (stable)", 1);

                // The pattern "^release" keeps release #3 at forty minutes and release #4 at
                // twenty, so #4 wins although the docs and nightly entries are newer.
                Status status = Job(server, "^release").Run();
                Assert.Equal(Status.StatusCode.Green, status.Code);
                Assert.Equal("release #4 (stable)", status.Text);

                status = Job(server, "^installer").Run();
                Assert.Equal(Status.StatusCode.Unknown, status.Code);
                Assert.Equal("No matching entries found. Please revise filter pattern.", status.Text);
            }
        }

        [Fact]
        public void AFeedWithNoEntriesOrADocumentThatIsNotAFeedGivesNoBuildStatus()
        {
            using (FeedServer server = new FeedServer())
            {
                // A valid feed with no entries gives an Unknown status, while a document that is
                // not a feed makes Run throw.
                server.Body = FeedServer.Atom();
                Status status = Job(server, "").Run();
                Assert.Equal(Status.StatusCode.Unknown, status.Code);
                Assert.Equal("Not Hudson ATOM feed", status.Text);

                server.Body = "<html><body>Welcome</body></html>";
                RunFailedException failed = Assert.Throws<RunFailedException>(() => Job(server, "").Run());
                Assert.StartsWith("Request failed due to an unknown error. Error Message: ", failed.Message);
                Assert.Contains(failed.InnerException.Message, failed.Message);
            }
        }

        [Fact]
        public void AServerThatAsksForBasicAuthenticationIsAnsweredWithTheConfiguredCredentials()
        {
            using (FeedServer server = new FeedServer())
            {
                server.UserName = "builder";
                server.Password = "s3cret";
                server.Body = FeedServer.Atom("nightly #7 (stable)", 10);

                // The server answers 401 when the matching Authorization header is missing, and a
                // job left on default settings reports this as a RunFailedException.
                RunFailedException failed = Assert.Throws<RunFailedException>(() => Job(server, "").Run());
                Assert.StartsWith("Server requires authentication.", failed.Message);

                HudsonSettings settings = new HudsonSettings();
                settings.UrlFeed = server.Url;
                settings.AuthenticationMethod = HudsonSettings.AuthenticationMethods.Basic;
                settings.UserName = "builder";
                settings.Password = "s3cret";
                // The server only compares the header, so this passes whether the job sends
                // credentials at once or after the challenge.
                Assert.Equal(Status.StatusCode.Green, new HudsonJob(settings).Run().Code);
            }
        }

        [Fact]
        public void SettingsAreSavedLoadedAndDeletedAndAMissingFileIsAnError()
        {
            using (FeedServer server = new FeedServer())
            {
                server.Body = FeedServer.Atom("nightly #7 (unstable)", 10);
                string file = Path.Combine(Path.GetTempPath(), "Hudson." + System.Guid.NewGuid().ToString("N") + ".xml");
                Job(server, "^nightly").SaveSettings(file);

                HudsonJob loaded = new HudsonJob();
                loaded.LoadSettings(file);
                Assert.Equal(Status.StatusCode.Yellow, loaded.Run().Code);
                // A count of one shows that saving and loading never contacted the server and that
                // the run made a single request.
                Assert.Equal(1, server.Requests);

                loaded.DeleteSettings(file);
                Assert.False(File.Exists(file));
                // Deleting a missing file throws rather than passing silently, and loading one is
                // rejected the same way.
                SettingsException missing = Assert.Throws<SettingsException>(() => loaded.DeleteSettings(file));
                Assert.Equal("File not found: " + file, missing.Message);
                Assert.Throws<SettingsException>(() => loaded.LoadSettings(file));
            }
        }
    }
}
