using System;
using System.Globalization;
using System.Linq;
using SubBoardInterface;
using Xunit;
using IP4 = INTPIX4NUHT.INTPIX4NUHT;
using IP4Setting = INTPIX4NUHT.INTPIX4NUHTSetting;
using SEM = SEMTEG2.SEMTEG2;
using SEMSetting = SEMTEG2.SEMTEG2Setting;

namespace evberix.Tests
{
    public class SubBoardTests
    {
        internal static ISubBoradInterface Board(string name) => name == "INTPIX4NUHT" ? new IP4() : (ISubBoradInterface)new SEM();

        static byte[] Hex(string s) => Enumerable.Range(0, s.Length / 2).Select(i => Convert.ToByte(s.Substring(i * 2, 2), 16)).ToArray();

        static object Value(string v) => v == "true" ? true : v == "false" ? false : (object)decimal.Parse(v, CultureInfo.InvariantCulture);

        static RegisterParameter Reg(string board, string property) =>
            Board(board).GuiParameters().Single(p => p.PropertyName == property).RegisterParameter;

        // Frame markers: 0xAAAA55xx / 0xBBBB44xx, the last byte naming the readout mode; the size is
        // 4 marker + [SEMTEG2: 16 header bytes] + 2 bytes per pixel (+4 per memory plane without FREN) + 4.
        [Theory]
        [InlineData(false, false, false, 0x55, 0x45, 1024, 1024, 1024 * 1024 * 2 + 8)]
        [InlineData(false, true, false, 0x56, 0x46, 512, 512, 512 * 512 * 2 + 8)]
        [InlineData(true, true, false, 0x57, 0x47, 112, 104, 4 + 16 + 112 * 104 * 2 * 8 + 4)]
        [InlineData(true, true, true, 0x59, 0x49, 112, 4, 4 + 16 + 112 * 4 * 2 * 8 + 4)]
        [InlineData(true, false, false, 0x58, 0x48, 112, 104, 4 + 16 + (112 * 104 * 2 + 4) * 8 + 4)]
        [InlineData(true, false, true, 0x5A, 0x4A, 112, 4, 4 + 16 + (112 * 4 * 2 + 4) * 8 + 4)]
        public void FrameLayoutFollowsMode(bool semteg2, bool flag, bool teg, byte headerMode, byte trailerMode, int x, int y, int bufferSize)
        {
            ISubBoradInterface board;
            ISubBoardSetting setting;
            if (semteg2) { board = new SEM(); setting = new SEMSetting { EN_FREN_x = flag, Teg = teg }; }
            else { board = new IP4(); setting = new IP4Setting { EN_BIN22 = flag }; }

            Assert.Equal(new byte[] { 0xAA, 0xAA, 0x55, headerMode }, board.GetEventHeaderBytes(setting));
            Assert.Equal(new byte[] { 0xBB, 0xBB, 0x44, trailerMode }, board.GetEventTrailerBytes(setting));
            Assert.Equal(x, board.GetXCount(setting));
            Assert.Equal(y, board.GetYCount(setting));
            Assert.Equal(bufferSize, board.GetBufferSize(setting));
        }

        [Theory]
        [InlineData(false, 1024, 32)]
        [InlineData(true, 512, 16)]
        public void Intpix4MapInterleavesChannelBlocksInReverseOrderPerRow(bool binning, int width, int perChannel)
        {
            int[] map = new IP4().GetPixelIndexMap(new IP4Setting { EN_BIN22 = binning });

            Assert.Equal(width * width, map.Length);
            Assert.Equal(Enumerable.Range(0, map.Length), map.OrderBy(v => v));
            // read-out pixel k of channel block b lands in column k*32 + (31-b), same row
            Assert.Equal(31, map[0]);
            Assert.Equal(62, map[perChannel + 1]);
            Assert.Equal(0, map[31 * perChannel]);
            Assert.Equal(3 * width + 31, map[3 * width]);
            Assert.Equal(width * width - 32, map[width * width - 1]);
        }

        // SEMTEG2 map: output pixel (memory, row, column) -> ushort index of its sample in the payload
        // after the 4-byte marker: 8 entries (16 bytes) of header, then with FREN row-major with the 8
        // planes' 112 samples each after another, without FREN one block per plane with its own
        // 2-entry header. Within 112 samples, channel block b (7 samples) holds columns b, b+16, ...
        [Theory]
        [InlineData(true, false)]
        [InlineData(false, false)]
        [InlineData(false, true)]
        public void Semteg2MapPointsEachPixelAtItsSampleInsideThePayload(bool fren, bool teg)
        {
            var board = new SEM();
            var setting = new SEMSetting { EN_FREN_x = fren, Teg = teg };
            int[] map = board.GetPixelIndexMap(setting);
            int rows = teg ? 4 : 104, plane = 112 * rows;
            int payloadUshorts = (board.GetBufferSize(setting) - 8) / 2;

            Assert.Equal(plane * 8, map.Length);
            Assert.Equal(map.Length, map.Distinct().Count());
            Assert.All(map, v => Assert.InRange(v, 8, payloadUshorts - 1));

            int Sample(int mem, int row, int sampleInRow) => fren
                ? 8 + row * 112 * 8 + mem * 112 + sampleInRow
                : 8 + mem * (2 + plane) + 2 + row * 112 + sampleInRow;
            int Out(int mem, int row, int col) => mem * plane + row * 112 + col;

            Assert.Equal(Sample(0, 0, 0), map[Out(0, 0, 0)]);
            Assert.Equal(Sample(0, 0, 1), map[Out(0, 0, 16)]);
            Assert.Equal(Sample(0, 0, 6), map[Out(0, 0, 96)]);
            Assert.Equal(Sample(0, 0, 7), map[Out(0, 0, 1)]);
            Assert.Equal(Sample(2, 1, 3), map[Out(2, 1, 48)]);
            Assert.Equal(Sample(7, rows - 1, 111), map[Out(7, rows - 1, 111)]);
        }

        [Theory]
        [InlineData("INTPIX4NUHT", new byte[] { 0x00 }, true)]
        [InlineData("INTPIX4NUHT", new byte[] { 0x80 }, true)]
        [InlineData("INTPIX4NUHT", new byte[] { 0x01 }, false)]
        [InlineData("INTPIX4NUHT", new byte[] { 0x00, 0x00 }, false)]
        [InlineData("INTPIX4NUHT", null, false)]
        [InlineData("SEMTEG2", new byte[] { 0x01 }, true)]
        [InlineData("SEMTEG2", new byte[] { 0x81 }, true)]
        [InlineData("SEMTEG2", new byte[] { 0x00 }, false)]
        [InlineData("SEMTEG2", new byte[0], false)]
        [InlineData("SEMTEG2", null, false)]
        public void CheckAsicTypeValueMatchesLowSevenBitsOfOneByte(string board, byte[] read, bool expected)
        {
            Assert.Equal(expected, Board(board).CheckAsicTypeValue(read));
        }

        // Timing registers hold 25 ns steps minus one (scan time: minus two), integration time 25 ns
        // steps minus one, DACs the number of 0.4432 mV steps; all big-endian. Check boxes set their
        // own bit, inverted for the *_x (active-low) ones.
        [Theory]
        [InlineData("INTPIX4NUHT", "IntegrationTime", 0x0B, "1", "00000027")]
        [InlineData("INTPIX4NUHT", "IntegrationTime", 0x0B, "107374182.4", "FFFFFFFF")]
        [InlineData("INTPIX4NUHT", "RstHighTime", 0x0A, "6400", "FF")]
        [InlineData("INTPIX4NUHT", "ScanTime", 0x0F, "200", "0006")]
        [InlineData("INTPIX4NUHT", "ScanTime", 0x0F, "1638425", "FFFF")]
        [InlineData("INTPIX4NUHT", "ASIC_DAC0", 0x01, "443.2", "03E8")]
        [InlineData("INTPIX4NUHT", "ASIC_DAC1", 0x03, "0", "0000")]
        [InlineData("INTPIX4NUHT", "ASIC_DAC2", 0x05, "1814.904", "0FFF")]
        [InlineData("INTPIX4NUHT", "ASIC_DAC3", 0x07, "0.4432", "0001")]
        [InlineData("INTPIX4NUHT", "RaDelay", 0x1B, "25", "00")]
        [InlineData("INTPIX4NUHT", "EN_BIN22", 0x1A, "true", "20")]
        [InlineData("INTPIX4NUHT", "EN_HG", 0x1A, "false", "00")]
        [InlineData("INTPIX4NUHT", "ENBIAS2_x", 0x1A, "false", "02")]
        [InlineData("INTPIX4NUHT", "ENBIAS1_x", 0x1A, "true", "00")]
        [InlineData("INTPIX4NUHT", "EnableAoutA", 0x24, "true", "02")]
        [InlineData("SEMTEG2", "IntegrationTime", 0x0B, "0.025", "00000000")]
        [InlineData("SEMTEG2", "RstHighTime", 0x0A, "200", "07")]
        [InlineData("SEMTEG2", "ScanTime", 0x0F, "50", "0000")]
        [InlineData("SEMTEG2", "ASIC_DAC0", 0x01, "443.2", "03E8")]
        [InlineData("SEMTEG2", "ASIC_DAC1", 0x03, "1814.904", "0FFF")]
        [InlineData("SEMTEG2", "ASIC_DAC2", 0x05, "0.8864", "0002")]
        [InlineData("SEMTEG2", "ASIC_DAC3", 0x07, "4.432", "000A")]
        [InlineData("SEMTEG2", "PrechargeTime", 0x1B, "100", "03")]
        [InlineData("SEMTEG2", "EN_FREN_x", 0x1A, "false", "40")]
        [InlineData("SEMTEG2", "EN_HG", 0x1A, "true", "08")]
        [InlineData("SEMTEG2", "ENBIAS2_x", 0x1A, "true", "00")]
        [InlineData("SEMTEG2", "ENBIAS1_NSF_x", 0x1A, "false", "01")]
        [InlineData("SEMTEG2", "Teg", 0x23, "true", "01")]
        [InlineData("SEMTEG2", "MemoryResetTiming", 0x24, "true", "01")]
        [InlineData("SEMTEG2", "EnableAoutA", 0x24, "false", "00")]
        public void RegisterEncoderWritesHardwareValue(string board, string property, uint address, string value, string expectedHex)
        {
            var reg = Reg(board, property);

            Assert.Equal(address, reg.RegisterAddress);
            Assert.Equal(Hex(expectedHex), reg.ToByteArray(Value(value), reg.RegisterLength, reg.BitIndex));
        }

        [Theory]
        [InlineData("INTPIX4NUHT", "IntegrationTime", "0.03")]
        [InlineData("INTPIX4NUHT", "RstHighTime", "30")]
        [InlineData("INTPIX4NUHT", "ScanTime", "60")]
        [InlineData("INTPIX4NUHT", "ASIC_DAC0", "100")]
        [InlineData("INTPIX4NUHT", "RaDelay", "10")]
        [InlineData("SEMTEG2", "IntegrationTime", "1.01")]
        [InlineData("SEMTEG2", "RstHighTime", "26")]
        [InlineData("SEMTEG2", "ScanTime", "110")]
        [InlineData("SEMTEG2", "ASIC_DAC3", "100")]
        [InlineData("SEMTEG2", "PrechargeTime", "12.5")]
        public void NumericEncoderRejectsOffStepAndNonDecimalValues(string board, string property, string offStep)
        {
            var reg = Reg(board, property);

            Assert.Throws<ArgumentException>(() => reg.ToByteArray(Value(offStep), reg.RegisterLength, reg.BitIndex));
            Assert.Throws<ArgumentException>(() => reg.ToByteArray(100.0, reg.RegisterLength, reg.BitIndex));
        }

        [Theory]
        [InlineData("INTPIX4NUHT", "EN_HG")]
        [InlineData("INTPIX4NUHT", "ENBIAS1_x")]
        [InlineData("SEMTEG2", "Teg")]
        [InlineData("SEMTEG2", "EN_FREN_x")]
        public void BitEncoderRejectsNonBoolWideRegisterAndBitOutsideByte(string board, string property)
        {
            var reg = Reg(board, property);

            Assert.Throws<ArgumentException>(() => reg.ToByteArray(1m, 1, reg.BitIndex));
            Assert.Throws<ArgumentException>(() => reg.ToByteArray(true, 2, reg.BitIndex));
            Assert.Throws<ArgumentOutOfRangeException>(() => reg.ToByteArray(true, 1, 8));
            Assert.Throws<ArgumentOutOfRangeException>(() => reg.ToByteArray(false, 1, -1));
        }
    }
}
