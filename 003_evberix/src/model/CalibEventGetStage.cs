/*
 * Pipeline stage that hands each of the first _calibNum incoming event buffers to CopyEventUnsafe,
 * together with the shared calibration buffer and a running slot index. It then discards every
 * later buffer and passes nothing downstream.
 */
using System;
using System.Buffers.Binary;
using System.Collections.Concurrent;
using System.Collections.Generic;
using evberix.model;
using evberix.util;

namespace evberix.model
{
    public partial class CalibEventGetStage : BlockingStage
    {

        List<ushort[]>[] _sharedCalibEventBuffer;
        int _calibNum;
        int _currentCalibCount;

        public CalibEventGetStage() : base() { }

        public void SetSharedCalibEventBuffer(List<ushort[]>[] calibEventBuffer) => _sharedCalibEventBuffer = calibEventBuffer;
        public void SetCalibNum(int calinNum) => _calibNum = calinNum;

        public void ReleaseSharedBuffer() => _sharedCalibEventBuffer = null;

        public override void Start(Measurement measurement)
        {
            // Resetting the count here lets a new measurement fill the calibration slots again
            // from index zero.
            _currentCalibCount = 0;
            base.Start(measurement);
        }
        public override void Stop(bool errorStopFlg = false)
        {

            base.Stop(errorStopFlg);
        }

        // バッファ処理を定義する。
        protected override IEnumerable<RefCountedBuffer> Process(RefCountedBuffer buffer)
        {
            try
            {
                if( _currentCalibCount < _calibNum )
                {
                    // The count only advances after the copy returns, so if the copy throws, the
                    // next buffer is given the same slot; the finally always releases the input.
                    CopyEventUnsafe(buffer.Buffer, _sharedCalibEventBuffer, _currentCalibCount);_currentCalibCount++;
                }
            } finally { buffer.Release(); }

            yield break;
        }
    }
}
