namespace evberix.UserControls
{
    partial class GeneralSettingsUserControl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.cmbSettingsControl = new System.Windows.Forms.ComboBox();
            this.pnlSettingsControl = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // cmbSettingsControl
            // 
            this.cmbSettingsControl.Dock = System.Windows.Forms.DockStyle.Top;
            this.cmbSettingsControl.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSettingsControl.FormattingEnabled = true;
            this.cmbSettingsControl.Location = new System.Drawing.Point(0, 0);
            this.cmbSettingsControl.Name = "cmbSettingsControl";
            this.cmbSettingsControl.Size = new System.Drawing.Size(500, 20);
            this.cmbSettingsControl.TabIndex = 0;
            this.cmbSettingsControl.SelectionChangeCommitted += new System.EventHandler(this.cmbSettingsControl_SelectionChangeCommitted);
            // 
            // pnlSettingsControl
            // 
            this.pnlSettingsControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlSettingsControl.Location = new System.Drawing.Point(0, 20);
            this.pnlSettingsControl.Margin = new System.Windows.Forms.Padding(3, 10, 3, 3);
            this.pnlSettingsControl.Name = "pnlSettingsControl";
            this.pnlSettingsControl.Size = new System.Drawing.Size(500, 580);
            this.pnlSettingsControl.TabIndex = 1;
            // 
            // GeneralSettingsUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlSettingsControl);
            this.Controls.Add(this.cmbSettingsControl);
            this.Name = "GeneralSettingsUserControl";
            this.Size = new System.Drawing.Size(500, 600);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.ComboBox cmbSettingsControl;
        private System.Windows.Forms.Panel pnlSettingsControl;
    }
}
