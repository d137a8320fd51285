namespace evberix.UserControls
{
    partial class ImageMemoryAddressGraphUserControl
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
            this.picMemoryAddressGraphImage = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.picMemoryAddressGraphImage)).BeginInit();
            this.SuspendLayout();
            // 
            // picMemoryAddressGraphImage
            // 
            this.picMemoryAddressGraphImage.BackColor = System.Drawing.Color.White;
            this.picMemoryAddressGraphImage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.picMemoryAddressGraphImage.Location = new System.Drawing.Point(0, 0);
            this.picMemoryAddressGraphImage.Name = "picMemoryAddressGraphImage";
            this.picMemoryAddressGraphImage.Size = new System.Drawing.Size(1024, 1024);
            this.picMemoryAddressGraphImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picMemoryAddressGraphImage.TabIndex = 0;
            this.picMemoryAddressGraphImage.TabStop = false;
            // 
            // ImageMemoryAddressGraphUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.picMemoryAddressGraphImage);
            this.Name = "ImageMemoryAddressGraphUserControl";
            this.Size = new System.Drawing.Size(1024, 1024);
            ((System.ComponentModel.ISupportInitialize)(this.picMemoryAddressGraphImage)).EndInit();
            this.ResumeLayout(false);
        }

        public System.Windows.Forms.PictureBox picMemoryAddressGraphImage;
    }
}
