/*
 * Accepts three digits, optional whitespace and two digits, optionally after an "s-" or "S-"
 * prefix, such as "S-123 45" or "12345".
 */
using System.Text.RegularExpressions;

namespace DataBinding.Validators
{
    public class SwedishPostalCodeValidator:IValidator<string>
    {
        #region IValidator<T> Members

        public virtual bool IsValid(string postalCode)
        {
            string rule = @"^(s-|S-){0,1}[0-9]{3}\s?[0-9]{2}$";
            Regex comparer = new Regex(rule);
            return comparer.IsMatch(postalCode);
        }
        #endregion
    }
}
