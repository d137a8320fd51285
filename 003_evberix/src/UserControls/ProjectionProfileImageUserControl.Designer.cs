namespace evberix.UserControls
{
    partial class ProjectionProfileImageUserControl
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
            this.tlpProjProf = new System.Windows.Forms.TableLayoutPanel();
            this.picProjY = new System.Windows.Forms.PictureBox();
            this.picProjX = new System.Windows.Forms.PictureBox();
            this.mas = new evberix.UserControls.MemoryAddressSlider();
            this.tlpProjProf.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picProjY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picProjX)).BeginInit();
            this.SuspendLayout();
            // 
            // tlpProjProf
            // 
            this.tlpProjProf.BackColor = System.Drawing.Color.White;
            this.tlpProjProf.ColumnCount = 1;
            this.tlpProjProf.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpProjProf.Controls.Add(this.picProjY, 0, 2);
            this.tlpProjProf.Controls.Add(this.picProjX, 0, 1);
            this.tlpProjProf.Controls.Add(this.mas, 0, 0);
            this.tlpProjProf.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpProjProf.Location = new System.Drawing.Point(0, 0);
            this.tlpProjProf.Name = "tlpProjProf";
            this.tlpProjProf.RowCount = 3;
            this.tlpProjProf.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.tlpProjProf.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpProjProf.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpProjProf.Size = new System.Drawing.Size(1024, 1024);
            this.tlpProjProf.TabIndex = 0;
            // 
            // picProjY
            // 
            this.picProjY.Dock = System.Windows.Forms.DockStyle.Fill;
            this.picProjY.Location = new System.Drawing.Point(3, 540);
            this.picProjY.Name = "picProjY";
            this.picProjY.Size = new System.Drawing.Size(1018, 481);
            this.picProjY.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picProjY.TabIndex = 2;
            this.picProjY.TabStop = false;
            // 
            // picProjX
            // 
            this.picProjX.Dock = System.Windows.Forms.DockStyle.Fill;
            this.picProjX.Location = new System.Drawing.Point(3, 53);
            this.picProjX.Name = "picProjX";
            this.picProjX.Size = new System.Drawing.Size(1018, 481);
            this.picProjX.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picProjX.TabIndex = 1;
            this.picProjX.TabStop = false;
            // 
            // mas
            // 
            this.mas.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.mas.LastLabelText = "Sum";
            this.mas.Location = new System.Drawing.Point(325, 3);
            this.mas.Maximum = 8;
            this.mas.Minimum = 0;
            this.mas.Name = "mas";
            this.mas.Size = new System.Drawing.Size(373, 44);
            this.mas.TabIndex = 3;
            this.mas.Value = 0;
            this.mas.ValueChanged += new System.EventHandler(this.mas_ValueChanged);
            // 
            // ProjectionProfileImageUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tlpProjProf);
            this.Name = "ProjectionProfileImageUserControl";
            this.Size = new System.Drawing.Size(1024, 1024);
            this.tlpProjProf.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picProjY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picProjX)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TableLayoutPanel tlpProjProf;
        public System.Windows.Forms.PictureBox picProjY;
        public System.Windows.Forms.PictureBox picProjX;
        private MemoryAddressSlider mas;
    }
}
