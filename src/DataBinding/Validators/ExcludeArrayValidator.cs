/*
 * Rejects any value equal to one of a fixed list of forbidden values, and always accepts null.
 */
namespace DataBinding.Validators
{
    //Must use array if dealing with readonly value types
    public class ExcludeArrayValidator<T> : IValidator<T>
    {
        #region Data Members
        protected T[] invalidValues;
        #endregion

        #region Constructor
        public ExcludeArrayValidator(T[] invalidValues)
        {
            // Copies the array, so later changes to the caller's array do not alter the list.
            this.invalidValues = new T[invalidValues.Length];
            invalidValues.CopyTo(this.invalidValues, 0);
        }
        #endregion

        #region IValidator<T> Members
        public virtual bool IsValid(T value)
        {
            if (value == null)
                return true;

            // Linear scan. Example: with the list {0, -1}, -1 is rejected and 3 is accepted.
            foreach (T invalidValue in invalidValues)
                if (invalidValue.Equals(value)) 
                    return false;

            return true;
        }
        #endregion
    }
}
