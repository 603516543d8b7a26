using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using BSM.core;

namespace BSM
{
    /// <summary>
    /// Finds the plugins in the assemblies of a folder: every public type marked with
    /// PluginAttribute, wrapped in a PluginWrapper and keyed by its name.
    /// </summary>
    static class PluginLoader
    {
        public static IDictionary<string, IPlugin> Load(string directory)
        {
            IDictionary<string, IPlugin> plugins = new SortedList<string, IPlugin>();
            foreach (string file in Directory.GetFiles(directory, "*.dll"))
            {
                foreach (Type type in Assembly.LoadFrom(file).GetExportedTypes())
                {
                    if (type.IsDefined(typeof(PluginAttribute), true))
                    {
                        PluginWrapper plugin = new PluginWrapper(Activator.CreateInstance(type));
                        plugins.Add(plugin.Name, plugin);
                    }
                }
            }
            return plugins;
        }
    }
}
