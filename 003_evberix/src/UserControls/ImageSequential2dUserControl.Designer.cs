namespace evberix.UserControls
{
    partial class ImageSequential2dUserControl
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
            this.picSequential2dImage = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.picSequential2dImage)).BeginInit();
            this.SuspendLayout();
            // 
            // picSequential2dImage
            // 
            this.picSequential2dImage.BackColor = System.Drawing.Color.White;
            this.picSequential2dImage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.picSequential2dImage.Location = new System.Drawing.Point(0, 0);
            this.picSequential2dImage.Name = "picSequential2dImage";
            this.picSequential2dImage.Size = new System.Drawing.Size(1024, 1024);
            this.picSequential2dImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picSequential2dImage.TabIndex = 0;
            this.picSequential2dImage.TabStop = false;
            // 
            // ImageSequential2dUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.picSequential2dImage);
            this.Name = "ImageSequential2dUserControl";
            this.Size = new System.Drawing.Size(1024, 1024);
            ((System.ComponentModel.ISupportInitialize)(this.picSequential2dImage)).EndInit();
            this.ResumeLayout(false);
        }

        public System.Windows.Forms.PictureBox picSequential2dImage;
    }
}
