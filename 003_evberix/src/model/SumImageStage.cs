/*
 * Pipeline stage that adds each event into four per-address, per-pixel sum images held in shared
 * locked buffers: the raw sum, a thresholded raw or gain-scaled sum, a thresholded
 * pedestal-subtracted sum, and a hit-counting sum weighted by distance from the centre of a
 * window. It also adds a per-address common-mode mean and a mean above threshold to two arrays,
 * and counts the events. Start resets the count and both arrays, and each input buffer is released
 * after use.
 */
using System;
using System.Buffers.Binary;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using evberix.model;
using evberix.util;

namespace evberix.model
{
    public class SumImageStage : BlockingStage
    {
        LockedBufferByAddress<double> _sharedBuffer;
        LockedBufferByAddress<double> _sharedBufferThreshold;
        LockedBufferByAddress<double> _sharedBufferThresholdPed;
        LockedBufferByAddress<double> _sharedBufferHitCounting;
        double[][] _pedestal;
        double[][] _gainMap;
        double[][] _invGainMap;
        double[][] _inputNoise;
        double[][] _badPixelMap;
        bool _useGain;
        double _thresholdValue;
        double _hitCountingUpper;
        double _hitCountingLower;
        int _sumCount = 0;
        double[] _cms;
        double[] _cmsThreshold;



        public SumImageStage() : base() { }


        public void SetSharedBuffer(LockedBufferByAddress<double> sumImageBuffer) => _sharedBuffer = sumImageBuffer;
        public void SetThresholdBuffer(LockedBufferByAddress<double> sumImageBuffer) => _sharedBufferThreshold = sumImageBuffer;
        public void SetThresholdPedBuffer(LockedBufferByAddress<double> sumImageBuffer) => _sharedBufferThresholdPed = sumImageBuffer;
        public void SetHitCountingBuffer(LockedBufferByAddress<double> sumImageBuffer) => _sharedBufferHitCounting = sumImageBuffer;
        public void SetThreshold(double thre) => _thresholdValue = thre;
        public void SetHitCountingUpper(double upper) => _hitCountingUpper = upper;
        public void SetHitCountingLower(double lower) => _hitCountingLower = lower;
        public void SetPedestal(double[][] pedestal)
        {
            _pedestal = pedestal;
        }
        public void SetGainMap(double[][] gainMap)
        {
            _gainMap = gainMap;

            // Reciprocals are computed here so the per-pixel loop multiplies instead of divides. A
            // zero gain maps to an inverse of 0, so that pixel's gain-scaled value is always 0.
            _invGainMap = new double[gainMap.Length][];
            for( int a = 0; a < gainMap.Length; a++ )
            {
                var src = gainMap[a];
                var inv = new double[src.Length];
                _invGainMap[a] = inv;

                for( int i = 0; i < src.Length; i++ )
                {
                    double g = src[i];
                    inv[i] = (g != 0.0) ? (1.0 / g) : 0.0;
                }
            }
        }
        public void SetInputNoise(double[][] inputNoise)
        {
            _inputNoise = inputNoise;
        }
        public void SetBadPixelMap(double[][] badPixelMap)
        {
            _badPixelMap = badPixelMap;
        }
        public void SetUseGain(bool useGain) => _useGain = useGain;
        public int GetSumCount()
        {
            return _sumCount;
        }
        public double[] GetSumCms() => _cms;
        public double[] GetSumCmsThreshold() => _cmsThreshold;


        public override void Start(Measurement measurement)
        {
            // The count and both mean arrays are reset for each measurement, sized to the current
            // number of memory addresses.
            _sumCount = 0;
            _cms = new double[Params.MemoryAddressCount];
            _cmsThreshold = new double[Params.MemoryAddressCount];
            Array.Clear(_cms, 0, _cms.Length);
            Array.Clear(_cmsThreshold, 0, _cmsThreshold.Length);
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
                AddAdjustedValuesUnsafe(buffer.Buffer);
                _sumCount++;
            } finally
            {
                buffer.Release();
            }

            yield break;
        }

        unsafe void AddAdjustedValuesUnsafe(byte[] srcBytes)
        {
            // ---- local refs（参照ホイスト）----
            var pedestalArray = _pedestal;
            // The fields are copied to locals, so every address of this event uses the same maps
            // and buffers even if a setter runs meanwhile.
            var gainArray = _gainMap;
            var invGainArray = _invGainMap;
            var inputNoiseArray = _inputNoise;
            var badPixelArray = _badPixelMap;
            var _sumImageBuffer = _sharedBuffer;
            var _sumImageThreshold = _sharedBufferThreshold;
            var _sumImageThresholdPed = _sharedBufferThresholdPed;
            var _sumImageHitCounting = _sharedBufferHitCounting;

            double threshold = _thresholdValue; // 上位側閾値
            double hitUpper = _hitCountingUpper;
            double hitLower = _hitCountingLower;
            bool useGain = _useGain;

            int pixelCount = Params.PixelCount;

            // PATT手法　中心値の重みが高い
            double pre_c = (hitLower + hitUpper) / 2;
            // The hit-counting window is centred on c = (lower + upper) / 2 with half-width b =
            // (upper − lower) / 2, and its weight falls linearly from 10 at the centre to 0 at the
            // edge. With lower 20 and upper 60, c is 40, b is 20 and the slope is 0.5.
            double pre_b = (hitUpper - hitLower) / (double)2;
            double inv_b = (1 / pre_b);
            double slope = 10 * inv_b;

            // ---- loops ----
            for( int adr = 0; adr < Params.MemoryAddressCount; adr++ )
            {
                // Each address owns a contiguous block of PixelCount two-byte pixels in the
                // source.
                int srcByteBase = adr * pixelCount * Params.PixelByteSize;

                var pedestal = pedestalArray[adr];
                var gain = gainArray[adr];
                var invGain = invGainArray[adr];
                var inputNoise = inputNoiseArray[adr];
                var badPixel = badPixelArray[adr];

                var _sumImage = _sumImageBuffer[(int)adr];
                var _sumImageTh = _sumImageThreshold[(int)adr];
                var _sumImageThPed = _sumImageThresholdPed[(int)adr];
                var _sumImageHC = _sumImageHitCounting[(int)adr];

                // All four buffers of an address are locked, always in the same order, so the four
                // sums for one event are updated together.
                lock( _sumImage.SyncRoot )
                lock( _sumImageTh.SyncRoot )
                lock( _sumImageThPed.SyncRoot )
                lock( _sumImageHC.SyncRoot )
                {

                    double cm = 0, cms = 0;
                    int cmcount = 0, sum_count = 0;

                    fixed ( byte* pBytes = srcBytes )
                    fixed ( double* pPed = pedestal )
                    fixed ( double* pGain = gain )
                    fixed ( double* pInvGain = invGain )
                    fixed ( double* pInput = inputNoise )
                    fixed ( double* pBad = badPixel )
                    fixed ( double* pSum = _sumImage.GetBuffer() )
                    fixed ( double* pSumTh = _sumImageTh.GetBuffer() )
                    fixed ( double* pSumThPed = _sumImageThPed.GetBuffer() )
                    fixed ( double* pSumHC = _sumImageHC.GetBuffer() )
                    {
                        for( int p = 0; p < pixelCount; p++ )
                        {
                            // big-endian ushort
                            int bi = srcByteBase + p * Params.PixelByteSize;
                            // Pixels are big-endian: bytes 0x01 0x02 give 258.
                            double inputVal = (double)(ushort)((pBytes[bi + 0] << 8) | pBytes[bi + 1]);

                            // 非ペデ値
                            if( useGain )
                            {
                                // This sum uses the value before pedestal subtraction, scaled by
                                // the inverse gain when gain is on, and keeps only values at or
                                // below the threshold.
                                var tmpg = inputVal *pInvGain[p];
                                if( tmpg <= threshold ) pSumTh[p] += tmpg;
                            } else
                            {
                                if( inputVal <= threshold ) pSumTh[p] += inputVal;    
                            }

                            double dVal, dValTh;

                            pSum[p] += inputVal;
                            // The pedestal-subtracted value is gain-scaled only for the threshold
                            // test and for the CMS and hit-counting steps below; the raw sum above
                            // is unscaled.
                            dVal = dValTh = (inputVal - pPed[p]);
                            if( useGain )
                            {
                                dVal *= pInvGain[p];
                            }

                            {
                                // The test uses the possibly gain-scaled value, but the amount
                                // added is the unscaled pedestal-subtracted value.
                                if( dVal <= threshold )
                                    pSumThPed[p] += inputVal - pPed[p];
                            }



                            // CMS/CMST用のしきい値計算
                            if( (pInput[p] != 0) || (pBad[p]!=0 ))
                            {
                                // Only pixels with a nonzero noise or bad-pixel entry, whose
                                // pedestal-subtracted value is below three times the noise, count
                                // towards the common mode. Among them, those whose scaled value is
                                // above the threshold also feed the second mean.
                                if( (inputVal - pPed[p]) < 3 * pInput[p] )
                                {
                                    if( dVal > threshold )
                                    {
                                        cms += dVal;
                                        cmcount++;
                                    } //END  if(dVal > threshold)

                                    cm += dVal;
                                    sum_count++;
                                } //END if((inputVal-pedestal[p]) < 3*m_inputNoise[p])
                            }

                            // PATT手法 ヒットカウンティング
                            double tmp_val = dVal - pre_c;
                            // With c 40, b 20 and slope 0.5 from the example above, a value of 50
                            // is 10 from the centre and adds 5, while 65 is 25 away and adds
                            // nothing.
                            if( tmp_val < 0 ) tmp_val *= -1;

                            if( tmp_val <= pre_b ) pSumHC[p] += (10 - tmp_val * slope);
                        } //END for(p=0; p<GetPixcelCount(); p++)

                        // Each event adds its own mean to the address's total, so after N events
                        // the array holds the sum of N per-event means. An address with no
                        // qualifying pixels adds 0.
                        _cms[adr] += (sum_count > 0) ? cm / sum_count : 0;
                        _cmsThreshold[adr] += (cmcount > 0) ? cms / cmcount : 0;

                    } //END fixed
                }
            }
        }

  

    }



}
