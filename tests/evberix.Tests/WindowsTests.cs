using evberix.Forms;
using evberix.model;
using evberix.UserControls;
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace evberix.Tests
{
    /// <summary>
    /// The start and the windows as Program joins them, on the display named by DISPLAY. The
    /// program keeps config.json and setting.json beside the test assembly and sets the static
    /// Params, so these run in the Params collection.
    /// </summary>
    [Collection("Params")]
    public class WindowsTests
    {
        /// <summary>
        /// Runs the body on an STA thread. A failed body leaves its windows open, and the next test
        /// looks for a single viewer; the next MainModel, here or in another class, starts as a
        /// fresh install.
        /// </summary>
        private static void OnSta(Action body) => Install.Guarded(body, () =>
        {
            foreach (var f in Application.OpenForms.Cast<Form>().ToList()) f.Dispose();
            File.Delete(Install.File("config.json"));
            File.Delete(Install.File("setting.json"));
        });

        /// <summary>
        /// What Program.Main does, with the sub-board named in config.json and no setting.json yet.
        /// </summary>
        private static MainForm Start(string subBoard)
        {
            Program.MainModelInstance = Install.StartModel(subBoard);
            var form = new MainForm();
            form.Show();
            Application.DoEvents();
            return form;
        }

        private static T Find<T>(Control parent, string name) where T : Control
            => (T)parent.Controls.Find(name, true).Single();

        private static ToolStripItem MenuItem(Form form, string menu, string item)
            => ((ToolStripMenuItem)form.MainMenuStrip.Items[menu]).DropDownItems[item];

        private static void ShowTab(MainForm form, string text)
        {
            var tabs = Find<TabControl>(form, "tabMain");
            tabs.SelectedTab = tabs.TabPages.Cast<TabPage>().Single(p => p.Text == text);
            Application.DoEvents();
        }

        private static void Exit(MainForm form)
        {
            MenuItem(form, "fileToolStripMenuItem", "exitToolStripMenuItem").PerformClick();
            Application.DoEvents();
        }

        [Theory]
        [InlineData("INTPIX4NUHT", 4)]
        [InlineData("SEMTEG2", 6)]
        public void StartOpensMainAndViewerWindowsForTheConfiguredSubBoard(string subBoard, int viewerTabs)
        {
            OnSta(() =>
            {
                var form = Start(subBoard);
                var viewer = Application.OpenForms.OfType<ViewerForm>().Single();

                Assert.True(form.Visible && viewer.Visible);
                Assert.Equal($"VELSAVAN DAQ ({subBoard})", form.Text);
                Assert.True(File.Exists(Install.File("setting.json")));
                Assert.Equal(viewerTabs, Find<TabControl>(viewer, "tabViewer").TabCount);
                // The 2D image page is shown first; its memory-address slider only with SEMTEG2.
                Assert.Equal(subBoard == "SEMTEG2", viewer.Controls.Find("mas", true)[0].Visible);
                Exit(form);
            });
        }

        [Fact]
        public void MemoryAddressSliderKeepsItsAddressWhenShownAgainAndDisposesTheLabelsItReplaces()
        {
            OnSta(() =>
            {
                var form = Start("SEMTEG2");
                var viewer = Application.OpenForms.OfType<ViewerForm>().Single();
                var slider = (MemoryAddressSlider)viewer.Controls.Find("mas", true).Single(c => c.Parent.Parent is ProjectionProfileImageUserControl);
                var projection = (ProjectionProfileImageUserControl)slider.Parent.Parent;
                slider.Value = 3;
                projection.EnableMemoryAddress(false);
                Assert.Equal(0, projection.CurrentMemoryAddress);
                projection.EnableMemoryAddress(true);
                Assert.Equal(3, projection.CurrentMemoryAddress);

                var labels = slider.Controls.OfType<Label>().ToList();
                slider.Width += 40;
                Assert.All(labels, label => Assert.True(label.IsDisposed));
                Exit(form);
            });
        }

        [Fact]
        public void DaqControlSettingEditedOnItsTabIsSavedAtExitAndLoadedAtTheNextStart()
        {
            OnSta(() =>
            {
                var form = Start("INTPIX4NUHT");
                ShowTab(form, "DAQ Control Settings");
                Find<NumericUpDown>(form, "nupHitCountingUpper").Value = 12000;
                Exit(form);

                Assert.True(form.IsDisposed);
                Assert.Equal(12000, new MainModel().DaqSetting.HitCountingUpper);
            });
        }

        [Fact]
        public void ASingleKeyTypedIntoANumberFieldIsTakenWhenTheFieldIsLeftEachTime()
        {
            OnSta(() =>
            {
                var form = Start("INTPIX4NUHT");
                ShowTab(form, "DAQ Control Settings");
                var lower = Find<NumericUpDown>(form, "nupHitCountingLower");
                var upper = Find<NumericUpDown>(form, "nupHitCountingUpper");
                // Select all and one key is one text change; Tab moves the focus on.
                foreach (var typed in new[] { "5", "7" })
                {
                    lower.Select();
                    Application.DoEvents();
                    lower.Text = typed;
                    upper.Select();
                    Application.DoEvents();
                    Assert.Equal(int.Parse(typed), Program.MainModelInstance.DaqSetting.HitCountingLower);
                }
                Exit(form);

                Assert.Equal(7, new MainModel().DaqSetting.HitCountingLower);
            });
        }

        [Fact]
        public void AutoRangeBoxEnablesItsManualRangeWhileOffAlsoAfterTheWindowWasDisabled()
        {
            OnSta(() =>
            {
                var form = Start("INTPIX4NUHT");
                ShowTab(form, "Viewer Control");
                var auto = Find<CheckBox>(form, "chkAuto2dRange");
                var min = Find<NumericUpDown>(form, "nup2dMin");
                var max = Find<NumericUpDown>(form, "nup2dMax");
                Assert.False(min.Enabled || max.Enabled);

                auto.Checked = false;
                Assert.True(min.Enabled && max.Enabled);
                // Mono disables the window under a dialog; the fields must not write that back.
                form.Enabled = false;
                form.Enabled = true;
                Assert.True(min.Enabled && max.Enabled);
                Assert.False(Program.MainModelInstance.VisualizationSetting.ImageAutoRange);

                auto.Checked = true;
                Assert.False(min.Enabled || max.Enabled);
                Exit(form);
            });
        }

        [Fact]
        public void SettingSwitchesGateTheDaqControlTabAtOnce()
        {
            OnSta(() =>
            {
                var form = Start("INTPIX4NUHT");
                var states = Program.MainModelInstance.StateManager;
                // The state a connect leaves, without a board.
                states.StartTransition(AppState.Connected);
                states.CompleteTransition();
                Application.DoEvents();
                var events = Find<NumericUpDown>(form, "nupEventToTake");
                Assert.True(events.Enabled);

                Find<CheckBox>(form, "chkUnlimEvents").Checked = true;
                Assert.False(events.Enabled);
                // Load Calibration Data needs a calibration file switch from the other tab.
                var load = Find<Button>(form, "btnLoad");
                Assert.False(load.Enabled);
                ShowTab(form, "DAQ Control Settings");
                Find<CheckBox>(form, "chkUsePedestalData").Checked = true;
                Assert.True(load.Enabled);

                states.StartTransition(AppState.Disconnected);
                states.CompleteTransition();
                Exit(form);
            });
        }

        [Fact]
        public void OpenSettingFileLoadsAndChecksAnotherFileAndRefusesABrokenOne()
        {
            OnSta(() =>
            {
                var form = Start("INTPIX4NUHT");
                ShowTab(form, "DAQ Control Settings");
                var model = Program.MainModelInstance;
                var other = Path.Combine(Path.GetTempPath(), "evberix-tests-setting.json");
                var setting = model.CreateDefaultAppSetting(model.SubBoardSettingType, model.SubBoard, model.AppConfig);
                setting.AppSetting.DaqSetting.HitCountingUpper = 5000;
                setting.AppSetting.DaqSetting.MaxCalibCount = model.AppConfig.CalibMaxEvent + 1;
                model.SaveAppSetting(other, setting, model.SubBoardSettingType);

                // The steps of File > Open Setting File after the file is chosen.
                model.LoadSettingFile(other);
                model.DaqSetting.CheckConfig(model.AppConfig, out var message);
                model.VisualizationSetting.CheckConfig(model.AppConfig, out _);
                model.ApplyCurrentSettings();
                model.RaiseSettingLoaded();

                Assert.Equal(model.AppConfig.CalibMaxEvent, model.DaqSetting.MaxCalibCount);
                Assert.NotEmpty(message);
                Assert.Equal(5000, Find<NumericUpDown>(form, "nupHitCountingUpper").Value);

                File.WriteAllText(other, "{\"AppSetting\": {");
                var loaded = model.AppSettingRoot;
                var error = Assert.Throws<Exception>(() => model.LoadSettingFile(other));
                Assert.StartsWith("Failed to load", error.Message);
                Assert.Same(loaded, model.AppSettingRoot);
                Exit(form);
            });
        }

        [Fact]
        public void HelpAboutShowsTheVersionFromVersionTxt()
        {
            OnSta(() =>
            {
                var form = Start("INTPIX4NUHT");
                Form dialog = null;
                string text = null;
                // Reads and closes the modal window from inside its own message loop.
                var timer = new System.Windows.Forms.Timer { Interval = 100 };
                timer.Tick += (s, e) =>
                {
                    dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
                    if (dialog == null) return;
                    timer.Stop();
                    text = string.Join(" ", dialog.Controls.Cast<Control>().Select(c => c.Text));
                    dialog.Close();
                };
                timer.Start();
                MenuItem(form, "helpToolStripMenuItem", "aboutToolStripMenuItem").PerformClick();

                Assert.IsType<AboutForm>(dialog);
                Assert.Contains("Version " + File.ReadAllText(Install.File("version.txt")).Trim(), text);
                Exit(form);
            });
        }
    }
}
