/*
 * Extends the picker binding by showing a warning label whenever a picker change leaves the value
 * invalid, and by hiding the label on disposal.
 */
using System;
using System.Windows.Forms;

namespace DataBinding.FormControlValidators
{
    public class DateTimePickerValidatorDisplayLabel : DateTimePickerValidatorBase
    {
        private Label warningLabel;
        public DateTimePickerValidatorDisplayLabel(DateTimePicker control, 
            IDataField<DateTime> dataField, string invalidValueMessage, Label warningLabel):
            base(control, dataField, invalidValueMessage)
        {
            this.warningLabel = warningLabel;
        }

        #region Event Handler
        protected override void Control_ValueChanged(object sender, EventArgs e)
        {
            base.Control_ValueChanged(sender, e);
            // Visibility follows the flag left by the base handler; Validate on its own does not
            // update the label.
            warningLabel.Visible = !valid;
        }
        #endregion

        #region IDisposable Members

        public override void Dispose()
        {
            base.Dispose();
            // Hidden so that a released binding leaves no warning on screen.
            warningLabel.Visible = false;
        }

        #endregion
    }
}
