/*
 * Describes one sensor sub-board to a host program that works through SubBoardInterface.
 * SEMTEG2Setting holds the values the user edits, and GuiParameters maps each property to a
 * control and, for most of them, to a register address and a ToByteArray encoder. The encoders
 * turn a decimal or bool into big-endian register bytes through IsMultipleOfStep and
 * ConvertBigEndian. Two flags, EN_FREN_x and Teg, shape the readout. Teg sets the row count from
 * GetYCount. Together they choose the event header and trailer, the buffer size and the layout
 * that GetPixelIndexMap uses to reorder raw data into frame order.
 */
using System;
using System.Collections.Generic;

namespace SEMTEG2
{
    /// <summary>
    /// Editable settings read by every SEMTEG2 method that takes an ISubBoardSetting. Those methods
    /// cast the argument straight to this type, so passing any other setting type throws
    /// InvalidCastException. Each property's name matches a PropertyName string in GuiParameters.
    /// </summary>
    public class SEMTEG2Setting : SubBoardInterface.ISubBoardSetting
    {
        //*****Event Parameter Start*****
        public bool InvertAduValue
        {
            // When true, ADU values are meant to be inverted. This parameter has no
            // RegisterParameter in GuiParameters, so it is never written to the board.
            get;
            set;
        } = false;
        //*****Event Parameter End*****

        //*****Setting Start*****
        public Decimal IntegrationTime
        {
            // Measured in microseconds. The default of 0.025 us is one encoder step, which the
            // IntegrationTime encoder writes as register value 0.
            get;
            set;
        } = 2.5M / 100;

        public Decimal RstHighTime 
        { 
            // Measured in nanoseconds. The default of 25 ns is one clock step and encodes to
            // register value 0.
            get; 
            set; 
        } = 25;
        public Decimal ScanTime
        {
            // Measured in nanoseconds. The default of 200 encodes to 200 / 25 - 2 = 6.
            get;
            set;
        } = 200;  //(Default: 200 nsec/2pixel)
        public Decimal PrechargeTime
        {
            // Measured in nanoseconds. The default of 25 encodes to register value 0, the same as
            // RstHighTime.
            get;
            set;
        } = 25;
        public decimal ASIC_DAC0 
        {
            // DAC outputs are in millivolts and must be whole multiples of 0.4432. Their default
            // of 0 encodes to register value 0.
            get;
            set;
        }
        public decimal ASIC_DAC1
        {
            get;
            set;
        }
        public decimal ASIC_DAC2
        {
            get;
            set;
        }
        public decimal ASIC_DAC3
        {
            get;
            set;
        }
        public bool EnableAoutA
        {
            get;
            set;
        } = false;
        public bool EN_HG
        {
            get;
            set;
        } = false;
        public bool ENBIAS2_x
        {
            get;
            set;
        } = false;
        public bool ENBIAS1_NSF_x
        {
            get;
            set;
        } = false;
        public bool Teg
        {
            get;
            set;
        } = false;
        /// <summary>
        /// Positive-logic bit 0 of register 0x24.
        /// </summary>
        public bool MemoryResetTiming
        {
            get;
            set;
        } = false;
        public bool EN_FREN_x
        {
            // Negative-logic flag: the register bit is set when this is false. Together with Teg
            // it chooses the event header, trailer, buffer size and pixel layout.
            get;
            set;
        } = false;
        //*****Setting End*****

        public bool GetBinning()
        {
            // This board reports no binning whatever the settings are.
            return false;
        }
    }

    /// <summary>
    /// Stateless apart from constant properties, so one instance can serve many settings objects.
    /// </summary>
    public class SEMTEG2 : SubBoardInterface.ISubBoradInterface
    {
        /// <summary>
        /// One register count is worth 25 ns for RstHighTime, ScanTime and PrechargeTime.
        /// </summary>
        private const UInt32 CLK_PERIOD_NSEC_STEP = 25;
        /// <summary>
        /// Millivolts per count for the four ASIC DAC registers.
        /// </summary>
        private const decimal ASIC_DAC_MV_STEP = 0.4432M;

        public bool CheckAsicTypeValue(byte[] asicTypeValueByte)
        {
            // Exactly one byte is accepted. A null array, an empty array or a longer array all
            // report a mismatch.
            if (asicTypeValueByte == null || asicTypeValueByte.Length != 1)
            {
                return false;
            }
            // Bit 7 is masked off first, so 0x01 and 0x81 both match AsicTypeValue 1.
            return (asicTypeValueByte[0] & 0x7F) == this.AsicTypeValue;
        }

        //calculate the pixel index on memory from the given position with X and Y.
        public int[] GetPixelIndexMap(SubBoardInterface.ISubBoardSetting subBoardSetting)
        {
            // The result has one entry per pixel per memory: 112 × 104 × 8 = 93184 entries
            // normally, or 112 × 4 × 8 = 3584 with Teg. Entry i holds the raw-data index that
            // fills frame position i.
            SEMTEG2Setting setting = (SEMTEG2Setting)subBoardSetting;
            int xCount = this.GetXCount(setting);
            int yCount = this.GetYCount(setting);
            // With 112 columns and 16 output channels this factor is 7.
            int colInterleaveFactor = xCount / this.OutputChannel;         // Sub-board specific interleaving
            // Fixed offset added to every data index, so index 0 of the pixel data lies 8
            // positions into the event data.
            int eventHeaderIndexLengthPerPixel = 8;
            int[] indexmap = new int[xCount * yCount * this.MemoryPerPixel];

            if (setting.EN_FREN_x)
            {
                for (int y = 0; y < yCount; y++)
                {
                    for (int memory = 0; memory < this.MemoryPerPixel; memory++)
                    {
                        for (int x = 0; x < xCount; x++)
                        {
                            // The column permutation is the same in both modes. For raw column x =
                            // 20: colTmp = 6, rowTmp = 2, and colIndex = 16 × 6 + 2 = 98. colTmp
                            // runs 0–6 and rowTmp runs 0–15, so colIndex covers 0–111 exactly
                            // once.
                            int colTmp = x % colInterleaveFactor;                         // sub-board-specific
                            int rowTmp = x / colInterleaveFactor;                         // sub-board-specific
                            int colIndex = this.OutputChannel * colTmp + rowTmp;    // sub-board-specific
                            int rowIndex = y;
                            // In FREN mode the memories are interleaved by row: each row stores
                            // all 8 memories back to back, with 112 values each. Example: y = 1,
                            // memory = 2, x = 5 gives 1 × 896 + 2 × 112 + 5 = 1125, and 1133 after
                            // the offset.
                            int dataIndex = y * (xCount * this.MemoryPerPixel) + memory * xCount + x;    // sub-board-specific order
                            //// mapped index at a frame
                            int tmpIndex = rowIndex * xCount + colIndex + memory * (xCount * yCount);
                            indexmap[tmpIndex] = dataIndex + eventHeaderIndexLengthPerPixel;
                        }
                    }
                }
            }
            else
            {
                // Without FREN each memory is a separate block of xCount × yCount values preceded
                // by 2 header positions. This matches the 4 extra bytes per memory that
                // GetBufferSize adds in this mode, where a pixel counts 2 bytes.
                int header = 2;
                int memory_offset = header + xCount * yCount;

                for (int memory = 0; memory < this.MemoryPerPixel; memory++)
                {
                    // Example with yCount 104: memory 1 starts at 1 × (2 + 11648) + 2 = 11652.
                    int memoryIndexOffset = memory * memory_offset + header;

                    for (int y = 0; y < yCount; y++)
                    {
                        for (int x = 0; x < xCount; x++)
                        {
                            int colTmp = x % colInterleaveFactor;                         // sub-board-specific
                            int rowTmp = x / colInterleaveFactor;                         // sub-board-specific
                            int colIndex = this.OutputChannel * colTmp + rowTmp;    // sub-board-specific
                            int rowIndex = y;
                            // Within a block the raw data is plain row-major. Only the column
                            // permutation below reorders it.
                            int dataIndex = memoryIndexOffset + y * xCount + x; 
                            //// mapped index at a frame
                            int tmpIndex = rowIndex * xCount + colIndex + memory * (xCount * yCount);
                            indexmap[tmpIndex] = dataIndex + eventHeaderIndexLengthPerPixel;
                        }
                    }
                }
            }

            return indexmap;
        }

        public SubBoardInterface.ISubBoardSetting GetSubBoardSetting()
        {
            return new SEMTEG2Setting();
        }

        public Type GetSubBoardSettingType()
        {
            return typeof(SEMTEG2Setting);
        }

        // Sub-Board specific code
        // Frame header "0xAA, 0xAA" + sub-board specific header
        public byte[] GetEventHeaderBytes(SubBoardInterface.ISubBoardSetting subBoardSetting)
        {
            // Picks one of four 4-byte headers from the EN_FREN_x and Teg flags. Every header
            // starts 0xAA 0xAA 0x55, and only the last byte tells the four combinations apart.
            SEMTEG2Setting setting = (SEMTEG2Setting)subBoardSetting;
            bool useFren = setting.EN_FREN_x;
            bool teg = setting.Teg;

            if (useFren)
            {
                if (teg)
                {
                    return new byte[4] { 0xAA, 0xAA, 0x55, 0x59 };
                }
                else
                {
                    return new byte[4] { 0xAA, 0xAA, 0x55, 0x57 };
                }
            }
            else
            {
                if (teg)
                {
                    return new byte[4] { 0xAA, 0xAA, 0x55, 0x5A };
                }
                else
                {
                    return new byte[4] { 0xAA, 0xAA, 0x55, 0x58 };
                }
            }
        }
        public byte[] GetEventTrailerBytes(SubBoardInterface.ISubBoardSetting subBoardSetting)
        {
            // Mirrors GetEventHeaderBytes for the same two flags. Every trailer starts 0xBB 0xBB
            // 0x44, and only the last byte differs.
            SEMTEG2Setting setting = (SEMTEG2Setting)subBoardSetting;
            bool useFren = setting.EN_FREN_x;
            bool teg = setting.Teg;

            if (useFren)
            {
                if (teg)
                {
                    return new byte[4] { 0xBB, 0xBB, 0x44, 0x49 };
                }
                else
                {
                    return new byte[4] { 0xBB, 0xBB, 0x44, 0x47 };
                }
            }
            else
            {
                if (teg)
                {
                    return new byte[4] { 0xBB, 0xBB, 0x44, 0x4A };
                }
                else
                {
                    return new byte[4] { 0xBB, 0xBB, 0x44, 0x48 };
                }
            }
            
        }
        public string Name { get; } = "SEMTEG2";
        public string EventBinaryName { get; } = "SEMTEG21";
        /// <summary>
        /// 104 rows × 8 memories × 2 bytes = 1664.
        /// </summary>
        public int PixelBlockSize { get; } = 1664; //(RowPixelCount * MemoryPerPixel) * 2basebyte
        public int OutputChannel { get; } = 16;
        public int MemoryPerPixel { get; } = 8;     //Column memory in single Ch. 8 or 2
        public int RowPixelCount { get; } = 104;
        public int ColumnPixelCount { get; } = 112;
        public int BinningRowPixelCount { get; } = 104;
        public int BinningColumnPixelCount { get; } = 112;
        public int AsicTypeRegisterAddress { get; } = 0x22;
        /// <summary>
        /// Compared against the low 7 bits of the byte passed to CheckAsicTypeValue.
        /// </summary>
        public int AsicTypeValue { get; } = 1;
        public string TooltipFileName { get; } = "tooltip_semteg2.json";

        public int GetXCount(SubBoardInterface.ISubBoardSetting subBoardSetting)
        {
            // The column count is fixed at 112 whatever the settings are.
            return this.ColumnPixelCount;
        }
        public int GetYCount(SubBoardInterface.ISubBoardSetting subBoardSetting)
        {
            // With Teg only 4 rows are read. Otherwise all 104 rows are read.
            return ((SEMTEG2Setting)subBoardSetting).Teg? 4: this.RowPixelCount;
        }

        public int GetBufferSize(SubBoardInterface.ISubBoardSetting subBoardSetting)
        {
            // Returns a size in bytes: a 4-byte header, 16 bytes of common header and register
            // settings, pixel data at 2 bytes per pixel per memory, and a 4-byte footer.
            bool useFren = ((SEMTEG2Setting)subBoardSetting).EN_FREN_x;

            int header = 4;
            int footer = 4;
            int memory_offset = 4;
            int other_data_bytes = 4 + 5 * 2 + 1 + 1; //Common Header + Register Settings
            int pixels = this.GetXCount(subBoardSetting) * this.GetYCount(subBoardSetting) * 2;

            if (useFren)
            {
                // Example without Teg: pixels = 112 × 104 × 2 = 23296, and 4 + 16 + 23296 × 8 + 4
                // = 186392 bytes. With Teg: 24 + 896 × 8 = 7192 bytes.
                return header + other_data_bytes + pixels *  this.MemoryPerPixel + footer;
            }
            else
            {
                // Non-FREN mode adds 4 bytes per memory for the per-block header. Without Teg this
                // gives 24 + (23296 + 4) × 8 = 186424 bytes.
                return header + other_data_bytes + (pixels + memory_offset) * this.MemoryPerPixel + footer;
            }
        }

        /// <summary>
        /// Builds a fresh list on each call. Each entry ties a setting property to a UI control,
        /// its limits and step, and, where present, the register address, length and encoder that
        /// turn the property value into bytes.
        /// </summary>
        public List<SubBoardInterface.GuiParameter> GuiParameters()
        {
            #region byte conversion setting
            // ToByteArray functions 
            byte[] ToByteArrayPosLogic(object value, int length, int index)
            {
                // Encodes a bool as one byte with only bit 'index' set when the value is true.
                // Example: true with index 3 gives 0x08, and false gives 0x00.
                bool bValue;
                if (value is bool)
                {
                    bValue = (bool)value;
                }
                else
                {
                    throw new ArgumentException("value must be a boolean.");
                }

                // For bitwise encoding, it is typical to expect that the length is 1,
                // or at least that we only set the bit within the first byte.
                if (length != 1)
                {
                    // The single-byte length and the 0–7 index range are enforced by throwing
                    // rather than clamping.
                    throw new ArgumentException("length must be 1 for bitwise boolean encoding.");
                }

                if (index < 0 || index > 7)
                {
                    throw new System.ArgumentOutOfRangeException(nameof(index), "index must be between 0 and 7.");
                }

                byte[] arr = new byte[1];

                if (bValue)
                {
                    arr[0] = (byte)(1 << index);
                }
                return arr;
            }

            // Negative logic: the bit is set when the value is false. For EN_FREN_x at bit 6,
            // false gives 0x40 and true gives 0x00.
            byte[] ToByteArrayNegLogic(object value, int length, int index)
            {
                bool bValue;
                if (value is bool)
                {
                    bValue = (bool)value;
                }
                else
                {
                    throw new ArgumentException("value must be a boolean.");
                }
                // Inverting before the checks means the later code is the same as in the
                // positive-logic helper.
                bValue = !bValue;

                // For bitwise encoding, it is typical to expect that the length is 1,
                // or at least that we only set the bit within the first byte.
                if (length != 1)
                {
                    throw new ArgumentException("length must be 1 for bitwise boolean encoding.");
                }

                if (index < 0 || index > 7)
                {
                    throw new System.ArgumentOutOfRangeException(nameof(index), "index must be between 0 and 7.");
                }

                byte[] arr = new byte[1];

                if (bValue)
                {
                    arr[0] = (byte)(1 << index);
                }
                return arr;
            }
            #endregion

            return new List<SubBoardInterface.GuiParameter>()
            {
                //Integration time
                new SubBoardInterface.GuiParameter()
                {
                    // Register 0x0B holds the integration time in 0.025 us steps minus one, across
                    // 4 bytes. The Max value of (2^32) × 0.025 us encodes to 2^32 − 1, which is
                    // the largest value that fits.
                    Name = "nupIntegrationTime",
                    Label = "Integration Time (us)",
                    PropertyName = "IntegrationTime",
                    Control = SubBoardInterface.ControlType.NumericUpDown,
                    Min = (double)(2.5M/100), //min
                    Max = (double)((UInt32.MaxValue + 1M) * 0.025M),
                    Step = (double)(2.5M/100),
                    Place = 4,
                    RegisterParameter = new SubBoardInterface.RegisterParameter()
                    {
                        RegisterAddress = 0x0B,
                        RegisterLength = 4,
                        ToByteArray = (value, length, index) =>
                        {
                            // Only a boxed decimal is accepted. Any other numeric type, such as
                            // double, throws.
                            decimal usecValue;
                            if (value is decimal)
                            {
                                usecValue = (decimal)value;
                            }
                            else
                            {
                                throw new ArgumentException("value must be a decimal representing microseconds.");
                            }

                            decimal STEP = (2.5M/100);
                            // Values off the 0.025 us grid throw instead of being rounded.
                            if (!this.IsMultipleOfStep(usecValue, STEP))
                            {
                                throw new ArgumentException(string.Format("Value must be a multiple of {0} us.", STEP));
                            }


                            // Since the hardware register is 32-bit, 
                            Byte[] bytes = BitConverter.GetBytes((UInt64)(usecValue / STEP - 1M));
                            return this.ConvertBigEndian(bytes, length);
                        },
                    }
                },

                //RstHighTime
                new SubBoardInterface.GuiParameter()
                {
                    Name = "nupRstHighTime",
                    Label = "RST High Time (ns)",
                    PropertyName = "RstHighTime",
                    Control = SubBoardInterface.ControlType.NumericUpDown,
                    Min = (double)CLK_PERIOD_NSEC_STEP,
                    Max = (double)256 * (double)CLK_PERIOD_NSEC_STEP,
                    Step = (double)CLK_PERIOD_NSEC_STEP,
                    Place = 0,
                    RegisterParameter = new SubBoardInterface.RegisterParameter()
                    {
                        RegisterAddress = 0x0A,
                        RegisterLength = 1,
                        ToByteArray = (value, length, index) =>
                        {
                            // The same steps are shared with PrechargeTime: the value is checked
                            // against the 25 ns grid, then count − 1 is written to a single byte.
                            decimal nsecValue;
                            if (value is decimal)
                            {
                                nsecValue = (decimal)value;
                            }
                            else
                            {
                                throw new ArgumentException("value must be a decimal representing nanoseconds.");
                            }

                            if (!this.IsMultipleOfStep(nsecValue, CLK_PERIOD_NSEC_STEP))
                            {
                                throw new ArgumentException(string.Format("Value must be in increments of {0} nsec.", CLK_PERIOD_NSEC_STEP));
                            }

                            // Example: 25 ns gives 0 and 6400 ns (the Max) gives 255. Only the low
                            // byte of the int survives ConvertBigEndian with length 1.
                            byte[] bytes = BitConverter.GetBytes((int)(nsecValue / CLK_PERIOD_NSEC_STEP - 1));
                            return this.ConvertBigEndian(bytes, length);
                        },
                    }
                },

                //ScanTime
                new SubBoardInterface.GuiParameter()
                {
                    Name = "nupScanTime",
                    Label = "Scan Time (ns/pixel)",
                    PropertyName = "ScanTime",
                    Control = SubBoardInterface.ControlType.NumericUpDown,
                    Min = (double)CLK_PERIOD_NSEC_STEP * 2, //min
                    Max = ((double)UInt16.MaxValue + 2) * (double)CLK_PERIOD_NSEC_STEP, //1.6Msec
                    Step = (double)CLK_PERIOD_NSEC_STEP,
                    Place = 0,
                    RegisterParameter = new SubBoardInterface.RegisterParameter()
                    {
                        RegisterAddress = 0x0F,
                        RegisterLength = 2,
                        ToByteArray = (value, length, index) =>
                        {
                            // Scan time is offset by two clock steps instead of one, which is why
                            // Min is 50 ns.
                            decimal nsecValue;
                            if (value is decimal)
                            {
                                nsecValue = (decimal)value;
                            }
                            else
                            {
                                throw new ArgumentException("value must be a decimal representing nanoseconds.");
                            }

                            if (!this.IsMultipleOfStep(nsecValue, CLK_PERIOD_NSEC_STEP))
                            {
                                throw new ArgumentException(string.Format("Value must be in increments of {0} nsec.", CLK_PERIOD_NSEC_STEP));
                            }

                            // Since the hardware register is 16-bit, 
                            byte[] bytes = BitConverter.GetBytes((int)(nsecValue / CLK_PERIOD_NSEC_STEP - 2));
                            return this.ConvertBigEndian(bytes, length);
                        },
                    }
                },

                //ASIC_DAC0
                new SubBoardInterface.GuiParameter()
                {
                    Name = "nupAsicDac0",
                    Label = "ASIC_DAC0 (mV)",
                    PropertyName = "ASIC_DAC0",
                    Control = SubBoardInterface.ControlType.NumericUpDown,
                    Min = (double)0, //min   
                    Max = (double)(4095 * 0.4432M), //max
                    Step = (double)(0.4432M),
                    Place = 4,
                    RegisterParameter = new SubBoardInterface.RegisterParameter()
                    {
                        RegisterAddress = 0x01,
                        RegisterLength = 2,
                        ToByteArray = (value, length, index) =>
                        {
                            // The four DAC encoders are identical apart from their register
                            // address (0x01, 0x03, 0x05 or 0x07). The value is in millivolts.
                            decimal nsecValue;
                            if (value is decimal)
                            {
                                nsecValue = (decimal)value;
                            }
                            else
                            {
                                throw new ArgumentException("value must be a decimal representing nanoseconds.");
                            }

                            decimal STEP = ASIC_DAC_MV_STEP;
                            // Decimal division is exact here, so 0.8864 passes as 2 steps while
                            // 0.5 fails and throws.
                            if (!this.IsMultipleOfStep(nsecValue, STEP))
                            {
                                throw new ArgumentException(string.Format("Value must be in increments of {0} mv.", ASIC_DAC_MV_STEP));
                            }

                            // There is no minus-one offset: count = mV / 0.4432. Example: 443.2 mV
                            // gives 1000 = 0x03E8, written as {0x03, 0xE8}. The Max of 4095 steps
                            // fits within the 2-byte register.
                            byte[] bytes = BitConverter.GetBytes((int)(nsecValue / STEP));
                            return this.ConvertBigEndian(bytes, length);
                        },
                        WriteMode = 2
                    }
                },

                //ASIC_DAC1
                new SubBoardInterface.GuiParameter()
                {
                    Name = "nupAsicDac1",
                    Label = "ASIC_DAC1 (mV)",
                    PropertyName = "ASIC_DAC1",
                    Control = SubBoardInterface.ControlType.NumericUpDown,
                    Min = (double)0, //min   
                    Max = (double)(4095 * 0.4432M) ,//max
                    Step = (double)(0.4432M),
                    Place = 4,
                    RegisterParameter = new SubBoardInterface.RegisterParameter()
                    {
                        RegisterAddress = 0x03,
                        RegisterLength = 2,
                        ToByteArray = (value, length, index) =>
                        {
                            decimal nsecValue;
                            if (value is decimal)
                            {
                                nsecValue = (decimal)value;
                            }
                            else
                            {
                                throw new ArgumentException("value must be a decimal representing nanoseconds.");
                            }

                            decimal STEP = ASIC_DAC_MV_STEP;
                            if (!this.IsMultipleOfStep(nsecValue, STEP))
                            {
                                throw new ArgumentException(string.Format("Value must be in increments of {0} mv.", ASIC_DAC_MV_STEP));
                            }

                            byte[] bytes = BitConverter.GetBytes((int)(nsecValue / STEP));
                            return this.ConvertBigEndian(bytes, length);
                        },
                        WriteMode = 2
                    }
                },
                //ASIC_DAC2
                new SubBoardInterface.GuiParameter()
                {
                    Name = "nupAsicDac2",
                    Label = "ASIC_DAC2 (mV)",
                    PropertyName = "ASIC_DAC2",
                    Control = SubBoardInterface.ControlType.NumericUpDown,
                    Min = (double)0, //min   
                    Max = (double)(4095 * 0.4432M),  //max
                    Step = (double)(0.4432M),
                    Place = 4,
                    RegisterParameter = new SubBoardInterface.RegisterParameter()
                    {
                        RegisterAddress = 0x05,
                        RegisterLength = 2,
                        ToByteArray = (value, length, index) =>
                        {
                            decimal nsecValue;
                            if (value is decimal)
                            {
                                nsecValue = (decimal)value;
                            }
                            else
                            {
                                throw new ArgumentException("value must be a decimal representing nanoseconds.");
                            }

                            decimal STEP = ASIC_DAC_MV_STEP;
                            if (!this.IsMultipleOfStep(nsecValue, STEP))
                            {
                                throw new ArgumentException(string.Format("Value must be in increments of {0} mv.", ASIC_DAC_MV_STEP));
                            }

                            byte[] bytes = BitConverter.GetBytes((int)(nsecValue / STEP));
                            return this.ConvertBigEndian(bytes, length);
                        },
                        WriteMode = 2
                    }
                },

                //ASIC_DAC3
                new SubBoardInterface.GuiParameter()
                {
                    Name = "nupAsicDac3",
                    Label = "ASIC_DAC3 (mV)",
                    PropertyName = "ASIC_DAC3",
                    Control = SubBoardInterface.ControlType.NumericUpDown,
                    Min = (double)0, //min   
                    Max = (double)(4095 * 0.4432M),  //max
                    Step = (double)(0.4432M),
                    Place = 4,
                    RegisterParameter = new SubBoardInterface.RegisterParameter()
                    {
                        RegisterAddress = 0x07,
                        RegisterLength = 2,
                        ToByteArray = (value, length, index) =>
                        {
                            decimal nsecValue;
                            if (value is decimal)
                            {
                                nsecValue = (decimal)value;
                            }
                            else
                            {
                                throw new ArgumentException("value must be a decimal representing nanoseconds.");
                            }

                            decimal STEP = ASIC_DAC_MV_STEP;
                            if (!this.IsMultipleOfStep(nsecValue, STEP))
                            {
                                throw new ArgumentException(string.Format("Value must be in increments of {0} mv.", ASIC_DAC_MV_STEP));
                            }

                            byte[] bytes = BitConverter.GetBytes((int)(nsecValue / STEP));
                            return this.ConvertBigEndian(bytes, length);
                        },
                        WriteMode = 2
                    }
                },

                //PrechargeTime
                new SubBoardInterface.GuiParameter()
                {
                    Name = "nupPrechargeTime",
                    Label = "Precharge Time (ns)",
                    PropertyName = "PrechargeTime",
                    Control = SubBoardInterface.ControlType.NumericUpDown,
                    Min = (double)CLK_PERIOD_NSEC_STEP,    //min
                    Max = (double)256 * (double)CLK_PERIOD_NSEC_STEP, //6.4 Usec
                    Step = (double)CLK_PERIOD_NSEC_STEP,
                    Place = 0,
                    RegisterParameter = new SubBoardInterface.RegisterParameter() 
                    {
                        RegisterAddress = 0x1B,
                        RegisterLength = 1,
                        ToByteArray = (value, length, index) =>
                        {
                            // Same encoding as RstHighTime, but written to register 0x1B.
                            decimal nsecValue;
                            if (value is decimal)
                            {
                                nsecValue = (decimal)value;
                            }
                            else
                            {
                                throw new ArgumentException("value must be a decimal representing nanoseconds.");
                            }

                            // Off-grid values such as 30 ns throw here.
                            if (!this.IsMultipleOfStep(nsecValue, CLK_PERIOD_NSEC_STEP))
                            {
                                throw new ArgumentException(string.Format("Value must be in increments of {0} nsec.", CLK_PERIOD_NSEC_STEP));
                            }

                            // Example: 100 ns gives 100 / 25 − 1 = 3.
                            byte[] bytes = BitConverter.GetBytes((int)(nsecValue / CLK_PERIOD_NSEC_STEP - 1));
                            return this.ConvertBigEndian(bytes, length);
                        },
                    }
                },

                //EN_FREN_x
                new SubBoardInterface.GuiParameter()
                {
                    Name = "chkEN_FREN_x",
                    Label = "EN_FREN",
                    PropertyName = "EN_FREN_x",
                    Control = SubBoardInterface.ControlType.CheckBox,
                    RegisterParameter = new SubBoardInterface.RegisterParameter() 
                    {
                        RegisterAddress = 0x1A,
                        RegisterLength = 1,
                        BitIndex = 6,
                        ToByteArray = (value, length, index) => ToByteArrayNegLogic(value, length, index)
                    }
                },
                //EN_HG
                new SubBoardInterface.GuiParameter()
                {
                    Name = "chkEN_HG",
                    Label = "EN_HG",
                    PropertyName = "EN_HG",
                    Control = SubBoardInterface.ControlType.CheckBox,
                    RegisterParameter = new SubBoardInterface.RegisterParameter() 
                    {
                        RegisterAddress = 0x1A,
                        RegisterLength = 1,
                        BitIndex = 3,
                        ToByteArray = (value, length, index) => ToByteArrayPosLogic(value, length, index)
                    }
                },
                //ENBIAS2_x
                new SubBoardInterface.GuiParameter()
                {
                    Name = "chkENBIAS2_x",
                    Label = "ENBIAS2",
                    PropertyName = "ENBIAS2_x",
                    Control = SubBoardInterface.ControlType.CheckBox,
                    RegisterParameter = new SubBoardInterface.RegisterParameter()
                    {
                        RegisterAddress = 0x1A,
                        RegisterLength = 1,
                        BitIndex = 1,
                        ToByteArray = (value, length, index) => ToByteArrayNegLogic(value, length, index)
                    }
                },
                //ENBIAS1_NSF_x
                new SubBoardInterface.GuiParameter()
                {
                    Name = "chkENBIAS1_NSF_x",
                    Label = "ENBIAS1_NSF",
                    PropertyName = "ENBIAS1_NSF_x",
                    Control = SubBoardInterface.ControlType.CheckBox,
                    RegisterParameter = new SubBoardInterface.RegisterParameter()
                    {
                        RegisterAddress = 0x1A,
                        RegisterLength = 1,
                        BitIndex = 0,
                        ToByteArray = (value, length, index) => ToByteArrayNegLogic(value, length, index)
                    }
                },

                //Teg
                new SubBoardInterface.GuiParameter()
                {
                    Name = "chkTeg",
                    Label = "TEG",
                    PropertyName = "Teg",
                    Control = SubBoardInterface.ControlType.CheckBox,
                    RegisterParameter = new SubBoardInterface.RegisterParameter()
                    {
                        RegisterAddress = 0x23,
                        RegisterLength = 1,
                        BitIndex = 0,
                        ToByteArray = (value, length, index) => ToByteArrayPosLogic(value, length, index)
                    }
                },

                //MemoryResetTiming
                new SubBoardInterface.GuiParameter()
                {
                    Name = "chkMemoryResetTiming",
                    Label = "Memory Reset Timing",
                    PropertyName = "MemoryResetTiming",
                    Control = SubBoardInterface.ControlType.CheckBox,
                    RegisterParameter = new SubBoardInterface.RegisterParameter()
                    {
                        RegisterAddress = 0x24,
                        RegisterLength = 1,
                        BitIndex = 0,
                        ToByteArray = (value, length, index) => ToByteArrayPosLogic(value, length, index)
                    }
                },

                //EnableAoutA
                new SubBoardInterface.GuiParameter()
                {
                    Name = "chkEnableAoutA",
                    Label = "use AOUTA",
                    PropertyName = "EnableAoutA",
                    Control = SubBoardInterface.ControlType.CheckBox,
                    RegisterParameter = new SubBoardInterface.RegisterParameter()
                    {
                        RegisterAddress = 0x24,
                        RegisterLength = 1,
                        BitIndex = 1,
                        ToByteArray = (value, length, index) => ToByteArrayPosLogic(value, length, index)
                    }
                },

                //InvertAduValue                
                new SubBoardInterface.GuiParameter()
                {
                    Name = "chkInvertAdu",
                    Label = "Invert ADU Value",
                    PropertyName = "InvertAduValue",
                    Control = SubBoardInterface.ControlType.CheckBox,
                }
            };
        }

        /// <summary>
        /// Treats the input as least-significant byte first, as BitConverter produces on
        /// little-endian hosts. It writes the low 'length' bytes in reverse order. Higher bytes
        /// beyond 'length' are dropped, and when the input is shorter than 'length' the leading
        /// bytes stay zero.
        /// </summary>
        private byte[] ConvertBigEndian(byte[] littleEndianBytes, int length)
        {
            byte[] bigEndianBytes = new byte[length];
            // Example: input {0xE8, 0x03, 0x00, 0x00} with length 2 copies two bytes and gives
            // {0x03, 0xE8}.
            int commonLength = Math.Min(length, littleEndianBytes.Length);

            for (int i = 0; i < commonLength; i++)
            {
                bigEndianBytes[length - 1 - i] = littleEndianBytes[i];
            }

            return bigEndianBytes;
        }

        // Checks whether the value is an exact multiple of the step
        private bool IsMultipleOfStep(decimal value, decimal step)
        {
            // Decimal arithmetic keeps steps like 0.025 and 0.4432 exact, so 2.5 / 0.025 is
            // exactly 100. A remainder in the ratio leaves digits after Truncate and fails the
            // test.
            decimal ratio = value / step;
            return (ratio == Decimal.Truncate(ratio));
        }
        //===============================================================
    }
}
