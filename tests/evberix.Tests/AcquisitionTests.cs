using evberix.file_format;
using evberix.model;
using evberix.util;
using INTPIX4NUHT;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using Xunit;

namespace evberix.Tests
{
    /// <summary>
    /// One acquisition job through MainModel, called as DaqControlUserControl calls it, against the
    /// board's stand-in (stubs/Seabas3Stub) started here on 127.0.0.1. MainModel keeps config.json
    /// and setting.json beside the test assembly and sets the static Params, so this runs in the
    /// Params collection.
    /// </summary>
    [Collection("Params")]
    public class AcquisitionTests
    {
        private static readonly TimeSpan StepTimeout = TimeSpan.FromSeconds(15);

        /// <summary>
        /// The stand-in's exe, built with the solution (and before this project through its
        /// ProjectReference), in the same configuration as this assembly.
        /// </summary>
        private static string StubExe()
        {
            string configuration = typeof(AcquisitionTests).Assembly.GetCustomAttribute<AssemblyConfigurationAttribute>()?.Configuration ?? "Debug";
            for (var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); dir != null; dir = dir.Parent)
            {
                if (File.Exists(Path.Combine(dir.FullName, "evberix.slnx")))
                    return Path.Combine(dir.FullName, "stubs", "Seabas3Stub", "bin", configuration, "net48", "Seabas3Stub.exe");
            }
            throw new FileNotFoundException("evberix.slnx not found above " + AppDomain.CurrentDomain.BaseDirectory);
        }

        private static int FreeTcpPort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private static int FreeUdpPort()
        {
            using (var udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
                return ((IPEndPoint)udp.Client.LocalEndPoint).Port;
        }

        /// <summary>
        /// The stand-in as its own process, with every line it prints kept.
        /// </summary>
        private sealed class StandIn : IDisposable
        {
            private readonly Process _process;
            private readonly List<string> _lines = new List<string>();
            public readonly int UdpPort = FreeUdpPort();
            public readonly int TcpPort = FreeTcpPort();

            public StandIn(string subBoard)
            {
                string exe = StubExe();
                Assert.True(File.Exists(exe), "The stand-in is not built: " + exe);
                _process = new Process
                {
                    StartInfo = new ProcessStartInfo("mono", $"\"{exe}\" --subboard {subBoard} --udp-port {UdpPort} --tcp-port {TcpPort}")
                    {
                        UseShellExecute = false,
                        RedirectStandardOutput = true,
                        RedirectStandardError = true,
                        CreateNoWindow = true,
                    }
                };
                _process.OutputDataReceived += (s, e) => { if (e.Data != null) lock (_lines) _lines.Add(e.Data); };
                _process.ErrorDataReceived += (s, e) => { if (e.Data != null) lock (_lines) _lines.Add("stderr: " + e.Data); };
                _process.Start();
                _process.BeginOutputReadLine();
                _process.BeginErrorReadLine();
                WaitUntil(() => Lines().Any(l => l.Contains($"events on tcp 127.0.0.1:{TcpPort}")),
                    () => "The stand-in did not start: " + string.Join(Environment.NewLine, Lines()));
            }

            public string[] Lines()
            {
                lock (_lines) return _lines.ToArray();
            }

            /// <summary>
            /// The register writes printed so far, as "0x0000000B = 00-00-00-27", without the
            /// time and the stand-in's notes.
            /// </summary>
            public string[] Writes() => Lines()
                .Select(l => l.IndexOf(" write 0x", StringComparison.Ordinal) is int i && i >= 0 ? l.Substring(i + 7) : null)
                .Where(w => w != null)
                .Select(w => w.IndexOf("  (", StringComparison.Ordinal) is int j && j >= 0 ? w.Substring(0, j) : w)
                .ToArray();

            public void Dispose()
            {
                try
                {
                    if (!_process.HasExited) _process.Kill();
                    _process.WaitForExit(5000);
                }
                catch (InvalidOperationException) { }
                _process.Dispose();
            }
        }

        private static void WaitUntil(Func<bool> condition, Func<string> failure, TimeSpan? timeout = null)
        {
            var clock = Stopwatch.StartNew();
            while (!condition())
            {
                if (clock.Elapsed > (timeout ?? StepTimeout)) Assert.Fail(failure());
                Thread.Sleep(5);
            }
        }

        /// <summary>
        /// The checks btnCalib, btnLoad and btnRun make before they call the model. The
        /// visualization check may only warn (the control shows that and goes on).
        /// </summary>
        private static void CheckAndApply(MainModel model)
        {
            model.UpdateParams();
            bool isVisualizationOk = model.CheckCurrentVisualizationSetting(out string errVis, out _);
            bool isDaqOk = model.CheckCurrentDaqSetting(out string errDaq);
            Assert.True(isVisualizationOk && isDaqOk, errVis + errDaq);
            model.ApplyCurrentSettings();
        }

        /// <summary>
        /// What btnCalib passes as the memory the calibration events may take.
        /// </summary>
        private static ulong AvailableMemory() => new Microsoft.VisualBasic.Devices.ComputerInfo().AvailablePhysicalMemory;

        /// <summary>
        /// Waits for the state an acquisition ends in by itself, and for Connected also for the
        /// measurement to be closed (DaqControlUserControl enables its buttons again then).
        /// </summary>
        private static void WaitForState(MainModel model, AppState state, string step) =>
            WaitUntil(() => model.StateManager.CurrentState == state && !model.StateManager.IsTransitioning &&
                            (state != AppState.Connected || model.Measurement == null),
                () => $"{step}: state {model.StateManager.CurrentState} (transitioning {model.StateManager.IsTransitioning}), " +
                      $"{model.GetEventCount()} events; expected {state}");

        [Fact]
        public void ConnectCalibrateLoadRunPauseResumeStopAndDisconnectAgainstTheStandIn()
        {
            var output = Path.Combine(Path.GetTempPath(), "evberix-acquisition-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(output);
            var scope = new ParamsScope();
            StandIn standIn = null;
            try
            {
                standIn = new StandIn("INTPIX4NUHT");
                Install.Guarded(() => Job(standIn, output));
            }
            finally
            {
                standIn?.Dispose();
                scope.Dispose();
                File.Delete(Install.File("config.json"));
                File.Delete(Install.File("setting.json"));
                Directory.Delete(output, true);
            }
        }

        private static void Job(StandIn standIn, string output)
        {
            var model = Install.StartModel("INTPIX4NUHT");
            var log = new List<string>();
            Action<Logger.Item> onLogWritten = item => { lock (log) log.Add(item.Message); };
            string Log() { lock (log) return string.Join(Environment.NewLine, log); }

            // What the DAQ Control tab's bindings write into DaqSetting.
            var daq = model.DaqSetting;
            daq.IpAddress = "127.0.0.1";
            daq.TcpPort = standIn.TcpPort;
            daq.UdpPort = standIn.UdpPort;
            daq.Prefix = "ACQ";
            daq.RunId = 1;
            daq.OutputDirectoryPath = output;
            daq.MaxCalibCount = 10;
            daq.MaxRunCount = 20;
            daq.EnableSaveSumFile = true;
            // 25 events a second: a run of 20 lasts long enough to pause it on the way.
            daq.IntervalTriggerClockModeSelect = IntervalTriggerClockMode.hz_25;

            // The Sub-board Settings tab: 2x2 binning (a 512 x 512 frame) and a few encoded values.
            var sub = (INTPIX4NUHTSetting)model.SubBoardSetting;
            sub.EN_BIN22 = true;
            sub.IntegrationTime = 1.000m;   // 40 steps - 1 = 0x27, 4 bytes at 0x0B
            sub.RaDelay = 100;              // 4 steps - 1 = 0x03 at 0x1B
            sub.ASIC_DAC0 = 443.2m;         // 1000 steps = 0x03E8, byte by byte at 0x01 and 0x02

            // DaqControlUserControl counts RunId up at every return to Connected.
            model.StateManager.TransitionCompleted += (sm, from, to) =>
            {
                if (from != AppState.Disconnected && to == AppState.Connected) model.DaqSetting.RunId++;
            };

            // Connect, as btnConnect.
            Assert.True(model.Connect(daq.IpAddress, daq.TcpPort, daq.UdpPort));
            Assert.Equal(AppState.Connected, model.StateManager.CurrentState);
            Assert.True(model.CheckSubBoardSettingType());

            // Calibrate, as btnCalib (with the free memory it reads); the frame check's maximum
            // stops it by itself.
            CheckAndApply(model);
            Assert.True(model.Calibrate(daq.IpAddress, daq.TcpPort, daq.MaxCalibCount, AvailableMemory(), onLogWritten));
            var calibration = model.Measurement;
            WaitForState(model, AppState.Calibrated, "Calibrate");
            Assert.Equal(10, model.GetEventCount());
            Assert.Equal(CalibrationState.Calibrated, model.PedestalState);
            Assert.Equal(CalibrationState.Calibrated, model.BadPixMapState);
            Assert.Same(calibration, model.Measurement);
            string ped = calibration.FilePath("ped.tif"), bad = calibration.FilePath("bad.tif");
            Assert.True(File.Exists(ped) && File.Exists(bad), "ped/bad TIFFs: " + Log());
            var pedestal = Tiff32IO.Load32TIFFtoArray(ped, out int width, out int height, true);
            Assert.Equal((512, 512), (width, height));
            // The stand-in's pedestals lie between 890 and 1070, apart from a few hot pixels.
            double median = pedestal.OrderBy(v => v).ElementAt(pedestal.Length / 2);
            Assert.InRange(median, 890, 1070);
            Assert.Contains("Calibration completed", Log());
            Assert.Contains("Event Count: 10", Log());

            // The register bytes the sub-board settings wrote (the stand-in prints every write).
            var writes = standIn.Writes();
            Assert.Contains("0x0000000B = 00-00-00-27", writes);       // IntegrationTime
            Assert.Contains("0x0000000A = 00", writes);                // RstHighTime 25 ns
            Assert.Contains("0x0000000F = 00-06", writes);             // ScanTime 200 ns
            Assert.Contains("0x0000001B = 03", writes);                // RaDelay
            Assert.Contains("0x00000001 = 03", writes);                // ASIC_DAC0, high byte
            Assert.Contains("0x00000002 = E8", writes);                // ASIC_DAC0, low byte
            Assert.DoesNotContain(writes, w => w.StartsWith("0x00000003 ")); // ASIC_DAC1 0 = unchanged, skipped
            // 0x1A, bit by bit: EN_BIN22 (bit 5) set, EN_HG (3) clear, ENBIAS2_x and ENBIAS1_x
            // unchecked in negative logic (bits 1 and 0 set).
            Assert.Equal("0x0000001A = 23", writes.Last(w => w.StartsWith("0x0000001A ")));
            Assert.Contains("0x0000001C = 04", writes);                // interval clock 25 Hz
            Assert.Contains(standIn.Lines(), l => l.Contains("frames: header AA-AA-55-56, 512 x 512"));

            // Stop in Calibrated, as btnStop: back to Connected, the measurement closed.
            Assert.True(model.Stop(false, null, false));
            Assert.Equal(AppState.Connected, model.StateManager.CurrentState);
            Assert.Null(model.Measurement);
            Assert.Equal(2U, daq.RunId);

            // Load Calibration Data, as btnLoad, from the TIFFs just written.
            daq.UsePedestalData = true;
            daq.PedestalDataFilePath = ped;
            daq.UseBadPixelMapData = true;
            daq.BadPixelMapDataFilePath = bad;
            CheckAndApply(model);
            Assert.True(model.LoadCalibrationData(onLogWritten));
            Assert.Equal(AppState.Calibrated, model.StateManager.CurrentState);
            Assert.Equal(CalibrationState.Loaded, model.PedestalState);
            Assert.Equal(CalibrationState.Loaded, model.BadPixMapState);

            // Run 20 events, as btnRun, with a pause and a resume on the way.
            CheckAndApply(model);
            Assert.True(model.Run(daq.IpAddress, daq.TcpPort, daq.MaxRunCount, onLogWritten));
            var run = model.Measurement;
            Assert.Equal(AppState.Running, model.StateManager.CurrentState);
            WaitUntil(() => model.GetEventCount() >= 3, () => $"Run: {model.GetEventCount()} events");
            Assert.True(model.Pause());
            Assert.Equal(AppState.Pausing, model.StateManager.CurrentState);
            Thread.Sleep(300);
            int paused = model.GetEventCount();
            Thread.Sleep(300);
            Assert.Equal(paused, model.GetEventCount());
            Assert.InRange(paused, 3, 19);
            CheckAndApply(model);
            Assert.True(model.Run(daq.IpAddress, daq.TcpPort, daq.MaxRunCount, onLogWritten));
            Assert.Equal(AppState.Running, model.StateManager.CurrentState);
            WaitForState(model, AppState.Connected, "Run");
            Assert.Equal(20, model.GetEventCount());
            Assert.Null(model.Measurement);
            string runLog = File.ReadAllText(run.FilePath("log.txt"));
            Assert.True(runLog.Contains("Run paused"), runLog);
            Assert.True(runLog.Contains("Run resumed"), runLog);
            Assert.True(runLog.Contains("Run completed"), runLog);
            Assert.True(runLog.Contains("Event Count: 20"), runLog);
            Assert.True(File.Exists(run.FilePath("sum.tif")) && File.Exists(run.FilePath("sum.txt")), runLog);
            Tiff32IO.Load32TIFFtoArray(run.FilePath("sum.tif"), out width, out height, true);
            Assert.Equal((512, 512), (width, height));
            Assert.Equal(3U, daq.RunId);
            // The threshold sums at the default threshold 0: no raw value lies at or below it, some
            // raw - pedestal values do.
            double[] Sum(string field)
            {
                var buffer = (LockedBufferByAddress<double>)typeof(MainModel).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(model);
                var frame = new double[width * height];
                buffer[0].CopyTo(frame, out _);
                return frame;
            }
            Assert.True(Sum("sumImage2dBufferThreshold").All(v => v == 0));
            Assert.Contains(Sum("sumImage2dBufferThresholdPed"), v => v < 0);

            // A second run, stopped by the user, as btnStop.
            CheckAndApply(model);
            Assert.True(model.Run(daq.IpAddress, daq.TcpPort, daq.MaxRunCount, onLogWritten));
            run = model.Measurement;
            WaitUntil(() => model.GetEventCount() >= 2, () => $"Second run: {model.GetEventCount()} events");
            Assert.True(model.Stop(false, null, false));
            Assert.Equal(AppState.Connected, model.StateManager.CurrentState);
            Assert.InRange(model.GetEventCount(), 2, 19);
            Assert.Null(model.Measurement);
            runLog = File.ReadAllText(run.FilePath("log.txt"));
            Assert.True(runLog.Contains("Run stopped by user"), runLog);
            // The stop's own TCP disconnect is no second, error stop.
            Assert.False(runLog.Contains("Disconnected"), runLog);
            Assert.Equal("0x00000000 = 00", standIn.Writes().Last(w => w.StartsWith("0x00000000 ")));

            // A calibration stopped by the user, as btnStop: back to Connected, no maps.
            daq.MaxCalibCount = 100;
            CheckAndApply(model);
            Assert.True(model.Calibrate(daq.IpAddress, daq.TcpPort, daq.MaxCalibCount, AvailableMemory(), onLogWritten));
            var stopped = model.Measurement;
            WaitUntil(() => model.GetEventCount() >= 2, () => $"Second calibration: {model.GetEventCount()} events");
            Assert.True(model.Stop(false, null, false));
            Assert.Equal(AppState.Connected, model.StateManager.CurrentState);
            Assert.Null(model.Measurement);
            runLog = File.ReadAllText(stopped.FilePath("log.txt"));
            Assert.True(runLog.Contains("Calibration stopped by user"), runLog);
            Assert.False(runLog.Contains("Disconnected"), runLog);
            Assert.False(File.Exists(stopped.FilePath("ped.tif")));

            // Disconnect, as btnDisconnect.
            Assert.True(model.Disconnect());
            Assert.Equal(AppState.Disconnected, model.StateManager.CurrentState);
        }
    }
}
