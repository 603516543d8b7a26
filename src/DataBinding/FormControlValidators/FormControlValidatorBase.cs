/*
 * Defines the validator contract for form controls and a generic base that ties one control to one
 * data field. The base keeps a valid flag that both directions share. Control edits go through
 * UpdateAndValidateValue(T), which writes the field and ANDs the field's IsValid into the flag.
 * The field's Changed event calls ReverseUpdateAndValidateValue, which copies the field back into
 * the control. ControlTextValidatorBase implements this for any control's Text by parsing it into
 * T with GenericParser, and Dispose detaches the handlers from both the field and the control.
 */
using System;
using DataBinding.Matchers;
using DataBinding.Validators;
using System.Windows.Forms;

namespace DataBinding.FormControlValidators
{
    public interface IFormControlValidator:IDisposable
    {
        //Must perform validation and return prompt messages followed by the call
        bool Validate();
        /// <summary>
        /// Read after Validate returns false.
        /// </summary>
        string GetLastErrorMessage();
    }

    public abstract partial class FormControlValidatorBase<T> : IFormControlValidator where T : IComparable
    {
        #region Data Members
        protected string invalidValueMessage;
        /// <summary>
        /// Lowered by failed parses or failed validator checks; ValidateValue can only keep or
        /// clear it, so a fresh check sets it to true first.
        /// </summary>
        protected bool valid;
        
        protected IDataField<T> dataField;
        #endregion

        #region Constructors
        public FormControlValidatorBase(IDataField<T> dataField, string invalidValueMessage)
        {
            this.dataField = dataField;
            this.invalidValueMessage = invalidValueMessage;
            // Dispose removes this same handler.
            this.dataField.Changed += new DataFieldChangedEventHandler<T>(DataField_ValueChanged);
        }
        #endregion

        #region IFormControlValidator mothods

        public abstract bool Validate();

        /// <summary>
        /// Gives the message once per failure: it raises valid back to true, so a second call
        /// returns an empty string until the next failed check.
        /// </summary>
        public string GetLastErrorMessage()
        {
            if (valid)
                return string.Empty;
            else
            {
                valid = true;
                return invalidValueMessage;
            }
        }
        #endregion

        #region Methods

        protected void UpdateAndValidateValue(T value)
        {
            // If the value differs, this write fires Changed, so the reverse update runs before
            // the ValidateValue below.
            dataField.Value = value;
            ValidateValue();
        }

        protected abstract void ReverseUpdateAndValidateValue();
        #endregion

        #region Method used internaly

        protected void ValidateValue()
        {
            valid &= dataField.IsValid();
        }
        #endregion

        #region Event Handler
        protected virtual void DataField_ValueChanged(object sender, DataChangedEventArgs<T> e)
        {
            ReverseUpdateAndValidateValue();
        }
        #endregion

        #region IDisposable Members
        public virtual void Dispose()
        {
            dataField.Changed -= new DataFieldChangedEventHandler<T>(DataField_ValueChanged);
        }
        #endregion
    }

    public class ControlTextValidatorBase<T> : FormControlValidatorBase<T> where T:IComparable
    {
        #region Data Members
        protected Control control;
        #endregion

        #region Constructors
        public ControlTextValidatorBase(Control control, IDataField<T> dataField, string invalidValueMessage) :
            base(dataField, invalidValueMessage)
        {
            //upodate control text
            this.control = control;
            // Filled before TextChanged is subscribed, so the initial text is not parsed back into
            // the field.
            control.Text = dataField.ToString();

            //Catch event if user try to update control
            this.control.TextChanged += new EventHandler(Control_TextChanged);
        }
        #endregion

        #region IFormControlValidator Members

        public override bool Validate()
        {
            UpdateAndValidateValue();
            return valid;
        }
        #endregion

        #region Event Handler
        protected virtual void Control_TextChanged(object sender, EventArgs e)
        {
            UpdateAndValidateValue();
        }
        #endregion

        #region Methods - Update dataFiled and check if data is valid
        protected void UpdateAndValidateValue()
        {
            T output;
            // Example with T as int: the text "42" sets the field to 42. The text "4x", or an
            // empty box, fails both conversions, and the text reverts to the field's value.
            valid = GenericParser.Parse(control.Text, out output);
            if (valid)
                UpdateAndValidateValue(output);
            else
            {
                // Assigning the restored text raises TextChanged, so this method runs again,
                // nested, on the restored text before the flag is forced to false below.
                ReverseUpdateAndValidateValue();
                // The reverse update validates the restored value; the failed parse still counts.
                valid = false;
            }
        }

        protected override void ReverseUpdateAndValidateValue()
        {
            //update Control value
            control.Text = dataField.ToString();

            valid = true;
            ValidateValue();
        }

        public override void Dispose()
        {
            base.Dispose();
            control.TextChanged -= new EventHandler(Control_TextChanged);
        }
        #endregion
    }
}
