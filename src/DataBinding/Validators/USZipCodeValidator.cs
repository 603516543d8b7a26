/*
 * Accepts five digits, optionally followed by four more after an optional hyphen and space, such
 * as "12345-6789".
 */
using System.Text.RegularExpressions;

namespace DataBinding.Validators
{
    public class USZipCodeValidator : IValidator<string>
    {
        public virtual bool IsValid(string postalCode)
        {
            string rule = @"^\d{5}(?:-?\s?\d{4})?$";
            Regex comparer = new Regex(rule);
            return comparer.IsMatch(postalCode);
        }
    }
}
