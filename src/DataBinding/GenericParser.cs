/*
 * Converts a value to another type, first with Convert.ChangeType and then with a plain cast
 * through object, and reports success instead of throwing.
 */
using System;

namespace DataBinding
{
    public class GenericParser
    {
        public static bool Parse<InputType, OutputType>(InputType input, out OutputType output)
        {
            try
            {
                output = (OutputType)Convert.ChangeType(input, typeof(OutputType));
                return true;
            }
            catch { }

            //if convert cann't handle it, try casting

            try
            {
                output = (OutputType)(object)input;
                return true;
            }
            catch
            {
                // Example: "abc" to int fails both attempts, so output is 0 and false is returned.
                output = default(OutputType);
                return false;
            }
        }
    }
}
