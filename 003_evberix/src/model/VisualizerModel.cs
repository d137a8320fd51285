/*
 * Turns the live and summed detector frames into the values of the selected viewer mode, then
 * draws, analyses and saves them. The value arrays exist only after Initialize, and every Create
 * method returns at once before it. ConvertVizualizationValue and ConvertVizualization2DSumValue
 * each fill one value array per address and then the summed slot. The Create methods read those
 * arrays to build bitmaps, histograms, projections and a per-address pixel graph. The Save and
 * LiveOutput methods write what was last built, as PNG, tab-separated text or TIFF, and throw
 * InvalidOperationException where nothing has been built yet. Initialize resets the sum count and
 * common-mode arrays handed in through the setters, so those setters take effect only when called
 * after it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using evberix.file_format;
using evberix.util;
using SubBoardInterface;

namespace evberix.model
{
    /// <summary>
    /// Turns the live and sum buffers into the values of the selected viewer mode and draws the
    /// viewer pictures from them. Every per-address array has one more slot, index
    /// MemoryAddressCount, which holds the form summed over all memory addresses (MASum). The MASum
    /// views scale every fixed value range by the address count, as the Viewer Control shows.
    /// </summary>
    public partial class VisualizerModel
    {
        private DaqSetting _daqSetting = new DaqSetting();
        private VisualizationSetting _visualizationSetting = new VisualizationSetting();

        /// <summary>
        /// Live frame source; ConvertVizualizationValue returns at once while it is null.
        /// </summary>
        private LockedBufferByAddress<ushort> _imageBuffer;
        /// <summary>
        /// Plain sum of raw frames, read by the sum conversion without the ADU threshold in every
        /// mode but hit counting; that conversion throws while it is null.
        /// </summary>
        private LockedBufferByAddress<double> _sumBuffer;
        // DaqControlModel.Run hands this one to SumImageStage.SetThresholdPedBuffer, which sums
        // raw - pedestal at or below the threshold into it...
        private LockedBufferByAddress<double> _sumBufferThreshold;
        // ...and this one to SetThresholdBuffer, which sums the raw values at or below it.
        private LockedBufferByAddress<double> _sumBufferThresholdPed;
        /// <summary>
        /// Read only in hit_counting mode of the sum conversion.
        /// </summary>
        private LockedBufferByAddress<double> _sumBufferHitCounting;

        /// <summary>
        /// One array per memory address, indexed by pixel as row * X_COUNT + column.
        /// </summary>
        private double[][] _pedestal;
        private double[][] _gainMap;
        private double[][] _inputNoise;
        private double[][] _badPixelMap;
        /// <summary>
        /// Number of events in the sums; without the threshold the sum conversion takes this many
        /// pedestals off each raw sum.
        /// </summary>
        private int _sumCount;
        /// <summary>
        /// Per-address common mode of the sums, plain and thresholded; a null array reads as 0 for
        /// every address.
        /// </summary>
        private double[] _sumCms;
        private double[] _sumCmsThreshold;
        private DateTime? _startUtc;
        /// <summary>
        /// Stays -1 until the first live conversion, then holds the index that the copy of address
        /// 0 reported.
        /// </summary>
        private long _eventIndex = -1;
        /// <summary>
        /// Taken from the live buffer after each live conversion and cleared by Initialize.
        /// </summary>
        private DateTime? _eventDateTimeUtc;

        // Frame geometry taken at Initialize, the one the buffers were allocated with.
        private readonly int _addressCount;
        /// <summary>
        /// Row length behind every pixel index: pixel (column, row) sits at row * _xCount + column.
        /// </summary>
        private int _xCount;
        /// <summary>
        /// Live and sum viewer values, one array per address plus the MASum slot; null until
        /// Initialize, which is what the Create methods test.
        /// </summary>
        private double[][] _values;
        private double[][] _sumValues;
        /// <summary>
        /// Scratch frames reused for every address and every call, so a conversion allocates no
        /// frame-sized array.
        /// </summary>
        private ushort[] _rawFrame;
        private double[] _sumFrame;

        /// <summary>
        /// Built histograms and projections per slot; an entry stays null until its Create call and
        /// is cleared again by Initialize.
        /// </summary>
        private readonly int[][] _hist;
        private readonly double[][] _projX;
        private readonly double[][] _projY;
        /// <summary>
        /// One value per real address for the pixel last picked, with no MASum entry.
        /// </summary>
        private double[] _memoryAddressGraph;
        /// <summary>
        /// Lower data bound each histogram was built from, so bin i of the text save starts at
        /// _histMin + i * _histBinWidth.
        /// </summary>
        private readonly int[] _histMin;
        private int _histBinWidth;
        private int _projXStart;
        private int _projYStart;

        /// <summary>
        /// Stored bitmaps per slot; each is disposed when the next Create of its slot or Initialize
        /// replaces it, so callers must not keep using it after that.
        /// </summary>
        private readonly Bitmap[] _bmp2d;
        private readonly Bitmap[] _bmp2dSum;
        private readonly Bitmap[] _bmpHist;
        private readonly Bitmap[] _bmpProjX;
        private readonly Bitmap[] _bmpProjY;
        private Bitmap _bmpMemoryAddressGraph;
        private Bitmap _bmpSequential;

        /// <summary>
        /// Sizes the per-slot arrays once; their entries stay null until Initialize and the Create
        /// methods fill them.
        /// </summary>
        public VisualizerModel(AppConfig appConfig)
        {
            // The board, and with it the address count, is fixed for the life of the process.
            _addressCount = Params.MemoryAddressCount;
            // One slot per address plus MASum at index _addressCount: with 4 addresses, slots 0 to
            // 3 hold the addresses and slot 4 the sum.
            int slots = _addressCount + 1;
            _hist = new int[slots][];
            _histMin = new int[slots];
            _projX = new double[slots][];
            _projY = new double[slots][];
            _bmp2d = new Bitmap[slots];
            _bmp2dSum = new Bitmap[slots];
            _bmpHist = new Bitmap[slots];
            _bmpProjX = new Bitmap[slots];
            _bmpProjY = new Bitmap[slots];
        }

        public void UpdateSettings(DaqSetting daqSetting, VisualizationSetting visualizationSetting, ISubBoardSetting subBoardSetting)
        {
            // A new instance filled by Utils.CopyPropertiesTo, so the model does not keep the
            // caller's object; the live conversion reads the gain switch and the hit window from
            // it.
            _daqSetting = new DaqSetting();
            Utils.CopyPropertiesTo(daqSetting, _daqSetting);
            UpdateVisualizationSetting(visualizationSetting);
        }

        public void UpdateVisualizationSetting(VisualizationSetting visualizationSetting)
        {
            // The conversions read the viewer mode and the ADU threshold switch from this on each
            // call, so a change applies from the next conversion.
            _visualizationSetting = new VisualizationSetting();
            Utils.CopyPropertiesTo(visualizationSetting, _visualizationSetting);
        }

        /// <summary>
        /// Returns the model's own instance, not the object passed to UpdateVisualizationSetting.
        /// </summary>
        public VisualizationSetting GetVisualizationSetting() => _visualizationSetting;

        /// <summary>
        /// The setters store the references as given.
        /// </summary>
        public void SetImageBuffer(LockedBufferByAddress<ushort> buffer) => _imageBuffer = buffer;
        public void SetSumImageBuffer(LockedBufferByAddress<double> buffer) => _sumBuffer = buffer;
        public void Set2dSumImageBufferThreshold(LockedBufferByAddress<double> buffer) => _sumBufferThreshold = buffer;
        public void Set2dSumImageBufferThresholdPed(LockedBufferByAddress<double> buffer) => _sumBufferThresholdPed = buffer;
        public void Set2dSumImageBufferHitCounting(LockedBufferByAddress<double> buffer) => _sumBufferHitCounting = buffer;
        public void SetPedestal(double[][] pedestal) => _pedestal = pedestal;
        public void SetGainMap(double[][] gainMap) => _gainMap = gainMap;
        public void SetInputNoise(double[][] inputNoise) => _inputNoise = inputNoise;
        public void SetBadPixelMap(double[][] badPixelMap) => _badPixelMap = badPixelMap;
        public void SetStartMeasurementEventDateTimeUtc(DateTime dateTimeUtc) => _startUtc = dateTimeUtc;
        public void SetSumCount(int sumCount) => _sumCount = sumCount;
        public void SetSumCms(double[] cms) => _sumCms = cms;
        public void SetSumCmsThreshold(double[] cmsThreshold) => _sumCmsThreshold = cmsThreshold;

        /// <summary>
        /// Clears every value, array and picture of the last acquisition and sizes the value
        /// arrays to the current frame.
        /// </summary>
        public void Initialize()
        {
            // Read at every Initialize, unlike the address count, which is taken once in the
            // constructor.
            _xCount = Params.X_COUNT;
            int slots = _addressCount + 1;
            // Allocated afresh and sized to Params.PixelCount as it stands now; with a single
            // address the MASum entries stay null.
            _values = new double[slots][];
            _sumValues = new double[slots][];
            // The MASum slot is used only with more than one address.
            for (int i = 0; i < (_addressCount > 1 ? slots : 1); i++)
            {
                _values[i] = new double[Params.PixelCount];
                _sumValues[i] = new double[Params.PixelCount];
            }
            _rawFrame = new ushort[Params.PixelCount];
            _sumFrame = new double[Params.PixelCount];
            // Resets values that came in through the setters.
            _sumCount = 0;
            _sumCms = null;
            _sumCmsThreshold = null;
            _startUtc = null;
            _eventIndex = -1;
            _eventDateTimeUtc = null;
            _memoryAddressGraph = null;
            // Clears the entries; the per-slot arrays themselves are readonly and are kept.
            Array.Clear(_hist, 0, slots);
            Array.Clear(_projX, 0, slots);
            Array.Clear(_projY, 0, slots);
            // Disposes every stored bitmap of every slot by replacing it with null.
            foreach (var bitmaps in new[] { _bmp2d, _bmp2dSum, _bmpHist, _bmpProjX, _bmpProjY })
            {
                for (int i = 0; i < slots; i++) Replace(ref bitmaps[i], null);
            }
            Replace(ref _bmpMemoryAddressGraph, null);
            Replace(ref _bmpSequential, null);
        }

        /// <summary>
        /// Each new measurement starts from an empty model.
        /// </summary>
        public void OnMeasurementInitialized(Measurement measurement) => Initialize();

        /// <summary>
        /// Live raw ADU values to the values of the selected viewer mode, per memory address and
        /// summed over them. Does nothing before the first acquisition has set a buffer.
        /// </summary>
        public void ConvertVizualizationValue()
        {
            // Returns without work when no buffer is set or Initialize has not run.
            if (_imageBuffer == null || _values == null) return;
            var mode = _visualizationSetting.ViewerModeSelect;
            bool useGain = _daqSetting.UseGainMapData;
            // Hit window as centre and half width: lower 100 and upper 300 give centre 200 and
            // half width 100.
            double hitCenter = (_daqSetting.HitCountingLower + _daqSetting.HitCountingUpper) / 2.0;
            double hitHalfWidth = (_daqSetting.HitCountingUpper - _daqSetting.HitCountingLower) / 2.0;

            for (int a = 0; a < _addressCount; a++)
            {
                // Copies address a's live frame into the shared scratch frame; only the index
                // reported for address 0 becomes the event index.
                _imageBuffer[a].CopyTo(_rawFrame, out long index);
                if (a == 0) _eventIndex = index;
                // The maps are indexed by address with no null check, so pedestal, gain, noise and
                // bad-pixel maps must all be set before the first live conversion.
                double[] ped = _pedestal[a], gain = _gainMap[a], noise = _inputNoise[a], bad = _badPixelMap[a], dst = _values[a];

                // Raw − pedestal, divided by the gain when the gain map is used, as SumImageStage does.
                for (int p = 0; p < dst.Length; p++)
                {
                    // A zero gain entry gives 0 instead of a division by zero; dst holds this
                    // intermediate value for the next two loops.
                    double d = _rawFrame[p] - ped[p];
                    dst[p] = useGain ? (gain[p] != 0 ? d / gain[p] : 0) : d;
                }

                // Common mode of this frame, by SumImageStage's rule: the mean over the pixels with
                // a noise or bad-pixel entry that lie below three sigma of their noise; 0 without
                // such pixels.
                double cm = 0;
                int cmCount = 0;
                for (int p = 0; p < dst.Length; p++)
                {
                    // The test compares raw - pedestal without gain against 3 * noise, while the
                    // mean adds the gain-corrected dst: with noise 5, raw - pedestal 12 counts and
                    // 16 does not; a pixel with only a bad-pixel entry counts only when raw is
                    // below its pedestal.
                    if ((noise[p] != 0 || bad[p] != 0) && _rawFrame[p] - ped[p] < 3 * noise[p])
                    {
                        cm += dst[p];
                        cmCount++;
                    }
                }
                // With no matching pixel the common mode is 0, and the cms modes then equal raw -
                // pedestal.
                cm = cmCount > 0 ? cm / cmCount : 0;

                for (int p = 0; p < dst.Length; p++)
                {
                    // d must be read before dst[p] is overwritten, since this loop works in place.
                    double d = dst[p];
                    // With centre 200 and half width 100, d 250 lies 50 away and gets 10 - 50 * 10
                    // / 100 = 5; d 320 lies outside the window and gets 0.
                    double hitDistance = Math.Abs(d - hitCenter);
                    // Every mode not named, hit_counting among them, takes the default arm; snr
                    // divides the common-mode-corrected value by the pixel's noise and gives 0
                    // where the noise is 0.
                    dst[p] = mode switch
                    {
                        ViewerMode.raw_data => _rawFrame[p],
                        ViewerMode.raw_data_ped => d,
                        ViewerMode.raw_data_ped_cms => d - cm,
                        ViewerMode.snr => noise[p] != 0 ? (d - cm) / noise[p] : 0,
                        ViewerMode.pedestal => ped[p],
                        ViewerMode.noise => noise[p],
                        ViewerMode.bad_channel => bad[p],
                        // The weight SumImageStage adds per event: 10 at the window centre, 0 at its edges.
                        _ => hitDistance <= hitHalfWidth ? 10 - hitDistance * 10 / hitHalfWidth : 0,
                    };
                }
            }
            // Event time of the live buffer, read once after all addresses are copied.
            _eventDateTimeUtc = _imageBuffer.eventDateTime;
            // Fills the MASum slot from the per-address values just written.
            SumOverAddresses(_values);
        }

        /// <summary>
        /// Sum buffers to the sum-image values of the selected viewer mode. Throws
        /// ArgumentException while no Run has set the sum buffers; the callers then drop the sum
        /// image.
        /// </summary>
        public void ConvertVizualization2DSumValue()
        {
            // A missing Initialize, seen as null _values, throws the same exception as missing
            // buffers.
            if (_sumBuffer == null || _values == null) throw new ArgumentException("The sum image buffers are not set.");
            var mode = _visualizationSetting.ViewerModeSelect;
            bool threshold = _visualizationSetting.EnableAduThreshold;

            for (int a = 0; a < _addressCount; a++)
            {
                double[] ped = _pedestal[a], noise = _inputNoise[a], dst = _sumValues[a];
                // Common mode of this address from the array matching the threshold switch, 0 when
                // that array is null.
                double cms = (threshold ? _sumCmsThreshold : _sumCms)?[a] ?? 0;
                // Hit counting always reads its own buffer; raw_data reads the thresholded raw sum
                // or the plain sum; every other mode reads the thresholded pedestal sum or the
                // plain sum.
                var source = mode == ViewerMode.hit_counting ? _sumBufferHitCounting
                           : mode == ViewerMode.raw_data ? (threshold ? _sumBufferThreshold : _sumBuffer)
                           : threshold ? _sumBufferThresholdPed : _sumBuffer;
                // The buffer index is not needed for sums.
                source[a].CopyTo(_sumFrame, out _);

                for (int p = 0; p < dst.Length; p++)
                {
                    // Without the threshold, 10 summed events, pedestal 100 and sum 1500 give 1500
                    // - 10 * 100 = 500; with it, the chosen sum is used as it is.
                    double s = _sumFrame[p];
                    // Without the threshold only the raw sum exists, so the pedestal of every
                    // summed event is taken off here.
                    double pedSubtracted = threshold ? s : s - _sumCount * ped[p];
                    // bad_channel and any mode not named here fall to the bad-pixel map.
                    dst[p] = mode switch
                    {
                        ViewerMode.raw_data or ViewerMode.hit_counting => s,
                        ViewerMode.raw_data_ped => pedSubtracted,
                        ViewerMode.raw_data_ped_cms => pedSubtracted - cms,
                        ViewerMode.snr => noise[p] != 0 ? (pedSubtracted - cms) / noise[p] : 0,
                        ViewerMode.pedestal => ped[p],
                        ViewerMode.noise => noise[p],
                        _ => _badPixelMap[a][p],
                    };
                }
            }
            // Same MASum fill as the live path.
            SumOverAddresses(_sumValues);
        }

        /// <summary>
        /// Adds every address into slot _addressCount: two addresses holding 3 and 5 at a pixel
        /// give 8 there.
        /// </summary>
        private void SumOverAddresses(double[][] values)
        {
            // With memory addresses disabled the MASum slot is left untouched.
            if (!Params.EnableMemoryAddress) return;
            var sum = values[_addressCount];
            // The slot is reused between calls, so it is cleared before adding.
            Array.Clear(sum, 0, sum.Length);
            for (int a = 0; a < _addressCount; a++)
            {
                for (int p = 0; p < sum.Length; p++) sum[p] += values[a][p];
            }
        }

        /// <summary>
        /// Zero or negative sizes are raised to 1, since a Bitmap needs at least one pixel on each
        /// side.
        /// </summary>
        public Bitmap CreateBlankImage(int width, int height)
        {
            var bmp = new Bitmap(Math.Max(width, 1), Math.Max(height, 1));
            using (var g = Graphics.FromImage(bmp)) g.Clear(Color.White);
            return bmp;
        }

        /// <summary>
        /// Renders one slot's live values into that slot's stored bitmap; does nothing before
        /// Initialize.
        /// </summary>
        public void Create2DBitmapImage(int caMax, int caMin, int raMax, int raMin, int rangeMax, int rangeMin, int memoryAddress, bool useColor)
        {
            if (_values == null) return;
            Replace(ref _bmp2d[memoryAddress], Render2D(_values, new[] { memoryAddress }, caMax, caMin, raMax, raMin, rangeMax, rangeMin, useColor));
        }

        /// <summary>
        /// Range bounds are multiplied by the address count: with 4 addresses, 0 to 1000 becomes 0
        /// to 4000, while 0 and 0 stay 0 and so still select auto range.
        /// </summary>
        public void Create2DBitmapImageMASum(int caMax, int caMin, int raMax, int raMin, int rangeMax, int rangeMin, bool useColor)
            => Create2DBitmapImage(caMax, caMin, raMax, raMin, rangeMax * _addressCount, rangeMin * _addressCount, _addressCount, useColor);

        public Bitmap GetCurrent2dBitmap(int memoryAddress) => _bmp2d[memoryAddress];
        public Bitmap GetCurrent2dBitmapMASum() => _bmp2d[_addressCount];

        /// <summary>
        /// The guard tests _values, which Initialize allocates together with _sumValues.
        /// </summary>
        public void Create2DSumBitmapImage(int caMax, int caMin, int raMax, int raMin, int rangeMax, int rangeMin, int memoryAddress, bool useColor)
        {
            if (_values == null) return;
            Replace(ref _bmp2dSum[memoryAddress], Render2D(_sumValues, new[] { memoryAddress }, caMax, caMin, raMax, raMin, rangeMax, rangeMin, useColor));
        }

        /// <summary>
        /// Same range scaling as the live MASum image.
        /// </summary>
        public void Create2DSumBitmapImageMASum(int caMax, int caMin, int raMax, int raMin, int rangeMax, int rangeMin, bool useColor)
            => Create2DSumBitmapImage(caMax, caMin, raMax, raMin, rangeMax * _addressCount, rangeMin * _addressCount, _addressCount, useColor);

        public Bitmap GetCurrent2dSumBitmap(int memoryAddress) => _bmp2dSum[memoryAddress];
        public Bitmap GetCurrent2dSumBitmapMASum() => _bmp2dSum[_addressCount];

        /// <summary>
        /// All memory addresses' 2D images in a row, over one common range; range and color follow
        /// the 2D image settings.
        /// </summary>
        public void CreateSequential2DBitmapImage(int caMax, int caMin, int raMax, int raMin)
        {
            if (_values == null) return;
            var vs = _visualizationSetting;
            // Only the real addresses are drawn, not MASum; a fixed range from the settings is not
            // scaled, and auto range finds one minimum and maximum over all panels.
            Replace(ref _bmpSequential, Render2D(_values, Enumerable.Range(0, _addressCount).ToArray(), caMax, caMin, raMax, raMin,
                vs.ImageAutoRange ? 0 : vs.ImageRangeMax, vs.ImageAutoRange ? 0 : vs.ImageRangeMin, vs.ColorGraySelect == ColorOrGray.color));
        }

        public Bitmap GetCurrentSequential2dImageBitmap() => _bmpSequential;

        /// <summary>
        /// Counts the ROI's values in bins of binWidth from dataMin; values outside dataMin..dataMax
        /// are left out.
        /// </summary>
        public void Create1DHistogramArray(int caMax, int caMin, int raMax, int raMin, int dataMax, int dataMin, int binWidth, int memoryAddress)
        {
            if (_values == null) return;
            // Bin count: dataMin 0, dataMax 105 and binWidth 10 give 105 / 10 + 1 = 11 bins, and
            // the top value 105 lands in bin floor(10.5) = 10; binWidth 0 throws
            // DivideByZeroException.
            var hist = new int[(dataMax - dataMin) / binWidth + 1];
            // ROI bounds are inclusive at both ends.
            for (int r = raMin; r <= raMax; r++)
            {
                for (int c = caMin; c <= caMax; c++)
                {
                    double v = _values[memoryAddress][r * _xCount + c];
                    if (v >= dataMin && v <= dataMax) hist[(int)Math.Floor((v - dataMin) / binWidth)]++;
                }
            }
            _hist[memoryAddress] = hist;
            _histMin[memoryAddress] = dataMin;
            _histBinWidth = binWidth;
        }

        /// <summary>
        /// Data bounds scale with the address count but the bin width does not: 0 to 100 with width
        /// 10 gives 11 bins per address, and the MASum of 4 addresses gets 0 to 400, 41 bins.
        /// </summary>
        public void Create1DHistogramArrayMASum(int caMax, int caMin, int raMax, int raMin, int dataMax, int dataMin, int binWidth)
            => Create1DHistogramArray(caMax, caMin, raMax, raMin, dataMax * _addressCount, dataMin * _addressCount, binWidth, _addressCount);

        public int[] Get1dHistogramArray(int memoryAddress) => _hist[memoryAddress];

        /// <summary>
        /// Column sums over the ROI's rows, one per ROI column.
        /// </summary>
        public void CreateProjXArray(int caMax, int caMin, int raMax, int raMin, int memoryAddress)
        {
            if (_values == null) return;
            // Entry i is column caMin + i, and caMin is kept as the first position for the text
            // save.
            var proj = new double[caMax - caMin + 1];
            for (int r = raMin; r <= raMax; r++)
            {
                for (int c = caMin; c <= caMax; c++) proj[c - caMin] += _values[memoryAddress][r * _xCount + c];
            }
            _projX[memoryAddress] = proj;
            _projXStart = caMin;
        }

        public void CreateProjXArrayMASum(int caMax, int caMin, int raMax, int raMin) => CreateProjXArray(caMax, caMin, raMax, raMin, _addressCount);
        public double[] GetProjXArray(int memoryAddress) => _projX[memoryAddress];

        /// <summary>
        /// Row sums over the ROI's columns, one per ROI row.
        /// </summary>
        public void CreateProjYArray(int caMax, int caMin, int raMax, int raMin, int memoryAddress)
        {
            if (_values == null) return;
            // Entry i is row raMin + i, and raMin is kept as the first position for the text save.
            var proj = new double[raMax - raMin + 1];
            for (int r = raMin; r <= raMax; r++)
            {
                for (int c = caMin; c <= caMax; c++) proj[r - raMin] += _values[memoryAddress][r * _xCount + c];
            }
            _projY[memoryAddress] = proj;
            _projYStart = raMin;
        }

        public void CreateProjYArrayMASum(int caMax, int caMin, int raMax, int raMin) => CreateProjYArray(caMax, caMin, raMax, raMin, _addressCount);
        public double[] GetProjYArray(int memoryAddress) => _projY[memoryAddress];

        /// <summary>
        /// The value of one pixel at each memory address.
        /// </summary>
        public void CreateMemoryAddressGraphArray(int column, int row)
        {
            if (_values == null) return;
            // Reads the same pixel from each real address's values; the MASum slot is left out.
            _memoryAddressGraph = Enumerable.Range(0, _addressCount).Select(a => _values[a][row * _xCount + column]).ToArray();
        }

        public double[] GetCurrentMemoryAddressGraphArray() => _memoryAddressGraph;

        /// <summary>
        /// Each save writes what was last built for that slot and throws InvalidOperationException
        /// through Required when there is nothing.
        /// </summary>
        public void SaveCurrent2dPng(string path, int memoryAddress) => SavePng(_bmp2d[memoryAddress], path);
        public void SaveCurrent2dText(string path, int memoryAddress) => SaveFrameText(_values, memoryAddress, path);
        public void SaveCurrent2dTif(string path, int memoryAddress) => SaveFrameTif(_values, memoryAddress, path);
        public void SaveCurrent2dSumPng(string path, int memoryAddress) => SavePng(_bmp2dSum[memoryAddress], path);
        public void SaveCurrent2dSumText(string path, int memoryAddress) => SaveFrameText(_sumValues, memoryAddress, path);
        public void SaveCurrent2dSumTif(string path, int memoryAddress) => SaveFrameTif(_sumValues, memoryAddress, path);
        public void SaveCurrent1dHistPng(string path, int memoryAddress) => SavePng(_bmpHist[memoryAddress], path);
        /// <summary>
        /// One line per bin: lower bin edge, a tab, then the count; with minimum 0 and width 10,
        /// bin 3 is written at 30.
        /// </summary>
        public void SaveCurrent1dHistText(string path, int memoryAddress)
            => SaveLines(path, Required(_hist[memoryAddress]).Select((n, i) => Line(_histMin[memoryAddress] + (double)i * _histBinWidth, n)));
        public void SaveCurrentProjectionXPng(string path, int memoryAddress) => SavePng(_bmpProjX[memoryAddress], path);
        /// <summary>
        /// Positions are absolute columns, the kept start plus the entry index.
        /// </summary>
        public void SaveCurrentProjectionXText(string path, int memoryAddress)
            => SaveLines(path, Required(_projX[memoryAddress]).Select((v, i) => Line(_projXStart + i, v)));
        public void SaveCurrentProjectionYPng(string path, int memoryAddress) => SavePng(_bmpProjY[memoryAddress], path);
        public void SaveCurrentProjectionYText(string path, int memoryAddress)
            => SaveLines(path, Required(_projY[memoryAddress]).Select((v, i) => Line(_projYStart + i, v)));

        /// <summary>
        /// The MASum variants route to slot _addressCount.
        /// </summary>
        public void SaveCurrent2dPngMASum(string path) => SaveCurrent2dPng(path, _addressCount);
        public void SaveCurrent2dTextMASum(string path) => SaveCurrent2dText(path, _addressCount);
        public void SaveCurrent2dTifMASum(string path) => SaveCurrent2dTif(path, _addressCount);
        public void SaveCurrent2dSumPngMASum(string path) => SaveCurrent2dSumPng(path, _addressCount);
        public void SaveCurrent2dSumTextMASum(string path) => SaveCurrent2dSumText(path, _addressCount);
        public void SaveCurrent2dSumTifMASum(string path) => SaveCurrent2dSumTif(path, _addressCount);
        public void SaveCurrent1dHistPngMASum(string path) => SaveCurrent1dHistPng(path, _addressCount);
        public void SaveCurrent1dHistTextMASum(string path) => SaveCurrent1dHistText(path, _addressCount);
        public void SaveCurrentProjectionXPngMASum(string path) => SaveCurrentProjectionXPng(path, _addressCount);
        public void SaveCurrentProjectionXTextMASum(string path) => SaveCurrentProjectionXText(path, _addressCount);
        public void SaveCurrentProjectionYPngMASum(string path) => SaveCurrentProjectionYPng(path, _addressCount);
        public void SaveCurrentProjectionYTextMASum(string path) => SaveCurrentProjectionYText(path, _addressCount);
        public void SaveCurrentMemoryAddressGraphPng(string path) => SavePng(_bmpMemoryAddressGraph, path);
        /// <summary>
        /// The position written is the address index.
        /// </summary>
        public void SaveCurrentMemoryAddressGraphText(string path)
            => SaveLines(path, Required(_memoryAddressGraph).Select((v, i) => Line(i, v)));
        public void SaveCurrentSequential2dPng(string path) => SavePng(_bmpSequential, path);

        /// <summary>
        /// Writes each address's live 2D image, named by the file name of path with the memory
        /// address suffix and the extension of the format; the PNG follows the 2D image settings.
        /// </summary>
        public void LiveOutputCurrent2dImage(string path, LiveoutputImageFileFormat format)
        {
            // One file per real address; the MASum image goes through
            // LiveOutputCurrent2dImageMASum.
            for (int a = 0; a < _addressCount; a++) LiveOutput(path, a, Utils.CreateSuffixFileName("{0}", a), format);
        }

        public void LiveOutputCurrent2dImageMASum(string path, LiveoutputImageFileFormat format)
        {
            // Skipped while memory addresses are disabled, since the MASum slot is then not
            // filled.
            if (Params.EnableMemoryAddress) LiveOutput(path, _addressCount, Utils.CreateSuffixFileName("{0}", "Sum"), format);
        }

        private void LiveOutput(string path, int memoryAddress, string suffix, LiveoutputImageFileFormat format)
        {
            if (_values == null) return;
            // Directory and base name of path, plus the suffix; Png gives .png, every other format
            // .tif.
            string file = Path.Combine(Path.GetDirectoryName(path), Path.GetFileNameWithoutExtension(path) + suffix
                                       + (format == LiveoutputImageFileFormat.Png ? ".png" : ".tif"));
            // The TIFF holds the whole frame's values; only the PNG applies ROI, range and color.
            if (format == LiveoutputImageFileFormat.Tiff)
            {
                SaveFrameTif(_values, memoryAddress, file);
                return;
            }
            var vs = _visualizationSetting;
            // The range is scaled by the address count for the MASum slot only, as for the
            // interactive MASum images.
            int scale = memoryAddress == _addressCount ? _addressCount : 1;
            // The bitmap is only written out, so it is disposed here instead of stored.
            using (var bmp = Render2D(_values, new[] { memoryAddress }, vs.ImageRoiCaMax, vs.ImageRoiCaMin, vs.ImageRoiRaMax, vs.ImageRoiRaMin,
                                      vs.ImageAutoRange ? 0 : vs.ImageRangeMax * scale, vs.ImageAutoRange ? 0 : vs.ImageRangeMin * scale,
                                      vs.ColorGraySelect == ColorOrGray.color))
            {
                SavePng(bmp, file);
            }
        }

        /// <summary>
        /// The ROI of the given addresses side by side, one source pixel apart, magnified by a
        /// whole factor to fill the canvas. Both range bounds 0 mean the data's own range.
        /// </summary>
        private Bitmap Render2D(double[][] values, int[] addresses, int caMax, int caMin, int raMax, int raMin, int rangeMax, int rangeMin, bool useColor)
        {
            // ROI width and height in source pixels; more than one address puts one blank source
            // column between panels.
            int w = caMax - caMin + 1, h = raMax - raMin + 1, gap = addresses.Length > 1 ? 1 : 0;
            // With 3 addresses and a 100-column ROI: 3 * 101 - 1 = 302 source columns.
            int totalWidth = addresses.Length * (w + gap) - gap;
            // Largest whole magnification that fits both canvas sides, at least 1: a 302 by 100
            // ROI on a 640 by 480 canvas gets min(640 / 302, 480 / 100) = min(2, 4) = 2; an ROI
            // larger than the canvas still draws at 1.
            int scale = Math.Max(1, Math.Min(Params.CanvasWidth / totalWidth, Params.CanvasHeight / h));

            double lo = rangeMin, hi = rangeMax;
            // Both bounds 0 select auto range over the ROI of every given address, so all panels
            // share one scale.
            if (rangeMax == 0 && rangeMin == 0)
            {
                lo = double.MaxValue;
                hi = double.MinValue;
                foreach (int a in addresses)
                {
                    for (int r = raMin; r <= raMax; r++)
                    {
                        for (int c = caMin; c <= caMax; c++)
                        {
                            double v = values[a][r * _xCount + c];
                            if (v < lo) lo = v;
                            if (v > hi) hi = v;
                        }
                    }
                }
            }

            // 24 bits per pixel, three bytes each in blue, green, red order.
            var bmp = new Bitmap(totalWidth * scale, h * scale, PixelFormat.Format24bppRgb);
            var data = bmp.LockBits(new Rectangle(0, 0, bmp.Width, bmp.Height), ImageLockMode.WriteOnly, bmp.PixelFormat);
            // One bitmap row is built in line, starting white; gap columns and stride padding are
            // never written, so they stay white on every row.
            var line = Enumerable.Repeat((byte)255, data.Stride).ToArray();
            // Index 0 is the gray palette, 1 the color palette.
            var palette = Palettes[useColor ? 1 : 0];
            for (int r = 0; r < h; r++)
            {
                for (int i = 0; i < addresses.Length; i++)
                {
                    double[] source = values[addresses[i]];
                    int sourceBase = (raMin + r) * _xCount + caMin;
                    for (int c = 0; c < w; c++)
                    {
                        // Linear map onto 0 to 255: lo 0, hi 1000 and value 500 give 127; a flat
                        // range, hi equal to lo, draws level 0, and values outside the range are
                        // clamped.
                        int level = hi > lo ? (int)((source[sourceBase + c] - lo) * 255 / (hi - lo)) : 0;
                        level = level < 0 ? 0 : level > 255 ? 255 : level;
                        // Writes the palette color scale times side by side; source column c of
                        // panel i starts at byte (i * (w + gap) + c) * scale * 3, so panel 1 with
                        // w 100, gap 1, column 0 and scale 2 starts at 606.
                        for (int o = (i * (w + gap) + c) * scale * 3, end = o + scale * 3; o < end; o += 3)
                        {
                            line[o] = palette[level * 3];
                            line[o + 1] = palette[level * 3 + 1];
                            line[o + 2] = palette[level * 3 + 2];
                        }
                    }
                }
                // The finished row is copied scale times, which gives the vertical magnification.
                for (int k = 0; k < scale; k++) Marshal.Copy(line, 0, IntPtr.Add(data.Scan0, (r * scale + k) * data.Stride), data.Stride);
            }
            bmp.UnlockBits(data);
            return bmp;
        }

        /// <summary>
        /// 256 levels in the blue, green, red byte order of Format24bppRgb: gray runs black to
        /// white, color blue, cyan, yellow to red.
        /// </summary>
        private static readonly byte[][] Palettes = { Palette(false), Palette(true) };

        /// <summary>
        /// Gray puts i into all three bytes.
        /// </summary>
        private static byte[] Palette(bool color)
        {
            var palette = new byte[256 * 3];
            for (int i = 0; i < 256; i++)
            {
                for (int channel = 0; channel < 3; channel++)
                {
                    // Each color channel follows 1.5 - |4t - channel - 1| clamped to 0..1, with t
                    // = i / 255: at i 0 blue gets 255 * 0.5, truncated to 127, and green and red
                    // 0; at i 255 red gets 127 and the others 0.
                    palette[i * 3 + channel] = color ? (byte)(255 * Math.Max(0, Math.Min(1, 1.5 - Math.Abs(4 * i / 255.0 - channel - 1)))) : (byte)i;
                }
            }
            return palette;
        }

        /// <summary>
        /// Points the field at next before disposing the old bitmap; a null current is skipped, and
        /// a null next just disposes and clears.
        /// </summary>
        private static void Replace(ref Bitmap current, Bitmap next)
        {
            var old = current;
            current = next;
            old?.Dispose();
        }

        /// <summary>
        /// Turns a missing image or array into InvalidOperationException.
        /// </summary>
        private static T Required<T>(T data) where T : class
            => data ?? throw new InvalidOperationException("There is no current image to save.");

        private static void SavePng(Bitmap bmp, string path) => Required(bmp).Save(path, ImageFormat.Png);

        /// <summary>
        /// Invariant culture keeps a dot as the decimal separator whatever the system locale; a tab
        /// separates position from value.
        /// </summary>
        private static string Line(double position, double value)
            => position.ToString(CultureInfo.InvariantCulture) + "\t" + value.ToString(CultureInfo.InvariantCulture);

        private static void SaveLines(string path, IEnumerable<string> lines) => File.WriteAllLines(path, lines);

        /// <summary>
        /// The whole frame, a row a line with the values tab-separated.
        /// </summary>
        private void SaveFrameText(double[][] values, int memoryAddress, string path)
        {
            // frame.Length / _xCount lines, each holding one row.
            var frame = Required(values)[memoryAddress];
            SaveLines(path, Enumerable.Range(0, frame.Length / _xCount).Select(r =>
                string.Join("\t", Enumerable.Range(r * _xCount, _xCount).Select(p => frame[p].ToString(CultureInfo.InvariantCulture)))));
        }

        private void SaveFrameTif(double[][] values, int memoryAddress, string path)
        {
            var frame = Required(values)[memoryAddress];
            // Width is the row length and height the row count; the double values go to Tiff32IO
            // as they are.
            Tiff32IO.SaveArray32TIFF(frame, path, (uint)_xCount, (uint)(frame.Length / _xCount), true);
        }
    }
}
