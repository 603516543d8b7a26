using System;


namespace BSM.core
{
    /// <summary>
    /// A plugin requires an Icon. Use this attribute in your plugin's assembly
    /// to mark the static property wich must take no argument and return a <see cref="System.Drawing.Icon"/>.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class IconAttribute : Attribute
    {
    }
}
