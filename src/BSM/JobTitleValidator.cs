using DataBinding.Validators;

namespace BSM
{
    /// <summary>
    /// Accepts a job title that is not empty and not one of the titles given (those in use).
    /// </summary>
    class JobTitleValidator : MultiValidator<string>
    {
        public JobTitleValidator(string[] invalidTitles)
            : base(new IValidator<string>[] { new NoneEmptyStringValidator(), new ExcludeArrayValidator<string>(invalidTitles) })
        {
        }
    }
}
