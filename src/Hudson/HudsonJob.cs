using System;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.IO;
using System.Net;
using System.Xml;
using System.ServiceModel.Syndication;
using System.Text.RegularExpressions;
using BSM.core;

namespace Hudson
{
    /// <summary>
    /// Hudson job responsible for monitoring a Hudson job
    /// </summary>
    public class HudsonJob : JobBase
    {
        //The settings for this job
        private HudsonSettings settings;

        /// <summary>
        /// Initializes a new instance of the HudsonJob class
        /// using default values for settings
        /// </summary>
        public HudsonJob()
            : this(new HudsonSettings())
        {
        }

        /// <summary>
        /// Initializes a new instance of the HudsonJob class
        /// </summary>
        /// <param name="settings">The settings for this job</param>
        public HudsonJob(HudsonSettings settings)
            : base("Hudson")
        {
            this.settings = settings;
        }

        /// <summary>
        /// Present a dialog box for configuring this job.
        /// </summary>
        /// <param name="owner">Owner of any windows opened.</param>
        /// <returns>
        /// True if the settings have changed and false if they have not.
        /// </returns>
        public override bool Configure(IWin32Window owner)
        {
            //Determine if screen should be centered on owner or on screen
            FormStartPosition startPosition = (owner != null) 
                ? FormStartPosition.CenterParent 
                : FormStartPosition.CenterScreen;

            // The frame works on its own copy of the settings, so cancelling the dialog never
            // changes this job's settings object.
            ConfigFrame frame = new ConfigFrame(this.Title, this.settings, startPosition);

            //Display frame
            if (frame.ShowDialog(owner) == DialogResult.OK)
            {
                // Only the OK path replaces the settings. The frame has already validated the
                // input before it allowed itself to close with OK.
                this.settings = frame.Settings;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Restore the settings applicable to this instance of the job.
        /// </summary>
        /// <param name="filePath">
        /// The full path to the file where the job settings should be restored from.
        /// </param>
        public override void LoadSettings(string filePath)
        {
            // Any failure is wrapped in SettingsException: a missing file, unreadable XML or a
            // type mismatch. On failure the previous settings object is left in place.
            try
            {
                //Setup xml serialization object
                XmlSerializer xs = new XmlSerializer(typeof(HudsonSettings));

                //Open stream for reading
                using (TextReader tr = new StreamReader(filePath))
                {
                    //Read configuration from stored file
                    this.settings = (HudsonSettings)xs.Deserialize(tr);
                    tr.Close();
                }
            }
            catch (Exception ex)
            {
                //Throw settings exception as settings may not have loaded.
                throw new SettingsException(Properties.Resources.SettingsLoadErrorMessage, ex);
            }
        }

        /// <summary>
        /// Stores the setting applicable to this instance of the job.
        /// </summary>
        /// <param name="filePath">
        /// The full path to the file where the job settings should be stored.
        /// </param>
        public override void SaveSettings(string filePath)
        {
            // Any I/O or serialization failure is wrapped so callers only have to handle
            // SettingsException. A failed write may leave a partial file behind.
            try
            {
                //Setup xml serialization object
                XmlSerializer xs = new XmlSerializer(typeof(HudsonSettings));

                //Open stream for writing
                using (TextWriter tw = new StreamWriter(filePath))
                {
                    //Persist configuration to file
                    xs.Serialize(tw, this.settings);
                    tw.Close();
                }
            }
            catch (Exception ex)
            {
                //Throw settings exception as settings may not have been saved
                throw new SettingsException(Properties.Resources.SettingsSaveErrorMessage, ex);
            }
        }

        /// <summary>
        /// Delete/Remove the settings applicable to this instance of the job.
        /// </summary>
        /// <param name="filePath">
        /// The full path to the file where the job settings should be stored.
        /// </param>
        public override void DeleteSettings(string filePath)
        {
            // Deleting a missing file is reported as an error rather than ignored, so callers
            // learn that no settings existed at that path.
            if (File.Exists(filePath) == false)
            {
                throw new SettingsException(
                    String.Format(Properties.Resources.SettingsFileNotFoundErrorFormat, filePath),
                    new System.IO.FileNotFoundException());
            }

            File.Delete(filePath);

        }

        /// <summary>
        /// Run the job and return status update
        /// </summary>
        /// <returns>Returns a status object that is used to update the BSM when job is complete</returns>
        public override Status Run()
        {
            // Every failure leaves this method as RunFailedException. The more specific catch
            // blocks come first so that they win over the general one.
            try
            {
                string postTitle = string.Empty;
                // This starts with no flags. ReadFeed only ever adds flags, so a feed with no
                // items keeps this value and is reported as not being an Atom feed.
                FeedStatus feedStatus = FeedStatus.InvalidFeed;
                // The default DateTimeOffset is the minimum value, so any real publish date in the
                // feed counts as newer.
                DateTimeOffset lastPubDate = new DateTimeOffset();

                //Open connection to feed and catch exceptions if error occurs
                HttpWebRequest wr = (HttpWebRequest)WebRequest.Create(settings.UrlFeed);

                //Setup Authentication if required
                if (CredentialsRequired(settings))
                {
                    // This is only attached for a non-None method. A None configuration sends the
                    // request without credentials.
                    wr.Credentials = GetCredentials(settings);
                }

                //Setup timeout value
                wr.Timeout = settings.Timeout;

                //Open connection to atom feed
                using (HttpWebResponse wp = (HttpWebResponse)wr.GetResponse())
                {
                    //Create xml reader to read atom feed
                    using (XmlReader reader = XmlReader.Create(wp.GetResponseStream()))
                    {
                        //Read until no more data to read
                        this.ReadFeed(ref postTitle, ref feedStatus, ref lastPubDate, reader);
                        reader.Close();
                    }
                }

                //Determine and return the status of the job
                return this.GetRunResult(postTitle, feedStatus);

            }
            catch (TimeoutException te)
            {
                // A TimeoutException is mapped to its own message. An HTTP timeout raised as a
                // WebException goes to the next handler instead.
                throw new RunFailedException(Properties.Resources.RunFailedTimeoutMessage, te);
            }
            catch (WebException we)
            {
                // The mapping to a user message is kept separate so that it can be tested apart
                // from the request code.
                throw this.WebExceptionHandling(we);
            }
            catch (Exception e)
            {
                throw new RunFailedException(String.Format(Properties.Resources.RunFailedUnknownMessage, e.Message), e);
            }
        }

        /// <summary>
        /// The status is picked by searching the exception message text for "401" or "404". Any
        /// other text falls through to a generic network error with the original message appended.
        /// </summary>
        private RunFailedException WebExceptionHandling(WebException ex)
        {
            //Determine the web exception error code
            if (ex.Message.Contains("401"))
            {
                return new RunFailedException(Properties.Resources.RunFailedAuthenticationRequiredMessage, ex);
            }
            else if (ex.Message.Contains("404"))
            {
                return new RunFailedException(String.Format(Properties.Resources.RunFailedNotFoundMessage, settings.UrlFeed), ex);
            }
            else
            {
                string message = Properties.Resources.RunFailedNetworkErrorMessage;
                message += " " + ex.Message;

                return new RunFailedException(message, ex);
            }
        }

        /// <summary>
        /// These are bit flags combined with |=, so both bits can be set at once. GetRunResult
        /// tests the filtered bit before the plain one.
        /// </summary>
        [Flags]
        private enum FeedStatus
        {
            InvalidFeed = 0,
            FoundFeedItems = 1,
            FoundFilteredFeedItems = 2
        }

        /// <summary>
        /// This picks the newest item whose title matches the filter, without depending on the
        /// feed's item order. For example, items dated 3, 5 and 4 where only 3 and 4 match end with
        /// the title of 4.
        /// </summary>
        private void ReadFeed(ref string title, ref FeedStatus feedStatus, ref DateTimeOffset lastPubDate, XmlReader reader)
        {
            SyndicationFeed syndicationFeed = SyndicationFeed.Load(reader);

            // An empty pattern matches every title, so by default the newest item in the whole
            // feed is used.
            Regex regex = new Regex(settings.FilterPattern);

            foreach (SyndicationItem item in syndicationFeed.Items)
            {
                // Items are compared with the newest matching date found so far, not with the
                // newest item overall. Because of this, non-matching items newer than that date
                // still set FoundFeedItems.
                if (lastPubDate < item.PublishDate)
                {
                    feedStatus |= FeedStatus.FoundFeedItems;
                    if (regex.IsMatch(item.Title.Text))
                    {
                        lastPubDate = item.PublishDate;
                        title = item.Title.Text;
                        feedStatus |= FeedStatus.FoundFilteredFeedItems;
                    }
                }
            }
        }

        /// <summary>
        /// A CredentialCache is used so the credentials are only offered to the feed URI under the
        /// chosen scheme.
        /// </summary>
        private CredentialCache GetCredentials(HudsonSettings settings)
        {
            NetworkCredential nc = new NetworkCredential(settings.UserName, settings.Password);
            
            CredentialCache cache = new CredentialCache();
            // The enum name is used as the scheme string, so each member's name (for example
            // "Basic") must be a valid authentication scheme name.
            cache.Add(new Uri(settings.UrlFeed), this.settings.AuthenticationMethod.ToString(), nc);

            return cache;
        }

        private bool CredentialsRequired(HudsonSettings settings)
        {
            return settings.AuthenticationMethod != HudsonSettings.AuthenticationMethods.None;
        }

        /// <summary>
        /// The tokens are checked in a fixed order and the first hit wins. A title containing both
        /// the unstable and the success token is therefore reported as Unstable.
        /// </summary>
        private Status GetRunResult(string title, FeedStatus feedStatus)
        {
            Status result = new Status();

            if (title.Contains(Properties.Settings.Default.DefaultUnstableToken))
            {
                result.Code = Status.StatusCode.Yellow;
                result.Text = title;
            }
            else if (title.Contains(Properties.Settings.Default.DefaultSuccessToken) 
                || title.Contains(Properties.Settings.Default.DefaultNormalToken))
            {
                result.Code = Status.StatusCode.Green;
                result.Text = title;
            }
            else if (title.Contains(Properties.Settings.Default.DefaultFailToken) 
                || title.Contains(Properties.Settings.Default.DefaultBrokenToken))
            {
                result.Code = Status.StatusCode.Red;
                result.Text = title;
            }
            else if ((feedStatus & FeedStatus.FoundFilteredFeedItems) == FeedStatus.FoundFilteredFeedItems)
            {
                // A matching item was found, but its title holds none of the known tokens, so the
                // title is shown as it is.
                result.Code = Status.StatusCode.Unknown;
                result.Text = title;
            }
            else if ((feedStatus & FeedStatus.FoundFeedItems) == FeedStatus.FoundFeedItems)
            {
                // The feed had items, but none of them matched the filter.
                result.Code = Status.StatusCode.Unknown;
                result.Text = Properties.Resources.StatusTextNoFilteredItemsFound;
            }
            else
            {
                // No item was read at all, including the case of a feed that loaded but was empty.
                result.Code = Status.StatusCode.Unknown;
                result.Text = Properties.Resources.StatusTextNotAtomFeed;
            }

            return result;
        }

        /// <summary>
        /// Method capable of launching any application or website for monitoring a job
        /// </summary>
        public override void Launch()
        {
            try
            {
                // An empty launch setting means there is nothing to open, so no error box is shown
                // for it.
                if (this.settings.Launch != String.Empty)
                    System.Diagnostics.Process.Start(this.settings.Launch);
            }
            catch
            {
                MessageBox.Show(String.Format(Properties.Resources.LaunchErrorFormat, this.settings.Launch),
                    Properties.Resources.ErrorMessageCaption);
            }
        }
    }
}
