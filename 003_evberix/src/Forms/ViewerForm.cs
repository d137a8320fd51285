using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using evberix.model;
using evberix.util;
using evberix.UserControls;

namespace evberix.Forms
{
    /// <summary>
    /// A tabbed window whose close button is hidden; only the owner can close it, by setting
    /// AllowCloseFromMainForm first.
    /// </summary>
    public class ViewerForm : Form
    {
        /// <summary>
        /// ViewerForm_FormClosing cancels any close while this is false, so the owner must set it
        /// to true before calling Close.
        /// </summary>
        public bool AllowCloseFromMainForm { get; set; }
        /// <summary>
        /// Bound once at construction to Program.MainModelInstance; every refresh and both event
        /// subscriptions use this instance.
        /// </summary>
        public MainModel mainModel = Program.MainModelInstance;
        private readonly Image2dUserControl image_2d = new Image2dUserControl();
        private readonly Image2dSumUserControl image_2dsum = new Image2dSumUserControl();
        private readonly Histogram1dImageUserControl histogram_1d = new Histogram1dImageUserControl();
        private readonly ProjectionProfileImageUserControl projection_profile = new ProjectionProfileImageUserControl();
        /// <summary>
        /// The memory-address controls are created even when their tabs are not added; they are
        /// then never given bitmaps, because every refresh path checks Params.EnableMemoryAddress.
        /// </summary>
        private readonly ImageMemoryAddressGraphUserControl memory_address_graph = new ImageMemoryAddressGraphUserControl();
        private readonly ImageSequential2dUserControl image_sequential_2d = new ImageSequential2dUserControl();
        /// <summary>
        /// Sizes of the picture boxes at the last successful draw, used by
        /// tabViewer_SelectedIndexChanged to redraw only when a hidden tab's size changed.
        /// </summary>
        private Size _previous1dHistControlSize;
        private Size _previousProjectionXControlSize;
        private Size _previousProjectionYControlSize;
        private Size _previousMemoryAddressGraphControlSize;
        /// <summary>
        /// Has no initializer, so it is 0 until the constructor stores the real index of the 2D
        /// Image page.
        /// </summary>
        private readonly int _2dImageTabIndex;
        private readonly int _2dSumImageTabIndex = 1;
        private readonly int _1dHistTabIndex = 2;
        private readonly int _projectionTabIndex = 3;
        /// <summary>
        /// If the memory-address tabs are not added, these keep their initializer values 4 and 5,
        /// which no page added here gets, so the tab handlers never match them.
        /// </summary>
        private readonly int _memoryAddressGraphTabIndex = 4;
        private readonly int _sequential2dImageTabIndex = 5;

        /// <summary>
        /// Builds the tab pages in a fixed order and records each page's index as it is added; the
        /// handlers compare tabViewer.SelectedIndex with these indexes.
        /// </summary>
        public ViewerForm()
        {
            InitializeComponent();
            var tabPage2dImage = new TabPage("2D Image");
            image_2d.Dock = DockStyle.Fill;
            tabPage2dImage.Controls.Add(image_2d);
            tabViewer.TabPages.Add(tabPage2dImage);
            // Read back after Add, rather than assumed, so each index matches the page's actual
            // position.
            _2dImageTabIndex = tabViewer.TabPages.IndexOf(tabPage2dImage);

            var tabPage2dSumImage = new TabPage("2D Sum Image");
            image_2dsum.Dock = DockStyle.Fill;
            tabPage2dSumImage.Controls.Add(image_2dsum);
            tabViewer.TabPages.Add(tabPage2dSumImage);
            _2dSumImageTabIndex = tabViewer.TabPages.IndexOf(tabPage2dSumImage);

            var tabPage1dHistImage = new TabPage("1D Histogram");
            histogram_1d.Dock = DockStyle.Fill;
            tabPage1dHistImage.Controls.Add(histogram_1d);
            tabViewer.TabPages.Add(tabPage1dHistImage);
            _1dHistTabIndex = tabViewer.TabPages.IndexOf(tabPage1dHistImage);

            var tabPageProjectionProfile = new TabPage("Projection Profile");
            projection_profile.Dock = DockStyle.Fill;
            tabPageProjectionProfile.Controls.Add(projection_profile);
            tabViewer.TabPages.Add(tabPageProjectionProfile);
            _projectionTabIndex = tabViewer.TabPages.IndexOf(tabPageProjectionProfile);

            // The last two pages exist only under this flag; every path that draws them checks the
            // same flag again.
            if (Params.EnableMemoryAddress)
            {
                var tabPageMemoryAddressGraph = new TabPage("Memory Address Graph");
                memory_address_graph.Dock = DockStyle.Fill;
                tabPageMemoryAddressGraph.Controls.Add(memory_address_graph);
                tabViewer.TabPages.Add(tabPageMemoryAddressGraph);
                _memoryAddressGraphTabIndex = tabViewer.TabPages.IndexOf(tabPageMemoryAddressGraph);

                var tabPageSequential2dImage = new TabPage("Sequential 2D Image");
                image_sequential_2d.Dock = DockStyle.Fill;
                tabPageSequential2dImage.Controls.Add(image_sequential_2d);
                tabViewer.TabPages.Add(tabPageSequential2dImage);
                _sequential2dImageTabIndex = tabViewer.TabPages.IndexOf(tabPageSequential2dImage);
            }

            this.ControlBox = false;  // Remove close button.

            // Both handlers run for as long as the model raises these events; the state handler
            // drives the timer and the settings handler redraws everything.
            mainModel.StateManager.TransitionCompleted += this.OnStateTransitionCompleted;
            mainModel.VisualizationSettingRefreshed += OnRefreshVisualization;
        }

        /// <summary>
        /// Maps a state change to a timer action. Examples: Connected→Running calls StartRenew;
        /// Running→Pausing calls PauseRenew; Pausing→Running calls ResumeRenew and skips the second
        /// test because prevState is Pausing; Running→Connected calls StopRenew; Pausing→Connected
        /// matches no branch, so nothing runs.
        /// </summary>
        public void OnStateTransitionCompleted(StateManager stateManager, AppState prevState, AppState nextState)
        {
            // The work is handed to Utils.BeginInvokeIfRequired with this form as target, so it
            // runs as a delegate and not inline in the event call.
            Utils.BeginInvokeIfRequired(this, () =>
            {
                try
                {
                    // Calibrating -> Running
                    // Running
                    if (nextState == AppState.Calibrating || nextState == AppState.Running)
                    {
                        // Coming back from a pause keeps the current pictures and interval; any
                        // other entry clears the pictures and reads the interval again.
                        if (prevState != AppState.Pausing)
                        {
                            StartRenew();
                        }
                        else
                        {
                            ResumeRenew();
                        }
                    }
                    // Pausing is tested separately, after the first block, so a Pausing target
                    // only stops the timer.
                    if (nextState == AppState.Pausing)
                    {
                        PauseRenew();
                    }
                    else
                    {
                        // Only a stop after live states (Calibrating or Running) into Connected or
                        // Calibrated gets the final StopRenew redraw.
                        if (prevState == AppState.Calibrating || prevState == AppState.Running)
                        {
                            // Running -> Connected
                            if (nextState == AppState.Connected || nextState == AppState.Calibrated)
                            {
                                StopRenew();
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Errors are logged with the full exception and shown to the user; nothing is
                    // rethrown to the event source.
                    string message = "Visualization Error: " + ex.Message;
                    Logger.Instance.Error(message);
                    Logger.Instance.Error(ex.ToString());
                    Utils.ShowErrorMessage(message);
                }
            });
        }

        /// <summary>
        /// Clears the 2D, 2D sum, histogram and both projection pictures, then starts the timer
        /// with the model's renew interval in milliseconds; Windows Forms rejects an interval below
        /// 1 with ArgumentOutOfRangeException.
        /// </summary>
        public void StartRenew()
        {
            image_2d.PictureInitialize();
            image_2dsum.PictureInitialize();
            histogram_1d.PictureInitialize();
            projection_profile.PictureInitializeX();
            projection_profile.PictureInitializeY();

            tmrRenew.Interval = mainModel.GetRenewInterval();
            tmrRenew.Start();
        }

        /// <summary>
        /// Stops periodic refresh, then draws once more so the views show the final data.
        /// </summary>
        public void StopRenew()
        {
            tmrRenew.Stop();
            // RefreshImage never draws the 2D sum image, so it is drawn here instead, after
            // acquisition ends.
            RefreshImage();

            var currentState = mainModel.StateManager.CurrentState;
            // During calibration the 2D sum image is left as it is.
            if (currentState != AppState.Calibrating && currentState != AppState.Calibrated)
            {
                if (mainModel.GetEnable2dSumImage())
                    Refresh2dSumImage();
            }
        }

        /// <summary>
        /// Only stops ticking; the pictures stay as drawn, and ResumeRenew restarts with the same
        /// interval.
        /// </summary>
        private void PauseRenew()
        {
            tmrRenew.Stop();
        }

        private void ResumeRenew()
        {
            tmrRenew.Start();
        }

        /// <summary>
        /// With ControlBox off and this cancel, the user cannot close the form; only the owner can,
        /// after setting AllowCloseFromMainForm.
        /// </summary>
        private void ViewerForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!AllowCloseFromMainForm)
            {
                e.Cancel = true;
                Utils.ShowInfoMessage("You cannot close Viewer Form directly.");
                return;
            }

            // The timer is stopped before the bitmaps are disposed, so no tick can redraw while
            // they are being released.
            tmrRenew.Stop();

            // Only the bitmaps in the 2D, 2D sum, histogram and projection picture boxes are
            // disposed here.
            image_2d.pic2DImage.Image?.Dispose();
            image_2dsum.pic2DSumImage.Image?.Dispose();
            histogram_1d.picHistImage.Image?.Dispose();

            projection_profile.picProjX.Image?.Dispose();
            projection_profile.picProjY.Image?.Dispose();
        }

        private void tmrRenew_Tick(object sender, EventArgs e)
        {
            // The interval counts from the end of the refresh: a refresh may take longer than the
            // interval, and where timer ticks come before paint messages (Mono) no window would
            // otherwise be drawn.
            tmrRenew.Stop();
            // The timer restarts only if the refresh succeeds, so a failure stops live refresh and
            // the error appears once, not on every tick.
            try
            {
                RefreshImage();
                tmrRenew.Start();
            }
            catch (Exception ex)
            {
                tmrRenew.Stop();

                // The message tells the user that live refresh stops; it resumes only through a
                // new state change or settings refresh.
                var message = "Visualization Error. so Visualization refresh will be stopped. " + ex.Message;

                Logger.Instance.Error(message);
                Logger.Instance.Error(ex.ToString());

                Utils.ShowErrorMessage(message);
            }
        }

        /// <summary>
        /// Draws one frame: recomputes the model's data once, then redraws each enabled view, then
        /// optionally writes the live-output file. The 2D sum image is not part of it.
        /// </summary>
        private void RefreshImage()
        {
            // The enable flags are read before CalcVisualizationData, so one frame uses one set of
            // settings.
            bool enable2dImage = mainModel.GetEnable2dImage();
            bool enable1dHist = mainModel.GetEnable1dHistogram();
            bool enableProjection = mainModel.GetEnableProjection();
            bool enableMemoryAddressGraph = mainModel.GetEnableMemoryAddressGraph();
            bool enableSequential2dImage = mainModel.GetEnableSequential2dImage();

            // Must run before any Refresh* call; each Create* call builds on the data computed
            // here.
            mainModel.CalcVisualizationData();

            if (enable2dImage)
            {
                Refresh2dImage();
            }

            if (enable1dHist)
            {
                Refresh1dHistogramImage();
            }

            if (enableProjection)
            {
                RefreshProjectinImage();
            }

            // The memory-address views are drawn only if their tabs exist and their own flags are
            // set.
            if (Params.EnableMemoryAddress)
            {
                if (enableMemoryAddressGraph)
                {
                    RefreshMemoryAddressGraphImage();
                }

                if (enableSequential2dImage)
                {
                    RefreshSequential2dImage();
                }
            }

            // The live-output 2D image is saved after each frame's redraw, and only when live
            // output is on, the path is not blank and the format is not Undefined.
            if (mainModel.GetEnableLiveOutput())
            {
                var liveOutputFormat = mainModel.GetLiveOutputFormat();
                string liveoutputPath = mainModel.GetLiveOutputFilePath();
                if (!string.IsNullOrWhiteSpace(liveoutputPath)
                    && liveOutputFormat != LiveoutputImageFileFormat.Undefined)
                {
                    mainModel.SaveLiveOutput2dImage(liveoutputPath, liveOutputFormat);
                }
            }
        }

        /// <summary>
        /// Arrange image size when ResizeEnd
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ViewerForm_ResizeEnd(object sender, EventArgs e)
        {
            // Only runs when the timer is stopped, because a running timer redraws on its next
            // tick anyway. Only the selected tab is redrawn, and only the views whose bitmaps are
            // rendered at the picture-box size.
            try
            {
                if (!tmrRenew.Enabled)
                {
                    bool enable1dHist = mainModel.GetEnable1dHistogram();
                    bool enableProjection = mainModel.GetEnableProjection();
                    bool enableMemoryAddressGraph = mainModel.GetEnableMemoryAddressGraph();

                    // The 2D, sum and sequential tabs match no branch: their bitmaps are fetched
                    // without a target size.
                    int tabIndex = tabViewer.SelectedIndex;
                    if (tabIndex == _1dHistTabIndex)
                    {
                        if (enable1dHist)
                            Refresh1dHistogramImage();
                    }
                    else if (tabIndex == _projectionTabIndex)
                    {
                        if (enableProjection)
                            RefreshProjectinImage();
                    }
                    else if (tabIndex == _memoryAddressGraphTabIndex)
                    {
                        if (Params.EnableMemoryAddress)
                        {
                            if(enableMemoryAddressGraph)
                                RefreshMemoryAddressGraphImage();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string message = "Visualization Resize Error. " + ex.Message;
                Logger.Instance.Error(message);
                Logger.Instance.Error(ex.ToString());
                Utils.ShowErrorMessage(message);
            }
        }

        /// <summary>
        /// Arrange image size when tabViewer.SelectedIndexChanged
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tabViewer_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Covers views whose size changed while another tab was selected: a resize redraws
            // only the visible tab, so the newly shown tab may hold a bitmap drawn for an old
            // size.
            try
            {
                int tabIndex = tabViewer.SelectedIndex;
                // The 2D image tabs are not size-dependent and never need a redraw on tab change.
                if (tabIndex != _2dImageTabIndex && tabIndex != _2dSumImageTabIndex)
                {
                    if (tabIndex == _1dHistTabIndex)
                    {
                        if (!tmrRenew.Enabled)
                        {
                            bool enable1dHist = mainModel.GetEnable1dHistogram();

                            // Example: the histogram was drawn at 400x300, then the window grew
                            // while another tab was shown; on return the box is 500x300, which
                            // differs from the stored size, so it is redrawn.
                            if (enable1dHist && histogram_1d.GetPictureBoxActualSize() != _previous1dHistControlSize)
                            {
                                Refresh1dHistogramImage();
                            }
                        }
                    }
                    else if (tabIndex == _projectionTabIndex)
                    {
                        if (!tmrRenew.Enabled)
                        {
                            bool enableProjection = mainModel.GetEnableProjection();

                            // Either projection box changing size redraws both axes.
                            if (enableProjection && (projection_profile.GetPictureBoxProjXActualSize() != _previousProjectionXControlSize
                                                 || projection_profile.GetPictureBoxProjYActualSize() != _previousProjectionYControlSize))
                            {
                                RefreshProjectinImage();
                            }
                        }
                    }
                    else if (tabIndex == _memoryAddressGraphTabIndex)
                    {
                        if (Params.EnableMemoryAddress)
                        {
                            if (!tmrRenew.Enabled)
                            {
                                bool enableMemoryAddressGraph = mainModel.GetEnableMemoryAddressGraph();

                                if (enableMemoryAddressGraph && memory_address_graph.GetPictureBoxActualSize() != _previousMemoryAddressGraphControlSize)
                                {
                                    RefreshMemoryAddressGraphImage();
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string message = "Visualization Resize Error. " + ex.Message;
                Logger.Instance.Error(message);
                Logger.Instance.Error(ex.ToString());
                Utils.ShowErrorMessage(message);
            }
        }

        /// <summary>
        /// Builds the 2D image in the model, then fetches either the MASum variant or the image for
        /// the control's CurrentMemoryAddress.
        /// </summary>
        private void Refresh2dImage()
        {
            mainModel.Create2DImage();
            int memoryAddress = image_2d.CurrentMemoryAddress;
            Bitmap bmap;
            if (image_2d.IsMASum)
                bmap = mainModel.Get2DImageMASum();
            else
                bmap = mainModel.Get2DImage(memoryAddress);

            // A null bitmap leaves the previous picture in place.
            if (bmap != null)
                image_2d.Set2dImage(bmap);
        }

        /// <summary>
        /// Same pattern as Refresh2dImage for the sum image; this is the only setter here passed
        /// through Utils.InvokeIfRequired.
        /// </summary>
        private void Refresh2dSumImage()
        {
            mainModel.Create2DSumImage();

            int memoryAddress = image_2dsum.CurrentMemoryAddress;
            Bitmap imageSumBmap;
            if (image_2dsum.IsMASum)
                imageSumBmap = mainModel.Get2DSumImageMASum();
            else
                imageSumBmap = mainModel.Get2DSumImage(memoryAddress);

            if (imageSumBmap != null)
                Utils.InvokeIfRequired(this, () => image_2dsum.Set2dSumImage(imageSumBmap));
        }

        /// <summary>
        /// The histogram bitmap is rendered at the picture box's current size. The size is stored
        /// only when a bitmap is set, so a null result leaves the old size and the next tab switch
        /// tries again.
        /// </summary>
        private void Refresh1dHistogramImage()
        {
            mainModel.Create1dHistogram();
            Size actualSize = histogram_1d.GetPictureBoxActualSize();
            mainModel.Create1dHistogramImage(actualSize.Width, actualSize.Height);

            int memoryAddress = histogram_1d.CurrentMemoryAddress;
            Bitmap bmap;
            if (histogram_1d.IsMASum)
                bmap = mainModel.Get1dHistogramImageMASum();
            else
                bmap = mainModel.Get1dHistogramImage(memoryAddress);

            if (bmap != null)
            {
                histogram_1d.SetHistImage(bmap);
                _previous1dHistControlSize = actualSize;
            }
        }

        /// <summary>
        /// X and Y profiles are built, sized and stored separately, but both use the same memory
        /// address and MASum choice read from the control once.
        /// </summary>
        private void RefreshProjectinImage()
        {
            mainModel.CreateProjX();
            Size actualSize = projection_profile.GetPictureBoxProjXActualSize();
            mainModel.CreateProjXImage(actualSize.Width, actualSize.Height);

            int memoryAddress = projection_profile.CurrentMemoryAddress;
            Bitmap bmap;
            if (projection_profile.IsMASum)
                bmap = mainModel.GetProjXImageMASum();
            else
                bmap = mainModel.GetProjXImage(memoryAddress);

            if (bmap != null)
            {
                projection_profile.SetProjXImage(bmap);
                _previousProjectionXControlSize = actualSize;
            }


            mainModel.CreateProjY();
            // Reuses actualSize for the Y box; the X size was already stored above.
            actualSize = projection_profile.GetPictureBoxProjYActualSize();
            mainModel.CreateProjYImage(actualSize.Width, actualSize.Height);

            Bitmap bmap2;
            if (projection_profile.IsMASum)
                bmap2 = mainModel.GetProjYImageMASum();
            else
                bmap2 = mainModel.GetProjYImage(memoryAddress);

            if (bmap2 != null)
            {
                projection_profile.SetProjYImage(bmap2);
                _previousProjectionYControlSize = actualSize;
            }
        }

        /// <summary>
        /// The graph has no per-address selection; it is rendered at the box size, which is stored
        /// on success for the tab-change check.
        /// </summary>
        private void RefreshMemoryAddressGraphImage()
        {
            mainModel.CreateMemoryAddressGraph();

            Size actualSize = memory_address_graph.GetPictureBoxActualSize();
            mainModel.CreateMemoryAddressGraphImage(actualSize.Width, actualSize.Height);
            Bitmap bmap = mainModel.GetMemoryAddressGraphImage();

            if (bmap != null)
            {
                memory_address_graph.SetMemoryAddressGraphImage(bmap);
                _previousMemoryAddressGraphControlSize = actualSize;
            }
        }

        /// <summary>
        /// Fetched without a target size, so its size is not tracked and tab changes never redraw
        /// it.
        /// </summary>
        private void RefreshSequential2dImage()
        {
            mainModel.CreateSequential2dImage();
            Bitmap bmap = mainModel.GetSequential2dImage();

            if (bmap != null)
            {
                image_sequential_2d.SetSequential2dImage(bmap);
            }
        }

        /// <summary>
        /// Redraws every view after a settings change and clears the pictures of disabled views.
        /// While the timer runs, the 2D sum image is left alone; when stopped, it is recomputed
        /// too.
        /// </summary>
        public void OnRefreshVisualization()
        {
            try
            {
                bool enable2dImage = mainModel.GetEnable2dImage();
                bool enable2dSumImage = mainModel.GetEnable2dSumImage();
                bool enable1dHist = mainModel.GetEnable1dHistogram();
                bool enableProjection = mainModel.GetEnableProjection();
                bool enableMemoryAddressGraph = mainModel.GetEnableMemoryAddressGraph();
                bool enableSequential2dImage = mainModel.GetEnableSequential2dImage();

                if (tmrRenew.Enabled)
                {
                    try
                    {
                        tmrRenew.Stop();
                        // The new interval is read from VisualizationSetting.RenewInterval, not
                        // from GetRenewInterval as in StartRenew.
                        tmrRenew.Interval = mainModel.VisualizationSetting.RenewInterval;
                        // Recomputed with the new settings before any view is redrawn.
                        mainModel.CalcVisualizationData();

                        if (enable2dImage)
                        {
                            Refresh2dImage();
                        }
                        else
                        {
                            image_2d.PictureInitialize();
                        }

                        if (enable1dHist)
                        {
                            Refresh1dHistogramImage();
                        }
                        else
                        {
                            histogram_1d.PictureInitialize();
                        }

                        if (enableProjection)
                        {
                            RefreshProjectinImage();
                        }
                        else
                        {
                            projection_profile.PictureInitializeX();
                            projection_profile.PictureInitializeY();
                        }

                        if (Params.EnableMemoryAddress)
                        {
                            if (enableMemoryAddressGraph)
                            {
                                RefreshMemoryAddressGraphImage();
                            }
                            else
                            {
                                memory_address_graph.PictureInitialize();
                            }

                            if (enableSequential2dImage)
                            {
                                RefreshSequential2dImage();
                            }
                            else
                            {
                                image_sequential_2d.PictureInitialize();
                            }
                        }
                    }
                    finally
                    {
                        // The timer restarts even when a redraw throws, so live refresh continues;
                        // the exception still reaches the outer catch and is shown.
                        tmrRenew.Start();
                    }
                }
                else
                {
                    // Idle path: the 2D sum image is handled first, with its own data step after
                    // CalcVisualizationData.
                    mainModel.CalcVisualizationData();

                    if (enable2dSumImage)
                    {
                        var currentState = mainModel.StateManager.CurrentState;
                        // During calibration, or when the sum image is disabled, its picture is
                        // cleared, not redrawn.
                        if (currentState != AppState.Calibrating && currentState != AppState.Calibrated)
                        {
                            try
                            {
                                // CalcVisualization2DSumData must run before Refresh2dSumImage
                                // builds the sum image from its result.
                                mainModel.CalcVisualization2DSumData();
                                Refresh2dSumImage();
                            }
                            catch (ArgumentException)
                            {
                                // An ArgumentException while computing or drawing the sum only
                                // clears that picture; the other views are still redrawn.
                                image_2dsum.PictureInitialize();
                            }
                            catch (Exception)
                            {
                                // Any other exception goes to the outer handler, and the views
                                // after this point are not redrawn.
                                throw;
                            }
                        }
                        else
                        {
                            image_2dsum.PictureInitialize();
                        }
                    }
                    else
                    {
                        image_2dsum.PictureInitialize();
                    }

                    if (enable2dImage)
                    {
                        Refresh2dImage();
                    }
                    else
                    {
                        image_2d.PictureInitialize();
                    }

                    if (enable1dHist)
                    {
                        Refresh1dHistogramImage();
                    }
                    else
                    {
                        histogram_1d.PictureInitialize();
                    }

                    if (enableProjection)
                    {
                        RefreshProjectinImage();
                    }
                    else
                    {
                        projection_profile.PictureInitializeX();
                        projection_profile.PictureInitializeY();
                    }

                    if (Params.EnableMemoryAddress)
                    {
                        if (enableMemoryAddressGraph)
                        {
                            RefreshMemoryAddressGraphImage();
                        }
                        else
                        {
                            memory_address_graph.PictureInitialize();
                        }

                        if (enableSequential2dImage)
                        {
                            RefreshSequential2dImage();
                        }
                        else
                        {
                            image_sequential_2d.PictureInitialize();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // All refresh errors end here: logged with the full exception and shown once.
                string message = "Visualization Re-Generate Error. " + ex.Message;
                Logger.Instance.Error(message);
                Logger.Instance.Error(ex.ToString());
                Utils.ShowErrorMessage(message);
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components owns tmrRenew, which is created with it, so disposing the form also
            // disposes the timer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The base form then disposes its child controls, which include the tab pages and
            // their user controls.
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Tabs sit on the left and wrap to several rows; its SelectedIndexChanged event triggers
        /// the size check for redraws.
        /// </summary>
        private System.Windows.Forms.TabControl tabViewer;
        /// <summary>
        /// Its Tick event drives live refresh, and its Enabled state tells the resize, tab-change
        /// and settings handlers whether live refresh is active.
        /// </summary>
        private System.Windows.Forms.Timer tmrRenew;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tabViewer = new System.Windows.Forms.TabControl();
            this.tmrRenew = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // tabViewer
            // 
            this.tabViewer.Alignment = System.Windows.Forms.TabAlignment.Left;
            this.tabViewer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabViewer.Location = new System.Drawing.Point(0, 0);
            this.tabViewer.Multiline = true;
            this.tabViewer.Name = "tabViewer";
            this.tabViewer.SelectedIndex = 0;
            this.tabViewer.Size = new System.Drawing.Size(772, 777);
            this.tabViewer.TabIndex = 2;
            this.tabViewer.SelectedIndexChanged += new System.EventHandler(this.tabViewer_SelectedIndexChanged);
            // 
            // tmrRenew
            // 
            this.tmrRenew.Tick += new System.EventHandler(this.tmrRenew_Tick);
            // 
            // ViewerForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(772, 777);
            this.Controls.Add(this.tabViewer);
            this.Name = "ViewerForm";
            this.Text = "Viewer";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ViewerForm_FormClosing);
            this.ResizeEnd += new System.EventHandler(this.ViewerForm_ResizeEnd);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
