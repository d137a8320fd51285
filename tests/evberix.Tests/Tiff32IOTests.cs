using System;
using System.IO;
using BitMiracle.LibTiff.Classic;
using evberix.file_format;
using Xunit;

namespace evberix.Tests
{
    public class Tiff32IOTests : IDisposable
    {
        readonly string _path = Path.Combine(Path.GetTempPath(), "evberix-tiff-" + Guid.NewGuid().ToString("N") + ".tif");

        public void Dispose() => File.Delete(_path);

        [Fact]
        public void UnsignedRoundTripKeepsRowOrderAndClampsToUInt32()
        {
            double[] data = { 0, 1, 7.9, 65536, -5, 5e9 };

            Tiff32IO.SaveArray32TIFF(data, _path, 3, 2, false);
            double[] back = Tiff32IO.Load32TIFFtoArray(_path, out int width, out int height, false);

            Assert.Equal((3, 2), (width, height));
            Assert.Equal(new double[] { 0, 1, 7, 65536, 0, uint.MaxValue }, back);
        }

        [Fact]
        public void SaveRejectsDataNotMatchingWidthTimesHeight()
        {
            Assert.Throws<ArgumentException>(() => Tiff32IO.SaveArray32TIFF(new double[5], _path, 3, 2, true));
        }

        [Fact]
        public void LoadRejectsNonTiffAndNon32BitFiles()
        {
            File.WriteAllText(_path, "not a tiff");
            Assert.Throws<InvalidDataException>(() => Tiff32IO.Load32TIFFtoArray(_path, out _, out _, true));

            using (var tif = Tiff.Open(_path, "w"))
            {
                tif.SetField(TiffTag.IMAGEWIDTH, 2);
                tif.SetField(TiffTag.IMAGELENGTH, 1);
                tif.SetField(TiffTag.SAMPLESPERPIXEL, 1);
                tif.SetField(TiffTag.BITSPERSAMPLE, 16);
                tif.SetField(TiffTag.PHOTOMETRIC, Photometric.MINISBLACK);
                tif.WriteScanline(new byte[4], 0);
            }
            var ex = Assert.Throws<InvalidDataException>(() => Tiff32IO.Load32TIFFtoArray(_path, out _, out _, true));
            Assert.Contains("16 bits", ex.Message);
        }
    }
}
