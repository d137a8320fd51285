using System.Drawing;
using System.Windows.Forms;

namespace evberix.UserControls
{
    partial class ViewerControlUserControl
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tlpBase = new TableLayoutPanel();
            this.tableLayoutPanel11 = new TableLayoutPanel();
            this.btnRegenerate = new Button();
            this.label41 = new Label();
            this.btnCapture = new Button();
            this.label42 = new Label();
            this.tlpViewerControlContents = new TableLayoutPanel();
            this.lbl2dViewMode = new Label();
            this.cmbViewerMode = new ComboBox();
            this.lblSelColGray = new Label();
            this.cmbColGray = new ComboBox();
            this.lblReInterval = new Label();
            this.nupReInterval = new NumericUpDown();
            this.label9 = new Label();
            this.lblSplitLine01 = new Label();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.chkEnable2D = new CheckBox();
            this.label60 = new Label();
            this.flowLayoutPanel3 = new FlowLayoutPanel();
            this.chkAuto2dRange = new CheckBox();
            this.label10 = new Label();
            this.label59 = new Label();
            this.tableLayoutPanel8 = new TableLayoutPanel();
            this.label21 = new Label();
            this.nup2dMin = new NumericUpDown();
            this.label82 = new Label();
            this.nup2dMax = new NumericUpDown();
            this.lblMASum2dMinRangeTitle = new Label();
            this.lblMASum2dMinRangeValue = new Label();
            this.lblMASum2dMaxRangeTitle = new Label();
            this.lblMASum2dMaxRangeValue = new Label();
            this.label12 = new Label();
            this.label13 = new Label();
            this.tableLayoutPanel3 = new TableLayoutPanel();
            this.label27 = new Label();
            this.nup2dCaMin = new NumericUpDown();
            this.label28 = new Label();
            this.nup2dCaMax = new NumericUpDown();
            this.label29 = new Label();
            this.nup2dRaMin = new NumericUpDown();
            this.label30 = new Label();
            this.nup2dRaMax = new NumericUpDown();
            this.label53 = new Label();
            this.label54 = new Label();
            this.label8 = new Label();
            this.tableLayoutPanel2 = new TableLayoutPanel();
            this.chkEnable2dSum = new CheckBox();
            this.label52 = new Label();
            this.flowLayoutPanel5 = new FlowLayoutPanel();
            this.chkAuto2dSumRange = new CheckBox();
            this.label14 = new Label();
            this.label51 = new Label();
            this.tableLayoutPanel6 = new TableLayoutPanel();
            this.label23 = new Label();
            this.nup2dSumMin = new NumericUpDown();
            this.label24 = new Label();
            this.nup2dSumMax = new NumericUpDown();
            this.lblMASum2dSumMinRangeTitle = new Label();
            this.lblMASum2dSumMinRangeValue = new Label();
            this.lblMASum2dSumMaxRangeTitle = new Label();
            this.lblMASum2dSumMaxRangeValue = new Label();
            this.label50 = new Label();
            this.label49 = new Label();
            this.tableLayoutPanel4 = new TableLayoutPanel();
            this.label17 = new Label();
            this.nup2dSumCaMin = new NumericUpDown();
            this.label18 = new Label();
            this.nup2dSumCaMax = new NumericUpDown();
            this.label19 = new Label();
            this.nup2dSumRaMin = new NumericUpDown();
            this.label20 = new Label();
            this.nup2dSumRaMax = new NumericUpDown();
            this.label48 = new Label();
            this.label47 = new Label();
            this.label15 = new Label();
            this.chkEnableAdu = new CheckBox();
            this.label25 = new Label();
            this.nupAduThre = new NumericUpDown();
            this.label26 = new Label();
            this.label31 = new Label();
            this.label11 = new Label();
            this.tlp1dHist = new TableLayoutPanel();
            this.chkEnable1dHist = new CheckBox();
            this.label62 = new Label();
            this.nup1dBinWidth = new NumericUpDown();
            this.label64 = new Label();
            this.label61 = new Label();
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            this.chkAuto1DHistCountRange = new CheckBox();
            this.label4 = new Label();
            this.label58 = new Label();
            this.tableLayoutPanel5 = new TableLayoutPanel();
            this.label2 = new Label();
            this.nup1dAduMin = new NumericUpDown();
            this.label7 = new Label();
            this.nup1dAduMax = new NumericUpDown();
            this.lblMASum1dHistAduMinRangeTitle = new Label();
            this.lblMASum1dHistAduMinRangeValue = new Label();
            this.lblMASum1dHistAduMaxRangeTitle = new Label();
            this.lblMASum1dHistAduMaxRangeValue = new Label();
            this.label3 = new Label();
            this.nup1dCountMin = new NumericUpDown();
            this.label1 = new Label();
            this.nup1dCountMax = new NumericUpDown();
            this.label57 = new Label();
            this.label6 = new Label();
            this.tableLayoutPanel12 = new TableLayoutPanel();
            this.label63 = new Label();
            this.nup1dCaMin = new NumericUpDown();
            this.label65 = new Label();
            this.nup1dCaMax = new NumericUpDown();
            this.label66 = new Label();
            this.nup1dRaMin = new NumericUpDown();
            this.label67 = new Label();
            this.nup1dRaMax = new NumericUpDown();
            this.label56 = new Label();
            this.label55 = new Label();
            this.label5 = new Label();
            this.chkLogY = new CheckBox();
            this.label74 = new Label();
            this.label75 = new Label();
            this.tableLayoutPanel7 = new TableLayoutPanel();
            this.chkEnableProj = new CheckBox();
            this.label68 = new Label();
            this.flowLayoutPanel2 = new FlowLayoutPanel();
            this.chkAutoProjXRange = new CheckBox();
            this.label16 = new Label();
            this.label44 = new Label();
            this.tableLayoutPanel10 = new TableLayoutPanel();
            this.label33 = new Label();
            this.nupProjXMin = new NumericUpDown();
            this.label34 = new Label();
            this.nupProjXMax = new NumericUpDown();
            this.lblMASumProjXMinRangeTitle = new Label();
            this.lblMASumProjXMinRangeValue = new Label();
            this.lblMASumProjXMaxRangeTitle = new Label();
            this.lblMASumProjXMaxRangeValue = new Label();
            this.label43 = new Label();
            this.label39 = new Label();
            this.flowLayoutPanel4 = new FlowLayoutPanel();
            this.chkAutoProjYRange = new CheckBox();
            this.label32 = new Label();
            this.label40 = new Label();
            this.tableLayoutPanel13 = new TableLayoutPanel();
            this.label71 = new Label();
            this.nupProjYMin = new NumericUpDown();
            this.label72 = new Label();
            this.nupProjYMax = new NumericUpDown();
            this.lblMASumProjYMinRangeTitle = new Label();
            this.lblMASumProjYMinRangeValue = new Label();
            this.lblMASumProjYMaxRangeTitle = new Label();
            this.lblMASumProjYMaxRangeValue = new Label();
            this.label45 = new Label();
            this.label46 = new Label();
            this.tableLayoutPanel9 = new TableLayoutPanel();
            this.label35 = new Label();
            this.nupProjCaMin = new NumericUpDown();
            this.label36 = new Label();
            this.nupProjCaMax = new NumericUpDown();
            this.label37 = new Label();
            this.nupProjRaMin = new NumericUpDown();
            this.label38 = new Label();
            this.nupProjRaMax = new NumericUpDown();
            this.label69 = new Label();
            this.sepMA = new Label();
            this.tlpMA = new TableLayoutPanel();
            this.chkEnableMA = new CheckBox();
            this.label79 = new Label();
            this.tableLayoutPanel15 = new TableLayoutPanel();
            this.label76 = new Label();
            this.nupMAColAddress = new NumericUpDown();
            this.label77 = new Label();
            this.nupMARowAddress = new NumericUpDown();
            this.label80 = new Label();
            this.label83 = new Label();
            this.flowLayoutPanel6 = new FlowLayoutPanel();
            this.chkAutoMARange = new CheckBox();
            this.label109 = new Label();
            this.label78 = new Label();
            this.tableLayoutPanel14 = new TableLayoutPanel();
            this.label110 = new Label();
            this.nupMAYMin = new NumericUpDown();
            this.label111 = new Label();
            this.nupMAYMax = new NumericUpDown();
            this.label107 = new Label();
            this.label108 = new Label();
            this.sepSequential = new Label();
            this.tlpSequential = new TableLayoutPanel();
            this.chkEnableSequential = new CheckBox();
            this.label88 = new Label();
            this.bnsViewerControl = new BindingSource(this.components);
            this.tlpBase.SuspendLayout();
            this.tableLayoutPanel11.SuspendLayout();
            this.tlpViewerControlContents.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nupReInterval)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.flowLayoutPanel3.SuspendLayout();
            this.tableLayoutPanel8.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nup2dMin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nup2dMax)).BeginInit();
            this.tableLayoutPanel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nup2dCaMin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nup2dCaMax)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nup2dRaMin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nup2dRaMax)).BeginInit();
            this.tableLayoutPanel2.SuspendLayout();
            this.flowLayoutPanel5.SuspendLayout();
            this.tableLayoutPanel6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nup2dSumMin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nup2dSumMax)).BeginInit();
            this.tableLayoutPanel4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nup2dSumCaMin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nup2dSumCaMax)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nup2dSumRaMin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nup2dSumRaMax)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nupAduThre)).BeginInit();
            this.tlp1dHist.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nup1dBinWidth)).BeginInit();
            this.flowLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nup1dAduMin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nup1dAduMax)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nup1dCountMin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nup1dCountMax)).BeginInit();
            this.tableLayoutPanel12.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nup1dCaMin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nup1dCaMax)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nup1dRaMin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nup1dRaMax)).BeginInit();
            this.tableLayoutPanel7.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            this.tableLayoutPanel10.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nupProjXMin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nupProjXMax)).BeginInit();
            this.flowLayoutPanel4.SuspendLayout();
            this.tableLayoutPanel13.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nupProjYMin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nupProjYMax)).BeginInit();
            this.tableLayoutPanel9.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nupProjCaMin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nupProjCaMax)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nupProjRaMin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nupProjRaMax)).BeginInit();
            this.tlpMA.SuspendLayout();
            this.tableLayoutPanel15.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nupMAColAddress)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nupMARowAddress)).BeginInit();
            this.flowLayoutPanel6.SuspendLayout();
            this.tableLayoutPanel14.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nupMAYMin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nupMAYMax)).BeginInit();
            this.tlpSequential.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bnsViewerControl)).BeginInit();
            this.SuspendLayout();
            // 
            // tlpBase
            // 
            this.tlpBase.Controls.Add(this.tableLayoutPanel11, 0, 0);
            this.tlpBase.Controls.Add(this.tlpViewerControlContents, 0, 1);
            this.tlpBase.AutoSize = true;
            this.tlpBase.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.tlpBase.ColumnCount = 1;
            this.tlpBase.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tlpBase.Dock = DockStyle.Top;
            this.tlpBase.Name = "tlpBase";
            this.tlpBase.RowCount = 2;
            this.tlpBase.RowStyles.Add(new RowStyle());
            this.tlpBase.RowStyles.Add(new RowStyle());
            this.tlpBase.TabIndex = 0;
            // 
            // tableLayoutPanel11
            // 
            this.tableLayoutPanel11.Controls.Add(this.btnRegenerate, 0, 0);
            this.tableLayoutPanel11.Controls.Add(this.label41, 1, 0);
            this.tableLayoutPanel11.Controls.Add(this.btnCapture, 0, 1);
            this.tableLayoutPanel11.Controls.Add(this.label42, 1, 1);
            this.tableLayoutPanel11.AutoSize = true;
            this.tableLayoutPanel11.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel11.ColumnCount = 2;
            this.tableLayoutPanel11.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel11.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel11.Dock = DockStyle.Fill;
            this.tableLayoutPanel11.Name = "tableLayoutPanel11";
            this.tableLayoutPanel11.RowCount = 2;
            this.tableLayoutPanel11.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel11.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel11.TabIndex = 0;
            // 
            // btnRegenerate
            // 
            this.btnRegenerate.Anchor = AnchorStyles.Left;
            this.btnRegenerate.Name = "btnRegenerate";
            this.btnRegenerate.Size = new Size(100, 25);
            this.btnRegenerate.TabIndex = 0;
            this.btnRegenerate.Text = "Regenerate";
            this.btnRegenerate.UseVisualStyleBackColor = true;
            this.btnRegenerate.Click += new System.EventHandler(this.btnRegenerate_Click);
            // 
            // label41
            // 
            this.label41.AutoSize = true;
            this.label41.Anchor = AnchorStyles.Left;
            this.label41.Name = "label41";
            this.label41.Text = "Redraw the images with the settings below.";
            // 
            // btnCapture
            // 
            this.btnCapture.Anchor = AnchorStyles.Left;
            this.btnCapture.Name = "btnCapture";
            this.btnCapture.Size = new Size(100, 25);
            this.btnCapture.TabIndex = 1;
            this.btnCapture.Text = "Capture";
            this.btnCapture.UseVisualStyleBackColor = true;
            this.btnCapture.Click += new System.EventHandler(this.btnCapture_Click);
            // 
            // label42
            // 
            this.label42.AutoSize = true;
            this.label42.Anchor = AnchorStyles.Left;
            this.label42.Name = "label42";
            this.label42.Text = "Save the current images (png, txt, tif).";
            // 
            // tlpViewerControlContents
            // 
            this.tlpViewerControlContents.Controls.Add(this.lbl2dViewMode, 0, 0);
            this.tlpViewerControlContents.Controls.Add(this.cmbViewerMode, 1, 0);
            this.tlpViewerControlContents.Controls.Add(this.lblSelColGray, 0, 1);
            this.tlpViewerControlContents.Controls.Add(this.cmbColGray, 1, 1);
            this.tlpViewerControlContents.Controls.Add(this.lblReInterval, 0, 2);
            this.tlpViewerControlContents.Controls.Add(this.nupReInterval, 1, 2);
            this.tlpViewerControlContents.Controls.Add(this.label9, 2, 2);
            this.tlpViewerControlContents.Controls.Add(this.lblSplitLine01, 0, 3);
            this.tlpViewerControlContents.Controls.Add(this.tableLayoutPanel1, 0, 4);
            this.tlpViewerControlContents.Controls.Add(this.label8, 0, 5);
            this.tlpViewerControlContents.Controls.Add(this.tableLayoutPanel2, 0, 6);
            this.tlpViewerControlContents.Controls.Add(this.label11, 0, 7);
            this.tlpViewerControlContents.Controls.Add(this.tlp1dHist, 0, 8);
            this.tlpViewerControlContents.Controls.Add(this.label75, 0, 9);
            this.tlpViewerControlContents.Controls.Add(this.tableLayoutPanel7, 0, 10);
            this.tlpViewerControlContents.Controls.Add(this.sepMA, 0, 11);
            this.tlpViewerControlContents.Controls.Add(this.tlpMA, 0, 12);
            this.tlpViewerControlContents.Controls.Add(this.sepSequential, 0, 13);
            this.tlpViewerControlContents.Controls.Add(this.tlpSequential, 0, 14);
            this.tlpViewerControlContents.AutoSize = true;
            this.tlpViewerControlContents.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.tlpViewerControlContents.ColumnCount = 3;
            this.tlpViewerControlContents.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 125F));
            this.tlpViewerControlContents.ColumnStyles.Add(new ColumnStyle());
            this.tlpViewerControlContents.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tlpViewerControlContents.Dock = DockStyle.Fill;
            this.tlpViewerControlContents.Name = "tlpViewerControlContents";
            this.tlpViewerControlContents.RowCount = 15;
            this.tlpViewerControlContents.RowStyles.Add(new RowStyle());
            this.tlpViewerControlContents.RowStyles.Add(new RowStyle());
            this.tlpViewerControlContents.RowStyles.Add(new RowStyle());
            this.tlpViewerControlContents.RowStyles.Add(new RowStyle());
            this.tlpViewerControlContents.RowStyles.Add(new RowStyle());
            this.tlpViewerControlContents.RowStyles.Add(new RowStyle());
            this.tlpViewerControlContents.RowStyles.Add(new RowStyle());
            this.tlpViewerControlContents.RowStyles.Add(new RowStyle());
            this.tlpViewerControlContents.RowStyles.Add(new RowStyle());
            this.tlpViewerControlContents.RowStyles.Add(new RowStyle());
            this.tlpViewerControlContents.RowStyles.Add(new RowStyle());
            this.tlpViewerControlContents.RowStyles.Add(new RowStyle());
            this.tlpViewerControlContents.RowStyles.Add(new RowStyle());
            this.tlpViewerControlContents.RowStyles.Add(new RowStyle());
            this.tlpViewerControlContents.RowStyles.Add(new RowStyle());
            this.tlpViewerControlContents.TabIndex = 1;
            // 
            // lbl2dViewMode
            // 
            this.lbl2dViewMode.AutoSize = true;
            this.lbl2dViewMode.Anchor = AnchorStyles.Left;
            this.lbl2dViewMode.Name = "lbl2dViewMode";
            this.lbl2dViewMode.Text = "Viewer Mode";
            // 
            // cmbViewerMode
            // 
            this.cmbViewerMode.Anchor = AnchorStyles.Left;
            this.cmbViewerMode.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbViewerMode.FormattingEnabled = true;
            this.cmbViewerMode.Name = "cmbViewerMode";
            this.cmbViewerMode.Size = new Size(170, 20);
            this.cmbViewerMode.TabIndex = 0;
            // 
            // lblSelColGray
            // 
            this.lblSelColGray.AutoSize = true;
            this.lblSelColGray.Anchor = AnchorStyles.Left;
            this.lblSelColGray.Name = "lblSelColGray";
            this.lblSelColGray.Text = "Color / Gray";
            // 
            // cmbColGray
            // 
            this.cmbColGray.Anchor = AnchorStyles.Left;
            this.cmbColGray.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbColGray.FormattingEnabled = true;
            this.cmbColGray.Name = "cmbColGray";
            this.cmbColGray.Size = new Size(170, 20);
            this.cmbColGray.TabIndex = 1;
            // 
            // lblReInterval
            // 
            this.lblReInterval.AutoSize = true;
            this.lblReInterval.Anchor = AnchorStyles.Left;
            this.lblReInterval.Name = "lblReInterval";
            this.lblReInterval.Text = "Renew Interval";
            // 
            // nupReInterval
            // 
            this.nupReInterval.Anchor = AnchorStyles.Left;
            this.nupReInterval.Increment = new decimal(new int[] { 100, 0, 0, 0});
            this.nupReInterval.Maximum = new decimal(new int[] { 60000, 0, 0, 0});
            this.nupReInterval.Minimum = new decimal(new int[] { 1, 0, 0, 0});
            this.nupReInterval.Name = "nupReInterval";
            this.nupReInterval.Size = new Size(90, 20);
            this.nupReInterval.TabIndex = 2;
            this.nupReInterval.Value = new decimal(new int[] { 100, 0, 0, 0});
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Anchor = AnchorStyles.Left;
            this.label9.Name = "label9";
            this.label9.Text = "ms";
            // 
            // lblSplitLine01
            // 
            this.lblSplitLine01.Anchor = ((AnchorStyles)((AnchorStyles.Left | AnchorStyles.Right)));
            this.lblSplitLine01.BorderStyle = BorderStyle.Fixed3D;
            this.lblSplitLine01.Margin = new Padding(3, 6, 3, 6);
            this.lblSplitLine01.Name = "lblSplitLine01";
            this.tlpViewerControlContents.SetColumnSpan(this.lblSplitLine01, 3);
            this.lblSplitLine01.Size = new Size(100, 2);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.Controls.Add(this.chkEnable2D, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.label60, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel3, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.label59, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel8, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.label12, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this.label13, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel3, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.label53, 2, 3);
            this.tableLayoutPanel1.Controls.Add(this.label54, 1, 4);
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 125F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 5;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tlpViewerControlContents.SetColumnSpan(this.tableLayoutPanel1, 3);
            this.tableLayoutPanel1.TabIndex = 3;
            // 
            // chkEnable2D
            // 
            this.chkEnable2D.AutoSize = true;
            this.chkEnable2D.Anchor = AnchorStyles.Left;
            this.chkEnable2D.Name = "chkEnable2D";
            this.tableLayoutPanel1.SetColumnSpan(this.chkEnable2D, 3);
            this.chkEnable2D.TabIndex = 0;
            this.chkEnable2D.Text = "2D Image";
            this.chkEnable2D.UseVisualStyleBackColor = true;
            // 
            // label60
            // 
            this.label60.AutoSize = true;
            this.label60.Anchor = AnchorStyles.Left;
            this.label60.Name = "label60";
            this.label60.Text = "Auto Range";
            // 
            // flowLayoutPanel3
            // 
            this.flowLayoutPanel3.Controls.Add(this.chkAuto2dRange);
            this.flowLayoutPanel3.Controls.Add(this.label10);
            this.flowLayoutPanel3.AutoSize = true;
            this.flowLayoutPanel3.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel3.Anchor = AnchorStyles.Left;
            this.flowLayoutPanel3.Name = "flowLayoutPanel3";
            this.tableLayoutPanel1.SetColumnSpan(this.flowLayoutPanel3, 2);
            this.flowLayoutPanel3.TabIndex = 1;
            this.flowLayoutPanel3.WrapContents = false;
            // 
            // chkAuto2dRange
            // 
            this.chkAuto2dRange.AutoSize = true;
            this.chkAuto2dRange.Anchor = AnchorStyles.Left;
            this.chkAuto2dRange.Name = "chkAuto2dRange";
            this.chkAuto2dRange.TabIndex = 0;
            this.chkAuto2dRange.Text = "On";
            this.chkAuto2dRange.UseVisualStyleBackColor = true;
            this.chkAuto2dRange.CheckedChanged += new System.EventHandler(this.chkAuto2dRange_CheckedChanged);
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Anchor = AnchorStyles.Left;
            this.label10.ForeColor = SystemColors.GrayText;
            this.label10.Name = "label10";
            this.label10.Text = "(off: Min / Max below)";
            // 
            // label59
            // 
            this.label59.AutoSize = true;
            this.label59.Anchor = AnchorStyles.Left;
            this.label59.Name = "label59";
            this.label59.Text = "Range";
            // 
            // tableLayoutPanel8
            // 
            this.tableLayoutPanel8.Controls.Add(this.label21, 0, 0);
            this.tableLayoutPanel8.Controls.Add(this.nup2dMin, 1, 0);
            this.tableLayoutPanel8.Controls.Add(this.label82, 2, 0);
            this.tableLayoutPanel8.Controls.Add(this.nup2dMax, 3, 0);
            this.tableLayoutPanel8.Controls.Add(this.lblMASum2dMinRangeTitle, 0, 1);
            this.tableLayoutPanel8.Controls.Add(this.lblMASum2dMinRangeValue, 1, 1);
            this.tableLayoutPanel8.Controls.Add(this.lblMASum2dMaxRangeTitle, 2, 1);
            this.tableLayoutPanel8.Controls.Add(this.lblMASum2dMaxRangeValue, 3, 1);
            this.tableLayoutPanel8.AutoSize = true;
            this.tableLayoutPanel8.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel8.ColumnCount = 4;
            this.tableLayoutPanel8.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel8.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel8.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel8.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel8.Dock = DockStyle.Fill;
            this.tableLayoutPanel8.Name = "tableLayoutPanel8";
            this.tableLayoutPanel8.RowCount = 2;
            this.tableLayoutPanel8.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel8.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel8.TabIndex = 2;
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Anchor = AnchorStyles.Left;
            this.label21.Name = "label21";
            this.label21.Text = "Min";
            // 
            // nup2dMin
            // 
            this.nup2dMin.Anchor = AnchorStyles.Left;
            this.nup2dMin.Maximum = new decimal(new int[] { 1000000000, 0, 0, 0});
            this.nup2dMin.Minimum = new decimal(new int[] { 1000000000, 0, 0, -2147483648});
            this.nup2dMin.Name = "nup2dMin";
            this.nup2dMin.Size = new Size(90, 20);
            this.nup2dMin.TabIndex = 0;
            this.nup2dMin.ValueChanged += new System.EventHandler(this.nup2dMin_ValueChanged);
            // 
            // label82
            // 
            this.label82.AutoSize = true;
            this.label82.Anchor = AnchorStyles.Left;
            this.label82.Name = "label82";
            this.label82.Text = "Max";
            // 
            // nup2dMax
            // 
            this.nup2dMax.Anchor = AnchorStyles.Left;
            this.nup2dMax.Maximum = new decimal(new int[] { 1000000000, 0, 0, 0});
            this.nup2dMax.Minimum = new decimal(new int[] { 1000000000, 0, 0, -2147483648});
            this.nup2dMax.Name = "nup2dMax";
            this.nup2dMax.Size = new Size(90, 20);
            this.nup2dMax.TabIndex = 1;
            this.nup2dMax.ValueChanged += new System.EventHandler(this.nup2dMax_ValueChanged);
            // 
            // lblMASum2dMinRangeTitle
            // 
            this.lblMASum2dMinRangeTitle.AutoSize = true;
            this.lblMASum2dMinRangeTitle.Anchor = AnchorStyles.Left;
            this.lblMASum2dMinRangeTitle.Name = "lblMASum2dMinRangeTitle";
            this.lblMASum2dMinRangeTitle.Text = "MA Sum Min";
            // 
            // lblMASum2dMinRangeValue
            // 
            this.lblMASum2dMinRangeValue.AutoSize = true;
            this.lblMASum2dMinRangeValue.Anchor = AnchorStyles.Left;
            this.lblMASum2dMinRangeValue.Name = "lblMASum2dMinRangeValue";
            this.lblMASum2dMinRangeValue.Text = "0";
            // 
            // lblMASum2dMaxRangeTitle
            // 
            this.lblMASum2dMaxRangeTitle.AutoSize = true;
            this.lblMASum2dMaxRangeTitle.Anchor = AnchorStyles.Left;
            this.lblMASum2dMaxRangeTitle.Name = "lblMASum2dMaxRangeTitle";
            this.lblMASum2dMaxRangeTitle.Text = "MA Sum Max";
            // 
            // lblMASum2dMaxRangeValue
            // 
            this.lblMASum2dMaxRangeValue.AutoSize = true;
            this.lblMASum2dMaxRangeValue.Anchor = AnchorStyles.Left;
            this.lblMASum2dMaxRangeValue.Name = "lblMASum2dMaxRangeValue";
            this.lblMASum2dMaxRangeValue.Text = "0";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Anchor = AnchorStyles.Left;
            this.label12.Name = "label12";
            this.label12.Text = "ADU";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Anchor = AnchorStyles.Left;
            this.label13.Name = "label13";
            this.label13.Text = "ROI";
            // 
            // tableLayoutPanel3
            // 
            this.tableLayoutPanel3.Controls.Add(this.label27, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.nup2dCaMin, 1, 0);
            this.tableLayoutPanel3.Controls.Add(this.label28, 2, 0);
            this.tableLayoutPanel3.Controls.Add(this.nup2dCaMax, 3, 0);
            this.tableLayoutPanel3.Controls.Add(this.label29, 0, 1);
            this.tableLayoutPanel3.Controls.Add(this.nup2dRaMin, 1, 1);
            this.tableLayoutPanel3.Controls.Add(this.label30, 2, 1);
            this.tableLayoutPanel3.Controls.Add(this.nup2dRaMax, 3, 1);
            this.tableLayoutPanel3.AutoSize = true;
            this.tableLayoutPanel3.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel3.ColumnCount = 4;
            this.tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel3.Dock = DockStyle.Fill;
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.RowCount = 2;
            this.tableLayoutPanel3.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel3.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel3.TabIndex = 3;
            // 
            // label27
            // 
            this.label27.AutoSize = true;
            this.label27.Anchor = AnchorStyles.Left;
            this.label27.Name = "label27";
            this.label27.Text = "Column Min";
            // 
            // nup2dCaMin
            // 
            this.nup2dCaMin.Anchor = AnchorStyles.Left;
            this.nup2dCaMin.Name = "nup2dCaMin";
            this.nup2dCaMin.Size = new Size(70, 20);
            this.nup2dCaMin.TabIndex = 0;
            // 
            // label28
            // 
            this.label28.AutoSize = true;
            this.label28.Anchor = AnchorStyles.Left;
            this.label28.Name = "label28";
            this.label28.Text = "Column Max";
            // 
            // nup2dCaMax
            // 
            this.nup2dCaMax.Anchor = AnchorStyles.Left;
            this.nup2dCaMax.Name = "nup2dCaMax";
            this.nup2dCaMax.Size = new Size(70, 20);
            this.nup2dCaMax.TabIndex = 1;
            // 
            // label29
            // 
            this.label29.AutoSize = true;
            this.label29.Anchor = AnchorStyles.Left;
            this.label29.Name = "label29";
            this.label29.Text = "Row Min";
            // 
            // nup2dRaMin
            // 
            this.nup2dRaMin.Anchor = AnchorStyles.Left;
            this.nup2dRaMin.Name = "nup2dRaMin";
            this.nup2dRaMin.Size = new Size(70, 20);
            this.nup2dRaMin.TabIndex = 2;
            // 
            // label30
            // 
            this.label30.AutoSize = true;
            this.label30.Anchor = AnchorStyles.Left;
            this.label30.Name = "label30";
            this.label30.Text = "Row Max";
            // 
            // nup2dRaMax
            // 
            this.nup2dRaMax.Anchor = AnchorStyles.Left;
            this.nup2dRaMax.Name = "nup2dRaMax";
            this.nup2dRaMax.Size = new Size(70, 20);
            this.nup2dRaMax.TabIndex = 3;
            // 
            // label53
            // 
            this.label53.AutoSize = true;
            this.label53.Anchor = AnchorStyles.Left;
            this.label53.Name = "label53";
            this.label53.Text = "pixel";
            // 
            // label54
            // 
            this.label54.AutoSize = true;
            this.label54.Anchor = AnchorStyles.Left;
            this.label54.ForeColor = SystemColors.GrayText;
            this.label54.Name = "label54";
            this.tableLayoutPanel1.SetColumnSpan(this.label54, 2);
            this.label54.Text = "ROI: columns and rows counted from 0, both ends included.";
            // 
            // label8
            // 
            this.label8.Anchor = ((AnchorStyles)((AnchorStyles.Left | AnchorStyles.Right)));
            this.label8.BorderStyle = BorderStyle.Fixed3D;
            this.label8.Margin = new Padding(3, 6, 3, 6);
            this.label8.Name = "label8";
            this.tlpViewerControlContents.SetColumnSpan(this.label8, 3);
            this.label8.Size = new Size(100, 2);
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.Controls.Add(this.chkEnable2dSum, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.label52, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.flowLayoutPanel5, 1, 1);
            this.tableLayoutPanel2.Controls.Add(this.label51, 0, 2);
            this.tableLayoutPanel2.Controls.Add(this.tableLayoutPanel6, 1, 2);
            this.tableLayoutPanel2.Controls.Add(this.label50, 2, 2);
            this.tableLayoutPanel2.Controls.Add(this.label49, 0, 3);
            this.tableLayoutPanel2.Controls.Add(this.tableLayoutPanel4, 1, 3);
            this.tableLayoutPanel2.Controls.Add(this.label48, 2, 3);
            this.tableLayoutPanel2.Controls.Add(this.label47, 1, 4);
            this.tableLayoutPanel2.Controls.Add(this.label15, 0, 5);
            this.tableLayoutPanel2.Controls.Add(this.chkEnableAdu, 1, 5);
            this.tableLayoutPanel2.Controls.Add(this.label25, 0, 6);
            this.tableLayoutPanel2.Controls.Add(this.nupAduThre, 1, 6);
            this.tableLayoutPanel2.Controls.Add(this.label26, 2, 6);
            this.tableLayoutPanel2.Controls.Add(this.label31, 1, 7);
            this.tableLayoutPanel2.AutoSize = true;
            this.tableLayoutPanel2.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel2.ColumnCount = 3;
            this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 125F));
            this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel2.Dock = DockStyle.Fill;
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 8;
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle());
            this.tlpViewerControlContents.SetColumnSpan(this.tableLayoutPanel2, 3);
            this.tableLayoutPanel2.TabIndex = 4;
            // 
            // chkEnable2dSum
            // 
            this.chkEnable2dSum.AutoSize = true;
            this.chkEnable2dSum.Anchor = AnchorStyles.Left;
            this.chkEnable2dSum.Name = "chkEnable2dSum";
            this.tableLayoutPanel2.SetColumnSpan(this.chkEnable2dSum, 3);
            this.chkEnable2dSum.TabIndex = 0;
            this.chkEnable2dSum.Text = "2D Sum Image";
            this.chkEnable2dSum.UseVisualStyleBackColor = true;
            // 
            // label52
            // 
            this.label52.AutoSize = true;
            this.label52.Anchor = AnchorStyles.Left;
            this.label52.Name = "label52";
            this.label52.Text = "Auto Range";
            // 
            // flowLayoutPanel5
            // 
            this.flowLayoutPanel5.Controls.Add(this.chkAuto2dSumRange);
            this.flowLayoutPanel5.Controls.Add(this.label14);
            this.flowLayoutPanel5.AutoSize = true;
            this.flowLayoutPanel5.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel5.Anchor = AnchorStyles.Left;
            this.flowLayoutPanel5.Name = "flowLayoutPanel5";
            this.tableLayoutPanel2.SetColumnSpan(this.flowLayoutPanel5, 2);
            this.flowLayoutPanel5.TabIndex = 1;
            this.flowLayoutPanel5.WrapContents = false;
            // 
            // chkAuto2dSumRange
            // 
            this.chkAuto2dSumRange.AutoSize = true;
            this.chkAuto2dSumRange.Anchor = AnchorStyles.Left;
            this.chkAuto2dSumRange.Name = "chkAuto2dSumRange";
            this.chkAuto2dSumRange.TabIndex = 0;
            this.chkAuto2dSumRange.Text = "On";
            this.chkAuto2dSumRange.UseVisualStyleBackColor = true;
            this.chkAuto2dSumRange.CheckedChanged += new System.EventHandler(this.chkAuto2dSumRange_CheckedChanged);
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Anchor = AnchorStyles.Left;
            this.label14.ForeColor = SystemColors.GrayText;
            this.label14.Name = "label14";
            this.label14.Text = "(off: Min / Max below)";
            // 
            // label51
            // 
            this.label51.AutoSize = true;
            this.label51.Anchor = AnchorStyles.Left;
            this.label51.Name = "label51";
            this.label51.Text = "Range";
            // 
            // tableLayoutPanel6
            // 
            this.tableLayoutPanel6.Controls.Add(this.label23, 0, 0);
            this.tableLayoutPanel6.Controls.Add(this.nup2dSumMin, 1, 0);
            this.tableLayoutPanel6.Controls.Add(this.label24, 2, 0);
            this.tableLayoutPanel6.Controls.Add(this.nup2dSumMax, 3, 0);
            this.tableLayoutPanel6.Controls.Add(this.lblMASum2dSumMinRangeTitle, 0, 1);
            this.tableLayoutPanel6.Controls.Add(this.lblMASum2dSumMinRangeValue, 1, 1);
            this.tableLayoutPanel6.Controls.Add(this.lblMASum2dSumMaxRangeTitle, 2, 1);
            this.tableLayoutPanel6.Controls.Add(this.lblMASum2dSumMaxRangeValue, 3, 1);
            this.tableLayoutPanel6.AutoSize = true;
            this.tableLayoutPanel6.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel6.ColumnCount = 4;
            this.tableLayoutPanel6.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel6.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel6.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel6.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel6.Dock = DockStyle.Fill;
            this.tableLayoutPanel6.Name = "tableLayoutPanel6";
            this.tableLayoutPanel6.RowCount = 2;
            this.tableLayoutPanel6.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel6.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel6.TabIndex = 2;
            // 
            // label23
            // 
            this.label23.AutoSize = true;
            this.label23.Anchor = AnchorStyles.Left;
            this.label23.Name = "label23";
            this.label23.Text = "Min";
            // 
            // nup2dSumMin
            // 
            this.nup2dSumMin.Anchor = AnchorStyles.Left;
            this.nup2dSumMin.Maximum = new decimal(new int[] { 1000000000, 0, 0, 0});
            this.nup2dSumMin.Minimum = new decimal(new int[] { 1000000000, 0, 0, -2147483648});
            this.nup2dSumMin.Name = "nup2dSumMin";
            this.nup2dSumMin.Size = new Size(90, 20);
            this.nup2dSumMin.TabIndex = 0;
            this.nup2dSumMin.ValueChanged += new System.EventHandler(this.nup2dSumMin_ValueChanged);
            // 
            // label24
            // 
            this.label24.AutoSize = true;
            this.label24.Anchor = AnchorStyles.Left;
            this.label24.Name = "label24";
            this.label24.Text = "Max";
            // 
            // nup2dSumMax
            // 
            this.nup2dSumMax.Anchor = AnchorStyles.Left;
            this.nup2dSumMax.Maximum = new decimal(new int[] { 1000000000, 0, 0, 0});
            this.nup2dSumMax.Minimum = new decimal(new int[] { 1000000000, 0, 0, -2147483648});
            this.nup2dSumMax.Name = "nup2dSumMax";
            this.nup2dSumMax.Size = new Size(90, 20);
            this.nup2dSumMax.TabIndex = 1;
            this.nup2dSumMax.ValueChanged += new System.EventHandler(this.nup2dSumMax_ValueChanged);
            // 
            // lblMASum2dSumMinRangeTitle
            // 
            this.lblMASum2dSumMinRangeTitle.AutoSize = true;
            this.lblMASum2dSumMinRangeTitle.Anchor = AnchorStyles.Left;
            this.lblMASum2dSumMinRangeTitle.Name = "lblMASum2dSumMinRangeTitle";
            this.lblMASum2dSumMinRangeTitle.Text = "MA Sum Min";
            // 
            // lblMASum2dSumMinRangeValue
            // 
            this.lblMASum2dSumMinRangeValue.AutoSize = true;
            this.lblMASum2dSumMinRangeValue.Anchor = AnchorStyles.Left;
            this.lblMASum2dSumMinRangeValue.Name = "lblMASum2dSumMinRangeValue";
            this.lblMASum2dSumMinRangeValue.Text = "0";
            // 
            // lblMASum2dSumMaxRangeTitle
            // 
            this.lblMASum2dSumMaxRangeTitle.AutoSize = true;
            this.lblMASum2dSumMaxRangeTitle.Anchor = AnchorStyles.Left;
            this.lblMASum2dSumMaxRangeTitle.Name = "lblMASum2dSumMaxRangeTitle";
            this.lblMASum2dSumMaxRangeTitle.Text = "MA Sum Max";
            // 
            // lblMASum2dSumMaxRangeValue
            // 
            this.lblMASum2dSumMaxRangeValue.AutoSize = true;
            this.lblMASum2dSumMaxRangeValue.Anchor = AnchorStyles.Left;
            this.lblMASum2dSumMaxRangeValue.Name = "lblMASum2dSumMaxRangeValue";
            this.lblMASum2dSumMaxRangeValue.Text = "0";
            // 
            // label50
            // 
            this.label50.AutoSize = true;
            this.label50.Anchor = AnchorStyles.Left;
            this.label50.Name = "label50";
            this.label50.Text = "ADU";
            // 
            // label49
            // 
            this.label49.AutoSize = true;
            this.label49.Anchor = AnchorStyles.Left;
            this.label49.Name = "label49";
            this.label49.Text = "ROI";
            // 
            // tableLayoutPanel4
            // 
            this.tableLayoutPanel4.Controls.Add(this.label17, 0, 0);
            this.tableLayoutPanel4.Controls.Add(this.nup2dSumCaMin, 1, 0);
            this.tableLayoutPanel4.Controls.Add(this.label18, 2, 0);
            this.tableLayoutPanel4.Controls.Add(this.nup2dSumCaMax, 3, 0);
            this.tableLayoutPanel4.Controls.Add(this.label19, 0, 1);
            this.tableLayoutPanel4.Controls.Add(this.nup2dSumRaMin, 1, 1);
            this.tableLayoutPanel4.Controls.Add(this.label20, 2, 1);
            this.tableLayoutPanel4.Controls.Add(this.nup2dSumRaMax, 3, 1);
            this.tableLayoutPanel4.AutoSize = true;
            this.tableLayoutPanel4.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel4.ColumnCount = 4;
            this.tableLayoutPanel4.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel4.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel4.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel4.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel4.Dock = DockStyle.Fill;
            this.tableLayoutPanel4.Name = "tableLayoutPanel4";
            this.tableLayoutPanel4.RowCount = 2;
            this.tableLayoutPanel4.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel4.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel4.TabIndex = 3;
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Anchor = AnchorStyles.Left;
            this.label17.Name = "label17";
            this.label17.Text = "Column Min";
            // 
            // nup2dSumCaMin
            // 
            this.nup2dSumCaMin.Anchor = AnchorStyles.Left;
            this.nup2dSumCaMin.Name = "nup2dSumCaMin";
            this.nup2dSumCaMin.Size = new Size(70, 20);
            this.nup2dSumCaMin.TabIndex = 0;
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Anchor = AnchorStyles.Left;
            this.label18.Name = "label18";
            this.label18.Text = "Column Max";
            // 
            // nup2dSumCaMax
            // 
            this.nup2dSumCaMax.Anchor = AnchorStyles.Left;
            this.nup2dSumCaMax.Name = "nup2dSumCaMax";
            this.nup2dSumCaMax.Size = new Size(70, 20);
            this.nup2dSumCaMax.TabIndex = 1;
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Anchor = AnchorStyles.Left;
            this.label19.Name = "label19";
            this.label19.Text = "Row Min";
            // 
            // nup2dSumRaMin
            // 
            this.nup2dSumRaMin.Anchor = AnchorStyles.Left;
            this.nup2dSumRaMin.Name = "nup2dSumRaMin";
            this.nup2dSumRaMin.Size = new Size(70, 20);
            this.nup2dSumRaMin.TabIndex = 2;
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Anchor = AnchorStyles.Left;
            this.label20.Name = "label20";
            this.label20.Text = "Row Max";
            // 
            // nup2dSumRaMax
            // 
            this.nup2dSumRaMax.Anchor = AnchorStyles.Left;
            this.nup2dSumRaMax.Name = "nup2dSumRaMax";
            this.nup2dSumRaMax.Size = new Size(70, 20);
            this.nup2dSumRaMax.TabIndex = 3;
            // 
            // label48
            // 
            this.label48.AutoSize = true;
            this.label48.Anchor = AnchorStyles.Left;
            this.label48.Name = "label48";
            this.label48.Text = "pixel";
            // 
            // label47
            // 
            this.label47.AutoSize = true;
            this.label47.Anchor = AnchorStyles.Left;
            this.label47.ForeColor = SystemColors.GrayText;
            this.label47.Name = "label47";
            this.tableLayoutPanel2.SetColumnSpan(this.label47, 2);
            this.label47.Text = "ROI: columns and rows counted from 0, both ends included.";
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Anchor = AnchorStyles.Left;
            this.label15.Name = "label15";
            this.label15.Text = "ADU Threshold";
            // 
            // chkEnableAdu
            // 
            this.chkEnableAdu.AutoSize = true;
            this.chkEnableAdu.Anchor = AnchorStyles.Left;
            this.chkEnableAdu.Name = "chkEnableAdu";
            this.chkEnableAdu.TabIndex = 4;
            this.chkEnableAdu.Text = "On";
            this.chkEnableAdu.UseVisualStyleBackColor = true;
            // 
            // label25
            // 
            this.label25.AutoSize = true;
            this.label25.Anchor = AnchorStyles.Left;
            this.label25.Name = "label25";
            this.label25.Text = "Threshold";
            // 
            // nupAduThre
            // 
            this.nupAduThre.Anchor = AnchorStyles.Left;
            this.nupAduThre.Maximum = new decimal(new int[] { 100000, 0, 0, 0});
            this.nupAduThre.Minimum = new decimal(new int[] { 100000, 0, 0, -2147483648});
            this.nupAduThre.Name = "nupAduThre";
            this.nupAduThre.Size = new Size(90, 20);
            this.nupAduThre.TabIndex = 5;
            // 
            // label26
            // 
            this.label26.AutoSize = true;
            this.label26.Anchor = AnchorStyles.Left;
            this.label26.Name = "label26";
            this.label26.Text = "ADU";
            // 
            // label31
            // 
            this.label31.AutoSize = true;
            this.label31.Anchor = AnchorStyles.Left;
            this.label31.ForeColor = SystemColors.GrayText;
            this.label31.Name = "label31";
            this.tableLayoutPanel2.SetColumnSpan(this.label31, 2);
            this.label31.Text = "The threshold is applied from the next measurement.";
            // 
            // label11
            // 
            this.label11.Anchor = ((AnchorStyles)((AnchorStyles.Left | AnchorStyles.Right)));
            this.label11.BorderStyle = BorderStyle.Fixed3D;
            this.label11.Margin = new Padding(3, 6, 3, 6);
            this.label11.Name = "label11";
            this.tlpViewerControlContents.SetColumnSpan(this.label11, 3);
            this.label11.Size = new Size(100, 2);
            // 
            // tlp1dHist
            // 
            this.tlp1dHist.Controls.Add(this.chkEnable1dHist, 0, 0);
            this.tlp1dHist.Controls.Add(this.label62, 0, 1);
            this.tlp1dHist.Controls.Add(this.nup1dBinWidth, 1, 1);
            this.tlp1dHist.Controls.Add(this.label64, 2, 1);
            this.tlp1dHist.Controls.Add(this.label61, 0, 2);
            this.tlp1dHist.Controls.Add(this.flowLayoutPanel1, 1, 2);
            this.tlp1dHist.Controls.Add(this.label58, 0, 3);
            this.tlp1dHist.Controls.Add(this.tableLayoutPanel5, 1, 3);
            this.tlp1dHist.Controls.Add(this.label57, 2, 3);
            this.tlp1dHist.Controls.Add(this.label6, 0, 4);
            this.tlp1dHist.Controls.Add(this.tableLayoutPanel12, 1, 4);
            this.tlp1dHist.Controls.Add(this.label56, 2, 4);
            this.tlp1dHist.Controls.Add(this.label55, 1, 5);
            this.tlp1dHist.Controls.Add(this.label5, 0, 6);
            this.tlp1dHist.Controls.Add(this.chkLogY, 1, 6);
            this.tlp1dHist.Controls.Add(this.label74, 2, 6);
            this.tlp1dHist.AutoSize = true;
            this.tlp1dHist.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.tlp1dHist.ColumnCount = 3;
            this.tlp1dHist.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 125F));
            this.tlp1dHist.ColumnStyles.Add(new ColumnStyle());
            this.tlp1dHist.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tlp1dHist.Dock = DockStyle.Fill;
            this.tlp1dHist.Name = "tlp1dHist";
            this.tlp1dHist.RowCount = 7;
            this.tlp1dHist.RowStyles.Add(new RowStyle());
            this.tlp1dHist.RowStyles.Add(new RowStyle());
            this.tlp1dHist.RowStyles.Add(new RowStyle());
            this.tlp1dHist.RowStyles.Add(new RowStyle());
            this.tlp1dHist.RowStyles.Add(new RowStyle());
            this.tlp1dHist.RowStyles.Add(new RowStyle());
            this.tlp1dHist.RowStyles.Add(new RowStyle());
            this.tlpViewerControlContents.SetColumnSpan(this.tlp1dHist, 3);
            this.tlp1dHist.TabIndex = 5;
            // 
            // chkEnable1dHist
            // 
            this.chkEnable1dHist.AutoSize = true;
            this.chkEnable1dHist.Anchor = AnchorStyles.Left;
            this.chkEnable1dHist.Name = "chkEnable1dHist";
            this.tlp1dHist.SetColumnSpan(this.chkEnable1dHist, 3);
            this.chkEnable1dHist.TabIndex = 0;
            this.chkEnable1dHist.Text = "1D Histogram";
            this.chkEnable1dHist.UseVisualStyleBackColor = true;
            // 
            // label62
            // 
            this.label62.AutoSize = true;
            this.label62.Anchor = AnchorStyles.Left;
            this.label62.Name = "label62";
            this.label62.Text = "Bin Width";
            // 
            // nup1dBinWidth
            // 
            this.nup1dBinWidth.Anchor = AnchorStyles.Left;
            this.nup1dBinWidth.Minimum = new decimal(new int[] { 1, 0, 0, 0});
            this.nup1dBinWidth.Name = "nup1dBinWidth";
            this.nup1dBinWidth.Size = new Size(90, 20);
            this.nup1dBinWidth.TabIndex = 1;
            // 
            // label64
            // 
            this.label64.AutoSize = true;
            this.label64.Anchor = AnchorStyles.Left;
            this.label64.Name = "label64";
            this.label64.Text = "ADU";
            // 
            // label61
            // 
            this.label61.AutoSize = true;
            this.label61.Anchor = AnchorStyles.Left;
            this.label61.Name = "label61";
            this.label61.Text = "Count Auto Range";
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.chkAuto1DHistCountRange);
            this.flowLayoutPanel1.Controls.Add(this.label4);
            this.flowLayoutPanel1.AutoSize = true;
            this.flowLayoutPanel1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel1.Anchor = AnchorStyles.Left;
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.tlp1dHist.SetColumnSpan(this.flowLayoutPanel1, 2);
            this.flowLayoutPanel1.TabIndex = 2;
            this.flowLayoutPanel1.WrapContents = false;
            // 
            // chkAuto1DHistCountRange
            // 
            this.chkAuto1DHistCountRange.AutoSize = true;
            this.chkAuto1DHistCountRange.Anchor = AnchorStyles.Left;
            this.chkAuto1DHistCountRange.Name = "chkAuto1DHistCountRange";
            this.chkAuto1DHistCountRange.TabIndex = 0;
            this.chkAuto1DHistCountRange.Text = "On";
            this.chkAuto1DHistCountRange.UseVisualStyleBackColor = true;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Anchor = AnchorStyles.Left;
            this.label4.ForeColor = SystemColors.GrayText;
            this.label4.Name = "label4";
            this.label4.Text = "(off: Count Min / Max below)";
            // 
            // label58
            // 
            this.label58.AutoSize = true;
            this.label58.Anchor = AnchorStyles.Left;
            this.label58.Name = "label58";
            this.label58.Text = "Range";
            // 
            // tableLayoutPanel5
            // 
            this.tableLayoutPanel5.Controls.Add(this.label2, 0, 0);
            this.tableLayoutPanel5.Controls.Add(this.nup1dAduMin, 1, 0);
            this.tableLayoutPanel5.Controls.Add(this.label7, 2, 0);
            this.tableLayoutPanel5.Controls.Add(this.nup1dAduMax, 3, 0);
            this.tableLayoutPanel5.Controls.Add(this.lblMASum1dHistAduMinRangeTitle, 0, 1);
            this.tableLayoutPanel5.Controls.Add(this.lblMASum1dHistAduMinRangeValue, 1, 1);
            this.tableLayoutPanel5.Controls.Add(this.lblMASum1dHistAduMaxRangeTitle, 2, 1);
            this.tableLayoutPanel5.Controls.Add(this.lblMASum1dHistAduMaxRangeValue, 3, 1);
            this.tableLayoutPanel5.Controls.Add(this.label3, 0, 2);
            this.tableLayoutPanel5.Controls.Add(this.nup1dCountMin, 1, 2);
            this.tableLayoutPanel5.Controls.Add(this.label1, 2, 2);
            this.tableLayoutPanel5.Controls.Add(this.nup1dCountMax, 3, 2);
            this.tableLayoutPanel5.AutoSize = true;
            this.tableLayoutPanel5.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel5.ColumnCount = 4;
            this.tableLayoutPanel5.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel5.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel5.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel5.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel5.Dock = DockStyle.Fill;
            this.tableLayoutPanel5.Name = "tableLayoutPanel5";
            this.tableLayoutPanel5.RowCount = 3;
            this.tableLayoutPanel5.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel5.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel5.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel5.TabIndex = 3;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Anchor = AnchorStyles.Left;
            this.label2.Name = "label2";
            this.label2.Text = "ADU Min";
            // 
            // nup1dAduMin
            // 
            this.nup1dAduMin.Anchor = AnchorStyles.Left;
            this.nup1dAduMin.Maximum = new decimal(new int[] { 1000000000, 0, 0, 0});
            this.nup1dAduMin.Minimum = new decimal(new int[] { 1000000000, 0, 0, -2147483648});
            this.nup1dAduMin.Name = "nup1dAduMin";
            this.nup1dAduMin.Size = new Size(90, 20);
            this.nup1dAduMin.TabIndex = 0;
            this.nup1dAduMin.ValueChanged += new System.EventHandler(this.nup1dAduMin_ValueChanged);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Anchor = AnchorStyles.Left;
            this.label7.Name = "label7";
            this.label7.Text = "ADU Max";
            // 
            // nup1dAduMax
            // 
            this.nup1dAduMax.Anchor = AnchorStyles.Left;
            this.nup1dAduMax.Maximum = new decimal(new int[] { 1000000000, 0, 0, 0});
            this.nup1dAduMax.Minimum = new decimal(new int[] { 1000000000, 0, 0, -2147483648});
            this.nup1dAduMax.Name = "nup1dAduMax";
            this.nup1dAduMax.Size = new Size(90, 20);
            this.nup1dAduMax.TabIndex = 1;
            this.nup1dAduMax.ValueChanged += new System.EventHandler(this.nup1dAduMax_ValueChanged);
            // 
            // lblMASum1dHistAduMinRangeTitle
            // 
            this.lblMASum1dHistAduMinRangeTitle.AutoSize = true;
            this.lblMASum1dHistAduMinRangeTitle.Anchor = AnchorStyles.Left;
            this.lblMASum1dHistAduMinRangeTitle.Name = "lblMASum1dHistAduMinRangeTitle";
            this.lblMASum1dHistAduMinRangeTitle.Text = "MA Sum ADU Min";
            // 
            // lblMASum1dHistAduMinRangeValue
            // 
            this.lblMASum1dHistAduMinRangeValue.AutoSize = true;
            this.lblMASum1dHistAduMinRangeValue.Anchor = AnchorStyles.Left;
            this.lblMASum1dHistAduMinRangeValue.Name = "lblMASum1dHistAduMinRangeValue";
            this.lblMASum1dHistAduMinRangeValue.Text = "0";
            // 
            // lblMASum1dHistAduMaxRangeTitle
            // 
            this.lblMASum1dHistAduMaxRangeTitle.AutoSize = true;
            this.lblMASum1dHistAduMaxRangeTitle.Anchor = AnchorStyles.Left;
            this.lblMASum1dHistAduMaxRangeTitle.Name = "lblMASum1dHistAduMaxRangeTitle";
            this.lblMASum1dHistAduMaxRangeTitle.Text = "MA Sum ADU Max";
            // 
            // lblMASum1dHistAduMaxRangeValue
            // 
            this.lblMASum1dHistAduMaxRangeValue.AutoSize = true;
            this.lblMASum1dHistAduMaxRangeValue.Anchor = AnchorStyles.Left;
            this.lblMASum1dHistAduMaxRangeValue.Name = "lblMASum1dHistAduMaxRangeValue";
            this.lblMASum1dHistAduMaxRangeValue.Text = "0";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Anchor = AnchorStyles.Left;
            this.label3.Name = "label3";
            this.label3.Text = "Count Min";
            // 
            // nup1dCountMin
            // 
            this.nup1dCountMin.Anchor = AnchorStyles.Left;
            this.nup1dCountMin.Name = "nup1dCountMin";
            this.nup1dCountMin.Size = new Size(90, 20);
            this.nup1dCountMin.TabIndex = 2;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Anchor = AnchorStyles.Left;
            this.label1.Name = "label1";
            this.label1.Text = "Count Max";
            // 
            // nup1dCountMax
            // 
            this.nup1dCountMax.Anchor = AnchorStyles.Left;
            this.nup1dCountMax.Name = "nup1dCountMax";
            this.nup1dCountMax.Size = new Size(90, 20);
            this.nup1dCountMax.TabIndex = 3;
            // 
            // label57
            // 
            this.label57.AutoSize = true;
            this.label57.Anchor = AnchorStyles.Left;
            this.label57.Name = "label57";
            this.label57.Text = "ADU / count";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Anchor = AnchorStyles.Left;
            this.label6.Name = "label6";
            this.label6.Text = "ROI";
            // 
            // tableLayoutPanel12
            // 
            this.tableLayoutPanel12.Controls.Add(this.label63, 0, 0);
            this.tableLayoutPanel12.Controls.Add(this.nup1dCaMin, 1, 0);
            this.tableLayoutPanel12.Controls.Add(this.label65, 2, 0);
            this.tableLayoutPanel12.Controls.Add(this.nup1dCaMax, 3, 0);
            this.tableLayoutPanel12.Controls.Add(this.label66, 0, 1);
            this.tableLayoutPanel12.Controls.Add(this.nup1dRaMin, 1, 1);
            this.tableLayoutPanel12.Controls.Add(this.label67, 2, 1);
            this.tableLayoutPanel12.Controls.Add(this.nup1dRaMax, 3, 1);
            this.tableLayoutPanel12.AutoSize = true;
            this.tableLayoutPanel12.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel12.ColumnCount = 4;
            this.tableLayoutPanel12.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel12.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel12.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel12.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel12.Dock = DockStyle.Fill;
            this.tableLayoutPanel12.Name = "tableLayoutPanel12";
            this.tableLayoutPanel12.RowCount = 2;
            this.tableLayoutPanel12.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel12.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel12.TabIndex = 4;
            // 
            // label63
            // 
            this.label63.AutoSize = true;
            this.label63.Anchor = AnchorStyles.Left;
            this.label63.Name = "label63";
            this.label63.Text = "Column Min";
            // 
            // nup1dCaMin
            // 
            this.nup1dCaMin.Anchor = AnchorStyles.Left;
            this.nup1dCaMin.Name = "nup1dCaMin";
            this.nup1dCaMin.Size = new Size(70, 20);
            this.nup1dCaMin.TabIndex = 0;
            // 
            // label65
            // 
            this.label65.AutoSize = true;
            this.label65.Anchor = AnchorStyles.Left;
            this.label65.Name = "label65";
            this.label65.Text = "Column Max";
            // 
            // nup1dCaMax
            // 
            this.nup1dCaMax.Anchor = AnchorStyles.Left;
            this.nup1dCaMax.Name = "nup1dCaMax";
            this.nup1dCaMax.Size = new Size(70, 20);
            this.nup1dCaMax.TabIndex = 1;
            // 
            // label66
            // 
            this.label66.AutoSize = true;
            this.label66.Anchor = AnchorStyles.Left;
            this.label66.Name = "label66";
            this.label66.Text = "Row Min";
            // 
            // nup1dRaMin
            // 
            this.nup1dRaMin.Anchor = AnchorStyles.Left;
            this.nup1dRaMin.Name = "nup1dRaMin";
            this.nup1dRaMin.Size = new Size(70, 20);
            this.nup1dRaMin.TabIndex = 2;
            // 
            // label67
            // 
            this.label67.AutoSize = true;
            this.label67.Anchor = AnchorStyles.Left;
            this.label67.Name = "label67";
            this.label67.Text = "Row Max";
            // 
            // nup1dRaMax
            // 
            this.nup1dRaMax.Anchor = AnchorStyles.Left;
            this.nup1dRaMax.Name = "nup1dRaMax";
            this.nup1dRaMax.Size = new Size(70, 20);
            this.nup1dRaMax.TabIndex = 3;
            // 
            // label56
            // 
            this.label56.AutoSize = true;
            this.label56.Anchor = AnchorStyles.Left;
            this.label56.Name = "label56";
            this.label56.Text = "pixel";
            // 
            // label55
            // 
            this.label55.AutoSize = true;
            this.label55.Anchor = AnchorStyles.Left;
            this.label55.ForeColor = SystemColors.GrayText;
            this.label55.Name = "label55";
            this.tlp1dHist.SetColumnSpan(this.label55, 2);
            this.label55.Text = "ROI: columns and rows counted from 0, both ends included.";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Anchor = AnchorStyles.Left;
            this.label5.Name = "label5";
            this.label5.Text = "Log Y";
            // 
            // chkLogY
            // 
            this.chkLogY.AutoSize = true;
            this.chkLogY.Anchor = AnchorStyles.Left;
            this.chkLogY.Name = "chkLogY";
            this.chkLogY.TabIndex = 5;
            this.chkLogY.Text = "On";
            this.chkLogY.UseVisualStyleBackColor = true;
            // 
            // label74
            // 
            this.label74.AutoSize = true;
            this.label74.Anchor = AnchorStyles.Left;
            this.label74.Name = "label74";
            this.label74.Text = "count axis";
            // 
            // label75
            // 
            this.label75.Anchor = ((AnchorStyles)((AnchorStyles.Left | AnchorStyles.Right)));
            this.label75.BorderStyle = BorderStyle.Fixed3D;
            this.label75.Margin = new Padding(3, 6, 3, 6);
            this.label75.Name = "label75";
            this.tlpViewerControlContents.SetColumnSpan(this.label75, 3);
            this.label75.Size = new Size(100, 2);
            // 
            // tableLayoutPanel7
            // 
            this.tableLayoutPanel7.Controls.Add(this.chkEnableProj, 0, 0);
            this.tableLayoutPanel7.Controls.Add(this.label68, 0, 1);
            this.tableLayoutPanel7.Controls.Add(this.flowLayoutPanel2, 1, 1);
            this.tableLayoutPanel7.Controls.Add(this.label44, 0, 2);
            this.tableLayoutPanel7.Controls.Add(this.tableLayoutPanel10, 1, 2);
            this.tableLayoutPanel7.Controls.Add(this.label43, 2, 2);
            this.tableLayoutPanel7.Controls.Add(this.label39, 0, 3);
            this.tableLayoutPanel7.Controls.Add(this.flowLayoutPanel4, 1, 3);
            this.tableLayoutPanel7.Controls.Add(this.label40, 0, 4);
            this.tableLayoutPanel7.Controls.Add(this.tableLayoutPanel13, 1, 4);
            this.tableLayoutPanel7.Controls.Add(this.label45, 2, 4);
            this.tableLayoutPanel7.Controls.Add(this.label46, 0, 5);
            this.tableLayoutPanel7.Controls.Add(this.tableLayoutPanel9, 1, 5);
            this.tableLayoutPanel7.Controls.Add(this.label69, 2, 5);
            this.tableLayoutPanel7.AutoSize = true;
            this.tableLayoutPanel7.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel7.ColumnCount = 3;
            this.tableLayoutPanel7.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 125F));
            this.tableLayoutPanel7.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel7.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel7.Dock = DockStyle.Fill;
            this.tableLayoutPanel7.Name = "tableLayoutPanel7";
            this.tableLayoutPanel7.RowCount = 6;
            this.tableLayoutPanel7.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel7.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel7.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel7.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel7.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel7.RowStyles.Add(new RowStyle());
            this.tlpViewerControlContents.SetColumnSpan(this.tableLayoutPanel7, 3);
            this.tableLayoutPanel7.TabIndex = 6;
            // 
            // chkEnableProj
            // 
            this.chkEnableProj.AutoSize = true;
            this.chkEnableProj.Anchor = AnchorStyles.Left;
            this.chkEnableProj.Name = "chkEnableProj";
            this.tableLayoutPanel7.SetColumnSpan(this.chkEnableProj, 3);
            this.chkEnableProj.TabIndex = 0;
            this.chkEnableProj.Text = "Projection Profile";
            this.chkEnableProj.UseVisualStyleBackColor = true;
            // 
            // label68
            // 
            this.label68.AutoSize = true;
            this.label68.Anchor = AnchorStyles.Left;
            this.label68.Name = "label68";
            this.label68.Text = "X Auto Range";
            // 
            // flowLayoutPanel2
            // 
            this.flowLayoutPanel2.Controls.Add(this.chkAutoProjXRange);
            this.flowLayoutPanel2.Controls.Add(this.label16);
            this.flowLayoutPanel2.AutoSize = true;
            this.flowLayoutPanel2.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel2.Anchor = AnchorStyles.Left;
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            this.tableLayoutPanel7.SetColumnSpan(this.flowLayoutPanel2, 2);
            this.flowLayoutPanel2.TabIndex = 1;
            this.flowLayoutPanel2.WrapContents = false;
            // 
            // chkAutoProjXRange
            // 
            this.chkAutoProjXRange.AutoSize = true;
            this.chkAutoProjXRange.Anchor = AnchorStyles.Left;
            this.chkAutoProjXRange.Name = "chkAutoProjXRange";
            this.chkAutoProjXRange.TabIndex = 0;
            this.chkAutoProjXRange.Text = "On";
            this.chkAutoProjXRange.UseVisualStyleBackColor = true;
            this.chkAutoProjXRange.CheckedChanged += new System.EventHandler(this.chkAutoProjXRange_CheckedChanged);
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Anchor = AnchorStyles.Left;
            this.label16.ForeColor = SystemColors.GrayText;
            this.label16.Name = "label16";
            this.label16.Text = "(off: Min / Max below)";
            // 
            // label44
            // 
            this.label44.AutoSize = true;
            this.label44.Anchor = AnchorStyles.Left;
            this.label44.Name = "label44";
            this.label44.Text = "X Range";
            // 
            // tableLayoutPanel10
            // 
            this.tableLayoutPanel10.Controls.Add(this.label33, 0, 0);
            this.tableLayoutPanel10.Controls.Add(this.nupProjXMin, 1, 0);
            this.tableLayoutPanel10.Controls.Add(this.label34, 2, 0);
            this.tableLayoutPanel10.Controls.Add(this.nupProjXMax, 3, 0);
            this.tableLayoutPanel10.Controls.Add(this.lblMASumProjXMinRangeTitle, 0, 1);
            this.tableLayoutPanel10.Controls.Add(this.lblMASumProjXMinRangeValue, 1, 1);
            this.tableLayoutPanel10.Controls.Add(this.lblMASumProjXMaxRangeTitle, 2, 1);
            this.tableLayoutPanel10.Controls.Add(this.lblMASumProjXMaxRangeValue, 3, 1);
            this.tableLayoutPanel10.AutoSize = true;
            this.tableLayoutPanel10.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel10.ColumnCount = 4;
            this.tableLayoutPanel10.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel10.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel10.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel10.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel10.Dock = DockStyle.Fill;
            this.tableLayoutPanel10.Name = "tableLayoutPanel10";
            this.tableLayoutPanel10.RowCount = 2;
            this.tableLayoutPanel10.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel10.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel10.TabIndex = 2;
            // 
            // label33
            // 
            this.label33.AutoSize = true;
            this.label33.Anchor = AnchorStyles.Left;
            this.label33.Name = "label33";
            this.label33.Text = "Min";
            // 
            // nupProjXMin
            // 
            this.nupProjXMin.Anchor = AnchorStyles.Left;
            this.nupProjXMin.Maximum = new decimal(new int[] { 1000000000, 0, 0, 0});
            this.nupProjXMin.Minimum = new decimal(new int[] { 1000000000, 0, 0, -2147483648});
            this.nupProjXMin.Name = "nupProjXMin";
            this.nupProjXMin.Size = new Size(90, 20);
            this.nupProjXMin.TabIndex = 0;
            this.nupProjXMin.ValueChanged += new System.EventHandler(this.nupProjXMin_ValueChanged);
            // 
            // label34
            // 
            this.label34.AutoSize = true;
            this.label34.Anchor = AnchorStyles.Left;
            this.label34.Name = "label34";
            this.label34.Text = "Max";
            // 
            // nupProjXMax
            // 
            this.nupProjXMax.Anchor = AnchorStyles.Left;
            this.nupProjXMax.Maximum = new decimal(new int[] { 1000000000, 0, 0, 0});
            this.nupProjXMax.Minimum = new decimal(new int[] { 1000000000, 0, 0, -2147483648});
            this.nupProjXMax.Name = "nupProjXMax";
            this.nupProjXMax.Size = new Size(90, 20);
            this.nupProjXMax.TabIndex = 1;
            this.nupProjXMax.ValueChanged += new System.EventHandler(this.nupProjXMax_ValueChanged);
            // 
            // lblMASumProjXMinRangeTitle
            // 
            this.lblMASumProjXMinRangeTitle.AutoSize = true;
            this.lblMASumProjXMinRangeTitle.Anchor = AnchorStyles.Left;
            this.lblMASumProjXMinRangeTitle.Name = "lblMASumProjXMinRangeTitle";
            this.lblMASumProjXMinRangeTitle.Text = "MA Sum Min";
            // 
            // lblMASumProjXMinRangeValue
            // 
            this.lblMASumProjXMinRangeValue.AutoSize = true;
            this.lblMASumProjXMinRangeValue.Anchor = AnchorStyles.Left;
            this.lblMASumProjXMinRangeValue.Name = "lblMASumProjXMinRangeValue";
            this.lblMASumProjXMinRangeValue.Text = "0";
            // 
            // lblMASumProjXMaxRangeTitle
            // 
            this.lblMASumProjXMaxRangeTitle.AutoSize = true;
            this.lblMASumProjXMaxRangeTitle.Anchor = AnchorStyles.Left;
            this.lblMASumProjXMaxRangeTitle.Name = "lblMASumProjXMaxRangeTitle";
            this.lblMASumProjXMaxRangeTitle.Text = "MA Sum Max";
            // 
            // lblMASumProjXMaxRangeValue
            // 
            this.lblMASumProjXMaxRangeValue.AutoSize = true;
            this.lblMASumProjXMaxRangeValue.Anchor = AnchorStyles.Left;
            this.lblMASumProjXMaxRangeValue.Name = "lblMASumProjXMaxRangeValue";
            this.lblMASumProjXMaxRangeValue.Text = "0";
            // 
            // label43
            // 
            this.label43.AutoSize = true;
            this.label43.Anchor = AnchorStyles.Left;
            this.label43.Name = "label43";
            this.label43.Text = "ADU";
            // 
            // label39
            // 
            this.label39.AutoSize = true;
            this.label39.Anchor = AnchorStyles.Left;
            this.label39.Name = "label39";
            this.label39.Text = "Y Auto Range";
            // 
            // flowLayoutPanel4
            // 
            this.flowLayoutPanel4.Controls.Add(this.chkAutoProjYRange);
            this.flowLayoutPanel4.Controls.Add(this.label32);
            this.flowLayoutPanel4.AutoSize = true;
            this.flowLayoutPanel4.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel4.Anchor = AnchorStyles.Left;
            this.flowLayoutPanel4.Name = "flowLayoutPanel4";
            this.tableLayoutPanel7.SetColumnSpan(this.flowLayoutPanel4, 2);
            this.flowLayoutPanel4.TabIndex = 3;
            this.flowLayoutPanel4.WrapContents = false;
            // 
            // chkAutoProjYRange
            // 
            this.chkAutoProjYRange.AutoSize = true;
            this.chkAutoProjYRange.Anchor = AnchorStyles.Left;
            this.chkAutoProjYRange.Name = "chkAutoProjYRange";
            this.chkAutoProjYRange.TabIndex = 0;
            this.chkAutoProjYRange.Text = "On";
            this.chkAutoProjYRange.UseVisualStyleBackColor = true;
            this.chkAutoProjYRange.CheckedChanged += new System.EventHandler(this.chkAutoProjYRange_CheckedChanged);
            // 
            // label32
            // 
            this.label32.AutoSize = true;
            this.label32.Anchor = AnchorStyles.Left;
            this.label32.ForeColor = SystemColors.GrayText;
            this.label32.Name = "label32";
            this.label32.Text = "(off: Min / Max below)";
            // 
            // label40
            // 
            this.label40.AutoSize = true;
            this.label40.Anchor = AnchorStyles.Left;
            this.label40.Name = "label40";
            this.label40.Text = "Y Range";
            // 
            // tableLayoutPanel13
            // 
            this.tableLayoutPanel13.Controls.Add(this.label71, 0, 0);
            this.tableLayoutPanel13.Controls.Add(this.nupProjYMin, 1, 0);
            this.tableLayoutPanel13.Controls.Add(this.label72, 2, 0);
            this.tableLayoutPanel13.Controls.Add(this.nupProjYMax, 3, 0);
            this.tableLayoutPanel13.Controls.Add(this.lblMASumProjYMinRangeTitle, 0, 1);
            this.tableLayoutPanel13.Controls.Add(this.lblMASumProjYMinRangeValue, 1, 1);
            this.tableLayoutPanel13.Controls.Add(this.lblMASumProjYMaxRangeTitle, 2, 1);
            this.tableLayoutPanel13.Controls.Add(this.lblMASumProjYMaxRangeValue, 3, 1);
            this.tableLayoutPanel13.AutoSize = true;
            this.tableLayoutPanel13.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel13.ColumnCount = 4;
            this.tableLayoutPanel13.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel13.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel13.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel13.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel13.Dock = DockStyle.Fill;
            this.tableLayoutPanel13.Name = "tableLayoutPanel13";
            this.tableLayoutPanel13.RowCount = 2;
            this.tableLayoutPanel13.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel13.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel13.TabIndex = 4;
            // 
            // label71
            // 
            this.label71.AutoSize = true;
            this.label71.Anchor = AnchorStyles.Left;
            this.label71.Name = "label71";
            this.label71.Text = "Min";
            // 
            // nupProjYMin
            // 
            this.nupProjYMin.Anchor = AnchorStyles.Left;
            this.nupProjYMin.Maximum = new decimal(new int[] { 1000000000, 0, 0, 0});
            this.nupProjYMin.Minimum = new decimal(new int[] { 1000000000, 0, 0, -2147483648});
            this.nupProjYMin.Name = "nupProjYMin";
            this.nupProjYMin.Size = new Size(90, 20);
            this.nupProjYMin.TabIndex = 0;
            this.nupProjYMin.ValueChanged += new System.EventHandler(this.nupProjYMin_ValueChanged);
            // 
            // label72
            // 
            this.label72.AutoSize = true;
            this.label72.Anchor = AnchorStyles.Left;
            this.label72.Name = "label72";
            this.label72.Text = "Max";
            // 
            // nupProjYMax
            // 
            this.nupProjYMax.Anchor = AnchorStyles.Left;
            this.nupProjYMax.Maximum = new decimal(new int[] { 1000000000, 0, 0, 0});
            this.nupProjYMax.Minimum = new decimal(new int[] { 1000000000, 0, 0, -2147483648});
            this.nupProjYMax.Name = "nupProjYMax";
            this.nupProjYMax.Size = new Size(90, 20);
            this.nupProjYMax.TabIndex = 1;
            this.nupProjYMax.ValueChanged += new System.EventHandler(this.nupProjYMax_ValueChanged);
            // 
            // lblMASumProjYMinRangeTitle
            // 
            this.lblMASumProjYMinRangeTitle.AutoSize = true;
            this.lblMASumProjYMinRangeTitle.Anchor = AnchorStyles.Left;
            this.lblMASumProjYMinRangeTitle.Name = "lblMASumProjYMinRangeTitle";
            this.lblMASumProjYMinRangeTitle.Text = "MA Sum Min";
            // 
            // lblMASumProjYMinRangeValue
            // 
            this.lblMASumProjYMinRangeValue.AutoSize = true;
            this.lblMASumProjYMinRangeValue.Anchor = AnchorStyles.Left;
            this.lblMASumProjYMinRangeValue.Name = "lblMASumProjYMinRangeValue";
            this.lblMASumProjYMinRangeValue.Text = "0";
            // 
            // lblMASumProjYMaxRangeTitle
            // 
            this.lblMASumProjYMaxRangeTitle.AutoSize = true;
            this.lblMASumProjYMaxRangeTitle.Anchor = AnchorStyles.Left;
            this.lblMASumProjYMaxRangeTitle.Name = "lblMASumProjYMaxRangeTitle";
            this.lblMASumProjYMaxRangeTitle.Text = "MA Sum Max";
            // 
            // lblMASumProjYMaxRangeValue
            // 
            this.lblMASumProjYMaxRangeValue.AutoSize = true;
            this.lblMASumProjYMaxRangeValue.Anchor = AnchorStyles.Left;
            this.lblMASumProjYMaxRangeValue.Name = "lblMASumProjYMaxRangeValue";
            this.lblMASumProjYMaxRangeValue.Text = "0";
            // 
            // label45
            // 
            this.label45.AutoSize = true;
            this.label45.Anchor = AnchorStyles.Left;
            this.label45.Name = "label45";
            this.label45.Text = "ADU";
            // 
            // label46
            // 
            this.label46.AutoSize = true;
            this.label46.Anchor = AnchorStyles.Left;
            this.label46.Name = "label46";
            this.label46.Text = "ROI";
            // 
            // tableLayoutPanel9
            // 
            this.tableLayoutPanel9.Controls.Add(this.label35, 0, 0);
            this.tableLayoutPanel9.Controls.Add(this.nupProjCaMin, 1, 0);
            this.tableLayoutPanel9.Controls.Add(this.label36, 2, 0);
            this.tableLayoutPanel9.Controls.Add(this.nupProjCaMax, 3, 0);
            this.tableLayoutPanel9.Controls.Add(this.label37, 0, 1);
            this.tableLayoutPanel9.Controls.Add(this.nupProjRaMin, 1, 1);
            this.tableLayoutPanel9.Controls.Add(this.label38, 2, 1);
            this.tableLayoutPanel9.Controls.Add(this.nupProjRaMax, 3, 1);
            this.tableLayoutPanel9.AutoSize = true;
            this.tableLayoutPanel9.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel9.ColumnCount = 4;
            this.tableLayoutPanel9.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel9.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel9.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel9.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel9.Dock = DockStyle.Fill;
            this.tableLayoutPanel9.Name = "tableLayoutPanel9";
            this.tableLayoutPanel9.RowCount = 2;
            this.tableLayoutPanel9.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel9.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel9.TabIndex = 5;
            // 
            // label35
            // 
            this.label35.AutoSize = true;
            this.label35.Anchor = AnchorStyles.Left;
            this.label35.Name = "label35";
            this.label35.Text = "Column Min";
            // 
            // nupProjCaMin
            // 
            this.nupProjCaMin.Anchor = AnchorStyles.Left;
            this.nupProjCaMin.Name = "nupProjCaMin";
            this.nupProjCaMin.Size = new Size(70, 20);
            this.nupProjCaMin.TabIndex = 0;
            // 
            // label36
            // 
            this.label36.AutoSize = true;
            this.label36.Anchor = AnchorStyles.Left;
            this.label36.Name = "label36";
            this.label36.Text = "Column Max";
            // 
            // nupProjCaMax
            // 
            this.nupProjCaMax.Anchor = AnchorStyles.Left;
            this.nupProjCaMax.Name = "nupProjCaMax";
            this.nupProjCaMax.Size = new Size(70, 20);
            this.nupProjCaMax.TabIndex = 1;
            // 
            // label37
            // 
            this.label37.AutoSize = true;
            this.label37.Anchor = AnchorStyles.Left;
            this.label37.Name = "label37";
            this.label37.Text = "Row Min";
            // 
            // nupProjRaMin
            // 
            this.nupProjRaMin.Anchor = AnchorStyles.Left;
            this.nupProjRaMin.Name = "nupProjRaMin";
            this.nupProjRaMin.Size = new Size(70, 20);
            this.nupProjRaMin.TabIndex = 2;
            // 
            // label38
            // 
            this.label38.AutoSize = true;
            this.label38.Anchor = AnchorStyles.Left;
            this.label38.Name = "label38";
            this.label38.Text = "Row Max";
            // 
            // nupProjRaMax
            // 
            this.nupProjRaMax.Anchor = AnchorStyles.Left;
            this.nupProjRaMax.Name = "nupProjRaMax";
            this.nupProjRaMax.Size = new Size(70, 20);
            this.nupProjRaMax.TabIndex = 3;
            // 
            // label69
            // 
            this.label69.AutoSize = true;
            this.label69.Anchor = AnchorStyles.Left;
            this.label69.Name = "label69";
            this.label69.Text = "pixel";
            // 
            // sepMA
            // 
            this.sepMA.Anchor = ((AnchorStyles)((AnchorStyles.Left | AnchorStyles.Right)));
            this.sepMA.BorderStyle = BorderStyle.Fixed3D;
            this.sepMA.Margin = new Padding(3, 6, 3, 6);
            this.sepMA.Name = "sepMA";
            this.tlpViewerControlContents.SetColumnSpan(this.sepMA, 3);
            this.sepMA.Size = new Size(100, 2);
            // 
            // tlpMA
            // 
            this.tlpMA.Controls.Add(this.chkEnableMA, 0, 0);
            this.tlpMA.Controls.Add(this.label79, 0, 1);
            this.tlpMA.Controls.Add(this.tableLayoutPanel15, 1, 1);
            this.tlpMA.Controls.Add(this.label80, 2, 1);
            this.tlpMA.Controls.Add(this.label83, 0, 2);
            this.tlpMA.Controls.Add(this.flowLayoutPanel6, 1, 2);
            this.tlpMA.Controls.Add(this.label78, 0, 3);
            this.tlpMA.Controls.Add(this.tableLayoutPanel14, 1, 3);
            this.tlpMA.Controls.Add(this.label107, 2, 3);
            this.tlpMA.Controls.Add(this.label108, 1, 4);
            this.tlpMA.AutoSize = true;
            this.tlpMA.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.tlpMA.ColumnCount = 3;
            this.tlpMA.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 125F));
            this.tlpMA.ColumnStyles.Add(new ColumnStyle());
            this.tlpMA.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tlpMA.Dock = DockStyle.Fill;
            this.tlpMA.Name = "tlpMA";
            this.tlpMA.RowCount = 5;
            this.tlpMA.RowStyles.Add(new RowStyle());
            this.tlpMA.RowStyles.Add(new RowStyle());
            this.tlpMA.RowStyles.Add(new RowStyle());
            this.tlpMA.RowStyles.Add(new RowStyle());
            this.tlpMA.RowStyles.Add(new RowStyle());
            this.tlpViewerControlContents.SetColumnSpan(this.tlpMA, 3);
            this.tlpMA.TabIndex = 7;
            // 
            // chkEnableMA
            // 
            this.chkEnableMA.AutoSize = true;
            this.chkEnableMA.Anchor = AnchorStyles.Left;
            this.chkEnableMA.Name = "chkEnableMA";
            this.tlpMA.SetColumnSpan(this.chkEnableMA, 3);
            this.chkEnableMA.TabIndex = 0;
            this.chkEnableMA.Text = "Memory Address Graph";
            this.chkEnableMA.UseVisualStyleBackColor = true;
            // 
            // label79
            // 
            this.label79.AutoSize = true;
            this.label79.Anchor = AnchorStyles.Left;
            this.label79.Name = "label79";
            this.label79.Text = "Pixel";
            // 
            // tableLayoutPanel15
            // 
            this.tableLayoutPanel15.Controls.Add(this.label76, 0, 0);
            this.tableLayoutPanel15.Controls.Add(this.nupMAColAddress, 1, 0);
            this.tableLayoutPanel15.Controls.Add(this.label77, 2, 0);
            this.tableLayoutPanel15.Controls.Add(this.nupMARowAddress, 3, 0);
            this.tableLayoutPanel15.AutoSize = true;
            this.tableLayoutPanel15.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel15.ColumnCount = 4;
            this.tableLayoutPanel15.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel15.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel15.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel15.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel15.Dock = DockStyle.Fill;
            this.tableLayoutPanel15.Name = "tableLayoutPanel15";
            this.tableLayoutPanel15.RowCount = 1;
            this.tableLayoutPanel15.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel15.TabIndex = 1;
            // 
            // label76
            // 
            this.label76.AutoSize = true;
            this.label76.Anchor = AnchorStyles.Left;
            this.label76.Name = "label76";
            this.label76.Text = "Column";
            // 
            // nupMAColAddress
            // 
            this.nupMAColAddress.Anchor = AnchorStyles.Left;
            this.nupMAColAddress.Name = "nupMAColAddress";
            this.nupMAColAddress.Size = new Size(70, 20);
            this.nupMAColAddress.TabIndex = 0;
            // 
            // label77
            // 
            this.label77.AutoSize = true;
            this.label77.Anchor = AnchorStyles.Left;
            this.label77.Name = "label77";
            this.label77.Text = "Row";
            // 
            // nupMARowAddress
            // 
            this.nupMARowAddress.Anchor = AnchorStyles.Left;
            this.nupMARowAddress.Name = "nupMARowAddress";
            this.nupMARowAddress.Size = new Size(70, 20);
            this.nupMARowAddress.TabIndex = 1;
            // 
            // label80
            // 
            this.label80.AutoSize = true;
            this.label80.Anchor = AnchorStyles.Left;
            this.label80.Name = "label80";
            this.label80.Text = "pixel";
            // 
            // label83
            // 
            this.label83.AutoSize = true;
            this.label83.Anchor = AnchorStyles.Left;
            this.label83.Name = "label83";
            this.label83.Text = "Y Auto Range";
            // 
            // flowLayoutPanel6
            // 
            this.flowLayoutPanel6.Controls.Add(this.chkAutoMARange);
            this.flowLayoutPanel6.Controls.Add(this.label109);
            this.flowLayoutPanel6.AutoSize = true;
            this.flowLayoutPanel6.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel6.Anchor = AnchorStyles.Left;
            this.flowLayoutPanel6.Name = "flowLayoutPanel6";
            this.tlpMA.SetColumnSpan(this.flowLayoutPanel6, 2);
            this.flowLayoutPanel6.TabIndex = 2;
            this.flowLayoutPanel6.WrapContents = false;
            // 
            // chkAutoMARange
            // 
            this.chkAutoMARange.AutoSize = true;
            this.chkAutoMARange.Anchor = AnchorStyles.Left;
            this.chkAutoMARange.Name = "chkAutoMARange";
            this.chkAutoMARange.TabIndex = 0;
            this.chkAutoMARange.Text = "On";
            this.chkAutoMARange.UseVisualStyleBackColor = true;
            // 
            // label109
            // 
            this.label109.AutoSize = true;
            this.label109.Anchor = AnchorStyles.Left;
            this.label109.ForeColor = SystemColors.GrayText;
            this.label109.Name = "label109";
            this.label109.Text = "(off: Min / Max below)";
            // 
            // label78
            // 
            this.label78.AutoSize = true;
            this.label78.Anchor = AnchorStyles.Left;
            this.label78.Name = "label78";
            this.label78.Text = "Y Range";
            // 
            // tableLayoutPanel14
            // 
            this.tableLayoutPanel14.Controls.Add(this.label110, 0, 0);
            this.tableLayoutPanel14.Controls.Add(this.nupMAYMin, 1, 0);
            this.tableLayoutPanel14.Controls.Add(this.label111, 2, 0);
            this.tableLayoutPanel14.Controls.Add(this.nupMAYMax, 3, 0);
            this.tableLayoutPanel14.AutoSize = true;
            this.tableLayoutPanel14.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel14.ColumnCount = 4;
            this.tableLayoutPanel14.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel14.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel14.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel14.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel14.Dock = DockStyle.Fill;
            this.tableLayoutPanel14.Name = "tableLayoutPanel14";
            this.tableLayoutPanel14.RowCount = 1;
            this.tableLayoutPanel14.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel14.TabIndex = 3;
            // 
            // label110
            // 
            this.label110.AutoSize = true;
            this.label110.Anchor = AnchorStyles.Left;
            this.label110.Name = "label110";
            this.label110.Text = "Min";
            // 
            // nupMAYMin
            // 
            this.nupMAYMin.Anchor = AnchorStyles.Left;
            this.nupMAYMin.Maximum = new decimal(new int[] { 1000000000, 0, 0, 0});
            this.nupMAYMin.Minimum = new decimal(new int[] { 1000000000, 0, 0, -2147483648});
            this.nupMAYMin.Name = "nupMAYMin";
            this.nupMAYMin.Size = new Size(90, 20);
            this.nupMAYMin.TabIndex = 0;
            // 
            // label111
            // 
            this.label111.AutoSize = true;
            this.label111.Anchor = AnchorStyles.Left;
            this.label111.Name = "label111";
            this.label111.Text = "Max";
            // 
            // nupMAYMax
            // 
            this.nupMAYMax.Anchor = AnchorStyles.Left;
            this.nupMAYMax.Maximum = new decimal(new int[] { 1000000000, 0, 0, 0});
            this.nupMAYMax.Minimum = new decimal(new int[] { 1000000000, 0, 0, -2147483648});
            this.nupMAYMax.Name = "nupMAYMax";
            this.nupMAYMax.Size = new Size(90, 20);
            this.nupMAYMax.TabIndex = 1;
            // 
            // label107
            // 
            this.label107.AutoSize = true;
            this.label107.Anchor = AnchorStyles.Left;
            this.label107.Name = "label107";
            this.label107.Text = "ADU";
            // 
            // label108
            // 
            this.label108.AutoSize = true;
            this.label108.Anchor = AnchorStyles.Left;
            this.label108.ForeColor = SystemColors.GrayText;
            this.label108.Name = "label108";
            this.tlpMA.SetColumnSpan(this.label108, 2);
            this.label108.Text = "The graph shows the chosen pixel over the memory addresses.";
            // 
            // sepSequential
            // 
            this.sepSequential.Anchor = ((AnchorStyles)((AnchorStyles.Left | AnchorStyles.Right)));
            this.sepSequential.BorderStyle = BorderStyle.Fixed3D;
            this.sepSequential.Margin = new Padding(3, 6, 3, 6);
            this.sepSequential.Name = "sepSequential";
            this.tlpViewerControlContents.SetColumnSpan(this.sepSequential, 3);
            this.sepSequential.Size = new Size(100, 2);
            // 
            // tlpSequential
            // 
            this.tlpSequential.Controls.Add(this.chkEnableSequential, 0, 0);
            this.tlpSequential.Controls.Add(this.label88, 1, 0);
            this.tlpSequential.AutoSize = true;
            this.tlpSequential.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.tlpSequential.ColumnCount = 2;
            this.tlpSequential.ColumnStyles.Add(new ColumnStyle());
            this.tlpSequential.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tlpSequential.Dock = DockStyle.Fill;
            this.tlpSequential.Name = "tlpSequential";
            this.tlpSequential.RowCount = 1;
            this.tlpSequential.RowStyles.Add(new RowStyle());
            this.tlpViewerControlContents.SetColumnSpan(this.tlpSequential, 3);
            this.tlpSequential.TabIndex = 8;
            // 
            // chkEnableSequential
            // 
            this.chkEnableSequential.AutoSize = true;
            this.chkEnableSequential.Anchor = AnchorStyles.Left;
            this.chkEnableSequential.Name = "chkEnableSequential";
            this.chkEnableSequential.TabIndex = 0;
            this.chkEnableSequential.Text = "Sequential 2D Image";
            this.chkEnableSequential.UseVisualStyleBackColor = true;
            // 
            // label88
            // 
            this.label88.AutoSize = true;
            this.label88.Anchor = AnchorStyles.Left;
            this.label88.ForeColor = SystemColors.GrayText;
            this.label88.Name = "label88";
            this.label88.Text = "(uses the 2D Image ROI)";
            // 
            // bnsViewerControl
            // 
            // 
            // ViewerControlUserControl
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.tlpBase);
            this.Name = "ViewerControlUserControl";
            this.Load += new System.EventHandler(this.ViewerControlUserControl_Load);
            this.VisibleChanged += new System.EventHandler(this.ViewerControlUserControl_VisibleChanged);
            this.tlpBase.ResumeLayout(false);
            this.tlpBase.PerformLayout();
            this.tableLayoutPanel11.ResumeLayout(false);
            this.tableLayoutPanel11.PerformLayout();
            this.tlpViewerControlContents.ResumeLayout(false);
            this.tlpViewerControlContents.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nupReInterval)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.flowLayoutPanel3.ResumeLayout(false);
            this.flowLayoutPanel3.PerformLayout();
            this.tableLayoutPanel8.ResumeLayout(false);
            this.tableLayoutPanel8.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nup2dMin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nup2dMax)).EndInit();
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nup2dCaMin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nup2dCaMax)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nup2dRaMin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nup2dRaMax)).EndInit();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.flowLayoutPanel5.ResumeLayout(false);
            this.flowLayoutPanel5.PerformLayout();
            this.tableLayoutPanel6.ResumeLayout(false);
            this.tableLayoutPanel6.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nup2dSumMin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nup2dSumMax)).EndInit();
            this.tableLayoutPanel4.ResumeLayout(false);
            this.tableLayoutPanel4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nup2dSumCaMin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nup2dSumCaMax)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nup2dSumRaMin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nup2dSumRaMax)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nupAduThre)).EndInit();
            this.tlp1dHist.ResumeLayout(false);
            this.tlp1dHist.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nup1dBinWidth)).EndInit();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.tableLayoutPanel5.ResumeLayout(false);
            this.tableLayoutPanel5.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nup1dAduMin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nup1dAduMax)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nup1dCountMin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nup1dCountMax)).EndInit();
            this.tableLayoutPanel12.ResumeLayout(false);
            this.tableLayoutPanel12.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nup1dCaMin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nup1dCaMax)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nup1dRaMin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nup1dRaMax)).EndInit();
            this.tableLayoutPanel7.ResumeLayout(false);
            this.tableLayoutPanel7.PerformLayout();
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel2.PerformLayout();
            this.tableLayoutPanel10.ResumeLayout(false);
            this.tableLayoutPanel10.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nupProjXMin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nupProjXMax)).EndInit();
            this.flowLayoutPanel4.ResumeLayout(false);
            this.flowLayoutPanel4.PerformLayout();
            this.tableLayoutPanel13.ResumeLayout(false);
            this.tableLayoutPanel13.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nupProjYMin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nupProjYMax)).EndInit();
            this.tableLayoutPanel9.ResumeLayout(false);
            this.tableLayoutPanel9.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nupProjCaMin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nupProjCaMax)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nupProjRaMin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nupProjRaMax)).EndInit();
            this.tlpMA.ResumeLayout(false);
            this.tlpMA.PerformLayout();
            this.tableLayoutPanel15.ResumeLayout(false);
            this.tableLayoutPanel15.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nupMAColAddress)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nupMARowAddress)).EndInit();
            this.flowLayoutPanel6.ResumeLayout(false);
            this.flowLayoutPanel6.PerformLayout();
            this.tableLayoutPanel14.ResumeLayout(false);
            this.tableLayoutPanel14.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nupMAYMin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nupMAYMax)).EndInit();
            this.tlpSequential.ResumeLayout(false);
            this.tlpSequential.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bnsViewerControl)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
