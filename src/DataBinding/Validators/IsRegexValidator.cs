/*
 * Accepts a string only if it compiles as a regular expression; any exception, including the one
 * for null, yields false.
 */
using System.Text.RegularExpressions;

namespace DataBinding.Validators
{
    public class IsRegexValidator:IValidator<string>
    {
        #region IValidator<T> Members

        public virtual bool IsValid(string value)
        {
            try
            {
                new Regex(value);
                return true;
            }
            catch
            {
                return false;
            }
        }
        #endregion
    }
}
