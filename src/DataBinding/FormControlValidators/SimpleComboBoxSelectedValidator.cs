/*
 * Passes only while the combo box has an item selected; SelectedIndex is -1 with no selection,
 * which fails.
 */
using System.Windows.Forms;

namespace DataBinding.FormControlValidators
{
    public class SimpleComboBoxSelectedValidator : SimpleFormControlValidatorBase
    {
        private ComboBox control;

        public SimpleComboBoxSelectedValidator(ComboBox control, string invalidMessage)
            : base(invalidMessage)
        {
            this.control = control;
        }

        public override bool Validate()
        {
            valid = (control.SelectedIndex >= 0);
            return valid;
        }
    }
}
