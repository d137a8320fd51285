namespace evberix.model
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Threading;
    using evberix.file_format;
    using evberix.util;
    using SubBoardInterface;

    /// <summary>
    /// Provides the main data acquisition (DAQ) control workflow for the SEABAS3 and VELSAVAN subboard, including
    /// connection management, run configuration, calibration, and processing pipeline control.
    /// </summary>
    /// <remarks>This class coordinates all stages of the DAQ process, from establishing communication with
    /// the SEABAS3 board to running data acquisition and calibration routines. It manages the lifecycle of
    /// measurements, applies hardware and subboard settings, and exposes events for logging and error notification.
    /// DaqControlModel is typically used as the central orchestrator in the acquisition pipeline, integrating network
    /// communication, data buffering, and file I/O.</remarks>
    public class DaqControlModel
    {
        /// <summary>
        /// The register access client of the connected SEABAS3 board.
        /// </summary>
        public Rbcp rbcp;

        /// <summary>
        /// This one flag guards RequestStop, RequestErrorStop and RequestDisconnectStop together.
        /// Stages may call in from their own threads, so it is only touched through Interlocked.
        /// </summary>
        private int _hasFired;  // 0 = not fired yet, 1 = already fired
        private LockedBufferByAddress<ushort> _imageBuffer = null;
        private LockedBufferByAddress<double> _imageSumBuffer = null;
        private LockedBufferByAddress<double> _imageSumBufferThreshold = null;
        private LockedBufferByAddress<double> _imageSumBufferPedThreshold = null;
        private LockedBufferByAddress<double> _imageSumBufferHitCounting = null;
        private List<ushort[]>[] _calibEventBuffer = null;
        private readonly ISubBoradInterface _subBoard;

        // Copies for operations (these are updated by UI calling Copy methods)
        private DaqSetting _daqSetting;
        private VisualizationSetting _visualizationSetting;
        private ISubBoardSetting _subBoardSetting;

        private readonly AppConfig _config;

        // Calibration data per memory address
        private double[][] _pedestal;
        private double[][] _inputNoise;
        private double[][] _badPixMap;
        private double[][] _gainMap;

        private uint _nextEventNumber;

        /// <summary>
        /// Occurs when a stop is requested.
        /// </summary>
        public event EventHandler RequestStop;

        /// <summary>
        /// Occurs when an error stop is requested.
        /// </summary>
        public event EventHandler<ExceptionEventArgs> RequestErrorStop;

        /// <summary>
        /// Occurs when a disconnect stop is requested.
        /// </summary>
        public event EventHandler<ExceptionEventArgs> RequestDisconnectStop;

        /// <summary>
        /// Gets the measurement object used for data acquisition and storage.
        /// </summary>
        public Measurement Measurement { get; private set; }

        /// <summary>
        /// Occurs when a new measurement object has been initialized and is ready for use.
        /// </summary>
        /// <remarks>Subscribe to this event to perform actions as soon as a measurement object is
        /// initialized. The event argument provides access to the newly created measurement instance, allowing
        /// immediate configuration or data processing as needed.</remarks>
        public event Action<Measurement> MeasurementInitialized;

        /// <summary>
        /// Occurs when a measurement has been closed.
        /// </summary>
        /// <remarks>Subscribe to this event to perform cleanup or reporting actions when a measurement
        /// session ends. The event argument provides the measurement object that was closed, allowing access to its
        /// data if needed.</remarks>
        public event Action<Measurement> MeasurementClosed;

        /// <summary>
        /// Gets the current state of the pedestal calibration.
        /// </summary>
        public CalibrationState PedestalState { get; private set; }

        /// <summary>
        /// Gets the current state of the pedestal calibration for each memory address.
        /// </summary>
        public CalibrationState[] PedestalStateMemoryAddress { get; private set; }

        /// <summary>
        /// Gets the current state of the bad pixel map.
        /// </summary>
        public CalibrationState BadPixMapState { get; private set; }

        /// <summary>
        /// Gets the current state of the bad pixel map for each memory address.
        /// </summary>
        public CalibrationState[] BadPixMapStateMemoryAddress { get; private set; }

        /// <summary>
        /// Gets the current state of the gain map.
        /// </summary>
        public CalibrationState GainMapState { get; private set; }

        /// <summary>
        /// Gets the current state of the gain map for each memory address.
        /// </summary>
        public CalibrationState[] GainMapStateMemoryAddress { get; private set; }

        // Processing pipeline stages
        private readonly TcpReceiverStage tcpIn = new TcpReceiverStage();
        private readonly FileAppendStage tcpFileWrite = new FileAppendStage();
        private readonly SearchStage frameCheck = new SearchStage();
        private readonly ParallelPixelStage pixelSort = new ParallelPixelStage();
        private readonly EventBinaryFileAppendStage eventBinaryFileWrite = new EventBinaryFileAppendStage();
        private readonly SumImageStage sumImage = new SumImageStage();
        private readonly PeriodicCopyStage periodicCopy = new PeriodicCopyStage();
        private readonly CalibEventGetStage calibGet = new CalibEventGetStage();

        /// <summary>
        /// Initializes a new instance of the DaqControlModel class with the specified subboard interface and
        /// application configuration.
        /// </summary>
        /// <param name="subBoard">The subboard interface used to communicate with the connected DAQ subboard hardware.</param>
        /// <param name="config">The application configuration settings that define operational parameters for data acquisition.</param>
        public DaqControlModel(ISubBoradInterface subBoard, AppConfig config)
        {
            _subBoard = subBoard;
            _config = config;

            // Every per-address state starts as Empty. The overall states keep their default value
            // until the first Set call updates them.
            PedestalStateMemoryAddress = new CalibrationState[Params.MemoryAddressCount];
            BadPixMapStateMemoryAddress = new CalibrationState[Params.MemoryAddressCount];
            GainMapStateMemoryAddress = new CalibrationState[Params.MemoryAddressCount];
            for (int i = 0; i < Params.MemoryAddressCount; i++)
            {
                PedestalStateMemoryAddress[i] = CalibrationState.Empty;
                BadPixMapStateMemoryAddress[i] = CalibrationState.Empty;
                GainMapStateMemoryAddress[i] = CalibrationState.Empty;
            }
        }

        /// <summary>
        /// Registers a callback to invoke the error stop event when an exception occurs during processing.
        /// </summary>
        public void RegisterOnErrorStopAction()
        {
            // One delegate is shared by all stages, so an error in any of them goes through the
            // same latch.
            Action<Exception> onErrorStopAction = (ex) =>
            {
                // One latch is shared by the error, max-count and disconnect callbacks, so only
                // the first of them raises an event. Later ones stay silent until
                // ResetErrorOccured clears the flag at the next Run, Calibrate or
                // LoadCalibrationData.
                if (Interlocked.Exchange(ref _hasFired, 1) == 0)
                    RequestErrorStop?.Invoke(this, new ExceptionEventArgs(ex));
            };
            this.tcpIn.SetOnProcessErrorOccured(onErrorStopAction);
            this.tcpFileWrite.SetOnProcessErrorOccured(onErrorStopAction);
            this.frameCheck.SetOnProcessErrorOccured(onErrorStopAction);
            this.pixelSort.SetOnProcessErrorOccured(onErrorStopAction);
            this.eventBinaryFileWrite.SetOnProcessErrorOccured(onErrorStopAction);
            this.sumImage.SetOnProcessErrorOccured(onErrorStopAction);
            this.periodicCopy.SetOnProcessErrorOccured(onErrorStopAction);
            this.calibGet.SetOnProcessErrorOccured(onErrorStopAction);
        }

        /// <summary>
        /// Registers a callback to be executed when a stop request is received from processing pipeline.
        /// </summary>
        public void RegisterOnRequestStop()
        {
            Action onRequestStop = () =>
            {
                if (Interlocked.Exchange(ref _hasFired, 1) == 0)
                    RequestStop?.Invoke(this, EventArgs.Empty);
            };
            // Only the frame check reports reaching the maximum event count.
            this.frameCheck.SetOnMaxReached(onRequestStop);
        }

        /// <summary>
        /// Registers a callback to be invoked when a disconnect stop request is received from the TCP input handler.
        /// </summary>
        public void RegisterOnRequestDisconnectStop()
        {
            Action onRequestDisconnectStop = () =>
            {
                if (Interlocked.Exchange(ref _hasFired, 1) == 0)
                {
                    Exception ex = new("SEABAS3 TCP Connection Disconnected");
                    RequestDisconnectStop?.Invoke(this, new ExceptionEventArgs(ex));
                }
            };
            this.tcpIn.SetOnProcessDisconnectOccured(onRequestDisconnectStop);
        }

        /// <summary>
        /// Resets the internal error occurrence tracking to allow new errors to be detected.
        /// </summary>
        private void ResetErrorOccured()
        {
            Interlocked.Exchange(ref _hasFired, 0);
        }

        /// <summary>
        /// Marks that an error has occurred, preventing any further error notifications until the error state is reset.
        /// </summary>
        /// <remarks>Call this method to ensure that only the first error is reported and subsequent errors
        /// are suppressed. This is typically used in scenarios where error handling should be latched, such as when a
        /// critical failure has already been reported and further notifications are unnecessary.</remarks>
        public void ForceSetErrorOccured()
        {
            // Setting the latch by hand suppresses every later pipeline stop event, for example
            // while a stop is already under way.
            Interlocked.Exchange(ref _hasFired, 1);
        }

        /// <summary>
        /// Updates the data acquisition, visualization, and sub-board settings used by the system.
        /// </summary>
        /// <param name="daqSetting">The DAQ settings to apply. Must not be null.</param>
        /// <param name="visualizationSetting">The visualization settings to apply. Must not be null.</param>
        /// <param name="subBoardSetting">The sub-board settings to apply. Must not be null.</param>
        public void UpdateSettings(DaqSetting daqSetting, VisualizationSetting visualizationSetting, ISubBoardSetting subBoardSetting)
        {
            UpdateDaqSetting(daqSetting);
            UpdateVisualizationSetting(visualizationSetting);
            UpdateSubBoardSetting(subBoardSetting);
        }

        /// <summary>
        /// Updates the DAQ setting with the specified configuration.
        /// </summary>
        /// <param name="daqSetting">The DAQ setting to apply. Cannot be null.</param>
        public void UpdateDaqSetting(DaqSetting daqSetting)
        {
            // A new object is filled from the given one, so the model works on its own copy and
            // later edits to the caller's object are not seen until the next update.
            _daqSetting = new DaqSetting();
            Utils.CopyPropertiesTo(daqSetting, _daqSetting);
        }

        /// <summary>
        /// Updates the visualization settings used for rendering and display.
        /// </summary>
        /// <param name="visualizationSetting">The new visualization settings to apply. Cannot be null.</param>
        public void UpdateVisualizationSetting(VisualizationSetting visualizationSetting)
        {
            _visualizationSetting = new VisualizationSetting();
            Utils.CopyPropertiesTo(visualizationSetting, _visualizationSetting);
        }

        /// <summary>
        /// Updates the current sub-board configuration with the specified settings.
        /// </summary>
        /// <param name="subBoardSetting">The new sub-board settings to apply.</param>
        public void UpdateSubBoardSetting(ISubBoardSetting subBoardSetting)
        {
            // The concrete setting type must have a public parameterless constructor, or
            // CreateInstance throws.
            _subBoardSetting = (ISubBoardSetting)Activator.CreateInstance(subBoardSetting.GetType());
            Utils.CopyPropertiesTo(subBoardSetting, _subBoardSetting);
        }

        /// <summary>
        /// Establishes a connection to the SEABAS3 device and verifies communication and firmware compatibility.
        /// </summary>
        /// <remarks>This method performs a verification step to ensure that the SEABAS3 device is
        /// operational and running compatible firmware before returning a successful result.</remarks>
        /// <param name="ipAddress">The IPv4 address or domain name of the SEABAS3 device to connect to. Cannot be null or empty.</param>
        /// <param name="tcpPort">The TCP port number on which the SEABAS3 device is listening. Must be a valid TCP port (0-65535).</param>
        /// <param name="udpPort">The UDP port number to use for communication with the SEABAS3 device. Must be a valid UDP port (0-65535).</param>
        /// <returns>true if the connection to the SEABAS3 device is successfully established; otherwise, false.</returns>
        public bool Connect(string ipAddress, int tcpPort, int udpPort)
        {
            // The register client is created first. A failure of the version read below lands in
            // the catch, which closes the client, and returns false.
            rbcp = new Rbcp(ipAddress, udpPort, 3000);

            try
            {
                GetSeabas3VersionIdentifier(out string version, out string identifier);
                Logger.Instance.Info($"Connected to SEABAS3 at {DateTime.Now:yyyy/MM/dd HH:mm:ss.fff}.");
                Logger.Instance.Info($"  SEABAS3 Version: 0x{version}");
                Logger.Instance.Info($"  SEABAS3 Identifier: 0x{identifier}");
                try
                {
                    // TCP is only probed here and closed at once. The data connection is opened
                    // later by the receiver stage in Run or Calibrate.
                    SockConnection sockConnection = new();
                    sockConnection.TcpConnect(ipAddress, tcpPort);
                    sockConnection.TcpDisconnect();
                }
                catch (Exception ex)
                {
                    // The message is wrapped so the outer log line shows that the TCP step failed,
                    // not the register read.
                    throw new Exception($"Cannot connect via TCP: {ex.Message}");
                }
                return true;
            }
            catch (Exception ex)
            {
                rbcp.Dispose();
                rbcp = null;
                string msg = $"Failed to connect to SEABAS3: {ex.Message}";
                Logger.Instance.Error(msg);
                Logger.Instance.Error(ex.ToString());
                Utils.ShowErrorMessage(msg);
                return false;
            }
        }

        /// <summary>
        /// Disconnects from the currently active connected device and releases any associated resources.
        /// </summary>
        /// <remarks>After calling this method, the object should not be used until a new connection is
        /// established.</remarks>
        /// <returns>true if the disconnection was successful; otherwise, false.</returns>
        public bool Disconnect()
        {
            rbcp.Dispose();
            rbcp = null;
            Logger.Instance.Info($"Disconnected from SEABAS3 at {DateTime.Now:yyyy/MM/dd HH:mm:ss.fff}.");
            return true;
        }

        /// <summary>
        /// Initializes a new measurement session with the specified logging configuration and prepares required data and
        /// calibration resources.
        /// </summary>
        /// <remarks>Calling this method sets up all necessary resources for a new measurement session and
        /// triggers the MeasurementInitialized event. It must be called before starting any measurement operations. If a
        /// measurement is already initialized, an exception is thrown.</remarks>
        /// <param name="logLevel">The minimum severity level of log messages to record during the measurement session.</param>
        /// <param name="logPrintThreadId">A value indicating whether to include the thread ID in log messages. If set to <see langword="true"/>, log entries
        /// will include thread identification.</param>
        /// <param name="OnLogWritten">An optional callback that is invoked whenever a log entry is written. The callback receives the log item as a
        /// parameter. If not specified, log entries are not reported through this mechanism.</param>
        public void InitializeMeasurement(LogLevel logLevel, bool logPrintThreadId, Action<Logger.Item> OnLogWritten = null)
        {
            // Only one measurement can be open. CloseMeasurement must run before the next one.
            if (Measurement != null)
                throw new Exception("Measurement is already initialized.");

            // UpdateDaqSetting must have been called first, because the prefix, run id and output
            // directory come from that copy.
            Measurement = new Measurement(DateTime.Now, _daqSetting.Prefix, _daqSetting.RunId, _daqSetting.OutputDirectoryPath);
            Measurement.Initialize(logLevel, logPrintThreadId, OnLogWritten);

            // Fire event for ViewModels to prepare acquisition UI if needed
            MeasurementInitialized?.Invoke(Measurement);

            // The gain map is loaded from file each time, while pedestal, bad-pixel and noise maps
            // are reset to empty. Both run after the event, so handlers still see the previous
            // maps.
            LoadGainMapData();
            InitializeCalibrationData();
        }

        /// <summary>
        /// Closes the current measurement session and releases associated resources.
        /// </summary>
        /// <param name="exception">An optional exception that indicates an error occurred during the session. If specified, this exception is
        /// recorded or reported; otherwise, the session is considered successful.</param>
        /// <param name="deleteDirectory">true to delete the directory associated with the measurement session; otherwise, false.</param>
        public void CloseMeasurement(Exception? exception = null, bool deleteDirectory = false)
        {
            if (Measurement == null)
                return;

            // The exception is stored before the event so that handlers can read it from the
            // measurement.
            Measurement.Exception = exception;

            // Fire event for ViewModels to clean up acquisition UI subscriptions if needed
            MeasurementClosed?.Invoke(Measurement);

            // The measurement is disposed before its directory is deleted. The path is still read
            // from the disposed object.
            Measurement.Dispose(exception);

            if (deleteDirectory && Directory.Exists(Measurement.MeasDirectoryPath))
                Directory.Delete(Measurement.MeasDirectoryPath, true);

            // Clearing the reference allows the next InitializeMeasurement.
            Measurement = null;
        }

        /// <summary>
        /// Loads gain map data from the configured file(s) and initializes the gain map for each memory address.
        /// </summary>
        public void LoadGainMapData()
        {
            // Determine gain-map base file path
            string? baseFilePath = _daqSetting.UseGainMapData ? _daqSetting.GainMapDataFilePath : null;

            // Build per-memory-address file list (MA0 == base file name)
            List<string?> filePathList = [.. (new string?[Params.MemoryAddressCount])];
            // With memory addresses enabled, every address gets its own file derived from the base
            // name. If the gain map is off, all entries stay null and become neutral maps.
            if (Params.EnableMemoryAddress)
            {
                if (_daqSetting.UseGainMapData && (baseFilePath != null))
                {
                    SetMemoryAddressCalibrateFileName(baseFilePath, ref filePathList, "GainMap");
                }
            }
            else
            {
                // Only the first address is used
                filePathList[0] = baseFilePath;
            }

            // Load gain map data from files
            _gainMap = new double[Params.MemoryAddressCount][];
            for (int i = 0; i < Params.MemoryAddressCount; i++)
            {
                baseFilePath = filePathList[i];
                // Existence is checked per address inside the loop, so a missing later file throws
                // after earlier addresses were already replaced.
                if ((baseFilePath != null) && (!File.Exists(baseFilePath)))
                    throw new FileNotFoundException("Gain map data file not found: " + baseFilePath);

                double[] gainMapData;
                if (baseFilePath != null)
                {
                    // Load from TIFF file & Calculate the inverse of gainMapData
                    Measurement?.Info("Load gain map data file: " + baseFilePath, true);
                    gainMapData = Tiff32IO.Load32TIFFtoArray(baseFilePath, out var xRead, out var yRead, true);
                    // The file must match the detector size exactly. No scaling or cropping is
                    // done.
                    if ((xRead != Params.X_COUNT) || (yRead != Params.Y_COUNT))
                    {
                        throw new InvalidDataException($"Gain map data size mismatch: expected {Params.X_COUNT}x{Params.Y_COUNT}, got {xRead}x{yRead}");
                    }

                    SetGainMap(gainMapData, CalibrationState.Loaded, i); // Overwrite the previous gain map
                }
                else
                {
                    // Create empty gain map
                    gainMapData = CreateEmptyGainMap();
                    // An empty gain map is all 1.0, so multiplying by it leaves values unchanged.
                    SetGainMap(gainMapData, CalibrationState.Empty, i); // Overwrite the previous gain map
                }
            }
        }

        /// <summary>
        /// Initializes calibration data required for detector analysis.
        /// </summary>
        public void InitializeCalibrationData()
        {
            // New outer arrays are created. A stage set up with the previous arrays keeps them
            // until it is configured again in Run.
            _pedestal = new double[Params.MemoryAddressCount][];
            _badPixMap = new double[Params.MemoryAddressCount][];
            _inputNoise = new double[Params.MemoryAddressCount][];
            for (int i = 0; i < Params.MemoryAddressCount; i++)
            {
                SetPedestal(CreateEmptyPedestal(), CalibrationState.Empty, i); // Overwrite the previous pedestal data
                SetBadPixelMap(CreateEmptyBadPixelMap(), CalibrationState.Empty, i); // Overwrite the previous bad pixel map
                // Input noise has no calibration state. It is only reset here.
                SetInputNoise(CreateEmptyInputNoise(), i); // Overwrite the previous input noise
            }
        }

        /// <summary>
        /// Calibrates the detector based on the specified network endpoint, calibration parameters, and register file settings.
        /// </summary>
        /// <param name="ipaddress">The IP address of the detector used for calibration. Must be a valid IPv4 address.</param>
        /// <param name="port">The network port number used to communicate with the detector.</param>
        /// <param name="calibnum">The number of calibration events to be acquired during the calibration process.</param>
        /// <param name="registerFileSettings">A list of register file items specifying detector settings to apply before calibration. Cannot be null.</param>
        /// <returns>true if calibration completes successfully; otherwise, false.</returns>
        public bool Calibrate(string ipaddress, int port, int calibnum, List<RegisterFile.Item> registerFileSettings)
        {
            // A measurement must be open, because both output paths and all logging go through it.
            tcpFileWrite.FilePath = Measurement.FilePath("tcp.s3raw");
            eventBinaryFileWrite.FilePath = Measurement.FilePath("event.s3evt");

            ResetErrorOccured();

            // Apply settings
            ApplyRegisterFileSetting(registerFileSettings);
            ApplySubBoardSetting(_subBoard, _subBoardSetting);
            ApplyDaqSetting(_daqSetting);

            // DaqFalg = 0x0000 (Stop DAQ)
            byte[] bytes = new byte[2];
            Array.Clear(bytes, 0, bytes.Length);
            rbcp.Write(29, bytes);

            // The pixel index map is taken after the sub-board settings are written, from the same
            // setting copy.
            int[] pixelIndexMap = _subBoard.GetPixelIndexMap(_subBoardSetting);

            // Start data processing
            // Construct queues
            var queueTcpStorage = new BlockingCollection<RefCountedBuffer>(_config.TcpQueueCapacity);
            var queueTcpToCheck = new BlockingCollection<RefCountedBuffer>(_config.TcpQueueCapacity);
            // The downstream queues hold 10 buffers. BlockingCollection.Add blocks when a queue is
            // full, so a slow stage holds back the ones before it.
            var queueFrameToSort = new BlockingCollection<RefCountedBuffer>(10);
            var queueSortToEvtFile = new BlockingCollection<RefCountedBuffer>(10);
            var queueSortToCalb = new BlockingCollection<RefCountedBuffer>(10);
            var queueCalbToVis = new BlockingCollection<RefCountedBuffer>(10);

            tcpIn.SetConnectionInfo(ipaddress, port, _config.TcpSocketTimeoutMsec);
            tcpIn.SetBufferSize(Params.BufferSize);
            // Both binary files are disabled whenever unlimited events is on, whatever the save
            // flags say. Stop and StopCalib recompute the same flags so that they stop the same
            // stages.
            bool enableSaveTcp = _daqSetting.EnableSaveTcpReceiveBinary && !_daqSetting.EnableUnlimitetEvents;
            bool enableSaveEvt = _daqSetting.EnableSaveEventBinary && !_daqSetting.EnableUnlimitetEvents;
            if (enableSaveTcp)
            {
                // With saving on, the receiver sends each buffer to both queues: one for the raw
                // file and one for frame checking.
                tcpIn.SetOutputQueueCollection(queueTcpStorage, queueTcpToCheck);
                tcpFileWrite.SetInputQueue(queueTcpStorage);
            }
            else
            {
                tcpIn.SetOutputQueueCollection(queueTcpToCheck);
            }

            frameCheck.SetInputQueue(queueTcpToCheck);
            frameCheck.SetOutputQueueCollection(queueFrameToSort);
            // The frame check stops after calibnum events, and calibGet is given the same count.
            frameCheck.SetMaxEventCount(calibnum);
            // Calibration always numbers its events from 0. StopCalib saves the number reached for
            // the following Run.
            _nextEventNumber = 0;
            frameCheck.SetInitialEventNumber(_nextEventNumber);

            pixelSort.SetIndexMap(pixelIndexMap);
            pixelSort.SetInvert(_subBoardSetting.InvertAduValue);
            pixelSort.SetInputQueue(queueFrameToSort);
            if (enableSaveEvt)
            {
                // With event saving on, each sorted frame goes to the event file, the calibration
                // collector and the display copy.
                pixelSort.SetOutputQueueCollection(queueSortToEvtFile, queueSortToCalb, queueCalbToVis);
                eventBinaryFileWrite.SetInputQueue(queueSortToEvtFile);
            }
            else
            {
                pixelSort.SetOutputQueueCollection(queueSortToCalb, queueCalbToVis);
            }

            calibGet.SetInputQueue(queueSortToCalb);
            // The buffer must already be allocated by InitializeCalbEventBuffer. Otherwise this
            // passes null.
            calibGet.SetSharedCalibEventBuffer(_calibEventBuffer);
            calibGet.SetCalibNum(calibnum);

            periodicCopy.SetInputQueue(queueCalbToVis);
            periodicCopy.SetIntervalMs(100); // ~10 FPS
            periodicCopy.SetSharedBuffer(_imageBuffer);

            // All stages are started before the DAQ flag is set, so every consumer is running when
            // the board begins sending.
            tcpIn.Start(Measurement);
            if (enableSaveTcp)
                tcpFileWrite.Start(Measurement);
            frameCheck.Start(Measurement);
            pixelSort.Start(Measurement);
            if (enableSaveEvt)
                eventBinaryFileWrite.Start(Measurement);
            calibGet.Start(Measurement);
            periodicCopy.Start(Measurement);

            // Change the DAQ Flag state (Run SEABAS3 data acquisition)
            ApplyDaqStart(_daqSetting, _config);

            return true;
        }

        /// <summary>
        /// Loads calibration data using the specified register file settings.
        /// </summary>
        /// <param name="registerFileSettings">A list of register file items that define the settings to apply during loading.</param>
        /// <returns>true if the calibration data was loaded successfully; otherwise, false.</returns>
        public bool LoadCalibrationData(List<RegisterFile.Item> registerFileSettings)
        {
            // Register file settings are written before loading. Sub-board and DAQ settings are
            // not applied on this path.
            ResetErrorOccured();

            // Determine pedestal and bad-pixel base file paths
            string? baseFilePathPed = _daqSetting.UsePedestalData ? _daqSetting.PedestalDataFilePath : null;
            string? baseFilePathBadpix = _daqSetting.UseBadPixelMapData ? _daqSetting.BadPixelMapDataFilePath : null;

            // Apply settings
            ApplyRegisterFileSetting(registerFileSettings);

            // Build per-memory-address file lists (MA0 == base file name)
            List<string?> filePathListPed = [.. (new string?[Params.MemoryAddressCount])];
            List<string?> filePathListBadpix = [.. (new string?[Params.MemoryAddressCount])];
            if (Params.EnableMemoryAddress)
            {
                // Multi-address enabled
                if (_daqSetting.UsePedestalData && (baseFilePathPed != null))
                {
                    // Set pedestal file names per MA
                    SetMemoryAddressCalibrateFileName(baseFilePathPed, ref filePathListPed, "Pedestal");
                }
                if (_daqSetting.UseBadPixelMapData && (baseFilePathBadpix != null))
                {
                    // Set bad pixel map file names per MA
                    SetMemoryAddressCalibrateFileName(baseFilePathBadpix, ref filePathListBadpix, "Bad Pixel");
                }
            }
            else
            {
                // Only the first address is used
                filePathListPed[0] = baseFilePathPed;
                filePathListBadpix[0] = baseFilePathBadpix;
            }

            // Load calibration data from files
            for (int i = 0; i < Params.MemoryAddressCount; i++)
            {
                baseFilePathPed = filePathListPed[i];
                baseFilePathBadpix = filePathListBadpix[i];
                if ((baseFilePathPed != null) && (!File.Exists(baseFilePathPed)))
                    throw new FileNotFoundException("Pedestal data file not found: " + baseFilePathPed);
                if ((baseFilePathBadpix != null) && (!File.Exists(baseFilePathBadpix)))
                    throw new FileNotFoundException("Bad pixel data file not found: " + baseFilePathBadpix);

                double[] PedestalData = CreateEmptyPedestal();
                double[] badPixData = CreateEmptyBadPixelMap();
                var statePed = CalibrationState.Empty;
                var stateBad = CalibrationState.Empty;

                // Load pedestal data if needed
                if (baseFilePathPed != null)
                {
                    // This path requires an open measurement, unlike the gain-map load.
                    Measurement.Info("Load pedestal data file: " + baseFilePathPed, true);
                    PedestalData = Tiff32IO.Load32TIFFtoArray(baseFilePathPed, out var xRead, out var yRead, true);
                    if ((xRead != Params.X_COUNT) || (yRead != Params.Y_COUNT))
                    {
                        throw new InvalidDataException($"Pedestal data size mismatch: expected {Params.X_COUNT}x{Params.Y_COUNT}, got {xRead}x{yRead}");
                    }
                    statePed = CalibrationState.Loaded;
                }

                // Load bad pixel map if needed
                if (baseFilePathBadpix != null)
                {
                    Measurement.Info("Load bad pixel data file: " + baseFilePathBadpix, true);
                    badPixData = Tiff32IO.Load32TIFFtoArray(baseFilePathBadpix, out var xRead, out var yRead, true);
                    if ((xRead != Params.X_COUNT) || (yRead != Params.Y_COUNT))
                    {
                        throw new InvalidDataException($"Bad pixel data size mismatch: expected {Params.X_COUNT}x{Params.Y_COUNT}, got {xRead}x{yRead}");
                    }

                    stateBad = CalibrationState.Loaded;
                }

                // Pedestal and bad-pixel map are applied together only after both files for this
                // address pass the checks. Addresses handled earlier in the loop are already
                // replaced if a later one throws.
                SetPedestal(PedestalData, statePed, i);
                SetBadPixelMap(badPixData, stateBad, i);
            }

            Measurement.Info("The calibration data has been successfully loaded.", true);
            return true;
        }

        /// <summary>
        /// Creates a list of file paths for each memory address by modifying the base file name.
        /// </summary>
        /// <param name="baseFilePath">The base file path to use for generating memory-address-specific file names.</param>
        /// <param name="filePathList">
        /// The list that will be populated with file paths for each memory address.
        /// If the list is not provided, a new list will be created with a capacity equal to <see cref="Params.MemoryAddressCount"/>.
        /// </param>
        /// <param name="errMsgHeader">The header used in error messages when the file path is invalid.</param>
        /// <exception cref="ArgumentException">
        /// Thrown when the base file path is null, empty, or has an invalid format.
        /// </exception>
        /// <exception cref="InvalidOperationException">
        /// Thrown when the base file name does not contain the expected memory address suffix.
        /// </exception>
        public void SetMemoryAddressCalibrateFileName(string baseFilePath, ref List<string?> filePathList, string errMsgHeader = "baseFile")
        {
            // Null, empty and whitespace-only paths are rejected before any parsing.
            if (string.IsNullOrWhiteSpace(baseFilePath))
            {
                throw new ArgumentException(errMsgHeader + " path is empty.");
            }

            // Ensure the file path list is initialized and has the correct length
            if ((filePathList == null) || (filePathList.Count != Params.MemoryAddressCount))
            {
                // A null list or one of the wrong length is replaced, so the caller's reference
                // may change.
                filePathList = [.. new string?[Params.MemoryAddressCount]];
            }

            // Parse the base file path into directory, base name, and extension
            string directoryPath = Path.GetDirectoryName(baseFilePath) ?? throw new ArgumentException("Invalid file path.");
            string fileBaseName = Path.GetFileNameWithoutExtension(baseFilePath);
            string extension = Path.GetExtension(baseFilePath);

            // Pattern to locate the memory-address suffix (e.g., "_MA0") at the file name end
            string memSuffix = $"_MA{0}";
            // The base name must end with exactly "_MA0". Example: "ped_MA0.tif" with 3 addresses
            // gives ped_MA0.tif, ped_MA1.tif and ped_MA2.tif in the same directory.
            Match m = Regex.Match(fileBaseName, "^(.*)" + Regex.Escape(memSuffix) + "$");
            if (!m.Success)
            {
                throw new InvalidOperationException($"{errMsgHeader} name '{fileBaseName}' must contain '{memSuffix}' before extension.");
            }
            string namePrefix = m.Groups[1].Value;

            // Modify the file name for each memory address
            for (int i = 0; i < Params.MemoryAddressCount; i++)
            {
                // Replace the memory address number in the file name
                memSuffix = $"_MA{i}";
                string fileNameChanged = $"{namePrefix}{memSuffix}{extension}";
                string filePath = Path.Combine(directoryPath, fileNameChanged);

                // Store the file path in the list
                filePathList[i] = filePath;
            }
        }

        /// <summary>
        /// Performs a data acquisition run using the specified network connection, acquisition parameters, and register
        /// file settings.
        /// </summary>
        /// <param name="ipaddress">The IP address of the device from which to acquire data. Must be a valid IPv4 address.</param>
        /// <param name="port">The port number to use for data acquisition. Must be within the valid TCP/UDP port range.</param>
        /// <param name="eventnum">The number of events to acquire during the run.</param>
        /// <param name="registerFileSettings">A list of register file items specifying the configuration to apply before starting the run. Cannot be null.</param>
        /// <returns>true if the data acquisition run starts successfully; otherwise, false.</returns>
        public bool Run(string ipaddress, int port, int eventnum, List<RegisterFile.Item> registerFileSettings)
        {
            ResetErrorOccured();

            tcpFileWrite.FilePath = Measurement.FilePath("tcp.s3raw");
            eventBinaryFileWrite.FilePath = Measurement.FilePath("event.s3evt");

            // Apply settings
            ApplyRegisterFileSetting(registerFileSettings);
            ApplySubBoardSetting(_subBoard, _subBoardSetting);
            ApplyDaqSetting(_daqSetting);

            // DaqFalg = 0x0000 (Stop DAQ)
            byte[] bytes = new byte[2];
            Array.Clear(bytes, 0, bytes.Length);
            rbcp.Write(29, bytes);

            int[] pixelIndexMap = _subBoard.GetPixelIndexMap(_subBoardSetting);

            // Start data processing
            // Construct queues
            var queueTcpStorage     = new BlockingCollection<RefCountedBuffer>(_config.TcpQueueCapacity);
            var queueTcpToCheck     = new BlockingCollection<RefCountedBuffer>(_config.TcpQueueCapacity);
            var queueFrameToSort    = new BlockingCollection<RefCountedBuffer>(10);
            var queueSortToEvtFile  = new BlockingCollection<RefCountedBuffer>(10);
            var queueSortToSum      = new BlockingCollection<RefCountedBuffer>(10);
            var queueSumToVis       = new BlockingCollection<RefCountedBuffer>(10);

            tcpIn.SetConnectionInfo(ipaddress, port, _config.TcpSocketTimeoutMsec);
            tcpIn.SetBufferSize(Params.BufferSize);
            bool enableSaveTcp = _daqSetting.EnableSaveTcpReceiveBinary && !_daqSetting.EnableUnlimitetEvents;
            bool enableSaveEvt = _daqSetting.EnableSaveEventBinary && !_daqSetting.EnableUnlimitetEvents;
            if (enableSaveTcp)
            {
                tcpIn.SetOutputQueueCollection(queueTcpStorage, queueTcpToCheck);
                tcpFileWrite.SetInputQueue(queueTcpStorage);
            }
            else
            {
                tcpIn.SetOutputQueueCollection(queueTcpToCheck);
            }

            frameCheck.SetInputQueue(queueTcpToCheck);
            frameCheck.SetOutputQueueCollection(queueFrameToSort);
            // A null maximum means no limit. IsCompleteRun then never reports completion, and only
            // a stop or error ends the run.
            if (_daqSetting.EnableUnlimitetEvents)
            {
                frameCheck.SetMaxEventCount(null);
            }
            else
            {
                frameCheck.SetMaxEventCount(eventnum);
            }
            // The run continues numbering after a preceding calibration. StopCalibrated or Stop
            // puts it back to 0.
            frameCheck.SetInitialEventNumber(_nextEventNumber); // Continue from the event number left by a preceding calibration

            pixelSort.SetIndexMap(pixelIndexMap);
            pixelSort.SetInvert(_subBoardSetting.InvertAduValue);
            pixelSort.SetInputQueue(queueFrameToSort);
            if (enableSaveEvt)
            {
                pixelSort.SetOutputQueueCollection(queueSortToEvtFile, queueSortToSum, queueSumToVis);
                eventBinaryFileWrite.SetInputQueue(queueSortToEvtFile);
            }
            else
            {
                pixelSort.SetOutputQueueCollection(queueSortToSum, queueSumToVis);
            }

            // The sum stage gets references to the shared buffers and to the current per-address
            // calibration arrays at the moment of the start.
            sumImage.SetInputQueue(queueSortToSum);
            sumImage.SetSharedBuffer(_imageSumBuffer);
            sumImage.SetThresholdPedBuffer(_imageSumBufferPedThreshold);
            sumImage.SetThresholdBuffer(_imageSumBufferThreshold);
            sumImage.SetHitCountingBuffer(_imageSumBufferHitCounting);
            // The threshold and hit-counting limits are read from the copies held by this model.
            // Changes made in the UI apply only after UpdateSettings and a new Run.
            sumImage.SetThreshold(_visualizationSetting.AduThresholdValue);
            sumImage.SetHitCountingUpper(_daqSetting.HitCountingUpper);
            sumImage.SetHitCountingLower(_daqSetting.HitCountingLower);
            sumImage.SetPedestal(_pedestal);
            sumImage.SetGainMap(_gainMap);
            sumImage.SetUseGain(_daqSetting.UseGainMapData);
            sumImage.SetInputNoise(_inputNoise);
            sumImage.SetBadPixelMap(_badPixMap);

            periodicCopy.SetInputQueue(queueSumToVis);
            periodicCopy.SetIntervalMs(100); // ~10 FPS
            periodicCopy.SetSharedBuffer(_imageBuffer);

            tcpIn.Start(Measurement);
            if (enableSaveTcp)
                tcpFileWrite.Start(Measurement);
            frameCheck.Start(Measurement);
            pixelSort.Start(Measurement);
            if (enableSaveEvt)
                eventBinaryFileWrite.Start(Measurement);
            sumImage.Start(Measurement);
            periodicCopy.Start(Measurement);

            // Change the DAQ Flag state (Run SEABAS3 data acquisition)
            ApplyDaqStart(_daqSetting, _config);

            return true;
        }

        /// <summary>
        /// Stops the current data acquisition process and releases associated resources.
        /// </summary>
        /// <param name="errorStopFlg">A value indicating whether a default error was detected on the TCP client.</param>
        /// <returns>true if the acquisition process was stopped successfully; otherwise, false.</returns>
        public bool Stop(bool errorStopFlg = false)
        {
            // The receiver is told to stop before the board's DAQ flag is cleared. Then the stages
            // are stopped from upstream to downstream. The latch is set first: the receiver sees
            // the stop's own disconnect, which must not raise a second (disconnect) stop.
            ForceSetErrorOccured();
            tcpIn.PrepareStop();
            try
            {
                // DaqFalg = 0x0000 (Stop DAQ)
                ApplyDaqStop();
            }
            catch (Exception ex)
            {
                // A failed stop write is only logged, so that the pipeline stages are still
                // stopped below.
                Logger.Instance.Error(ex.ToString());
            }
            tcpIn.Stop(errorStopFlg);
            bool enableSaveTcp = _daqSetting.EnableSaveTcpReceiveBinary && !_daqSetting.EnableUnlimitetEvents;
            bool enableSaveEvt = _daqSetting.EnableSaveEventBinary && !_daqSetting.EnableUnlimitetEvents;
            if (enableSaveTcp)
                tcpFileWrite.Stop(errorStopFlg);
            frameCheck.Stop(errorStopFlg);
            // Stop pairs with Run: it stops sumImage, and calibGet is left alone. StopCalib does
            // the reverse.
            pixelSort.Stop(errorStopFlg);
            if (enableSaveEvt)
                eventBinaryFileWrite.Stop(errorStopFlg);
            sumImage.Stop(errorStopFlg);
            periodicCopy.Stop(errorStopFlg);
            // A normal run always resets numbering, so the next acquisition starts at event 0.
            _nextEventNumber = 0; // This is Stop()

            // The event count is estimated as bytes divided by buffer size. Example: 3 ×
            // BufferSize bytes logs 3.
            Logger.Instance.Debug($"TotalInputSize: {frameCheck.TotalInputSize}, Events: {frameCheck.TotalInputSize / (double)Params.BufferSize}");
            // The raw TCP file is cut back to its size before this run plus the bytes that passed
            // frame checking. This drops anything received after that point. Example: an initial
            // size of 1000 and 4096 checked bytes leave 5096 bytes.
            if (enableSaveTcp)
                tcpFileWrite.Truncate(tcpFileWrite.InitialFileSize + frameCheck.TotalInputSize);

            return true;
        }

        /// <summary>
        /// Stops the calibration process and releases associated resources.
        /// </summary>
        /// <param name="errorStopFlg">A value indicating whether a default error was detected on the TCP client.</param>
        /// <returns>true if the calibration was stopped successfully; otherwise, false.</returns>
        public bool StopCalib(bool errorStopFlg = false)
        {
            // Prepare to stop; as in Stop, the stop's own disconnect raises no second stop.
            ForceSetErrorOccured();
            tcpIn.PrepareStop();
            try
            {
                // DaqFalg = 0x0000 (Stop DAQ)
                ApplyDaqStop();
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex.ToString());
            }
            bool enableSaveTcp = _daqSetting.EnableSaveTcpReceiveBinary && !_daqSetting.EnableUnlimitetEvents;
            bool enableSaveEvt = _daqSetting.EnableSaveEventBinary && !_daqSetting.EnableUnlimitetEvents;
            tcpIn.Stop(errorStopFlg);
            if (enableSaveTcp)
                tcpFileWrite.Stop(errorStopFlg);
            frameCheck.Stop(errorStopFlg);
            pixelSort.Stop(errorStopFlg);
            if (enableSaveEvt)
                eventBinaryFileWrite.Stop(errorStopFlg);
            calibGet.Stop(errorStopFlg);
            periodicCopy.Stop(errorStopFlg);
            // The event number reached by calibration is kept, and the following Run starts its
            // numbering from it.
            _nextEventNumber = frameCheck.GetEventNumber(); // This is StopCalib(). The _nextEventNumber is available.

            Logger.Instance.Debug($"TotalInputSize: {frameCheck.TotalInputSize}, Events: {frameCheck.TotalInputSize / (double)Params.BufferSize}");
            if (enableSaveTcp)
                tcpFileWrite.Truncate(tcpFileWrite.InitialFileSize + frameCheck.TotalInputSize);

            return true;
        }

        /// <summary>
        /// Pauses the current operation.
        /// </summary>
        /// <returns>true if the operation was paused successfully; otherwise, false.</returns>
        public bool Pause()
        {
            // Only the receiver is paused. The later stages keep draining whatever is already
            // queued.
            tcpIn.Pause();

            return true;
        }

        /// <summary>
        /// Resumes a previously paused operation.
        /// </summary>
        /// <returns>true if the operation was resumed successfully; otherwise, false.</returns>
        public bool Resume()
        {
            tcpIn.Resume();

            return true;
        }

        /// <summary>
        /// Resets the event number carried over from the last calibration.
        /// </summary>
        /// <returns>Always true.</returns>
        public bool StopCalibrated()
        {
            _nextEventNumber = 0;

            return true;
        }

        /// <summary>
        /// Gets the elapsed time between the start and stop of the TCP receive operation.
        /// </summary>
        /// <returns>A TimeSpan representing the duration the TCP receiver was active.</returns>
        public TimeSpan GetDuration()
        {
            // The difference is only meaningful once the receiver has stopped.
            return tcpIn.GetStop() - tcpIn.GetStart();
        }

        /// <summary>
        /// Gets the date and time at which the operation was started.
        /// </summary>
        /// <returns>A DateTime value representing the start time of the operation.</returns>
        public DateTime GetStart()
        {
            return tcpIn.GetStart();
        }

        /// <summary>
        /// Gets the date and time when the operation was stopped.
        /// </summary>
        /// <returns>A DateTime value representing the moment the operation was stopped.</returns>
        public DateTime GetStop()
        {
            return tcpIn.GetStop();
        }

        /// <summary>
        /// Gets the total number of bytes received.
        /// </summary>
        /// <returns>The total number of bytes received.</returns>
        public long GetReceiveByteCount()
        {
            return tcpIn.GetCount();
        }

        /// <summary>
        /// Gets a value indicating the current running state of the acquisition.
        /// </summary>
        /// <returns>true if the acquisition is running; otherwise, false.</returns>
        public bool GetRunning()
        {
            return tcpIn.GetRunning();
        }

        /// <summary>
        /// Gets the total number of events processed so far.
        /// </summary>
        /// <returns>The number of events processed.</returns>
        public int GetEventCount()
        {
            // This counts the frames that passed the frame check, not the raw buffers received.
            return frameCheck.GetCurrentEventCount();
        }

        /// <summary>
        /// Sets the buffer used to store the 2D image data.
        /// </summary>
        /// <param name="imageBuffer">The buffer that receives the image data.</param>
        public void Set2dImageBuffer(LockedBufferByAddress<ushort> imageBuffer)
        {
            _imageBuffer = imageBuffer;
        }

        /// <summary>
        /// Sets the buffer used to store the summed 2D image data.
        /// </summary>
        /// <param name="imageBuffer">The buffer that receives the image data.</param>
        public void Set2dSumImageBuffer(LockedBufferByAddress<double> imageBuffer)
        {
            _imageSumBuffer = imageBuffer;
        }

        /// <summary>
        /// Sets the buffer used to store the thresholded summed 2D image data.
        /// </summary>
        /// <param name="imageBuffer">The buffer that receives the image data.</param>
        public void Set2dSumImageBufferThreshold(LockedBufferByAddress<double> imageBuffer)
        {
            _imageSumBufferThreshold = imageBuffer;
        }

        /// <summary>
        /// Sets the buffer used to store the pedestal-thresholded summed 2D image data.
        /// </summary>
        /// <param name="imageBuffer">The buffer that receives the image data.</param>
        public void Set2dSumImageBufferThresholdPed(LockedBufferByAddress<double> imageBuffer)
        {
            _imageSumBufferPedThreshold = imageBuffer;
        }

        /// <summary>
        /// Sets the buffer used to store the hit counting 2D image data.
        /// </summary>
        /// <param name="imageBuffer">The buffer that receives the image data.</param>
        public void Set2dSumImageBufferHitCounting(LockedBufferByAddress<double> imageBuffer)
        {
            _imageSumBufferHitCounting = imageBuffer;
        }

        /// <summary>
        /// Sets the pedestal data for the specified memory address along with its calibration state and updates the overall
        /// pedestal state.
        /// </summary>
        /// <param name="pedestal">The array containing the pedestal values to be set. The array length must match the expected size for the
        /// specified memory address.</param>
        /// <param name="state">The calibration state to associate with the specified pedestal data.</param>
        /// <param name="memoryAddress">The zero-based index of the memory address for which to set the pedestal data. Must be within the valid range
        /// of supported memory addresses.</param>
        public void SetPedestal(double[] pedestal, CalibrationState state, int memoryAddress)
        {
            _pedestal[memoryAddress] = pedestal;
            PedestalStateMemoryAddress[memoryAddress] = state;
            PedestalState = UpdateCalibrationState(PedestalStateMemoryAddress, PedestalState);
        }

        /// <summary>
        /// Sets the gain map data for the specified memory address, updates its calibration state, and recalculates the
        /// overall gain map state.
        /// </summary>
        /// <param name="gainMap">The array containing gain map values to assign to the specified memory address.</param>
        /// <param name="state">The calibration state to associate with the specified gain map.</param>
        /// <param name="memoryAddress">The zero-based index of the memory address for which to set the gain map data.</param>
        public void SetGainMap(double[] gainMap, CalibrationState state, int memoryAddress)
        {
            _gainMap[memoryAddress] = gainMap;
            GainMapStateMemoryAddress[memoryAddress] = state;
            GainMapState = UpdateCalibrationState(GainMapStateMemoryAddress, GainMapState);
        }

        /// <summary>
        /// Sets the input noise data for the specified memory address.
        /// </summary>
        /// <param name="inputNoise">An array of doubles representing the input noise to be stored at the given memory address.</param>
        /// <param name="memoryAddress">The zero-based index of the memory address where the input noise data will be stored. Defaults to 0.</param>
        public void SetInputNoise(double[] inputNoise, int memoryAddress = 0)
        {
            _inputNoise[memoryAddress] = inputNoise;
        }

        /// <summary>
        /// Sets the bad pixel map for the specified memory address and updates calibration state information.
        /// </summary>
        /// <param name="badPixelMap">An array containing the bad pixel map data to be stored.</param>
        /// <param name="state">The calibration state to associate with the updated bad pixel map.</param>
        /// <param name="memoryAddress">The zero-based index of the memory address at which to set the bad pixel map.</param>
        public void SetBadPixelMap(double[] badPixelMap, CalibrationState state, int memoryAddress)
        {
            _badPixMap[memoryAddress] = badPixelMap;
            BadPixMapStateMemoryAddress[memoryAddress] = state;
            BadPixMapState = UpdateCalibrationState(BadPixMapStateMemoryAddress, BadPixMapState);
        }

        /// <summary>
        /// Updates the calibration state based on the provided array of calibration states.
        /// </summary>
        /// <remarks>The method returns the common state only if all elements in the array are identical.
        /// This is useful for determining whether a group of calibration states can be reduced to a single
        /// representative value.</remarks>
        /// <param name="states">An array of CalibrationState values representing the states to evaluate. If all elements are equal, that
        /// value is used for the update.</param>
        /// <param name="currentState">The current calibration state to return if the array is empty or all elements are not equal.</param>
        /// <returns>The updated calibration state if all elements in the array are equal; otherwise, returns the specified
        /// current state.</returns>
        public CalibrationState UpdateCalibrationState(CalibrationState[] states, CalibrationState currentState)
        {
            // Null or empty input leaves the overall state unchanged.
            if ((states == null) || (states.Length == 0))
            {
                return currentState;
            }
            var state0 = states[0];
            for (int i = 1; i < states.Length; i++)
            {
                if (states[i] != state0)
                {
                    // Mixed per-address states keep the previous overall state. Example: [Loaded,
                    // Empty] keeps the previous value, and [Loaded, Loaded] gives Loaded.
                    return currentState;
                }
            }

            return state0;
        }

        /// <summary>
        /// Retrieves the current pedestal data for all memory addresses.
        /// </summary>
        /// <returns>An array of double arrays, where each sub-array contains the pedestal values for a specific memory address.
        /// The first dimension indexes the memory address, and the second dimension contains the pedestal values for
        /// that address.</returns>
        public double[][] GetPedestal()
        {
            return _pedestal;
        }

        /// <summary>
        /// Retrieves the gain map data for all memory addresses.
        /// </summary>
        /// <returns>An array of double arrays, where each sub-array contains the gain map values for a specific memory address.</returns>
        public double[][] GetGainMap()
        {
            return _gainMap;
        }

        /// <summary>
        /// Retrieves the current input noise data.
        /// </summary>
        /// <returns>An array of arrays of double values representing the input noise for each memory address. Each sub-array
        /// contains the noise values for a specific memory address.</returns>
        public double[][] GetInputNoise()
        {
            return _inputNoise;
        }

        /// <summary>
        /// Retrieves the current bad pixel map data.
        /// </summary>
        /// <returns>An array of double arrays, where each sub-array contains the bad pixel map for a specific memory address.</returns>
        public double[][] GetBadPixelMap()
        {
            return _badPixMap;
        }

        /// <summary>
        /// Retrieves the number of summed events.
        /// </summary>
        /// <returns>The number of summed events.</returns>
        public int GetSumCount()
        {
            return sumImage.GetSumCount();
        }

        /// <summary>
        /// Retrieves the sum of common mode corrections (CMS) values.
        /// </summary>
        /// <returns>An array of double-precision floating-point numbers representing the sum of CMS values for all memory
        /// addresses, with each element corresponding to a specific memory address.</returns>
        public double[] GetSumCms()
        {
            return sumImage.GetSumCms();
        }

        /// <summary>
        /// Retrieves the current CMS threshold values.
        /// </summary>
        /// <returns>An array of CMS threshold values for all memory addresses, with each element corresponding to a specific
        /// memory address.</returns>
        public double[] GetSumCmsThreshold()
        {
            return sumImage.GetSumCmsThreshold();
        }

        /// <summary>
        /// Retrieves the buffer containing calibration events associated with a specific memory address.
        /// </summary>
        /// <param name="index">The zero-based memory address from which to retrieve the calibration event buffer. Must be a valid index within
        /// the range of calibration events.</param>
        /// <returns>A list of arrays of ushort values representing the calibration events for the specified memory address.</returns>
        public List<ushort[]> GetCalibEventBuffer(int index = 0)
        {
            return _calibEventBuffer[index];
        }

        /// <summary>
        /// Determines whether the calibration process has reached its expected completion based on the number of events
        /// processed.
        /// </summary>
        /// <param name="eventCount">When this method returns, contains the total number of events processed so far.</param>
        /// <param name="maxEventCount">When this method returns, contains the maximum number of events expected for calibration.</param>
        /// <returns>true if the number of processed events meets or exceeds the expected calibration count; otherwise, false.</returns>
        public bool IsCompleteCalibration(out int eventCount, out int maxEventCount)
        {
            eventCount = GetEventCount();
            // The target count is the number of preallocated events per address, that is, the
            // calibNum given to InitializeCalbEventBuffer.
            maxEventCount = _calibEventBuffer[0].Count;
            return eventCount >= maxEventCount;
        }

        /// <summary>
        /// Determines whether the current run has completed based on the number of events processed and the configured
        /// maximum event count.
        /// </summary>
        /// <param name="eventCount">When this method returns, contains the number of events processed so far in the current run.</param>
        /// <param name="maxEventCount">When this method returns, contains the maximum number of events expected for the run, or null if no
        /// limit is set.</param>
        /// <returns>true if the number of processed events is greater than or equal to the configured maximum event count;
        /// otherwise, false.</returns>
        public bool IsCompleteRun(out int eventCount, out int? maxEventCount)
        {
            eventCount = frameCheck.GetCurrentEventCount();
            maxEventCount = frameCheck.GetMaxEventCount();
            if (maxEventCount != null)
            {
                // This compares against the limit the frame check holds. A null limit falls
                // through to false.
                return eventCount >= maxEventCount;
            }
            return false;
        }

        /// <summary>
        /// Applies a collection of register file settings to the connected board interface.
        /// </summary>
        /// <remarks>If an error occurs while communicating with the board interface, the method throws an
        /// exception. The method does not modify settings in the measurement object.</remarks>
        /// <param name="registerFileSettings">A list of register file items representing the settings to apply. Each item specifies a register address,
        /// data value, and write mode. Cannot be null.</param>
        private void ApplyRegisterFileSetting(List<RegisterFile.Item> registerFileSettings)
        {
            Measurement.Info("Apply s3register.txt", true);
            if (registerFileSettings.Count == 0)
                Measurement.Info("  No entry", true);

            foreach (var setting in registerFileSettings)
            {
                // Any mode other than plain Write reads the register first and skips the entry
                // when the board already holds the same bytes.
                if (setting.WriteMode != RegisterFile.WriteMode.WriteAlways)
                {
                    try
                    {
                        var current = rbcp.Read(setting.Address, (byte)setting.Data.Length);
                        if (Enumerable.SequenceEqual(current, setting.Data))
                        {
                            Measurement.Info($"  Address(0x{setting.Address:X}) Write {BitConverter.ToString(setting.Data)} (Skipped due to no changes)", true);
                            continue;
                        }
                    }
                    catch (Exception ex)
                    {
                        var msg = $"Address(0x{setting.Address:X}) Read failed. {ex.Message}";
                        Measurement.Error("  " + msg, true);
                        throw new Exception(msg, ex);
                    }
                }

                try
                {
                    // In byte-by-byte mode each data byte goes to its own consecutive address.
                    // Example: address 0x10 with 3 bytes writes 0x10, 0x11 and 0x12.
                    if (setting.WriteMode != RegisterFile.WriteMode.WriteIfDifferentByteByByte)
                    {
                        rbcp.Write(setting.Address, setting.Data);
                        Measurement.Info($"  Address(0x{setting.Address:X}) Write {BitConverter.ToString(setting.Data)}", true);
                    }
                    else
                    {
                        for (uint i = 0; i < setting.Data.Length; i++)
                        {
                            rbcp.Write(setting.Address + i, new byte[] { setting.Data[i] });
                        }
                        Measurement.Info($"  Address(0x{setting.Address:X}) Write {BitConverter.ToString(setting.Data)} (Written byte by byte)", true);
                    }
                }
                catch (Exception ex)
                {
                    var msg = $"Address(0x{setting.Address:X}) Write failed. {ex.Message}";
                    Measurement.Error("  " + msg, true);
                    // One failed entry aborts the rest of the list. Earlier entries stay written.
                    throw new Exception(msg, ex);
                }
            }
        }

        /// <summary>
        /// Applies the specified settings to the target subboard using parameters defined in <see
        /// cref="ISubBoardSetting"/>
        /// </summary>
        /// <param name="subBoard">The subboard interface to which the settings will be applied. Must not be null and must support configuration
        /// of the required registers.</param>
        /// <param name="subBoardSetting">The subboard setting object containing the values to be applied to the corresponding GUI parameters.</param>
        private void ApplySubBoardSetting(ISubBoradInterface subBoard, ISubBoardSetting subBoardSetting)
        {
            Measurement.Info("Apply sub board setting", true);

            foreach (var guiParam in subBoard.GuiParameters())
            {
                var regParam = guiParam.RegisterParameter;
                if (regParam is null) continue;

                // Strict validation: Type consistency check
                if (regParam.RegisterLength <= 0 || 255 < regParam.RegisterLength)
                {
                    throw new ArgumentException($"Invalid length: param={guiParam.PropertyName}, RegisterLength={regParam.RegisterLength}");
                }
                // Only write modes 0, 1 and 2 exist in the branches below.
                if (regParam.WriteMode < 0 || 2 < regParam.WriteMode)
                {
                    throw new ArgumentException($"Invalid write mode value: param={guiParam.PropertyName}, WriteMode={regParam.WriteMode}");
                }
                // A bit index only makes sense for a single-byte register, because the bit path
                // reads and writes exactly one byte.
                if ((regParam.BitIndex >= 0) && (regParam.RegisterLength != 1))
                {
                    throw new ArgumentException($"Invalid bit index and register length: param={guiParam.PropertyName}, BitIndex={regParam.BitIndex}, RegisterLength={regParam.RegisterLength}");
                }

                var addr = regParam.RegisterAddress;
                var length = regParam.RegisterLength;
                var bitIndex = regParam.BitIndex;
                var toByteArrayFunc = regParam.ToByteArray;
                var writeMode = regParam.WriteMode;
                // The value is looked up by reflection using the GUI parameter's property name. A
                // setting type without that property throws here, before anything is written.
                var value = (subBoardSetting.GetType().GetProperty(guiParam.PropertyName) ?? throw new ArgumentException(guiParam.PropertyName + " not found")).GetValue(subBoardSetting);

                var valueBytes = toByteArrayFunc(value, length, bitIndex);
                // The converter must return exactly RegisterLength bytes, or the compare and the
                // byte-by-byte write would cover the wrong range.
                if (valueBytes.Length != length)
                {
                    throw new ArgumentException($"ToByteArray returns invalid bytes: param={guiParam.PropertyName}, bytes length={valueBytes.Length}, RegisterLength={regParam.RegisterLength}");
                }

                try
                {
                    if (bitIndex >= 0)
                    {
                        // Read the current register value and modify only the specified bit
                        var currentByte = rbcp.Read(addr, 1);
                        // Read-modify-write that changes one bit and keeps the other bits as the
                        // board has them. Example: bitIndex 3 gives mask 0x08; a current byte of
                        // 0x05 with the bit set becomes 0x0D, and 0x0D with the bit clear becomes
                        // 0x05.
                        byte mask = (byte)(1 << bitIndex);
                        if ((valueBytes[0] & mask) != 0)
                        {
                            currentByte[0] |= mask;
                        }
                        else
                        {
                            currentByte[0] &= (byte)~mask;
                        }
                        // On the bit path the unchanged-value skip below is not checked, so the
                        // byte is always written back.
                        valueBytes = currentByte;
                    }
                    else if ((writeMode > 0) && Enumerable.SequenceEqual(rbcp.Read(addr, (byte)length), valueBytes))
                    {
                        Measurement.Info($"  {guiParam.PropertyName}(0x{addr:X}) Write {BitConverter.ToString(valueBytes)} (Skipped due to no changes)", true);
                        continue;
                    }
                    // Modes 0 and 1 write the whole value at once. Mode 2 writes one byte per
                    // consecutive address, starting at addr.
                    if (writeMode < 2)
                    {
                        rbcp.Write(addr, valueBytes);
                        Measurement.Info($"  {guiParam.PropertyName}(0x{addr:X}) Write {BitConverter.ToString(valueBytes)}", true);
                    }
                    else
                    {
                        for (uint i = 0; i < length; i++)
                        {
                            rbcp.Write(addr + i, new byte[] { valueBytes[i] });
                        }
                        Measurement.Info($"  {guiParam.PropertyName}(0x{addr:X}) Write {BitConverter.ToString(valueBytes)} (Written byte by byte)", true);
                    }
                }
                catch (Exception ex)
                {
                    var msg = $"{guiParam.PropertyName}({addr}) Write failed. {ex.Message}";
                    Measurement.Error("  " + msg, true);
                    // The first failing parameter aborts the rest. Registers already written keep
                    // their new values.
                    throw new Exception(msg, ex); // Wrap with more context
                }
            }
        }

        /// <summary>
        /// Applies the specified DAQ settings to the measurement system.
        /// </summary>
        /// <remarks>This method writes the internal trigger clock mode to the DAQ hardware. If the settings
        /// cannot be applied, an exception is thrown and no further configuration is attempted. The method should be
        /// called before starting a new measurement session to ensure the hardware is configured
        /// correctly.</remarks>
        /// <param name="daqSetting">The DAQ configuration to apply, including the desired internal trigger clock mode.</param>
        private void ApplyDaqSetting(DaqSetting daqSetting)
        {
            Measurement.Info("Apply DAQ setting", true);

            var mode = daqSetting.IntervalTriggerClockModeSelect;
            uint addr = 28;
            try
            {
                // The enum value is sent as one byte.
                var bytes = new byte[] { (byte)mode };
                rbcp.Write(addr, bytes);
                Measurement.Info($"  InternalTriggerClockMode(0x{addr:X}) Write {BitConverter.ToString(bytes)} ({Utils.GetEnumDescription(mode)})", true);
            }
            catch (Exception ex)
            {
                var msg = $"InternalTriggerClockMode({addr}) Write failed. {ex.Message}";
                Measurement.Error("  " + msg, true);
                throw new Exception(msg, ex); // Wrap with more context
            }
        }

        /// <summary>
        /// Applies the DAQ start command using the specified settings and configuration.
        /// </summary>
        /// <remarks>The method writes the selected trigger mode value to the SEABAS3 hardware register. If
        /// the write operation fails, an exception is thrown and the error is logged.</remarks>
        /// <param name="daqSetting">An object containing DAQ acquisition settings. If the DAQ setting specifies interval triggering, the interval
        /// trigger mode from the configuration is used; otherwise, the external trigger mode from the DAQ setting is
        /// applied.</param>
        /// <param name="config">The application configuration that provides access to interval trigger mode settings. Cannot be null.</param>
        private void ApplyDaqStart(DaqSetting daqSetting, AppConfig config)
        {
            byte value;
            // DAQFlag: 0x0000 (Stop DAQ), 0x0001 (Start by Interval Trigger), 0x0101 (Start by External Trigger)
            if (daqSetting.EnableIntervalTrigger)
                value = (byte)config.InterTrigMode;
            else
                value = (byte)daqSetting.ExternalTriggerModeSelect;

            uint addr = 0;
            try
            {
                // The flag value is written as a single byte.
                rbcp.Write(addr, new byte[] { value });
                Measurement.Info($"DAQFlag(0x{addr:X}) Write {value}", true);
            }
            catch (Exception ex)
            {
                var msg = $"DAQFlag({addr}) Write failed. {ex.Message}";
                Measurement.Error(msg, true);
                throw new Exception(msg, ex); // Wrap with more context
            }
        }

        /// <summary>
        /// Sends a stop command to the DAQ (Data Acquisition) hardware.
        /// </summary>
        private void ApplyDaqStop()
        {
            // Zero clears the DAQ flag, which is the same value Run and Calibrate write before
            // configuring.
            byte value = 0x00;

            uint addr = 0;
            try
            {
                rbcp.Write(addr, new byte[] { value });
                Measurement.Info($"DAQFlag(0x{addr:X}) Write {value}", true);
            }
            catch (Exception ex)
            {
                var msg = $"DAQFlag({addr}) Write failed. {ex.Message}";
                Measurement.Error(msg, true);
                throw new Exception(msg, ex); // Wrap with more context
            }
        }

        /// <summary>
        /// Retrieves the version and identifier information from the SEABAS3 device.
        /// </summary>
        /// <param name="version">When this method returns, contains the hexadecimal representation of the device's version information.</param>
        /// <param name="identifier">When this method returns, contains the hexadecimal representation of the device's identifier information.</param>
        public void GetSeabas3VersionIdentifier(out string version, out string identifier)
        {
            // This read is the first register access after Connect creates the client, so it also
            // serves as the reachability check.
            if (rbcp == null)
            {
                throw new InvalidOperationException("No connection");
            }

            var bytes = rbcp.Read(0xFFFFFF00, 4);
            // The four bytes become a hex string without separators. Example: 01-02-0A-FF becomes
            // "01020AFF".
            version = BitConverter.ToString(bytes).Replace("-", "");

            bytes = rbcp.Read(0xFFFFFF04, 4);
            identifier = BitConverter.ToString(bytes).Replace("-", "");
        }

        /// <summary>
        /// Retrieves the sub-board type information from the connected device.
        /// </summary>
        /// <returns>An array of bytes representing the sub-board type. The contents of the array depend on the specific device
        /// and its supported sub-boards.</returns>
        /// <exception cref="InvalidOperationException">Thrown if no connection to the device is available when attempting to retrieve the sub-board type.</exception>
        public byte[] GetSeabas3SubBoardType()
        {
            if (rbcp == null)
            {
                throw new InvalidOperationException("No connection");
            }

            // A single byte is read and returned as is.
            return rbcp.Read(0x22, 1);
        }

        /// <summary>
        /// Initializes the calibration event buffer for each memory address with the specified number of calibration
        /// events and optional memory limit.
        /// </summary>
        /// <param name="calibNum">The number of calibration events to allocate in each memory address buffer. Must be greater than zero.</param>
        /// <param name="availableMemorySize">The maximum amount of memory, in bytes, that can be used for the calibration event buffers. If set to 0,
        /// no memory limit is enforced.</param>
        /// <returns>A list containing one list of ushort[] arrays for each memory address, representing the initialized calibration
        /// event buffer.</returns>
        /// <exception cref="InvalidOperationException">Thrown if the required memory exceeds the specified <paramref name="availableMemorySize"/>.</exception>
        public List<ushort[]>[] InitializeCalbEventBuffer(int calibNum, ulong availableMemorySize = 0)
        {
            try
            {
                _calibEventBuffer = new List<ushort[]>[Params.MemoryAddressCount];
                for (int j = 0; j < Params.MemoryAddressCount; j++)
                {
                    _calibEventBuffer[j] = [];
                }

                // Each event needs PixelCount ushorts (2 bytes each) per address. Example: 1000
                // pixels, 100 events and 2 addresses need 400,000 bytes. A limit of 0 skips the
                // check.
                if ((availableMemorySize != 0) && ((ulong)(Params.PixelCount * 2L * calibNum * Params.MemoryAddressCount) > availableMemorySize))
                {
                    // The per-address lists already exist but are empty when this throws, so the
                    // field is not null afterwards.
                    throw new InvalidOperationException("There may not be enough memory. Try reducing the number of calibration events.");
                }
                for (int i = 0; i < Params.MemoryAddressCount; i++)
                {
                    for (int j = 0; j < calibNum; j++)
                    {
                        _calibEventBuffer[i].Add(new ushort[Params.PixelCount]);
                    }
                }

                return _calibEventBuffer;
            }
            catch (OutOfMemoryException)
            {
                // If allocation runs out of memory, the partly filled buffer is dropped so no
                // half-sized set stays in use.
                _calibEventBuffer = null;
                throw;
            }
        }

        /// <summary>
        /// Clears the current calibration event buffer and releases associated resources.
        /// </summary>
        public void ClearCalbEventBuffer()
        {
            _calibEventBuffer = null;
            // The calibration stage's reference is released too, so the buffers are no longer held
            // from either side.
            calibGet.ReleaseSharedBuffer();
        }

        /// <summary>
        /// Creates and returns a pedestal array initialized to zero for all pixel entries.
        /// </summary>
        /// <remarks>The returned array represents a pedestal with all values set to zero. This method is
        /// useful for initializing pedestal data structures before further processing or calibration.</remarks>
        /// <returns>An array of double values of length equal to the number of pixel entries, with each element set to zero.</returns>
        private double[] CreateEmptyPedestal()
        {
            double[] pedestal = new double[Params.PixelCount];
            Array.Clear(pedestal, 0, Params.PixelCount);
            return pedestal;
        }

        /// <summary>
        /// Creates an empty gain map array initialized to a neutral gain value.
        /// </summary>
        /// <remarks>The returned array represents a gain map with all values set to a neutral gain of
        /// 1.0. This method is useful for initializing default gain maps before further processing or
        /// calibration.</remarks>
        /// <returns>An array of double precision floating-point values representing the gain map. Each element is set to 1.0,
        /// indicating no gain applied by default.</returns>
        private double[] CreateEmptyGainMap()
        {
            double[] gainMap = new double[Params.PixelCount];
            for (int i = 0; i < Params.PixelCount; i++)
            {
                // 1.0 is the neutral gain, so an empty map changes no value.
                gainMap[i] = 1.0;
            }

            return gainMap;
        }

        /// <summary>
        /// Creates and returns a new input noise array initialized to zero.
        /// </summary>
        /// <remarks>Use this method to obtain a baseline noise profile for scenarios where no external
        /// input is provided. The returned array can be further modified or analyzed as needed.</remarks>
        /// <returns>An array of double-precision floating-point values representing input noise, with all elements set to zero.</returns>
        private double[] CreateEmptyInputNoise()
        {
            double[] inputNoise = new double[Params.PixelCount];
            Array.Clear(inputNoise, 0, Params.PixelCount);
            return inputNoise;
        }

        /// <summary>
        /// Creates an empty bad pixel map by initializing an array with default values.
        /// </summary>
        /// <remarks>Use this method to start with a clean bad pixel map before marking individual pixels as
        /// faulty. All values are set to 0, indicating that no pixels are currently marked as bad.</remarks>
        /// <returns>An array of double-precision floating-point numbers representing the bad pixel map. Each element is set to 0.</returns>
        private double[] CreateEmptyBadPixelMap()
        {
            double[] inputNoise = new double[Params.PixelCount];
            Array.Clear(inputNoise, 0, Params.PixelCount);
            return inputNoise;
        }
    }
}
