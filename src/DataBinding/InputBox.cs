/*
 * Shows a modal dialog that edits one data field through a text box bound by TextBoxValidatorBase.
 * The validator subscribes to the field's Changed before the dialog's own handler. So on each
 * field change the text box is refreshed first, and then the dialog revalidates and updates its
 * error icon. Closing with OK validates once more and cancels the close on failure, while closing
 * any other way skips validation.
 */
using System.Windows.Forms;
using DataBinding.FormControlValidators;
using System;

namespace DataBinding
{
    public partial class InputBox<T> : Form where T:IComparable
    {
        /// <summary>
        /// Holds the most recently shown dialog; Show assigns it.
        /// </summary>
        private static Form form = null;

        private DataBinding.FormControlValidators.IFormControlValidator validator;
        private IDataField<T> field;

        public InputBox(IDataField<T> field, string invalidValueMessage, string caption, string prompt)
        {
            InitializeComponent();
            this.Text = caption;
            lblPrompt.Text = prompt;
            this.field = field;
            validator = new TextBoxValidatorBase<T>(txtValue, field, invalidValueMessage);
            field.Changed += new DataFieldChangedEventHandler<T>(Field_ValueChanged);
            this.FormClosing += new FormClosingEventHandler(InputBox_FormClosing);
        }

        public static DialogResult Show(IDataField<T> field, string invalidValueMessage, string caption, string prompt)
        {
            // The using block disposes the dialog after it closes, which also unbinds the
            // validator from the field.
            using (InputBox<T>.form = new InputBox<T>(field, invalidValueMessage, caption, prompt))
            {
                return InputBox<T>.form.ShowDialog();
            }
        }

        private void Field_ValueChanged(object sender, DataChangedEventArgs<T> args)
        {
            // GetLastErrorMessage is read only on failure, because it clears the flag it reports.
            if (validator.Validate() == false)
                erpInvalidValue.SetError(txtValue, validator.GetLastErrorMessage());
            else
                erpInvalidValue.Clear();
        }

        private void InputBox_FormClosing(object sender, FormClosingEventArgs e)
        {
            // DialogResult is OK only when the OK button, which is also the AcceptButton, closed
            // the form, so Cancel and the close box skip validation.
            if (DialogResult == DialogResult.OK)
                if (validator.Validate() == false)
                {
                    // The message is shown once and the close is cancelled, which keeps the dialog
                    // open for correction.
                    MessageBox.Show(validator.GetLastErrorMessage());
                    e.Cancel = true;
                }
        }
    }

    partial class InputBox<T>
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing)
            {
                // The field outlives the dialog, so its handlers are removed with the dialog.
                field.Changed -= new DataFieldChangedEventHandler<T>(Field_ValueChanged);
                validator.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
                this.components = new System.ComponentModel.Container();
                this.btnOK = new System.Windows.Forms.Button();
                this.btnCancel = new System.Windows.Forms.Button();
                this.lblPrompt = new System.Windows.Forms.Label();
                this.txtValue = new System.Windows.Forms.TextBox();
                this.erpInvalidValue = new System.Windows.Forms.ErrorProvider(this.components);
                ((System.ComponentModel.ISupportInitialize)(this.erpInvalidValue)).BeginInit();
                this.SuspendLayout();
                // 
                // btnOK
                // 
                this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
                this.btnOK.Location = new System.Drawing.Point(168, 49);
                this.btnOK.Name = "btnOK";
                this.btnOK.Size = new System.Drawing.Size(68, 28);
                this.btnOK.TabIndex = 0;
                this.btnOK.Text = "&OK";
                this.btnOK.UseVisualStyleBackColor = true;
                // 
                // btnCancel
                // 
                this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                this.btnCancel.Location = new System.Drawing.Point(242, 49);
                this.btnCancel.Name = "btnCancel";
                this.btnCancel.Size = new System.Drawing.Size(68, 28);
                this.btnCancel.TabIndex = 1;
                this.btnCancel.Text = "&Cancel";
                this.btnCancel.UseVisualStyleBackColor = true;
                // 
                // lblPrompt
                // 
                this.lblPrompt.AutoSize = true;
                this.lblPrompt.Location = new System.Drawing.Point(10, 8);
                this.lblPrompt.Name = "lblPrompt";
                this.lblPrompt.Size = new System.Drawing.Size(40, 13);
                this.lblPrompt.TabIndex = 2;
                this.lblPrompt.Text = "Prompt";
                // 
                // txtValue
                // 
                this.txtValue.Location = new System.Drawing.Point(13, 23);
                this.txtValue.Name = "txtValue";
                this.txtValue.Size = new System.Drawing.Size(294, 20);
                this.txtValue.TabIndex = 3;
                // 
                // erpInvalidValue
                // 
                this.erpInvalidValue.ContainerControl = this;
                // 
                // InputBox
                // 
                this.AcceptButton = this.btnOK;
                this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
                this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
                this.CancelButton = this.btnCancel;
                this.ClientSize = new System.Drawing.Size(330, 86);
                this.Controls.Add(this.txtValue);
                this.Controls.Add(this.lblPrompt);
                this.Controls.Add(this.btnCancel);
                this.Controls.Add(this.btnOK);
                this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
                this.MaximizeBox = false;
                this.MinimizeBox = false;
                this.Name = "InputBox";
                this.ShowInTaskbar = false;
                this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
                this.Text = "Title";
                ((System.ComponentModel.ISupportInitialize)(this.erpInvalidValue)).EndInit();
                this.ResumeLayout(false);
                this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label lblPrompt;
        private System.Windows.Forms.TextBox txtValue;
        private System.Windows.Forms.ErrorProvider erpInvalidValue;
    }
}
