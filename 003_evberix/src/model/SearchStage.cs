using evberix.util;
using System;
using System.Buffers.Binary;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace evberix.model
{
    /// <summary>
    /// A stage that searches and cuts out event data of Params.BufferSize length from the data obtained from TCP_IP.
    /// Even if a whole event is not obtained in one TCP_IP receive, the data is joined in the order of acquisition and cut out once it reaches Params.BufferSize.
    /// If a header has no trailer at the expected position, the data up to the next header is discarded.
    /// Data left at the end of a received block is kept and joined with the next received block.
    /// </summary>
    public class SearchStage : BlockingStage
    {
        /// <summary>
        /// If maxEventCount is set and the number of EventData generated reaches this value, onMaxReached is called.
        /// It is called only when onMaxReached is set.
        /// </summary>
        private Action _onMaxReached;

        private int? _maxEventCount;

        private int _eventCount;

        private Measurement _measurement;

        /// <summary>
        /// The total number of bytes processed by the Process method
        /// </summary>
        public long TotalInputSize { get; private set; }


        /// <summary>
        /// Total number of bytes in trailer and detected data
        /// </summary>
        public long TotalInputSizeWithTrailer { get; private set; }


        private readonly ElapsedTimer _timer1 = new ElapsedTimer(-1000);
        private readonly ElapsedTimer _timer2 = new ElapsedTimer(-1000);

        private uint _next_event_data_number;

        private uint _initial_event_data_number;

        private byte[] _leftover;
        private int _leftoverLength;

        private DateTime? _latestTimestamp;

        private bool _stopFlg;

        /// <summary>
        /// constructor
        /// </summary>
        public SearchStage() { }

        public override void Start(Measurement measurement)
        {
            this._measurement = measurement;
            _next_event_data_number = _initial_event_data_number;
            _eventCount = 0;
            _leftover = null;
            _leftoverLength = 0;
            _latestTimestamp = null;
            _stopFlg = false;
            TotalInputSize = 0;
            TotalInputSizeWithTrailer = 0;
            base.Start(measurement);
        }

        /// <summary>
        /// Stop the task
        /// </summary>
        public override void Stop(bool errorStopFlg = false)
        {
            base.Stop(errorStopFlg);
        }

        public int GetCurrentEventCount()
        {
            return _eventCount;
        }

        /// <summary>
        /// Set maximum event generation count
        /// EventCount is reset at Start.
        /// If the set value is reached, the event is handed over to the output queues and then OnMaxReached is executed.
        /// </summary>
        /// <param name="max">Maximum event count</param>
        public void SetMaxEventCount(int? max)
        {
            _maxEventCount = max;
        }

        /// <summary>
        /// Get the max event count
        /// </summary>
        public int? GetMaxEventCount()
        {
            return _maxEventCount;
        }

        /// <summary>
        /// Set an action to be executed when the maximum event generation count is reached
        /// </summary>
        /// <param name="onMaxReached">Action to be executed when the event generation count max is reached</param>
        public void SetOnMaxReached(Action onMaxReached)
        {
            _onMaxReached = onMaxReached;
        }

        public uint GetEventNumber()
        {
            return _next_event_data_number;
        }

        public void SetInitialEventNumber(uint number)
        {
            _initial_event_data_number = number;
        }

        /// <summary>
        /// Process incoming stream and cut fixed length event packets.
        /// Synchronizes by finding the header pattern and cuts out event packets.
        /// The incoming stream may not be aligned to a header.
        /// </summary>
        protected override IEnumerable<RefCountedBuffer> Process(RefCountedBuffer buffer)
        {
            try
            {
                TotalInputSize += buffer.Length;
                if (_leftover == null)
                {
                    // The carry-over buffer starts at twice the first block's length and grows
                    // below when a block does not fit.
                    _leftover = new byte[buffer.Length * 2];
                    _leftoverLength = 0;
                }
                if (_leftover.Length - _leftoverLength < buffer.Length)
                {
                    byte[] tmp = new byte[_leftoverLength + buffer.Length];
                    Buffer.BlockCopy(_leftover, 0, tmp, 0, _leftoverLength);
                    _leftover = tmp;
                }
                ReadOnlyMemory<byte> _currentChunk;
                // Without carried-over data, the block is parsed in place and its timestamp is
                // used. With carried-over data, the timestamp of the block where the pending data
                // began is kept.
                if (_leftoverLength > 0)
                {
                    Buffer.BlockCopy(buffer.Buffer, 0, _leftover, _leftoverLength, buffer.Length);
                    _leftoverLength += buffer.Length;
                    _currentChunk = new ReadOnlyMemory<byte>(_leftover, 0, _leftoverLength);
                }
                else
                {
                    _currentChunk = new ReadOnlyMemory<byte>(buffer.Buffer, 0, buffer.Length);
                    _latestTimestamp = buffer.Timestamp;
                }

                while (!_stopFlg)
                {
                    (int headerIndex, int headerSplitFirstLength) = IndexOfHeader(_currentChunk.Span);

                    // Warns, at most once per second, when bytes before a header are about to be
                    // dropped.
                    if (_currentChunk.Length > 0 && headerIndex != 0 && headerSplitFirstLength != 0 &&
                        _timer1.GetMsec(false) > 1000)
                    {
                        _timer1.Reset();
                        _measurement.Warning($"Unexpected data was detected before the header. " +
                            $"The data up to the next header will be discarded.");
                    }
                    if (headerIndex < 0)
                    {
                        // A partial header at the end is kept. With a 4-byte header whose first 2
                        // bytes end the chunk, those 2 bytes carry over.
                        if (headerSplitFirstLength >= 0)
                        {
                            var remaining = _currentChunk.Span.Slice(headerSplitFirstLength);
                            remaining.CopyTo(new Span<byte>(_leftover, 0, remaining.Length));
                            _leftoverLength = remaining.Length;
                            _latestTimestamp = buffer.Timestamp;
                        }
                        else
                        {
                            // No header and no partial header at the end, so the whole chunk is
                            // discarded.
                            _leftoverLength = 0;
                        }
                        yield break;
                    }

                    _currentChunk = _currentChunk.Slice(headerIndex);
                    if (_currentChunk.Length < buffer.Length)
                    {
                        _latestTimestamp = buffer.Timestamp;
                    }

                    // An incomplete event is moved to the start of the carry-over buffer.
                    // Span.CopyTo allows the overlapping copy when the chunk already lies inside
                    // _leftover.
                    if (_currentChunk.Length < Params.BufferSize)
                    {
                        var remaining = _currentChunk.Span;
                        remaining.CopyTo(new Span<byte>(_leftover, 0, _currentChunk.Length));
                        _leftoverLength = _currentChunk.Length;
                        yield break;
                    }


                    // An event is header, payload and trailer, Params.BufferSize bytes in all; the
                    // trailer is checked at its fixed offset.
                    if (CheckTrailer(_currentChunk.Span))
                    {
                        var eventBuffer = RefCountedBuffer.Rent(Params.BufferSize);
                        try
                        {
                            eventBuffer.EventDataNumber = _next_event_data_number++;
                            eventBuffer.Timestamp = _latestTimestamp;
                            var eventChunk = _currentChunk.Span;

                            eventChunk = eventChunk.Slice(0, Params.BufferSize);
                            eventChunk.CopyTo(new Span<byte>(eventBuffer.Buffer, 0, Params.BufferSize));
                            eventBuffer.Length = Params.BufferSize;
                            _eventCount++;
                        }
                        catch (Exception ex)
                        {
                            eventBuffer.Release();
                            throw;
                        }
                        _currentChunk = _currentChunk.Slice(Params.BufferSize);
                        // The count of input bytes consumed up to the end of the last cut event.
                        TotalInputSizeWithTrailer = TotalInputSize - _currentChunk.Length;
                        // The event is yielded before the max check, so the event that reaches the
                        // limit is still passed on.
                        yield return eventBuffer;

                        if (_maxEventCount != null && !_stopFlg && _eventCount >= _maxEventCount)
                        {
                            _stopFlg = true;
                            _onMaxReached?.Invoke();
                        }
                    }
                    else
                    {
                        if (_timer2.GetMsec(false) > 1000)
                        {
                            _timer2.Reset();
                            _measurement.Warning($"No corresponding trailer was found for the header. The data up to the next header will be discarded.");
                        }
                        // Only the header is skipped, so the search resumes right after the false
                        // header and a real header inside it is not missed.
                        _currentChunk = _currentChunk.Slice(Params.Header.Length);

                    }

                }
            }
            finally
            {
                buffer.Release();
            }
        }

        private (int, int) IndexOfHeader(ReadOnlySpan<byte> span)
        {
            int locallastIndex = -1;
            for (int i = 0; i <= span.Length - Params.Header.Length; i++)
            {
                // The first byte is compared before the full slice as a quick filter.
                if (span[i] == Params.Header[0] &&
                    span.Slice(i, Params.Header.Length).SequenceEqual(Params.Header))
                {
                    return (i, locallastIndex);
                }
            }
            // Tries the longest header prefix first at the end of the span; a full header was
            // already ruled out above.
            for (int i = Params.Header.Length - 1; i > 0; i--)
            {
                if (span.Length >= i &&
                    span.Slice(span.Length - i).SequenceEqual(new Span<byte>(Params.Header, 0, i)))
                {
                    locallastIndex = span.Length - i;
                    break;
                }
            }
            return (-1, locallastIndex);
        }

        private bool CheckTrailer(ReadOnlySpan<byte> span)
        {

            if (span.Length < Params.BufferSize)
            {
                return false;
            }

            var low2 = span.Slice(Params.Header.Length + Params.PayloadSize, Params.Trailer.Length);

            return low2.SequenceEqual(Params.Trailer);
        }
    }

}
