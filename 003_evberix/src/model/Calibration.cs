/*
 * Holds per-pixel calibration tables for each memory address and computes them from raw detector
 * events: pedestal means, noise levels, and a bad-pixel map built from both. CalcPedestal must run
 * before CalcNoise, which subtracts the stored pedestal, and CalcBadPixelMap reads both the
 * pedestal and input-noise tables. Each table is one array per memory address, sized from Params
 * when the object is built. Results are read through the getters or written out as TIFF images.
 */
using System;
using System.Collections.Generic;
using evberix.file_format;

namespace evberix.model
{
    public class Calibration
    {
        private readonly double[][] _ped;
        private readonly double[][] _tno;
        private readonly double[][] _ino;
        private readonly double[][] _bad;
        /// <summary>
        /// Captured once at construction; later changes to Params geometry do not resize these
        /// tables.
        /// </summary>
        private readonly int _pixelCount;

        public Calibration()
        {
            _pixelCount = Params.PixelCount;
            _ped = new double[Params.MemoryAddressCount][];
            _tno = new double[Params.MemoryAddressCount][];
            _ino = new double[Params.MemoryAddressCount][];
            _bad = new double[Params.MemoryAddressCount][];

            for(int i = 0; i<Params.MemoryAddressCount;i++)
            {
                _ped[i] = new double[_pixelCount];
                _tno[i] = new double[_pixelCount];
                _ino[i] = new double[_pixelCount];
                _bad[i] = new double[_pixelCount];
            }
        }

        /// <summary>
        /// Returns the stored array itself, so callers see later recalculations and any change they
        /// make alters the table.
        /// </summary>
        public double[] GetPedestal(int memoryAddress)
        {
            return _ped[memoryAddress];
        }

        public double[] GetInputNoise(int memoryAddress)
        {
            return _ino[memoryAddress];
        }

        public double[] GetBadPixelMap(int memoryAddress)
        {
            return _bad[memoryAddress];
        }

        /// <summary>
        /// Events whose length differs from the pixel count are skipped. Example: a pixel reading
        /// 100, 102 and 104 gets pedestal 102. If no event matches, each sum is divided by zero and
        /// every pedestal becomes NaN.
        /// </summary>
        public void CalcPedestal(IEnumerable<ushort[]> events, int memoryAddress)
        {
            Array.Clear(_ped[memoryAddress], 0, _pixelCount);

            int eventCount = 0;

            foreach(var e in events)
            {
                if(e.Length == _pixelCount)
                {
                    for (int j = 0; j < _pixelCount; j++)
                    {
                        _ped[memoryAddress][j] += e[j];
                    }

                    eventCount ++;
                }
            }

            for(int j=0; j<_pixelCount; j++)
            {
                _ped[memoryAddress][j] /= eventCount;
            }
        }

        /// <summary>
        /// The events sequence is enumerated twice, so it must yield the same events both times.
        /// </summary>
        public void CalcNoise(IEnumerable<ushort[]> events, int memoryAddress)
        {
            Array.Clear(_tno[memoryAddress], 0, _pixelCount);
            Array.Clear(_ino[memoryAddress], 0, _pixelCount);

            double modeNoise = 0;

            int eventCount = 0;
            int noiseEventCount = 0;

            foreach (var e in events)
            {
                if (e.Length == _pixelCount)
                {
                    for (int j = 0; j < _pixelCount; j++)
                    {
                        double v = e[j] - _ped[memoryAddress][j];
                        _tno[memoryAddress][j] += v * v;

                        // Summed over every pixel of every event; divided below, this is the
                        // common offset shared by the whole frame.
                        modeNoise += v;
                    }

                    eventCount++;
                }
            }

            modeNoise /= (double)eventCount * _pixelCount;

            foreach (var e in events)
            {
                if (e.Length == _pixelCount)
                {
                    for (int j = 0; j < _pixelCount; j++)
                    {
                        // Input noise removes that common offset before squaring, so a frame-wide
                        // shift does not count as pixel noise.
                        double v = e[j] - _ped[memoryAddress][j] - modeNoise;
                        _ino[memoryAddress][j] += v * v;
                    }

                    noiseEventCount++;
                }
            }

            for (int j = 0; j < _pixelCount; j++)
            {
                // Both tables become RMS values. Example: pedestal 100, readings 101 and 99 and a
                // common offset of 0 give sqrt((1 + 1) / 2) = 1.
                _ino[memoryAddress][j] = Math.Sqrt(_ino[memoryAddress][j] / noiseEventCount);
                _tno[memoryAddress][j] = Math.Sqrt(_tno[memoryAddress][j] / noiseEventCount);
            }
        }

        public void CalcBadPixelMap(int memoryAddress)
        {
            Array.Clear(_bad[memoryAddress], 0, _pixelCount);

            // Calc average
            var noiseAve = 0.0;
            var noiseSD = 0.0;
            var pedAve = 0.0;
            var pedSD = 0.0;

            //ino
            for (var yx = 0; yx < _pixelCount; yx++)
            {
                noiseAve += _ino[memoryAddress][yx];
            }
            noiseAve /= _pixelCount;

            for (var yx = 0; yx < _pixelCount; yx++)
            {
                var d = _ino[memoryAddress][yx] - noiseAve;
                noiseSD += d * d;
            }
            // Population standard deviation, dividing by the pixel count rather than by the count
            // minus one.
            noiseSD = Math.Sqrt(noiseSD / _pixelCount);

            //ped
            for (var yx = 0; yx < _pixelCount; yx++)
            {
                pedAve += _ped[memoryAddress][yx];
            }
            pedAve /= _pixelCount;

            for (var yx = 0; yx < _pixelCount; yx++)
            {
                var d = _ped[memoryAddress][yx] - pedAve;
                pedSD += d * d;
            }
            pedSD = Math.Sqrt(pedSD / _pixelCount);

            //makeBadPixelMap 
            for (var yx = 0; yx < _pixelCount; yx++)
            {
                // Only unusually high input noise flags a pixel; with mean 2 and SD 0.5, values
                // above 3.5 are flagged.
                if (_ino[memoryAddress][yx] > noiseAve + noiseSD * 3)
                {
                    _bad[memoryAddress][yx] = 1;
                }
                else
                {
                    _bad[memoryAddress][yx] = 0;
                }

                // The pedestal test is two-sided and can set a flag that the noise test left at 0.
                if(Math.Abs(_ped[memoryAddress][yx] - pedAve) > pedSD * 3)
                {
                    _bad[memoryAddress][yx] = 1;
                }
            }
        }

        public void SavePedestalTiff(string filepath, int memoryAddress)
        {
            // The image size comes from the current Params, not from the pixel count captured at
            // construction.
            Tiff32IO.SaveArray32TIFF(_ped[memoryAddress], filepath, (uint)Params.X_COUNT, (uint)Params.Y_COUNT, true);
        }

        public void SaveBadPixelMapTiff(string filepath, int memoryAddress)
        {
            Tiff32IO.SaveArray32TIFF(_bad[memoryAddress], filepath, (uint)Params.X_COUNT, (uint)Params.Y_COUNT, true);
        }
    }
}
