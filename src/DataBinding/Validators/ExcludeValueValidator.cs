/*
 * Rejects values equal to one forbidden value and accepts everything else, including null.
 */
namespace DataBinding.Validators
{
    public class ExcludeValueValidator<T> : IValidator<T>
    {
        #region Data Members
        private T invalidValue;
        #endregion
        public ExcludeValueValidator(T invalidValue)
        {
            this.invalidValue = invalidValue;
        }

        #region IValidator<T> Members

        public virtual bool IsValid(T value)
        {
            if (value == null)
                return true;

            // Example: built with 0, it rejects 0 and accepts 7.
            if (value.Equals(invalidValue))
                return false;

            return true;
        }
        #endregion
    }
}
