/*
 * Builds a fixed-size about dialog, then puts the app name in the window title and labels.
 */
using System.Drawing;
using System.Windows.Forms;

namespace evberix.Forms
{
    public class AboutForm : Form
    {
        private Label lblAppName;
        private Label lblVersion;
        private Button btnOk;

        public AboutForm(string appName, string version)
        {
            // Must run first: the labels stay null until it creates them.
            InitializeComponent();
            this.Text = "About " + appName;
            lblAppName.Text = appName;
            lblVersion.Text = "Version " + version;
        }

        private void InitializeComponent()
        {
            this.lblAppName = new Label();
            this.lblVersion = new Label();
            this.btnOk = new Button();
            this.SuspendLayout();
            //
            // lblAppName
            //
            this.lblAppName.AutoSize = true;
            this.lblAppName.Font = new Font(this.Font.FontFamily, 12F, FontStyle.Bold);
            this.lblAppName.Location = new Point(20, 20);
            this.lblAppName.Name = "lblAppName";
            this.lblAppName.TabIndex = 0;
            //
            // lblVersion
            //
            this.lblVersion.AutoSize = true;
            this.lblVersion.Location = new Point(20, 55);
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.TabIndex = 1;
            //
            // btnOk
            //
            this.btnOk.DialogResult = DialogResult.OK;
            this.btnOk.Location = new Point(185, 90);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(75, 25);
            this.btnOk.TabIndex = 2;
            this.btnOk.Text = "OK";
            //
            // AboutForm
            //
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(280, 130);
            this.Controls.Add(this.lblAppName);
            this.Controls.Add(this.lblVersion);
            this.Controls.Add(this.btnOk);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AboutForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
