using System.Linq;
using System.Windows.Forms;


namespace BSM.core
{
    /// <summary>
    /// Represents a job.
    /// </summary>
    public interface IJob
    {
        /// <summary>
        /// The title of the job.
        /// </summary>
        string Title
        {
            // The title is settable, and JobDoesNotExistException reports lookups by title that
            // find no job.
            get;
            set;
        }


        /// <summary>
        /// Gets the name of the job type (e.g. "CheckManager.EmailJob").
        /// </summary>
        string TypeName
        {
            get;
        }


        /// <summary>
        /// Gets anc sets if the job is enabled.
        /// </summary>
        bool Enabled
        {
            get;
            set;
        }


        /// <summary>
        /// Gets or sets the time interval between consecutive runs in seconds.
        /// </summary>
        int RunIntervalInSeconds
        {
            // The interval is in seconds. The contract sets no lower bound, so the caller that
            // schedules runs must handle zero or negative values itself.
            get;
            set;
        }


        /// <summary>
        /// Shows the job configuration window as a modal dialog with the specified owner.
        /// </summary>
        /// <remarks>
        /// The new settings become effective immediately.
        /// </remarks>
        /// <param name="owner">Any object that implements IWin32Window that represents the top-level window that will own the modal dialog box.</param>
        /// <returns>True if job configuration was successful (i.e. OK was pressed in the configuration window) or false otherwise (i.e. the Cancel button was pressed).</returns>
        bool Configure(IWin32Window owner);


        /// <summary>
        /// Runs a check for the status of the job.
        /// </summary>
        /// <remarks>
        /// All exceptions are handled by this method, Run must not throw any exceptions!
        /// </remarks>
        /// <returns>A new status indicating the current status of the job.</returns>
        Status Run();


        /// <summary>
        /// Runs the job (e.g. runs a mail client or a browser).
        /// </summary>
        void Launch();


        /// <summary>
        /// Loads the job settings from the specified file.
        /// </summary>
        /// <param name="filePath">The full path to the file to load the settings from.</param>
        void LoadSettings(string filePath);


        /// <summary>
        /// Saves the job settings to the specified file or throws and exception if the job is not configured.
        /// </summary>
        /// <param name="filePath">The full path to the file to save the settings to.</param>
        void SaveSettings(string filePath);

        /// <summary>
        /// Takes the same kind of path as LoadSettings and SaveSettings, so a job can remove what
        /// it stored earlier at that location.
        /// </summary>
        void DeleteSettings(string filePath);
    }
}
