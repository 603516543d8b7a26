/*
 * Builds a fixed-size About dialog with an icon, a bold description and the About text; OK is both
 * accept and cancel button and closes it through DialogResult.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BSM.Properties;

namespace BSM {
    /// <summary>
    /// The About dialog opened from the tray menu: the application icon, its description and the
    /// About text with the version, each &lt;br&gt; shown as a line break.
    /// </summary>
    public class AboutBSM : Form {
        private PictureBox picIcon;
        private Label lblDescription;
        private Label lblAbout;
        private Button btnOK;

        public AboutBSM() {
            InitializeComponent();
            lblDescription.Text = Resources.AppDescriptionInAbout;
            // Existing CR and LF are stripped first, so only the <br> markers break lines in the
            // label.
            lblAbout.Text = string.Format(Resources.About, Resources.Version).Replace("\r", "").Replace("\n", "").Replace("<br>", Environment.NewLine);
        }

        private void InitializeComponent() {
            picIcon = new PictureBox();
            lblDescription = new Label();
            lblAbout = new Label();
            btnOK = new Button();
            SuspendLayout();
            // 
            // picIcon
            // 
            picIcon.Image = Resources.BSM.ToBitmap();
            picIcon.Location = new Point(12, 12);
            picIcon.Name = "picIcon";
            picIcon.Size = new Size(32, 32);
            picIcon.SizeMode = PictureBoxSizeMode.CenterImage;
            // 
            // lblDescription
            // 
            lblDescription.AutoSize = true;
            lblDescription.Font = new Font(Font, FontStyle.Bold);
            lblDescription.Location = new Point(56, 20);
            lblDescription.Name = "lblDescription";
            // 
            // lblAbout
            // 
            lblAbout.Location = new Point(12, 56);
            lblAbout.Size = new Size(460, 236);
            lblAbout.Name = "lblAbout";
            // 
            // btnOK
            // 
            btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Location = new Point(404, 300);
            btnOK.Name = "btnOK";
            btnOK.Size = new Size(68, 28);
            btnOK.TabIndex = 0;
            btnOK.Text = "&OK";
            btnOK.UseVisualStyleBackColor = true;
            // 
            // AboutBSM
            // 
            AcceptButton = btnOK;
            CancelButton = btnOK;
            ClientSize = new Size(484, 340);
            Controls.Add(picIcon);
            Controls.Add(lblDescription);
            Controls.Add(lblAbout);
            Controls.Add(btnOK);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Icon = Resources.BSM;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "AboutBSM";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "About " + Application.ProductName;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
