using System;

namespace BSM.core
{
    /// <summary>
    /// A job plugin requires a factory method to create jobs. Use this attribute in your plugin's assembly
    /// to mark the static method wich must take no argument and return a <see cref="IJob"/>.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, Inherited = true)]
    public class CreateJobAttribute : Attribute
    {

    }
}
