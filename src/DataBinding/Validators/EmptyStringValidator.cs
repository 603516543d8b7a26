/*
 * Holds two opposite string checks: one accepts only non-empty strings, the other only the empty
 * string.
 */
using System;

namespace DataBinding.Validators
{
    public class NoneEmptyStringValidator : IValidator<string>
    {
        #region IValidator Members

        public virtual bool IsValid(string value)
        {
            if (value == null)
                return false;
            else
                return value != String.Empty;
        }
        #endregion
    }

    /// <summary>
    /// Null passes neither class, and any other string passes exactly one of the two.
    /// </summary>
    public class EmptyStringValidator : IValidator<string>
    {
        #region IValidator Members
        public virtual bool IsValid(string value)
        {
            if (value == null)
                return false;
            else
                return value == String.Empty;
        }
        #endregion
    }
}
