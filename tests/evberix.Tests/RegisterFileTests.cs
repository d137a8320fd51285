/*
 * Checks RegisterFile.Read, which parses lines of hex address, hex data and a one-digit write
 * mode. The first test covers accepted forms: comments, blank lines, an optional 0x prefix, spaces
 * around fields and inline comments. The theory puts a valid line first and one faulty line
 * second, then expects an Exception whose message names the fault.
 */
using System;
using System.IO;
using evberix.util;
using Xunit;

namespace evberix.Tests
{
    public class RegisterFileTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so every test gets its own path; File.Delete
        /// in Dispose does not throw when the file was never written.
        /// </summary>
        readonly string _path = Path.Combine(Path.GetTempPath(), "evberix-regfile-" + Guid.NewGuid().ToString("N") + ".txt");

        public RegisterFileTests()
        {
            Logger.InitializeSingleton(Path.Combine(Path.GetTempPath(), "evberix-tests.log"), LogLevel.CRITICAL);
        }

        public void Dispose() => File.Delete(_path);

        [Fact]
        public void ReadParsesHexAddressDataAndModeSkippingCommentsAndBlanks()
        {
            File.WriteAllLines(_path, new[]
            {
                "# address,data,mode",
                "",
                "0x10, 0A1B, 0",
                "  2a ,ff,1   # inline comment",
                "FFFFFFFF,00,2",
            });

            var items = RegisterFile.Read(_path);

            Assert.Equal(3, items.Count);
            Assert.Equal(0x10u, items[0].Address);
            // Data hex is split into bytes in order: "0A1B" gives 0x0A, 0x1B.
            Assert.Equal(new byte[] { 0x0A, 0x1B }, items[0].Data);
            Assert.Equal(RegisterFile.WriteMode.WriteAlways, items[0].WriteMode);
            Assert.Equal(0x2Au, items[1].Address);
            Assert.Equal(new byte[] { 0xFF }, items[1].Data);
            Assert.Equal(RegisterFile.WriteMode.WriteIfDifferent, items[1].WriteMode);
            Assert.Equal(0xFFFFFFFFu, items[2].Address);
            Assert.Equal(RegisterFile.WriteMode.WriteIfDifferentByteByByte, items[2].WriteMode);
        }

        [Theory]
        [InlineData("10,00", "3 comma-separated")]
        [InlineData("XYZ,00,0", "Invalid address")]
        [InlineData("100000000,00,0", "Invalid address")]
        [InlineData("10,ABC,0", "Invalid data")]
        [InlineData("10,ZZ,0", "Invalid data")]
        [InlineData("10,00,00", "Invalid write mode")]
        [InlineData("10,00,3", "Invalid write mode")]
        [InlineData("FFFFFFFF,0000,0", "end address")]
        [InlineData("10,<256 bytes>,0", "Data length exceeds")]
        public void ReadRejectsMalformedLineNamingTheFault(string line, string expected)
        {
            // 512 hex characters make 256 data bytes. "FFFFFFFF,0000" puts two bytes at the last
            // 32-bit address.
            File.WriteAllLines(_path, new[] { "01,02,0", line.Replace("<256 bytes>", new string('A', 512)) });

            // Assert.Throws requires the exact Exception type, not a subclass.
            var ex = Assert.Throws<Exception>(() => RegisterFile.Read(_path));

            Assert.Contains(expected, ex.Message);
        }

        [Fact]
        public void ReadOfMissingFileThrowsFileNotFound()
        {
            Assert.Throws<FileNotFoundException>(() => RegisterFile.Read(_path));
        }
    }
}
