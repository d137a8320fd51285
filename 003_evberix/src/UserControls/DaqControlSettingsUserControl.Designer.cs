using System.Drawing;
using System.Windows.Forms;

namespace evberix.UserControls
{
    partial class DaqControlSettingsUserControl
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
            this.tlpDaqSettingsContents = new TableLayoutPanel();
            this.chkUsePedestalData = new CheckBox();
            this.txtPedestalDataFilePath = new TextBox();
            this.btnPedestalDataFilePath = new Button();
            this.chkUseBadPixelMapData = new CheckBox();
            this.txtBadPixelMapDataFilePath = new TextBox();
            this.btnBadPixelMapDataFilePath = new Button();
            this.chkUseGainMapData = new CheckBox();
            this.txtGainMapDataFilePath = new TextBox();
            this.btnGainMapDataFilePath = new Button();
            this.lblHitCountingLower = new Label();
            this.nupHitCountingLower = new NumericUpDown();
            this.lblHitCountingUpper = new Label();
            this.nupHitCountingUpper = new NumericUpDown();
            this.lblOutputDirectoryPath = new Label();
            this.txtOutputDirectoryPath = new TextBox();
            this.btnOutputDirectoryPath = new Button();
            this.chkEnableSaveEventBinary = new CheckBox();
            this.chkEnableSaveTcpReceiveBinary = new CheckBox();
            this.chkEnableSaveSumFile = new CheckBox();
            this.chkEnableLiveOutput2dImage = new CheckBox();
            this.flpLiveOutputFormat = new FlowLayoutPanel();
            this.chkEnableSaveLivePng = new CheckBox();
            this.chkEnableSaveLiveTiff = new CheckBox();
            this.lblLiveOutputFilePath = new Label();
            this.txtLiveOutputFilePath = new TextBox();
            this.btnLiveOutputFilePath = new Button();
            this.chkEnableIntervalTrigger = new CheckBox();
            this.lblIntervalTriggerClockMode = new Label();
            this.cmbIntervalTriggerClockMode = new ComboBox();
            this.lblExternalTriggerMode = new Label();
            this.cmbExternalTriggerMode = new ComboBox();
            this.bnsDaqControlSettings = new BindingSource(this.components);
            this.tlpDaqSettingsContents.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nupHitCountingLower)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nupHitCountingUpper)).BeginInit();
            this.flpLiveOutputFormat.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bnsDaqControlSettings)).BeginInit();
            this.SuspendLayout();
            // 
            // tlpDaqSettingsContents
            // 
            this.tlpDaqSettingsContents.Controls.Add(this.chkUsePedestalData, 0, 0);
            this.tlpDaqSettingsContents.Controls.Add(this.txtPedestalDataFilePath, 1, 0);
            this.tlpDaqSettingsContents.Controls.Add(this.btnPedestalDataFilePath, 3, 0);
            this.tlpDaqSettingsContents.Controls.Add(this.chkUseBadPixelMapData, 0, 1);
            this.tlpDaqSettingsContents.Controls.Add(this.txtBadPixelMapDataFilePath, 1, 1);
            this.tlpDaqSettingsContents.Controls.Add(this.btnBadPixelMapDataFilePath, 3, 1);
            this.tlpDaqSettingsContents.Controls.Add(this.chkUseGainMapData, 0, 2);
            this.tlpDaqSettingsContents.Controls.Add(this.txtGainMapDataFilePath, 1, 2);
            this.tlpDaqSettingsContents.Controls.Add(this.btnGainMapDataFilePath, 3, 2);
            this.tlpDaqSettingsContents.Controls.Add(this.lblHitCountingLower, 0, 3);
            this.tlpDaqSettingsContents.Controls.Add(this.nupHitCountingLower, 1, 3);
            this.tlpDaqSettingsContents.Controls.Add(this.lblHitCountingUpper, 0, 4);
            this.tlpDaqSettingsContents.Controls.Add(this.nupHitCountingUpper, 1, 4);
            this.tlpDaqSettingsContents.Controls.Add(this.lblOutputDirectoryPath, 0, 5);
            this.tlpDaqSettingsContents.Controls.Add(this.txtOutputDirectoryPath, 1, 5);
            this.tlpDaqSettingsContents.Controls.Add(this.btnOutputDirectoryPath, 3, 5);
            this.tlpDaqSettingsContents.Controls.Add(this.chkEnableSaveEventBinary, 0, 6);
            this.tlpDaqSettingsContents.Controls.Add(this.chkEnableSaveTcpReceiveBinary, 0, 7);
            this.tlpDaqSettingsContents.Controls.Add(this.chkEnableSaveSumFile, 0, 8);
            this.tlpDaqSettingsContents.Controls.Add(this.chkEnableLiveOutput2dImage, 0, 9);
            this.tlpDaqSettingsContents.Controls.Add(this.flpLiveOutputFormat, 1, 9);
            this.tlpDaqSettingsContents.Controls.Add(this.lblLiveOutputFilePath, 0, 10);
            this.tlpDaqSettingsContents.Controls.Add(this.txtLiveOutputFilePath, 1, 10);
            this.tlpDaqSettingsContents.Controls.Add(this.btnLiveOutputFilePath, 3, 10);
            this.tlpDaqSettingsContents.Controls.Add(this.chkEnableIntervalTrigger, 0, 11);
            this.tlpDaqSettingsContents.Controls.Add(this.lblIntervalTriggerClockMode, 0, 12);
            this.tlpDaqSettingsContents.Controls.Add(this.cmbIntervalTriggerClockMode, 1, 12);
            this.tlpDaqSettingsContents.Controls.Add(this.lblExternalTriggerMode, 0, 13);
            this.tlpDaqSettingsContents.Controls.Add(this.cmbExternalTriggerMode, 1, 13);
            this.tlpDaqSettingsContents.AutoSize = true;
            this.tlpDaqSettingsContents.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.tlpDaqSettingsContents.ColumnCount = 4;
            this.tlpDaqSettingsContents.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 170F));
            this.tlpDaqSettingsContents.ColumnStyles.Add(new ColumnStyle());
            this.tlpDaqSettingsContents.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tlpDaqSettingsContents.ColumnStyles.Add(new ColumnStyle());
            this.tlpDaqSettingsContents.Dock = DockStyle.Top;
            this.tlpDaqSettingsContents.Name = "tlpDaqSettingsContents";
            this.tlpDaqSettingsContents.RowCount = 14;
            this.tlpDaqSettingsContents.RowStyles.Add(new RowStyle());
            this.tlpDaqSettingsContents.RowStyles.Add(new RowStyle());
            this.tlpDaqSettingsContents.RowStyles.Add(new RowStyle());
            this.tlpDaqSettingsContents.RowStyles.Add(new RowStyle());
            this.tlpDaqSettingsContents.RowStyles.Add(new RowStyle());
            this.tlpDaqSettingsContents.RowStyles.Add(new RowStyle());
            this.tlpDaqSettingsContents.RowStyles.Add(new RowStyle());
            this.tlpDaqSettingsContents.RowStyles.Add(new RowStyle());
            this.tlpDaqSettingsContents.RowStyles.Add(new RowStyle());
            this.tlpDaqSettingsContents.RowStyles.Add(new RowStyle());
            this.tlpDaqSettingsContents.RowStyles.Add(new RowStyle());
            this.tlpDaqSettingsContents.RowStyles.Add(new RowStyle());
            this.tlpDaqSettingsContents.RowStyles.Add(new RowStyle());
            this.tlpDaqSettingsContents.RowStyles.Add(new RowStyle());
            this.tlpDaqSettingsContents.TabIndex = 0;
            // 
            // chkUsePedestalData
            // 
            this.chkUsePedestalData.AutoSize = true;
            this.chkUsePedestalData.Anchor = AnchorStyles.Left;
            this.chkUsePedestalData.Name = "chkUsePedestalData";
            this.chkUsePedestalData.TabIndex = 0;
            this.chkUsePedestalData.Text = "Use Pedestal Data";
            this.chkUsePedestalData.UseVisualStyleBackColor = true;
            // 
            // txtPedestalDataFilePath
            // 
            this.txtPedestalDataFilePath.Anchor = ((AnchorStyles)((AnchorStyles.Left | AnchorStyles.Right)));
            this.txtPedestalDataFilePath.Name = "txtPedestalDataFilePath";
            this.tlpDaqSettingsContents.SetColumnSpan(this.txtPedestalDataFilePath, 2);
            this.txtPedestalDataFilePath.Size = new Size(250, 20);
            this.txtPedestalDataFilePath.TabIndex = 1;
            // 
            // btnPedestalDataFilePath
            // 
            this.btnPedestalDataFilePath.Anchor = AnchorStyles.Left;
            this.btnPedestalDataFilePath.Name = "btnPedestalDataFilePath";
            this.btnPedestalDataFilePath.Size = new Size(30, 23);
            this.btnPedestalDataFilePath.TabIndex = 2;
            this.btnPedestalDataFilePath.Text = "...";
            this.btnPedestalDataFilePath.UseVisualStyleBackColor = true;
            this.btnPedestalDataFilePath.Click += new System.EventHandler(this.btnPedestalDataFilePath_Click);
            // 
            // chkUseBadPixelMapData
            // 
            this.chkUseBadPixelMapData.AutoSize = true;
            this.chkUseBadPixelMapData.Anchor = AnchorStyles.Left;
            this.chkUseBadPixelMapData.Name = "chkUseBadPixelMapData";
            this.chkUseBadPixelMapData.TabIndex = 3;
            this.chkUseBadPixelMapData.Text = "Use Bad Pixel Map Data";
            this.chkUseBadPixelMapData.UseVisualStyleBackColor = true;
            // 
            // txtBadPixelMapDataFilePath
            // 
            this.txtBadPixelMapDataFilePath.Anchor = ((AnchorStyles)((AnchorStyles.Left | AnchorStyles.Right)));
            this.txtBadPixelMapDataFilePath.Name = "txtBadPixelMapDataFilePath";
            this.tlpDaqSettingsContents.SetColumnSpan(this.txtBadPixelMapDataFilePath, 2);
            this.txtBadPixelMapDataFilePath.Size = new Size(250, 20);
            this.txtBadPixelMapDataFilePath.TabIndex = 4;
            // 
            // btnBadPixelMapDataFilePath
            // 
            this.btnBadPixelMapDataFilePath.Anchor = AnchorStyles.Left;
            this.btnBadPixelMapDataFilePath.Name = "btnBadPixelMapDataFilePath";
            this.btnBadPixelMapDataFilePath.Size = new Size(30, 23);
            this.btnBadPixelMapDataFilePath.TabIndex = 5;
            this.btnBadPixelMapDataFilePath.Text = "...";
            this.btnBadPixelMapDataFilePath.UseVisualStyleBackColor = true;
            this.btnBadPixelMapDataFilePath.Click += new System.EventHandler(this.btnBadPixelMapDataFilePath_Click);
            // 
            // chkUseGainMapData
            // 
            this.chkUseGainMapData.AutoSize = true;
            this.chkUseGainMapData.Anchor = AnchorStyles.Left;
            this.chkUseGainMapData.Name = "chkUseGainMapData";
            this.chkUseGainMapData.TabIndex = 6;
            this.chkUseGainMapData.Text = "Use Gain Map Data";
            this.chkUseGainMapData.UseVisualStyleBackColor = true;
            // 
            // txtGainMapDataFilePath
            // 
            this.txtGainMapDataFilePath.Anchor = ((AnchorStyles)((AnchorStyles.Left | AnchorStyles.Right)));
            this.txtGainMapDataFilePath.Name = "txtGainMapDataFilePath";
            this.tlpDaqSettingsContents.SetColumnSpan(this.txtGainMapDataFilePath, 2);
            this.txtGainMapDataFilePath.Size = new Size(250, 20);
            this.txtGainMapDataFilePath.TabIndex = 7;
            // 
            // btnGainMapDataFilePath
            // 
            this.btnGainMapDataFilePath.Anchor = AnchorStyles.Left;
            this.btnGainMapDataFilePath.Name = "btnGainMapDataFilePath";
            this.btnGainMapDataFilePath.Size = new Size(30, 23);
            this.btnGainMapDataFilePath.TabIndex = 8;
            this.btnGainMapDataFilePath.Text = "...";
            this.btnGainMapDataFilePath.UseVisualStyleBackColor = true;
            this.btnGainMapDataFilePath.Click += new System.EventHandler(this.btnGainMapDataFilePath_Click);
            // 
            // lblHitCountingLower
            // 
            this.lblHitCountingLower.AutoSize = true;
            this.lblHitCountingLower.Anchor = AnchorStyles.Left;
            this.lblHitCountingLower.Name = "lblHitCountingLower";
            this.lblHitCountingLower.Text = "Hit Counting Lower [ADU]";
            // 
            // nupHitCountingLower
            // 
            this.nupHitCountingLower.Anchor = AnchorStyles.Left;
            this.nupHitCountingLower.Maximum = new decimal(new int[] { 65535, 0, 0, 0});
            this.nupHitCountingLower.Minimum = new decimal(new int[] { 65535, 0, 0, -2147483648});
            this.nupHitCountingLower.Name = "nupHitCountingLower";
            this.nupHitCountingLower.Size = new Size(90, 20);
            this.nupHitCountingLower.TabIndex = 9;
            // 
            // lblHitCountingUpper
            // 
            this.lblHitCountingUpper.AutoSize = true;
            this.lblHitCountingUpper.Anchor = AnchorStyles.Left;
            this.lblHitCountingUpper.Name = "lblHitCountingUpper";
            this.lblHitCountingUpper.Text = "Hit Counting Upper [ADU]";
            // 
            // nupHitCountingUpper
            // 
            this.nupHitCountingUpper.Anchor = AnchorStyles.Left;
            this.nupHitCountingUpper.Maximum = new decimal(new int[] { 65535, 0, 0, 0});
            this.nupHitCountingUpper.Minimum = new decimal(new int[] { 65535, 0, 0, -2147483648});
            this.nupHitCountingUpper.Name = "nupHitCountingUpper";
            this.nupHitCountingUpper.Size = new Size(90, 20);
            this.nupHitCountingUpper.TabIndex = 10;
            // 
            // lblOutputDirectoryPath
            // 
            this.lblOutputDirectoryPath.AutoSize = true;
            this.lblOutputDirectoryPath.Anchor = AnchorStyles.Left;
            this.lblOutputDirectoryPath.Name = "lblOutputDirectoryPath";
            this.lblOutputDirectoryPath.Text = "Output Directory";
            // 
            // txtOutputDirectoryPath
            // 
            this.txtOutputDirectoryPath.Anchor = ((AnchorStyles)((AnchorStyles.Left | AnchorStyles.Right)));
            this.txtOutputDirectoryPath.Name = "txtOutputDirectoryPath";
            this.tlpDaqSettingsContents.SetColumnSpan(this.txtOutputDirectoryPath, 2);
            this.txtOutputDirectoryPath.Size = new Size(250, 20);
            this.txtOutputDirectoryPath.TabIndex = 11;
            // 
            // btnOutputDirectoryPath
            // 
            this.btnOutputDirectoryPath.Anchor = AnchorStyles.Left;
            this.btnOutputDirectoryPath.Name = "btnOutputDirectoryPath";
            this.btnOutputDirectoryPath.Size = new Size(30, 23);
            this.btnOutputDirectoryPath.TabIndex = 12;
            this.btnOutputDirectoryPath.Text = "...";
            this.btnOutputDirectoryPath.UseVisualStyleBackColor = true;
            this.btnOutputDirectoryPath.Click += new System.EventHandler(this.btnOutputDirectoryPath_Click);
            // 
            // chkEnableSaveEventBinary
            // 
            this.chkEnableSaveEventBinary.AutoSize = true;
            this.chkEnableSaveEventBinary.Anchor = AnchorStyles.Left;
            this.chkEnableSaveEventBinary.Name = "chkEnableSaveEventBinary";
            this.tlpDaqSettingsContents.SetColumnSpan(this.chkEnableSaveEventBinary, 4);
            this.chkEnableSaveEventBinary.TabIndex = 13;
            this.chkEnableSaveEventBinary.Text = "Save Event Binary";
            this.chkEnableSaveEventBinary.UseVisualStyleBackColor = true;
            // 
            // chkEnableSaveTcpReceiveBinary
            // 
            this.chkEnableSaveTcpReceiveBinary.AutoSize = true;
            this.chkEnableSaveTcpReceiveBinary.Anchor = AnchorStyles.Left;
            this.chkEnableSaveTcpReceiveBinary.Name = "chkEnableSaveTcpReceiveBinary";
            this.tlpDaqSettingsContents.SetColumnSpan(this.chkEnableSaveTcpReceiveBinary, 4);
            this.chkEnableSaveTcpReceiveBinary.TabIndex = 14;
            this.chkEnableSaveTcpReceiveBinary.Text = "Save TCP Receive Binary";
            this.chkEnableSaveTcpReceiveBinary.UseVisualStyleBackColor = true;
            // 
            // chkEnableSaveSumFile
            // 
            this.chkEnableSaveSumFile.AutoSize = true;
            this.chkEnableSaveSumFile.Anchor = AnchorStyles.Left;
            this.chkEnableSaveSumFile.Name = "chkEnableSaveSumFile";
            this.tlpDaqSettingsContents.SetColumnSpan(this.chkEnableSaveSumFile, 4);
            this.chkEnableSaveSumFile.TabIndex = 15;
            this.chkEnableSaveSumFile.Text = "Save Sum File (text, TIFF)";
            this.chkEnableSaveSumFile.UseVisualStyleBackColor = true;
            // 
            // chkEnableLiveOutput2dImage
            // 
            this.chkEnableLiveOutput2dImage.AutoSize = true;
            this.chkEnableLiveOutput2dImage.Anchor = AnchorStyles.Left;
            this.chkEnableLiveOutput2dImage.Name = "chkEnableLiveOutput2dImage";
            this.chkEnableLiveOutput2dImage.TabIndex = 16;
            this.chkEnableLiveOutput2dImage.Text = "Live Output 2D Image";
            this.chkEnableLiveOutput2dImage.UseVisualStyleBackColor = true;
            // 
            // flpLiveOutputFormat
            // 
            this.flpLiveOutputFormat.Controls.Add(this.chkEnableSaveLivePng);
            this.flpLiveOutputFormat.Controls.Add(this.chkEnableSaveLiveTiff);
            this.flpLiveOutputFormat.AutoSize = true;
            this.flpLiveOutputFormat.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.flpLiveOutputFormat.Anchor = AnchorStyles.Left;
            this.flpLiveOutputFormat.Name = "flpLiveOutputFormat";
            this.tlpDaqSettingsContents.SetColumnSpan(this.flpLiveOutputFormat, 2);
            this.flpLiveOutputFormat.TabIndex = 17;
            this.flpLiveOutputFormat.WrapContents = false;
            // 
            // chkEnableSaveLivePng
            // 
            this.chkEnableSaveLivePng.AutoSize = true;
            this.chkEnableSaveLivePng.Anchor = AnchorStyles.Left;
            this.chkEnableSaveLivePng.Name = "chkEnableSaveLivePng";
            this.chkEnableSaveLivePng.TabIndex = 0;
            this.chkEnableSaveLivePng.Text = "PNG";
            this.chkEnableSaveLivePng.UseVisualStyleBackColor = true;
            // 
            // chkEnableSaveLiveTiff
            // 
            this.chkEnableSaveLiveTiff.AutoSize = true;
            this.chkEnableSaveLiveTiff.Anchor = AnchorStyles.Left;
            this.chkEnableSaveLiveTiff.Name = "chkEnableSaveLiveTiff";
            this.chkEnableSaveLiveTiff.TabIndex = 1;
            this.chkEnableSaveLiveTiff.Text = "TIFF";
            this.chkEnableSaveLiveTiff.UseVisualStyleBackColor = true;
            // 
            // lblLiveOutputFilePath
            // 
            this.lblLiveOutputFilePath.AutoSize = true;
            this.lblLiveOutputFilePath.Anchor = AnchorStyles.Left;
            this.lblLiveOutputFilePath.Name = "lblLiveOutputFilePath";
            this.lblLiveOutputFilePath.Text = "Live Output File";
            // 
            // txtLiveOutputFilePath
            // 
            this.txtLiveOutputFilePath.Anchor = ((AnchorStyles)((AnchorStyles.Left | AnchorStyles.Right)));
            this.txtLiveOutputFilePath.Name = "txtLiveOutputFilePath";
            this.tlpDaqSettingsContents.SetColumnSpan(this.txtLiveOutputFilePath, 2);
            this.txtLiveOutputFilePath.Size = new Size(250, 20);
            this.txtLiveOutputFilePath.TabIndex = 18;
            // 
            // btnLiveOutputFilePath
            // 
            this.btnLiveOutputFilePath.Anchor = AnchorStyles.Left;
            this.btnLiveOutputFilePath.Name = "btnLiveOutputFilePath";
            this.btnLiveOutputFilePath.Size = new Size(30, 23);
            this.btnLiveOutputFilePath.TabIndex = 19;
            this.btnLiveOutputFilePath.Text = "...";
            this.btnLiveOutputFilePath.UseVisualStyleBackColor = true;
            this.btnLiveOutputFilePath.Click += new System.EventHandler(this.btnLiveOutputFilePath_Click);
            // 
            // chkEnableIntervalTrigger
            // 
            this.chkEnableIntervalTrigger.AutoSize = true;
            this.chkEnableIntervalTrigger.Anchor = AnchorStyles.Left;
            this.chkEnableIntervalTrigger.Name = "chkEnableIntervalTrigger";
            this.tlpDaqSettingsContents.SetColumnSpan(this.chkEnableIntervalTrigger, 4);
            this.chkEnableIntervalTrigger.TabIndex = 20;
            this.chkEnableIntervalTrigger.Text = "Interval Trigger";
            this.chkEnableIntervalTrigger.UseVisualStyleBackColor = true;
            // 
            // lblIntervalTriggerClockMode
            // 
            this.lblIntervalTriggerClockMode.AutoSize = true;
            this.lblIntervalTriggerClockMode.Anchor = AnchorStyles.Left;
            this.lblIntervalTriggerClockMode.Name = "lblIntervalTriggerClockMode";
            this.lblIntervalTriggerClockMode.Text = "Interval Trigger Clock";
            // 
            // cmbIntervalTriggerClockMode
            // 
            this.cmbIntervalTriggerClockMode.Anchor = AnchorStyles.Left;
            this.cmbIntervalTriggerClockMode.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbIntervalTriggerClockMode.FormattingEnabled = true;
            this.cmbIntervalTriggerClockMode.Name = "cmbIntervalTriggerClockMode";
            this.cmbIntervalTriggerClockMode.Size = new Size(170, 20);
            this.cmbIntervalTriggerClockMode.TabIndex = 21;
            // 
            // lblExternalTriggerMode
            // 
            this.lblExternalTriggerMode.AutoSize = true;
            this.lblExternalTriggerMode.Anchor = AnchorStyles.Left;
            this.lblExternalTriggerMode.Name = "lblExternalTriggerMode";
            this.lblExternalTriggerMode.Text = "External Trigger Mode";
            // 
            // cmbExternalTriggerMode
            // 
            this.cmbExternalTriggerMode.Anchor = AnchorStyles.Left;
            this.cmbExternalTriggerMode.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbExternalTriggerMode.FormattingEnabled = true;
            this.cmbExternalTriggerMode.Name = "cmbExternalTriggerMode";
            this.cmbExternalTriggerMode.Size = new Size(170, 20);
            this.cmbExternalTriggerMode.TabIndex = 22;
            // 
            // bnsDaqControlSettings
            // 
            // 
            // DaqControlSettingsUserControl
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Size = new Size(500, 600);
            this.Controls.Add(this.tlpDaqSettingsContents);
            this.Name = "DaqControlSettingsUserControl";
            this.Load += new System.EventHandler(this.DaqControlSettingsUserControl_Load);
            this.tlpDaqSettingsContents.ResumeLayout(false);
            this.tlpDaqSettingsContents.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nupHitCountingLower)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nupHitCountingUpper)).EndInit();
            this.flpLiveOutputFormat.ResumeLayout(false);
            this.flpLiveOutputFormat.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bnsDaqControlSettings)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private TableLayoutPanel tlpDaqSettingsContents;
        private CheckBox chkUsePedestalData;
        private TextBox txtPedestalDataFilePath;
        private Button btnPedestalDataFilePath;
        private CheckBox chkUseBadPixelMapData;
        private TextBox txtBadPixelMapDataFilePath;
        private Button btnBadPixelMapDataFilePath;
        private CheckBox chkUseGainMapData;
        private TextBox txtGainMapDataFilePath;
        private Button btnGainMapDataFilePath;
        private Label lblHitCountingLower;
        private NumericUpDown nupHitCountingLower;
        private Label lblHitCountingUpper;
        private NumericUpDown nupHitCountingUpper;
        private Label lblOutputDirectoryPath;
        private TextBox txtOutputDirectoryPath;
        private Button btnOutputDirectoryPath;
        private CheckBox chkEnableSaveEventBinary;
        private CheckBox chkEnableSaveTcpReceiveBinary;
        private CheckBox chkEnableSaveSumFile;
        private CheckBox chkEnableLiveOutput2dImage;
        private FlowLayoutPanel flpLiveOutputFormat;
        private CheckBox chkEnableSaveLivePng;
        private CheckBox chkEnableSaveLiveTiff;
        private Label lblLiveOutputFilePath;
        private TextBox txtLiveOutputFilePath;
        private Button btnLiveOutputFilePath;
        private CheckBox chkEnableIntervalTrigger;
        private Label lblIntervalTriggerClockMode;
        private ComboBox cmbIntervalTriggerClockMode;
        private Label lblExternalTriggerMode;
        private ComboBox cmbExternalTriggerMode;
        private BindingSource bnsDaqControlSettings;
    }
}
