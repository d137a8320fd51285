/*
 * Checks the acquisition stages one at a time: SearchStage cutting header, payload and trailer
 * frames out of a byte stream split into blocks of any size, SumImageStage's common mode, and
 * ParallelPixelStage reordering a SEMTEG2 frame into image order. Each test sets the static frame
 * geometry in Params, and a ParamsScope created with the test object puts it back on Dispose. Run
 * drives a stage the way the pipeline does: input and output queues and the error callback are set
 * before Start, every block is queued, adding is completed, and the output is read only after Stop
 * returns.
 */
using System;
using System.Buffers.Binary;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using evberix.model;
using evberix.util;
using Xunit;

namespace evberix.Tests
{
    /// <summary>Restores the static frame geometry in Params that a test changes.</summary>
    internal sealed class ParamsScope : IDisposable
    {
        /// <summary>
        /// Field initialisers run before the owning test's constructor body and test code, so these
        /// hold the values from before any change.
        /// </summary>
        readonly byte[] _header = Params.Header, _trailer = Params.Trailer;
        readonly int _x = Params.X_COUNT, _y = Params.Y_COUNT, _buffer = Params.BufferSize, _payload = Params.PayloadSize, _mem = Params.MemoryAddressCount;

        public void Dispose()
        {
            // The marker arrays are restored by reference, so a test must assign new arrays to
            // Params rather than edit the shared ones in place.
            Params.Header = _header; Params.Trailer = _trailer; Params.X_COUNT = _x; Params.Y_COUNT = _y;
            Params.BufferSize = _buffer; Params.PayloadSize = _payload; Params.MemoryAddressCount = _mem;
        }
    }

    /// <summary>
    /// CalibrationTests uses the same collection name, and xUnit runs classes in one collection one
    /// after another, so no two tests change the static Params at once.
    /// </summary>
    [Collection("Params")]
    public class PipelineStageTests : IDisposable
    {
        /// <summary>
        /// The trailer used by badTrailer differs from T only in its last byte, 0x45 against 0x46.
        /// </summary>
        static readonly byte[] H = { 0xAA, 0xAA, 0x55, 0x55 }, T = { 0xBB, 0xBB, 0x44, 0x45 };
        readonly ParamsScope _params = new ParamsScope();

        public PipelineStageTests()
        {
            Logger.InitializeSingleton(Path.Combine(Path.GetTempPath(), "evberix-tests.log"), LogLevel.CRITICAL);
        }

        public void Dispose() => _params.Dispose();

        /// <summary>
        /// A frame is 4 header bytes, the payload and 4 trailer bytes, so payload 8 gives a
        /// BufferSize of 16.
        /// </summary>
        static void UseFrame(int payloadSize)
        {
            Params.Header = H; Params.Trailer = T;
            Params.PayloadSize = payloadSize; Params.BufferSize = payloadSize + 8;
        }

        static byte[] Event(params byte[] payload) => H.Concat(payload).Concat(T).ToArray();

        /// <summary>
        /// Length records how many of the rented bytes are valid; Bytes reads only that many.
        /// </summary>
        static RefCountedBuffer Block(byte[] bytes)
        {
            var b = RefCountedBuffer.Rent(bytes.Length);
            Buffer.BlockCopy(bytes, 0, b.Buffer, 0, bytes.Length);
            b.Length = bytes.Length;
            return b;
        }

        /// <summary>Runs the stage on its own thread as the pipeline does and returns what it put out.</summary>
        static List<RefCountedBuffer> Run(BlockingStage stage, IEnumerable<RefCountedBuffer> blocks)
        {
            var input = new BlockingCollection<RefCountedBuffer>();
            var output = new BlockingCollection<RefCountedBuffer>();
            Exception error = null;
            stage.SetInputQueue(input);
            stage.SetOutputQueueCollection(output);
            // A stage exception is raised on the stage's thread, so it is captured here and
            // asserted null instead of being lost.
            stage.SetOnProcessErrorOccured(e => error = e);
            stage.Start(new Measurement(DateTime.Now, "test", 1, Path.GetTempPath()));
            foreach (var b in blocks) input.Add(b);
            input.CompleteAdding();
            stage.Stop();
            Assert.Null(error);
            return output.ToList();
        }

        /// <summary>
        /// Ceiling division: the 51-byte stream of the first theory with size 7 gives (51 + 6) / 7
        /// = 8 blocks, the last holding 2 bytes. ToList rents each block once.
        /// </summary>
        static IEnumerable<RefCountedBuffer> Chunks(byte[] stream, int size) =>
            Enumerable.Range(0, (stream.Length + size - 1) / size)
                .Select(i => Block(stream.Skip(i * size).Take(size).ToArray())).ToList();

        static byte[] Bytes(RefCountedBuffer b) => b.Buffer.Take(b.Length).ToArray();

        [Theory]
        [InlineData(1)]   // header split byte by byte
        [InlineData(3)]   // partial header and partial event at block ends
        [InlineData(7)]
        [InlineData(200)] // all in one block
        public void SearchStageCutsEventsAcrossBlockBoundaries(int blockSize)
        {
            UseFrame(8);
            byte[] e0 = Event(1, 2, 3, 4, 5, 6, 7, 8);
            // The stage must take PayloadSize bytes after a header rather than scan for the next
            // marker, or this event would be cut at its own payload.
            byte[] e1 = Event(0xAA, 0xAA, 0x55, 0x55, 0xBB, 0xBB, 0x44, 0x45); // pixel data that look like markers
            byte[] e2 = Event(9, 9, 9, 9, 9, 9, 9, 9);
            // The three leading bytes include a lone 0xAA, which looks like the start of a header
            // but is not one.
            byte[] stream = new byte[] { 0x01, 0xAA, 0x02 }.Concat(e0).Concat(e1).Concat(e2).ToArray();
            var stage = new SearchStage();
            // Output numbers count up from this value: 5, 6, 7 for the three events.
            stage.SetInitialEventNumber(5);

            var events = Run(stage, Chunks(stream, blockSize));

            Assert.Equal(new[] { e0, e1, e2 }, events.Select(Bytes));
            Assert.Equal(new uint[] { 5, 6, 7 }, events.Select(e => e.EventDataNumber));
        }

        [Theory]
        [InlineData(5)]
        [InlineData(200)]
        public void SearchStageDropsFramesWithoutTrailerAndResyncsOnNextHeader(int blockSize)
        {
            UseFrame(8);
            byte[] e0 = Event(1, 2, 3, 4, 5, 6, 7, 8);
            byte[] e1 = Event(8, 7, 6, 5, 4, 3, 2, 1);
            // The 16 bytes read for this frame end inside e0's header and leave 55 01 02 03 where
            // the trailer should be, so e0 is found only if the search restarts inside the
            // rejected frame.
            byte[] truncated = H.Concat(new byte[] { 1, 2, 3, 4, 5 }).ToArray();
            byte[] badTrailer = H.Concat(new byte[] { 0, 0, 0, 0, 0, 0, 0, 0 }).Concat(new byte[] { 0xBB, 0xBB, 0x44, 0x46 }).ToArray();
            // The 0x33 after the bad trailer is junk, and the final 0xAA 0xAA is a partial header
            // at the end of the stream that yields no event.
            byte[] stream = new byte[] { 0x10, 0x20 }.Concat(truncated).Concat(e0).Concat(badTrailer)
                .Concat(new byte[] { 0x33 }).Concat(e1).Concat(new byte[] { 0xAA, 0xAA }).ToArray();

            var events = Run(new SearchStage(), Chunks(stream, blockSize));

            Assert.Equal(new[] { e0, e1 }, events.Select(Bytes));
        }

        [Fact]
        public void SearchStageStopsAtMaxEventCountAndCallsOnMaxReachedOnce()
        {
            UseFrame(8);
            byte[] e = Event(1, 2, 3, 4, 5, 6, 7, 8);
            var stage = new SearchStage();
            stage.SetMaxEventCount(2);
            int reached = 0;
            stage.SetOnMaxReached(() => reached++);

            // Four events arrive, three in the first block, yet only two come out and the callback
            // fires once.
            var events = Run(stage, new[] { Block(e.Concat(e).Concat(e).ToArray()), Block(e) });

            Assert.Equal(2, events.Count);
            Assert.Equal(1, reached);
        }

        // One address of 4 pixels, pedestal 100 and noise 2: pixels 97, 99 and 98 lie below 3 sigma
        // and give this event's common mode, -2; pixel 3 (110) is a hit and stays out.
        [Fact]
        public void SumImageStageAddsANegativeCommonModeToItsTotal()
        {
            Params.X_COUNT = 4; Params.Y_COUNT = 1; Params.MemoryAddressCount = 1;
            double[][] Map(double v) => new[] { Enumerable.Repeat(v, 4).ToArray() };
            var stage = new SumImageStage();
            stage.SetSharedBuffer(new LockedBufferByAddress<double>(1, 4));
            stage.SetThresholdBuffer(new LockedBufferByAddress<double>(1, 4));
            stage.SetThresholdPedBuffer(new LockedBufferByAddress<double>(1, 4));
            stage.SetHitCountingBuffer(new LockedBufferByAddress<double>(1, 4));
            stage.SetPedestal(Map(100));
            stage.SetGainMap(Map(1));
            stage.SetInputNoise(Map(2));
            stage.SetBadPixelMap(Map(0));

            // The payload is read as big-endian 16-bit pixels, 97, 99, 98 and 110: deviations -3,
            // -1 and -2 lie within 3 x 2 = 6 and average -2, while +10 is left out.
            Run(stage, new[] { Block(new byte[] { 0, 97, 0, 99, 0, 98, 0, 110 }) });

            Assert.Equal(1, stage.GetSumCount());
            Assert.Equal(-2, stage.GetSumCms()[0]);
        }

        // SEMTEG2 TEG frame (112 x 4, 8 memory planes). Raw layout after the 4-byte marker: 16 bytes of
        // header; with FREN each row holds the 8 planes' 112 samples one after another, without FREN
        // each plane is its own block behind a 4-byte plane header. Within 112 samples, channel block b
        // (7 samples) carries columns b, b+16, ..., b+96. Pixels are 14-bit big-endian.
        [Theory]
        [InlineData(true, false)]
        [InlineData(false, true)]
        public void ParallelPixelStageSortsSemteg2FrameIntoImageOrderKeepingEventOrder(bool fren, bool invert)
        {
            var board = new SEMTEG2.SEMTEG2();
            var setting = new SEMTEG2.SEMTEG2Setting { Teg = true, EN_FREN_x = fren };
            Params.UpdateSubBoardParam(board, setting);
            const int rows = 4, cols = 112, planes = 8;
            // Packs plane, row and column into bits 9+, 7-8 and 0-6, then adds the event number;
            // the largest value, 4079 + 4, stays under 0x3FFF.
            static ushort Pixel(int ev, int mem, int row, int col) => (ushort)(((mem << 9) | (row << 7) | col) + ev);
            int SampleOffset(int mem, int row, int col)
            {
                // For column 17: block 1, index 1, so sample 1 * 7 + 1 = 8.
                int sample = (col % 16) * 7 + col / 16;
                // 8 ushorts skip the 16-byte header. Without FREN, plane 1, row 0, column 0 lands
                // at 8 + 450 + 2 = 460, which is byte 4 + 920 = 924.
                int ushortIndex = fren ? 8 + row * cols * planes + mem * cols + sample
                                       : 8 + mem * (2 + rows * cols) + 2 + row * cols + sample;
                return 4 + 2 * ushortIndex;
            }

            var frames = new List<RefCountedBuffer>();
            for (int ev = 0; ev < 5; ev++) // one full batch of 4 and a partial one
            {
                // BufferSize here is the one set by UpdateSubBoardParam above.
                byte[] raw = new byte[Params.BufferSize];
                for (int m = 0; m < planes; m++)
                    for (int r = 0; r < rows; r++)
                        for (int c = 0; c < cols; c++)
                            BinaryPrimitives.WriteUInt16BigEndian(raw.AsSpan(SampleOffset(m, r, c)), Pixel(ev, m, r, c));
                var frame = Block(raw);
                // Numbers are set so the output order can be checked against input order.
                frame.EventDataNumber = (uint)ev;
                frames.Add(frame);
            }
            var stage = new ParallelPixelStage();
            stage.SetIndexMap(board.GetPixelIndexMap(setting));
            stage.SetInvert(invert);

            var images = Run(stage, frames);

            Assert.Equal(new uint[] { 0, 1, 2, 3, 4 }, images.Select(i => i.EventDataNumber));
            foreach (var image in images)
            {
                // The image holds only pixels, two bytes each: 8 x 4 x 112 x 2 = 7168 bytes.
                Assert.Equal(planes * rows * cols * 2, image.Length);
                int ev = (int)image.EventDataNumber;
                for (int m = 0; m < planes; m++)
                    for (int r = 0; r < rows; r++)
                        for (int c = 0; c < cols; c++)
                        {
                            ushort expected = Pixel(ev, m, r, c);
                            // Inversion mirrors a pixel within the 14-bit range.
                            if (invert) expected = (ushort)(0x3FFF - expected);
                            // Image order is plane, then row, then column.
                            int at = 2 * ((m * rows + r) * cols + c);
                            Assert.Equal(expected, BinaryPrimitives.ReadUInt16BigEndian(image.Buffer.AsSpan(at)));
                        }
            }
        }
    }
}
