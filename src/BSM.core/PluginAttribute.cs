using System;


namespace BSM.core
{
    /// <summary>
    /// Specifies the metadata for a plugin.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = true)]
    public class PluginAttribute : Attribute
    {
        ///<summary>
        ///The name of the plugin.
        ///</summary>
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }
        private string name;

        /// <summary>
        /// Initializes a PluginAttribute with the specified name.
        /// </summary>
        /// <param name="name">The name of the plugin.</param>
        public PluginAttribute(string name)
        {
            // The name is only stored; nothing here checks it for null, emptiness or uniqueness.
            // Since AllowMultiple is true, one class can carry several names.
            this.name = name;
        }
    }
}
