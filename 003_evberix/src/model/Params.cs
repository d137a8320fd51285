/*
 * Application-wide settings: constant file names, formats and display sizes, plus mutable static
 * detector geometry and event framing. UpdateSubBoardParam overwrites the geometry and framing
 * from a sub-board. PixelCount, EnableMemoryAddress and PixelDataSize recompute from whatever
 * values are current, while BufferSize and EventBinaryBufferSize are plain fields that keep the
 * value last assigned.
 */
using System.Text;

namespace evberix.model
{
    public static class Params
    {
        public const string AppName = "VELSAVAN DAQ";

        public const uint MinimumRegisterAddress = 0U;
        /// <summary>
        /// Register addresses may span the full unsigned 32-bit range.
        /// </summary>
        public const uint MaximumRegisterAddress = uint.MaxValue;

        public const string SettingFileName = "setting.json";
        public const string ConfigFileName = "config.json";
        public const string RegisterFileName = "s3register.txt";
        public const string TooltipFileName = "tooltip.json";
        public const string ManualFileName = "manual.pdf";
        public const string VersionFileName = "version.txt";

        public const string MemoryAddressFileNameSuffix = "_MA{0}";
        public const string PedestalFileNamePostfix = "ped{0}.tif";
        public const string BadPixelMapFileNamePostfix = "bad{0}.tif";
        public const string Image2dSumTextFileNamepostfix = "sum{0}.txt";
        public const string Image2dSumTifFileNamePostfix = "sum{0}.tif";

        public const string Image2dPngFileName = "2d{0}.png";
        public const string Image2dSumPngFileName = "sum{0}.png";
        public const string HistogramPngFileName = "1d{0}.png";
        public const string ProjXPngFileName = "proj_x{0}.png";
        public const string ProjYPngFileName = "proj_y{0}.png";
        public const string MemoryAddressGraphPngFileName = "memory_address_graph.png";
        public const string Sequential2dPngFileName = "sequential_2d.png";

        public const string Image2dTextFileName = "2d{0}.txt";
        public const string Image2dSumTextFileName = "sum{0}.txt";
        public const string HistogramTextFileName = "1d{0}.txt";
        public const string ProjXTextFileName = "proj_x{0}.txt";
        public const string ProjYTextFileName = "proj_y{0}.txt";
        public const string MemoryAddressGraphTextFileName = "memory_address_graph.txt";

        public const string Image2dTifFileName = "2d{0}.tif";
        public const string Image2dSumTifFileName = "sum{0}.tif";

        public const string DateTimeFormat = "yyyy/MM/dd HH:mm";
        public const string DateTimeNullString = "undefined";
        public const string VisualizerTempFileDirectoryName = "velsavan-daq-temp";

        public const int LogIntervalMsec = 1000;
        public const int CanvasWidth = 1024;
        public const int CanvasHeight = 1024;
        public const int ColorBarWidth = 20;
        public const int ColorBarHeight = 900;

        // X_COUNT * Y_COUNT
        public static int X_COUNT = 1024;
        public static int Y_COUNT = 1024;
        /// <summary>
        /// These defaults are not changed by UpdateSubBoardParam.
        /// </summary>
        public static int DEFAULT_X_COUNT = 1024;
        public static int DEFAULT_Y_COUNT = 1024;
        public static int PixelByteSize = 2;

        public static int MemoryAddressCount = 1;
        /// <summary>
        /// With the defaults this is 1024 × 1024 = 1,048,576 pixels.
        /// </summary>
        public static int PixelCount => X_COUNT * Y_COUNT;
        /// <summary>
        /// True only when there is more than one memory address, so the default of 1 leaves it off.
        /// </summary>
        public static bool EnableMemoryAddress => MemoryAddressCount > 1;

        public static int PayloadSize = 0x200000;
        public static byte[] Header = new byte[] { 0xAA, 0xAA, 0x55, 0x55 };
        public static byte[] Trailer = new byte[] { 0xBB, 0xBB, 0x44, 0x44 };
        /// <summary>
        /// Evaluated once at type initialization after Header, PayloadSize and Trailer, so by
        /// default it is 4 + 0x200000 + 4 bytes.
        /// </summary>
        public static int BufferSize = Header.Length + PayloadSize + Trailer.Length;
        /// <summary>
        /// The defaults give 1,048,576 × 1 × 2 = 2,097,152 bytes, equal to the default PayloadSize
        /// of 0x200000.
        /// </summary>
        public static int PixelDataSize => PixelCount * MemoryAddressCount * PixelByteSize;

        public static byte[] EventBinaryFileID = System.Text.Encoding.UTF8.GetBytes("XXXXXXXX");
        /// <summary>
        /// A fixed 76 bytes plus PayloadSize, evaluated once at initialization; UpdateSubBoardParam
        /// does not recompute it.
        /// </summary>
        public static int EventBinaryBufferSize = 8 + 4 + 16 + 32 + 8 + 4 + 4 + PayloadSize;

        /// <summary>
        /// Objects already sized from the old values, such as existing Calibration tables, are not
        /// updated by this call.
        /// </summary>
        public static void UpdateSubBoardParam(SubBoardInterface.ISubBoradInterface subBorad, SubBoardInterface.ISubBoardSetting subBoardSetting)
        {  
            Header = subBorad.GetEventHeaderBytes(subBoardSetting);
            Trailer = subBorad.GetEventTrailerBytes(subBoardSetting);
            X_COUNT = subBorad.GetXCount(subBoardSetting);
            Y_COUNT = subBorad.GetYCount(subBoardSetting);
            BufferSize = subBorad.GetBufferSize(subBoardSetting);
            // Must come after the new BufferSize, Header and Trailer are set; a 1000-byte buffer
            // with a 4-byte header and a 4-byte trailer leaves a 992-byte payload.
            PayloadSize = BufferSize - Header.Length - Trailer.Length;
            MemoryAddressCount = subBorad.MemoryPerPixel;
        }
    }
}
