using System.Xml.Serialization;
using Hudson.Properties;

namespace Hudson
{
    /// <summary>
    /// Class for storing job settings for a Hudson job
    /// </summary>
    [XmlRoot("Settings")]
    public class HudsonSettings
    {
        //The current settings for the process to be monitored
        private string urlFeed;
        /// <summary>
        /// These fields map to the XML elements named on the properties below. Renaming an element
        /// name breaks loading of settings files that already exist.
        /// </summary>
        private string launch;
        private int timeout;
        private AuthenticationMethods authenticationMethod;
        private string userName;
        private string password;
        private string filterPattern;

        /// <summary>
        /// None must stay the first member, because the configuration form treats combo index 0 as
        /// None. Member names are also used as HTTP authentication scheme names.
        /// </summary>
        public enum AuthenticationMethods
        {
            None,
            Basic
        }

        /// <summary>
        /// Initializes a new instance of the HudsonSettings class
        /// </summary>
        public HudsonSettings()
        {
            // The defaults come from application settings. The filter starts empty, which matches
            // every feed item title.
            this.urlFeed = Settings.Default.DefaultUrlFeed;
            this.launch = Settings.Default.DefaultLaunch;
            this.authenticationMethod = AuthenticationMethods.None;
            this.userName = string.Empty;
            this.password = string.Empty;
            this.filterPattern = string.Empty;
            this.timeout = Settings.Default.DefaultTimeout;
        }

        /// <summary>
        /// Initializes a new instance of the HudsonSettings class
        /// </summary>
        /// <param name="otherSettings">Another settings object</param>
        public HudsonSettings(HudsonSettings otherSettings)
        {
            UrlFeed = otherSettings.UrlFeed;
            // This is a field-by-field copy. The strings are shared, which is harmless because
            // strings are immutable.
            this.launch = otherSettings.Launch;
            Timeout = otherSettings.Timeout;
            AuthenticationMethod = otherSettings.AuthenticationMethod;
            UserName = otherSettings.UserName;
            Password = otherSettings.Password;
            FilterPattern = otherSettings.FilterPattern;
        }

        /// <summary>
        /// Gets or Sets Url feed for the Hudson job to be monitored
        /// </summary>
        [XmlElement("urlFeed")]
        public string UrlFeed
        {
            get { return urlFeed; }
            set { urlFeed = value; }
        }

        [XmlElement("launch")]
        public string Launch
        {
            get { return launch; }
            set { launch = value; }
        }

        /// <summary>
        /// Gets or sets the HTTP connection timeout value
        /// </summary>
        [XmlElement("timeout")]
        public int Timeout
        {
            get { return timeout; }
            set { timeout = value; }
        }

        /// <summary>
        /// Gets or Sets AuthenticationMethod for the remote Hudson feed.
        /// </summary>
        [XmlElement("authenticationmethod")]
        public AuthenticationMethods AuthenticationMethod
        {
            get { return authenticationMethod; }
            set { authenticationMethod = value; }
        }

        /// <summary>
        /// Gets or Sets user name for credential based authentication
        /// </summary>
        [XmlElement("username")]
        public string UserName
        {
            get { return userName; }
            set { userName = value; }
        }

        /// <summary>
        /// Gets or Sets password for credential based authentication
        /// </summary>
        [XmlElement("password")]
        public string Password
        {
            get { return password; }
            set { password = value; }
        }

        /// <summary>
        /// Gets or Sets the filter pattern for selecting particular items which match
        /// </summary>
        [XmlElement("filterpattern")]
        public string FilterPattern
        {
            get { return filterPattern; }
            set { filterPattern = value; }
        }
    }
}
