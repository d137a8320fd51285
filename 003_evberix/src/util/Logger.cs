/*
 * Writes log lines to a file on one background thread, so callers never wait on the disk.
 * WriteLine drops lines below the configured level and queues the rest as Items, each stamped with
 * the calling thread and time. The logger thread writes and flushes each Item, then raises
 * LogWritten. Dispose stops the queue and waits for the thread, so every queued line is written
 * before the file closes. RotateLog is a separate static helper that renames an oversized log into
 * numbered files.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;

namespace evberix.util;

#region Logger class

public class Logger : IDisposable
{
    private static readonly object _singleton_lock = new object();
    private static Logger? _singleton_instance;

    /// <summary>
    /// Throws until InitializeSingleton has run, so code that logs through Instance needs that call
    /// first.
    /// </summary>
    public static Logger Instance
    {
        get
        {
            if (_singleton_instance == null)
            {
                throw new InvalidOperationException("Logger is not initialized.");
            }
            return _singleton_instance;
        }
    }

    /// <summary>
    /// Only the first call creates the logger; later calls return at once and their arguments are
    /// discarded.
    /// </summary>
    public static void InitializeSingleton(string logFilePath, LogLevel logLevel, bool printThreadId = false)
    {
        lock (_singleton_lock) // singleton is thread safe
        {
            if (_singleton_instance != null)
            {
                return;
            }
            _singleton_instance = new Logger(logFilePath, logLevel, printThreadId);
        }
    }

    private readonly BlockingCollection<Item> _queue = new BlockingCollection<Item>();
    public readonly LogLevel LogLevel;
    private readonly bool _printThreadId;

    private readonly StreamWriter _writer;
    private readonly Thread _thread;
    private bool _disposed;

    public event Action<Item> LogWritten;

    public Logger(string logFilePath, LogLevel logLevel, bool printThreadId = false)
    {
        LogLevel = logLevel;
        _printThreadId = printThreadId;

        // When the file already has content, a blank line is written first so that each run starts
        // on a fresh line.
        bool hasExistingLog = File.Exists(logFilePath) && new FileInfo(logFilePath).Length > 0;

        _writer = new StreamWriter(logFilePath, append: true);

        if (hasExistingLog)
        {
            _writer.WriteLine("");
        }

        // A new Thread is a foreground thread, so it keeps the process alive until Dispose
        // completes the queue and the loop ends.
        _thread = new Thread(() => { RunThread(); });
        _thread.Start();
    }


    public void Dispose()
    {
        if (_disposed)
            return;

        // Ending the queue first lets GetConsumingEnumerable drain the remaining items and then
        // finish; the Join has to come before the writer is disposed, or the thread could write to
        // a closed stream.
        _queue.CompleteAdding();

        _thread.Join();

        _writer.Dispose();
        _disposed = true;
        GC.SuppressFinalize(this); // Suppress finalization since we have already disposed of resources.
    }

    public bool IsEnabled(LogLevel level)
    {
        // Levels compare by their enum values, so any level at or above the configured one passes.
        return level >= LogLevel;
    }

    public void WriteLine(LogLevel level, string message)
    {
        if (level < LogLevel)
            return;

        var item = new Item
        {
            Level = level,
            Message = message
        };

        // After Dispose has called CompleteAdding, BlockingCollection.Add throws
        // InvalidOperationException.
        _queue.Add(item);
    }

    public void Debug(string message) => WriteLine(LogLevel.DEBUG, message);
    public void Info(string message) => WriteLine(LogLevel.INFO, message);
    public void Warning(string message) => WriteLine(LogLevel.WARNING, message);
    public void Error(string message) => WriteLine(LogLevel.ERROR, message);
    public void Critical(string message) => WriteLine(LogLevel.CRITICAL, message);

    protected void RunThread()
    {
        foreach (var item in _queue.GetConsumingEnumerable())
        {
            // A failed write or handler is reported here, and the thread goes on with the next line.
            try
            {
                _writer.WriteLine(item.ToString(_printThreadId));
                _writer.Flush();

                // Handlers run on the logger thread and only after the line has been flushed to
                // the file.
                LogWritten?.Invoke(item);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine($"Logger thread exception: {e}");
            }
        }

        // Reached only after CompleteAdding, once the queue is empty.
        Console.WriteLine("Logger thread exiting gracefully.");
    }

    // log rotate helper: 
    public static void RotateLog(string logFilePath, long maxFileSizeBytes, int maxRotateCount)
    {
        if (maxRotateCount < 1)
            throw new ArgumentOutOfRangeException(nameof(maxRotateCount), "maxRotateCount must be >= 1");

        if (!File.Exists(logFilePath))
            return;

        FileInfo info = new FileInfo(logFilePath);
        if (info.Length <= maxFileSizeBytes)
            return;

        // Example: with maxRotateCount 3 and app.log over the limit, app.3.log and any higher
        // numbers are deleted, app.2.log becomes app.3.log, app.1.log becomes app.2.log and
        // app.log becomes app.1.log.
        string fullPath = Path.GetFullPath(logFilePath);
        string directory = Path.GetDirectoryName(fullPath);
        string baseName = Path.GetFileNameWithoutExtension(logFilePath);
        string extension = Path.GetExtension(logFilePath);

        string GetRotatedName(int index)
        {
            return Path.Combine(directory, baseName + "." + index + extension);
        }

        // delete old files
        Regex regex = new Regex("^" + Regex.Escape(baseName) + @"\.(\d+)" + Regex.Escape(extension) + "$", RegexOptions.IgnoreCase);

        // The wildcard also matches names such as app.old.log, so the regex keeps only purely
        // numeric suffixes.
        string[] existingFiles = Directory.GetFiles(directory, baseName + ".*" + extension);
        foreach (string file in existingFiles)
        {
            string fileName = Path.GetFileName(file);
            Match match = regex.Match(fileName);

            if (!match.Success)
                continue;

            if (!int.TryParse(match.Groups[1].Value, out int number))
                continue;

            if (number >= maxRotateCount)
            {
                // A failed delete is ignored, so the file stays where it is and a later File.Move
                // onto that name throws.
                try { File.Delete(file); }
                catch { }
            }
        }

        // rotate
        for (int i = maxRotateCount - 1; i >= 1; i--)
        {
            // Counting down means each destination has already been moved on or deleted before
            // something is moved onto it.
            string src = GetRotatedName(i);
            string dst = GetRotatedName(i + 1);

            if (File.Exists(src))
            {
                File.Move(src, dst);
            }
        }

        string firstRotate = GetRotatedName(1);
        File.Move(logFilePath, firstRotate);
    }

    // item for queue registration
    public class Item
    {
        public LogLevel Level { get; set; }
        public string Message { get; set; }
        public string ToString(bool printThreadId = false)
        {
            if (printThreadId)
            {
                // ThreadId and DateTime get their values when the Item is constructed in
                // WriteLine, so they show the caller and the time of the call, not the time of the
                // write.
                return $"{DateTime:yyyy/MM/dd HH:mm:ss.fff} [{Level}] [{ThreadId}] {Message}";
            }
            else
            {
                return $"{DateTime:yyyy/MM/dd HH:mm:ss.fff} [{Level}] {Message}";
            }
        }
        public int ThreadId { get; set; } = Thread.CurrentThread.ManagedThreadId;
        public DateTime DateTime { get; set; } = DateTime.Now;
    }
}

#endregion
