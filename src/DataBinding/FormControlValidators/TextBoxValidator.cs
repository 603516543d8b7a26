/*
 * Provides the combo box and text box bindings built on FormControlValidatorBase.
 * ComboBoxValidatorBase maps the selected item to the field value, and ComboBoxIndexValidatorBase
 * maps the selected index instead. The color variants repaint the control's text on each change
 * event according to the valid flag. TextBoxValidatorBase reuses the Text binding and, when
 * Validate fails, selects the text and focuses the box. Each control handler is subscribed after
 * the initial value is shown and removed again in Dispose.
 */
using System;
using System.Windows.Forms;
using DataBinding.Matchers;
using DataBinding.Validators;
using System.Drawing;

namespace DataBinding.FormControlValidators
{
    public class ComboBoxValidatorBase<T> : FormControlValidatorBase<T> where T:IComparable
    {
        #region Data Members
        protected ComboBox comboBox;
        #endregion

        #region Constructors
        public ComboBoxValidatorBase(ComboBox comboBox, IDataField<T> dataField, string invalidValueMessage) :
            base(dataField, invalidValueMessage)
        {
            this.comboBox = comboBox;
            // Assigned before the handler is subscribed, so the initial selection is not written
            // back into the field.
            comboBox.SelectedItem = dataField.Value;

            this.comboBox.SelectedIndexChanged += new EventHandler(ComboBox_SelectedIndexChanged);
        }
        #endregion

        public override bool Validate()
        {
            UpdateAndValidateValue();
            if (!valid)
                comboBox.Focus();

            return valid;
        }

        #region Event Handler
        protected virtual void ComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateAndValidateValue();
        }
        #endregion

        #region Methods - Update dataFiled and check if data is valid
        protected virtual void UpdateAndValidateValue()
        {
            T output;
            // The selected item is converted to T; for a value-type T an empty selection (null)
            // fails both conversions, and the selection is restored from the field.
            valid = GenericParser.Parse(comboBox.SelectedItem, out output);

            if (valid)
                UpdateAndValidateValue(output);
            else
                ReverseUpdateAndValidateValue();
        }

        protected override void ReverseUpdateAndValidateValue()
        {
            // Changing the selection here raises SelectedIndexChanged, which reruns the forward
            // update on the restored item.
            comboBox.SelectedItem = dataField.Value;
            
            valid = true;
            ValidateValue();
        }

        #region IDisposable Members

        public override void Dispose()
        {
            base.Dispose();
            comboBox.SelectedIndexChanged -= new EventHandler(ComboBox_SelectedIndexChanged);
        }
        #endregion
        #endregion
    }

    public class ComboBoxIndexValidatorBase<T> : ComboBoxValidatorBase<T> where T : IComparable
    {
        #region Constructors
        public ComboBoxIndexValidatorBase(ComboBox comboBox, IDataField<T> dataField, string invalidValueMessage) :
            base(comboBox, dataField, invalidValueMessage)
        {
            int newIndex;
            // Runs after the base constructor has subscribed the handler, so changing the index
            // here raises SelectedIndexChanged and writes the index back through the overriding
            // UpdateAndValidateValue. When the value does not convert to int, newIndex is 0 and
            // valid is false.
            valid = GenericParser.Parse(dataField.Value, out newIndex);

            comboBox.SelectedIndex = newIndex;
        }
        #endregion

        #region Methods - Update dataFiled and check if data is valid
        protected override void UpdateAndValidateValue()
        {
            T output;
            // Example with T as int: selecting the third item writes 2 into the field. With no
            // selection SelectedIndex is -1, which also converts, so -1 is stored.
            valid = GenericParser.Parse(comboBox.SelectedIndex, out output);

            if (valid)
                UpdateAndValidateValue(output);
            else
                ReverseUpdateAndValidateValue();
        }

        protected override void ReverseUpdateAndValidateValue()
        {
            int output;
            // Here the flag starts from whether the field's value converts to an index, not from
            // true, and the validator result is then ANDed in.
            valid = GenericParser.Parse(dataField.Value, out output);

            comboBox.SelectedIndex = output;

            ValidateValue();
        }
        #endregion
    }

    public class ComboBoxIndexValidatorColor<T> : ComboBoxIndexValidatorBase<T> where T : IComparable
    {
        #region Data Members
        Color defaultForeColor;
        Color invalidDataColor;
        #endregion
        #region Constructors
        public ComboBoxIndexValidatorColor(ComboBox comboBox, IDataField<T> dataField, string invalidValueMessage, Color invalidDataColor) :
            base(comboBox, dataField, invalidValueMessage)
        {
            // Captured after the base constructors have set the initial selection; Dispose
            // restores this color.
            defaultForeColor = comboBox.ForeColor;
            this.invalidDataColor = invalidDataColor;
        }
        #endregion

        #region Event Handler
        protected override void ComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            base.ComboBox_SelectedIndexChanged(sender, e);
            // Validate does not recolor; the color changes only when SelectedIndexChanged fires.
            comboBox.ForeColor = (valid == true) ? defaultForeColor : invalidDataColor;
        }
        #endregion

        #region IDisposable Members
        public override void Dispose()
        {
            base.Dispose();
            //restore combobox text color
            comboBox.ForeColor = defaultForeColor;
        }
        #endregion
    }

    public class TextBoxValidatorBase<T> : ControlTextValidatorBase<T> where T : IComparable
    {
        #region Constructors
        public TextBoxValidatorBase(TextBoxBase textBox, IDataField<T> dataField, string invalidValueMessage) :
            base(textBox, dataField, invalidValueMessage)
        { }
        #endregion

        #region IFormControlValidator Members

        public override bool Validate()
        {
            UpdateAndValidateValue();
            if (!valid)
            {
                ((TextBoxBase)control).SelectAll();
                control.Focus();
            }

            return valid;
        }
        #endregion
    }

    public class TextBoxValidatorColor<T> : TextBoxValidatorBase<T> where T : IComparable
    {
        #region Data Members
        Color defaultForeColor;
        Color invalidDataColor;
        #endregion
        #region Constructors
        public TextBoxValidatorColor(TextBoxBase textBox, IDataField<T> dataField, string invalidValueMessage, Color invalidDataColor) :
            base(textBox, dataField, invalidValueMessage)
        {
            defaultForeColor = textBox.ForeColor;
            this.invalidDataColor = invalidDataColor;
        }
        #endregion
        #region Event Handler
        protected override void Control_TextChanged(object sender, EventArgs e)
        {
            base.Control_TextChanged(sender, e);
            // Set after the base handler, including any nested run on reverted text, so the final
            // color matches the final flag.
            control.ForeColor = (valid == true) ? defaultForeColor : invalidDataColor;
        }
        #endregion

        #region IDisposable Members

        public override void Dispose()
        {
            base.Dispose();
            //restore textbox text color
            control.ForeColor = defaultForeColor;
        }
        #endregion
    }
}
