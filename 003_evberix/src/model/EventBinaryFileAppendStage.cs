/*
 * Pipeline stage that appends every event to a binary file. A new file first gets an eight-byte
 * file ID. Each event is then written as one record per memory address, where a record is a
 * 68-byte big-endian header followed by that address's raw pixel payload. Start opens the stream,
 * Process writes and releases each buffer, and Stop flushes and closes the stream.
 */
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using evberix.util;

namespace evberix.model
{
    public class EventBinaryFileAppendStage : BlockingStage
    {
        public string FilePath { get; set; }

        static readonly DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        FileStream _fs;
        Header _header;
        /// <summary>
        /// Reused scratch space for each header; with Pack = 1 the struct marshals to
        /// 4+4+8+2+2+44+4 = 68 bytes, which matches the offsets written below.
        /// </summary>
        readonly byte[] _headerBytes = new byte[Marshal.SizeOf<Header>()];


        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct Header
        {
            public uint EventDataNumber;           // 4 bytes  (section2: イベント番号)
            public uint SubEventDataNumber;        // 4 bytes  (section2: サブイベント番号)
            public ulong TimestampMicroseconds;    // 8 bytes  (section2: 取得時間)
            public ushort Width;                   // 2 bytes  (section3: 画像幅)
            public ushort Height;                  // 2 bytes  (section3: 画像高さ)
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 44)]
            public byte[] Reserved;                // 44 bytes (section3: 予備)
            public uint PayloadSize;               // 4 bytes  (section5: データサイズ)
        }

        public EventBinaryFileAppendStage() : base()
        {
        }

        public override void Start(Measurement measurement)
        {
            // This is checked before opening, because FileMode.Append creates the file, and only a
            // new file gets the ID.
            bool fileExists = File.Exists(FilePath);

            _fs = new FileStream(
                FilePath,
                FileMode.Append,
                FileAccess.Write,
                FileShare.Read,
                Params.EventBinaryBufferSize,
                false);

            if( !fileExists )
            {
                // A wrong-length ID throws before anything is written, but after the stream has
                // been opened.
                if( Params.EventBinaryFileID.Length != 8 ) throw new InvalidDataException("Event Binary File ID is invalid.");
                _fs.Write(Params.EventBinaryFileID, 0, Params.EventBinaryFileID.Length);
            }

            base.Start(measurement);
        }

        public override void Stop(bool errorStopFlg = false)
        {
            base.Stop(errorStopFlg);
            _fs?.Flush();
            _fs?.Dispose();
            // Clearing the field makes a second Stop call skip the flush and dispose.
            _fs = null;
        }


        protected override IEnumerable<RefCountedBuffer> Process(RefCountedBuffer buffer)
        {
            try
            {
                _header.EventDataNumber = buffer.EventDataNumber;
                int payload = Params.PixelCount * Params.PixelByteSize;

                // Timestamp is nullable. A null timestamp becomes 0; otherwise the ticks since the
                // Unix epoch are divided by ten to give microseconds, so 25 ticks become 2 us.
                _header.TimestampMicroseconds = (ulong)((buffer.Timestamp - epoch)?.Ticks / 10 ?? 0); // 1 tick = 100ns, 1us = 10 ticks
                _header.Width = (ushort)Params.X_COUNT;
                _header.Height = (ushort)Params.Y_COUNT;
                _header.PayloadSize = (uint)payload;

                // Pixels
                for( int address = 0; address < Params.MemoryAddressCount; address++ )
                {
                    // Each address gets its own record, with the address as the sub-event number
                    // and the payload taken from offset address × payload. With a 1000-byte
                    // payload, address 2 writes bytes 2000 to 2999 of the buffer.
                    _header.SubEventDataNumber = (uint)address;
                    var readSize = address * payload;

                    WriteHeaderBigEndian(_fs, in _header);
                    _fs.Write(buffer.Buffer, readSize, payload);
                }
            }
            finally
            {
                buffer.Release();
            }

            yield break;
        }

        void WriteHeaderBigEndian(Stream s, in Header h)
        {
            int pos = 0;
            var dst = _headerBytes.AsSpan();
            BinaryPrimitives.WriteUInt32BigEndian(dst.Slice(pos, 4), h.EventDataNumber); pos += 4;
            BinaryPrimitives.WriteUInt32BigEndian(dst.Slice(pos, 4), h.SubEventDataNumber); pos += 4;
            BinaryPrimitives.WriteUInt64BigEndian(dst.Slice(pos, 8), h.TimestampMicroseconds); pos += 8;
            BinaryPrimitives.WriteUInt16BigEndian(dst.Slice(pos, 2), h.Width); pos += 2;
            BinaryPrimitives.WriteUInt16BigEndian(dst.Slice(pos, 2), h.Height); pos += 2;
            // The reserved bytes are zeroed here, whatever the struct's Reserved array holds.
            dst.Slice(pos, 44).Clear(); pos += 44;
            BinaryPrimitives.WriteUInt32BigEndian(dst.Slice(pos, 4), h.PayloadSize); pos += 4;

            // ensure整数幅で全部書けている前提（pos==68）
            s.Write(_headerBytes, 0, _headerBytes.Length);
        }



    }
}
