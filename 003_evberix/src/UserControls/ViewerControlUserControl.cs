/*
 * Hosts the viewer-settings panel and keeps it tied to the shared MainModel. The constructor fills
 * the view and colour combo boxes from enums, loads tooltips and subscribes to model events. It
 * also collapses the memory-address and sequential rows when Params.EnableMemoryAddress is off.
 * Each SettingLoaded event points the binding source at the model's current VisualizationSetting.
 * Each state transition enables or disables the ADU threshold input on the UI thread. A separate
 * pass copies the model's ROI and address values into their NumericUpDowns, clamped to each
 * control's limits.
 */
using evberix.model;
using evberix.util;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace evberix.UserControls
{
    public partial class ViewerControlUserControl : UserControl
    {
        /// <summary>
        /// Read when the field initialisers run, before the constructor body, so
        /// Program.MainModelInstance must already exist when this control is created; every event
        /// subscription below goes to this one instance.
        /// </summary>
        public MainModel mainModel = Program.MainModelInstance;
        private Measurement _latestMeasurement;

        private IContainer components;
        /// <summary>
        /// Outer grid whose rows CollapseRow shrinks to zero height; only controls placed directly
        /// in its cells can be collapsed.
        /// </summary>
        private TableLayoutPanel tlpViewerControlContents;
        private TableLayoutPanel tlpBase;
        private NumericUpDown nupReInterval;
        private Label lblSelColGray;
        private Label lbl2dViewMode;
        private Label lblReInterval;
        private ComboBox cmbViewerMode;
        private ComboBox cmbColGray;
        private Label lblSplitLine01;
        private Label label8;
        private Label label11;
        private TableLayoutPanel tableLayoutPanel11;
        private Label label41;
        private Label label42;
        private Button btnRegenerate;
        private Button btnCapture;
        private Label label9;
        private Label sepMA;
        /// <summary>
        /// Its DataSource stays unset until InitializeBindings runs, so controls bound through it
        /// show no model data before the first SettingLoaded event.
        /// </summary>
        private BindingSource bnsViewerControl;
        private Label sepSequential;
        private Label label75;
        private TableLayoutPanel tlpMA;
        private Label label79;
        private FlowLayoutPanel flowLayoutPanel6;
        private Label label109;
        private CheckBox chkAutoMARange;
        private Label label80;
        private TableLayoutPanel tableLayoutPanel15;
        /// <summary>
        /// The memory-address column and row inputs are synced from the model only when
        /// Params.EnableMemoryAddress is on.
        /// </summary>
        private NumericUpDown nupMAColAddress;
        private NumericUpDown nupMARowAddress;
        private Label label76;
        private Label label77;
        private CheckBox chkEnableMA;
        private Label label83;
        private Label label78;
        private Label label107;
        private Label label108;
        private TableLayoutPanel tableLayoutPanel14;
        private NumericUpDown nupMAYMin;
        private Label label110;
        private Label label111;
        private NumericUpDown nupMAYMax;
        private TableLayoutPanel tlpSequential;
        private CheckBox chkEnableSequential;
        private Label label88;
        private TableLayoutPanel tlp1dHist;
        private CheckBox chkEnable1dHist;
        private NumericUpDown nup1dBinWidth;
        private TableLayoutPanel tableLayoutPanel5;
        private NumericUpDown nup1dAduMin;
        private Label label2;
        private Label label7;
        private Label label3;
        private Label label1;
        private NumericUpDown nup1dCountMin;
        private NumericUpDown nup1dCountMax;
        private NumericUpDown nup1dAduMax;
        /// <summary>
        /// These title/value label pairs for the 1D histogram, 2D, 2D sum and projection X/Y ranges
        /// are shown or hidden together by VisibleMaSumRangeLabel.
        /// </summary>
        private Label lblMASum1dHistAduMinRangeTitle;
        private Label lblMASum1dHistAduMaxRangeTitle;
        private Label lblMASum1dHistAduMinRangeValue;
        private Label lblMASum1dHistAduMaxRangeValue;
        private TableLayoutPanel tableLayoutPanel12;
        private NumericUpDown nup1dCaMin;
        private NumericUpDown nup1dCaMax;
        private NumericUpDown nup1dRaMin;
        private NumericUpDown nup1dRaMax;
        private Label label63;
        private Label label65;
        private Label label66;
        private Label label67;
        private CheckBox chkLogY;
        private Label label62;
        private Label label64;
        private Label label61;
        private Label label58;
        private FlowLayoutPanel flowLayoutPanel1;
        private Label label4;
        private CheckBox chkAuto1DHistCountRange;
        private Label label57;
        private Label label6;
        private Label label56;
        private Label label55;
        private Label label5;
        private Label label74;
        private TableLayoutPanel tableLayoutPanel1;
        private FlowLayoutPanel flowLayoutPanel3;
        private Label label10;
        private CheckBox chkAuto2dRange;
        private CheckBox chkEnable2D;
        private TableLayoutPanel tableLayoutPanel8;
        private Label lblMASum2dMaxRangeValue;
        private Label lblMASum2dMinRangeValue;
        private Label label82;
        private NumericUpDown nup2dMin;
        private NumericUpDown nup2dMax;
        private Label label21;
        private Label lblMASum2dMaxRangeTitle;
        private Label lblMASum2dMinRangeTitle;
        private TableLayoutPanel tableLayoutPanel3;
        private NumericUpDown nup2dCaMin;
        private NumericUpDown nup2dCaMax;
        private NumericUpDown nup2dRaMin;
        private NumericUpDown nup2dRaMax;
        private Label label27;
        private Label label28;
        private Label label29;
        private Label label30;
        private Label label60;
        private Label label59;
        private Label label12;
        private Label label13;
        private Label label53;
        private Label label54;
        private TableLayoutPanel tableLayoutPanel2;
        private FlowLayoutPanel flowLayoutPanel5;
        private Label label14;
        private CheckBox chkAuto2dSumRange;
        private CheckBox chkEnable2dSum;
        private TableLayoutPanel tableLayoutPanel6;
        private NumericUpDown nup2dSumMin;
        private NumericUpDown nup2dSumMax;
        private Label label23;
        private Label label24;
        private Label lblMASum2dSumMinRangeTitle;
        private Label lblMASum2dSumMaxRangeTitle;
        private Label lblMASum2dSumMinRangeValue;
        private Label lblMASum2dSumMaxRangeValue;
        private TableLayoutPanel tableLayoutPanel4;
        private NumericUpDown nup2dSumCaMin;
        private NumericUpDown nup2dSumCaMax;
        private NumericUpDown nup2dSumRaMin;
        private NumericUpDown nup2dSumRaMax;
        private Label label17;
        private Label label18;
        private Label label19;
        private Label label20;
        private CheckBox chkEnableAdu;
        /// <summary>
        /// The only input that OnStateTransitionCompleted disables while calibrating, running or
        /// pausing.
        /// </summary>
        private NumericUpDown nupAduThre;
        private Label label52;
        private Label label51;
        private Label label50;
        private Label label49;
        private Label label48;
        private Label label47;
        private Label label15;
        private Label label25;
        private Label label26;
        private Label label31;
        private TableLayoutPanel tableLayoutPanel7;
        private FlowLayoutPanel flowLayoutPanel4;
        private Label label32;
        private CheckBox chkAutoProjYRange;
        private FlowLayoutPanel flowLayoutPanel2;
        private Label label16;
        private CheckBox chkAutoProjXRange;
        private CheckBox chkEnableProj;
        private TableLayoutPanel tableLayoutPanel10;
        private NumericUpDown nupProjXMin;
        private Label label33;
        private Label label34;
        private Label lblMASumProjXMinRangeTitle;
        private Label lblMASumProjXMaxRangeTitle;
        private NumericUpDown nupProjXMax;
        private Label lblMASumProjXMinRangeValue;
        private Label lblMASumProjXMaxRangeValue;
        private TableLayoutPanel tableLayoutPanel13;
        private NumericUpDown nupProjYMin;
        private NumericUpDown nupProjYMax;
        private Label label71;
        private Label label72;
        private Label lblMASumProjYMinRangeTitle;
        private Label lblMASumProjYMaxRangeTitle;
        private Label lblMASumProjYMinRangeValue;
        private Label lblMASumProjYMaxRangeValue;
        private TableLayoutPanel tableLayoutPanel9;
        private NumericUpDown nupProjCaMin;
        private NumericUpDown nupProjCaMax;
        private NumericUpDown nupProjRaMin;
        private NumericUpDown nupProjRaMax;
        private Label label35;
        private Label label36;
        private Label label37;
        private Label label38;
        private Label label68;
        private Label label44;
        private Label label43;
        private Label label39;
        private Label label40;
        private Label label45;
        private Label label46;
        private Label label69;

        public ViewerControlUserControl()
        {
            // フォームコントロールの初期化
            InitializeComponent();

            // ユーザ定義の初期化

            // カラー(カラーモデル式で色付けした疑似カラー)/グレー表示切替をコンボボックスにバインド
            Utils.SetEnumToComboBox<ColorOrGray>(cmbColGray);

            // 表示モードをコンボボックスにバインド
            Utils.SetEnumToComboBox<ViewerMode>(cmbViewerMode);

            // ツールチップを更新
            Utils.UpdateTooltip(this, Utils.InstallDirFilePath("tooltip.json"));

            // Runs again on every settings load, so the binding source is re-pointed at whatever
            // VisualizationSetting instance the model holds at that moment.
            mainModel.SettingLoaded += () => InitializeBindings();
            mainModel.MeasurementClosed += this.OnMeasurementClosed;
            mainModel.StateManager.TransitionCompleted += OnStateTransitionCompleted;

            // Checked only once, during construction; changing the flag later does not restore or
            // collapse these rows.
            if (!Params.EnableMemoryAddress)
            {
                // Hiding a control alone would leave an empty band in the grid, so each row's
                // height is also set to zero.
                CollapseRow(sepMA);
                CollapseRow(tlpMA);
                CollapseRow(sepSequential);
                CollapseRow(tlpSequential);
                // Without memory addressing these range readouts have no section to belong to, so
                // all twenty labels are hidden.
                VisibleMaSumRangeLabel(false);
            }

            // Called last, after the designer has created every NumericUpDown and the optional
            // rows have been collapsed.
            Utils.ApplyNumericUpDownRules(this);
        }

        /// <summary>
        /// 指定したコントロールのTableLayoutPanel行を高さ0に潰す（非表示化と同時に実行）
        /// </summary>
        private void CollapseRow(Control ctrl)
        {
            // Hides ctrl and gives its row of tlpViewerControlContents a fixed height of zero, so
            // the rows below move up.
            TableLayoutPanel tlp = this.tlpViewerControlContents;
            int rowIndex = tlp.GetRow(ctrl);
            // GetRow returns -1 when ctrl has no row in this grid, for example when it sits in a
            // nested panel; such a control is left untouched and still visible.
            if (rowIndex < 0) return;

            ctrl.Visible = false;

            // 行スタイルを長さ0のAbsoluteに変更
            tlp.RowStyles[rowIndex] = new RowStyle(SizeType.Absolute, 0);

            // コントロールの行割り当てを明示的に再設定（スタイル変更しただけでは反映されないことがある）
            tlp.SetRow(ctrl, rowIndex);

            // コントロール自体のマージンも除去
            ctrl.Margin = Padding.Empty;
        }

        /// <summary>
        /// Sets the same visibility on all twenty MA range title and value labels; the constructor
        /// calls it with false.
        /// </summary>
        private void VisibleMaSumRangeLabel(bool visible)
        {
            this.lblMASum1dHistAduMaxRangeTitle.Visible = visible;
            this.lblMASum1dHistAduMaxRangeValue.Visible = visible;
            this.lblMASum1dHistAduMinRangeTitle.Visible = visible;
            this.lblMASum1dHistAduMinRangeValue.Visible = visible;
            this.lblMASum2dMaxRangeTitle.Visible = visible;
            this.lblMASum2dMaxRangeValue.Visible = visible;
            this.lblMASum2dMinRangeTitle.Visible = visible;
            this.lblMASum2dMinRangeValue.Visible = visible;
            this.lblMASum2dSumMaxRangeTitle.Visible = visible;
            this.lblMASum2dSumMaxRangeValue.Visible = visible;
            this.lblMASum2dSumMinRangeTitle.Visible = visible;
            this.lblMASum2dSumMinRangeValue.Visible = visible;
            this.lblMASumProjXMaxRangeTitle.Visible = visible;
            this.lblMASumProjXMaxRangeValue.Visible = visible;
            this.lblMASumProjXMinRangeTitle.Visible = visible;
            this.lblMASumProjXMinRangeValue.Visible = visible;
            this.lblMASumProjYMaxRangeTitle.Visible = visible;
            this.lblMASumProjYMaxRangeValue.Visible = visible;
            this.lblMASumProjYMinRangeTitle.Visible = visible;
            this.lblMASumProjYMinRangeValue.Visible = visible;
        }
        /// <summary>
        /// Disables the settings input while the app is in Calibrating, Running or Pausing, and
        /// enables it in every other state; prevState is not consulted.
        /// </summary>
        public void OnStateTransitionCompleted(
            StateManager stateManager, AppState prevState, AppState nextState)
        {
            // Every switch branch assigns this, so the initial false only satisfies definite
            // assignment.
            bool enableGuiFlg = false;
            switch (nextState)
            {
                case AppState.Calibrating:
                case AppState.Running:
                case AppState.Pausing:
                    enableGuiFlg = false;
                    break;
                default:
                    enableGuiFlg = true;
                    break;
            }

            // WinForms controls may only be changed on the thread that created them, and the
            // thread raising this event is not known here, so the change goes through
            // Utils.BeginInvokeIfRequired.
            Utils.BeginInvokeIfRequired(this, () =>
            {
                ChangeEnableSettingGui(enableGuiFlg);
            });
        }

        /// <summary>
        /// Only the ADU threshold is toggled; every other setting on this panel stays editable in
        /// all states.
        /// </summary>
        public void ChangeEnableSettingGui(bool enable)
        {
            nupAduThre.Enabled = enable;
        }

        private void InitializeBindings()
        {
            // Bindings set up against bnsViewerControl follow this assignment, so control values
            // come from the model instance loaded most recently.
            bnsViewerControl.DataSource = mainModel.VisualizationSetting;
        }

        /// <summary>
        /// Pushes each ROI bound and, when enabled, the memory-address coordinates from
        /// VisualizationSetting into the matching NumericUpDown. Values outside a control's range
        /// are clamped rather than rejected.
        /// </summary>
        private void CheckROIFromModel()
        {
            // Any exception is caught and ignored, so if one assignment fails, the controls
            // updated before it keep their new values and the rest are skipped.
            try
            {
                VisualizationSetting model = mainModel.VisualizationSetting;
                this.CheckRoiNumericUpDownValue(this.nup1dCaMax, model.HistogramRoiCaMax);
                this.CheckRoiNumericUpDownValue(this.nup1dCaMin, model.HistogramRoiCaMin);
                this.CheckRoiNumericUpDownValue(this.nup1dRaMax, model.HistogramRoiRaMax);
                this.CheckRoiNumericUpDownValue(this.nup1dRaMin, model.HistogramRoiRaMin);
                this.CheckRoiNumericUpDownValue(this.nup2dCaMax, model.ImageRoiCaMax);
                this.CheckRoiNumericUpDownValue(this.nup2dCaMin, model.ImageRoiCaMin);
                this.CheckRoiNumericUpDownValue(this.nup2dRaMax, model.ImageRoiRaMax);
                this.CheckRoiNumericUpDownValue(this.nup2dRaMin, model.ImageRoiRaMin);
                this.CheckRoiNumericUpDownValue(this.nup2dSumCaMax, model.SumImageRoiCaMax);
                this.CheckRoiNumericUpDownValue(this.nup2dSumCaMin, model.SumImageRoiCaMin);
                this.CheckRoiNumericUpDownValue(this.nup2dSumRaMax, model.SumImageRoiRaMax);
                this.CheckRoiNumericUpDownValue(this.nup2dSumRaMin, model.SumImageRoiRaMin);
                this.CheckRoiNumericUpDownValue(this.nupProjCaMax, model.ProjectionRoiCaMax);
                this.CheckRoiNumericUpDownValue(this.nupProjCaMin, model.ProjectionRoiCaMin);
                this.CheckRoiNumericUpDownValue(this.nupProjRaMax, model.ProjectionRoiRaMax);
                this.CheckRoiNumericUpDownValue(this.nupProjRaMin, model.ProjectionRoiRaMin);

                // Uses the same flag as the constructor, so address inputs in collapsed rows are
                // never written.
                if (Params.EnableMemoryAddress)
                {
                    this.CheckRoiNumericUpDownValue(
                        this.nupMAColAddress, model.MemoryAddressGraphColumnAddress);
                    this.CheckRoiNumericUpDownValue(
                        this.nupMARowAddress, model.MemoryAddressGraphRowAddress);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Writes modelValue into nup only when the two differ, first clamping it to [Minimum,
        /// Maximum], because NumericUpDown throws ArgumentOutOfRangeException for values outside
        /// that range. The model value itself is not changed here.
        /// </summary>
        private void CheckRoiNumericUpDownValue(NumericUpDown nup, int modelValue)
        {
            // An int always converts to decimal exactly, so the comparison below is exact.
            decimal value = modelValue;
            if (nup.Value != value)
            {
                // Example: with Minimum 0 and Maximum 1023, a model value of 2000 becomes 1023, -5
                // becomes 0, and 500 passes through unchanged.
                if (value < nup.Minimum)
                {
                    value = nup.Minimum;
                }
                else if (value > nup.Maximum)
                {
                    value = nup.Maximum;
                }
                // Reached only when the value differs, so an unchanged control is never
                // reassigned.
                nup.Value = value;
            }
        }
    }
}
