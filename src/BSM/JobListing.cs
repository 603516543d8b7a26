/*
 * Holds one job's title, type name, run interval, enabled flag and tray visibility, and
 * XmlSerializer stores each of them as an XML attribute. The parameterless constructor, which
 * XmlSerializer requires, sets empty strings, an interval of 0, tray display off and enabled on.
 * The other constructor copies its values from an IJob.
 */
using System.Xml.Serialization;
using BSM.core;

namespace BSM {
    public class JobListing {

        private string title;
        private string typeName;
        private int runInterval;
        private bool displayInTray;
        private bool enabled;

        public JobListing() {
            title = "";
            typeName = "";
            displayInTray = false;
            enabled = true;  //by defualt jobs are enabled
        }
        /// <summary>
        /// The tray flag comes from the caller, not from the job.
        /// </summary>
        public JobListing(IJob job, bool displayInTray) {
            title = job.Title;
            typeName = job.TypeName;
            this.displayInTray = displayInTray;
            // The interval is kept in seconds, as read from RunIntervalInSeconds.
            runInterval = job.RunIntervalInSeconds;
            enabled = job.Enabled;
        }

        [XmlAttribute("Title")]
        public string Title {
            get { return title; }
            set { title = value; }
        }

        [XmlAttribute("TypeName")]
        public string TypeName {
            get { return typeName; }
            set { typeName = value; }
        }

        [XmlAttribute("Enabled")]
        public bool Enabled {
            get { return enabled; }
            set { enabled = value; }
        }

        [XmlAttribute("RunInterval")]
        public int RunInterval {
            get { return runInterval; }
            set { runInterval = value; }
        }

        [XmlAttribute("DisplayInTray")]
        public bool DisplayInTray {
            get { return displayInTray; }
            set { displayInTray = value; }
        }

    }

}
