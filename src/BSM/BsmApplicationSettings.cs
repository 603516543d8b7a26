/*
 * Holds the application's saved preferences and converts them to and from an XML file with
 * XmlSerializer. The preferences are the message toggles, the running flag, the two click actions
 * and the list of job listings. The public properties are what gets serialized: each maps to a
 * named element, and JobList exposes the internal list as a copied array. LoadFromFile and
 * SaveToFile wrap every failure in a core.SettingsException. Configure hands this same instance to
 * a modal ConfigureBsmFrame dialog.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

#endregion

namespace BSM
{
    /// <summary>
    /// Represents the application settings
    /// </summary>
    [XmlRoot("BsmApplicationSettings")]
    public class BsmApplicationSettings
    {
        #region Fields

        /// <summary>
        /// Backing store for JobList; AddJobListing and ClearJobListing change it directly, while
        /// serialization goes through the array property.
        /// </summary>
        private List<JobListing> jobListings;
        private bool running;
        private bool displayMessageOnJobFinished;
        private bool displayMessageOnJobStatusChanged;
        private bool displayMessageOnError;
        private ActionOnClick mainFormActionOnClick;
        private ActionOnClick trayActionOnClick;

        #endregion

        #region Constructors

        /// <summary>
        /// XmlSerializer needs this parameterless constructor and calls it before applying the
        /// elements it finds, so any element missing from a loaded file keeps the default set here:
        /// messages on, not running, both click actions Launch.
        /// </summary>
        public BsmApplicationSettings()
        {
            jobListings = new List<JobListing>();
            running = false;
            displayMessageOnError = true;
            displayMessageOnJobFinished = true;
            displayMessageOnJobStatusChanged = true;
            mainFormActionOnClick = ActionOnClick.Launch;
            trayActionOnClick = ActionOnClick.Launch;
        }

        #endregion

        #region Container properties

        [XmlElement("DisplayMessageOnJobFinished")]
        public bool DisplayMessageOnJobFinished
        {
            get { return displayMessageOnJobFinished; }
            set { displayMessageOnJobFinished = value; }
        }

        [XmlElement("DisplayMessageOnJobStatusChanged")]
        public bool DisplayMessageOnJobStatusChanged
        {
            get { return displayMessageOnJobStatusChanged; }
            set { displayMessageOnJobStatusChanged = value; }
        }

        [XmlElement("DisplayMessageOnError")]
        public bool DisplayMessageOnError
        {
            get { return displayMessageOnError; }
            set { displayMessageOnError = value; }
        }

        [XmlElement("Running")]
        public bool Running
        {
            get { return running; }
            set { running = value; }
        }

        [XmlElement("MainFormActionOnClick")]
        public ActionOnClick MainFormActionOnClick
        {
            get { return mainFormActionOnClick; }
            set { mainFormActionOnClick = value; }
        }

        [XmlElement("TrayActionOnClick")]
        public ActionOnClick TrayActionOnClick
        {
            get { return trayActionOnClick; }
            set { trayActionOnClick = value; }
        }

        /// <summary>
        /// With no wrapper attribute, each job is written as its own JobListing element directly
        /// under the root rather than inside a container element.
        /// </summary>
        [XmlElement("JobListing")]
        public JobListing[] JobList
        {
            get
            {
                // Returns a snapshot array, so replacing its slots does not alter the stored list,
                // though the JobListing objects themselves are shared.
                JobListing[] jobListing = new JobListing[jobListings.Count];
                jobListings.CopyTo(jobListing);
                return jobListing;
            }
            set
            {
                // A null assignment is ignored and keeps the current list; any other array
                // replaces the whole list, so assigning an empty array clears it.
                if (value == null)
                    return;
                jobListings.Clear();
                jobListings.AddRange(value);
            }
        }
        #endregion

        #region Public Methods

        public void AddJobListing(JobListing jobListing)
        {
            jobListings.Add(jobListing);
        }

        public void ClearJobListing()
        {
            jobListings.Clear();
        }

        public bool Configure(IWin32Window owner)
        {
            // With no owner the dialog centres on the screen; otherwise it centres on the owner.
            FormStartPosition formStartPosition = (owner == null)
                                                      ? FormStartPosition.CenterScreen
                                                      : FormStartPosition.CenterParent;
            // The dialog receives this instance; the using block disposes the form once ShowDialog
            // returns, and the method reports true only for an OK result.
            using (ConfigureBsmFrame frame = new ConfigureBsmFrame(this, formStartPosition))
            {
                return (frame.ShowDialog(owner) == DialogResult.OK);
            }
        }

        #endregion

        #region File Input / Output

        public static BsmApplicationSettings LoadFromFile(string filePath)
        {
            try
            {
                // A missing file is raised as FileNotFoundException so the first catch below can
                // put the path into its message.
                if (!File.Exists(filePath))
                    throw new FileNotFoundException(filePath);

                XmlSerializer serializer = new XmlSerializer(typeof(BsmApplicationSettings));

                using (TextReader reader = new StreamReader(filePath))
                {
                    BsmApplicationSettings settings = (BsmApplicationSettings)serializer.Deserialize(reader);
                    reader.Close();
                    return settings;
                }
            }
            catch (FileNotFoundException fe)
            {
                // Also reached if the stream constructor itself cannot find the file; both cases
                // are wrapped with the path-specific message.
                throw new core.SettingsException(string.Format(Properties.Resources.LoadApplicationSettingsFileMissingFormat, filePath), fe);
            }
            catch (Exception e)
            {
                // Any other failure, such as malformed XML rejected by Deserialize, gets the
                // generic load message with the original exception kept as the inner one.
                throw new core.SettingsException(Properties.Resources.LoadApplicationSettingsFailedMessage, e);
            }
        }

        public static void SaveToFile(string filePath, BsmApplicationSettings settings)
        {
            try
            {
                // Only the directory is checked; StreamWriter creates the file or overwrites an
                // existing one.
                if (!Directory.Exists(Path.GetDirectoryName(filePath)))
                    throw new DirectoryNotFoundException(Path.GetDirectoryName(filePath));

                XmlSerializer serializer = new XmlSerializer(typeof(BsmApplicationSettings));
                using (TextWriter writer = new StreamWriter(filePath))
                {
                    serializer.Serialize(writer, settings);
                    writer.Close();
                }
            }
            catch (DirectoryNotFoundException de)
            {
                // de.Message is the directory path when the check above throws, but the
                // framework's own text if StreamWriter raises the exception.
                throw new core.SettingsException(string.Format(Properties.Resources.SaveApplicationSettingsDirectoryMissingFormat, de.Message), de);
            }
            catch (Exception e)
            {
                // Every other error, including serialization failures, gets the generic save
                // message; by then the file may already have been created or truncated.
                throw new core.SettingsException(Properties.Resources.SaveApplicationSettingsFailedMessage, e);
            }
        }
        #endregion
    }
}
