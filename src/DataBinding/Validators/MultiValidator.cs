/*
 * Combines validators with logical AND and stops at the first one that fails; an empty array
 * accepts every value.
 */
namespace DataBinding.Validators
{
    public class MultiValidator<T> : IValidator<T>
    {
        #region Data Members
        private IValidator<T>[] validators;
        #endregion

        #region Constructors
        public MultiValidator(IValidator<T>[] validators)
        {
            // Keeps the caller's array itself, not a copy.
            this.validators = validators;
        }
        #endregion

        #region IValidator<T> Members
        public virtual bool IsValid(T value)
        {
            foreach (IValidator<T> validator in validators)
                if (!validator.IsValid(value))
                    return false;

            return true;
        }
        #endregion
    }
}
