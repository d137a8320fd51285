namespace evberix.UserControls
{
    partial class Histogram1dImageUserControl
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.picHistImage = new System.Windows.Forms.PictureBox();
            this.tlpMain = new System.Windows.Forms.TableLayoutPanel();
            this.mas = new MemoryAddressSlider();
            ((System.ComponentModel.ISupportInitialize)(this.picHistImage)).BeginInit();
            this.tlpMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // picHistImage
            // 
            this.picHistImage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.picHistImage.Location = new System.Drawing.Point(3, 53);
            this.picHistImage.Name = "picHistImage";
            this.picHistImage.Size = new System.Drawing.Size(1018, 968);
            this.picHistImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picHistImage.TabIndex = 0;
            this.picHistImage.TabStop = false;
            // 
            // tlpMain
            // 
            this.tlpMain.BackColor = System.Drawing.Color.White;
            this.tlpMain.ColumnCount = 1;
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpMain.Controls.Add(this.picHistImage, 0, 1);
            this.tlpMain.Controls.Add(this.mas, 0, 0);
            this.tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpMain.Location = new System.Drawing.Point(0, 0);
            this.tlpMain.Name = "tlpMain";
            this.tlpMain.RowCount = 2;
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpMain.Size = new System.Drawing.Size(1024, 1024);
            this.tlpMain.TabIndex = 1;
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
            this.mas.TabIndex = 1;
            this.mas.Value = 0;
            this.mas.ValueChanged += new System.EventHandler(this.mas_ValueChanged);
            // 
            // Histogram1dImageUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tlpMain);
            this.Name = "Histogram1dImageUserControl";
            this.Size = new System.Drawing.Size(1024, 1024);
            ((System.ComponentModel.ISupportInitialize)(this.picHistImage)).EndInit();
            this.tlpMain.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        public System.Windows.Forms.PictureBox picHistImage;
        private System.Windows.Forms.TableLayoutPanel tlpMain;
        private MemoryAddressSlider mas;
    }
}
