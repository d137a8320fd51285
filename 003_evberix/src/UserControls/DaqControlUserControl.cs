/*
 * Drives a DAQ session from one panel: connecting, calibrating, loading calibration data, running,
 * pausing, stopping, and deleting the last measurement's directory. Button handlers validate the
 * settings, apply them, and then call the shared MainModel. The model's StateManager raises
 * transition events, possibly off the UI thread. The control marshals these to the UI thread,
 * where it starts or stops two timers, resets the progress bar and advances the run ID.
 * UpdateControls then recomputes every enabled flag from the current state. Settings reach the
 * model through bnsDaqControl, which is bound to DaqSetting. The binding source gets its
 * DataSource in InitializeBindings, and its control bindings are added on Load.
 */
using evberix.model;
using evberix.util;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using static evberix.model.MainModel;

namespace evberix.UserControls
{
    /// <summary>
    /// The control keeps only UI state, the bound settings and the last closed measurement; each
    /// DAQ action is delegated to mainModel.
    /// </summary>
    public class DaqControlUserControl : UserControl
    {
        // 現在計測ディレクトリ
        private Measurement _latestMeasurement = null;

        /// <summary>
        /// Raised only by btnConnect_Click, after the config has been rewritten for the connected
        /// sub-board. What happens next is up to the subscriber.
        /// </summary>
        public event EventHandler RestartRequested;

        /// <summary>
        /// Taken from Program when the field initializes, so the model already exists when the
        /// constructor body subscribes to its events.
        /// </summary>
        public MainModel mainModel = Program.MainModelInstance;

        public DaqControlUserControl()
        {
            // Must come first, because every later step in the constructor touches controls that
            // this call creates.
            InitializeComponent();

            Utils.UpdateTooltip(this, Utils.InstallDirFilePath("tooltip.json"));

            // These events may fire on worker threads, so each handler marshals its UI work with
            // BeginInvokeIfRequired.
            mainModel.StateManager.TransitionStarted += OnStateTransitionStarted;

            mainModel.StateManager.TransitionCompleted += OnStateTransitionCompleted;

            mainModel.StateManager.TransitionCanceled += OnStateTransitionCanceled;

            // Gates the controls against the model's current state right away, before Load adds
            // any bindings.
            UpdateControls(mainModel.StateManager);

            // Reassigning the DataSource pushes the loaded RunId into nupRunId. Restoring the
            // saved value afterwards keeps the run number on screen, and the binding writes it
            // back to the new setting. For example, if 7 is shown and the file holds 3, the
            // control ends at 7.
            mainModel.SettingLoaded += () =>
            {
                decimal runIdNum = nupRunId.Value;
                InitializeBindings();
                nupRunId.Value = runIdNum;
                UpdateControls(mainModel.StateManager);
            };

            // Records each closed measurement so the Delete button can target its directory.
            mainModel.MeasurementClosed += OnMeasurementClosed;

            // A binding's write to the setting re-gates the controls at once, for flags such as
            // EnableUnlimitetEvents, or UsePedestalData edited on the DAQ Control Settings tab.
            Utils.AttachItemPropertyChangedHandler(bnsDaqControl, (s, e) => UpdateControls(mainModel.StateManager));

            // Replaces the designed maximum of 1,000,000. If the current value is above the new
            // maximum, NumericUpDown clamps it down.
            nupCalibData.Maximum = mainModel.GetCalibrationMaxEventNum();

            Utils.ApplyNumericUpDownRules(this);
        }

        /// <summary>
        /// Connects using the on-screen address and ports. On success, it compares the configured
        /// sub-board with the connected one. If they differ, it shows both names, rewrites the
        /// config and raises RestartRequested.
        /// </summary>
        private void btnConnect_Click(object sender, EventArgs e)
        {
            // Stays false when Connect throws, so the sub-board check is skipped after a failed
            // connection.
            bool ret = false;
            try
            {
                ret = mainModel.Connect(txtIpAddress.Text, (int)nupTcpPort.Value, (int)nupUdpPort.Value);
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex.ToString());
                Utils.ShowErrorMessage(ex.Message);
            }

            if (ret)
            {
                try
                {
                    // Only a failed check leads to the dialog, the config rewrite and the restart
                    // request.
                    if (!mainModel.CheckSubBoardSettingType())
                    {
                        string currentSubboardName = mainModel.GetSubBoardName();
                        string connectedSubboardName = mainModel.GetConnectedSubBoardName();

                        using (var form = new SubboardChangeForm(currentSubboardName, connectedSubboardName))
                        {
                            // The dialog's result is not read; the config is updated however the
                            // dialog closes.
                            form.ShowDialog(this);
                        }

                        // The connected board's name is written into the config before the restart
                        // is requested.
                        mainModel.UpdateConfigJsonDllName(connectedSubboardName);

                        // 計測プログラムを再起動します。
                        RestartRequested?.Invoke(this, EventArgs.Empty);
                    }
                }
                catch (Exception ex)
                {
                    Logger.Instance.Error(ex.ToString());
                    Utils.ShowErrorMessage(ex.Message);
                }
            }
        }

        /// <summary>
        /// Any exception is logged and shown; the state change itself comes back through the
        /// transition events.
        /// </summary>
        private void btnDisconnect_Click(object sender, EventArgs e)
        {
            try
            {
                mainModel.Disconnect();
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex.ToString());
                Utils.ShowErrorMessage(ex.Message);
            }
        }

        /// <summary>
        /// Refreshes the parameters and runs both checks before testing either one, so a failing
        /// click reports the visualization and DAQ errors together. The success note from the
        /// visualization check is shown even when the click then aborts. Settings are applied only
        /// after both checks pass.
        /// </summary>
        private void btnCalib_Click(object sender, EventArgs e)
        {
            try
            {
                mainModel.UpdateParams();

                string errVisMessage;
                string sucessVisMessage;
                bool isVisualizationOk = mainModel.CheckCurrentVisualizationSetting(out errVisMessage, out sucessVisMessage);

                bool isDaqOk;
                string errDaqMessage;
                isDaqOk = mainModel.CheckCurrentDaqSetting(out errDaqMessage);

                if (!string.IsNullOrEmpty(sucessVisMessage))
                {
                    Utils.ShowInfoMessage(sucessVisMessage);
                }

                if (!(isVisualizationOk && isDaqOk))
                {
                    Utils.ShowErrorMessage(errVisMessage + errDaqMessage);
                    return;
                }

                mainModel.ApplyCurrentSettings();

                // Read at click time. The progress bar's maximum is read from the same control
                // when the Calibrating transition completes.
                int maxEventNum = (int)nupCalibData.Value;

                // Cleared before calibration starts, so the log holds only this calibration's
                // lines written through OnLogWritten.
                txtMeasLog.Clear();

                // ComputerInfo reports the free physical memory in bytes at the moment of the
                // click; the value is handed to Calibrate unchanged.
                var systemMemory = new Microsoft.VisualBasic.Devices.ComputerInfo();
                ulong availableMemory = systemMemory.AvailablePhysicalMemory;

                mainModel.Calibrate(txtIpAddress.Text, (int)nupTcpPort.Value, maxEventNum, availableMemory, OnLogWritten);
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex.ToString());
                Utils.ShowErrorMessage(ex.Message);
            }
        }

        /// <summary>
        /// Uses the same validate-then-apply sequence as Calibrate, then loads calibration data
        /// with the log callback. It does not clear the log itself.
        /// </summary>
        private void btnLoad_Click(object sender, EventArgs e)
        {
            try {
                mainModel.UpdateParams();

                string errVisMessage;
                string sucessVisMessage;
                bool isVisualizationOk = mainModel.CheckCurrentVisualizationSetting(out errVisMessage, out sucessVisMessage);

                bool isDaqOk;
                string errDaqMessage;
                isDaqOk = mainModel.CheckCurrentDaqSetting(out errDaqMessage);

                if (!string.IsNullOrEmpty(sucessVisMessage))
                {
                    Utils.ShowInfoMessage(sucessVisMessage);
                }

                if (!(isVisualizationOk && isDaqOk))
                {
                    Utils.ShowErrorMessage(errVisMessage + errDaqMessage);
                    return;
                }

                mainModel.ApplyCurrentSettings();

                // Needs no address or port, unlike Calibrate and Run.
                mainModel.LoadCalibrationData(OnLogWritten);
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex.ToString());
                Utils.ShowErrorMessage(ex.Message);
            }
        }

        /// <summary>
        /// Uses the same validate-then-apply sequence, then starts a run for the on-screen event
        /// count. The count is passed whatever the Live Mode box shows; the box's flag reaches the
        /// model through the bound setting.
        /// </summary>
        private void btnRun_Click(object sender, EventArgs e)
        {
            try
            {
                mainModel.UpdateParams();

                string errVisMessage;
                string sucessVisMessage;
                bool isVisualizationOk = mainModel.CheckCurrentVisualizationSetting(out errVisMessage, out sucessVisMessage);

                bool isDaqOk;
                string errDaqMessage;
                isDaqOk = mainModel.CheckCurrentDaqSetting(out errDaqMessage);

                if (!string.IsNullOrEmpty(sucessVisMessage))
                {
                    Utils.ShowInfoMessage(sucessVisMessage);
                }

                if (!(isVisualizationOk && isDaqOk))
                {
                    Utils.ShowErrorMessage(errVisMessage + errDaqMessage);
                    return;
                }

                mainModel.ApplyCurrentSettings();

                mainModel.Run(txtIpAddress.Text, (int)nupTcpPort.Value, (int)nupEventToTake.Value, OnLogWritten);
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex.ToString());
                Utils.ShowErrorMessage(ex.Message);
            }
        }

        /// <summary>
        /// Starts a stop; the timers and the run ID are updated later, when the transition back to
        /// Connected completes.
        /// </summary>
        private void btnStop_Click(object sender, EventArgs e)
        {
            try
            {
                mainModel.Stop(false, null, false);
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex.ToString());
                Utils.ShowErrorMessage(ex.Message);
            }
        }

        /// <summary>
        /// Runs only while a calibration or run is active. Errors are logged but not shown, so a
        /// failing tick does not open a dialog every interval (the timer keeps its default 100 ms).
        /// </summary>
        private void tmrRnu_Tick(object sender, EventArgs e)
        {
            try
            {
                mainModel.PrintTcpRate();
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex.ToString());
            }
        }

        private void btnPause_Click(object sender, EventArgs e)
        {
            try
            {
                mainModel.Pause();
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex.ToString());
                Utils.ShowErrorMessage(ex.Message);
            }
        }

        /// <summary>
        /// Fires every 500 ms. The count is clamped into the bar's range, because ProgressBar.Value
        /// throws outside Minimum..Maximum. The text box still shows the raw count. For example,
        /// with a maximum of 100 and 130 events, the bar shows 100 and the text shows "130".
        /// </summary>
        private void tmrProgress_Tick(object sender, EventArgs e)
        {
            int eventCount = mainModel.GetEventCount();
            int newValue = eventCount;

            if (prgStoredEvent.Minimum > newValue)
            {
                newValue = prgStoredEvent.Minimum;
            }

            if (prgStoredEvent.Maximum < newValue)
            {
                newValue = prgStoredEvent.Maximum;
            }

            prgStoredEvent.Value = newValue;
            txtStoredEvent.Text = eventCount.ToString();
        }

        /// <summary>
        /// Resets the bar for a new calibration or run. An unlimited run has no end to measure
        /// against, so it switches to a marquee animating every 30 ms.
        /// </summary>
        private void InitializeProgressBar(int maxCount, bool unlimited = false)
        {
            prgStoredEvent.Maximum = maxCount;
            prgStoredEvent.Value = 0;

            if (unlimited)
            {
                prgStoredEvent.Style = ProgressBarStyle.Marquee;
                prgStoredEvent.MarqueeAnimationSpeed = 30;
            }
            else
            {
                prgStoredEvent.Style = ProgressBarStyle.Continuous;
            }

        }

        /// <summary>
        /// Reassigning DataSource makes every binding added in Load read from the new DaqSetting
        /// object. This is why SettingLoaded calls it again.
        /// </summary>
        private void InitializeBindings()
        {
            bnsDaqControl.DataSource = mainModel.DaqSetting;
        }

        /// <summary>
        /// The DataSource is set before bindings are added, so each binding reads a real setting at
        /// once. OnPropertyChanged writes every edit to DaqSetting immediately, which also fires
        /// the item-changed handler that re-gates the controls.
        /// </summary>
        private void DaqControlUserControl_Load(object sender, EventArgs e)
        {
            InitializeBindings();

            txtIpAddress.DataBindings.Add("Text", bnsDaqControl, "IpAddress", true, DataSourceUpdateMode.OnPropertyChanged);
            nupTcpPort.DataBindings.Add("Value", bnsDaqControl, "TcpPort", true, DataSourceUpdateMode.OnPropertyChanged);
            nupUdpPort.DataBindings.Add("Value", bnsDaqControl, "UdpPort", true, DataSourceUpdateMode.OnPropertyChanged);
            txtPrefix.DataBindings.Add("Text", bnsDaqControl, "Prefix", true, DataSourceUpdateMode.OnPropertyChanged);
            nupRunId.DataBindings.Add("Value", bnsDaqControl, "RunId", true, DataSourceUpdateMode.OnPropertyChanged);
            nupCalibData.DataBindings.Add("Value", bnsDaqControl, "MaxCalibCount", true, DataSourceUpdateMode.OnPropertyChanged);
            nupEventToTake.DataBindings.Add("Value", bnsDaqControl, "MaxRunCount", true, DataSourceUpdateMode.OnPropertyChanged);
            chkUnlimEvents.DataBindings.Add("Checked", bnsDaqControl, "EnableUnlimitetEvents", true, DataSourceUpdateMode.OnPropertyChanged);
            txtLogComment.DataBindings.Add("Text", bnsDaqControl, "LogCommentString", true, DataSourceUpdateMode.OnPropertyChanged);
        }

        /// <summary>
        /// While the transition is in progress, IsTransitioning disables every input. Leaving
        /// Connected toward calibration or a run also clears the measurement log.
        /// </summary>
        private void OnStateTransitionStarted(StateManager stateManager, AppState from, AppState to)
        {
            Utils.BeginInvokeIfRequired(this, () =>
            {
                if (from == AppState.Connected && (to == AppState.Calibrating || to == AppState.Calibrated || to == AppState.Running))
                {
                    txtMeasLog.Clear();
                }

                UpdateControls(stateManager);
            });
        }

        /// <summary>
        /// Keyed on the target state. Calibrating and a fresh Running reset the bar and start both
        /// timers, while resuming from Pausing only restarts the timers so the bar keeps its
        /// progress. Pausing stops the timers. Returning to Connected from any state except
        /// Disconnected finishes the measurement.
        /// </summary>
        private void OnStateTransitionCompleted(StateManager stateManager, AppState from, AppState to)
        {
            Utils.BeginInvokeIfRequired(this, () =>
            {
                if (to == AppState.Calibrating)
                {
                    tmrRnu.Start();
                    InitializeProgressBar((int)nupCalibData.Value, false);
                    tmrProgress.Start();
                }
                else if (to == AppState.Running)
                {
                    // A fresh run sizes the bar to the requested count and uses a marquee when the
                    // model reports unlimited events.
                    if (from != AppState.Pausing)
                    {
                        tmrRnu.Start();
                        prgStoredEvent.Maximum = (int)nupEventToTake.Value;
                        InitializeProgressBar((int)nupEventToTake.Value, mainModel.GetUnlimitedEvent());
                        tmrProgress.Start();
                    }
                    else
                    {
                        tmrRnu.Start();
                        tmrProgress.Start();
                    }
                }
                else if (to == AppState.Pausing)
                {
                    tmrRnu.Stop();
                    tmrProgress.Stop();
                }
                else if (from != AppState.Disconnected && to == AppState.Connected)
                {
                    // Advances the run ID for the next measurement, capped at the control's
                    // maximum of int.MaxValue. For example, run 5 ends and 6 is shown; the binding
                    // stores it in DaqSetting.
                    if (nupRunId.Value < nupRunId.Maximum)
                    {
                        nupRunId.Value++;
                    }

                    // One last clamped update, so the bar and the text show the final count after
                    // the timer stops.
                    int eventCount = mainModel.GetEventCount();
                    int newValue = eventCount;

                    if (prgStoredEvent.Minimum > newValue)
                    {
                        newValue = prgStoredEvent.Minimum;
                    }

                    if (prgStoredEvent.Maximum < newValue)
                    {
                        newValue = prgStoredEvent.Maximum;
                    }

                    prgStoredEvent.Value = newValue;
                    // A speed of 0 halts the marquee left over from an unlimited run.
                    prgStoredEvent.MarqueeAnimationSpeed = 0;
                    txtStoredEvent.Text = eventCount.ToString();

                    tmrProgress.Stop();
                    tmrRnu.Stop();
                }

                UpdateControls(stateManager);
            });
        }

        /// <summary>
        /// A canceled transition needs only re-gating, since no timer or progress state was changed
        /// when it started.
        /// </summary>
        private void OnStateTransitionCanceled(StateManager stateManager, AppState from, AppState to)
        {
            Utils.BeginInvokeIfRequired(this, () =>
            {
                UpdateControls(stateManager);
            });
        }

        /// <summary>
        /// The single rule table for control enabling. Calls from other threads are marshaled
        /// synchronously with Invoke. Every input is disabled while a transition is in progress,
        /// whatever the state.
        /// </summary>
        private void UpdateControls(StateManager stateManager)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Action(() => UpdateControls(stateManager)));
                return;
            }

            bool isTransitioning = stateManager.IsTransitioning;
            AppState currentState = stateManager.CurrentState;

            DaqSetting daqSetting = mainModel.DaqSetting;

            // TextBox
            txtConState.Text = currentState == AppState.Disconnected ? "Disconnected" : "Connected";
            // Disconnected and Connected both read "Idle"; any other state shows its enum name.
            txtDaqState.Text = currentState == AppState.Disconnected || currentState == AppState.Connected ? "Idle" : currentState.ToString();
            txtPedStatus.Text = $"Pedestal : {mainModel.PedestalState}";
            txtBadStatus.Text = $"Bad Pixel : {mainModel.BadPixMapState}";
            txtGainStatus.Text = $"Gain Map : {mainModel.GainMapState}";

            // 接続のセクションのコントロール
            txtIpAddress.Enabled = !isTransitioning && currentState == AppState.Disconnected;
            nupTcpPort.Enabled = !isTransitioning && currentState == AppState.Disconnected;
            nupUdpPort.Enabled = !isTransitioning && currentState == AppState.Disconnected;
            btnConnect.Enabled = !isTransitioning && currentState == AppState.Disconnected;
            btnDisconnect.Enabled = !isTransitioning && currentState == AppState.Connected;

            // 計測のセクションのコントール
            txtPrefix.Enabled = !isTransitioning && currentState == AppState.Connected;
            nupRunId.Enabled = !isTransitioning && currentState == AppState.Connected;
            nupCalibData.Enabled = !isTransitioning && currentState == AppState.Connected;
            // The event count can still be edited while calibrating or calibrated, but never in
            // Live Mode.
            nupEventToTake.Enabled = !isTransitioning && !daqSetting.EnableUnlimitetEvents && (currentState == AppState.Connected || currentState == AppState.Calibrating || currentState == AppState.Calibrated);
            // The directory is checked on disk at each refresh, so the button disables itself once
            // the data is removed outside the program.
            btnDeleteFile.Enabled = !isTransitioning && currentState == AppState.Connected && _latestMeasurement != null && System.IO.Directory.Exists(_latestMeasurement.MeasDirectoryPath);
            // For example, prefix "ABC" and run 12 give "Delete [ABC0012] Files"; D4 pads to four
            // digits, and longer IDs print in full.
            btnDeleteFile.Text = btnDeleteFile.Enabled && _latestMeasurement != null ?
                $"Delete [{_latestMeasurement.Prefix}{_latestMeasurement.RunId:D4}] Files" : "Delete Files";
            chkUnlimEvents.Enabled = !isTransitioning && (currentState == AppState.Connected || currentState == AppState.Calibrating || currentState == AppState.Calibrated);
            txtLogComment.Enabled = !isTransitioning && currentState == AppState.Connected;

            // データ取得のセクションのコントロール
            btnCalib.Enabled = !isTransitioning && currentState == AppState.Connected;
            btnLoad.Enabled = !isTransitioning && currentState == AppState.Connected;
            // Load also needs the setting to request pedestal or bad-pixel data. This value is the
            // one that takes effect.
            btnLoad.Enabled = !isTransitioning && currentState == AppState.Connected && (daqSetting.UsePedestalData || daqSetting.UseBadPixelMapData);

            // ランコントロールのセクションのコントロール
            btnRun.Enabled = !isTransitioning && (currentState == AppState.Connected || currentState == AppState.Calibrated || currentState == AppState.Pausing);
            btnPause.Enabled = !isTransitioning && currentState == AppState.Running;
            // Stop stays available in every measurement state, including Pausing and Calibrated.
            btnStop.Enabled = !isTransitioning && (currentState != AppState.Disconnected && currentState != AppState.Connected);
        }

        /// <summary>
        /// Inserts a newline only before entries after the first, so the log never starts with a
        /// blank line. It then scrolls so the newest entry stays visible.
        /// </summary>
        private void OnLogWritten(Logger.Item item)
        {
            Utils.BeginInvokeIfRequired(this, () =>
            {
                if (txtMeasLog.Lines.Length == 0)
                {
                    txtMeasLog.AppendText(item.ToString(false));
                }
                else
                {
                    txtMeasLog.AppendText(Environment.NewLine + item.ToString(false));
                }
                txtMeasLog.ScrollToCaret();
            });
        }

        /// <summary>
        /// Runs on the UI thread and re-gates the controls, so the Delete button's label and
        /// enabled state follow the new measurement.
        /// </summary>
        private void OnMeasurementClosed(Measurement measurement)
        {
            Utils.BeginInvokeIfRequired(this, () =>
            {
                if (measurement.Exception is MeasurementDirectoryAlreadyExistsException)
                {
                    // 他の DAQ PC で測定してデータが作成された場合、prefix や runid や時間の組み合わせが被ることはあり得ます。
                    // deleteボタンを押してしまったら被害が大きいので、無にします。
                    _latestMeasurement = null;
                }
                else
                {
                    _latestMeasurement = measurement;
                }

                UpdateControls(mainModel.StateManager);
            });
        }

        /// <summary>
        /// 最新の測定のデータ格納したディレクトリを削除します。
        /// </summary>
        private void btnDeleteFile_Click(object sender, EventArgs e)
        {
            try
            {
                if (_latestMeasurement == null) // 測定を行っていない場合
                {
                    btnDeleteFile.Enabled = false;
                    return;
                }

                // Logged before the existence check and the confirmation, so a declined or failed
                // delete is also recorded.
                Logger.Instance.Debug("delete " + _latestMeasurement.MeasDirectoryPath);

                // 測定データを保存するディレクトリが存在しない場合
                if (!System.IO.Directory.Exists(_latestMeasurement.MeasDirectoryPath))
                {
                    Utils.ShowErrorMessage("Measurement directory does not exist.");
                    return;
                }

                // The default button is No, so pressing Enter does not delete.
                DialogResult result = MessageBox.Show($"Are you sure you want to delete the directory?\n{_latestMeasurement.MeasDirectoryPath}",
                                                  "Confirmation", MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);

                // メッセージボックスで「はい」が選択された場合、ディレクトリを削除
                if (result == DialogResult.Yes)
                {
                    try
                    {
                        // Deletes recursively. Only on success is the measurement forgotten, so a
                        // failed delete leaves the button pointing at the same directory.
                        System.IO.Directory.Delete(_latestMeasurement.MeasDirectoryPath, true);
                        _latestMeasurement = null;
                        UpdateControls(mainModel.StateManager);
                    }
                    catch (Exception ex)
                    {
                        // This error is shown but not written to the Logger, unlike the outer
                        // handler.
                        Utils.ShowErrorMessage("An error occurred while deleting the directory: " + ex.Message);
                    }
                }

            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex.ToString());
                Utils.ShowErrorMessage(ex.Message);
            }
        }

        /// <summary>
        /// Expects the manual in the install directory; if it is missing, only the file name is
        /// reported.
        /// </summary>
        private void btnOpenManual_Click(object sender, EventArgs e)
        {
            string manualPath = Utils.InstallDirFilePath("manual.pdf");

            if (!System.IO.File.Exists(manualPath))
            {
                Utils.ShowErrorMessage($"{System.IO.Path.GetFileName(manualPath)} not found.");
                return;
            }

            // Shell execute opens the PDF with whichever program is associated with .pdf files. A
            // .pdf cannot be started directly as a process. Mono's shell execute does not fall back
            // to xdg-open for it, so on Unix the PDF is handed to xdg-open directly.
            try
            {
                if (Environment.OSVersion.Platform == PlatformID.Unix)
                {
                    // The path is quoted so that a path with spaces reaches xdg-open as one
                    // argument.
                    System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("xdg-open", $"\"{manualPath}\"") { UseShellExecute = false });
                    return;
                }
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(manualPath)
                {
                    UseShellExecute = true,
                });
            }
            catch (Exception err)
            {
                Logger.Instance.Error(err.ToString());
                Utils.ShowErrorMessage(err.Message);
            }
        }

        /// <summary>
        /// Re-gates right away so nupEventToTake follows the Live Mode box.
        /// </summary>
        private void chkUnlimEvents_CheckedChanged(object sender, EventArgs e)
        {
            UpdateControls(mainModel.StateManager);
        }

        /// <summary>
        /// The container owns both timers and the binding source, which were created with it, so
        /// they are disposed here.
        /// </summary>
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
            this.grpCOnnect = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel5 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel6 = new System.Windows.Forms.TableLayoutPanel();
            this.lblIpAddress = new System.Windows.Forms.Label();
            this.txtIpAddress = new System.Windows.Forms.TextBox();
            this.lblTcpPort = new System.Windows.Forms.Label();
            this.nupTcpPort = new System.Windows.Forms.NumericUpDown();
            this.lblUdpPort = new System.Windows.Forms.Label();
            this.nupUdpPort = new System.Windows.Forms.NumericUpDown();
            this.tlpConnection = new System.Windows.Forms.TableLayoutPanel();
            this.btnConnect = new System.Windows.Forms.Button();
            this.btnDisconnect = new System.Windows.Forms.Button();
            this.txtConState = new System.Windows.Forms.TextBox();
            this.lblConState = new System.Windows.Forms.Label();
            this.grpRunControl = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel7 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.txtPrefix = new System.Windows.Forms.TextBox();
            this.nupRunId = new System.Windows.Forms.NumericUpDown();
            this.btnDeleteFile = new System.Windows.Forms.Button();
            this.nupCalibData = new System.Windows.Forms.NumericUpDown();
            this.nupEventToTake = new System.Windows.Forms.NumericUpDown();
            this.chkUnlimEvents = new System.Windows.Forms.CheckBox();
            this.txtStoredEvent = new System.Windows.Forms.TextBox();
            this.prgStoredEvent = new System.Windows.Forms.ProgressBar();
            this.lblEventToTake = new System.Windows.Forms.Label();
            this.lblOfCalib = new System.Windows.Forms.Label();
            this.lblStoreEvent = new System.Windows.Forms.Label();
            this.lblRunId = new System.Windows.Forms.Label();
            this.lblprefix = new System.Windows.Forms.Label();
            this.tableLayoutPanel8 = new System.Windows.Forms.TableLayoutPanel();
            this.txtLogComment = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.grpDaqControl = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.txtDaqState = new System.Windows.Forms.TextBox();
            this.txtPedStatus = new System.Windows.Forms.TextBox();
            this.txtBadStatus = new System.Windows.Forms.TextBox();
            this.txtGainStatus = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
            this.btnCalib = new System.Windows.Forms.Button();
            this.btnLoad = new System.Windows.Forms.Button();
            this.btnRun = new System.Windows.Forms.Button();
            this.btnPause = new System.Windows.Forms.Button();
            this.btnStop = new System.Windows.Forms.Button();
            this.txtMeasLog = new System.Windows.Forms.TextBox();
            this.tlpDaqControl = new System.Windows.Forms.TableLayoutPanel();
            this.btnOpenManual = new System.Windows.Forms.Button();
            this.tmrRnu = new System.Windows.Forms.Timer(this.components);
            this.bnsDaqControl = new System.Windows.Forms.BindingSource(this.components);
            this.tmrProgress = new System.Windows.Forms.Timer(this.components);
            this.grpCOnnect.SuspendLayout();
            this.tableLayoutPanel5.SuspendLayout();
            this.tableLayoutPanel6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nupTcpPort)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nupUdpPort)).BeginInit();
            this.tlpConnection.SuspendLayout();
            this.grpRunControl.SuspendLayout();
            this.tableLayoutPanel7.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nupRunId)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nupCalibData)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nupEventToTake)).BeginInit();
            this.tableLayoutPanel8.SuspendLayout();
            this.grpDaqControl.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.tableLayoutPanel4.SuspendLayout();
            this.tlpDaqControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bnsDaqControl)).BeginInit();
            this.SuspendLayout();
            // 
            // grpCOnnect
            // 
            this.grpCOnnect.AutoSize = true;
            this.grpCOnnect.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.grpCOnnect.Controls.Add(this.tableLayoutPanel5);
            this.grpCOnnect.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpCOnnect.Location = new System.Drawing.Point(3, 32);
            this.grpCOnnect.Name = "grpCOnnect";
            this.grpCOnnect.Size = new System.Drawing.Size(494, 111);
            this.grpCOnnect.TabIndex = 1;
            this.grpCOnnect.TabStop = false;
            this.grpCOnnect.Text = "SEABAS3 Connection";
            // 
            // tableLayoutPanel5
            // 
            this.tableLayoutPanel5.AutoSize = true;
            this.tableLayoutPanel5.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel5.ColumnCount = 1;
            this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel5.Controls.Add(this.tableLayoutPanel6, 0, 0);
            this.tableLayoutPanel5.Controls.Add(this.tlpConnection, 0, 1);
            this.tableLayoutPanel5.Dock = System.Windows.Forms.DockStyle.Top;
            this.tableLayoutPanel5.Location = new System.Drawing.Point(3, 15);
            this.tableLayoutPanel5.Name = "tableLayoutPanel5";
            this.tableLayoutPanel5.RowCount = 2;
            this.tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel5.Size = new System.Drawing.Size(488, 93);
            this.tableLayoutPanel5.TabIndex = 2;
            // 
            // tableLayoutPanel6
            // 
            this.tableLayoutPanel6.AutoSize = true;
            this.tableLayoutPanel6.ColumnCount = 6;
            this.tableLayoutPanel6.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 16.66667F));
            this.tableLayoutPanel6.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 16.66667F));
            this.tableLayoutPanel6.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 16.66667F));
            this.tableLayoutPanel6.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 16.66667F));
            this.tableLayoutPanel6.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 16.66667F));
            this.tableLayoutPanel6.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 16.66667F));
            this.tableLayoutPanel6.Controls.Add(this.lblIpAddress, 0, 0);
            this.tableLayoutPanel6.Controls.Add(this.txtIpAddress, 1, 0);
            this.tableLayoutPanel6.Controls.Add(this.lblTcpPort, 2, 0);
            this.tableLayoutPanel6.Controls.Add(this.nupTcpPort, 3, 0);
            this.tableLayoutPanel6.Controls.Add(this.lblUdpPort, 4, 0);
            this.tableLayoutPanel6.Controls.Add(this.nupUdpPort, 5, 0);
            this.tableLayoutPanel6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel6.Location = new System.Drawing.Point(3, 3);
            this.tableLayoutPanel6.Name = "tableLayoutPanel6";
            this.tableLayoutPanel6.RowCount = 1;
            this.tableLayoutPanel6.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel6.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanel6.Size = new System.Drawing.Size(482, 25);
            this.tableLayoutPanel6.TabIndex = 0;
            // 
            // lblIpAddress
            // 
            this.lblIpAddress.AutoSize = true;
            this.lblIpAddress.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblIpAddress.Location = new System.Drawing.Point(3, 0);
            this.lblIpAddress.Name = "lblIpAddress";
            this.lblIpAddress.Size = new System.Drawing.Size(74, 25);
            this.lblIpAddress.TabIndex = 14;
            this.lblIpAddress.Text = "IP Address : ";
            this.lblIpAddress.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtIpAddress
            // 
            this.txtIpAddress.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.txtIpAddress.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.txtIpAddress.Location = new System.Drawing.Point(83, 3);
            this.txtIpAddress.Name = "txtIpAddress";
            this.txtIpAddress.Size = new System.Drawing.Size(74, 19);
            this.txtIpAddress.TabIndex = 1;
            this.txtIpAddress.Text = "127.0.0.1";
            // 
            // lblTcpPort
            // 
            this.lblTcpPort.AutoSize = true;
            this.lblTcpPort.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblTcpPort.Location = new System.Drawing.Point(163, 0);
            this.lblTcpPort.Name = "lblTcpPort";
            this.lblTcpPort.Size = new System.Drawing.Size(74, 25);
            this.lblTcpPort.TabIndex = 16;
            this.lblTcpPort.Text = "TCP Port : ";
            this.lblTcpPort.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // nupTcpPort
            // 
            this.nupTcpPort.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.nupTcpPort.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.nupTcpPort.Location = new System.Drawing.Point(243, 3);
            this.nupTcpPort.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.nupTcpPort.Name = "nupTcpPort";
            this.nupTcpPort.Size = new System.Drawing.Size(74, 19);
            this.nupTcpPort.TabIndex = 2;
            this.nupTcpPort.Value = new decimal(new int[] { 24242, 0, 0, 0 });
            // 
            // lblUdpPort
            // 
            this.lblUdpPort.AutoSize = true;
            this.lblUdpPort.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblUdpPort.Location = new System.Drawing.Point(323, 0);
            this.lblUdpPort.Name = "lblUdpPort";
            this.lblUdpPort.Size = new System.Drawing.Size(74, 25);
            this.lblUdpPort.TabIndex = 20;
            this.lblUdpPort.Text = "UDP Port : ";
            this.lblUdpPort.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // nupUdpPort
            // 
            this.nupUdpPort.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.nupUdpPort.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.nupUdpPort.Location = new System.Drawing.Point(403, 3);
            this.nupUdpPort.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.nupUdpPort.Name = "nupUdpPort";
            this.nupUdpPort.Size = new System.Drawing.Size(76, 19);
            this.nupUdpPort.TabIndex = 3;
            this.nupUdpPort.Value = new decimal(new int[] { 4660, 0, 0, 0 });
            // 
            // tlpConnection
            // 
            this.tlpConnection.AutoSize = true;
            this.tlpConnection.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tlpConnection.ColumnCount = 2;
            this.tlpConnection.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpConnection.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpConnection.Controls.Add(this.btnConnect, 0, 0);
            this.tlpConnection.Controls.Add(this.btnDisconnect, 1, 0);
            this.tlpConnection.Controls.Add(this.txtConState, 1, 1);
            this.tlpConnection.Controls.Add(this.lblConState, 0, 1);
            this.tlpConnection.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpConnection.Location = new System.Drawing.Point(3, 34);
            this.tlpConnection.Name = "tlpConnection";
            this.tlpConnection.RowCount = 2;
            this.tlpConnection.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpConnection.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpConnection.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpConnection.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpConnection.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpConnection.Size = new System.Drawing.Size(482, 56);
            this.tlpConnection.TabIndex = 1;
            // 
            // btnConnect
            // 
            this.btnConnect.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.btnConnect.Location = new System.Drawing.Point(3, 3);
            this.btnConnect.Name = "btnConnect";
            this.btnConnect.Size = new System.Drawing.Size(235, 22);
            this.btnConnect.TabIndex = 4;
            this.btnConnect.Text = "SEABAS3 Connect";
            this.btnConnect.UseVisualStyleBackColor = true;
            this.btnConnect.Click += new System.EventHandler(this.btnConnect_Click);
            // 
            // btnDisconnect
            // 
            this.btnDisconnect.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDisconnect.Location = new System.Drawing.Point(244, 3);
            this.btnDisconnect.Name = "btnDisconnect";
            this.btnDisconnect.Size = new System.Drawing.Size(235, 22);
            this.btnDisconnect.TabIndex = 5;
            this.btnDisconnect.Text = "SEABAS3 Disconnect";
            this.btnDisconnect.UseVisualStyleBackColor = true;
            this.btnDisconnect.Click += new System.EventHandler(this.btnDisconnect_Click);
            // 
            // txtConState
            // 
            this.txtConState.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.txtConState.Location = new System.Drawing.Point(244, 32);
            this.txtConState.Name = "txtConState";
            this.txtConState.ReadOnly = true;
            this.txtConState.Size = new System.Drawing.Size(100, 19);
            this.txtConState.TabIndex = 6;
            this.txtConState.TabStop = false;
            this.txtConState.Text = "Disconnected";
            // 
            // lblConState
            // 
            this.lblConState.AutoSize = true;
            this.lblConState.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblConState.Location = new System.Drawing.Point(3, 28);
            this.lblConState.Name = "lblConState";
            this.lblConState.Size = new System.Drawing.Size(235, 28);
            this.lblConState.TabIndex = 23;
            this.lblConState.Text = "Connection State : ";
            this.lblConState.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // grpRunControl
            // 
            this.grpRunControl.AutoSize = true;
            this.grpRunControl.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.grpRunControl.Controls.Add(this.tableLayoutPanel7);
            this.grpRunControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpRunControl.Location = new System.Drawing.Point(3, 149);
            this.grpRunControl.Name = "grpRunControl";
            this.grpRunControl.Size = new System.Drawing.Size(494, 238);
            this.grpRunControl.TabIndex = 2;
            this.grpRunControl.TabStop = false;
            this.grpRunControl.Text = "Run Control";
            // 
            // tableLayoutPanel7
            // 
            this.tableLayoutPanel7.AutoSize = true;
            this.tableLayoutPanel7.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel7.ColumnCount = 1;
            this.tableLayoutPanel7.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel7.Controls.Add(this.tableLayoutPanel1, 0, 0);
            this.tableLayoutPanel7.Controls.Add(this.tableLayoutPanel8, 0, 1);
            this.tableLayoutPanel7.Dock = System.Windows.Forms.DockStyle.Top;
            this.tableLayoutPanel7.Location = new System.Drawing.Point(3, 15);
            this.tableLayoutPanel7.Name = "tableLayoutPanel7";
            this.tableLayoutPanel7.RowCount = 2;
            this.tableLayoutPanel7.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel7.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel7.Size = new System.Drawing.Size(488, 220);
            this.tableLayoutPanel7.TabIndex = 17;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 28.57143F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 28.57143F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 42.85715F));
            this.tableLayoutPanel1.Controls.Add(this.txtPrefix, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.nupRunId, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.btnDeleteFile, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.nupCalibData, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.nupEventToTake, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.chkUnlimEvents, 2, 3);
            this.tableLayoutPanel1.Controls.Add(this.txtStoredEvent, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.prgStoredEvent, 2, 4);
            this.tableLayoutPanel1.Controls.Add(this.lblEventToTake, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.lblOfCalib, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.lblStoreEvent, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.lblRunId, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.lblprefix, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(3, 3);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 5;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(482, 145);
            this.tableLayoutPanel1.TabIndex = 15;
            // 
            // txtPrefix
            // 
            this.txtPrefix.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.txtPrefix.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.txtPrefix.Location = new System.Drawing.Point(140, 5);
            this.txtPrefix.MaxLength = 6;
            this.txtPrefix.Name = "txtPrefix";
            this.txtPrefix.Size = new System.Drawing.Size(100, 19);
            this.txtPrefix.TabIndex = 7;
            this.txtPrefix.Text = "ABC";
            // 
            // nupRunId
            // 
            this.nupRunId.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.nupRunId.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.nupRunId.Location = new System.Drawing.Point(140, 34);
            this.nupRunId.Maximum = new decimal(new int[] { int.MaxValue, 0, 0, 0 });
            this.nupRunId.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nupRunId.Name = "nupRunId";
            this.nupRunId.Size = new System.Drawing.Size(120, 19);
            this.nupRunId.TabIndex = 8;
            this.nupRunId.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // btnDeleteFile
            // 
            this.btnDeleteFile.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btnDeleteFile.AutoSize = true;
            this.btnDeleteFile.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnDeleteFile.Enabled = false;
            this.btnDeleteFile.Location = new System.Drawing.Point(339, 32);
            this.btnDeleteFile.Name = "btnDeleteFile";
            this.btnDeleteFile.Size = new System.Drawing.Size(77, 22);
            this.btnDeleteFile.TabIndex = 9;
            this.btnDeleteFile.Text = "Delete Files";
            this.btnDeleteFile.UseVisualStyleBackColor = true;
            this.btnDeleteFile.Click += new System.EventHandler(this.btnDeleteFile_Click);
            // 
            // nupCalibData
            // 
            this.nupCalibData.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.nupCalibData.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.nupCalibData.Location = new System.Drawing.Point(140, 63);
            this.nupCalibData.Maximum = new decimal(new int[] { 1000000, 0, 0, 0 });
            this.nupCalibData.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nupCalibData.Name = "nupCalibData";
            this.nupCalibData.Size = new System.Drawing.Size(120, 19);
            this.nupCalibData.TabIndex = 10;
            this.nupCalibData.Value = new decimal(new int[] { 200, 0, 0, 0 });
            // 
            // nupEventToTake
            // 
            this.nupEventToTake.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.nupEventToTake.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.nupEventToTake.Location = new System.Drawing.Point(140, 92);
            this.nupEventToTake.Maximum = new decimal(new int[] { int.MaxValue, 0, 0, 0 });
            this.nupEventToTake.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nupEventToTake.Name = "nupEventToTake";
            this.nupEventToTake.Size = new System.Drawing.Size(120, 19);
            this.nupEventToTake.TabIndex = 11;
            this.nupEventToTake.Value = new decimal(new int[] { 100, 0, 0, 0 });
            // 
            // chkUnlimEvents
            // 
            this.chkUnlimEvents.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.chkUnlimEvents.AutoSize = true;
            this.chkUnlimEvents.Location = new System.Drawing.Point(277, 93);
            this.chkUnlimEvents.Name = "chkUnlimEvents";
            this.chkUnlimEvents.Size = new System.Drawing.Size(76, 16);
            this.chkUnlimEvents.TabIndex = 12;
            this.chkUnlimEvents.Text = "Live Mode";
            this.chkUnlimEvents.UseVisualStyleBackColor = true;
            this.chkUnlimEvents.CheckedChanged += new System.EventHandler(this.chkUnlimEvents_CheckedChanged);
            // 
            // txtStoredEvent
            // 
            this.txtStoredEvent.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.txtStoredEvent.Location = new System.Drawing.Point(140, 121);
            this.txtStoredEvent.Name = "txtStoredEvent";
            this.txtStoredEvent.ReadOnly = true;
            this.txtStoredEvent.Size = new System.Drawing.Size(100, 19);
            this.txtStoredEvent.TabIndex = 13;
            this.txtStoredEvent.TabStop = false;
            this.txtStoredEvent.Text = "0";
            // 
            // prgStoredEvent
            // 
            this.prgStoredEvent.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.prgStoredEvent.Location = new System.Drawing.Point(277, 119);
            this.prgStoredEvent.Name = "prgStoredEvent";
            this.prgStoredEvent.Size = new System.Drawing.Size(202, 23);
            this.prgStoredEvent.TabIndex = 14;
            // 
            // lblEventToTake
            // 
            this.lblEventToTake.AutoSize = true;
            this.lblEventToTake.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblEventToTake.Location = new System.Drawing.Point(3, 87);
            this.lblEventToTake.Name = "lblEventToTake";
            this.lblEventToTake.Size = new System.Drawing.Size(131, 29);
            this.lblEventToTake.TabIndex = 9;
            this.lblEventToTake.Text = "# of Event to take : ";
            this.lblEventToTake.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblOfCalib
            // 
            this.lblOfCalib.AutoSize = true;
            this.lblOfCalib.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblOfCalib.Location = new System.Drawing.Point(3, 58);
            this.lblOfCalib.Name = "lblOfCalib";
            this.lblOfCalib.Size = new System.Drawing.Size(131, 29);
            this.lblOfCalib.TabIndex = 8;
            this.lblOfCalib.Text = "# of Calib. data : ";
            this.lblOfCalib.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblStoreEvent
            // 
            this.lblStoreEvent.AutoSize = true;
            this.lblStoreEvent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblStoreEvent.Location = new System.Drawing.Point(3, 116);
            this.lblStoreEvent.Name = "lblStoreEvent";
            this.lblStoreEvent.Size = new System.Drawing.Size(131, 29);
            this.lblStoreEvent.TabIndex = 12;
            this.lblStoreEvent.Text = "Stored Event : ";
            this.lblStoreEvent.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblRunId
            // 
            this.lblRunId.AutoSize = true;
            this.lblRunId.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblRunId.Location = new System.Drawing.Point(3, 29);
            this.lblRunId.Name = "lblRunId";
            this.lblRunId.Size = new System.Drawing.Size(131, 29);
            this.lblRunId.TabIndex = 6;
            this.lblRunId.Text = "Run ID : ";
            this.lblRunId.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblprefix
            // 
            this.lblprefix.AutoSize = true;
            this.lblprefix.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblprefix.Location = new System.Drawing.Point(3, 0);
            this.lblprefix.Name = "lblprefix";
            this.lblprefix.Size = new System.Drawing.Size(131, 29);
            this.lblprefix.TabIndex = 16;
            this.lblprefix.Text = "Prefix : ";
            this.lblprefix.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tableLayoutPanel8
            // 
            this.tableLayoutPanel8.AutoScroll = true;
            this.tableLayoutPanel8.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel8.ColumnCount = 2;
            this.tableLayoutPanel8.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 28.57F));
            this.tableLayoutPanel8.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 71.43F));
            this.tableLayoutPanel8.Controls.Add(this.txtLogComment, 1, 0);
            this.tableLayoutPanel8.Controls.Add(this.label8, 0, 0);
            this.tableLayoutPanel8.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel8.Location = new System.Drawing.Point(3, 154);
            this.tableLayoutPanel8.Name = "tableLayoutPanel8";
            this.tableLayoutPanel8.RowCount = 1;
            this.tableLayoutPanel8.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel8.Size = new System.Drawing.Size(482, 63);
            this.tableLayoutPanel8.TabIndex = 17;
            // 
            // txtLogComment
            // 
            this.txtLogComment.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtLogComment.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.txtLogComment.Location = new System.Drawing.Point(140, 3);
            this.txtLogComment.MaxLength = 1000;
            this.txtLogComment.Multiline = true;
            this.txtLogComment.Name = "txtLogComment";
            this.txtLogComment.Size = new System.Drawing.Size(339, 57);
            this.txtLogComment.TabIndex = 14;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label8.Location = new System.Drawing.Point(3, 0);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(131, 63);
            this.label8.TabIndex = 16;
            this.label8.Text = "Log Commet : ";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // grpDaqControl
            // 
            this.grpDaqControl.AutoSize = true;
            this.grpDaqControl.Controls.Add(this.tableLayoutPanel2);
            this.grpDaqControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpDaqControl.Location = new System.Drawing.Point(3, 393);
            this.grpDaqControl.Name = "grpDaqControl";
            this.grpDaqControl.Size = new System.Drawing.Size(494, 204);
            this.grpDaqControl.TabIndex = 3;
            this.grpDaqControl.TabStop = false;
            this.grpDaqControl.Text = "DAQ Control";
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 1;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Controls.Add(this.tableLayoutPanel3, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.tableLayoutPanel4, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.txtMeasLog, 0, 2);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(3, 15);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 3;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(488, 186);
            this.tableLayoutPanel2.TabIndex = 24;
            // 
            // tableLayoutPanel3
            // 
            this.tableLayoutPanel3.AutoSize = true;
            this.tableLayoutPanel3.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel3.ColumnCount = 4;
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel3.Controls.Add(this.txtDaqState, 1, 0);
            this.tableLayoutPanel3.Controls.Add(this.txtPedStatus, 1, 1);
            this.tableLayoutPanel3.Controls.Add(this.txtBadStatus, 2, 1);
            this.tableLayoutPanel3.Controls.Add(this.txtGainStatus, 3, 1);
            this.tableLayoutPanel3.Controls.Add(this.label2, 0, 1);
            this.tableLayoutPanel3.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel3.Location = new System.Drawing.Point(3, 3);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.RowCount = 2;
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel3.Size = new System.Drawing.Size(482, 50);
            this.tableLayoutPanel3.TabIndex = 15;
            // 
            // txtDaqState
            // 
            this.txtDaqState.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtDaqState.Location = new System.Drawing.Point(110, 3);
            this.txtDaqState.Name = "txtDaqState";
            this.txtDaqState.ReadOnly = true;
            this.txtDaqState.Size = new System.Drawing.Size(119, 19);
            this.txtDaqState.TabIndex = 15;
            this.txtDaqState.TabStop = false;
            this.txtDaqState.Text = "Idle";
            // 
            // txtPedStatus
            // 
            this.txtPedStatus.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtPedStatus.Location = new System.Drawing.Point(110, 28);
            this.txtPedStatus.Name = "txtPedStatus";
            this.txtPedStatus.ReadOnly = true;
            this.txtPedStatus.Size = new System.Drawing.Size(119, 19);
            this.txtPedStatus.TabIndex = 16;
            this.txtPedStatus.TabStop = false;
            this.txtPedStatus.Text = "Pedestal : Empty";
            // 
            // txtBadStatus
            // 
            this.txtBadStatus.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtBadStatus.Location = new System.Drawing.Point(235, 28);
            this.txtBadStatus.Name = "txtBadStatus";
            this.txtBadStatus.ReadOnly = true;
            this.txtBadStatus.Size = new System.Drawing.Size(119, 19);
            this.txtBadStatus.TabIndex = 17;
            this.txtBadStatus.TabStop = false;
            this.txtBadStatus.Text = "Bad Pixel : Empty";
            // 
            // txtGainStatus
            // 
            this.txtGainStatus.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtGainStatus.Location = new System.Drawing.Point(360, 28);
            this.txtGainStatus.Name = "txtGainStatus";
            this.txtGainStatus.ReadOnly = true;
            this.txtGainStatus.Size = new System.Drawing.Size(119, 19);
            this.txtGainStatus.TabIndex = 18;
            this.txtGainStatus.TabStop = false;
            this.txtGainStatus.Text = "Gain Map : Empty";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label2.Location = new System.Drawing.Point(3, 25);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(101, 25);
            this.label2.TabIndex = 16;
            this.label2.Text = "Calibration State : ";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label1.Location = new System.Drawing.Point(3, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(101, 25);
            this.label1.TabIndex = 14;
            this.label1.Text = "DAQ State : ";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tableLayoutPanel4
            // 
            this.tableLayoutPanel4.AutoSize = true;
            this.tableLayoutPanel4.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel4.ColumnCount = 3;
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel4.Controls.Add(this.btnCalib, 0, 0);
            this.tableLayoutPanel4.Controls.Add(this.btnLoad, 1, 0);
            this.tableLayoutPanel4.Controls.Add(this.btnRun, 0, 1);
            this.tableLayoutPanel4.Controls.Add(this.btnPause, 1, 1);
            this.tableLayoutPanel4.Controls.Add(this.btnStop, 2, 1);
            this.tableLayoutPanel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel4.Location = new System.Drawing.Point(3, 59);
            this.tableLayoutPanel4.Name = "tableLayoutPanel4";
            this.tableLayoutPanel4.RowCount = 2;
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel4.Size = new System.Drawing.Size(482, 58);
            this.tableLayoutPanel4.TabIndex = 20;
            // 
            // btnCalib
            // 
            this.btnCalib.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCalib.Location = new System.Drawing.Point(3, 3);
            this.btnCalib.Name = "btnCalib";
            this.btnCalib.Size = new System.Drawing.Size(154, 23);
            this.btnCalib.TabIndex = 19;
            this.btnCalib.Text = "Calibrate";
            this.btnCalib.UseVisualStyleBackColor = true;
            this.btnCalib.Click += new System.EventHandler(this.btnCalib_Click);
            // 
            // btnLoad
            // 
            this.btnLoad.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.btnLoad.Location = new System.Drawing.Point(163, 3);
            this.btnLoad.Name = "btnLoad";
            this.btnLoad.Size = new System.Drawing.Size(154, 23);
            this.btnLoad.TabIndex = 20;
            this.btnLoad.Text = "Load Calibration Data";
            this.btnLoad.UseVisualStyleBackColor = true;
            this.btnLoad.Click += new System.EventHandler(this.btnLoad_Click);
            // 
            // btnRun
            // 
            this.btnRun.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRun.Location = new System.Drawing.Point(3, 32);
            this.btnRun.Name = "btnRun";
            this.btnRun.Size = new System.Drawing.Size(154, 23);
            this.btnRun.TabIndex = 21;
            this.btnRun.Text = "Run";
            this.btnRun.UseVisualStyleBackColor = true;
            this.btnRun.Click += new System.EventHandler(this.btnRun_Click);
            // 
            // btnPause
            // 
            this.btnPause.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.btnPause.Location = new System.Drawing.Point(163, 32);
            this.btnPause.Name = "btnPause";
            this.btnPause.Size = new System.Drawing.Size(154, 23);
            this.btnPause.TabIndex = 22;
            this.btnPause.Text = "Pause";
            this.btnPause.UseVisualStyleBackColor = true;
            this.btnPause.Click += new System.EventHandler(this.btnPause_Click);
            // 
            // btnStop
            // 
            this.btnStop.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.btnStop.Location = new System.Drawing.Point(323, 32);
            this.btnStop.Name = "btnStop";
            this.btnStop.Size = new System.Drawing.Size(156, 23);
            this.btnStop.TabIndex = 23;
            this.btnStop.Text = "Stop";
            this.btnStop.UseVisualStyleBackColor = true;
            this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
            // 
            // txtMeasLog
            // 
            this.txtMeasLog.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtMeasLog.Location = new System.Drawing.Point(3, 123);
            this.txtMeasLog.Multiline = true;
            this.txtMeasLog.Name = "txtMeasLog";
            this.txtMeasLog.ReadOnly = true;
            this.txtMeasLog.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtMeasLog.Size = new System.Drawing.Size(482, 60);
            this.txtMeasLog.TabIndex = 26;
            this.txtMeasLog.TabStop = false;
            // 
            // tlpDaqControl
            // 
            this.tlpDaqControl.ColumnCount = 1;
            this.tlpDaqControl.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpDaqControl.Controls.Add(this.btnOpenManual, 0, 0);
            this.tlpDaqControl.Controls.Add(this.grpCOnnect, 0, 1);
            this.tlpDaqControl.Controls.Add(this.grpRunControl, 0, 2);
            this.tlpDaqControl.Controls.Add(this.grpDaqControl, 0, 3);
            this.tlpDaqControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpDaqControl.Location = new System.Drawing.Point(0, 0);
            this.tlpDaqControl.Name = "tlpDaqControl";
            this.tlpDaqControl.RowCount = 4;
            this.tlpDaqControl.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpDaqControl.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpDaqControl.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpDaqControl.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpDaqControl.Size = new System.Drawing.Size(500, 600);
            this.tlpDaqControl.TabIndex = 4;
            // 
            // btnOpenManual
            // 
            this.btnOpenManual.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOpenManual.AutoSize = true;
            this.btnOpenManual.BackColor = System.Drawing.Color.SteelBlue;
            this.btnOpenManual.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnOpenManual.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.btnOpenManual.ForeColor = System.Drawing.Color.White;
            this.btnOpenManual.Location = new System.Drawing.Point(3, 3);
            this.btnOpenManual.Name = "btnOpenManual";
            this.btnOpenManual.Size = new System.Drawing.Size(494, 23);
            this.btnOpenManual.TabIndex = 0;
            this.btnOpenManual.Text = "Getting Started";
            this.btnOpenManual.UseVisualStyleBackColor = false;
            this.btnOpenManual.Click += new System.EventHandler(this.btnOpenManual_Click);
            // 
            // tmrRnu
            // 
            this.tmrRnu.Tick += new System.EventHandler(this.tmrRnu_Tick);
            // 
            // tmrProgress
            // 
            this.tmrProgress.Interval = 500;
            this.tmrProgress.Tick += new System.EventHandler(this.tmrProgress_Tick);
            // 
            // DaqControlUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tlpDaqControl);
            this.Name = "DaqControlUserControl";
            this.Size = new System.Drawing.Size(500, 600);
            this.Load += new System.EventHandler(this.DaqControlUserControl_Load);
            this.grpCOnnect.ResumeLayout(false);
            this.grpCOnnect.PerformLayout();
            this.tableLayoutPanel5.ResumeLayout(false);
            this.tableLayoutPanel5.PerformLayout();
            this.tableLayoutPanel6.ResumeLayout(false);
            this.tableLayoutPanel6.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nupTcpPort)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nupUdpPort)).EndInit();
            this.tlpConnection.ResumeLayout(false);
            this.tlpConnection.PerformLayout();
            this.grpRunControl.ResumeLayout(false);
            this.grpRunControl.PerformLayout();
            this.tableLayoutPanel7.ResumeLayout(false);
            this.tableLayoutPanel7.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nupRunId)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nupCalibData)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nupEventToTake)).EndInit();
            this.tableLayoutPanel8.ResumeLayout(false);
            this.tableLayoutPanel8.PerformLayout();
            this.grpDaqControl.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            this.tableLayoutPanel4.ResumeLayout(false);
            this.tlpDaqControl.ResumeLayout(false);
            this.tlpDaqControl.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bnsDaqControl)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Owner of tmrRnu, tmrProgress and bnsDaqControl; it is disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox grpCOnnect;
        private System.Windows.Forms.GroupBox grpRunControl;
        private System.Windows.Forms.GroupBox grpDaqControl;
        private System.Windows.Forms.TableLayoutPanel tlpDaqControl;
        private System.Windows.Forms.TextBox txtDaqState;
        private System.Windows.Forms.Button btnLoad;
        private System.Windows.Forms.Button btnRun;
        private System.Windows.Forms.Button btnStop;
        private System.Windows.Forms.Button btnCalib;
        private System.Windows.Forms.Button btnPause;
        private System.Windows.Forms.TextBox txtPedStatus;
        private System.Windows.Forms.TextBox txtBadStatus;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel4;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtGainStatus;
        private System.Windows.Forms.Button btnOpenManual;
        /// <summary>
        /// Calls PrintTcpRate. It is started and stopped only by the transition handler.
        /// </summary>
        private System.Windows.Forms.Timer tmrRnu;
        /// <summary>
        /// Bound to mainModel.DaqSetting. Every settings control is bound through it, and so is the
        /// item-changed handler attached in the constructor.
        /// </summary>
        private System.Windows.Forms.BindingSource bnsDaqControl;
        private System.Windows.Forms.TextBox txtMeasLog;
        /// <summary>
        /// Refreshes the stored-event bar and text every 500 ms during calibration and runs.
        /// </summary>
        private System.Windows.Forms.Timer tmrProgress;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel5;
        private System.Windows.Forms.TableLayoutPanel tlpConnection;
        private System.Windows.Forms.Button btnConnect;
        private System.Windows.Forms.Button btnDisconnect;
        private System.Windows.Forms.TextBox txtConState;
        private System.Windows.Forms.Label lblConState;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel6;
        private System.Windows.Forms.NumericUpDown nupUdpPort;
        private System.Windows.Forms.Label lblUdpPort;
        private System.Windows.Forms.NumericUpDown nupTcpPort;
        private System.Windows.Forms.Label lblTcpPort;
        private System.Windows.Forms.TextBox txtIpAddress;
        private System.Windows.Forms.Label lblIpAddress;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel7;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel8;
        private System.Windows.Forms.TextBox txtLogComment;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TextBox txtPrefix;
        private System.Windows.Forms.NumericUpDown nupRunId;
        private System.Windows.Forms.Button btnDeleteFile;
        private System.Windows.Forms.NumericUpDown nupCalibData;
        private System.Windows.Forms.NumericUpDown nupEventToTake;
        private System.Windows.Forms.CheckBox chkUnlimEvents;
        private System.Windows.Forms.TextBox txtStoredEvent;
        private System.Windows.Forms.ProgressBar prgStoredEvent;
        private System.Windows.Forms.Label lblEventToTake;
        private System.Windows.Forms.Label lblOfCalib;
        private System.Windows.Forms.Label lblStoreEvent;
        private System.Windows.Forms.Label lblRunId;
        private System.Windows.Forms.Label lblprefix;
    }
}
