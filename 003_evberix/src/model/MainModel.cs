/*
 * Central model behind the main window: it loads config.json and setting.json, picks the sub-board
 * class, and exposes DAQ operations and visualization calls to the GUI. Each DAQ operation
 * (connect, calibrate, load calibration data, run, pause, resume, stop, disconnect) starts a
 * StateManager transition, delegates to daqControlModel, then completes or cancels the transition.
 * The transition handlers at the end write the matching lines to the measurement log. Calibrate
 * and Run create fresh pixel buffers and hand the same instances to both daqControlModel and
 * visualizerModel, so the visualizer reads what acquisition fills. Visualization methods read ROI
 * and range values from the visualizer's setting, loop over Params.MemoryAddressCount, and add a
 * combined "MASum" result when Params.EnableMemoryAddress is set.
 */
using evberix.util;
using SubBoardInterface;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Windows.Forms;

namespace evberix.model
{
    /// <summary>
    /// The model class for the main form that manages business logic independent of the GUI.
    /// </summary>
    public class MainModel
    {
        /// <summary>
        /// Does the hardware-side work: connection, calibration and run control, calibration maps,
        /// event counters and TCP statistics. Nearly every DAQ method below is a StateManager
        /// wrapper around one call on this object.
        /// </summary>
        private readonly DaqControlModel daqControlModel;
        /// <summary>
        /// Turns the buffers, calibration maps and settings it is given into bitmaps, histogram and
        /// projection arrays, and saved image files.
        /// </summary>
        private readonly VisualizerModel visualizerModel;
        /// <summary>
        /// Replaced by a new instance on every Calibrate and Run. The same reference goes to
        /// daqControlModel and visualizerModel. It is sized from Params.MemoryAddressCount and
        /// Params.PixelCount at creation, so a settings change that alters Params only reaches the
        /// buffers at the next start.
        /// </summary>
        private LockedBufferByAddress<ushort> image2dBuffer;
        /// <summary>
        /// This and the three buffers below are only created by Run; Calibrate leaves them as they
        /// were. Each is shared with both models in the same way as image2dBuffer.
        /// </summary>
        private LockedBufferByAddress<double> sumImage2dBuffer;
        private LockedBufferByAddress<double> sumImage2dBufferThreshold;
        private LockedBufferByAddress<double> sumImage2dBufferThresholdPed;
        private LockedBufferByAddress<double> sumImage2dBufferHitCounting;              // for Hit counting

        /// <summary>
        /// Replaced as a whole by LoadSettingFile or by the defaults path in the constructor. The
        /// DaqSetting, VisualizationSetting and SubBoardSetting shortcuts read through it on every
        /// access, so they follow a replacement at once.
        /// </summary>
        public AppSettingRoot AppSettingRoot;

        /// <summary>
        /// Loaded once in the constructor. UpdateConfigJsonDllName changes it and writes it back to
        /// config.json.
        /// </summary>
        public AppConfigRoot AppConfigRoot;


        public DaqSetting DaqSetting => AppSettingRoot.AppSetting.DaqSetting;
        public VisualizationSetting VisualizationSetting => AppSettingRoot.AppSetting.VisualizationSetting;
        public ISubBoardSetting SubBoardSetting => AppSettingRoot.AppSetting.SubBoardSetting;
        public AppConfig AppConfig => AppConfigRoot.AppConfig;
        /// <summary>
        /// Set once in the constructor from the DLL name in config.json and used for the rest of
        /// the object's life. GetConnectedSubBoardName works with its own instances instead.
        /// </summary>
        public ISubBoradInterface SubBoard;
        /// <summary>
        /// Concrete setting class reported by the sub-board. The JSON load, save and default paths
        /// use it, because ISubBoardSetting alone does not say which properties to read or write.
        /// </summary>
        public Type SubBoardSettingType;

        /// <summary>
        /// Setting File (setting.json) was loaded.
        /// </summary>
        public event Action? SettingLoaded;

        /// <summary>
        /// Visualization settings need to be refreshed.
        /// </summary>
        public event Action? VisualizationSettingRefreshed;

        //DAQ接続部分
        public Measurement? Measurement => daqControlModel.Measurement;
        /// <summary>
        /// Raised from OnMeasurementInitialized only after the measurement header has been logged.
        /// The constructor subscribes visualizerModel to it.
        /// </summary>
        public event Action<Measurement> MeasurementInitialized;
        public event Action<Measurement> MeasurementClosed;
        /// <summary>
        /// These three states are read straight from daqControlModel and are not cached here.
        /// </summary>
        public CalibrationState PedestalState => daqControlModel.PedestalState;
        public CalibrationState BadPixMapState => daqControlModel.BadPixMapState;
        public CalibrationState GainMapState => daqControlModel.GainMapState;

        /// <summary>
        /// Every public DAQ operation calls StartTransition first, then CompleteTransition or
        /// CancelTransition. The handlers subscribed in the constructor log according to the
        /// previous and next state.
        /// </summary>
        public StateManager StateManager { get; } = new StateManager();

        /// <summary>
        /// Constructor -- Reading and verification of setting.json and config.json are completed normally.
        /// </summary>
        public MainModel()
        {
            //データのファイルパス
            string settingFilePath = Utils.InstallDirFilePath("setting.json");
            // Only read here. A missing config.json is created with default values by
            // LoadAppConfig.
            string configFilePath = Utils.InstallDirFilePath("config.json");

            // Calibrate, LoadCalibrationData and Run read this register file. The constructor
            // creates it empty when it is absent, so those reads find a file.
            string registerFilePath = Utils.InstallDirFilePath("s3register.txt");

            //設定ファイルの読み込み
            AppConfigRoot = LoadAppConfig(configFilePath);
            //configのチェック
            if (!AppConfig.CheckValidSetting(out var errMesConfig)) throw new Exception("config.json Error : " + errMesConfig);

            //ログの初期化

            Logger.RotateLog("velsavan-daq.log", AppConfig.LogFileMaxSize * 1024 * 1024, AppConfig.LogRotateMaxCount);
            // Config has to be loaded before the logger, because log size, rotation count, level
            // and the thread-id flag all come from it. The rotation call just above takes
            // megabytes times 1024 * 1024: a LogFileMaxSize of 10 gives 10,485,760 bytes.
            Logger.InitializeSingleton("velsavan-daq.log", (LogLevel)AppConfig.LogLevel, AppConfig.LogPrintThreadId);
            Logger.Instance.Info($"Application started at {DateTime.Now:yyyy/MM/dd HH:mm:ss.fff}.");
            // On exit the logger is disposed first, then the current Measurement if one is open.
            Application.ApplicationExit += (sender, e) =>
            {
                Logger.Instance.Info($"Application finished at {DateTime.Now:yyyy/MM/dd HH:mm:ss.fff}.");
                Logger.Instance.Dispose();
                Measurement?.Dispose();
            };

            // Dllのパスを取得してDllのロード
            string subBoardDllPath = Utils.InstallDirFilePath(AppConfigRoot.AppConfig.SubBoardDllName);
            // Throws when the DLL file is missing or its name is not one of the known sub-boards,
            // and the constructor does not catch this.
            SubBoard = LoadSubBoardDll(subBoardDllPath);
            // subboardのSettsingタイプをゲット
            SubBoardSettingType = SubBoard.GetSubBoardSettingType();
            // Params gets the pixel counts and memory-address count here, before the models are
            // built and before any buffer is sized from Params.
            ApplySubBoardConstParameters(SubBoard);

            //インスタンスの初期化
            daqControlModel = new DaqControlModel(SubBoard, AppConfig);
            visualizerModel = new VisualizerModel(AppConfig);
            // The visualizer is subscribed before any measurement can start, so it sees the first
            // MeasurementInitialized.
            MeasurementInitialized += visualizerModel.OnMeasurementInitialized;

            //各設定値の初期化
            try
            {
                // Three outcomes: the file loads; it is missing and defaults are written to disk;
                // or it fails to parse and defaults are used in memory while the file is backed
                // up.
                LoadSettingFile(settingFilePath);
            }
            catch (FileNotFoundException)
            {
                // Only a missing file leads here, because LoadSettingFile throws
                // FileNotFoundException before trying to parse.
                string mes = "Initialize and Create setting.json with default values.";
                Logger.Instance.Warning(mes);
                AppSettingRoot = CreateDefaultAppSetting(SubBoardSettingType, SubBoard, AppConfig);
                SaveAppSetting(settingFilePath, AppSettingRoot, SubBoardSettingType);
            }
            catch (Exception ex)
            {
                // For a bad file the defaults are not saved here. The damaged file stays on disk
                // until the next SaveSettingFile call, which Calibrate, LoadCalibrationData and
                // Run make.
                string timestamp = DateTime.Now.ToString("yyyyMMdd_HHmmss");
                string backupFile = settingFilePath + ".bak_" + timestamp;
                string mes = "setting.json load failed. Initialize setting.json with default values. Please check " + settingFilePath + "." +
                            Environment.NewLine + Environment.NewLine + ex.Message +
                            Environment.NewLine + Environment.NewLine + "The original file will be backed up to " + backupFile + ".";
                try
                {
                    // A failed backup is only logged. Start-up continues with the defaults either
                    // way.
                    File.Copy(settingFilePath, backupFile);
                }
                catch (Exception bk)
                {
                    Logger.Instance.Error("Setting file backup failed. " + bk.Message);
                    Logger.Instance.Error(bk.ToString());
                }
                Logger.Instance.Error(mes);
                AppSettingRoot = CreateDefaultAppSetting(SubBoardSettingType, SubBoard, AppConfig);
                Utils.ShowErrorMessage(mes);
            }

            //現在のDaqSettingの正規化とエラー取得
            DaqSetting.CheckConfig(AppConfig, out var dialogMesDaq);
            // Messages from both checks are joined and shown in one dialog. Nothing is shown when
            // both are blank.
            VisualizationSetting.CheckConfig(AppConfig, out var dialogMesVs);
            if (!string.IsNullOrWhiteSpace(dialogMesDaq) || !string.IsNullOrWhiteSpace(dialogMesVs))
            {
                Utils.ShowInfoMessage(dialogMesDaq + dialogMesVs);
            }

            //各モデルに設定を反映
            ApplyCurrentSettings();

            // SettingFileのLoad後にイベントを発生させる
            SettingLoaded?.Invoke();

            //制御用の各イベントを登録
            daqControlModel.RequestStop += (s, e) => Stop();
            // A plain stop request calls Stop() with no flags. The error request passes the
            // exception, and the disconnect request also sets disconnectFlg, so the stop finishes
            // in Disconnected.
            daqControlModel.RequestErrorStop += (s, e) => Stop(true, e.Exception);
            daqControlModel.RequestDisconnectStop += (s, e) => Stop(true, e.Exception, true);
            // The handlers are attached just above, before these registration calls.
            daqControlModel.RegisterOnRequestStop();
            daqControlModel.RegisterOnErrorStopAction();
            daqControlModel.RegisterOnRequestDisconnectStop();
            daqControlModel.MeasurementInitialized += OnMeasurementInitialized;
            daqControlModel.MeasurementClosed += OnMeasurementClosed;

            //register.txtがない場合は生成
            if (!File.Exists(registerFilePath))
            {
                File.WriteAllText(registerFilePath, "");
            }

            // These handlers only log. They do not change state.
            StateManager.TransitionCompleted += OnStateTransitionCompleted;
            StateManager.TransitionCanceled += OnStateTransitionCanceled;
        }

        /// <summary>
        /// The existence check comes first, so a missing file always raises FileNotFoundException,
        /// which the constructor treats as "create defaults". Any other failure is wrapped with the
        /// file name and the original exception kept as inner.
        /// </summary>
        public void LoadSettingFile(string settingFilePath)
        {
            var settingFileName = Path.GetFileName(settingFilePath);
            if (!File.Exists(settingFilePath)) throw new FileNotFoundException();
            try
            {
                //AppSettingRootの読み込み
                AppSettingRoot = LoadAppSetting(settingFilePath, SubBoardSettingType);
            }
            catch (Exception ex)
            {
                throw new Exception("Failed to load " + settingFileName + ". " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Lets callers outside the constructor raise SettingLoaded after they replace or reload
        /// settings.
        /// </summary>
        public void RaiseSettingLoaded()
        {
            SettingLoaded?.Invoke();
        }

        /// <summary>
        /// Current and default pixel counts are both set from the board. EventBinaryFileID holds
        /// the UTF-8 bytes of the board's EventBinaryName.
        /// </summary>
        public void ApplySubBoardConstParameters(ISubBoradInterface subBoard)
        {
            Params.X_COUNT = subBoard.ColumnPixelCount;
            Params.Y_COUNT = subBoard.RowPixelCount;
            Params.DEFAULT_X_COUNT = subBoard.ColumnPixelCount;
            Params.DEFAULT_Y_COUNT = subBoard.RowPixelCount;
            Params.EventBinaryFileID = Encoding.UTF8.GetBytes(subBoard.EventBinaryName);
            Params.MemoryAddressCount = subBoard.MemoryPerPixel;
        }

        /// <summary>
        /// Set each settings used in the DaqControlModel and VisualizerModel.
        /// </summary>
        public void ApplyCurrentSettings()
        {
            //Paramsにサブボードのパラメータを渡す
            UpdateParams();

            // UpdateParams runs first, so Params already matches the current sub-board setting
            // when both models receive the same three setting objects.
            daqControlModel.UpdateSettings(DaqSetting,
                                           VisualizationSetting,
                                           SubBoardSetting);

            visualizerModel.UpdateSettings(DaqSetting,
                                           VisualizationSetting,
                                           SubBoardSetting);
        }

        /// <summary>
        /// Copies values that depend on the sub-board setting into the static Params.
        /// </summary>
        public void UpdateParams()
        {
            Params.UpdateSubBoardParam(SubBoard, SubBoardSetting);
        }

        /// <summary>
        /// Only validates. Nothing is applied or saved.
        /// </summary>
        public bool CheckCurrentDaqSetting(out string errMes)
        {
            return DaqSetting.CheckValidSetting(out errMes);
        }

        /// <summary>
        /// Returns separate error and warning texts. The bool comes from
        /// VisualizationSetting.CheckValidSetting.
        /// </summary>
        public bool CheckCurrentVisualizationSetting(out string errMes, out string warningMes)
        {
            return VisualizationSetting.CheckValidSetting(out errMes, out warningMes);
        }

        /// <summary>
        /// Pushes only the visualization part, and only to visualizerModel. daqControlModel keeps
        /// what ApplyCurrentSettings last gave it.
        /// </summary>
        public void ApplyCurrentVisualizationSetting()
        {
            visualizerModel.UpdateVisualizationSetting(VisualizationSetting);
        }

        public void RaiseRefreshVisualization()
        {
            VisualizationSettingRefreshed?.Invoke();
        }

        /// <summary>
        /// Always writes setting.json in the install directory. SaveAppSetting logs write errors
        /// and does not throw, so callers get no failure signal.
        /// </summary>
        public void SaveSettingFile()
        {
            string settingFilePath = Utils.InstallDirFilePath("setting.json");
            SaveAppSetting(settingFilePath, AppSettingRoot, SubBoardSettingType);
        }

        /// <summary>
        /// The transition to Connected completes only when daqControlModel.Connect returns true. A
        /// false return or an exception cancels it, and OnStateTransitionCanceled logs "Connect
        /// canceled".
        /// </summary>
        public bool Connect(string ipAddress, int tcpPort, int udpPort)
        {
            StateManager.StartTransition(AppState.Connected);
            try
            {
                var b = daqControlModel.Connect(ipAddress, tcpPort, udpPort);

                if (b)
                {
                    StateManager.CompleteTransition();
                }
                else
                {
                    StateManager.CancelTransition();
                }
                return b;
            }
            catch (Exception ex)
            {
                // Exceptions are logged, shown in a dialog and turned into a false return, so the
                // GUI only has to check the bool.
                string errorMessage = "Connect Error: " + ex.Message;
                Logger.Instance.Error(errorMessage);
                Logger.Instance.Error(ex.ToString());
                Utils.ShowErrorMessage(errorMessage);
                StateManager.CancelTransition();
                return false;
            }
        }

        /// <summary>
        /// Reads the type bytes from the connected board and asks the loaded sub-board class
        /// whether they match its ASIC type.
        /// </summary>
        public bool CheckSubBoardSettingType()
        {
            byte[] subBoardTypeLow = daqControlModel.GetSeabas3SubBoardType();

            if (SubBoard.CheckAsicTypeValue(subBoardTypeLow))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Builds new instances of the two known board classes and returns the Name of the first
        /// whose CheckAsicTypeValue accepts the bytes. If neither matches, it returns "Unknown".
        /// </summary>
        public string GetConnectedSubBoardName()
        {
            string name = "Unknown";
            List<ISubBoradInterface> boards = new()
            {
                new INTPIX4NUHT.INTPIX4NUHT(),
                new SEMTEG2.SEMTEG2()
            };

            byte[] subBoardTypeLow = daqControlModel.GetSeabas3SubBoardType();

            foreach (var b in boards)
            {
                if (b.CheckAsicTypeValue(subBoardTypeLow))
                {
                    name = b.Name;
                    return name;
                }
            }
            return name;
        }

        /// <summary>
        /// Same pattern as Connect, with Disconnected as the target. A cancel logs "Disconnect
        /// canceled".
        /// </summary>
        public bool Disconnect()
        {
            StateManager.StartTransition(AppState.Disconnected);
            try
            {
                var b = daqControlModel.Disconnect();

                if (b)
                {
                    StateManager.CompleteTransition();
                }
                else
                {
                    StateManager.CancelTransition();
                }
                return b;
            }
            catch (Exception ex)
            {
                string errorMessage = "Disconnect Error: " + ex.Message;
                Logger.Instance.Error(errorMessage);
                Logger.Instance.Error(ex.ToString());
                Utils.ShowErrorMessage(errorMessage);
                StateManager.CancelTransition();
                return false;
            }
        }

        /// <summary>
        /// The limit comes from config.json, not from setting.json.
        /// </summary>
        public int GetCalibrationMaxEventNum()
        {
            return AppConfig.CalibMaxEvent;
        }

        /// <summary>
        /// The order matters: save settings, open the measurement log, size the calibration event
        /// buffer, build and share the image buffer, copy calibration maps to the visualizer, then
        /// start acquisition. If it succeeds, the state stays Calibrating until StopCalib.
        /// </summary>
        public bool Calibrate(string ipaddress, int port, int calibnum, ulong availableMemorySize = 0, Action<Logger.Item> OnLogWritten = null)
        {
            // setting.json is saved before the measurement opens, so the settings on disk match
            // the run.
            StateManager.StartTransition(AppState.Calibrating);
            try
            {
                //設定ファイルの保存
                SaveSettingFile();

                //測定制御インスタンスを生成しLoggerにイベント登録
                daqControlModel.InitializeMeasurement((LogLevel)AppConfig.LogLevel, AppConfig.LogPrintThreadId, OnLogWritten);

                //ログに開始状況を出力
                Measurement!.Info("--------------------", true);
                // Measurement was just created by InitializeMeasurement, so the null-forgiving
                // access assumes that call returned without throwing.
                Measurement!.Info($"Calibration started at {DateTime.Now:yyyy/MM/dd HH:mm:ss.fff}.", true);
                Measurement!.Info($"  # of Calib. data: {DaqSetting.MaxCalibCount}", true);

                //データ収集用イベントバッファ
                daqControlModel.InitializeCalbEventBuffer(calibnum, availableMemorySize);

                //ビジュアライズイベントバッファ
                image2dBuffer = new LockedBufferByAddress<ushort>(Params.MemoryAddressCount, Params.PixelCount);
                // The DAQ side fills this buffer and the visualizer reads it, so both must get the
                // same instance.
                daqControlModel.Set2dImageBuffer(image2dBuffer);
                visualizerModel.SetImageBuffer(image2dBuffer);

                //Pedestalなどを一時変数に格納
                double[][] ped = daqControlModel.GetPedestal();
                // The current maps are read from daqControlModel and handed to the visualizer
                // before Initialize, which prepares its pixels from them.
                double[][] gainmap = daqControlModel.GetGainMap();
                double[][] noise = daqControlModel.GetInputNoise();
                double[][] badpix = daqControlModel.GetBadPixelMap();

                visualizerModel.SetPedestal(ped);
                visualizerModel.SetGainMap(gainmap);
                visualizerModel.SetInputNoise(noise);
                visualizerModel.SetBadPixelMap(badpix);
                //可視化用の画素を初期化
                visualizerModel.Initialize();

                //レジスタファイルを読み込み
                List<RegisterFile.Item> registerItems = RegisterFile.Read(Utils.InstallDirFilePath("s3register.txt"));

                //測定制御
                bool result = false;
                // Register items are read fresh from the file on every start, so edits to the file
                // take effect at the next Calibrate or Run.
                result = daqControlModel.Calibrate(ipaddress, port, calibnum, registerItems);

                if (result)
                {
                    // The UTC start time is recorded only after acquisition has started
                    // successfully.
                    visualizerModel.SetStartMeasurementEventDateTimeUtc(DateTime.UtcNow);
                    StateManager.CompleteTransition();
                }
                else
                {
                    StateManager.CancelTransition();
                }

                return result;
            }
            catch (Exception ex)
            {
                string errorMessage = "Calibration Error: " + ex.Message;
                Logger.Instance.Error(errorMessage);
                Logger.Instance.Error(ex.ToString());
                Measurement?.Error(errorMessage);
                Utils.ShowErrorMessage(ex.Message);
                // A MeasurementDirectoryAlreadyExistsException closes the measurement with false
                // as the second argument. Every other exception uses true.
                if (ex is MeasurementDirectoryAlreadyExistsException)
                {
                    daqControlModel.CloseMeasurement(ex, false);
                }
                else
                {
                    daqControlModel.CloseMeasurement(ex, true);
                }
                StateManager.CancelTransition();
                return false;
            }
        }

        /// <summary>
        /// Moves Connected → Calibrated without acquiring data. No image buffers are created here.
        /// A successful load leaves the measurement open, so a following Run continues in it
        /// instead of opening a new one.
        /// </summary>
        public bool LoadCalibrationData(Action<Logger.Item> OnLogWritten = null)
        {
            StateManager.StartTransition(AppState.Calibrated);
            try
            {
                //設定ファイルの保存
                SaveSettingFile();

                //測定制御インスタンスを生成しLoggerにイベント登録
                daqControlModel.InitializeMeasurement((LogLevel)AppConfig.LogLevel, AppConfig.LogPrintThreadId, OnLogWritten);

                //ログに開始状況を出力
                Measurement!.Info("--------------------", true);
                Measurement!.Info($"Load calibration data started at {DateTime.Now:yyyy/MM/dd HH:mm:ss.fff}.", true);

                //レジスタファイルを読み込み
                List<RegisterFile.Item> registerItems = RegisterFile.Read(Utils.InstallDirFilePath("s3register.txt"));

                //測定制御
                bool result = false;
                // Returns false to cancel the transition. Exceptions go to the catch below, which
                // closes the measurement the same way Calibrate does.
                result = daqControlModel.LoadCalibrationData(registerItems);

                if (result)
                {
                    StateManager.CompleteTransition();
                }
                else
                {
                    StateManager.CancelTransition();
                }

                return result;
            }
            catch (Exception ex)
            {
                string errorMessage = "Load Calibration Data Error: " + ex.Message;
                Logger.Instance.Error(errorMessage);
                Logger.Instance.Error(ex.ToString());
                Measurement?.Error(errorMessage);
                Utils.ShowErrorMessage(ex.Message);
                if (ex is MeasurementDirectoryAlreadyExistsException)
                {
                    daqControlModel.CloseMeasurement(ex, false);
                }
                else
                {
                    daqControlModel.CloseMeasurement(ex, true);
                }
                StateManager.CancelTransition();
                return false;
            }
        }

        /// <summary>
        /// Starting from Pausing resumes the paused run instead of starting a new one. Starting
        /// from Calibrated reuses the measurement left open by calibration; from any other state a
        /// new measurement is opened.
        /// </summary>
        public bool Run(string ipaddress, int port, int eventnum, Action<Logger.Item> OnLogWritten = null)
        {
            // Resume runs its own Pausing → Running transition, so none is started here.
            if (StateManager.CurrentState == AppState.Pausing)
            {
                return Resume();
            }

            // CurrentState is read after StartTransition, and the checks below use it as the state
            // the run is starting from.
            StateManager.StartTransition(AppState.Running);
            try
            {
                //設定ファイルの保存と測定制御インスタンスの生成（キャリブレーション済みの場合はスキップ）
                if (StateManager.CurrentState != AppState.Calibrated)
                {
                    SaveSettingFile();
                    // Skipped when starting from Calibrated. The calibration measurement is still
                    // open then, because StopCalib and LoadCalibrationData leave it open when they
                    // succeed.
                    daqControlModel.InitializeMeasurement((LogLevel)AppConfig.LogLevel, AppConfig.LogPrintThreadId, OnLogWritten);
                }

                //ログに開始状況を出力
                Measurement!.Info("--------------------", true);
                Measurement!.Info($"Run started at {DateTime.Now:yyyy/MM/dd HH:mm:ss.fff}.", true);
                // With EnableUnlimitetEvents set, "Live Mode" is logged in place of an event
                // count.
                Measurement!.Info($"  # of Event to take: {(DaqSetting.EnableUnlimitetEvents ? "Live Mode" : DaqSetting.MaxRunCount.ToString())}", true);

                //データ収集用イベントバッファ
                image2dBuffer = new LockedBufferByAddress<ushort>(Params.MemoryAddressCount, Params.PixelCount);
                // All four accumulation buffers are recreated, so each run starts from empty sums.
                sumImage2dBuffer = new LockedBufferByAddress<double>(Params.MemoryAddressCount, Params.PixelCount);
                sumImage2dBufferThreshold = new LockedBufferByAddress<double>(Params.MemoryAddressCount, Params.PixelCount);
                sumImage2dBufferThresholdPed = new LockedBufferByAddress<double>(Params.MemoryAddressCount, Params.PixelCount);
                sumImage2dBufferHitCounting = new LockedBufferByAddress<double>(Params.MemoryAddressCount, Params.PixelCount);

                // Each buffer goes to daqControlModel and then the same instance goes to
                // visualizerModel, so sums written during acquisition are what the viewers read.
                daqControlModel.Set2dImageBuffer(image2dBuffer);
                daqControlModel.Set2dSumImageBuffer(sumImage2dBuffer);
                daqControlModel.Set2dSumImageBufferThreshold(sumImage2dBufferThreshold);
                daqControlModel.Set2dSumImageBufferThresholdPed(sumImage2dBufferThresholdPed);
                daqControlModel.Set2dSumImageBufferHitCounting(sumImage2dBufferHitCounting);

                //ビジュアライズイベントバッファ
                visualizerModel.SetImageBuffer(image2dBuffer);
                visualizerModel.SetSumImageBuffer(sumImage2dBuffer);
                visualizerModel.Set2dSumImageBufferThreshold(sumImage2dBufferThreshold);
                visualizerModel.Set2dSumImageBufferThresholdPed(sumImage2dBufferThresholdPed);
                visualizerModel.Set2dSumImageBufferHitCounting(sumImage2dBufferHitCounting);

                //Pedestalなどを一時変数に格納
                double[][] ped = daqControlModel.GetPedestal();
                double[][] gainmap = daqControlModel.GetGainMap();
                double[][] noise = daqControlModel.GetInputNoise();
                double[][] badpix = daqControlModel.GetBadPixelMap();

                // The maps are re-read on every run, so those produced by an immediately preceding
                // calibration are used.
                visualizerModel.SetPedestal(ped);
                visualizerModel.SetGainMap(gainmap);
                visualizerModel.SetInputNoise(noise);
                visualizerModel.SetBadPixelMap(badpix);
                //可視化用の画素を初期化
                visualizerModel.Initialize();

                //レジスタファイルを読み込み
                List<RegisterFile.Item> registerItems = RegisterFile.Read(Utils.InstallDirFilePath("s3register.txt"));
                //測定制御
                bool result = daqControlModel.Run(ipaddress, port, eventnum, registerItems);

                // On success the UTC start time is recorded and the state becomes Running. A false
                // return cancels and logs "Run canceled".
                if (result)
                {
                    visualizerModel.SetStartMeasurementEventDateTimeUtc(DateTime.UtcNow);
                    StateManager.CompleteTransition();
                }
                else
                {
                    StateManager.CancelTransition();
                }

                return result;
            }
            catch (Exception ex)
            {
                string errorMessage = "Run Error: " + ex.Message;
                Logger.Instance.Error(errorMessage);
                Logger.Instance.Error(ex.ToString());
                Measurement?.Error(errorMessage);
                Utils.ShowErrorMessage(ex.Message);
                // The transition is cancelled before the state check. When the run started from
                // Calibrated, the measurement is kept open so calibration results stay available,
                // and other starting states close it.
                StateManager.CancelTransition();
                if (StateManager.CurrentState != AppState.Calibrated)
                {
                    if (ex is MeasurementDirectoryAlreadyExistsException)
                    {
                        daqControlModel.CloseMeasurement(ex, false);
                    }
                    else
                    {
                        daqControlModel.CloseMeasurement(ex, true);
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Dispatches on the current state. The three flags are forwarded only for Running and
        /// Calibrating.
        /// </summary>
        public bool Stop(bool errorStopFlg = false, Exception? ex = null, bool disconnectFlg = false)
        {
            switch (StateManager.CurrentState)
            {
                case AppState.Running:
                    {
                        return StopRun(errorStopFlg, ex, disconnectFlg);
                    }

                case AppState.Calibrating:
                    {
                        return StopCalib(errorStopFlg, ex, disconnectFlg);
                    }

                case AppState.Calibrated:
                    {
                        return StopCalibrated();
                    }

                case AppState.Pausing:
                    {
                        // A paused run is stopped as a normal stop, even if an error or disconnect
                        // request triggered it.
                        return StopRun(false, null, false);
                    }

                // In Connected, Disconnected or any other state there is nothing to stop, so false
                // is returned without a transition.
                default:
                    return false;
            }
        }

        /// <summary>
        /// Always ends in Connected, or in Disconnected when disconnectFlg is set. The finally
        /// block completes the transition even if daqControlModel.Stop throws or returns false.
        /// </summary>
        private bool StopRun(bool errorStopFlg = false, Exception? errorEx = null, bool disconnectFlg = false)
        {
            // The triggering error is written to both logs before stopping, and shown to the user
            // again at the very end.
            if (errorStopFlg && errorEx != null)
            {
                Logger.Instance.Error(errorEx.ToString());
                Measurement?.Error(errorEx.Message);
            }

            // The target is Connected whether the stop succeeds or not. OnStateTransitionCompleted
            // then logs "Run completed" or "Run stopped by user" depending on IsCompleteRun.
            StateManager.StartTransition(AppState.Connected);
            try
            {
                // The error flag is passed on, so daqControlModel can handle an error stop
                // differently.
                var result = daqControlModel.Stop(errorStopFlg);
                if (result)
                {
                    //積算画像のデータ計算
                    int sumCount = daqControlModel.GetSumCount();
                    // The final count and common-mode sums are handed over before the 2D sum
                    // conversion. CalcVisualization2DSumData reads them again and converts the sum
                    // buffers.
                    double[] cms = daqControlModel.GetSumCms();
                    double[] cmsTh = daqControlModel.GetSumCmsThreshold();
                    visualizerModel.SetSumCount(sumCount);
                    visualizerModel.SetSumCms(cms);
                    visualizerModel.SetSumCmsThreshold(cmsTh);
                    CalcVisualization2DSumData();

                    // Sum files are written only for a bounded run. In unlimited mode they are
                    // skipped even when EnableSaveSumFile is set.
                    if (DaqSetting.EnableSaveSumFile && !DaqSetting.EnableUnlimitetEvents)
                    {
                        //積算・ヒットカウント画像を保存
                        for (int i = 0; i < Params.MemoryAddressCount; i++)
                        {
                            // One TIFF and one text file per memory address, placed in the
                            // measurement's directory through Measurement.FilePath.
                            visualizerModel.SaveCurrent2dSumTif(daqControlModel.Measurement.FilePath
                                (Utils.CreateSuffixFileName("sum{0}.tif", i.ToString())), i);

                            visualizerModel.SaveCurrent2dSumText(daqControlModel.Measurement.FilePath(Utils.CreateSuffixFileName("sum{0}.txt", i.ToString())), i);
                        }

                        // The combined file is written in addition to the per-address files when
                        // the memory-address mode is on.
                        if (Params.EnableMemoryAddress)
                        {
                            visualizerModel.SaveCurrent2dSumTextMASum(daqControlModel.Measurement.FilePath(Utils.CreateSuffixFileName("sum{0}.txt", "Sum")));
                            visualizerModel.SaveCurrent2dSumTifMASum(daqControlModel.Measurement.FilePath(Utils.CreateSuffixFileName("sum{0}.tif", "Sum")));
                        }
                    }
                }

                return result;
            }
            catch (Exception ex)
            {
                string errorMessage = "Stop Error: " + ex.Message;
                Logger.Instance.Error(errorMessage);
                Logger.Instance.Error(ex.ToString());
                Measurement?.Error(errorMessage);
                Utils.ShowErrorMessage(errorMessage);
                return false;
            }
            finally
            {
                // PrintTcpSummary and CompleteTransition run before
                // daqControlModel.CloseMeasurement. The summary and the transition handler's log
                // lines therefore go through Measurement while it is still open.
                PrintTcpSummary(); // Run終了時にTCP情報を表示. 実行の成否によらず表示する
                StateManager.CompleteTransition();
                // Called on every path through StopRun, so a run's measurement never stays open
                // after a stop.
                daqControlModel.CloseMeasurement();
                // Shown after cleanup, so the first cause is the last dialog the user sees.
                if (errorStopFlg && errorEx != null)
                {
                    Utils.ShowErrorMessage(errorEx.Message);  // 元のErrorメッセージを最後に表示
                }
                // The disconnect is a second, separate transition, so the handlers see Running →
                // Connected first and then Connected → Disconnected.
                if (disconnectFlg)
                {
                    StateManager.StartTransition(AppState.Disconnected);
                    StateManager.CompleteTransition();
                }
                // Forces a collection after the large run buffers stop being used.
                GC.Collect();
            }
        }


        /// <summary>
        /// The target starts as Calibrated and is switched to Connected when the stop fails, the
        /// calibration is incomplete, or the calculation throws. On success the maps are stored per
        /// memory address, TIFFs are saved, and the measurement is left open for a following Run.
        /// </summary>
        private bool StopCalib(bool errorStopFlg = false, Exception? errorEx = null, bool disconnectFlg = false)
        {
            bool result = false;
            bool complete = false;

            if (errorStopFlg && errorEx != null)
            {
                Logger.Instance.Error(errorEx.ToString());
                Measurement?.Error(errorEx.Message);
            }

            // The target is Calibrated. The branches below cancel and restart toward Connected
            // where needed before the single CompleteTransition.
            StateManager.StartTransition(AppState.Calibrated);
            try
            {
                result = daqControlModel.StopCalib(errorStopFlg);
                if (result)
                {
                    int eventCount, malformedPacketCount;
                    // Only the bool is used here. An error stop always counts as incomplete,
                    // whatever the event count says.
                    complete = daqControlModel.IsCompleteCalibration(out eventCount, out malformedPacketCount);

                    if (errorStopFlg && errorEx != null)
                    {
                        complete = false;
                    }

                    //キャリブレーションデータを計算し、保存
                    if (complete)
                    {
                        // One Calibration object holds the results for every memory address, so
                        // the save loop below can read them by index.
                        Calibration calib = new Calibration();

                        //データ計算
                        try
                        {
                            // For each address the pedestal is computed before the noise from the
                            // same events. CalcBadPixelMap is called last and is given only the
                            // index. The results are stored in daqControlModel with state
                            // Calibrated.
                            for (int i = 0; i < Params.MemoryAddressCount; i++)
                            {
                                List<ushort[]> events = daqControlModel.GetCalibEventBuffer(i);
                                calib.CalcPedestal(events, i);
                                calib.CalcNoise(events, i);
                                calib.CalcBadPixelMap(i);

                                double[] ped = calib.GetPedestal(i);
                                double[] noise = calib.GetInputNoise(i);
                                double[] badpix = calib.GetBadPixelMap(i);
                                daqControlModel.SetPedestal(ped, CalibrationState.Calibrated, i);
                                daqControlModel.SetInputNoise(noise, i);
                                daqControlModel.SetBadPixelMap(badpix, CalibrationState.Calibrated, i);
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failed calculation redirects the pending transition to Connected
                            // and clears both flags, so the finally block closes the measurement.
                            StateManager.CancelTransition();
                            StateManager.StartTransition(AppState.Connected);
                            string errorMessage = "Calibrate Error Stopped. :" + ex.Message;
                            Logger.Instance.Error(errorMessage);
                            Logger.Instance.Error(ex.ToString());
                            Measurement?.Error(errorMessage);
                            Utils.ShowErrorMessage(errorMessage);
                            complete = false;
                            result = false;
                        }

                        //ファイル保存
                        try
                        {
                            // Writes one pedestal TIFF and one bad-pixel TIFF per address into the
                            // measurement directory. A save error is logged and shown but does not
                            // change the result.
                            for (int i = 0; i < Params.MemoryAddressCount; i++)
                            {
                                string ped = Utils.CreateSuffixFileName("ped{0}.tif", i);
                                string bad = Utils.CreateSuffixFileName("bad{0}.tif", i);
                                calib.SavePedestalTiff(daqControlModel.Measurement.FilePath(ped), i);
                                calib.SaveBadPixelMapTiff(daqControlModel.Measurement.FilePath(bad), i);
                            }
                        }
                        catch (Exception ex)
                        {
                            string errorMessage = "Calibrate data save error. :" + ex.Message;
                            Logger.Instance.Error(errorMessage);
                            Logger.Instance.Error(ex.ToString());
                            Measurement?.Error(errorMessage);
                            Utils.ShowErrorMessage(errorMessage);
                        }
                    }
                    else
                    {
                        // An incomplete calibration ends in Connected. OnStateTransitionCompleted
                        // logs this as "Calibration stopped by user".
                        StateManager.CancelTransition();
                        StateManager.StartTransition(AppState.Connected);
                    }
                    // The TCP summary is written before the transition completes, while the
                    // measurement is still open.
                    PrintTcpSummary();
                    StateManager.CompleteTransition();
                }
                else
                {
                    // When daqControlModel.StopCalib returns false, the state goes to Connected at
                    // once, and any triggering error is logged and shown here as well.
                    StateManager.CancelTransition();
                    StateManager.StartTransition(AppState.Connected);
                    StateManager.CompleteTransition();
                    if (errorStopFlg && errorEx != null)
                    {
                        Logger.Instance.Error(errorEx.ToString());
                        Measurement?.Error(errorEx.Message);
                        Utils.ShowErrorMessage(errorEx.Message);
                    }
                }
                return result;
            }
            catch (Exception ex)
            {
                string errorMessage = "Stop Error: " + ex.Message;
                Logger.Instance.Error(errorMessage);
                Logger.Instance.Error(ex.ToString());
                Measurement?.Error(errorMessage);
                Utils.ShowErrorMessage(errorMessage);
                // Leaves the state in Connected whatever step threw: any pending transition is
                // cancelled, then a new one is completed if needed.
                if (StateManager.IsTransitioning) { StateManager.CancelTransition(); }
                if (StateManager.CurrentState != AppState.Connected)
                {
                    StateManager.StartTransition(AppState.Connected);
                    StateManager.CompleteTransition();
                }
                return false;
            }
            finally
            {
                // The measurement stays open only when the stop and the calibration both
                // succeeded, so a following Run writes to the same measurement.
                if (!result || !complete)
                {
                    daqControlModel.CloseMeasurement();
                }
                // The raw calibration events are released in every case. Only the computed maps
                // remain in daqControlModel.
                daqControlModel.ClearCalbEventBuffer();
                System.GC.Collect();
                if (errorStopFlg && errorEx != null)
                {
                    Utils.ShowErrorMessage(errorEx.Message);  // 元のErrorメッセージを最後に表示
                }
                if (disconnectFlg)
                {
                    StateManager.StartTransition(AppState.Disconnected);
                    StateManager.CompleteTransition();
                }
            }
        }

        /// <summary>
        /// Leaves Calibrated without a run and closes the measurement kept open by calibration or
        /// by LoadCalibrationData.
        /// </summary>
        private bool StopCalibrated()
        {
            StateManager.StartTransition(AppState.Connected);
            try
            {
                daqControlModel.StopCalibrated();
                StateManager.CompleteTransition();

                return true;
            }
            catch (Exception ex)
            {
                string errorMessage = "Stop Error: " + ex.Message;
                Logger.Instance.Error(errorMessage);
                Logger.Instance.Error(ex.ToString());
                Measurement?.Error(errorMessage);
                Utils.ShowErrorMessage(errorMessage);
                if (StateManager.IsTransitioning) { StateManager.CancelTransition(); }
                if (StateManager.CurrentState != AppState.Connected)
                {
                    StateManager.StartTransition(AppState.Connected);
                    StateManager.CompleteTransition();
                }
                return false;
            }
            finally
            {
                // Runs even when the stop threw and the state was forced to Connected, so the
                // measurement is never left open here.
                daqControlModel.CloseMeasurement();

            }
        }

        /// <summary>
        /// Completes Running → Pausing only when daqControlModel.Pause returns true. The handler
        /// then logs "Run paused".
        /// </summary>
        public bool Pause()
        {
            StateManager.StartTransition(AppState.Pausing);
            try
            {
                var result = daqControlModel.Pause();

                if (result)
                {
                    StateManager.CompleteTransition();
                }
                else
                {
                    StateManager.CancelTransition();
                }

                return result;
            }
            catch (Exception ex)
            {
                string errorMessage = "Pause Error: " + ex.Message;
                Logger.Instance.Error(errorMessage);
                Logger.Instance.Error(ex.ToString());
                Measurement?.Error(errorMessage);
                Utils.ShowErrorMessage(errorMessage);
                StateManager.CancelTransition();
                return false;
            }
        }

        /// <summary>
        /// Reached only through Run while pausing. On success the handler logs "Run resumed".
        /// </summary>
        private bool Resume()
        {
            StateManager.StartTransition(AppState.Running);
            try
            {
                var result = daqControlModel.Resume();

                if (result)
                {
                    StateManager.CompleteTransition();
                }
                else
                {
                    StateManager.CancelTransition();
                }

                return result;
            }
            catch (Exception ex)
            {
                string errorMessage = "Resume Error: " + ex.Message;
                Logger.Instance.Error(errorMessage);
                Logger.Instance.Error(ex.ToString());
                Measurement?.Error(errorMessage);
                Utils.ShowErrorMessage(errorMessage);
                StateManager.CancelTransition();
                return false;
            }
        }

        /// <summary>
        /// Writes the measurement header — board version, connection, sub-board parameters and DAQ
        /// options — and then raises MeasurementInitialized for this class's subscribers.
        /// </summary>
        private void OnMeasurementInitialized(Measurement measurement)
        {
            // Both values are logged with a "0x" prefix as they are returned. They are not
            // formatted here.
            daqControlModel.GetSeabas3VersionIdentifier(out var fwVersion, out var identifierCode);

            Logger.Instance.Info("====================");
            Measurement!.Info($"Measurement initialized at {DateTime.Now:yyyy/MM/dd HH:mm:ss.fff}.", true);
            Measurement!.Info($"SEABAS3: IP={DaqSetting.IpAddress}, TCP={DaqSetting.TcpPort}, UDP={DaqSetting.UdpPort}", true);
            Measurement!.Info($"  Version: 0x{fwVersion}", true);
            Measurement!.Info($"  Identifier: 0x{identifierCode}", true);
            Measurement!.Info($"Sub board: {SubBoard.Name}", true);

            Measurement!.Info($"Prefix: {DaqSetting.Prefix}", true);
            Measurement!.Info($"Run ID: {Measurement.RunId}", true);
            Measurement!.Info($"{SubBoard.Name} Parameters", true);
            // Each GUI parameter names a property of the concrete sub-board setting. Its value is
            // read by reflection and logged under the parameter's label.
            var parameters = SubBoard.GuiParameters();
            foreach (var guiParameter in parameters)
            {
                // A parameter whose PropertyName does not exist on the setting type throws
                // ArgumentException and stops the header here.
                var property = SubBoardSetting.GetType().GetProperty(guiParameter.PropertyName) ?? throw new ArgumentException($"{guiParameter.PropertyName} not found");
                var value = property.GetValue(SubBoardSetting);
                Measurement!.Info($"  {guiParameter.Label}: {value}", true);
            }
            Measurement!.Info("DAQ Control Settings", true);
            Measurement!.Info($"  Prepared Pedestal Data: {DaqSetting.UsePedestalData}", true);
            if (DaqSetting.UsePedestalData)
            {
                Measurement!.Info($"    Path={DaqSetting.PedestalDataFilePath}", true);
            }
            Measurement!.Info($"  Prepared Bad Pixel Data: {DaqSetting.UseBadPixelMapData}", true);
            if (DaqSetting.UseBadPixelMapData)
            {
                Measurement!.Info($"    Path={DaqSetting.BadPixelMapDataFilePath}", true);
            }
            Measurement!.Info($"  Prepared Gain Map Data: {DaqSetting.UseGainMapData}", true);
            if (DaqSetting.UseGainMapData)
            {
                Measurement!.Info($"    Path={DaqSetting.GainMapDataFilePath}", true);
            }
            Measurement!.Info($"  Hit Counting: Lower ADU={DaqSetting.HitCountingLower}, Upper ADU={DaqSetting.HitCountingUpper}", true);
            Measurement!.Info($"  Output Directory: {DaqSetting.OutputDirectoryPath}", true);
            Measurement!.Info($"    Measurement Log Directory: {Measurement!.MeasDirectoryPath}", true);
            Measurement!.Info($"  Save Event Binary File: {DaqSetting.EnableSaveEventBinary}", true);
            Measurement!.Info($"  Save TCP Receive Binary File: {DaqSetting.EnableSaveTcpReceiveBinary}", true);
            Measurement!.Info($"  Save Sum File(TEXT, TIFF): {DaqSetting.EnableSaveSumFile}", true);
            Measurement!.Info($"  Online Output 2D Image: {DaqSetting.EnableLiveOutput2dImage}", true);
            if (DaqSetting.EnableLiveOutput2dImage)
            {
                Measurement!.Info($"    Save PNG: {DaqSetting.EnableSaveLivePng}", true);
                Measurement!.Info($"    Save TIFF: {DaqSetting.EnableSaveLiveTiff}", true);
                Measurement!.Info($"    Output Filepath: {DaqSetting.LiveOutputFilePath}", true);
            }
            // A multi-line comment starts on its own line under the label. A single-line comment
            // follows the label directly.
            var commentString = DaqSetting.LogCommentString.Trim() ?? "";
            if (commentString.Contains("\n"))
            {
                Measurement!.Info($"  Log Comment:{Environment.NewLine}{commentString}", true);
            }
            else
            {
                Measurement!.Info($"  Log Comment: {commentString}", true);
            }
            // Logs the internal clock mode when the interval trigger is on and the external
            // trigger mode otherwise, each through its enum Description.
            Measurement!.Info($"  Internal Trigger: {DaqSetting.EnableIntervalTrigger}", true);
            if (DaqSetting.EnableIntervalTrigger)
            {
                Measurement!.Info($"    Internal Clock Mode: {Utils.GetEnumDescription(DaqSetting.IntervalTriggerClockModeSelect)}", true);
            }
            else
            {
                Measurement!.Info($"    External Trigger Mode: {Utils.GetEnumDescription(DaqSetting.ExternalTriggerModeSelect)}", true);
            }
            // Raised last, so subscribers such as the visualizer run after the header has been
            // written.
            MeasurementInitialized?.Invoke(measurement);
        }

        /// <summary>
        /// Subscribers are notified before the closing lines are logged.
        /// </summary>
        private void OnMeasurementClosed(Measurement measurement)
        {
            MeasurementClosed?.Invoke(measurement);

            Measurement!.Info($"Measurement closed at {DateTime.Now:yyyy/MM/dd HH:mm:ss.fff}.", true);
            Logger.Instance.Info("====================");
        }

        /// <summary>
        /// Logs only for the listed previous/next pairs. Other pairs, such as Disconnected →
        /// Connected, complete silently. It writes through Measurement!, so each listed pair relies
        /// on a measurement being open when the transition completes.
        /// </summary>
        private void OnStateTransitionCompleted(StateManager stateManager, AppState prevState, AppState nextState)
        {
            if (prevState == AppState.Calibrating && nextState == AppState.Calibrated)
            {
                Measurement!.Info($"Calibration completed at {DateTime.Now:yyyy/MM/dd HH:mm:ss.fff}.", true);

                // The same event count is logged whether the calibration finished or was stopped.
                // The malformed packet count is not logged.
                daqControlModel.IsCompleteCalibration(out int eventCount, out int malformedPacketCount);
                Measurement!.Info($"  Event Count: {eventCount}", true);
            }
            else if (prevState == AppState.Calibrating && nextState == AppState.Connected)
            {
                Measurement!.Info($"Calibration stopped by user at {DateTime.Now:yyyy/MM/dd HH:mm:ss.fff}.", true);

                daqControlModel.IsCompleteCalibration(out int eventCount, out int malformedPacketCount);
                Measurement!.Info($"  Event Count: {eventCount}", true);
            }
            else if (prevState == AppState.Connected && nextState == AppState.Calibrated)
            {
                Measurement!.Info($"Load calibration data completed at {DateTime.Now:yyyy/MM/dd HH:mm:ss.fff}.", true);
            }
            else if ((prevState == AppState.Running || prevState == AppState.Pausing) && nextState == AppState.Connected)
            {
                // IsCompleteRun decides between "completed" and "stopped by user". Both messages
                // carry the event count.
                if (daqControlModel.IsCompleteRun(out int eventCount1, out int? malformedPacketCount1))
                {
                    Measurement!.Info($"Run completed at {DateTime.Now:yyyy/MM/dd HH:mm:ss.fff}.", true);
                    Measurement!.Info($"  Event Count: {eventCount1}", true);
                }
                else
                {
                    Measurement!.Info($"Run stopped by user at {DateTime.Now:yyyy/MM/dd HH:mm:ss.fff}.", true);
                    Measurement!.Info($"  Event Count: {eventCount1}", true);
                }
            }
            else if (prevState == AppState.Running && nextState == AppState.Pausing)
            {
                Measurement!.Info($"Run paused at {DateTime.Now:yyyy/MM/dd HH:mm:ss.fff}.", true);
            }
            else if (prevState == AppState.Pausing && nextState == AppState.Running)
            {
                Measurement!.Info($"Run resumed at {DateTime.Now:yyyy/MM/dd HH:mm:ss.fff}.", true);
            }
        }

        /// <summary>
        /// The checks run in order, so any cancelled transition toward Connected is logged as
        /// "Connect canceled", including a cancelled stop. The two Calibrated cases are told apart
        /// by the previous state.
        /// </summary>
        private void OnStateTransitionCanceled(StateManager stateManager, AppState prevState, AppState nextState)
        {
            if (nextState == AppState.Disconnected)
            {
                Logger.Instance.Warning($"Disconnect canceled at {DateTime.Now:yyyy/MM/dd HH:mm:ss.fff}.");
            }
            else if (nextState == AppState.Connected)
            {
                Logger.Instance.Warning($"Connect canceled at {DateTime.Now:yyyy/MM/dd HH:mm:ss.fff}.");
            }
            else if (nextState == AppState.Calibrating)
            {
                Logger.Instance.Warning($"Calibration canceled at {DateTime.Now:yyyy/MM/dd HH:mm:ss.fff}.");
            }
            else if (prevState == AppState.Connected && nextState == AppState.Calibrated)
            {
                Logger.Instance.Warning($"Load Calibration Data canceled at {DateTime.Now:yyyy/MM/dd HH:mm:ss.fff}.");
            }
            else if (prevState == AppState.Calibrating && nextState == AppState.Calibrated)
            {
                Logger.Instance.Warning($"Calibration completion canceled at {DateTime.Now:yyyy/MM/dd HH:mm:ss.fff}.");
            }
            else if (nextState == AppState.Running)
            {
                Logger.Instance.Warning($"Run canceled at {DateTime.Now:yyyy/MM/dd HH:mm:ss.fff}.");
            }
            else if (nextState == AppState.Pausing)
            {
                Logger.Instance.Warning($"Pause canceled at {DateTime.Now:yyyy/MM/dd HH:mm:ss.fff}.");
            }
        }

        /// <summary>
        /// Reads and deserializes config.json. A missing file is created from new AppConfigRoot()
        /// defaults and those defaults are returned. Every failure is rethrown as a plain Exception
        /// that keeps the original as inner.
        /// </summary>
        private static AppConfigRoot LoadAppConfig(string path)
        {
            //JSONデータのデシリアライズ
            if (File.Exists(path))
            {
                try
                {
                    var jsonFileData = File.ReadAllText(path);
                    var settingData = JsonSerializer.Deserialize<AppConfigRoot>(jsonFileData);
                    // A JSON body of null deserializes to null, and this throw reports it as a
                    // deserialization error.
                    if (settingData != null)
                    {
                        return settingData;
                    }
                    else
                    {
                        throw new Exception("confg.json JSON Deserialize Error: " + path);
                    }
                }
                catch (JsonException ex)
                {
                    throw new Exception("confg.json JSON Serialize Error:" + ex.Message, ex);
                }
                catch (IOException ex)
                {
                    throw new Exception("confg.json File Read Error:" + ex.Message, ex);
                }
                catch (Exception ex)
                {
                    throw new Exception("config.json Unexcepted Error:" + ex.Message, ex);
                }
            }
            //ファイルが無い場合は生成
            else
            {
                // The default object is written out before being returned, so the next start reads
                // the same values from disk.
                try
                {
                    var settings = new AppConfigRoot();

                    Save(path, settings);
                    return settings;
                }
                catch (Exception ex)
                {
                    throw new Exception("Initial Config file save Error:" + ex.Message, ex);
                }
            }
        }

        /// <summary>
        /// Parses the file into a JsonDocument, so the SubBoardSetting section can be deserialized
        /// with the runtime type from the DLL. The other two sections use their fixed types. A
        /// missing file gives null with a warning, and a missing section or bad JSON is wrapped and
        /// rethrown.
        /// </summary>
        public AppSettingRoot? LoadAppSetting(string path, Type subBoardSettingType)
        {
            //JSONファイルを読み込んでデシリアライズ
            if (!File.Exists(path))
            {
                Logger.Instance.Warning("File Not Found: " + path);
                return null;
            }
            try
            {
                //JSONファイルを解析してドキュメント型を取得
                using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path));

                //ドキュメント型からAppSetting部分を抽出
                var root = doc.RootElement;
                var appSetting = root.GetProperty("AppSetting");

                // Reading the raw text of this section and deserializing it with
                // subBoardSettingType yields the board's concrete setting class. The interface
                // type alone would give no class to create.
                ISubBoardSetting? subBoardSetting = (ISubBoardSetting?)JsonSerializer.Deserialize(appSetting.GetProperty("SubBoardSetting").GetRawText(), subBoardSettingType);

                // The root is rebuilt from the three sections only. Any other property in the file
                // is ignored.
                var v = new AppSetting
                {
                    VisualizationSetting = JsonSerializer.Deserialize<VisualizationSetting>(appSetting.GetProperty("VisualizationSetting")),
                    DaqSetting = JsonSerializer.Deserialize<DaqSetting>(appSetting.GetProperty("DaqSetting")),
                    SubBoardSetting = subBoardSetting
                };

                var settings = new AppSettingRoot()
                {
                    AppSetting = v,
                };

                return settings;

            }
            catch (Exception ex)
            {
                throw new Exception("setting file load Error: " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Starts from new AppSettingRoot() defaults plus a new instance of the sub-board setting
        /// type, which needs a parameterless constructor. With a board of 128 columns, every column
        /// ROI maximum becomes 127, so the ROI maxima cover the full sensor.
        /// </summary>
        public AppSettingRoot CreateDefaultAppSetting(Type subBoardSettingType, ISubBoradInterface? subBorad = null, AppConfig? config = null)
        {
            //デフォルトの各設定を読み込み
            var appSettingRoot = new AppSettingRoot();
            object? subBoardSettingObject = Activator.CreateInstance(subBoardSettingType);
            appSettingRoot.AppSetting.SubBoardSetting = (ISubBoardSetting?)subBoardSettingObject;

            //ビューワのROI、ヒストグラムレンジのデフォルト値を代入
            if (subBorad != null)
            {
                int defaultRoiX = subBorad.ColumnPixelCount - 1;
                int defaultRoiY = subBorad.RowPixelCount - 1;
                appSettingRoot.AppSetting.VisualizationSetting.ImageRoiCaMax = defaultRoiX;
                appSettingRoot.AppSetting.VisualizationSetting.SumImageRoiCaMax = defaultRoiX;
                appSettingRoot.AppSetting.VisualizationSetting.HistogramRoiCaMax = defaultRoiX;
                appSettingRoot.AppSetting.VisualizationSetting.ProjectionRoiCaMax = defaultRoiX;
                appSettingRoot.AppSetting.VisualizationSetting.ImageRoiRaMax = defaultRoiY;
                appSettingRoot.AppSetting.VisualizationSetting.SumImageRoiRaMax = defaultRoiY;
                appSettingRoot.AppSetting.VisualizationSetting.HistogramRoiRaMax = defaultRoiY;
                appSettingRoot.AppSetting.VisualizationSetting.ProjectionRoiRaMax = defaultRoiY;
            }
            if (config != null)
            {
                appSettingRoot.AppSetting.VisualizationSetting.HistogramRangeAduMax = config.HistArrayMaxValue;
                // A negative minimum is clamped: HistArrayMinValue -100 gives 0, while 50 stays
                // 50.
                appSettingRoot.AppSetting.VisualizationSetting.HistogramRangeAduMin = config.HistArrayMinValue > 0 ? config.HistArrayMinValue : 0;
            }
            return appSettingRoot;
        }

        /// <summary>
        /// Serializes with indentation and overwrites the file. Exceptions reach the caller.
        /// </summary>
        private static void Save<T>(string path, T settings)
        {
            //オブジェクトをJSON化してファイル保存
            var json = JsonSerializer.Serialize(settings, new JsonSerializerOptions { WriteIndented = true });
            File.WriteAllText(path, json);
        }

        /// <summary>
        /// Writes the same three-section shape that LoadAppSetting reads. Errors are logged and not
        /// rethrown, so a failed save leaves the old file and the caller is not told.
        /// </summary>
        public void SaveAppSetting(string path, AppSettingRoot appSettingRoot, Type subBoardSettingType)
        {
            //クラスの構造やプロパティJSON文字列化してファイル保存
            try
            {
                // Serializing with the runtime type writes every property of the concrete
                // sub-board setting, not only the members declared on ISubBoardSetting.
                var subBoardRaw = JsonSerializer.SerializeToElement(appSettingRoot.AppSetting.SubBoardSetting, subBoardSettingType);
                // The anonymous object produces the property names AppSetting,
                // VisualizationSetting, DaqSetting and SubBoardSetting that LoadAppSetting looks
                // up by name.
                var jsonRoot = new { AppSetting = new { appSettingRoot.AppSetting.VisualizationSetting, appSettingRoot.AppSetting.DaqSetting, SubBoardSetting = subBoardRaw } };

                var createdJson = JsonSerializer.Serialize(jsonRoot, new JsonSerializerOptions { WriteIndented = true });
                File.WriteAllText(path, createdJson);
            }
            catch (Exception ex)
            {
                Logger.Instance.Error("Save Error: " + ex.Message);
                Logger.Instance.Error(ex.ToString());
            }

        }

        /// <summary>
        /// The in-memory DLL name changes before the write, so it stays changed even if saving
        /// throws. It takes effect at the next start, when the constructor loads the sub-board.
        /// Example: "SEMTEG2" becomes "SEMTEG2.dll".
        /// </summary>
        public void UpdateConfigJsonDllName(string subboardName)
        {
            //データのファイルパス
            string configFilePath = Utils.InstallDirFilePath("config.json");

            //DLL名の更新
            AppConfig.SubBoardDllName = subboardName + ".dll";

            try
            {
                //jsonファイルの更新
                Save(configFilePath, AppConfigRoot);
            }
            catch (Exception ex)
            {
                throw new Exception("Config file update Error:" + ex.Message, ex);
            }
        }

        /// <summary>
        /// The file must exist, but only its name selects the class. Both classes are instantiated
        /// directly from referenced code, and any other name throws.
        /// </summary>
        static ISubBoradInterface LoadSubBoardDll(string dllPath)
        {
            if (!File.Exists(dllPath))
            {
                throw new FileNotFoundException("Subboard DLL file is not found. " + dllPath);
            }

            var name = Path.GetFileName(dllPath);

            if (name == "INTPIX4NUHT.dll")
            {
                return new INTPIX4NUHT.INTPIX4NUHT();
            }
            if (name == "SEMTEG2.dll")
            {
                return new SEMTEG2.SEMTEG2();
            }

            throw new Exception("No class:" + name + " was found.");
        }

        public string GetSubBoardName()
        {
            return SubBoard.Name;
        }

        public string GetOutputDirectory()
        {
            return DaqSetting.OutputDirectoryPath;
        }

        /// <summary>
        /// Conversion from pulse height (ADU) to visualization value.
        /// </summary>
        public void CalcVisualizationData()
        {
            // Converts the current single-event pulse heights held by the visualizer into display
            // values.
            visualizerModel.ConvertVizualizationValue();
        }

        /// <summary>
        /// Conversion from sum pulse height (ADU) to visualization value for 2d viewer.
        /// </summary>
        public void CalcVisualization2DSumData()
        {
            // The sum count and common-mode sums go with the buffers, also while running or paused.
            visualizerModel.SetSumCount(daqControlModel.GetSumCount());
            visualizerModel.SetSumCms(daqControlModel.GetSumCms());
            visualizerModel.SetSumCmsThreshold(daqControlModel.GetSumCmsThreshold());
            visualizerModel.ConvertVizualization2DSumValue();
        }

        /// <summary>
        /// Return a blank bitmap of the given size.
        /// </summary>
        public Bitmap GetBlankImage(int width, int height)
        {
            return visualizerModel.CreateBlankImage(width, height);
        }

        /// <summary>
        /// Create 2d viewer bitmap from visualization value.
        /// </summary>
        public void Create2DImage()
        {
            // The column ROI bounds go in the first pair of arguments and the row bounds in the
            // second. With ImageAutoRange set, the range is passed as 0 and 0.
            var vs = visualizerModel.GetVisualizationSetting();
            int ymax = vs.ImageRoiCaMax;
            int ymin = vs.ImageRoiCaMin;
            int xmax = vs.ImageRoiRaMax;
            int xmin = vs.ImageRoiRaMin;
            int rmax = vs.ImageAutoRange ? 0 : vs.ImageRangeMax;
            int rmin = vs.ImageAutoRange ? 0 : vs.ImageRangeMin;
            bool usecolor = vs.ColorGraySelect == ColorOrGray.color;

            // One bitmap per memory address, plus one combined bitmap when the memory-address mode
            // is on.
            for (int i = 0; i < Params.MemoryAddressCount; i++)
            {
                visualizerModel.Create2DBitmapImage(ymax, ymin, xmax, xmin, rmax, rmin, i, usecolor);
            }

            if (Params.EnableMemoryAddress)
            {
                visualizerModel.Create2DBitmapImageMASum(ymax, ymin, xmax, xmin, rmax, rmin, usecolor);
            }
        }

        /// <summary>
        /// Return 2d viewer bitmap from visualization value.
        /// </summary>
        public Bitmap Get2DImage(int memoryAddress)
        {
            var bmp = visualizerModel.GetCurrent2dBitmap(memoryAddress);

            return bmp;
        }

        public Bitmap Get2DImageMASum()
        {
            var bmp = visualizerModel.GetCurrent2dBitmapMASum();

            return bmp;
        }

        /// <summary>
        /// Conversion from sum pulse height (ADU) to visualization value for 2d viewer 
        /// and create 2d viewer bitmap from visualization value.
        /// </summary>
        public void Create2DSumImage()
        {
            // Same argument layout as Create2DImage, but with the sum-image ROI and range. It does
            // not convert values first; SaveCurrentImages calls CalcVisualization2DSumData before
            // it.
            var vs = visualizerModel.GetVisualizationSetting();
            int ymax = vs.SumImageRoiCaMax;
            int ymin = vs.SumImageRoiCaMin;
            int xmax = vs.SumImageRoiRaMax;
            int xmin = vs.SumImageRoiRaMin;
            int rmax = vs.SumImageAutoRange ? 0 : vs.SumImageRangeMax;
            int rmin = vs.SumImageAutoRange ? 0 : vs.SumImageRangeMin;
            bool usecolor = vs.ColorGraySelect == ColorOrGray.color;

            for (int i = 0; i < Params.MemoryAddressCount; i++)
            {
                visualizerModel.Create2DSumBitmapImage(ymax, ymin, xmax, xmin, rmax, rmin, i, usecolor);
            }

            if (Params.EnableMemoryAddress)
            {
                visualizerModel.Create2DSumBitmapImageMASum(ymax, ymin, xmax, xmin, rmax, rmin, usecolor);
            }
        }

        /// <summary>
        /// Return 2d viewer bitmap (sum image) from visualization value.
        /// </summary>
        public Bitmap Get2DSumImage(int memoryAddress)
        {
            var bmp = visualizerModel.GetCurrent2dSumBitmap(memoryAddress);

            return bmp;
        }

        public Bitmap Get2DSumImageMASum()
        {
            var bmp = visualizerModel.GetCurrent2dSumBitmapMASum();

            return bmp;
        }

        /// <summary>
        /// Create 1d histogram bitmap from pulse height.
        /// </summary>
        /// <param name="width"></param>
        /// <param name="height"></param>
        public void Create1dHistogramImage(int width, int height)
        {
            // The ADU range always comes from the setting. The count range is 0 and 0 under auto
            // range. The histogram ROI uses column bounds for xmax/xmin and row bounds for
            // ymax2/ymin2.
            var vs = visualizerModel.GetVisualizationSetting();
            int ADUmax = vs.HistogramRangeAduMax;
            int ADUmin = vs.HistogramRangeAduMin;
            int ymax = vs.HistogramCountAutoRange ? 0 : vs.HistogramRangeCountMax;
            int ymin = vs.HistogramCountAutoRange ? 0 : vs.HistogramRangeCountMin;
            bool lnscale = vs.EnableHistogramLogY;
            // The array minimum comes from config.json, not from the visualization setting,
            // matching Create1dHistogram.
            int histmin = AppConfig.HistArrayMinValue;
            int hbinwidth = vs.HistogramBinWidth;
            int xmax = vs.HistogramRoiCaMax;
            int xmin = vs.HistogramRoiCaMin;
            int ymax2 = vs.HistogramRoiRaMax;
            int ymin2 = vs.HistogramRoiRaMin;

            for (int i = 0; i < Params.MemoryAddressCount; i++)
            {
                visualizerModel.DrawHistogram(ADUmax, ADUmin, ymax, ymin, width, height, histmin, hbinwidth, lnscale,
                                            "ADU Value", "Count", i, xmax, xmin, ymax2, ymin2);
            }

            //時系列で見たときの基本的なヒストグラム
            if (Params.EnableMemoryAddress)
            {
                visualizerModel.DrawHistogramMASum(ADUmax, ADUmin, ymax, ymin, width, height, histmin, hbinwidth, lnscale,
                                            "ADU Value", "Count", xmax, xmin, ymax2, ymin2);
            }
        }

        /// <summary>
        /// Return 1d histogram bitmap from pulse height.
        /// </summary>
        public Bitmap Get1dHistogramImage(int memoeryAddress)
        {
            // Returns the bitmap drawn by the last Create1dHistogramImage call for that address.
            var bmp = visualizerModel.GetCurrent1dHistBitmap(memoeryAddress);

            return bmp;
        }

        public Bitmap Get1dHistogramImageMASum()
        {
            var bmp = visualizerModel.GetCurrent1dHistBitmapMASum();

            return bmp;
        }

        public void CreateProjXImage(int width, int height)
        {
            // The column ROI is passed twice: as the axis range pair and as the ROI column pair.
            // The row ROI is passed once. The value range is 0 and 0 under auto range.
            var vs = visualizerModel.GetVisualizationSetting();
            int ymax = vs.ProjectionRoiCaMax;
            int ymin = vs.ProjectionRoiCaMin;
            int xmax1 = vs.ProjectionXAutoRange ? 0 : vs.ProjectionXRangeMax;
            int xmin1 = vs.ProjectionXAutoRange ? 0 : vs.ProjectionXRangeMin;
            int xmax = vs.ProjectionRoiCaMax;
            int xmin = vs.ProjectionRoiCaMin;
            int ymax2 = vs.ProjectionRoiRaMax;
            int ymin2 = vs.ProjectionRoiRaMin;

            //すべてのプロジェクション
            for (int i = 0; i < Params.MemoryAddressCount; i++)
            {
                visualizerModel.DrawProjectionX(ymax, ymin, xmax1, xmin1, width, height,
                                            "Column", "Column Stacked Value", i, xmax, xmin, ymax2, ymin2);
            }

            //時系列でみたときの基本的なプロジェクション
            if (Params.EnableMemoryAddress)
            {
                visualizerModel.DrawProjectionXMASum(ymax, ymin, xmax1, xmin1, width, height,
                                            "Column", "Column Stacked Value", xmax, xmin, ymax2, ymin2);
            }
        }

        public Bitmap GetProjXImage(int memoryAddress)
        {
            var bmp = visualizerModel.GetCurrentProjXBitmap(memoryAddress);

            return bmp;
        }

        public Bitmap GetProjXImageMASum()
        {
            var bmp = visualizerModel.GetCurrentProjXBitmapMASum();

            return bmp;
        }

        public void CreateProjYImage(int width, int height)
        {
            // Mirror of the X projection: the axis range pair uses the row ROI, and the full
            // column and row ROI follow as separate arguments.
            var vs = visualizerModel.GetVisualizationSetting();
            int ymax = vs.ProjectionRoiRaMax;
            int ymin = vs.ProjectionRoiRaMin;
            int xmax1 = vs.ProjectionYAutoRange ? 0 : vs.ProjectionYRangeMax;
            int xmin1 = vs.ProjectionYAutoRange ? 0 : vs.ProjectionYRangeMin;
            int xmax = vs.ProjectionRoiCaMax;
            int xmin = vs.ProjectionRoiCaMin;
            int ymax2 = vs.ProjectionRoiRaMax;
            int ymin2 = vs.ProjectionRoiRaMin;

            //すべてのプロジェクション
            for (int i = 0; i < Params.MemoryAddressCount; i++)
            {
                visualizerModel.DrawProjectionY(ymax, ymin, xmax1, xmin1, width, height,
                                            "Row", "Row Stacked Value", i, xmax, xmin, ymax2, ymin2);
            }

            //時系列で見たときの基本的なプロジェクション
            if (Params.EnableMemoryAddress)
            {
                visualizerModel.DrawProjectionYMASum(ymax, ymin, xmax1, xmin1, width, height,
                                            "Row", "Row Stacked Value", xmax, xmin, ymax2, ymin2);
            }
        }

        public Bitmap GetProjYImage(int memoryAddress)
        {
            var bmp = visualizerModel.GetCurrentProjYBitmap(memoryAddress);

            return bmp;
        }

        public Bitmap GetProjYImageMASum()
        {
            var bmp = visualizerModel.GetCurrentProjYBitmapMASum();

            return bmp;
        }

        /// <summary>
        /// Create memory address graph image
        /// </summary>
        public void CreateMemoryAddressGraphImage(int width, int height)
        {
            // Draws one graph for a single pixel, chosen by the column and row address in the
            // setting, across all memory addresses. There is no per-address loop.
            var vs = visualizerModel.GetVisualizationSetting();
            int ymax = vs.MemoryAddressGraphAutoRange ? 0 : vs.MemoryAddressGraphRangeMax;
            int ymin = vs.MemoryAddressGraphAutoRange ? 0 : vs.MemoryAddressGraphRangeMin;
            int x = vs.MemoryAddressGraphColumnAddress;
            int y = vs.MemoryAddressGraphRowAddress;

            visualizerModel.DrawMemoryAddressGraph(ymax, ymin, width, height,
                                        "Memory Address", "ADU Value", x, y);
        }

        /// <summary>
        /// Get memory address graph image
        /// </summary>
        public Bitmap GetMemoryAddressGraphImage()
        {
            return visualizerModel.GetCurrentMemoryAddressGraphBitmap();
        }

        /// <summary>
        /// Create sequential 2d image
        /// </summary>
        public void CreateSequential2dImage()
        {
            // Uses the same column/row ROI as the 2D viewer.
            var vs = visualizerModel.GetVisualizationSetting();
            int ymax = vs.ImageRoiCaMax;
            int ymin = vs.ImageRoiCaMin;
            int xmax = vs.ImageRoiRaMax;
            int xmin = vs.ImageRoiRaMin;
            visualizerModel.CreateSequential2DBitmapImage(ymax, ymin, xmax, xmin);
        }

        /// <summary>
        /// Get sequential 2d image
        /// </summary>
        public Bitmap GetSequential2dImage()
        {
            return visualizerModel.GetCurrentSequential2dImageBitmap();
        }



        public void Create1dHistogram()
        {
            // The array's data range comes from config.json, while the ROI and bin width come from
            // the visualization setting.
            var vs = visualizerModel.GetVisualizationSetting();
            int xmax = vs.HistogramRoiCaMax;
            int xmin = vs.HistogramRoiCaMin;
            int ymax = vs.HistogramRoiRaMax;
            int ymin = vs.HistogramRoiRaMin;
            int binw = vs.HistogramBinWidth;
            int datamax = AppConfig.HistArrayMaxValue;
            int datamin = AppConfig.HistArrayMinValue;

            for (int i = 0; i < Params.MemoryAddressCount; i++)
            {
                visualizerModel.Create1DHistogramArray(xmax, xmin, ymax, ymin, datamax, datamin, binw, i);
            }

            //時系列でたたき出す
            if (Params.EnableMemoryAddress)
            {
                visualizerModel.Create1DHistogramArrayMASum(xmax, xmin, ymax, ymin, datamax, datamin, binw);
            }
        }

        public int[] Get1dHistogram(int memoryAddress)
        {
            // Returns the array built by the last Create1dHistogram call for that address.
            var array = visualizerModel.Get1dHistogramArray(memoryAddress);

            return array;
        }

        public int Get1dHistogramAduMax()
        {
            // These getters read the setting object last given to visualizerModel, not
            // AppSettingRoot directly.
            var value = visualizerModel.GetVisualizationSetting().HistogramRangeAduMax;
            return value;
        }

        public int Get1dHistogramAduMin()
        {
            var value = visualizerModel.GetVisualizationSetting().HistogramRangeAduMin;
            return value;
        }

        public int Get1dHistogramCountMax()
        {
            var value = visualizerModel.GetVisualizationSetting().HistogramRangeCountMax;
            return value;
        }

        public int Get1dHistogramCountMin()
        {
            var value = visualizerModel.GetVisualizationSetting().HistogramRangeCountMin;
            return value;
        }

        public bool Get1dHistogramEnableLogY()
        {
            var value = visualizerModel.GetVisualizationSetting().EnableHistogramLogY;
            return value;
        }

        public bool GetEnable2dImage()
        {
            var value = visualizerModel.GetVisualizationSetting().Enable2DViewer;
            return value;
        }

        public bool GetEnable2dSumImage()
        {
            var value = visualizerModel.GetVisualizationSetting().Enable2DSumViewer;
            return value;
        }

        public bool GetEnable1dHistogram()
        {
            var value = visualizerModel.GetVisualizationSetting().Enable1DHistogram;
            return value;
        }

        public bool GetEnableProjection()
        {
            var value = visualizerModel.GetVisualizationSetting().EnableProjection;
            return value;
        }

        public bool GetEnableMemoryAddressGraph()
        {
            var value = visualizerModel.GetVisualizationSetting().EnableMemoryAddressGraph;
            return value;
        }

        public bool GetEnableSequential2dImage()
        {
            var value = visualizerModel.GetVisualizationSetting().EnableSequential2DImage;
            return value;
        }

        public int GetRenewInterval()
        {
            // Unlike the neighbouring getters, reads this model's own VisualizationSetting rather
            // than the one held by visualizerModel.
            var value = VisualizationSetting.RenewInterval;
            return value;
        }

        public int GetAduThreshold()
        {
            var value = visualizerModel.GetVisualizationSetting().AduThresholdValue;
            return value;
        }

        public bool GetUnlimitedEvent()
        {
            // Reads the DAQ setting directly. True means a run has no event limit.
            var value = DaqSetting.EnableUnlimitetEvents;
            return value;
        }

        public void CreateProjX()
        {
            // Projection arrays use column bounds for x and row bounds for y, one array per memory
            // address plus the combined one.
            var vs = visualizerModel.GetVisualizationSetting();
            int xmax = vs.ProjectionRoiCaMax;
            int xmin = vs.ProjectionRoiCaMin;
            int ymax = vs.ProjectionRoiRaMax;
            int ymin = vs.ProjectionRoiRaMin;

            for (int i = 0; i < Params.MemoryAddressCount; i++)
            {
                visualizerModel.CreateProjXArray(xmax, xmin, ymax, ymin, i);
            }
            if (Params.EnableMemoryAddress)
            {
                visualizerModel.CreateProjXArrayMASum(xmax, xmin, ymax, ymin);
            }
        }

        public double[] GetProjX(int memoryAddress)
        {
            var array = visualizerModel.GetProjXArray(memoryAddress);

            return array;
        }

        public void CreateProjY()
        {
            var vs = visualizerModel.GetVisualizationSetting();
            int xmax = vs.ProjectionRoiCaMax;
            int xmin = vs.ProjectionRoiCaMin;
            int ymax = vs.ProjectionRoiRaMax;
            int ymin = vs.ProjectionRoiRaMin;

            for (int i = 0; i < Params.MemoryAddressCount; i++)
            {
                visualizerModel.CreateProjYArray(xmax, xmin, ymax, ymin, i);
            }

            if (Params.EnableMemoryAddress)
            {
                visualizerModel.CreateProjYArrayMASum(xmax, xmin, ymax, ymin);
            }
        }

        public double[] GetProjY(int memoryAddress)
        {
            var array = visualizerModel.GetProjYArray(memoryAddress);
            return array;
        }

        public void CreateMemoryAddressGraph()
        {
            // Builds the per-address value series for the single pixel chosen in the setting.
            var vs = visualizerModel.GetVisualizationSetting();
            int x = vs.MemoryAddressGraphColumnAddress;
            int y = vs.MemoryAddressGraphRowAddress;

            visualizerModel.CreateMemoryAddressGraphArray(x, y);
        }

        public double[] GetMemoryAddressGraph()
        {
            var array = visualizerModel.GetCurrentMemoryAddressGraphArray();
            return array;
        }

        /// <summary>
        /// Writes the currently visible views to files named from basePath, one set per memory
        /// address plus combined "Sum" files. It asks before overwriting. It returns false only
        /// when the user declines; a failed save is reported in a dialog and still returns true.
        /// </summary>
        public bool SaveCurrentImages(string basePath)
        {
            var vs = visualizerModel.GetVisualizationSetting();
            bool enable2d = vs.Enable2DViewer;
            bool enable2dsum = vs.Enable2DSumViewer;
            bool enable1dhist = vs.Enable1DHistogram;
            bool enableProjection = vs.EnableProjection;
            bool enableMemoryAddressGraph = vs.EnableMemoryAddressGraph;
            bool enableSequential2d = vs.EnableSequential2DImage;

            // Calibration画像保存無効
            if (StateManager.CurrentState == AppState.Calibrated || StateManager.CurrentState == AppState.Calibrating)
            {
                // The sum views are not saved during calibration states.
                enable2dsum = false;
            }

            if (enable2dsum)
            {
                // The sum data is refreshed before saving. An ArgumentException while doing so
                // drops only the sum files; any other exception propagates.
                try
                {
                    CalcVisualization2DSumData();
                    Create2DSumImage();
                }
                catch (ArgumentException) { enable2dsum = false; }
                catch (Exception) { throw; }
            }

            // Each target records the file path, its memory address, the save delegate, and the
            // format and type labels used to group the overwrite prompt.
            var fileSaveTargets = new List<(string path, int memoryAddress, Action<string, int> saveAction, string format, string type)>();
            string typ_2d = "2d";
            string typ_2d_sum = "2dSum";
            string typ_1dHist = "1dHist";
            string typ_projX = "ProjX";
            string typ_projY = "ProjY";
            string typ_memtype_memory_address_graph = "Memory Address Graph";
            string typ_memtype_sequential_2d = "Sequential 2d";

            string fmt_png = "png";
            string fmt_txt = "txt";
            string fmt_tiff = "tiff";

            // Each enabled view adds its files for every memory address. Projections add X and Y
            // in both PNG and text, while 1D histograms have no TIFF.
            for (int i = 0; i < Params.MemoryAddressCount; i++)
            {
                if (enable2d)
                {
                    fileSaveTargets.Add(
                        (basePath + "_" + Utils.CreateSuffixFileName("2d{0}.png", i), i,
                        visualizerModel.SaveCurrent2dPng, fmt_png, typ_2d)
                    );
                    fileSaveTargets.Add(
                        (basePath + "_" + Utils.CreateSuffixFileName("2d{0}.txt", i), i,
                        visualizerModel.SaveCurrent2dText, fmt_txt, typ_2d)
                    );
                    fileSaveTargets.Add(
                        (basePath + "_" + Utils.CreateSuffixFileName("2d{0}.tif", i), i,
                        visualizerModel.SaveCurrent2dTif, fmt_tiff, typ_2d)
                    );
                }
                if (enable2dsum)
                {
                    fileSaveTargets.Add(
                        (basePath + "_" + Utils.CreateSuffixFileName("sum{0}.png", i), i,
                        visualizerModel.SaveCurrent2dSumPng, fmt_png, typ_2d_sum)
                    );
                    fileSaveTargets.Add(
                        (basePath + "_" + Utils.CreateSuffixFileName("sum{0}.txt", i), i,
                        visualizerModel.SaveCurrent2dSumText, fmt_txt, typ_2d_sum)
                    );
                    fileSaveTargets.Add(
                        (basePath + "_" + Utils.CreateSuffixFileName("sum{0}.tif", i), i,
                        visualizerModel.SaveCurrent2dSumTif, fmt_tiff, typ_2d_sum)
                    );

                }
                if (enable1dhist)
                {
                    fileSaveTargets.Add(
                        (basePath + "_" + Utils.CreateSuffixFileName("1d{0}.png", i), i,
                        visualizerModel.SaveCurrent1dHistPng, fmt_png, typ_1dHist)
                    );
                    fileSaveTargets.Add(
                        (basePath + "_" + Utils.CreateSuffixFileName("1d{0}.txt", i), i,
                        visualizerModel.SaveCurrent1dHistText, fmt_txt, typ_1dHist)
                    );
                }
                if (enableProjection)
                {
                    fileSaveTargets.Add(
                        (basePath + "_" + Utils.CreateSuffixFileName("proj_x{0}.png", i), i,
                        visualizerModel.SaveCurrentProjectionXPng, fmt_png, typ_projX)
                    );
                    fileSaveTargets.Add(
                        (basePath + "_" + Utils.CreateSuffixFileName("proj_y{0}.png", i), i,
                        visualizerModel.SaveCurrentProjectionYPng, fmt_png, typ_projY)
                    );
                    fileSaveTargets.Add(
                        (basePath + "_" + Utils.CreateSuffixFileName("proj_x{0}.txt", i), i,
                        visualizerModel.SaveCurrentProjectionXText, fmt_txt, typ_projX)
                    );
                    fileSaveTargets.Add(
                        (basePath + "_" + Utils.CreateSuffixFileName("proj_y{0}.txt", i), i,
                        visualizerModel.SaveCurrentProjectionYText, fmt_txt, typ_projY)
                    );
                }
            }

            // Combined targets have no address. Their delegates take only the path, and they are
            // built only in memory-address mode.
            var fileSaveTargetsMASum = new List<(string path, Action<string> saveAction, string format, string type)>();
            if (Params.EnableMemoryAddress)
            {
                string memtusAddr = "Sum";
                if (enable2d)
                {
                    fileSaveTargetsMASum.Add(
                        (basePath + "_" + Utils.CreateSuffixFileName("2d{0}.png", memtusAddr), visualizerModel.SaveCurrent2dPngMASum, fmt_png, typ_2d)
                    );
                    fileSaveTargetsMASum.Add(
                        (basePath + "_" + Utils.CreateSuffixFileName("2d{0}.txt", memtusAddr), visualizerModel.SaveCurrent2dTextMASum, fmt_txt, typ_2d)
                    );
                    fileSaveTargetsMASum.Add(
                        (basePath + "_" + Utils.CreateSuffixFileName("2d{0}.tif", memtusAddr), visualizerModel.SaveCurrent2dTifMASum, fmt_tiff, typ_2d)
                    );
                }
                if (enable2dsum)
                {
                    fileSaveTargetsMASum.Add(
                        (basePath + "_" + Utils.CreateSuffixFileName("sum{0}.png", memtusAddr), visualizerModel.SaveCurrent2dSumPngMASum, fmt_png, typ_2d_sum)
                    );
                    fileSaveTargetsMASum.Add(
                        (basePath + "_" + Utils.CreateSuffixFileName("sum{0}.txt", memtusAddr), visualizerModel.SaveCurrent2dSumTextMASum, fmt_txt, typ_2d_sum)
                    );
                    fileSaveTargetsMASum.Add(
                        (basePath + "_" + Utils.CreateSuffixFileName("sum{0}.tif", memtusAddr), visualizerModel.SaveCurrent2dSumTifMASum, fmt_tiff, typ_2d_sum)
                    );
                }
                if (enable1dhist)
                {
                    fileSaveTargetsMASum.Add(
                        (basePath + "_" + Utils.CreateSuffixFileName("1d{0}.png", memtusAddr), visualizerModel.SaveCurrent1dHistPngMASum, fmt_png, typ_1dHist)
                    );
                    fileSaveTargetsMASum.Add(
                        (basePath + "_" + Utils.CreateSuffixFileName("1d{0}.txt", memtusAddr), visualizerModel.SaveCurrent1dHistTextMASum, fmt_txt, typ_1dHist)
                    );
                }
                if (enableProjection)
                {
                    fileSaveTargetsMASum.Add(
                        (basePath + "_" + Utils.CreateSuffixFileName("proj_x{0}.png", memtusAddr), visualizerModel.SaveCurrentProjectionXPngMASum, fmt_png, typ_projX)
                    );
                    fileSaveTargetsMASum.Add(
                        (basePath + "_" + Utils.CreateSuffixFileName("proj_y{0}.png", memtusAddr), visualizerModel.SaveCurrentProjectionYPngMASum, fmt_png, typ_projY)
                    );
                    fileSaveTargetsMASum.Add(
                        (basePath + "_" + Utils.CreateSuffixFileName("proj_x{0}.txt", memtusAddr), visualizerModel.SaveCurrentProjectionXTextMASum, fmt_txt, typ_projX)
                    );
                    fileSaveTargetsMASum.Add(
                        (basePath + "_" + Utils.CreateSuffixFileName("proj_y{0}.txt", memtusAddr), visualizerModel.SaveCurrentProjectionYTextMASum, fmt_txt, typ_projY)
                    );
                }
                //記憶番地画像は時系列で見たときの画像なので
                if (enableMemoryAddressGraph)
                {
                    // The memory-address graph and sequential image are single files whose names
                    // carry no address suffix.
                    fileSaveTargetsMASum.Add(
                        (basePath + "_memory_address_graph.png",
                        visualizerModel.SaveCurrentMemoryAddressGraphPng, fmt_png, typ_memtype_memory_address_graph)
                    );
                    fileSaveTargetsMASum.Add(
                        (basePath + "_memory_address_graph.txt",
                        visualizerModel.SaveCurrentMemoryAddressGraphText, fmt_txt, typ_memtype_memory_address_graph)
                    );
                }
                //記憶番地画像は時系列で見たときの画像なので
                if (enableSequential2d)
                {
                    fileSaveTargetsMASum.Add(
                        (basePath + "_sequential_2d.png",
                        visualizerModel.SaveCurrentSequential2dPng, fmt_png, typ_memtype_sequential_2d)
                    );
                }
            }

            // Existing files are grouped by (format, type), and the addresses in each group are
            // listed once, in order.
            var duplicatedFiles = fileSaveTargets
                .Where(x => File.Exists(x.path))
                .GroupBy(x => (x.format, x.type))
                .ToDictionary(
                    g => g.Key,
                    g => g.Select(x => $"{x.memoryAddress}")
                        .Distinct()
                        .OrderBy(x => x)
                        .ToList());

            // Any existing combined file in a group adds "Sum" to that group's address list.
            var duplicatedFilesMASum = fileSaveTargetsMASum
                .Where(x => File.Exists(x.path))
                .GroupBy(x => (x.format, x.type))
                .ToDictionary(
                    g => g.Key,
                    g => new List<string> { "Sum" });

            // Both lists are merged by key. For example, existing 2d PNG files for addresses 0 and
            // 1 plus the combined one give one entry with addresses 0, 1 and Sum.
            var mergedDuplicates = new Dictionary<(string format, string type), List<string>>();
            foreach (var item in duplicatedFiles)
            {
                mergedDuplicates[item.Key] = item.Value;
            }
            foreach (var item in duplicatedFilesMASum)
            {
                if (!mergedDuplicates.ContainsKey(item.Key))
                {
                    mergedDuplicates[item.Key] = new List<string>();
                }
                mergedDuplicates[item.Key].AddRange(item.Value);
            }

            if (mergedDuplicates.Count > 0)
            {
                string message = "The following files already exist. Do you want to overwrite them?" + Environment.NewLine
                                + "Output Directory Path:" + Environment.NewLine + basePath + Environment.NewLine;
                var noMaKinds = new List<string> { typ_memtype_memory_address_graph, typ_memtype_sequential_2d };
                // One line per group. Address lists are left out when the memory-address mode is
                // off and for the two single-file graph types; otherwise the line ends with
                // (MA0,1,Sum).
                string duplicateInfo = string.Join(Environment.NewLine, mergedDuplicates.Select(g =>
                {
                    var addresses = g.Value.Distinct().OrderBy(x => x).ToList();
                    // MemoryAddressCount == 1、または（Memory Address Graph or Sequential 2d）の場合はMAを表示しない
                    if (!Params.EnableMemoryAddress)
                    {
                        return $"{g.Key.type} {g.Key.format} file.";
                    }
                    if (noMaKinds.Contains(g.Key.type))
                    {
                        return $"{g.Key.type} {g.Key.format} file.";
                    }
                    return $"{g.Key.type} {g.Key.format} file.(MA{string.Join(",", addresses)})";
                }));

                // The default button is No, so pressing Enter keeps the existing files.
                var result = MessageBox.Show(
                    message + duplicateInfo,
                    "Confirm Overwrite",
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Warning,
                    MessageBoxDefaultButton.Button2);

                // Declining cancels the whole save. No file is written.
                if (result != DialogResult.Yes)
                    return false;
            }

            // Files are written in list order, per-address first. The first exception stops the
            // remaining saves, and files already written are kept.
            try
            {
                foreach (var (path, memoryAddress, saveAction, _, _) in fileSaveTargets)
                {
                    saveAction(path, memoryAddress);
                }
                foreach (var (path, saveAction, _, _) in fileSaveTargetsMASum)
                {
                    saveAction(path);
                }
                MessageBox.Show("Save image is completed." , "Save Image Completed.",
                    MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button2);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Save image is failed." + Environment.NewLine + ex.Message, "Save Image Failed.",
                    MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button2);
            }

            // Reached after a successful save or a reported failure.
            return true;
        }

        public bool GetEnableLiveOutput()
        {
            return DaqSetting.EnableLiveOutput2dImage;
        }

        /// <summary>
        /// PNG wins when both live formats are enabled. Undefined is returned when neither is set.
        /// </summary>
        public LiveoutputImageFileFormat GetLiveOutputFormat()
        {
            if (DaqSetting.EnableSaveLivePng)
                return LiveoutputImageFileFormat.Png;
            if (DaqSetting.EnableSaveLiveTiff)
                return LiveoutputImageFileFormat.Tiff;
            return LiveoutputImageFileFormat.Undefined;
        }

        public string GetLiveOutputFilePath()
        {
            return DaqSetting.LiveOutputFilePath;
        }


        /// <summary>
        /// Writes the per-address live image and then the combined one to the same path and format.
        /// Anything about suffixes or skipping is up to visualizerModel.
        /// </summary>
        public void SaveLiveOutput2dImage(string filepath, LiveoutputImageFileFormat format)
        {
            visualizerModel.LiveOutputCurrent2dImage(filepath, format);
            visualizerModel.LiveOutputCurrent2dImageMASum(filepath, format);
        }

        public int GetEventCount()
        {
            return daqControlModel.GetEventCount();
        }

        /// <summary>
        /// Logs at debug level only while acquisition is running. Example: 250,000,000 bytes over 2
        /// seconds gives 250,000,000 * 8 / 2 / 1,000,000,000 = 1.000 Gbps.
        /// </summary>
        public void PrintTcpRate()
        {
            if (daqControlModel.GetRunning())
            {
                var duration = daqControlModel.GetDuration();
                double bitRate = (daqControlModel.GetReceiveByteCount() * 8.0) / duration.TotalSeconds / 1_000_000_000.0; // Gbps

                Measurement?.Debug($"{bitRate:F3} Gbps", true);
            }
        }

        /// <summary>
        /// Logs start, stop, duration, bytes and average rate at info level. It is called from
        /// StopRun and StopCalib before the measurement closes. Example: 500,000,000 bytes over 4
        /// seconds logs 500.00 MB and 500,000,000 * 8 / 4 / 1,000,000,000 = 1.000 Gbps.
        /// </summary>
        public void PrintTcpSummary()
        {
            DateTime start = daqControlModel.GetStart();
            DateTime stop = daqControlModel.GetStop();
            var duration = daqControlModel.GetDuration();
            long byteReceived = daqControlModel.GetReceiveByteCount();

            double bitRateGbps = (byteReceived * 8.0) / duration.TotalSeconds / 1_000_000_000.0;
            double mbReceived = byteReceived / 1_000_000.0;

            Measurement?.Info("TCP Summary", true);
            Measurement?.Info($"  Start Time     : {start:yyyy-MM-dd HH:mm:ss.fff}", true);
            Measurement?.Info($"  Stop Time      : {stop:yyyy-MM-dd HH:mm:ss.fff}", true);
            Measurement?.Info($"  Duration       : {duration.TotalSeconds:F3} seconds", true);
            Measurement?.Info($"  Bytes Received : {mbReceived:F2} MB", true);
            Measurement?.Info($"  Transfer Rate  : {bitRateGbps:F3} Gbps", true);
        }
    }
}
