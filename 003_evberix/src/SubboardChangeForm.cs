/*
 * Builds a fixed-size dialog whose label names both sub-boards; Enter or the OK button closes it
 * with DialogResult.OK.
 */
using System.Drawing;
using System.Windows.Forms;

namespace evberix
{
    /// <summary>
    /// Tells the user, before the restart, that the connected sub-board replaces the configured
    /// one.
    /// </summary>
    public class SubboardChangeForm : Form
    {
        private Label lblMessage;
        private Button btnOk;

        public SubboardChangeForm(string currentName, string connectedName)
        {
            InitializeComponent();
            // The label has a fixed 360x70 size and no AutoSize, so this two-paragraph text wraps
            // inside that box.
            lblMessage.Text = $"The connected sub-board ({connectedName}) differs from the configured sub-board ({currentName})."
                + $"\n\nThe program restarts with {connectedName}.";
        }

        private void InitializeComponent()
        {
            this.lblMessage = new Label();
            this.btnOk = new Button();
            this.SuspendLayout();
            //
            // lblMessage
            //
            this.lblMessage.Location = new Point(20, 20);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new Size(360, 70);
            this.lblMessage.TabIndex = 0;
            //
            // btnOk
            //
            this.btnOk.DialogResult = DialogResult.OK;
            this.btnOk.Location = new Point(305, 100);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(75, 25);
            this.btnOk.TabIndex = 1;
            this.btnOk.Text = "OK";
            //
            // SubboardChangeForm
            //
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(400, 140);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.btnOk);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SubboardChangeForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Sub-board Changed";
            this.ResumeLayout(false);
        }
    }
}
