/*
 * Renders the histogram, the X and Y projections and the per-address pixel graph as bitmaps sized
 * to the caller's width and height. Each public Draw method takes a per-address data array and
 * sets the value range, either from the fixed bounds given or, when both bounds are 0, from the
 * data. It then hands DrawPlot a callback that paints through DrawPlot's data-to-pixel maps, while
 * DrawPlot adds the frame, the ticks from Ticks, the labels and a title from Title and EventInfo.
 * The new bitmap replaces the one stored for that slot, which the Get…Bitmap accessors return.
 * Slot _addressCount holds the sum over addresses, drawn by the MASum variants with their bounds
 * scaled by _addressCount.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using evberix.util;

namespace evberix.model
{
    /// <summary>
    /// The plots: histogram, projections and memory address graph, drawn to the picture box size.
    /// </summary>
    public partial class VisualizerModel
    {
        /// <summary>
        /// These pixel margins leave room outside the plot area for tick values, axis labels and
        /// the title; a width or height below MinPlotSize is raised to it.
        /// </summary>
        private const int MarginLeft = 80, MarginRight = 20, MarginTop = 30, MarginBottom = 50, MinPlotSize = 160;
        // Lowest count shown on a log axis when the range starts at or below zero.
        private const double LogFloor = 0.5;

        /// <summary>
        /// Bars of the histogram over aduMin..aduMax; the count axis runs countMin..countMax, or
        /// from zero (or LogFloor on a log axis) to the highest shown count when both are 0.
        /// </summary>
        public void DrawHistogram(int aduMax, int aduMin, int countMax, int countMin, int width, int height, int histMin, int binWidth, bool logY,
                                  string labelX, string labelY, int memoryAddress, int caMax, int caMin, int raMax, int raMin)
        {
            // The index is a memory address, or _addressCount for the sum. A null entry draws
            // nothing and keeps the previous bitmap.
            var hist = _hist[memoryAddress];
            if (hist == null) return;
            double lo = countMin, hi = countMax;
            if (countMax == 0 && countMin == 0)
            {
                // With automatic range, the top is the highest count among bins that overlap
                // aduMin..aduMax, where bin i covers histMin+i*binWidth up to
                // histMin+(i+1)*binWidth. For example, histMin 0, binWidth 4, aduMin 10 and aduMax
                // 20 keep bins 2 (8..12) through 5 (20..24). If no bin overlaps, DefaultIfEmpty
                // yields 0.
                hi = Enumerable.Range(0, hist.Length).Where(i => histMin + (i + 1.0) * binWidth > aduMin && histMin + (double)i * binWidth <= aduMax)
                               .Select(i => (double)hist[i]).DefaultIfEmpty(0).Max();
                // This adds headroom above the tallest bar: a factor of 2 adds about a third of a
                // decade on a log axis, and 5% is added on a linear one.
                hi = logY ? hi * 2 : hi * 1.05;
            }
            // A log axis cannot reach zero, so its bottom is raised to at least LogFloor, and bars
            // then rise from 0.5 counts.
            if (logY) lo = Math.Max(lo, LogFloor);

            var bmp = DrawPlot(width, height, aduMin, aduMax, lo, hi, logY, labelX, labelY, Title(memoryAddress, caMax, caMin, raMax, raMin), (g, x, y) =>
            {
                for (int i = 0; i < hist.Length; i++)
                {
                    if (hist[i] <= 0) continue;
                    float x0 = x(histMin + (double)i * binWidth), x1 = x(histMin + (i + 1.0) * binWidth), top = y(hist[i]), bottom = y(lo);
                    // Each bar is at least one pixel wide so narrow bins stay visible. Min and Abs
                    // keep the rectangle's height positive whichever of top and bottom lies lower
                    // on screen.
                    g.FillRectangle(Brushes.SteelBlue, x0, Math.Min(top, bottom), Math.Max(x1 - x0, 1), Math.Abs(bottom - top));
                }
            });
            Replace(ref _bmpHist[memoryAddress], bmp);
        }

        /// <summary>
        /// The ADU bounds and the bin origin are multiplied by the address count, so with 4
        /// addresses an ADU range of 0..1000 becomes 0..4000. The bin width and the count range
        /// pass through unchanged.
        /// </summary>
        public void DrawHistogramMASum(int aduMax, int aduMin, int countMax, int countMin, int width, int height, int histMin, int binWidth, bool logY,
                                       string labelX, string labelY, int caMax, int caMin, int raMax, int raMin)
            => DrawHistogram(aduMax * _addressCount, aduMin * _addressCount, countMax, countMin, width, height, histMin * _addressCount, binWidth, logY,
                             labelX, labelY, _addressCount, caMax, caMin, raMax, raMin);

        public Bitmap GetCurrent1dHistBitmap(int memoryAddress) => _bmpHist[memoryAddress];
        public Bitmap GetCurrent1dHistBitmapMASum() => _bmpHist[_addressCount];

        /// <summary>
        /// The column sums over axisMin..axisMax (the ROI's columns); the value axis runs
        /// rangeMin..rangeMax, or over the data when both are 0.
        /// </summary>
        public void DrawProjectionX(int axisMax, int axisMin, int rangeMax, int rangeMin, int width, int height, string labelX, string labelY,
                                    int memoryAddress, int caMax, int caMin, int raMax, int raMin)
            => DrawProjection(ref _bmpProjX[memoryAddress], _projX[memoryAddress], axisMax, axisMin, rangeMax, rangeMin, width, height, labelX, labelY,
                              Title(memoryAddress, caMax, caMin, raMax, raMin));

        /// <summary>
        /// Only the value range is scaled by the address count; the column axis stays as given.
        /// </summary>
        public void DrawProjectionXMASum(int axisMax, int axisMin, int rangeMax, int rangeMin, int width, int height, string labelX, string labelY,
                                         int caMax, int caMin, int raMax, int raMin)
            => DrawProjectionX(axisMax, axisMin, rangeMax * _addressCount, rangeMin * _addressCount, width, height, labelX, labelY, _addressCount, caMax, caMin, raMax, raMin);

        public void DrawProjectionY(int axisMax, int axisMin, int rangeMax, int rangeMin, int width, int height, string labelX, string labelY,
                                    int memoryAddress, int caMax, int caMin, int raMax, int raMin)
            => DrawProjection(ref _bmpProjY[memoryAddress], _projY[memoryAddress], axisMax, axisMin, rangeMax, rangeMin, width, height, labelX, labelY,
                              Title(memoryAddress, caMax, caMin, raMax, raMin));

        public void DrawProjectionYMASum(int axisMax, int axisMin, int rangeMax, int rangeMin, int width, int height, string labelX, string labelY,
                                         int caMax, int caMin, int raMax, int raMin)
            => DrawProjectionY(axisMax, axisMin, rangeMax * _addressCount, rangeMin * _addressCount, width, height, labelX, labelY, _addressCount, caMax, caMin, raMax, raMin);

        public Bitmap GetCurrentProjXBitmap(int memoryAddress) => _bmpProjX[memoryAddress];
        public Bitmap GetCurrentProjXBitmapMASum() => _bmpProjX[_addressCount];
        public Bitmap GetCurrentProjYBitmap(int memoryAddress) => _bmpProjY[memoryAddress];
        public Bitmap GetCurrentProjYBitmapMASum() => _bmpProjY[_addressCount];

        /// <summary>
        /// The pixel's value at each memory address; the value axis runs rangeMin..rangeMax, or
        /// over the data when both are 0.
        /// </summary>
        public void DrawMemoryAddressGraph(int rangeMax, int rangeMin, int width, int height, string labelX, string labelY, int column, int row)
        {
            if (_memoryAddressGraph == null) return;
            // Addresses are plotted at x = 0, 1, 2 and so on, with half a unit of margin at each
            // end so the outer markers sit inside the frame.
            DrawSeries(ref _bmpMemoryAddressGraph, _memoryAddressGraph, 0, -0.5, _addressCount - 0.5, rangeMax, rangeMin, width, height, labelX, labelY,
                       $"{Utils.GetEnumDescription(_visualizationSetting.ViewerModeSelect)}  CA {column}, RA {row}{EventInfo()}");
        }

        public Bitmap GetCurrentMemoryAddressGraphBitmap() => _bmpMemoryAddressGraph;

        private void DrawProjection(ref Bitmap target, double[] data, int axisMax, int axisMin, int rangeMax, int rangeMin, int width, int height,
                                    string labelX, string labelY, string title)
        {
            if (data == null) return;
            // The series starts at axisMin, so data[0] is drawn at the first ROI column or row,
            // and the axis reaches half a unit past both ends.
            DrawSeries(ref target, data, axisMin, axisMin - 0.5, axisMax + 0.5, rangeMax, rangeMin, width, height, labelX, labelY, title);
        }

        /// <summary>
        /// data[i] plotted at x = first + i, as a line with a marker at each point.
        /// </summary>
        private void DrawSeries(ref Bitmap target, double[] data, int first, double xMin, double xMax, int rangeMax, int rangeMin, int width, int height,
                                string labelX, string labelY, string title)
        {
            double lo = rangeMin, hi = rangeMax;
            // With automatic range, the data's span is padded by 5% on each side. A flat series
            // gets ±1 instead, so all values at 7 give 6..8.
            if (rangeMax == 0 && rangeMin == 0)
            {
                lo = data.Min();
                hi = data.Max();
                double pad = hi > lo ? (hi - lo) * 0.05 : 1;
                lo -= pad;
                hi += pad;
            }
            var bmp = DrawPlot(width, height, xMin, xMax, lo, hi, false, labelX, labelY, title, (g, x, y) =>
            {
                var points = data.Select((v, i) => new PointF(x(first + i), y(v))).ToArray();
                // DrawLines needs at least two points, so a single value shows only as its marker.
                if (points.Length > 1) g.DrawLines(Pens.SteelBlue, points);
                // Markers are drawn only for up to 64 points, and denser series are left as a bare
                // line.
                if (points.Length <= 64)
                {
                    foreach (var p in points) g.FillEllipse(Brushes.SteelBlue, p.X - 3, p.Y - 3, 6, 6);
                }
            });
            Replace(ref target, bmp);
        }

        private string Title(int memoryAddress, int caMax, int caMin, int raMax, int raMin)
        {
            // The address part is left out when Params disables memory addresses, and slot
            // _addressCount is labelled as the sum.
            string address = !Params.EnableMemoryAddress ? "" : memoryAddress == _addressCount ? "  MA Sum" : $"  MA{memoryAddress}";
            return $"{Utils.GetEnumDescription(_visualizationSetting.ViewerModeSelect)}{address}  ROI CA {caMin}-{caMax}, RA {raMin}-{raMax}{EventInfo()}";
        }

        /// <summary>
        /// The live image's event number and its time since the acquisition started.
        /// </summary>
        private string EventInfo()
        {
            // A negative _eventIndex omits the event number, and the elapsed seconds appear only
            // when both timestamps are set.
            string info = _eventIndex >= 0 ? $"  Event {_eventIndex}" : "";
            if (_startUtc.HasValue && _eventDateTimeUtc.HasValue)
                info += $"  {(_eventDateTimeUtc.Value - _startUtc.Value).TotalSeconds:F1} s";
            return info;
        }

        /// <summary>
        /// A white chart with axes, ticks, tick values, axis labels and title; plotData draws in the
        /// plot area through the data-to-pixel maps it is given.
        /// </summary>
        private static Bitmap DrawPlot(int width, int height, double xMin, double xMax, double yMin, double yMax, bool logY,
                                       string labelX, string labelY, string title, Action<Graphics, Func<double, float>, Func<double, float>> plotData)
        {
            width = Math.Max(width, MinPlotSize);
            height = Math.Max(height, MinPlotSize);
            // An empty or reversed range is widened so the maps below never divide by zero; on a
            // log axis the top becomes ten times the bottom, which is one decade.
            if (xMax <= xMin) xMax = xMin + 1;
            if (yMax <= yMin) yMax = logY ? yMin * 10 : yMin + 1;
            var area = new RectangleF(MarginLeft, MarginTop, width - MarginLeft - MarginRight, height - MarginTop - MarginBottom);
            // On a log axis, values below yMin are clamped to it before Log10, so zero counts map
            // to the bottom edge instead of becoming infinite.
            Func<double, double> scaleY = v => logY ? Math.Log10(Math.Max(v, yMin)) : v;
            Func<double, float> x = v => (float)(area.Left + (v - xMin) / (xMax - xMin) * area.Width);
            // Screen y grows downward, so values are measured up from area.Bottom. On a linear
            // 0..100 axis with an area top of 30 and a height of 200, the value 25 lands at 230 -
            // 50 = 180.
            Func<double, float> y = v => (float)(area.Bottom - (scaleY(v) - scaleY(yMin)) / (scaleY(yMax) - scaleY(yMin)) * area.Height);

            var bmp = new Bitmap(width, height);
            using (var g = Graphics.FromImage(bmp))
            using (var font = new Font(FontFamily.GenericSansSerif, 9f))
            {
                g.Clear(Color.White);
                g.SmoothingMode = SmoothingMode.AntiAlias;
                // The clip keeps whatever plotData draws inside the plot area, even values outside
                // the range, and it is reset before the frame and labels are drawn outside that
                // area.
                g.SetClip(area);
                plotData(g, x, y);
                g.ResetClip();
                g.DrawRectangle(Pens.Black, area.X, area.Y, area.Width, area.Height);

                foreach (double t in Ticks(xMin, xMax, false))
                {
                    g.DrawLine(Pens.Black, x(t), area.Bottom, x(t), area.Bottom + 5);
                    string s = t.ToString("G6");
                    g.DrawString(s, font, Brushes.Black, x(t) - g.MeasureString(s, font).Width / 2, area.Bottom + 6);
                }
                foreach (double t in Ticks(yMin, yMax, logY))
                {
                    g.DrawLine(Pens.Black, area.Left - 5, y(t), area.Left, y(t));
                    string s = t.ToString("G6");
                    var size = g.MeasureString(s, font);
                    g.DrawString(s, font, Brushes.Black, area.Left - 6 - size.Width, y(t) - size.Height / 2);
                }
                var labelSize = g.MeasureString(labelX, font);
                g.DrawString(labelX, font, Brushes.Black, area.Left + (area.Width - labelSize.Width) / 2, height - labelSize.Height - 4);
                labelSize = g.MeasureString(labelY, font);
                // The Y label is turned by -90 degrees about a point 4 pixels from the left edge,
                // placed half the text length below the area's middle so the turned text is
                // centred on the plot's height.
                g.TranslateTransform(4, area.Top + (area.Height + labelSize.Width) / 2);
                g.RotateTransform(-90);
                g.DrawString(labelY, font, Brushes.Black, 0, 0);
                g.ResetTransform();
                g.DrawString(title, font, Brushes.Black, area.Left, 8);
            }
            return bmp;
        }

        /// <summary>
        /// Round steps of 1, 2 or 5 times a power of ten, five to ten of them; decades on a log axis.
        /// </summary>
        private static IEnumerable<double> Ticks(double lo, double hi, bool log)
        {
            if (log)
            {
                // Log ticks are the powers of ten from the first one at or above lo up to hi, so
                // lo 0.5 and hi 2000 give 1, 10, 100 and 1000.
                for (double e = Math.Ceiling(Math.Log10(lo)); e <= Math.Log10(hi); e++) yield return Math.Pow(10, e);
                yield break;
            }
            // The rough step is a fifth of the range, rounded down to 1, 2 or 5 times its power of
            // ten. For 0..37 the rough step is 7.4 with magnitude 1, giving a step of 5 and ticks
            // 0, 5, …, 35.
            double rough = (hi - lo) / 5, magnitude = Math.Pow(10, Math.Floor(Math.Log10(rough)));
            double step = magnitude * (rough / magnitude >= 5 ? 5 : rough / magnitude >= 2 ? 2 : 1);
            // The first tick is the first multiple of step at or above lo. The 1e-9 tolerances
            // keep a tick that lands on hi despite rounding, and they print a sum that is almost
            // zero as 0 rather than a tiny residue.
            for (double t = Math.Ceiling(lo / step) * step; t <= hi + step * 1e-9; t += step) yield return Math.Abs(t) < step * 1e-9 ? 0 : t;
        }
    }
}
