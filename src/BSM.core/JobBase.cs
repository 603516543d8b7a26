using System.Linq;
using System.Windows.Forms;


namespace BSM.core
{
    /// <summary>
    /// Provides a basic implementation of the IJob interface.
    /// </summary>
    /// <remarks>
    /// Derive from this class instead of directly implementing the IJob interface.
    /// </remarks>
    public abstract class JobBase : IJob
    {
        /// <summary>
        /// Initializes a job executable of type typeName with a run interval of 0 seconds and a title
        /// of string.Empty
        /// </summary>
        /// <param name="typeName">The name of the type of this job instance.</param>
        public JobBase(string typeName)
        {
            // The type name is fixed at construction and has no setter, so it can be used to pick
            // the plugin when settings are loaded again.
            this.typeName = typeName;
            // An empty title rather than null, so callers can compare or display it without a null
            // check.
            this.title = "";
            // New jobs start enabled and with an interval of 0 seconds.
            this.enabled = true;
            // No range is enforced here or in the setter; zero or negative intervals are stored as
            // given, and any handling of them is left to the scheduler.
            this.runIntervalInSeconds = 0;
        }


        #region IJob Members

        /// <summary>
        /// The title of the job.
        /// </summary>
        public string Title
        {
            get
            {
                return title;
            }
            set
            {
                this.title = value;
            }
        }

        private string title;

        /// <summary>
        /// Gets the name of the job type (e.g. "CheckManager.EmailJob").
        /// </summary>
        public string TypeName
        {
            get
            {
                return this.typeName;
            }
        }

        private readonly string typeName;

        /// <summary>
        /// Gets anc sets if the job is enabled.
        /// </summary>
        public bool Enabled
        {
            get
            {
                return this.enabled;
            }
            set
            {
                this.enabled = value;
            }
        }

        private bool enabled;

        /// <summary>
        /// Gets or sets the time interval between consecutive runs in seconds.
        /// </summary>
        public int RunIntervalInSeconds
        {
            get
            {
                return runIntervalInSeconds;
            }
            set
            {
                runIntervalInSeconds = value;
            }
        }

        private int runIntervalInSeconds;

        /// <summary>
        /// Shows the job configuration window as a modal dialog with the specified owner.
        /// </summary>
        /// <remarks>
        /// The new settings become effective immediately.
        /// </remarks>
        /// <param name="owner">Any object that implements IWin32Window that represents the top-level window that will own the modal dialog box.</param>
        /// <returns>True if job configuration was successful (i.e. OK was pressed in the configuration window) or false otherwise (i.e. the Cancel button was pressed).</returns>
        public abstract bool Configure(IWin32Window owner);


        /// <summary>
        /// Runs a check for the status of the job.
        /// </summary>
        /// <remarks>
        /// All exceptions are handled by this method, Run must not throw any exceptions!
        /// </remarks>
        /// <returns>A new status indicating the current status of the job.</returns>
        public abstract Status Run();


        /// <summary>
        /// Runs the job (e.g. runs a mail client or a browser).
        /// </summary>
        public abstract void Launch();


        /// <summary>
        /// Loads the job settings from the specified file.
        /// </summary>
        /// <param name="filePath">The full path to the file to load the settings from.</param>
        public abstract void LoadSettings(string filePath);


        /// <summary>
        /// Saves the job settings to the specified file or throws and exception if the job is not configured.
        /// </summary>
        /// <param name="filePath">The full path to the file to save the settings to.</param>
        public abstract void SaveSettings(string filePath);

        /// <summary>
        /// Counterpart to SaveSettings for removing a job's stored settings at the given path; each
        /// derived job decides what that removal involves.
        /// </summary>
        public abstract void DeleteSettings(string filePath);
        #endregion
    }
}
