/*
 * Base for validators that check a control's state without a bound data field, with the same
 * one-shot error message as the field-bound base.
 */
using System;

namespace DataBinding.FormControlValidators
{
    public abstract class SimpleFormControlValidatorBase : IFormControlValidator
    {
        #region Data Members

        protected string invalidMessage;
        protected bool valid;
        #endregion

        public SimpleFormControlValidatorBase(string invalidMessage)
        {
            this.invalidMessage = invalidMessage;
            // Starts false, so asking for the message before any Validate call returns it.
            this.valid = false;
        }
        #region IFormControlValidator Members

        public abstract bool Validate();

        public string GetLastErrorMessage()
        {
            if (valid)
                return string.Empty;
            else
            {
                valid = true;
                return invalidMessage;
            }
        }
        #endregion

        #region IDisposable Members
        public virtual void Dispose()
        {
        }
        #endregion
    }
}
