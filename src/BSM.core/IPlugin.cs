using System.Drawing;


namespace BSM.core
{
    /// <summary>
    /// Represents an object for plugins discovery.
    /// </summary>
    public interface IPlugin
    {
        /// <summary>
        /// Creates a new job of the kind of this plugin instance.
        /// </summary>
        /// <returns>A new job instance.</returns>
        IJob CreateInstance();

        /// <summary>
        /// A image to be used to present this plugin in the UI.
        /// </summary>
        Icon Icon
        {
            // Meant for showing the plugin in the UI; the contract does not say whether each get
            // returns a shared or a new Icon.
            get;
        }

        /// <summary>
        /// A string that describes the kind of job this instance creates.
        /// </summary>
        /// <remarks>This string should not include spaces.</remarks>
        string Name
        {
            // Should contain no spaces, as the remarks state; nothing in this interface enforces
            // that rule.
            get;
        }
    }
}
