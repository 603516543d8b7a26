/*
 * Passes only while at least one list view item is selected; with no selection Validate returns
 * false and the message becomes available.
 */
using System.Windows.Forms;

namespace DataBinding.FormControlValidators
{
    public class SimpleListViewSelectedValidator : SimpleFormControlValidatorBase
    {
        private ListView control;

        public SimpleListViewSelectedValidator(ListView control, string invalidMessage)
            : base(invalidMessage)
        {
            this.control = control;
        }

        public override bool Validate()
        {
            valid = (control.SelectedIndices.Count > 0);
            return valid;
        }
    }
}
