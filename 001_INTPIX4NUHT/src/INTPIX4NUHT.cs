/*
 * Describes one pixel sub-board to the host program through the SubBoardInterface contracts:
 * INTPIX4NUHTSetting holds the user-set timing, DAC and flag values, and INTPIX4NUHT reports
 * geometry, event framing and how each setting becomes register bytes. Every method that takes an
 * ISubBoardSetting casts it to INTPIX4NUHTSetting. The EN_BIN22 flag in that object switches the
 * frame between 1024x1024 and 512x512 and selects the binning variants of the header and trailer.
 * GuiParameters ties each setting property, by its PropertyName string, to a control and, for most
 * entries, a register address, length and ToByteArray delegate. Each delegate checks the step with
 * IsMultipleOfStep and packs the count with ConvertBigEndian.
 */
using System;
using System.Collections.Generic;

namespace INTPIX4NUHT
{
    /// <summary>
    /// Plain value holder for one board configuration; each GuiParameters entry names one of these
    /// properties by its exact string in PropertyName, so renaming a property here also requires
    /// changing that string.
    /// </summary>
    public class INTPIX4NUHTSetting : SubBoardInterface.ISubBoardSetting
    {
        // General

        /// <summary>
        /// Gets or sets integration time [us] step 0.025 us.
        /// </summary>
        public decimal IntegrationTime { get; set; } = 0.025m;

        /// <summary>
        /// Gets or sets the RST high period [n sec] step 25 n sec.
        /// </summary>
        public decimal RstHighTime { get; set; } = 25;

        /// <summary>
        /// Its checkbox entry in GuiParameters has no RegisterParameter, so no register write comes
        /// from that entry.
        /// </summary>
        public bool InvertAduValue { get; set; }

        /// <summary>
        /// Gets or sets the Scan Time [nsec/pixel], step 25 [n sec]
        /// </summary>
        public decimal ScanTime
        {
            // Default 200 ns encodes to register 0x0F as 200 / 25 - 2 = 6.
            get; set;
        } = 200;

        // Asic Bias 1

        /// <summary>
        /// Gets or sets decimal ASIC_DAC0 [mV] step 0.4432 mV
        /// </summary>
        public decimal ASIC_DAC0 { get; set; }

        /// <summary>
        /// Gets or sets decimal ASIC_DAC1 [mV] step 0.4432 mV
        /// </summary>
        public decimal ASIC_DAC1 { get; set; }

        /// <summary>
        /// Gets or sets decimal ASIC_DAC2 [mV] step 0.4432 mV
        /// </summary>
        public decimal ASIC_DAC2 { get; set; }

        /// <summary>
        /// Gets or sets decimal ASIC_DAC3 [mV] step 0.4432 mV
        /// </summary>
        public decimal ASIC_DAC3 { get; set; }

        /// <summary>
        /// Written as bit 1 of register 0x24; true sets the bit.
        /// </summary>
        public bool EnableAoutA { get; set; }

        /// <summary>
        /// Drives both the frame geometry (512x512 instead of 1024x1024) and the binning
        /// header/trailer bytes, and is written as bit 5 of register 0x1A.
        /// </summary>
        public bool EN_BIN22 { get; set; }

        /// <summary>
        /// Written as bit 3 of register 0x1A with positive logic.
        /// </summary>
        public bool EN_HG { get; set; }

        /// <summary>
        /// Encoded with inverted logic: true clears bit 1 of register 0x1A and false sets it.
        /// </summary>
        public bool ENBIAS2_x { get; set; }

        /// <summary>
        /// Encoded with inverted logic: true clears bit 0 of register 0x1A and false sets it.
        /// </summary>
        public bool ENBIAS1_x { get; set; }

        /// <summary>
        /// Used by the header and trailer methods; the geometry methods read EN_BIN22 directly, so
        /// both paths follow the same flag.
        /// </summary>
        public bool GetBinning()
        {
            return EN_BIN22;
        }

        /// <summary>
        /// Gets or sets the RA Delay [n sec], step 25 n sec.
        /// </summary>
        public decimal RaDelay { get; set; } = 25;
    }

    /// <summary>
    /// Holds no mutable state; every geometry and framing answer depends only on the passed setting
    /// object, and a setting of any other type makes the cast throw InvalidCastException.
    /// </summary>
    public class INTPIX4NUHT : SubBoardInterface.ISubBoradInterface
    {
        /// <summary>
        /// Clock step in nanoseconds shared by the RST, scan and RA delay encoders as the GUI step
        /// and minimum.
        /// </summary>
        private const uint CLK_PERIOD_NSEC_STEP = 25;

        /// <summary>
        /// Millivolts per DAC count; the DAC encoders divide by it, so 0.8864 mV becomes count 2.
        /// </summary>
        private const decimal ASIC_DAC_MV_STEP = 0.4432m;

        public string Name => "INTPIX4NUHT";

        public string EventBinaryName => "IP4NUHT1";
        public int PixelBlockSize => 0x8000;

        public int OutputChannel => 32;
        public int MemoryPerPixel => 1;
        public int RowPixelCount => 1024;
        public int ColumnPixelCount => 1024;
        /// <summary>
        /// Half of RowPixelCount, used when EN_BIN22 is set.
        /// </summary>
        public int BinningRowPixelCount => 512;

        public int BinningColumnPixelCount => 512;
        public int AsicTypeRegisterAddress => 0x22;
        public int AsicTypeValue { get; }
        /// <summary>
        /// Same bytes as the non-binning result of GetEventHeaderBytes; the methods build a new
        /// array on each call instead of returning this shared one.
        /// </summary>
        public static byte[] Header = new byte[] { 0xAA, 0xAA, 0x55, 0x55 };
        /// <summary>
        /// Same bytes as the non-binning result of GetEventTrailerBytes.
        /// </summary>
        public static byte[] Trailer = new byte[] { 0xBB, 0xBB, 0x44, 0x45 };

        public string TooltipFileName { get; } = "tooltip_intpix4nuht.json";

        /// <summary>
        /// Accepts exactly one byte and compares only its low seven bits, so a byte with the top
        /// bit set matches the same AsicTypeValue as one without it.
        /// </summary>
        public bool CheckAsicTypeValue(byte[] asicTypeValueByte)
        {
            // Null or any length other than one is treated as a mismatch, not an error.
            if (asicTypeValueByte == null || asicTypeValueByte.Length != 1)
            {
                return false;
            }

            return (asicTypeValueByte[0] & 0x7F) == AsicTypeValue;
        }

        /// <summary>
        /// Builds a lookup of xCount * yCount entries where map[i] is the reordered index for
        /// row-major position i: each row is split into OutputChannel blocks of
        /// rowPixelCountPerChannel pixels, blocks are taken in reverse order and pixels are
        /// interleaved across channels. Example without binning: 32 pixels per channel, so i = 33
        /// gives block 1, thPixel 1, reverseBlock 30 and xOut = 1 * 32 + 30 = 62; i = 0 gives 31.
        /// </summary>
        public int[] GetPixelIndexMap(SubBoardInterface.ISubBoardSetting subBoardSetting)
        {
            INTPIX4NUHTSetting mpx3Setting = (INTPIX4NUHTSetting)subBoardSetting;
            int xCount = mpx3Setting.EN_BIN22 ? BinningColumnPixelCount : ColumnPixelCount; // pixel count in a row
            int yCount = mpx3Setting.EN_BIN22 ? BinningRowPixelCount : RowPixelCount; // row count per frame
            // Assumes xCount divides evenly by OutputChannel: 1024 / 32 = 32, or 16 with binning.
            int rowPixelCountPerChannel = xCount / OutputChannel; // pixel count per channel

            int[] map = new int[xCount * yCount];
            for (int i = 0; i < xCount * yCount; i++)
            {
                int pixelIndex = i;
                int xIndex = i % xCount;
                int yIndex = i / xCount;
                int block = xIndex / rowPixelCountPerChannel;
                int thPixel = xIndex % rowPixelCountPerChannel;
                // Channel 0 lands at the last slot of each group of 32, channel 31 at the first.
                int reverseBlock = OutputChannel - block - 1;

                int xOut = thPixel * OutputChannel + reverseBlock;
                // Rows are never mixed; only the column position changes within row yIndex.
                pixelIndex = xOut + yIndex * xCount;
                map[i] = pixelIndex;
            }

            return map;
        }

        /// <summary>
        /// Returns a fresh setting with the property defaults, so callers can edit it without
        /// affecting other instances.
        /// </summary>
        public SubBoardInterface.ISubBoardSetting GetSubBoardSetting()
        {
            return new INTPIX4NUHTSetting();
        }

        public Type GetSubBoardSettingType()
        {
            return typeof(INTPIX4NUHTSetting);
        }

        /// <summary>
        /// The binning variant differs from the normal header only in the last byte; a null setting
        /// throws NullReferenceException when GetBinning is called.
        /// </summary>
        public byte[] GetEventHeaderBytes(SubBoardInterface.ISubBoardSetting subBoardSetting)
        {
            if (((INTPIX4NUHTSetting)subBoardSetting).GetBinning())
            {
                return new byte[] { 0xAA, 0xAA, 0x55, 0x56 };
            }
            return new byte[] { 0xAA, 0xAA, 0x55, 0x55 };
        }

        /// <summary>
        /// As with the header, the binning trailer differs only in the last byte.
        /// </summary>
        public byte[] GetEventTrailerBytes(SubBoardInterface.ISubBoardSetting subBoardSetting)
        {
            if (((INTPIX4NUHTSetting)subBoardSetting).GetBinning())
            {
                return new byte[] { 0xBB, 0xBB, 0x44, 0x46 };
            }
            return new byte[] { 0xBB, 0xBB, 0x44, 0x45 };
        }

        public int GetXCount(SubBoardInterface.ISubBoardSetting subBoardSetting)
        {
            return ((INTPIX4NUHTSetting)subBoardSetting).EN_BIN22 ? BinningColumnPixelCount : ColumnPixelCount;
        }

        public int GetYCount(SubBoardInterface.ISubBoardSetting subBoardSetting)
        {
            return ((INTPIX4NUHTSetting)subBoardSetting).EN_BIN22 ? BinningRowPixelCount : RowPixelCount;
        }

        /// <summary>
        /// Frame size is 4 header bytes + 4 trailer bytes + 2 bytes per pixel: 8 + 1024 * 1024 * 2
        /// = 2097160 normally, and 8 + 512 * 512 * 2 = 524296 with binning.
        /// </summary>
        public int GetBufferSize(SubBoardInterface.ISubBoardSetting subBoardSetting)
        {
            int headerSize = 4;
            int trailerSize = 4;
            int pixelDataSize = GetXCount(subBoardSetting) * GetYCount(subBoardSetting) * 2;
            return headerSize + trailerSize + pixelDataSize;
        }

        /// <summary>
        /// Builds a new list on each call; each ToByteArray delegate receives the property value,
        /// the RegisterLength and a bit index and returns exactly RegisterLength bytes, most
        /// significant first.
        /// </summary>
        public List<SubBoardInterface.GuiParameter> GuiParameters()
        {
            return new List<SubBoardInterface.GuiParameter>
            {
                new SubBoardInterface.GuiParameter
                {
                    // Register 0x0B holds count = time / 0.025 us - 1 in four bytes: 1 us gives
                    // 39, bytes 00 00 00 27; the Max 107374182.4 gives 4294967295, the largest
                    // four-byte value.
                    Name = "nupIntegrationTime",
                    Label = "Integration Time (us)",
                    PropertyName = "IntegrationTime",
                    Control = SubBoardInterface.ControlType.NumericUpDown,
                    Min = (double)0.025m,
                    Max = 107374182.4,
                    Step = 0.025,
                    Place = 4,
                    RegisterParameter = new SubBoardInterface.RegisterParameter
                    {
                        RegisterAddress = 0x0B,
                        RegisterLength = 4,
                        ToByteArray = (value, length, index) =>
                        {
                            // The value must arrive as a boxed decimal; a double or int fails this
                            // pattern match and throws.
                            if (!(value is decimal usec))
                            {
                                throw new ArgumentException("value must be a decimal representing microseconds.");
                            }

                            decimal step = 0.025M;
                            // Rejects values between steps, such as 0.03 us, before encoding.
                            if (!IsMultipleOfStep(usec, step))
                            {
                                throw new ArgumentException($"Value must be a multiple of {step} us.");
                            }

                            // Below 0.025 us the count is negative and the decimal-to-ulong cast
                            // throws OverflowException; the eight converted bytes are cut to four
                            // by ConvertBigEndian.
                            byte[] bytes = BitConverter.GetBytes((ulong)((usec / step) - 1));
                            return ConvertBigEndian(bytes, length);
                        }
                    }
                },
                new SubBoardInterface.GuiParameter
                {
                    Name = "nupRstHighTime",
                    Label = "RST High Time (ns)",
                    PropertyName = "RstHighTime",
                    Control = SubBoardInterface.ControlType.NumericUpDown,
                    Min = (double)CLK_PERIOD_NSEC_STEP,
                    Max = 6400,
                    Step = CLK_PERIOD_NSEC_STEP,
                    Place = 0,
                    RegisterParameter = new SubBoardInterface.RegisterParameter
                    {
                        RegisterAddress = 0x0A,
                        RegisterLength = 1,
                        ToByteArray = (value, length, index) =>
                        {
                            // Register 0x0A holds nsec / 25 - 1 in one byte, so 25 ns gives 0 and
                            // the Max 6400 ns gives 255.
                            if (!(value is decimal nsec))
                            {
                                throw new ArgumentException("value must be a decimal representing nanoseconds.");
                            }

                            if (!IsMultipleOfStep(nsec, 25))
                            {
                                throw new ArgumentException($"Value must be in increments of {CLK_PERIOD_NSEC_STEP} nsec.");
                            }

                            // The int conversion yields four bytes, of which ConvertBigEndian
                            // keeps only the lowest one.
                            byte[] bytes = BitConverter.GetBytes((int)(nsec / 25 - 1));
                            return ConvertBigEndian(bytes, length);
                        }
                    }
                },
                new SubBoardInterface.GuiParameter
                {
                    Name = "nupScanTime",
                    Label = "Scan Time (ns/pixel)",
                    PropertyName = "ScanTime",
                    Control = SubBoardInterface.ControlType.NumericUpDown,
                    Min = 50,
                    Max = 1638425,
                    Step = CLK_PERIOD_NSEC_STEP,
                    Place = 0,
                    RegisterParameter = new SubBoardInterface.RegisterParameter
                    {
                        RegisterAddress = 0x0F,
                        RegisterLength = 2,
                        ToByteArray = (value, length, index) =>
                        {
                            // Register 0x0F holds nsec / 25 - 2 in two bytes: Min 50 gives 0, the
                            // default 200 gives 6, and Max 1638425 gives 65535.
                            if (!(value is decimal nsec))
                            {
                                throw new ArgumentException("value must be a decimal representing nanoseconds.");
                            }

                            if (!IsMultipleOfStep(nsec, 25))
                            {
                                throw new ArgumentException($"Value must be in increments of {CLK_PERIOD_NSEC_STEP} nsec.");
                            }

                            byte[] bytes = BitConverter.GetBytes((int)(nsec / 25 - 2));
                            return ConvertBigEndian(bytes, length);
                        }
                    }
                },
                // asic_bias1
                new SubBoardInterface.GuiParameter
                {
                    Name = "nupAsicDac0",
                    Label = "ASIC_DAC0 (mV)",
                    PropertyName = "ASIC_DAC0",
                    Control = SubBoardInterface.ControlType.NumericUpDown,
                    Min = (double)0,
                    Max = (double)ASIC_DAC_MV_STEP * 4095,
                    Step = (double)ASIC_DAC_MV_STEP,
                    Place = 4,
                    RegisterParameter = new SubBoardInterface.RegisterParameter
                    {
                        RegisterAddress = 0x01,
                        RegisterLength = 2,
                        WriteMode = 2,
                        ToByteArray = (value, length, index) =>
                        {
                            // Register 0x01 takes the DAC count val / 0.4432 in two bytes; Max is
                            // 4095 steps, so counts stay within 0 to 4095, for example 1.3296 mV
                            // gives 3, bytes 00 03.
                            if (!(value is decimal val))
                            {
                                throw new ArgumentException("value must be a decimal representing nanoseconds.");
                            }
                            decimal mVol = 0.4432m;

                            if (!IsMultipleOfStep(val, ASIC_DAC_MV_STEP))
                            {
                                throw new ArgumentException($"Value must be in increments of {mVol} mv.");
                            }

                            // The step check has already guaranteed an integral quotient, so the
                            // int cast drops nothing.
                            byte[] bytes = BitConverter.GetBytes((int)(val / ASIC_DAC_MV_STEP));
                            return ConvertBigEndian(bytes, length);
                        }
                    }
                },
                new SubBoardInterface.GuiParameter
                {
                    Name = "nupAsicDac1",
                    Label = "ASIC_DAC1 (mV)",
                    PropertyName = "ASIC_DAC1",
                    Control = SubBoardInterface.ControlType.NumericUpDown,
                    Min = (double)0,
                    Max = (double)ASIC_DAC_MV_STEP * 4095,
                    Step = (double)ASIC_DAC_MV_STEP,
                    Place = 4,
                    RegisterParameter = new SubBoardInterface.RegisterParameter
                    {
                        RegisterAddress = 0x03,
                        RegisterLength = 2,
                        WriteMode = 2,
                        ToByteArray = (value, length, index) =>
                        {
                            // Same encoding as ASIC_DAC0, written to register 0x03.
                            if (!(value is decimal val))
                            {
                                throw new ArgumentException("value must be a decimal representing nanoseconds.");
                            }
                            decimal mVol = 0.4432m;

                            if (!IsMultipleOfStep(val, ASIC_DAC_MV_STEP))
                            {
                                throw new ArgumentException($"Value must be in increments of {mVol} mv.");
                            }

                            byte[] bytes = BitConverter.GetBytes((int)(val / ASIC_DAC_MV_STEP));
                            return ConvertBigEndian(bytes, length);
                        }
                    }
                },
                new SubBoardInterface.GuiParameter
                {
                    Name = "nupAsicDac2",
                    Label = "ASIC_DAC2 (mV)",
                    PropertyName = "ASIC_DAC2",
                    Control = SubBoardInterface.ControlType.NumericUpDown,
                    Min = (double)0,
                    Max = (double)ASIC_DAC_MV_STEP * 4095,
                    Step = (double)ASIC_DAC_MV_STEP,
                    Place = 4,
                    RegisterParameter = new SubBoardInterface.RegisterParameter
                    {
                        RegisterAddress = 0x05,
                        RegisterLength = 2,
                        WriteMode = 2,
                        ToByteArray = (value, length, index) =>
                        {
                            // Same encoding as ASIC_DAC0, written to register 0x05.
                            if (!(value is decimal val))
                            {
                                throw new ArgumentException("value must be a decimal representing nanoseconds.");
                            }
                            decimal mVol = 0.4432m;

                            if (!IsMultipleOfStep(val, ASIC_DAC_MV_STEP))
                            {
                                throw new ArgumentException($"Value must be in increments of {mVol} mv.");
                            }

                            byte[] bytes = BitConverter.GetBytes((int)(val / ASIC_DAC_MV_STEP));
                            return ConvertBigEndian(bytes, length);
                        }
                    }
                },
                new SubBoardInterface.GuiParameter
                {
                    Name = "nupAsicDac3",
                    Label = "ASIC_DAC3 (mV)",
                    PropertyName = "ASIC_DAC3",
                    Control = SubBoardInterface.ControlType.NumericUpDown,
                    Min = (double)0,
                    Max = (double)ASIC_DAC_MV_STEP * 4095,
                    Step = (double)ASIC_DAC_MV_STEP,
                    Place = 4,
                    RegisterParameter = new SubBoardInterface.RegisterParameter
                    {
                        RegisterAddress = 0x07,
                        RegisterLength = 2,
                        WriteMode = 2,
                        ToByteArray = (value, length, index) =>
                        {
                            // Same encoding as ASIC_DAC0, written to register 0x07.
                            if (!(value is decimal val))
                            {
                                throw new ArgumentException("value must be a decimal representing nanoseconds.");
                            }
                            decimal mVol = 0.4432m;

                            if (!IsMultipleOfStep(val, ASIC_DAC_MV_STEP))
                            {
                                throw new ArgumentException($"Value must be in increments of {mVol} mv.");
                            }

                            byte[] bytes = BitConverter.GetBytes((int)(val / ASIC_DAC_MV_STEP));
                            return ConvertBigEndian(bytes, length);
                        }
                    }
                },
                new SubBoardInterface.GuiParameter
                {
                    Name = "nupRaDelay",
                    Label = "RA Delay (ns)",
                    PropertyName = "RaDelay",
                    Control = SubBoardInterface.ControlType.NumericUpDown,
                    Min = CLK_PERIOD_NSEC_STEP,
                    Max = 6400,
                    Step = CLK_PERIOD_NSEC_STEP,
                    Place = 0,
                    RegisterParameter = new SubBoardInterface.RegisterParameter
                    {
                        RegisterAddress = 0x1B,
                        RegisterLength = 1,
                        ToByteArray = (value, length, index) =>
                        {
                            // Register 0x1B uses the same nsec / 25 - 1 one-byte encoding as RST
                            // high time, so the default 25 ns gives 0.
                            if (!(value is decimal nsec))
                            {
                                throw new ArgumentException("value must be a decimal representing nanoseconds.");
                            }

                            if (!IsMultipleOfStep(nsec, 25))
                            {
                                throw new ArgumentException($"Value must be in increments of {CLK_PERIOD_NSEC_STEP} nsec.");
                            }

                            byte[] bytes = BitConverter.GetBytes((int)(nsec / 25 - 1));
                            return ConvertBigEndian(bytes, length);
                        }
                    }
                },
                // asic_config
                new SubBoardInterface.GuiParameter
                {
                    Name = "chkEN_BIN22",
                    Label = "EN_BIN22",
                    PropertyName = "EN_BIN22",
                    Control = SubBoardInterface.ControlType.CheckBox,
                    RegisterParameter = new SubBoardInterface.RegisterParameter
                    {
                        RegisterAddress = 0x1A,
                        RegisterLength = 1,
                        BitIndex = 5,
                        ToByteArray = ToByteArrayPosLogic,
                    }
                },
                new SubBoardInterface.GuiParameter
                {
                    Name = "chkEN_HG",
                    Label = "EN_HG",
                    PropertyName = "EN_HG",
                    Control = SubBoardInterface.ControlType.CheckBox,
                    RegisterParameter = new SubBoardInterface.RegisterParameter
                    {
                        RegisterAddress = 0x1A,
                        RegisterLength = 1,
                        BitIndex = 3,
                        ToByteArray = ToByteArrayPosLogic,
                    }
                },
                new SubBoardInterface.GuiParameter
                {
                    Name = "chkENBIAS2_x",
                    Label = "ENBIAS2",
                    PropertyName = "ENBIAS2_x",
                    Control = SubBoardInterface.ControlType.CheckBox,
                    RegisterParameter = new SubBoardInterface.RegisterParameter
                    {
                        RegisterAddress = 0x1A,
                        RegisterLength = 1,
                        BitIndex = 1,
                        ToByteArray = ToByteArrayNegLogic,
                    }
                },
                new SubBoardInterface.GuiParameter
                {
                    Name = "chkENBIAS1_x",
                    Label = "ENBIAS1",
                    PropertyName = "ENBIAS1_x",
                    Control = SubBoardInterface.ControlType.CheckBox,
                    RegisterParameter = new SubBoardInterface.RegisterParameter
                    {
                        RegisterAddress = 0x1A,
                        RegisterLength = 1,
                        BitIndex = 0,
                        ToByteArray = ToByteArrayNegLogic,
                    }
                },
                new SubBoardInterface.GuiParameter
                {
                    Name = "chkEnableAoutA",
                    Label = "use AOUTA",
                    PropertyName = "EnableAoutA",
                    Control = SubBoardInterface.ControlType.CheckBox,
                    RegisterParameter = new SubBoardInterface.RegisterParameter
                    {
                        RegisterAddress = 0x24,
                        RegisterLength = 1,
                        BitIndex = 1,
                        ToByteArray = ToByteArrayPosLogic,
                    }
                },
                new SubBoardInterface.GuiParameter
                {
                    Name = "chkInvertAdu",
                    Label = "Invert ADU Value",
                    PropertyName = "InvertAduValue",
                    Control = SubBoardInterface.ControlType.CheckBox,
                }
            };

            // Local function shared by the positive-logic checkboxes: true sets bit index in a
            // single byte and false returns zero, for example true with index 5 gives 0x20.
            byte[] ToByteArrayPosLogic(object value, int length, int index)
            {
                if (!(value is bool val))
                {
                    throw new ArgumentException("value must be a boolean.");
                }

                // Only one-byte registers are accepted, because the bit position is applied within
                // a single byte.
                if (length != 1)
                {
                    throw new ArgumentException("length must be 1 for bitwise boolean encoding.");
                }

                // Index 0 to 7 keeps 1 << index inside a byte.
                if (index < 0 || index > 7)
                {
                    throw new ArgumentOutOfRangeException(nameof(index), "index must be between 0 and 7.");
                }

                byte[] bytes = new byte[1];
                if (val)
                {
                    bytes[0] = (byte)(1 << index);
                }

                return bytes;
            }
            // Same checks as ToByteArrayPosLogic, but the bool is inverted first: false with index
            // 1 gives 0x02 and true gives 0x00.
            byte[] ToByteArrayNegLogic(object value, int length, int index)
            {
                if (!(value is bool v))
                {
                    throw new ArgumentException("value must be a boolean.");
                }
                bool val = !v;

                if (length != 1)
                {
                    throw new ArgumentException("length must be 1 for bitwise boolean encoding.");
                }

                if (index < 0 || index > 7)
                {
                    throw new ArgumentOutOfRangeException(nameof(index), "index must be between 0 and 7.");
                }

                byte[] bytes = new byte[1];
                if (val)
                {
                    bytes[0] = (byte)(1 << index);
                }

                return bytes;
            }
        }

        /// <summary>
        /// Copies the low-order bytes of a little-endian array into a new array of exactly length
        /// bytes in reverse order, so the int 6, with bytes 06 00 00 00, becomes 00 06 for length
        /// 2. Extra source bytes are dropped and missing ones stay zero; the result is big-endian
        /// only when BitConverter produced little-endian input, as on little-endian hosts.
        /// </summary>
        private byte[] ConvertBigEndian(byte[] littleEndianBytes, int length)
        {
            byte[] bytes = new byte[length];
            for (int i = 0, len = Math.Min(length, littleEndianBytes.Length); i < len; i++)
            {
                bytes[length - 1 - i] = littleEndianBytes[i];
            }

            return bytes;
        }

        /// <summary>
        /// Uses exact decimal division, so 0.05 / 0.025 = 2 passes and 0.03 / 0.025 = 1.2 fails;
        /// zero passes for any step, and a zero step would throw DivideByZeroException.
        /// </summary>
        private bool IsMultipleOfStep(decimal value, decimal step)
        {
            decimal multiplier = decimal.Divide(value, step);
            return multiplier == decimal.Truncate(multiplier);
        }
    }
}
