/*
 * Names one measurement run and builds its directory and file paths from prefix, run id and start
 * date. Initialize creates that directory, opens the run log and copies three settings files from
 * the install directory into it, so it must come before any file is written there. The logging
 * methods write to the run log and, by default, to the system logger under one lock that Dispose
 * also takes.
 */
using evberix.util;
using System;
using System.IO;
using System.IO.Compression;

namespace evberix.model
{
    /// <summary>
    /// Holds the information of one measurement run: its output directory, its file names and its log.
    /// Messages are written to the measurement log and, optionally, to the system log.
    /// </summary>
    public class Measurement : IDisposable
    {
        public DateTime StartTime { get; private set; }
        public string Prefix { get; private set; }
        public uint RunId { get; private set; }
        public Logger MeasLog { get; private set; }
        public string BaseName
        {
            get
            {
                // RunId is padded to four digits, e.g. prefix "RUN" and run id 7 give "RUN0007_"
                // followed by the start date as yyyyMMdd; ids above 9999 keep all their digits.
                return $"{Prefix}{RunId:D4}_{StartTime:yyyyMMdd}";
            }
        }
        public string OutputDirectoryPath { get; private set; }
        public string MeasDirectoryPath
        {
            get
            {
                return Path.Combine(this.OutputDirectoryPath, this.BaseName);
            }
        }
        public Exception? Exception { get; set; }

        private readonly object _lock = new object();


        public Measurement(DateTime startTime, string prefix, uint runId, string outputDirectoryPath)
        {
            // Trimmed before the check, so a prefix of only spaces is rejected too.
            prefix = prefix?.Trim();
            if (string.IsNullOrEmpty(prefix))
            {
                throw new ArgumentException("Prefix cannot be empty.", nameof(prefix));
            }
            if (string.IsNullOrEmpty(outputDirectoryPath))
            {
                throw new ArgumentNullException(nameof(outputDirectoryPath), "Output directory path cannot be null.");
            }

            this.StartTime = startTime;
            this.Prefix = prefix;
            this.RunId = runId;
            this.OutputDirectoryPath = outputDirectoryPath;
        }

        public void Initialize(LogLevel logLevel, bool logPrintThreadId, Action<util.Logger.Item> OnLogWritten = null)
        {
            // A run whose base name already has a directory is refused rather than mixed with
            // earlier files.
            if (Directory.Exists(this.MeasDirectoryPath))
            {
                throw new MeasurementDirectoryAlreadyExistsException(this.MeasDirectoryPath);
            }
            Directory.CreateDirectory(this.MeasDirectoryPath);
            this.MeasLog = new Logger(
                this.FilePath("log.txt"),
                logLevel,
                logPrintThreadId);
            if (OnLogWritten != null)
            {
                this.MeasLog.LogWritten += OnLogWritten;
            }

            // Each copy is named BaseName_ plus the original name inside the run directory.
            File.Copy(Utils.InstallDirFilePath("setting.json"), this.FilePath("setting.json"));
            File.Copy(Utils.InstallDirFilePath("config.json"), this.FilePath("config.json"));
            File.Copy(Utils.InstallDirFilePath("s3register.txt"), this.FilePath("s3register.txt"));
        }

        public void Dispose()
        {
            // Taking the same lock as the logging methods keeps a write from reaching a disposed
            // logger; afterwards messages go only to the system logger.
            lock (_lock)
            {
                this.MeasLog?.Dispose();
                this.MeasLog = null;
            }
        }

        public void Dispose(Exception? exception = null)
        {
            Dispose();
            // The exception is recorded after the run log is closed, so it is not written to that
            // log here.
            this.Exception = exception;
        }

        public string FilePath(string postfix)
        {
            if (string.IsNullOrEmpty(postfix))
            {
                throw new ArgumentException("Postfix cannot be empty.", nameof(postfix));
            }
            // E.g. postfix "log.txt" gives MeasDirectoryPath joined with "RUN0007_<date>_log.txt".
            return Path.Combine(this.MeasDirectoryPath, this.BaseName + "_" + postfix);
        }

        public void Debug(string message, bool toSystem = true)
        {
            // The lock keeps the run-log and system-log writes of one message together and
            // excludes a concurrent Dispose.
            lock (_lock)
            {
                MeasLog?.Debug(message);
                if (toSystem)
                {
                    Logger.Instance.Debug(message);
                }
            }
        }

        public void Info(string message, bool toSystem = true)
        {
            lock (_lock)
            {
                MeasLog?.Info(message);
                if (toSystem)
                {
                    Logger.Instance.Info(message);
                }
            }
        }

        public void Warning(string message, bool toSystem = true)
        {
            lock (_lock)
            {
                MeasLog?.Warning(message);
                if (toSystem)
                {
                    Logger.Instance.Warning(message);
                }
            }
        }

        public void Error(string message, bool toSystem = true)
        {
            lock (_lock)
            {
                MeasLog?.Error(message);
                if (toSystem)
                {
                    Logger.Instance.Error(message);
                }
            }
        }
        public void Critical(string message, bool toSystem = true)
        {
            lock (_lock)
            {
                MeasLog?.Critical(message);
                if (toSystem)
                {
                    Logger.Instance.Critical(message);
                }
            }
        }
    }
}
