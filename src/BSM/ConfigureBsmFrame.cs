/*
 * Edits a BsmApplicationSettings object in place through a fixed-size dialog. The constructor
 * stores the settings and builds the controls, then InitializeGUI copies the three message flags
 * and two click actions into the checkboxes and drop-down lists. Each list shows the ActionOnClick
 * names, and the selected index is used as the enum value in both directions. Values are written
 * back only when the form closes with DialogResult.OK, which the OK button sets. Any failure
 * during write-back is rethrown as SettingsException.
 */
using System;
using System.Windows.Forms;
using BSM.core;
using BSM.Properties;

namespace BSM {
    public class ConfigureBsmFrame : Form {
        private System.ComponentModel.IContainer components = null;
        private CheckBox chkDisplayJobFinishedMessage;
        private CheckBox chkDisplayErrorMessage;
        private GroupBox grpDisplay;
        private CheckBox chkDisplayMessageOnJobStatusChange;
        private Button btnOK;
        private Button btnCancel;
        private GroupBox grpActionOnClick;
        private ComboBox cmbTrayActionOnClick;
        private ComboBox cmbMainFormActionOnClick;
        private Label lblTray;
        private Label lblMainForm;
        private BsmApplicationSettings settings;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            chkDisplayJobFinishedMessage = new CheckBox();
            chkDisplayErrorMessage = new CheckBox();
            grpDisplay = new GroupBox();
            chkDisplayMessageOnJobStatusChange = new CheckBox();
            btnOK = new Button();
            btnCancel = new Button();
            grpActionOnClick = new GroupBox();
            cmbTrayActionOnClick = new ComboBox();
            cmbMainFormActionOnClick = new ComboBox();
            lblTray = new Label();
            lblMainForm = new Label();
            grpDisplay.SuspendLayout();
            grpActionOnClick.SuspendLayout();
            SuspendLayout();
            // 
            // chkDisplayJobFinishedMessage
            // 
            chkDisplayJobFinishedMessage.AutoSize = true;
            chkDisplayJobFinishedMessage.Location = new System.Drawing.Point(6, 19);
            chkDisplayJobFinishedMessage.Name = "chkDisplayJobFinishedMessage";
            chkDisplayJobFinishedMessage.Size = new System.Drawing.Size(139, 17);
            chkDisplayJobFinishedMessage.TabIndex = 0;
            chkDisplayJobFinishedMessage.Text = "When Job Has &Finished";
            chkDisplayJobFinishedMessage.UseVisualStyleBackColor = true;
            // 
            // chkDisplayErrorMessage
            // 
            chkDisplayErrorMessage.AutoSize = true;
            chkDisplayErrorMessage.Location = new System.Drawing.Point(6, 64);
            chkDisplayErrorMessage.Name = "chkDisplayErrorMessage";
            chkDisplayErrorMessage.Size = new System.Drawing.Size(65, 17);
            chkDisplayErrorMessage.TabIndex = 2;
            chkDisplayErrorMessage.Text = "On &Error";
            chkDisplayErrorMessage.UseVisualStyleBackColor = true;
            // 
            // grpDisplay
            // 
            grpDisplay.Controls.Add(chkDisplayMessageOnJobStatusChange);
            grpDisplay.Controls.Add(chkDisplayErrorMessage);
            grpDisplay.Controls.Add(chkDisplayJobFinishedMessage);
            grpDisplay.Location = new System.Drawing.Point(12, 12);
            grpDisplay.Name = "grpDisplay";
            grpDisplay.Size = new System.Drawing.Size(187, 89);
            grpDisplay.TabIndex = 0;
            grpDisplay.TabStop = false;
            grpDisplay.Text = "Display Message";
            // 
            // chkDisplayMessageOnJobStatusChange
            // 
            chkDisplayMessageOnJobStatusChange.AutoSize = true;
            chkDisplayMessageOnJobStatusChange.Location = new System.Drawing.Point(6, 41);
            chkDisplayMessageOnJobStatusChange.Name = "chkDisplayMessageOnJobStatusChange";
            chkDisplayMessageOnJobStatusChange.Size = new System.Drawing.Size(153, 17);
            chkDisplayMessageOnJobStatusChange.TabIndex = 1;
            chkDisplayMessageOnJobStatusChange.Text = "When Job Changes &Status";
            chkDisplayMessageOnJobStatusChange.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Location = new System.Drawing.Point(27, 194);
            btnOK.Name = "btnOK";
            btnOK.Size = new System.Drawing.Size(68, 28);
            btnOK.TabIndex = 1;
            btnOK.Text = "&OK";
            btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(116, 196);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(68, 28);
            btnCancel.TabIndex = 2;
            btnCancel.Text = "&Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            // 
            // grpActionOnClick
            // 
            grpActionOnClick.Controls.Add(cmbTrayActionOnClick);
            grpActionOnClick.Controls.Add(cmbMainFormActionOnClick);
            grpActionOnClick.Controls.Add(lblTray);
            grpActionOnClick.Controls.Add(lblMainForm);
            grpActionOnClick.Location = new System.Drawing.Point(14, 108);
            grpActionOnClick.Name = "grpActionOnClick";
            grpActionOnClick.Size = new System.Drawing.Size(184, 80);
            grpActionOnClick.TabIndex = 3;
            grpActionOnClick.TabStop = false;
            grpActionOnClick.Text = "Action To Take On Click";
            // 
            // cmbTrayActionOnClick
            // 
            cmbTrayActionOnClick.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbTrayActionOnClick.FormattingEnabled = true;
            cmbTrayActionOnClick.Location = new System.Drawing.Point(68, 47);
            cmbTrayActionOnClick.Name = "cmbTrayActionOnClick";
            cmbTrayActionOnClick.Size = new System.Drawing.Size(104, 21);
            cmbTrayActionOnClick.TabIndex = 3;
            // 
            // cmbMainFormActionOnClick
            // 
            cmbMainFormActionOnClick.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbMainFormActionOnClick.FormattingEnabled = true;
            cmbMainFormActionOnClick.Location = new System.Drawing.Point(68, 20);
            cmbMainFormActionOnClick.Name = "cmbMainFormActionOnClick";
            cmbMainFormActionOnClick.Size = new System.Drawing.Size(104, 21);
            cmbMainFormActionOnClick.TabIndex = 2;
            // 
            // lblTray
            // 
            lblTray.AutoSize = true;
            lblTray.Location = new System.Drawing.Point(9, 49);
            lblTray.Name = "lblTray";
            lblTray.Size = new System.Drawing.Size(28, 13);
            lblTray.TabIndex = 1;
            lblTray.Text = "Tray";
            // 
            // lblMainForm
            // 
            lblMainForm.AutoSize = true;
            lblMainForm.Location = new System.Drawing.Point(10, 25);
            lblMainForm.Name = "lblMainForm";
            lblMainForm.Size = new System.Drawing.Size(56, 13);
            lblMainForm.TabIndex = 0;
            lblMainForm.Text = "Main Form";
            // 
            // ConfigureBsmFrame
            // 
            AcceptButton = btnOK;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(211, 232);
            Controls.Add(grpActionOnClick);
            Controls.Add(btnCancel);
            Controls.Add(btnOK);
            Controls.Add(grpDisplay);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ConfigureBsmFrame";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Configure";
            grpDisplay.ResumeLayout(false);
            grpDisplay.PerformLayout();
            grpActionOnClick.ResumeLayout(false);
            grpActionOnClick.PerformLayout();
            ResumeLayout(false);

        }

        #endregion

        public ConfigureBsmFrame(BsmApplicationSettings settings, FormStartPosition startPosition) {
            // The settings must be stored before InitializeGUI runs, because InitializeGUI reads
            // every value from them.
            this.settings = settings;
            InitializeComponent();
            InitializeGUI(startPosition);
        }

        private void InitializeGUI(FormStartPosition startPosition) {
            chkDisplayJobFinishedMessage.Checked = settings.DisplayMessageOnJobFinished;
            chkDisplayMessageOnJobStatusChange.Checked = settings.DisplayMessageOnJobStatusChanged;
            chkDisplayErrorMessage.Checked = settings.DisplayMessageOnError;
            cmbMainFormActionOnClick.DataSource = Enum.GetNames(typeof(ActionOnClick));
            // The cast assumes ActionOnClick values run 0, 1, 2… in name order, so an index
            // matches a name; a stored value outside that range makes SelectedIndex throw.
            cmbMainFormActionOnClick.SelectedIndex = (int)settings.MainFormActionOnClick;
            cmbTrayActionOnClick.DataSource = Enum.GetNames(typeof(ActionOnClick));
            cmbTrayActionOnClick.SelectedIndex = (int)settings.TrayActionOnClick;
            StartPosition = startPosition;
            // For example, CenterScreen shows the dialog in the taskbar, while CenterParent keeps
            // it hidden.
            ShowInTaskbar = (startPosition == FormStartPosition.CenterScreen);
            this.Icon = Resources.BSM;
            FormClosing += new FormClosingEventHandler(ConfigureBsmFrame_FormClosing);

        }

        private void ConfigureBsmFrame_FormClosing(object sender, FormClosingEventArgs e) {
            // Cancel, Escape and the close box leave DialogResult other than OK, so the settings
            // stay unchanged.
            if (this.DialogResult == DialogResult.OK) {
                try {
                    this.settings.DisplayMessageOnJobFinished = this.chkDisplayJobFinishedMessage.Checked;
                    this.settings.DisplayMessageOnJobStatusChanged = this.chkDisplayMessageOnJobStatusChange.Checked;
                    this.settings.DisplayMessageOnError = this.chkDisplayErrorMessage.Checked;
                    // This reverses the index-to-enum mapping used in InitializeGUI.
                    this.settings.MainFormActionOnClick = (ActionOnClick)this.cmbMainFormActionOnClick.SelectedIndex;
                    this.settings.TrayActionOnClick = (ActionOnClick)this.cmbTrayActionOnClick.SelectedIndex;
                } catch (Exception ex) {
                    // The exception is raised inside the closing handler, so it reaches whoever
                    // closed the form.
                    throw new SettingsException(Resources.ConfigureApplicationErrorMessage, ex);
                }

            }
        }

    }
}
