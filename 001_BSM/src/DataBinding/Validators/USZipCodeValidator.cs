using System;
using System.Text.RegularExpressions;

namespace DataBinding.Validators
{
	public class USZipCodeValidator : IValidator<String> {
		public virtual bool IsValid(String postalCode)	{
			// Accepts 5 digits, optionally followed by a hyphen or space and 4 digits, e.g.
			// "12345" or "12345-6789".
			Regex zipCodeValidator = new Regex("^\\d{5}(-)?\\s?(?:\\d{4})?$");
			return zipCodeValidator.IsMatch(postalCode);
		}
	}
}
