/*
 * Presents a modal dialog for editing a copy of a Hudson job's settings, and hands the edited
 * values back only when the dialog closes with OK. The constructor has to run its steps in order:
 * the designer builds the controls, InitializeGUI fills them, InitializeFields wraps each setting
 * in a DataField with its validator, DataBinding pairs each field with its control, and UpdateForm
 * turns the credential boxes on or off. Picking a different authentication method runs UpdateForm
 * again. When OK closes the form, ValidateAll can cancel the close, and the Settings property then
 * copies the field values into the settings copy.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;
using DataBinding;
using DataBinding.Matchers;
using DataBinding.Validators;
using DataBinding.FormControlValidators;
using System.Drawing;

namespace Hudson
{
    /// <summary>
    /// Form capable of modifying a Jenkins/Hudson job settings
    /// </summary>
    internal class ConfigFrame : Form
    {
        //Validators, data binders, and settings
        private List<IFormControlValidator> validators;
        /// <summary>
        /// Holds the user name and password validators, which ValidateAll checks only while an
        /// authentication method other than None is selected.
        /// </summary>
        private List<IFormControlValidator> credentialValidators;

        /// <summary>
        /// Each DataField holds one value being edited, starting from the settings passed to the
        /// constructor, together with its validator; no field gets a matcher.
        /// </summary>
        private DataField<string> urlFeed;
        private DataField<string> urlLaunch;
        private DataField<int> timeout;
        private DataField<HudsonSettings.AuthenticationMethods> authenticationMethod;
        private DataField<string> userName;
        private DataField<string> password;
        private DataField<string> filterPattern;

        /// <summary>
        /// Private copy made in InitializeFields, so edits reach the caller only through the
        /// Settings property.
        /// </summary>
        private HudsonSettings settings;

        //Designer components and controls
        private IContainer components;
        private Label lblUrlFeed;
        private Label lblConnectionTimeOut;
        private Label lblAuthenticationMethod;
        private Label lblUserName;
        private TextBox txtUrlFeed;
        private TextBox txtConnectionTimeout;
        private ComboBox cmbAuthenticationMethod;
        private TextBox txtUserName;
        private Label lblPassword;
        private TextBox txtPassword;
        private Button btnOK;
        private Button btnCancel;
        private Label lblFilter;
        private TextBox txtFilter;
        private Label lblPasswordWarning;
        private ToolTip ttpUrl;
        private Label lblLaunch;
        private TextBox txtLaunch;

        /// <summary>
        /// Initializes a new instance of the ConfigFrame class
        /// </summary>
        /// <param name="title">Title of the job being configured</param>
        /// <param name="settings">The current settings of the Jenkins/Hudson job</param>
        /// <param name="startPosition">Where form is displayed</param>
        public ConfigFrame(string title, HudsonSettings settings, 
            FormStartPosition startPosition)
        {
            //Required for Windows Form Designer support
            InitializeComponent();

            //Setup GUI
            this.InitializeGUI(title, startPosition);

            //Setup data fields and form data binding
            this.InitializeFields(settings);
            // DataBinding needs the DataFields created by InitializeFields, and UpdateForm runs
            // last so the credential boxes match the combo box selection from the start.
            this.DataBinding();
            this.UpdateForm();
        }

        /// <summary>
        /// Must run after InitializeComponent, because it writes to the controls the designer
        /// creates.
        /// </summary>
        private void InitializeGUI(string title, FormStartPosition startPosition)
        {
            //Setup start up information
            this.StartPosition = startPosition;
            // The form shows in the taskbar only when centered on the screen, which
            // HudsonJob.Configure chooses when it has no owner window.
            this.ShowInTaskbar =
                (startPosition == FormStartPosition.CenterScreen);

            //Title bar
            this.Text = Properties.Resources.ConfigFormCaption + ": " + title;

            //Set Window form icon
            this.Icon = Properties.Resources.Hudson_icon;

            //Add event handlers
            this.FormClosing += new FormClosingEventHandler(ConfigFrame_FormClosing);

            //Initialize basic controls
            this.txtUrlFeed.Text = "";
            this.txtLaunch.Text = "";
            this.txtConnectionTimeout.Text = "";
            this.txtUserName.Text = "";
            this.txtPassword.Text = "";
            this.txtFilter.Text = "";

            //Authentication methods
            this.cmbAuthenticationMethod.DataSource = Enum.GetNames(typeof(HudsonSettings.AuthenticationMethods));
        }

        /// <summary>
        /// Builds the settings copy, empties both validator lists and creates one DataField per
        /// setting; the launch URL and authentication method fields get a null validator.
        /// </summary>
        private void InitializeFields(HudsonSettings settings)
        {
            //Create local copy of settings
            this.settings = new HudsonSettings(settings);

            //Initialize validator and data binding lists
            this.validators = new List<IFormControlValidator>();
            this.credentialValidators = new List<IFormControlValidator>();
           
            //Initialize validators for data fields
            IValidator<string> urlFeedValidator = new NoneEmptyStringValidator();
            IValidator<int> timeoutValidator = new NoneNegativeValidator<int>();
            IValidator<HudsonSettings.AuthenticationMethods> authenticationMethodValidator = null;
            IValidator<string> userNameValidator = new NoneEmptyStringValidator();
            IValidator<string> passwordValidator = new NoneEmptyStringValidator();
            IValidator<string> filterPatternValidator = new IsRegexValidator();
            IValidator<string> launchValidator = null;

            //Create data binding fields
            this.urlFeed = new DataField<string>(urlFeedValidator, default(IMatcher<string>), settings.UrlFeed);
            // default(IMatcher<string>) is null, so this passes no matcher.
            this.urlLaunch = new DataField<string>(launchValidator, default(IMatcher<string>), settings.Launch);
            this.timeout = new DataField<int>(timeoutValidator, default(IMatcher<int>), settings.Timeout);
            this.authenticationMethod = new DataField<HudsonSettings.AuthenticationMethods>(authenticationMethodValidator, default(IMatcher<HudsonSettings.AuthenticationMethods>), settings.AuthenticationMethod);
            this.userName = new DataField<string>(userNameValidator, default(IMatcher<string>), settings.UserName);
            this.password = new DataField<string>(passwordValidator, default(IMatcher<string>), settings.Password);
            this.filterPattern = new DataField<string>(filterPatternValidator, default(IMatcher<string>), settings.FilterPattern);
        }

        /// <summary>
        /// Clears both lists first, so calling this again cannot add duplicate validators.
        /// </summary>
        private void DataBinding()
        {
            //Clear lists
            this.validators.Clear();
            this.credentialValidators.Clear();

            //Setup validation for data binding
            IFormControlValidator validator = new TextBoxValidatorColor<string>(this.txtUrlFeed, this.urlFeed, Properties.Resources.InvalidInputUrlFeedMessage, Color.Red);
            // Each validator ties a control to its DataField, an error message and the color red;
            // the order in which validators are added to a list is the order ValidateAll checks
            // them and reports the first error.
            this.validators.Add(validator);
            validator = new TextBoxValidatorColor<string>(this.txtLaunch, this.urlLaunch, Properties.Resources.InvalidInputUrlLaunchMessage, Color.Red);
            this.validators.Add(validator);
            validator = new TextBoxValidatorColor<int>(this.txtConnectionTimeout, this.timeout, Properties.Resources.InvalidInputTimeoutMessage, Color.Red);
            this.validators.Add(validator);
            validator = new ComboBoxIndexValidatorColor<HudsonSettings.AuthenticationMethods>(this.cmbAuthenticationMethod, this.authenticationMethod, Properties.Resources.InvalidInputAuthenticationMethodMessage, Color.Red);
            this.validators.Add(validator);
            validator = new TextBoxValidatorColor<string>(this.txtUserName, this.userName, Properties.Resources.InvalidInputUserNameMessage, Color.Red);
            // User name and password go in a separate list so that empty, disabled credential
            // boxes do not block OK when no authentication is selected.
            this.credentialValidators.Add(validator);
            validator = new TextBoxValidatorColor<string>(this.txtPassword, this.password, Properties.Resources.InvalidInputPasswordMessage, Color.Red);
            this.credentialValidators.Add(validator);
            validator = new TextBoxValidatorColor<string>(this.txtFilter, this.filterPattern, Properties.Resources.InvalidInputFilterPatternMessage, Color.Red);
            this.validators.Add(validator);
        }

        /// <summary>
        /// Turns the user name, password and warning label on or off with the authentication
        /// method; choosing None (index 0) also empties both text boxes.
        /// </summary>
        private void UpdateForm()
        {
            bool authRequired = CredentialsRequired();
            //Update the authentication credentials group with proper visibility
            this.txtUserName.Enabled = authRequired;
            this.txtPassword.Enabled = authRequired;
            this.lblPasswordWarning.Enabled = authRequired;

            if (!authRequired)
            {
                this.txtUserName.Text = "";
                this.txtPassword.Text = "";
            }
        }

        private bool CredentialsRequired()
        {
            // Works because the combo box items come from Enum.GetNames, which lists names in
            // value order, so the index equals the enum value: index 1 (Basic) gives true, index 0
            // (None) gives false, and index -1 (no selection) also gives true.
            return this.cmbAuthenticationMethod.SelectedIndex != (int)HudsonSettings.AuthenticationMethods.None;
        }

        /// <summary>
        /// Wired to the combo box in InitializeComponent.
        /// </summary>
        private void cmbAuthenticationMethod_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.UpdateForm();
        }

        /// <summary>
        /// Gets the settings the Jenkins/Hudson job
        /// </summary>
        public HudsonSettings Settings
        {
            get
            {
                // With any result other than OK, the getter returns the copy made at construction,
                // which still holds the values passed in.
                if (this.DialogResult == DialogResult.OK)
                {
                    //Update settings based upon user input
                    this.settings.UrlFeed = this.urlFeed;
                    // Each assignment depends on a conversion from the DataField to its value
                    // type.
                    this.settings.Launch = this.urlLaunch;
                    this.settings.Timeout = this.timeout;
                    this.settings.AuthenticationMethod = this.authenticationMethod;
                    this.settings.UserName = this.userName;
                    this.settings.Password = this.password;
                    this.settings.FilterPattern = this.filterPattern;

                }

                return this.settings;
            }
        }

        /// <summary>
        /// Returns false at the first validator that fails, after showing that validator's message;
        /// the credential validators run only after every general validator passes, and only when
        /// credentials are required.
        /// </summary>
        private bool ValidateAll()
        {
            foreach (IFormControlValidator val in this.validators)
            {
                if (val.Validate() == false)
                {
                    MessageBox.Show(val.GetLastErrorMessage(),
                        Properties.Resources.InvalidInputCaption);
                    return false;
                }
            }

            //Validate credentials if required
            if (this.CredentialsRequired())
            {
                // Skipped when the authentication method is None, so empty user name and password
                // boxes are accepted then.
                foreach (IFormControlValidator val in this.credentialValidators)
                {
                    if (val.Validate() == false)
                    {
                        MessageBox.Show(val.GetLastErrorMessage(),
                             Properties.Resources.InvalidInputCaption);
                        return false;
                    }
                }
            }

            //All validation has passed 
            return true;
        }

        /// <summary>
        /// btnOK sets DialogResult to OK, so only OK triggers validation; closing with Cancel or
        /// the window's close button skips it.
        /// </summary>
        private void ConfigFrame_FormClosing(object sender, FormClosingEventArgs e)
        {
            //Only validate changes if changes to be saved
            if (this.DialogResult == DialogResult.OK)
            {
                // Setting Cancel keeps the dialog open, so the user can correct the value named in
                // the message box.
                e.Cancel = !this.ValidateAll();
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components holds the tooltip; it is disposed only when disposing is true.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.lblUrlFeed = new Label();
            this.lblConnectionTimeOut = new Label();
            this.lblAuthenticationMethod = new Label();
            this.lblUserName = new Label();
            this.txtUrlFeed = new TextBox();
            this.txtConnectionTimeout = new TextBox();
            this.cmbAuthenticationMethod = new ComboBox();
            this.txtUserName = new TextBox();
            this.lblPassword = new Label();
            this.txtPassword = new TextBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.lblFilter = new Label();
            this.txtFilter = new TextBox();
            this.lblPasswordWarning = new Label();
            this.ttpUrl = new ToolTip(this.components);
            this.lblLaunch = new Label();
            this.txtLaunch = new TextBox();
            this.SuspendLayout();
            // 
            // lblUrlFeed
            // 
            this.lblUrlFeed.AutoSize = true;
            this.lblUrlFeed.Location = new Point(12, 15);
            this.lblUrlFeed.Name = "lblUrlFeed";
            this.lblUrlFeed.Size = new Size(85, 13);
            this.lblUrlFeed.TabIndex = 0;
            this.lblUrlFeed.Text = "RSS/Atom Feed";
            this.ttpUrl.SetToolTip(this.lblUrlFeed, "Url to the RSS/Atom feed for the Hudson job being monitored");
            // 
            // lblConnectionTimeOut
            // 
            this.lblConnectionTimeOut.AutoSize = true;
            this.lblConnectionTimeOut.Location = new Point(12, 67);
            this.lblConnectionTimeOut.Name = "lblConnectionTimeOut";
            this.lblConnectionTimeOut.Size = new Size(124, 13);
            this.lblConnectionTimeOut.TabIndex = 4;
            this.lblConnectionTimeOut.Text = "Connection Timeout (ms)";
            // 
            // lblAuthenticationMethod
            // 
            this.lblAuthenticationMethod.AutoSize = true;
            this.lblAuthenticationMethod.Location = new Point(12, 96);
            this.lblAuthenticationMethod.Name = "lblAuthenticationMethod";
            this.lblAuthenticationMethod.Size = new Size(114, 13);
            this.lblAuthenticationMethod.TabIndex = 6;
            this.lblAuthenticationMethod.Text = "Authentication Method";
            // 
            // lblUserName
            // 
            this.lblUserName.AutoSize = true;
            this.lblUserName.Location = new Point(12, 122);
            this.lblUserName.Name = "lblUserName";
            this.lblUserName.Size = new Size(60, 13);
            this.lblUserName.TabIndex = 8;
            this.lblUserName.Text = "User Name";
            // 
            // txtUrlFeed
            // 
            this.txtUrlFeed.Location = new Point(98, 12);
            this.txtUrlFeed.Name = "txtUrlFeed";
            this.txtUrlFeed.Size = new Size(214, 20);
            this.txtUrlFeed.TabIndex = 1;
            // 
            // txtConnectionTimeout
            // 
            this.txtConnectionTimeout.Location = new Point(186, 64);
            this.txtConnectionTimeout.Name = "txtConnectionTimeout";
            this.txtConnectionTimeout.Size = new Size(126, 20);
            this.txtConnectionTimeout.TabIndex = 5;
            // 
            // cmbAuthenticationMethod
            // 
            this.cmbAuthenticationMethod.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbAuthenticationMethod.FormattingEnabled = true;
            this.cmbAuthenticationMethod.Location = new Point(186, 90);
            this.cmbAuthenticationMethod.Name = "cmbAuthenticationMethod";
            this.cmbAuthenticationMethod.Size = new Size(126, 21);
            this.cmbAuthenticationMethod.TabIndex = 7;
            this.cmbAuthenticationMethod.SelectedIndexChanged += new EventHandler(this.cmbAuthenticationMethod_SelectedIndexChanged);
            // 
            // txtUserName
            // 
            this.txtUserName.Location = new Point(186, 117);
            this.txtUserName.Name = "txtUserName";
            this.txtUserName.Size = new Size(126, 20);
            this.txtUserName.TabIndex = 9;
            // 
            // lblPassword
            // 
            this.lblPassword.AutoSize = true;
            this.lblPassword.Location = new Point(12, 145);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new Size(53, 13);
            this.lblPassword.TabIndex = 10;
            this.lblPassword.Text = "Password";
            // 
            // txtPassword
            // 
            this.txtPassword.Location = new Point(186, 143);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.Size = new Size(126, 20);
            this.txtPassword.TabIndex = 11;
            this.txtPassword.UseSystemPasswordChar = true;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(86, 211);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(68, 28);
            this.btnOK.TabIndex = 15;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(166, 211);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(68, 28);
            this.btnCancel.TabIndex = 16;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // lblFilter
            // 
            this.lblFilter.AutoSize = true;
            this.lblFilter.Location = new Point(12, 188);
            this.lblFilter.Name = "lblFilter";
            this.lblFilter.Size = new Size(64, 13);
            this.lblFilter.TabIndex = 13;
            this.lblFilter.Text = "Filter (regex)";
            // 
            // txtFilter
            // 
            this.txtFilter.Location = new Point(186, 185);
            this.txtFilter.Name = "txtFilter";
            this.txtFilter.Size = new Size(126, 20);
            this.txtFilter.TabIndex = 14;
            // 
            // lblPasswordWarning
            // 
            this.lblPasswordWarning.AutoSize = true;
            this.lblPasswordWarning.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lblPasswordWarning.ForeColor = Color.DarkRed;
            this.lblPasswordWarning.Location = new Point(12, 166);
            this.lblPasswordWarning.Name = "lblPasswordWarning";
            this.lblPasswordWarning.Size = new Size(243, 13);
            this.lblPasswordWarning.TabIndex = 12;
            this.lblPasswordWarning.Text = "Warning! Password is stored in clear text.";
            // 
            // lblLaunch
            // 
            this.lblLaunch.AutoSize = true;
            this.lblLaunch.Location = new Point(12, 41);
            this.lblLaunch.Name = "lblLaunch";
            this.lblLaunch.Size = new Size(59, 13);
            this.lblLaunch.TabIndex = 2;
            this.lblLaunch.Text = "Application";
            this.ttpUrl.SetToolTip(this.lblLaunch, "Url to the website or file to launch as Monitored Application");
            // 
            // txtLaunch
            // 
            this.txtLaunch.Location = new Point(98, 38);
            this.txtLaunch.Name = "txtLaunch";
            this.txtLaunch.Size = new Size(214, 20);
            this.txtLaunch.TabIndex = 3;
            // 
            // ConfigFrame
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(322, 245);
            this.Controls.Add(this.lblLaunch);
            this.Controls.Add(this.lblPasswordWarning);
            this.Controls.Add(this.txtFilter);
            this.Controls.Add(this.lblFilter);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.lblPassword);
            this.Controls.Add(this.txtUserName);
            this.Controls.Add(this.cmbAuthenticationMethod);
            this.Controls.Add(this.txtConnectionTimeout);
            this.Controls.Add(this.txtLaunch);
            this.Controls.Add(this.txtUrlFeed);
            this.Controls.Add(this.lblUserName);
            this.Controls.Add(this.lblAuthenticationMethod);
            this.Controls.Add(this.lblConnectionTimeOut);
            this.Controls.Add(this.lblUrlFeed);
            this.FormBorderStyle = FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConfigFrame";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Configure";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
