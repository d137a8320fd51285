/*
 * Pipeline stage that, at most once per configured interval, converts an event's big-endian pixel
 * bytes into 16-bit values and copies them address by address into a shared buffer, together with
 * the event number and timestamp. It consumes every buffer without passing anything downstream,
 * but keeps a reference to the latest one so that Stop can copy the final event.
 */
using System;
using System.Buffers.Binary;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Security.Cryptography;
using evberix.util;

namespace evberix.model
{
    public class PeriodicCopyStage : BlockingStage
    {
        int _intervalMs;
        LockedBufferByAddress<ushort> _sharedBuffer;
        DateTime? _lastCopyTime = null;
        ushort[] _reuseBuffer = new ushort[Params.PixelCount];
        RefCountedBuffer _latestBuffer = null;

        public PeriodicCopyStage() : base() { }

        public override void Start(Measurement measurement)
        {
            // 測定再開に備え初期化
            _lastCopyTime = null;
            _reuseBuffer = new ushort[Params.PixelCount];
            _latestBuffer = null;
            base.Start(measurement);
        }

        public void SetIntervalMs( int interval) => _intervalMs = interval;
        public void SetSharedBuffer(LockedBufferByAddress<ushort> imageBuffer) => _sharedBuffer = imageBuffer;

        // バッファ処理を定義する。
        protected override IEnumerable<RefCountedBuffer> Process(RefCountedBuffer buffer)
        {
            try
            {
                var now = DateTime.Now;
                // Before the first copy the interval counts as infinite, so the first buffer is
                // always copied. Time is measured from the last copy, so with a 100 ms interval,
                // buffers at 0, 40 and 120 ms copy only the first and the last.
                var interval = _lastCopyTime == null ? double.MaxValue : (now - _lastCopyTime.Value).TotalMilliseconds;

                if( interval >= _intervalMs )
                {
                    CopyVisualizerEvent(buffer, now);
                }
            } finally
            {
                _latestBuffer?.Release();
                // The new buffer replaces the held one instead of being released, which keeps
                // exactly one reference alive until the next buffer or Stop.
                _latestBuffer = buffer; // 終了時の最終バッファ
            }
            yield break;
        }

        public override void Stop(bool errorStopFlg = false)
        {
            base.Stop(errorStopFlg);

            try
            {
                // After an error stop the final buffer is only released, not copied. Exceptions
                // from the final copy are ignored so that the release still happens.
                if( !(errorStopFlg) && ( _latestBuffer != null ) )
                {
                    CopyVisualizerEvent(_latestBuffer, DateTime.Now);
                }
            } catch
            {
                // nop
            }
            finally
            {
                _latestBuffer?.Release();
            }

        }

        void CopyVisualizerEvent( RefCountedBuffer buffer, DateTime now )
        {
            ReadOnlySpan<byte> all = buffer.Buffer.AsSpan(0, Params.PixelDataSize);

            for( int addr = 0; addr < Params.MemoryAddressCount; addr++ )
            {
                int srcByteBaseForAddr = addr * Params.PixelCount * Params.PixelByteSize;
                var addrByteSlice = buffer.Buffer.AsSpan(srcByteBaseForAddr, Params.PixelCount * Params.PixelByteSize);

                // ここでエンディアン変換（ロック外）
                for( int p = 0; p < Params.PixelCount; p++ )
                {
                    // Two bytes per pixel, high byte first.
                    int bi = p * 2;
                    _reuseBuffer[p] = BinaryPrimitives.ReadUInt16BigEndian(addrByteSlice.Slice(bi, 2));
                }

                // 「最終形の ushort」を渡してロック内はコピーだけ
                _sharedBuffer[addr].CopyFrom(_reuseBuffer, buffer.EventDataNumber);
            }

            _sharedBuffer.eventDateTime = buffer.Timestamp; // メタ更新を行う。
            _lastCopyTime = now;
        }
    }

}
