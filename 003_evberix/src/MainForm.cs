/*
 * Builds the application's main window, a form whose left-side tab strip hosts four settings and
 * control panels, and which shows a separate viewer window beside itself when it loads. Every
 * close, whether from the Exit menu, the window frame or a restart request, goes through
 * MainForm_FormClosing. That handler checks the shared MainModel's state manager, cancels the
 * close and queues a fresh Close until the model is no longer measuring or connected. Only then
 * does it close the viewer, save settings and, if a restart was requested, relaunch the process.
 * The menu handlers load a settings file, open the manual and show version text.
 */
using evberix.Forms;
using evberix.model;
using evberix.UserControls;
using evberix.util;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace evberix
{
    public class MainForm : Form
    {
        /// <summary>
        /// Created along with the form, shown in MainForm_Load and closed only on the final pass of
        /// MainForm_FormClosing.
        /// </summary>
        private readonly ViewerForm viewer_form = new ViewerForm();

        /// <summary>
        /// Set by RestartApplication and read, then cleared, at the end of MainForm_FormClosing.
        /// </summary>
        private bool _restartRequested;

        private IContainer components;
        private TabControl tabMain;
        private MenuStrip menuStrip;
        private ToolStripMenuItem fileToolStripMenuItem;
        private ToolStripMenuItem openSettingFileToolStripMenuItem;
        private ToolStripMenuItem helpToolStripMenuItem;
        private ToolStripMenuItem exitToolStripMenuItem;
        private ToolStripMenuItem manualToolStripMenuItem;
        private ToolStripMenuItem aboutToolStripMenuItem;

        /// <summary>
        /// Field initializers run before the constructor body, so the model is already available
        /// when the constructor reads the board name.
        /// </summary>
        public MainModel mainModel = Program.MainModelInstance;

        public MainForm()
        {
            // Must run first because the tab pages below are added to tabMain, which
            // InitializeComponent creates.
            InitializeComponent();

            String boardname = mainModel.GetSubBoardName();
            this.Text = "VELSAVAN DAQ (" + boardname + ")";

            var daqControl = new DaqControlUserControl();
            // A restart request from the DAQ tab is routed into the normal close path rather than
            // restarting directly.
            daqControl.RestartRequested += OnRestartRequested;
            var generalSettings = new GeneralSettingsUserControl();
            var subboardSettings = new SubBoardParametersUserControl();
            var daqSettings = new DaqControlSettingsUserControl();
            var viewerControl = new ViewerControlUserControl();

            // --- DAQ Control タブ ---
            var tabMainTab1 = new TabPage("DAQ Control");
            // Tab order on screen follows the order of the TabPages.Add calls, not the numbers in
            // the variable names.
            daqControl.Dock = DockStyle.Fill;
            tabMainTab1.Controls.Add(daqControl);
            tabMain.TabPages.Add(tabMainTab1);

            // --- DAQ Control Settings タブ ---
            var tabMainTab4 = new TabPage("DAQ Control Settings");
            daqSettings.Dock = DockStyle.Fill;
            tabMainTab4.Controls.Add(daqSettings);
            tabMain.TabPages.Add(tabMainTab4);

            // --- Sub-board Parameters Settings タブ ---
            var tabMainTab3 = new TabPage("Sub-board Settings");
            subboardSettings.Dock = DockStyle.Fill;
            tabMainTab3.Controls.Add(subboardSettings);
            tabMain.TabPages.Add(tabMainTab3);

            // --- Viewer Control Settings タブ（スクロール付き）---
            var panel = new Panel();
            panel.Dock = DockStyle.Fill;
            panel.AutoScroll = true;  // スクロール可能に

            panel.Controls.Add(viewerControl);
            // Top docking keeps the viewer control at its own height, so the AutoScroll panel
            // shows scroll bars when that height exceeds the tab. Fill would shrink the control to
            // the panel and leave nothing to scroll.
            viewerControl.Dock = DockStyle.Top;

            var tabMainTab5 = new TabPage("Viewer Control");
            tabMainTab5.Controls.Add(panel);
            tabMain.TabPages.Add(tabMainTab5);
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            // 本体の右上にサブウィンドウを表示
            int mainRight = this.Right;
            int mainTop = this.Top;

            // Right and Top are the main form's screen coordinates, so the viewer's left edge
            // starts where the main window ends. StartPosition is set to Manual before Show so
            // that this Location is honoured.
            viewer_form.Location = new Point(mainRight, mainTop);
            viewer_form.StartPosition = FormStartPosition.Manual;
            viewer_form.Show();
        }

        private void btnExit_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void OnRestartRequested(object sender, EventArgs e)
        {
            RestartApplication();
        }

        private void RestartApplication()
        {
            // 「リスタート要求が発生した」ことだけをフラグで示すようにしておきます。
            // 実際のリスタート処理は FormClosing の末尾で行います。
            _restartRequested = true;

            // FormClosing の状態チェック・Stop/Disconnect を通した上で
            // viewer クローズ → Application.Restart までを一本化します。
            this.Close();
        }

        /// <summary>
        /// Works in passes: while a transition, measurement or connection is active, it sets
        /// e.Cancel and, where a retry is wanted, queues forceCloseWindow with BeginInvoke. The
        /// queued Close re-enters this handler after the current one returns and re-checks whatever
        /// state the model then reports.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Runs later from the message loop, so exceptions raised by the re-entered close are
            // caught and reported here.
            Action forceCloseWindow = () =>
            {
                try
                {
                    this.Close();
                }
                catch (Exception ex)
                {
                    Logger.Instance.Error(ex.ToString());
                    Utils.ShowErrorMessage(ex.Message);
                }
            };

            var stateMgr = mainModel.StateManager;

            // 遷移中
            if (stateMgr.IsTransitioning)
            {
                // Each queued retry that still finds a transition cancels and queues another
                // Close, so closing is retried through the message queue without blocking until
                // the transition ends.
                Logger.Instance.Debug($"State transition is in progress[{stateMgr.CurrentState} > {stateMgr.NextState}]. Cannot close the application.");
                e.Cancel = true;
                this.BeginInvoke(forceCloseWindow);
                return;
            }

            // 測定中の場合は停止の要否のみを確認
            if ((stateMgr.CurrentState != AppState.Disconnected) && (stateMgr.CurrentState != AppState.Connected))
            {
                // Any state other than Disconnected or Connected counts as measuring. If the user
                // presses Cancel, no retry is queued and the window stays open.
                if (MessageBox.Show("A measurement is currently in progress.\nDo you want to stop the measurement and exit the application?"
                                , "Measurement in Progress"
                                , MessageBoxButtons.OKCancel
                                , MessageBoxIcon.Exclamation) == DialogResult.OK)
                {
                    try
                    {
                        Logger.Instance.Debug($"Application is in [{stateMgr.CurrentState}]. Try stop the measurement.");
                        mainModel.Stop(false);
                        // Queued only after Stop returns. If Stop throws, the catch reports the
                        // error and the close ends cancelled with no retry.
                        this.BeginInvoke(forceCloseWindow);
                    }
                    catch (Exception err)
                    {
                        var error = $"Failed to stop the measurement: {err.Message}";
                        Logger.Instance.Error(error);
                        Logger.Instance.Error(err.ToString());
                        Utils.ShowErrorMessage(error);
                    }
                }
                // Cancelled in every outcome of this branch; the actual close, if any, comes from
                // the queued call.
                e.Cancel = true;
                return;
            }

            // 接続状態の場合は切断してから
            if (stateMgr.CurrentState == AppState.Connected)
            {
                try
                {
                    Logger.Instance.Debug($"Application is in [{stateMgr.CurrentState}]. Disconnecting before closing.");
                    mainModel.Disconnect();
                    // If Disconnect throws, nothing is queued and the window stays open after the
                    // error message.
                    this.BeginInvoke(forceCloseWindow);
                }
                catch (Exception err)
                {
                    var error = $"Failed to disconnect: {err.Message}";
                    Logger.Instance.Error(error);
                    Logger.Instance.Error(err.ToString());
                    Utils.ShowErrorMessage(error);
                }
                e.Cancel = true;
                return;
            }

            // viewer を閉じ、設定ファイルを保存して終了
            viewer_form.AllowCloseFromMainForm = true;
            // The flag is set before Close and only on this final pass, after every cancelling
            // branch has been passed.
            viewer_form.Close();

            // Saving happens only on the pass where the state is Disconnected or
            // Connected-then-disconnected. Earlier passes return before reaching it.
            mainModel.SaveSettingFile();

            // リスタート要求があった場合は、viewer のクローズとリソース解放のあとに
            // Application.Restart() で新しいプロセスを起動してから現在のプロセスを終了します。
            Application.DoEvents();

            if (_restartRequested)
            {
                // Application.Restart closes the forms again, which re-enters this handler: the
                // flag is cleared first so that pass only saves and closes.
                _restartRequested = false;
                // The finally block calls Environment.Exit(0) whether Restart returns or throws,
                // so the restart path always ends the current process.
                try
                {
                    Application.Restart();
                }
                finally
                {
                    // Restart が失敗した場合でもプロセスが残らないように念のため終了
                    Environment.Exit(0);
                }
            }
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Close runs the full MainForm_FormClosing sequence. Exceptions thrown
                // synchronously from it are logged and shown here.
                this.Close();
            }
            catch(Exception err)
            {
                Logger.Instance.Error(err.ToString());
                Utils.ShowErrorMessage(err.Message);
            }
        }

        /// <summary>
        /// Refuses to load unless disconnected. After a successful load, both settings objects are
        /// checked against AppConfig before the settings are applied and the loaded event is
        /// raised. A load failure returns before any of these steps run.
        /// </summary>
        private void openSettingFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Loading is refused in every state but Disconnected, including Connected.
                if(mainModel.StateManager.CurrentState != AppState.Disconnected)
                {
                    Utils.ShowInfoMessage("Please disconnect from the SEABAS3 before loading the setting file.");
                    return;
                }

                using (var ofd = new OpenFileDialog())
                {
                    // The first filter matches names ending in setting.json, for example
                    // run1_setting.json.
                    ofd.Filter = "Setting files (*setting.json)|*setting.json|All files (*.*)|*.*";
                    ofd.Title = "Select Setting File";

                    if (ofd.ShowDialog() == DialogResult.OK)
                    {
                        try
                        {
                            mainModel.LoadSettingFile(ofd.FileName);
                        }
                        catch (Exception err)
                        {
                            Logger.Instance.Warning(err.Message);
                            Utils.ShowErrorMessage(err.Message);
                            return;
                        }
                        mainModel.DaqSetting.CheckConfig(mainModel.AppConfig, out var daq_warning_msg);
                        mainModel.VisualizationSetting.CheckConfig(mainModel.AppConfig, out var viewer_warning_msg);
                        mainModel.ApplyCurrentSettings();
                        mainModel.RaiseSettingLoaded();
                        var msg = $"Load setting file completed. {ofd.FileName}";
                        // The warning section is added when either warning is non-blank. The two
                        // warnings are joined with no separator after a blank line.
                        if (!(string.IsNullOrWhiteSpace(daq_warning_msg) && string.IsNullOrWhiteSpace(viewer_warning_msg)))
                            msg += $"{Environment.NewLine}{Environment.NewLine}{daq_warning_msg}{viewer_warning_msg}";

                        Utils.ShowInfoMessage(msg);
                    }
                }
            }
            catch (Exception err)
            {
                Logger.Instance.Error(err.ToString());
                Utils.ShowErrorMessage(err.Message);
            }
        }

        private void manualToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                var manualname = "manual.pdf";

                // The existence check gives a plain not-found message instead of the exception
                // Process.Start would raise. GetFileName on this bare name returns it unchanged.
                if (!System.IO.File.Exists(Utils.InstallDirFilePath(manualname)))
                {
                    Utils.ShowErrorMessage($"{System.IO.Path.GetFileName(manualname)} not found.");
                    return;
                }

                // UseShellExecute opens the PDF with whatever program the shell associates with
                // it. Mono's shell execute does not fall back to xdg-open for a file that is not
                // executable, so on Unix the PDF is handed to xdg-open directly.
                if (Environment.OSVersion.Platform == PlatformID.Unix)
                    Process.Start(new ProcessStartInfo("xdg-open", $"\"{Utils.InstallDirFilePath(manualname)}\"") { UseShellExecute = false });
                else
                    Process.Start(new ProcessStartInfo(Utils.InstallDirFilePath(manualname)) { UseShellExecute = true });
            }
            catch (Exception err)
            {
                Logger.Instance.Error(err.ToString());
                Utils.ShowErrorMessage(err.Message);
            }
        }

        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // The version text is read from the install directory. Trim removes surrounding
                // whitespace such as a trailing newline before the text is shown.
                var versionPath = Utils.InstallDirFilePath("version.txt");
                if (!System.IO.File.Exists(versionPath))
                {
                    Utils.ShowErrorMessage($"Version file not found: {versionPath}");
                    return;
                }

                var version = System.IO.File.ReadAllText(versionPath).Trim();

                using (var dlg = new AboutForm("VELSAVAN DAQ", version))
                {
                    // Modal and owned by this form; the using block disposes the dialog after it
                    // closes.
                    dlg.ShowDialog(this);
                }
            }
            catch (Exception err)
            {
                Logger.Instance.Error(err.ToString());
                Utils.ShowErrorMessage(err.Message);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// tabMain is added to Controls before menuStrip. WinForms docks the last-added control
        /// first, so the menu strip, which docks to Top by default, takes the top edge and the Fill
        /// tab control gets the remaining area. Load and FormClosing are wired here, so
        /// MainForm_Load and MainForm_FormClosing depend on this method having run.
        /// </summary>
        private void InitializeComponent()
        {
            this.tabMain = new TabControl();
            this.menuStrip = new MenuStrip();
            this.fileToolStripMenuItem = new ToolStripMenuItem();
            this.openSettingFileToolStripMenuItem = new ToolStripMenuItem();
            this.exitToolStripMenuItem = new ToolStripMenuItem();
            this.helpToolStripMenuItem = new ToolStripMenuItem();
            this.manualToolStripMenuItem = new ToolStripMenuItem();
            this.aboutToolStripMenuItem = new ToolStripMenuItem();
            this.menuStrip.SuspendLayout();
            this.SuspendLayout();
            //
            // tabMain
            //
            this.tabMain.Alignment = TabAlignment.Left;
            this.tabMain.Dock = DockStyle.Fill;
            this.tabMain.Location = new Point(0, 24);
            this.tabMain.Multiline = true;
            this.tabMain.Name = "tabMain";
            this.tabMain.SelectedIndex = 0;
            this.tabMain.Size = new Size(584, 837);
            this.tabMain.TabIndex = 1;
            this.tabMain.TabStop = false;
            //
            // menuStrip
            //
            this.menuStrip.Items.AddRange(new ToolStripItem[] {
                this.fileToolStripMenuItem,
                this.helpToolStripMenuItem});
            this.menuStrip.Location = new Point(0, 0);
            this.menuStrip.Margin = new Padding(3, 0, 3, 0);
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.Size = new Size(584, 24);
            this.menuStrip.TabIndex = 4;
            this.menuStrip.Text = "menuStrip1";
            //
            // fileToolStripMenuItem
            //
            this.fileToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
                this.openSettingFileToolStripMenuItem,
                this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new Size(37, 20);
            this.fileToolStripMenuItem.Text = "File";
            //
            // openSettingFileToolStripMenuItem
            //
            this.openSettingFileToolStripMenuItem.Name = "openSettingFileToolStripMenuItem";
            this.openSettingFileToolStripMenuItem.Size = new Size(164, 22);
            this.openSettingFileToolStripMenuItem.Text = "Open Setting File";
            this.openSettingFileToolStripMenuItem.Click += new EventHandler(this.openSettingFileToolStripMenuItem_Click);
            //
            // exitToolStripMenuItem
            //
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new Size(164, 22);
            this.exitToolStripMenuItem.Text = "Exit";
            this.exitToolStripMenuItem.Click += new EventHandler(this.exitToolStripMenuItem_Click);
            //
            // helpToolStripMenuItem
            //
            this.helpToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
                this.manualToolStripMenuItem,
                this.aboutToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new Size(44, 20);
            this.helpToolStripMenuItem.Text = "Help";
            //
            // manualToolStripMenuItem
            //
            this.manualToolStripMenuItem.Name = "manualToolStripMenuItem";
            this.manualToolStripMenuItem.Size = new Size(114, 22);
            this.manualToolStripMenuItem.Text = "Manual";
            this.manualToolStripMenuItem.Click += new EventHandler(this.manualToolStripMenuItem_Click);
            //
            // aboutToolStripMenuItem
            //
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new Size(114, 22);
            this.aboutToolStripMenuItem.Text = "About";
            this.aboutToolStripMenuItem.Click += new EventHandler(this.aboutToolStripMenuItem_Click);
            //
            // MainForm
            //
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(584, 861);
            this.Controls.Add(this.tabMain);
            this.Controls.Add(this.menuStrip);
            this.MainMenuStrip = this.menuStrip;
            this.Name = "MainForm";
            this.FormClosing += new FormClosingEventHandler(this.MainForm_FormClosing);
            this.Load += new EventHandler(this.MainForm_Load);
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
