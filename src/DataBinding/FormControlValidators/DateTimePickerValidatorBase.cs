/*
 * Binds a DateTimePicker to a DateTime field in both directions: picker changes are written into
 * the field and validated, and field changes are written back into the picker. The base class's
 * Changed handler performs that reverse copy, so a picker edit that changes the field also runs a
 * reverse update before validation finishes.
 */
using DataBinding.Matchers;
using DataBinding.Validators;
using System;
using System.Windows.Forms;

namespace DataBinding.FormControlValidators
{
    public class DateTimePickerValidatorBase : FormControlValidatorBase<DateTime>
    {
        #region Data Members
        protected DateTimePicker control;
        #endregion

        #region Constructors
        public DateTimePickerValidatorBase(DateTimePicker control, IDataField<DateTime> dataField, string invalidValueMessage) :
            base(dataField, invalidValueMessage)
        {
            //upodate control text
            this.control = control;
            // Set before ValueChanged is subscribed, so showing the initial value does not write
            // it back into the field.
            control.Value = dataField.Value;

            //Catch event if user try to update control
            this.control.ValueChanged += new EventHandler(Control_ValueChanged);
        }
        #endregion

        #region IFormControlValidator Members

        public override bool Validate()
        {
            UpdateAndValidateValue();
            // On failure focus moves to the picker so the user can correct it.
            if (!valid)
                control.Focus();

            return valid;
        }
        #endregion

        #region Event Handler
        protected virtual void Control_ValueChanged(object sender, EventArgs e)
        {
            UpdateAndValidateValue();
        }
        #endregion

        #region Methods - Update dataFiled and check if data is valid
        protected void UpdateAndValidateValue()
        {
            DateTime output;
            // A DateTime always converts to DateTime, so this parse succeeds and the flag ends up
            // reflecting only the field's validator.
            valid = GenericParser.Parse(control.Value, out output);
            UpdateAndValidateValue(output);
        }

        protected override void ReverseUpdateAndValidateValue()
        {
            //update Control value
            control.Value = dataField.Value;

            // Reset first, because ValidateValue only ANDs into the flag.
            valid = true;
            ValidateValue();
        }
        #endregion

        #region IDisposable Members
        public override void Dispose()
        {
            base.Dispose();
            control.ValueChanged -= new EventHandler(Control_ValueChanged);
        }
        #endregion
    }
}
