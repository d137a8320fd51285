/*
 * Appends each buffer it receives to the file at FilePath and yields nothing, so it ends a
 * pipeline branch. When an index map is set, payload bytes are reordered through a scratch buffer
 * before writing. Start opens the stream and Stop closes it, and Truncate works only while the
 * stream is closed.
 */
using evberix.util;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;

namespace evberix.model
{
    /// <summary>
    /// Write data to temporary files with append
    /// </summary>
    public class FileAppendStage : BlockingStage
    {
        public string FilePath { get; set; }
        public long InitialFileSize { get; private set; }
        private FileStream _fs;
        /// <summary>
        /// Reused on every call; only its first Params.PayloadSize bytes are written.
        /// </summary>
        private readonly byte[] _scratchBuffer = new byte[Params.BufferSize];

        private int[] _indexMap;

        public FileAppendStage() { }

        public void SetIndexMap(int[] indexMap)
        {
            _indexMap = indexMap;
        }

        /// <summary>
        /// Start writing to file
        /// </summary>
        public override void Start(Measurement measurement)
        {
            if (_fs != null)
            {
                throw new InvalidOperationException($"File stream is already open. Please stop the stage before starting again.");
            }

            _fs = new FileStream(
                FilePath,
                FileMode.Append, FileAccess.Write, FileShare.Read,
                Params.BufferSize, useAsync: false);
            // Size before this run's appends, e.g. 1000 for an existing 1000-byte file.
            InitialFileSize = _fs.Length;
            base.Start(measurement);
        }

        /// <summary>
        /// Stop writing to file
        /// </summary>
        public override void Stop(bool errorStopFlg = false)
        {
            // The base stop joins the worker first, so no Write runs while the stream is flushed
            // and disposed.
            base.Stop(errorStopFlg);
            _fs?.Flush();
            _fs?.Dispose();
            _fs = null;
        }

        /// <summary>
        /// Truncate the file to the maximum size
        /// </summary>
        /// <param name="maxFileSize">Maximum file size</param>
        public void Truncate(long maxFileSize)
        {
            if (_fs != null)
                throw new InvalidOperationException($"Tried to truncate the file, but it is open: {FilePath}");
            using var fs = new FileStream(FilePath, FileMode.Open, FileAccess.Write);
            Logger.Instance.Debug($"Truncate file {fs.Length} to {Math.Min(maxFileSize, fs.Length)}: {FilePath}");
            // Only shortens: a 5000-byte file with maxFileSize 4096 becomes 4096 bytes, with 8000
            // it stays 5000.
            fs.SetLength(Math.Min(maxFileSize, fs.Length));
        }

        protected override IEnumerable<RefCountedBuffer> Process(RefCountedBuffer buffer)
        {
            try
            {
                if (_indexMap != null)
                {
                    for (int i = 0; i < Params.PayloadSize && i < _indexMap.Length; i++)
                    {
                        // Source bytes are read from offset 4, e.g. _indexMap[0] = 2 copies buffer
                        // byte 6 into position 0; positions past the map's length keep earlier
                        // scratch contents.
                        _scratchBuffer[i] = buffer.Buffer[4 + _indexMap[i]];
                    }
                    _fs.Write(_scratchBuffer, 0, Params.PayloadSize);
                    // Nothing is yielded, and the finally releases the input buffer when the base
                    // loop finishes enumerating.
                    yield break;
                }
                _fs.Write(buffer.Buffer, 0, buffer.Length);
            }
            finally
            {
                buffer.Release();
            }
        }
    }
}
