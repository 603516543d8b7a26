/*
 * Adapts a plugin object found at runtime to IPlugin by reflecting on its attributes. The
 * constructor checks, in order, for a PluginAttribute name, a method marked with
 * CreateJobAttribute and a property marked with IconAttribute, and throws ArgumentException for
 * the first one missing. The marked method is invoked once, only to learn the concrete job type.
 * Later jobs come from Activator on that type, and the icon is looked up again on every read.
 */
using BSM.core;
using System;
using System.Reflection;
using System.Drawing;

namespace BSM
{
    class PluginWrapper : IPlugin
    {
        object instance;
        Type jobType;
        String name;

        public PluginWrapper(object instance)
        {
            this.instance = instance;
            name = ExtractName(instance);

            // A null name and an empty name both count as a missing attribute.
            if (name == string.Empty || name == null)
            {
                throw new ArgumentException("Type is missing PluginAttribute");
            }

            jobType = ExtractCreateInstanceReturnType(instance);

            if (jobType == null)
            {
                throw new ArgumentException("Type is missing CreateJobAttribute");
            }

            if (!IconPropertyExists(instance))
            {
                throw new ArgumentException("Type is missing Icon Property");
            }
        }

        String ExtractName(object instance)
        {
            Type type = instance.GetType();
            // Passing true also finds the attribute on base classes; the Name of the first match
            // is used.
            Object[] attributes = type.GetCustomAttributes(typeof(BSM.core.PluginAttribute), true);

            foreach (Object attribute in attributes)
            {
                BSM.core.PluginAttribute plugin = attribute as BSM.core.PluginAttribute;
                if (plugin != null)
                {
                    return plugin.Name;
                }
            }
            return null;
        }

        Type ExtractCreateInstanceReturnType(object instance)
        {
            // GetMethods returns public methods only, so a marked non-public method is not found.
            MethodInfo[] methods = instance.GetType().GetMethods();

            foreach (MethodInfo methodInfo in methods)
            {
                Object[] attributes = methodInfo.GetCustomAttributes(typeof(BSM.core.CreateJobAttribute), true);

                if (attributes.Length > 0)
                {
                    // The method is invoked with no arguments, so it must take none. The job it
                    // returns is used only for its runtime type and is then dropped.
                    IJob job = (IJob)methodInfo.Invoke(instance, null);
                    return job.GetType();
                }
            }
            return null;
        }

        public IJob CreateInstance()
        {
            // Each call builds a new job from the recorded type through its parameterless
            // constructor; the marked method is not called again.
            return (IJob)Activator.CreateInstance(jobType);
        }


        public Icon Icon
        {
            get
            {
                return GetIcon(instance);
            }
        }

        public String Name
        {
            get
            {
                return name;
            }
        }

        bool IconPropertyExists(object instance)
        {
            PropertyInfo[] properties = instance.GetType().GetProperties();

            foreach (PropertyInfo propertyInfo in properties)
            {
                Object[] attributes = propertyInfo.GetCustomAttributes(typeof(BSM.core.IconAttribute), true);

                if (attributes.Length > 0)
                {
                    return true;
                }
            }
            return false;
        }

        Icon GetIcon(object instance)
        {
            PropertyInfo[] properties = instance.GetType().GetProperties();

            foreach (PropertyInfo propertyInfo in properties)
            {
                Object[] attributes = propertyInfo.GetCustomAttributes(typeof(BSM.core.IconAttribute), true);

                if (attributes.Length > 0)
                {
                    // The property is read with no index arguments and cast to Icon, so a marked
                    // property of another type fails here.
                    return (Icon)propertyInfo.GetValue(instance, null);
                }
            }
            return null;
        }

    }
}
