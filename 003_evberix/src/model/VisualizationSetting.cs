/*
 * Stores the viewer choices a user makes in the UI, grouped by view: 1D histogram, 2D image, 2D
 * sum image, projection and memory-address graph. Each view has an enable flag, value ranges, ROI
 * column and row bounds, and auto-range flags. CheckValidSetting works in two passes: it first
 * pulls each ROI bound lying past the pixel grid in Params back to the last index with a warning,
 * then checks the Min/Max pairs through Utils.CheckMinMax and records errors. CheckConfig clamps
 * the histogram ADU range into a loaded AppConfig's bounds. Both methods change the object in
 * place.
 */
using System;
using evberix.util;

namespace evberix.model
{
    /*
    Params.csが「完全固定値（メモリ構造など）」、AppConfigRoot.AppConfigが「端末差異向け（ログ/ライブラリ仕様）」、本クラスが「UIユーザー設定」という責務分担。
    */
    public class VisualizationSetting
    {
        public ColorOrGray ColorGraySelect { get; set; } = ColorOrGray.gray;
        public ViewerMode ViewerModeSelect { get; set; }
        public int RenewInterval { get; set; } = 100;

        /// <summary>
        /// Range and ROI fields without initializers start at zero, so a fresh setting has every
        /// Min/Max pair at 0/0; the auto-range flags default to true.
        /// </summary>
        public bool Enable1DHistogram { get; set; } = true;
        public int HistogramRangeAduMax { get; set; }
        public int HistogramRangeAduMin { get; set; }
        public int HistogramRangeCountMax { get; set; }
        public int HistogramRangeCountMin { get; set; }
        public bool HistogramCountAutoRange { get; set; } = true;
        public int HistogramBinWidth { get; set; } = 1;

        /// <summary>
        /// Ca bounds are compared with Params.X_COUNT and Ra bounds with Params.Y_COUNT in
        /// CheckValidSetting, so Ca indexes columns along X and Ra indexes rows along Y.
        /// </summary>
        public int HistogramRoiCaMax { get; set; }
        public int HistogramRoiCaMin { get; set; }
        public int HistogramRoiRaMax { get; set; }
        public int HistogramRoiRaMin { get; set; }

        public bool Enable2DViewer { get; set; } = true;
        public bool EnableHistogramLogY { get; set; }
        public int ImageRangeMax { get; set; }
        public int ImageRangeMin { get; set; }
        public int ImageRoiCaMax { get; set; }
        public int ImageRoiCaMin { get; set; }
        public int ImageRoiRaMax { get; set; }
        public int ImageRoiRaMin { get; set; }
        public bool ImageAutoRange { get; set; } = true;

        public bool Enable2DSumViewer { get; set; } = true;
        public int SumImageRangeMax { get; set; }
        public int SumImageRangeMin { get; set; }
        public int SumImageRoiCaMax { get; set; }
        public int SumImageRoiCaMin { get; set; }
        public int SumImageRoiRaMax { get; set; }
        public int SumImageRoiRaMin { get; set; }
        public bool SumImageAutoRange { get; set; } = true;

        /// <summary>
        /// AduThresholdValue is not examined by CheckValidSetting or CheckConfig.
        /// </summary>
        public bool EnableAduThreshold { get; set; }
        public int AduThresholdValue { get; set; }

        public bool EnableProjection { get; set; } = true;
        public int ProjectionXRangeMax { get; set; }
        public int ProjectionXRangeMin { get; set; }
        public bool ProjectionXAutoRange { get; set; } = true;
        public int ProjectionYRangeMax { get; set; }
        public int ProjectionYRangeMin { get; set; }
        public bool ProjectionYAutoRange { get; set; } = true;
        public int ProjectionRoiCaMax { get; set; }
        public int ProjectionRoiCaMin { get; set; }
        public int ProjectionRoiRaMax { get; set; }
        public int ProjectionRoiRaMin { get; set; }

        /// <summary>
        /// Column and row addresses are clamped to the grid like the ROI bounds, but only while
        /// Params.EnableMemoryAddress is set.
        /// </summary>
        public bool EnableMemoryAddressGraph { get; set; } = true;
        public int MemoryAddressGraphColumnAddress { get; set; }
        public int MemoryAddressGraphRowAddress { get; set; }
        public int MemoryAddressGraphRangeMax { get; set; }
        public int MemoryAddressGraphRangeMin { get; set; }
        public bool MemoryAddressGraphAutoRange { get; set; } = true;

        public bool EnableSequential2DImage { get; set; } = true;

        /// <summary>
        /// Unlike the other CheckValidSetting methods, this one modifies the object. Out-of-grid
        /// ROI bounds are corrected and listed in warningMes without affecting the result. Range
        /// pairs that still fail go to errMes and make the result false. The corrections stay in
        /// place even when the result is false.
        /// </summary>
        public bool CheckValidSetting(out string errMes, out string warningMes)
        {
            errMes = string.Empty;
            warningMes = string.Empty;
            bool valid = true;

            // First pass: any ROI bound at or beyond the grid size becomes the last valid index. A
            // CaMax of X_COUNT + 5 becomes X_COUNT - 1, and a CaMax of exactly X_COUNT is also
            // reduced by one. Only the upper side is clamped here; a negative bound is left for
            // the Min/Max checks.
            if (HistogramRoiCaMax >= Params.X_COUNT)
            {
                warningMes += string.Format("1D Histogram ROI CA Max exceeds the maximum value, so change the value. {0}->{1}{2}", HistogramRoiCaMax, Params.X_COUNT - 1, Environment.NewLine);
                // The warning above is built before this assignment, so it shows the original
                // value followed by the corrected one.
                HistogramRoiCaMax = Params.X_COUNT - 1;
            }
            // Min bounds are capped too, so a ROI lying entirely past the grid ends with Min and
            // Max both at the last index, rather than Min left above the grid.
            if (HistogramRoiCaMin >= Params.X_COUNT)
            {
                warningMes += string.Format("1D Histogram ROI CA Min exceeds the maximum value, so change the value. {0}->{1}{2}", HistogramRoiCaMin, Params.X_COUNT - 1, Environment.NewLine);
                HistogramRoiCaMin = Params.X_COUNT - 1;
            }
            if (HistogramRoiRaMax >= Params.Y_COUNT)
            {
                warningMes += string.Format("1D Histogram ROI RA Max exceeds the maximum value, so change the value. {0}->{1}{2}", HistogramRoiRaMax, Params.Y_COUNT - 1, Environment.NewLine);
                HistogramRoiRaMax = Params.Y_COUNT - 1;
            }
            if (HistogramRoiRaMin >= Params.Y_COUNT)
            {
                warningMes += string.Format("1D Histogram ROI RA Min exceeds the maximum value, so change the value. {0}->{1}{2}", HistogramRoiRaMin, Params.Y_COUNT - 1, Environment.NewLine);
                HistogramRoiRaMin = Params.Y_COUNT - 1;
            }
            // Same clamping for the 2D image ROI, with columns limited by X_COUNT and rows by
            // Y_COUNT.
            if (ImageRoiCaMax >= Params.X_COUNT)
            {
                warningMes += string.Format("2D ROI CA Max exceeds the maximum value, so change the value. {0}->{1}{2}", ImageRoiCaMax, Params.X_COUNT - 1, Environment.NewLine);
                ImageRoiCaMax = Params.X_COUNT - 1;
            }
            if (ImageRoiCaMin >= Params.X_COUNT)
            {
                warningMes += string.Format("2D ROI CA Min exceeds the maximum value, so change the value. {0}->{1}{2}", ImageRoiCaMin, Params.X_COUNT - 1, Environment.NewLine);
                ImageRoiCaMin = Params.X_COUNT - 1;
            }
            if (ImageRoiRaMax >= Params.Y_COUNT)
            {
                warningMes += string.Format("2D ROI RA Max exceeds the maximum value, so change the value. {0}->{1}{2}", ImageRoiRaMax, Params.Y_COUNT - 1, Environment.NewLine);
                ImageRoiRaMax = Params.Y_COUNT - 1;
            }
            if (ImageRoiRaMin >= Params.Y_COUNT)
            {
                warningMes += string.Format("2D ROI RA Min exceeds the maximum value, so change the value. {0}->{1}{2}", ImageRoiRaMin, Params.Y_COUNT - 1, Environment.NewLine);
                ImageRoiRaMin = Params.Y_COUNT - 1;
            }
            // Same clamping for the 2D sum image ROI.
            if (SumImageRoiCaMax >= Params.X_COUNT)
            {
                warningMes += string.Format("2D Sum ROI CA Max exceeds the maximum value, so change the value. {0}->{1}{2}", SumImageRoiCaMax, Params.X_COUNT - 1, Environment.NewLine);
                SumImageRoiCaMax = Params.X_COUNT - 1;
            }
            if (SumImageRoiCaMin >= Params.X_COUNT)
            {
                warningMes += string.Format("2D Sum ROI CA Min exceeds the maximum value, so change the value. {0}->{1}{2}", SumImageRoiCaMin, Params.X_COUNT - 1, Environment.NewLine);
                SumImageRoiCaMin = Params.X_COUNT - 1;
            }
            if (SumImageRoiRaMax >= Params.Y_COUNT)
            {
                warningMes += string.Format("2D Sum ROI RA Max exceeds the maximum value, so change the value. {0}->{1}{2}", SumImageRoiRaMax, Params.Y_COUNT - 1, Environment.NewLine);
                SumImageRoiRaMax = Params.Y_COUNT - 1;
            }
            if (SumImageRoiRaMin >= Params.Y_COUNT)
            {
                warningMes += string.Format("2D Sum ROI RA Min exceeds the maximum value, so change the value. {0}->{1}{2}", SumImageRoiRaMin, Params.Y_COUNT - 1, Environment.NewLine);
                SumImageRoiRaMin = Params.Y_COUNT - 1;
            }
            // Same clamping for the projection ROI, which is the last ROI group capped before the
            // pair checks begin.
            if (ProjectionRoiCaMax >= Params.X_COUNT)
            {
                warningMes += string.Format("Projection ROI CA Max exceeds the maximum value, so change the value. {0}->{1}{2}", ProjectionRoiCaMax, Params.X_COUNT - 1, Environment.NewLine);
                ProjectionRoiCaMax = Params.X_COUNT - 1;
            }
            if (ProjectionRoiCaMin >= Params.X_COUNT)
            {
                warningMes += string.Format("Projection ROI CA Min exceeds the maximum value, so change the value. {0}->{1}{2}", ProjectionRoiCaMin, Params.X_COUNT - 1, Environment.NewLine);
                ProjectionRoiCaMin = Params.X_COUNT - 1;
            }
            if (ProjectionRoiRaMax >= Params.Y_COUNT)
            {
                warningMes += string.Format("Projection ROI RA Max exceeds the maximum value, so change the value. {0}->{1}{2}", ProjectionRoiRaMax, Params.Y_COUNT - 1, Environment.NewLine);
                ProjectionRoiRaMax = Params.Y_COUNT - 1;
            }
            if (ProjectionRoiRaMin >= Params.Y_COUNT)
            {
                warningMes += string.Format("Projection ROI RA Min exceeds the maximum value, so change the value. {0}->{1}{2}", ProjectionRoiRaMin, Params.Y_COUNT - 1, Environment.NewLine);
                ProjectionRoiRaMin = Params.Y_COUNT - 1;
            }

            // Second pass: the pair checks run after all clamping, so they see the corrected
            // bounds. The ROI pairs and the display-range pairs pass the flag true to
            // Utils.CheckMinMax.
            if (!Utils.CheckMinMax<int>(HistogramRoiCaMin, HistogramRoiCaMax, true))
            {
                errMes += string.Format("1D Histogram ROI CA is invalid. min:{0}, max:{1}{2}", HistogramRoiCaMin, HistogramRoiCaMax, Environment.NewLine);
                valid = false;
            }
            if (!Utils.CheckMinMax<int>(HistogramRoiRaMin, HistogramRoiRaMax, true))
            {
                errMes += string.Format("1D Histogram ROI RA is invalid. min:{0}, max:{1}{2}", HistogramRoiRaMin, HistogramRoiRaMax, Environment.NewLine);
                valid = false;
            }
            if (!Utils.CheckMinMax<int>(ImageRoiCaMin, ImageRoiCaMax, true))
            {
                errMes += string.Format("2D Image ROI CA is invalid. min:{0}, max:{1}{2}", ImageRoiCaMin, ImageRoiCaMax, Environment.NewLine);
                valid = false;
            }
            if (!Utils.CheckMinMax<int>(ImageRoiRaMin, ImageRoiRaMax, true))
            {
                errMes += string.Format("2D Image ROI RA is invalid. min:{0}, max:{1}{2}", ImageRoiRaMin, ImageRoiRaMax, Environment.NewLine);
                valid = false;
            }
            if (!Utils.CheckMinMax<int>(SumImageRoiCaMin, SumImageRoiCaMax, true))
            {
                errMes += string.Format("2D Sum Image ROI CA is invalid. min:{0}, max:{1}{2}", SumImageRoiCaMin, SumImageRoiCaMax, Environment.NewLine);
                valid = false;
            }
            if (!Utils.CheckMinMax<int>(SumImageRoiRaMin, SumImageRoiRaMax, true))
            {
                errMes += string.Format("2D Sum Image ROI RA is invalid. min:{0}, max:{1}{2}", SumImageRoiRaMin, SumImageRoiRaMax, Environment.NewLine);
                valid = false;
            }
            if (!Utils.CheckMinMax<int>(ProjectionRoiCaMin, ProjectionRoiCaMax, true))
            {
                errMes += string.Format("Projection ROI CA is invalid. min:{0}, max:{1}{2}", ProjectionRoiCaMin, ProjectionRoiCaMax, Environment.NewLine);
                valid = false;
            }
            if (!Utils.CheckMinMax<int>(ProjectionRoiRaMin, ProjectionRoiRaMax, true))
            {
                errMes += string.Format("Projection ROI RA is invalid. min:{0}, max:{1}{2}", ProjectionRoiRaMin, ProjectionRoiRaMax, Environment.NewLine);
                valid = false;
            }
            // The ADU range is the only pair in this method checked with the flag false, matching
            // the call AppConfig makes for its histogram array bounds.
            if (!Utils.CheckMinMax<int>(HistogramRangeAduMin, HistogramRangeAduMax, false))
            {
                errMes += string.Format("1D Histogram ADU Range is invalid. min:{0}, max:{1}{2}", HistogramRangeAduMin, HistogramRangeAduMax, Environment.NewLine);
                valid = false;
            }
            // The remaining display ranges use the flag true, like the ROI pairs above.
            if (!Utils.CheckMinMax<int>(HistogramRangeCountMin, HistogramRangeCountMax, true))
            {
                errMes += string.Format("1D Histogram Count Range is invalid. min:{0}, max:{1}{2}", HistogramRangeCountMin, HistogramRangeCountMax, Environment.NewLine);
                valid = false;
            }
            if (!Utils.CheckMinMax<int>(ImageRangeMin, ImageRangeMax, true))
            {
                errMes += string.Format("2D Image Range is invalid. min:{0}, max:{1}{2}", ImageRangeMin, ImageRangeMax, Environment.NewLine);
                valid = false;
            }
            if (!Utils.CheckMinMax<int>(SumImageRangeMin, SumImageRangeMax, true))
            {
                errMes += string.Format("2D Sum Image Range is invalid. min:{0}, max:{1}{2}", SumImageRangeMin, SumImageRangeMax, Environment.NewLine);
                valid = false;
            }
            if (!Utils.CheckMinMax<int>(ProjectionXRangeMin, ProjectionXRangeMax, true))
            {
                errMes += string.Format("Projection X Range is invalid. min:{0}, max:{1}{2}", ProjectionXRangeMin, ProjectionXRangeMax, Environment.NewLine);
                valid = false;
            }
            if (!Utils.CheckMinMax<int>(ProjectionYRangeMin, ProjectionYRangeMax, true))
            {
                errMes += string.Format("Projection Y Range is invalid. min:{0}, max:{1}{2}", ProjectionYRangeMin, ProjectionYRangeMax, Environment.NewLine);
                valid = false;
            }
            // The memory-address fields are skipped entirely when Params.EnableMemoryAddress is
            // off, whatever EnableMemoryAddressGraph holds; they are neither clamped nor checked
            // then.
            if (Params.EnableMemoryAddress)
            {
                // Same rule as the ROI bounds: an address at or past the grid size becomes the
                // last index and produces a warning, not an error.
                if (MemoryAddressGraphColumnAddress >= Params.X_COUNT)
                {
                    warningMes += string.Format("Memory Address Graph CA exceeds the maximum value, so change the value. {0}->{1}{2}", MemoryAddressGraphColumnAddress, Params.X_COUNT - 1, Environment.NewLine);
                    MemoryAddressGraphColumnAddress = Params.X_COUNT - 1;
                }
                if (MemoryAddressGraphRowAddress >= Params.Y_COUNT)
                {
                    warningMes += string.Format("Memory Address Graph RA exceeds the maximum value, so change the value. {0}->{1}{2}", MemoryAddressGraphRowAddress, Params.Y_COUNT - 1, Environment.NewLine);
                    MemoryAddressGraphRowAddress = Params.Y_COUNT - 1;
                }
                // This range pair is checked only inside the block, so its values are not examined
                // when the memory-address feature is off.
                if (!Utils.CheckMinMax<int>(MemoryAddressGraphRangeMin, MemoryAddressGraphRangeMax, true))
                {
                    errMes += string.Format("Memory Address Graph Range is invalid. min:{0}, max:{1}{2}", MemoryAddressGraphRangeMin, MemoryAddressGraphRangeMax, Environment.NewLine);
                    valid = false;
                }
            }
            // A bin width of zero or less is rejected; 1, the default, groups the ADU values one
            // by one.
            if (HistogramBinWidth <= 0)
            {
                errMes += "1D Histogram Bin Width must be a value greater than zero." + Environment.NewLine;
                valid = false;
            }
            // warningMes may be non-empty even when the result is true, because clamping never
            // sets valid to false.
            return valid;
        }

        /// <summary>
        /// 読込したconfig.jsonの設定値がDAQ起動時ロード設定範囲外だった場合は保存値を変更して起動させる。
        /// </summary>
        /// <param name="config"></param>
        /// <param name="changeMes"></param>
        public void CheckConfig(AppConfig config, out string changeMes)
        {
            // Empty afterwards when the ADU range already lay within the AppConfig bounds.
            changeMes = string.Empty;
            // DAQ起動時の設定ロードで、AppConfigの範囲外の値はロード時にエラーになるため、ここで範囲外だったら変更して保存値を変える。
            if (HistogramRangeAduMax > config.HistArrayMaxValue)
            {
                changeMes += string.Format("1D Histogram ADU range max was changed from {0} to {1}, as the maximum allowed value in config.json is {2}.{3}", 
                    HistogramRangeAduMax, config.HistArrayMaxValue, config.HistArrayMaxValue, Environment.NewLine);
                HistogramRangeAduMax = config.HistArrayMaxValue;
            }
            // The min is also tested against the maximum, so a range lying entirely above the
            // allowed bounds collapses to max and min both equal to HistArrayMaxValue.
            if (HistogramRangeAduMin > config.HistArrayMaxValue)
            {
                changeMes += string.Format("1D Histogram ADU range min was changed from {0} to {1}, as the maximum allowed value in config.json is {2}.{3}",
                    HistogramRangeAduMin, config.HistArrayMaxValue, config.HistArrayMaxValue, Environment.NewLine);
                HistogramRangeAduMin = config.HistArrayMaxValue;
            }
            // The max is also tested against the minimum, so a range lying entirely below the
            // allowed bounds collapses to both ends at HistArrayMinValue.
            if (HistogramRangeAduMax < config.HistArrayMinValue)
            {
                changeMes += string.Format("1D Histogram ADU range max was changed from {0} to {1}, as the minimum allowed value in config.json is {2}.{3}",
                    HistogramRangeAduMax, config.HistArrayMinValue, config.HistArrayMinValue, Environment.NewLine);
                HistogramRangeAduMax = config.HistArrayMinValue;
            }
            if (HistogramRangeAduMin < config.HistArrayMinValue)
            {
                changeMes += string.Format("1D Histogram ADU range min was changed from {0} to {1}, as the minimum allowed value in config.json is {2}.{3}",
                    HistogramRangeAduMin, config.HistArrayMinValue, config.HistArrayMinValue, Environment.NewLine);
                // Only the bounds are enforced here; the order of the two ends is checked
                // separately in CheckValidSetting.
                HistogramRangeAduMin = config.HistArrayMinValue;
            }
        }
    }
}
