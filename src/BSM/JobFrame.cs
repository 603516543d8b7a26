/*
 * Modal dialog that collects a new job's type, title, run interval and tray flag. The constructor
 * builds the controls, fills them, then pairs each input with a DataField and a form-control
 * validator. The public properties read the DataFields rather than the controls, except
 * DisplayInTray. Validation runs only when the dialog is closing with an OK result, and a failure
 * cancels the close so the user can correct the input.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using DataBinding;
using DataBinding.Matchers;
using DataBinding.Validators;
using DataBinding.FormControlValidators;

// For Graphical Language constants
using BSM.Properties;

#endregion

namespace BSM
{
    /// <summary>
    /// Represents the frame which is used for entering a new job
    /// </summary>
    public partial class JobFrame : Form
    {
        #region Fields

        /// <summary>
        /// ValidateAll checks these in the order they were added: job type, title, then run
        /// interval.
        /// </summary>
        private List<IFormControlValidator> validators;

        /// <summary>
        /// Values behind JobType, Title and RunInterval; each is created in DataBinding with a
        /// validator and the value passed as its third argument.
        /// </summary>
        private DataField<string> jobType;
        private DataField<string> title;
        private DataField<int> runInterval;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="JobFrame"/> class.
        /// </summary>
        /// <param name="jobTypes">The job types.</param>
        public JobFrame(string[] jobTypes, string[] invalidJobTitles, bool displayInTray)
        {
            // Guards InitializeGUI, which selects index 0 and would fail on an empty list; a null
            // array fails here with NullReferenceException instead.
            if (jobTypes.Length == 0)
                throw new ArgumentException("jobTypes must have at least one type");

            // Order matters. The controls must exist before InitializeGUI fills them, and the list
            // must exist before DataBinding adds to it. DataBinding also reads the combo text,
            // which is only set after the first type has been selected.
            this.InitializeComponent();
            this.InitializeGUI(jobTypes, displayInTray);
            this.validators = new List<IFormControlValidator>();
            this.DataBinding(invalidJobTitles);
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Gets the job type selected.
        /// </summary>
        /// <value>The job type selected.</value>
        public string JobType
        {
            get { return jobType.Value; }
        }

        /// <summary>
        /// Gets the title.
        /// </summary>
        /// <value>The title.</value>
        public string Title
        {
            get { return title.Value; }
        }

        /// <summary>
        /// Gets the value used for run interval.
        /// </summary>
        /// <value>The run interval.</value>
        public int RunInterval
        {
            get { return runInterval.Value; }
        }

        /// <summary>
        /// Gets a value indicating whether [display in tray].
        /// </summary>
        /// <value><c>true</c> if [display in tray]; otherwise, <c>false</c>.</value>
        public bool DisplayInTray
        {
            // Read from the control directly; this option has no DataField or validator.
            get { return chkDisplayInTray.Checked; }
        }

        #endregion

        #region "Private Operations"

        /// <summary>
        /// Initializes the GUI.
        /// </summary>
        /// <param name="jobTypes">The job types.</param>
        /// <param name="displayInTray">if set to <c>true</c> [display in tray].</param>
        private void InitializeGUI(string[] jobTypes, bool displayInTray)
        {
            // Hooks the close so that an OK close can be vetoed by ValidateAll.
            this.FormClosing += new FormClosingEventHandler(JobFrame_FormClosing);

            this.cmbJobTypes.DataSource = jobTypes;
            // Selecting the first type sets cmbJobTypes.Text before DataBinding captures it.
            this.cmbJobTypes.SelectedIndex = 0;
            this.txtJobTitle.Text = "";
            this.txtRunInterval.Text = "";

            // When the caller passes false the box is unchecked and disabled, so DisplayInTray
            // stays false; when true it starts checked but the user can clear it.
            this.chkDisplayInTray.Checked = displayInTray;
            this.chkDisplayInTray.Enabled = displayInTray;
        }

        /// <summary>
        /// Databindings the specified invalid job titles.
        /// </summary>
        /// <param name="invalidJobTitles">The invalid job titles.</param>
        private void DataBinding(string[] invalidJobTitles)
        {
            // Takes the text of the first type; with DropDownList style the user can only pick
            // among the supplied strings.
            this.jobType = new DataField<string>(
                new NoneEmptyStringValidator(),
                null,
                cmbJobTypes.Text
                );

            // The title validator receives the caller's titles to reject, and the field is given
            // the DefaultJobName resource rather than the text box contents, which InitializeGUI
            // emptied.
            this.title = new DataField<string>(
                new JobTitleValidator(invalidJobTitles),
                null,
                Resources.DefaultJobName
                );

            // Bound as an int and given Settings.Default.DefaultRunInterval; the label shows the
            // unit is seconds.
            this.runInterval = new DataField<int>(
                new NoneNegativeValidator<int>(),
                null,
                Settings.Default.DefaultRunInterval
                );

            // job type validator
            IFormControlValidator validator =
                new ComboBoxValidatorBase<string>(
                    cmbJobTypes,
                    jobType,
                    Resources.InvalidInputJobType
                    );
            // Each validator ties one control to its DataField and an error text; ValidateAll
            // shows that text when the check fails.
            this.validators.Add(validator);

            // job title validator
            validator =
                new TextBoxValidatorColor<string>(
                    txtJobTitle,
                    title,
                    Resources.InvalidInputJobTitle,
                    Color.Red
                    );
            this.validators.Add(validator);

            // Same red-colour text box validator as the title, here typed over the int field.
            validator =
                new TextBoxValidatorColor<int>(
                    this.txtRunInterval,
                    this.runInterval,
                    Resources.InvalidInputJobRunInterval,
                    Color.Red
                    );
            this.validators.Add(validator);
        }

        /// <summary>
        /// Validates all.
        /// </summary>
        /// <returns></returns>
        private bool ValidateAll()
        {
            // Stops at the first failing validator and shows only its message, so later inputs are
            // not checked until the earlier one passes.
            foreach (IFormControlValidator formControl in validators)
            {
                if (!formControl.Validate())
                {
                    MessageBox.Show(formControl.GetLastErrorMessage(), Resources.InvalidInputCaption);
                    return false;
                }
            }

            return true;
        }

        #endregion

        #region Control events

        /// <summary>
        /// Handles the FormClosing event of the JobFrame control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.FormClosingEventArgs"/> instance containing the event data.</param>
        private void JobFrame_FormClosing(object sender, FormClosingEventArgs e)
        {
            // DialogResult is OK when btnOK, which is also the AcceptButton, closed the form;
            // Cancel, Escape and closes with any other result skip validation.
            if (this.DialogResult == DialogResult.OK)
            {
                // Cancelling the close keeps the dialog open with the entered values so the user
                // can correct the field named in the message.
                e.Cancel = !this.ValidateAll();
            }
        }

        #endregion

        #region GUI initialization

        /// <summary>
        /// Releases the designer component container if one exists, then lets the base form dispose
        /// its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private IContainer components;

        /// <summary>
        /// InitializeComponent creates and lays out these controls; the rest of the class fills,
        /// binds and reads them.
        /// </summary>
        private ComboBox cmbJobTypes;
        private TextBox txtJobTitle;
        private Label lblJobType;
        private Label lblTitle;
        private Button btnOK;
        private Button btnCancel;
        private Label lblRunInterval;
        private TextBox txtRunInterval;
        private CheckBox chkDisplayInTray;

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.cmbJobTypes = new ComboBox();
            this.txtJobTitle = new TextBox();
            this.lblJobType = new Label();
            this.lblTitle = new Label();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.lblRunInterval = new Label();
            this.txtRunInterval = new TextBox();
            this.chkDisplayInTray = new CheckBox();
            this.SuspendLayout();
            // 
            // cmbJobTypes
            // 
            this.cmbJobTypes.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbJobTypes.FormattingEnabled = true;
            this.cmbJobTypes.Location = new Point(61, 11);
            this.cmbJobTypes.Name = "cmbJobTypes";
            this.cmbJobTypes.Size = new Size(133, 21);
            this.cmbJobTypes.TabIndex = 1;
            // 
            // txtJobTitle
            // 
            this.txtJobTitle.Location = new Point(61, 37);
            this.txtJobTitle.Name = "txtJobTitle";
            this.txtJobTitle.Size = new Size(133, 20);
            this.txtJobTitle.TabIndex = 3;
            // 
            // lblJobType
            // 
            this.lblJobType.AutoSize = true;
            this.lblJobType.Location = new Point(8, 14);
            this.lblJobType.Name = "lblJobType";
            this.lblJobType.Size = new Size(47, 13);
            this.lblJobType.TabIndex = 0;
            this.lblJobType.Text = "Job type";
            // 
            // lblTitle
            // 
            this.lblTitle.AutoSize = true;
            this.lblTitle.Location = new Point(8, 40);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new Size(27, 13);
            this.lblTitle.TabIndex = 2;
            this.lblTitle.Text = "Title";
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(24, 112);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(68, 28);
            this.btnOK.TabIndex = 7;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(111, 112);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(68, 28);
            this.btnCancel.TabIndex = 8;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // lblRunInterval
            // 
            this.lblRunInterval.AutoSize = true;
            this.lblRunInterval.Location = new Point(8, 66);
            this.lblRunInterval.Name = "lblRunInterval";
            this.lblRunInterval.Size = new Size(113, 13);
            this.lblRunInterval.TabIndex = 4;
            this.lblRunInterval.Text = "Run interval (seconds)";
            // 
            // txtRunInterval
            // 
            this.txtRunInterval.Location = new Point(128, 63);
            this.txtRunInterval.Name = "txtRunInterval";
            this.txtRunInterval.Size = new Size(66, 20);
            this.txtRunInterval.TabIndex = 5;
            // 
            // chkDisplayInTray
            // 
            this.chkDisplayInTray.AutoSize = true;
            this.chkDisplayInTray.Location = new Point(50, 89);
            this.chkDisplayInTray.Name = "chkDisplayInTray";
            this.chkDisplayInTray.Size = new Size(91, 17);
            this.chkDisplayInTray.TabIndex = 6;
            this.chkDisplayInTray.Text = "Display in tray";
            this.chkDisplayInTray.UseVisualStyleBackColor = true;
            // 
            // JobFrame
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(201, 150);
            this.Controls.Add(this.chkDisplayInTray);
            this.Controls.Add(this.txtRunInterval);
            this.Controls.Add(this.lblRunInterval);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.lblJobType);
            this.Controls.Add(this.txtJobTitle);
            this.Controls.Add(this.cmbJobTypes);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "JobFrame";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "New Job";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
