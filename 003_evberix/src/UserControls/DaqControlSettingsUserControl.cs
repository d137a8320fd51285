/*
 * Binds a set of DaqSetting properties to this control's text boxes, check boxes, numeric boxes
 * and combo boxes through one BindingSource, so each edit is written straight back. The browse
 * buttons only change a text box, and that box's binding carries the path into the setting. Two
 * model events keep the control in step: a loaded setting file re-points the source, and each
 * finished state transition enables or disables the whole settings panel on the UI thread. Load
 * must run InitializeBindings before it adds any binding, so every binding resolves against a
 * DaqSetting.
 */
using evberix.model;
using evberix.util;
using System;
using System.Windows.Forms;

namespace evberix.UserControls
{
    /// <summary>
    /// Edits the DaqSetting values that the DAQ Control tab does not: calibration and gain map
    /// files, hit counting, output directory, save switches, live output and trigger modes.
    /// </summary>
    public partial class DaqControlSettingsUserControl : UserControl
    {
        /// <summary>
        /// Read once, when the control is built. The constructor subscribes to this instance's
        /// events, and InitializeBindings reads its current DaqSetting each time it runs.
        /// </summary>
        public MainModel mainModel = Program.MainModelInstance;

        /// <summary>
        /// Shared by the pedestal, bad pixel map and gain map dialogs; the second pair still lets
        /// any file be picked.
        /// </summary>
        private const string TiffFilter = "TIFF files (*.tif)|*.tif|All files (*.*)|*.*";

        public DaqControlSettingsUserControl()
        {
            InitializeComponent();

            // Filled here, before Load binds each combo box's SelectedValue to its enum setting.
            Utils.SetEnumToComboBox<IntervalTriggerClockMode>(cmbIntervalTriggerClockMode);
            Utils.SetEnumToComboBox<ExternalTriggerMode>(cmbExternalTriggerMode);

            // Open Setting File replaces the DaqSetting object; re-pointing the data source moves
            // every binding made in Load onto the new one.
            mainModel.SettingLoaded += () => InitializeBindings();

            mainModel.StateManager.TransitionCompleted += OnStateTransitionCompleted;

            // Called after InitializeComponent, when the numeric boxes on this control already
            // exist.
            Utils.ApplyNumericUpDownRules(this);
        }

        /// <summary>
        /// Only nextState is read. For example, a move from Running to any state outside the four
        /// listed re-enables the panel.
        /// </summary>
        public void OnStateTransitionCompleted(StateManager stateManager, AppState prevState, AppState nextState)
        {
            // Locked while calibrated, calibrating, running or pausing, as on the Sub-board
            // Settings tab.
            bool enableGuiFlg = !(nextState == AppState.Calibrated ||
                                  nextState == AppState.Calibrating ||
                                  nextState == AppState.Running ||
                                  nextState == AppState.Pausing);

            // The flag is computed outside the lambda, so it keeps the value of this transition
            // even if the UI update runs later.
            this.BeginInvokeIfRequired(() =>
            {
                ChangeEnableSettingGui(enableGuiFlg);
            });
        }

        public void ChangeEnableSettingGui(bool enable)
        {
            // Disabling the layout panel disables every control inside it at once.
            tlpDaqSettingsContents.Enabled = enable;
        }

        /// <summary>
        /// Runs from Load and on every SettingLoaded. It must only swap the source: Load adds the
        /// bindings once, and adding them again would bind the same control properties a second
        /// time.
        /// </summary>
        private void InitializeBindings()
        {
            bnsDaqControlSettings.DataSource = mainModel.DaqSetting;
        }

        private void DaqControlSettingsUserControl_Load(object sender, EventArgs e)
        {
            // The source is set before the bindings are added so each data member is found on a
            // DaqSetting.
            InitializeBindings();

            // OnPropertyChanged writes each edit straight into DaqSetting, as on the DAQ Control
            // tab.
            chkUsePedestalData.DataBindings.Add("Checked", bnsDaqControlSettings, "UsePedestalData", true, DataSourceUpdateMode.OnPropertyChanged);
            txtPedestalDataFilePath.DataBindings.Add("Text", bnsDaqControlSettings, "PedestalDataFilePath", true, DataSourceUpdateMode.OnPropertyChanged);
            chkUseBadPixelMapData.DataBindings.Add("Checked", bnsDaqControlSettings, "UseBadPixelMapData", true, DataSourceUpdateMode.OnPropertyChanged);
            txtBadPixelMapDataFilePath.DataBindings.Add("Text", bnsDaqControlSettings, "BadPixelMapDataFilePath", true, DataSourceUpdateMode.OnPropertyChanged);
            chkUseGainMapData.DataBindings.Add("Checked", bnsDaqControlSettings, "UseGainMapData", true, DataSourceUpdateMode.OnPropertyChanged);
            txtGainMapDataFilePath.DataBindings.Add("Text", bnsDaqControlSettings, "GainMapDataFilePath", true, DataSourceUpdateMode.OnPropertyChanged);
            // Value is decimal; with formatting enabled, the binding converts it to and from the
            // setting's property type.
            nupHitCountingLower.DataBindings.Add("Value", bnsDaqControlSettings, "HitCountingLower", true, DataSourceUpdateMode.OnPropertyChanged);
            nupHitCountingUpper.DataBindings.Add("Value", bnsDaqControlSettings, "HitCountingUpper", true, DataSourceUpdateMode.OnPropertyChanged);
            txtOutputDirectoryPath.DataBindings.Add("Text", bnsDaqControlSettings, "OutputDirectoryPath", true, DataSourceUpdateMode.OnPropertyChanged);
            chkEnableSaveEventBinary.DataBindings.Add("Checked", bnsDaqControlSettings, "EnableSaveEventBinary", true, DataSourceUpdateMode.OnPropertyChanged);
            chkEnableSaveTcpReceiveBinary.DataBindings.Add("Checked", bnsDaqControlSettings, "EnableSaveTcpReceiveBinary", true, DataSourceUpdateMode.OnPropertyChanged);
            chkEnableSaveSumFile.DataBindings.Add("Checked", bnsDaqControlSettings, "EnableSaveSumFile", true, DataSourceUpdateMode.OnPropertyChanged);
            chkEnableLiveOutput2dImage.DataBindings.Add("Checked", bnsDaqControlSettings, "EnableLiveOutput2dImage", true, DataSourceUpdateMode.OnPropertyChanged);
            chkEnableSaveLivePng.DataBindings.Add("Checked", bnsDaqControlSettings, "EnableSaveLivePng", true, DataSourceUpdateMode.OnPropertyChanged);
            chkEnableSaveLiveTiff.DataBindings.Add("Checked", bnsDaqControlSettings, "EnableSaveLiveTiff", true, DataSourceUpdateMode.OnPropertyChanged);
            txtLiveOutputFilePath.DataBindings.Add("Text", bnsDaqControlSettings, "LiveOutputFilePath", true, DataSourceUpdateMode.OnPropertyChanged);
            chkEnableIntervalTrigger.DataBindings.Add("Checked", bnsDaqControlSettings, "EnableIntervalTrigger", true, DataSourceUpdateMode.OnPropertyChanged);
            cmbIntervalTriggerClockMode.DataBindings.Add("SelectedValue", bnsDaqControlSettings, "IntervalTriggerClockModeSelect", true, DataSourceUpdateMode.OnPropertyChanged);
            cmbExternalTriggerMode.DataBindings.Add("SelectedValue", bnsDaqControlSettings, "ExternalTriggerModeSelect", true, DataSourceUpdateMode.OnPropertyChanged);
        }

        /// <summary>
        /// The chosen path goes into the text box, whose binding writes it to the setting.
        /// </summary>
        private static void SelectFile(FileDialog dialog, TextBox target, string filter)
        {
            // The dialog is disposed here, so each caller passes a new instance.
            using (dialog)
            {
                dialog.Filter = filter;
                // Pre-filled with the current path so the dialog opens on it; an empty box gives
                // an empty name.
                dialog.FileName = target.Text;
                // On Cancel the box, and so the setting, stay unchanged.
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    target.Text = dialog.FileName;
                }
            }
        }

        /// <summary>
        /// A new dialog is built on each click because SelectFile disposes the one it receives.
        /// </summary>
        private void btnPedestalDataFilePath_Click(object sender, EventArgs e)
        {
            SelectFile(new OpenFileDialog(), txtPedestalDataFilePath, TiffFilter);
        }

        private void btnBadPixelMapDataFilePath_Click(object sender, EventArgs e)
        {
            SelectFile(new OpenFileDialog(), txtBadPixelMapDataFilePath, TiffFilter);
        }

        private void btnGainMapDataFilePath_Click(object sender, EventArgs e)
        {
            SelectFile(new OpenFileDialog(), txtGainMapDataFilePath, TiffFilter);
        }

        private void btnLiveOutputFilePath_Click(object sender, EventArgs e)
        {
            // The live image is written over the same file at every refresh, so no overwrite
            // prompt.
            SelectFile(new SaveFileDialog { OverwritePrompt = false }, txtLiveOutputFilePath, "All files (*.*)|*.*");
        }

        private void btnOutputDirectoryPath_Click(object sender, EventArgs e)
        {
            using (var fbd = new FolderBrowserDialog())
            {
                // Opens on the current directory; as with SelectFile, only OK writes the chosen
                // path back through the binding.
                fbd.SelectedPath = txtOutputDirectoryPath.Text;
                if (fbd.ShowDialog() == DialogResult.OK)
                {
                    txtOutputDirectoryPath.Text = fbd.SelectedPath;
                }
            }
        }
    }
}
