namespace evberix.UserControls
{
    partial class SubBoardParametersUserControl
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
            this.components = new System.ComponentModel.Container();
            this.grpIntpixParam = new System.Windows.Forms.GroupBox();
            this.tlpSubBoardParamContents = new System.Windows.Forms.TableLayoutPanel();
            this.bnsSubBoardSetting = new System.Windows.Forms.BindingSource(this.components);
            this.grpIntpixParam.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bnsSubBoardSetting)).BeginInit();
            this.SuspendLayout();
            // 
            // grpIntpixParam
            // 
            this.grpIntpixParam.Controls.Add(this.tlpSubBoardParamContents);
            this.grpIntpixParam.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpIntpixParam.Location = new System.Drawing.Point(0, 0);
            this.grpIntpixParam.Name = "grpIntpixParam";
            this.grpIntpixParam.Size = new System.Drawing.Size(500, 600);
            this.grpIntpixParam.TabIndex = 0;
            this.grpIntpixParam.TabStop = false;
            // 
            // tlpSubBoardParamContents
            // 
            this.tlpSubBoardParamContents.ColumnCount = 2;
            this.tlpSubBoardParamContents.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 150F));
            this.tlpSubBoardParamContents.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpSubBoardParamContents.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpSubBoardParamContents.Location = new System.Drawing.Point(3, 15);
            this.tlpSubBoardParamContents.Name = "tlpSubBoardParamContents";
            this.tlpSubBoardParamContents.RowCount = 1;
            this.tlpSubBoardParamContents.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpSubBoardParamContents.Size = new System.Drawing.Size(494, 582);
            this.tlpSubBoardParamContents.TabIndex = 4;
            // 
            // SubBoardParametersUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grpIntpixParam);
            this.Name = "SubBoardParametersUserControl";
            this.Size = new System.Drawing.Size(500, 600);
            this.grpIntpixParam.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.bnsSubBoardSetting)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.GroupBox grpIntpixParam;
        private System.Windows.Forms.TableLayoutPanel tlpSubBoardParamContents;
        private System.Windows.Forms.BindingSource bnsSubBoardSetting;
    }
}
