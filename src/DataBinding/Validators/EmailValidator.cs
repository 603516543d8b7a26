using System.Text.RegularExpressions;

namespace DataBinding.Validators
{
    public class EmailValidator : IValidator<string>
    {
        public virtual bool IsValid(string value)
        {
            // Accepts a dotted name part, an @, then a domain or bracketed numeric address ending
            // in 2 to 4 letters or up to 3 digits.
            string rule = @"^([\w-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([\w-]+\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$"; 
            Regex comparer = new Regex(rule);
            // A null value throws.
            return comparer.IsMatch(value);             
        }
    }
}
