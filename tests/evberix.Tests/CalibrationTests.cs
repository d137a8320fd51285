using System;
using System.IO;
using System.Linq;
using evberix.file_format;
using evberix.model;
using Xunit;

namespace evberix.Tests
{
    [Collection("Params")]
    public class CalibrationTests : IDisposable
    {
        readonly ParamsScope _params = new ParamsScope();
        readonly string _dir = Path.Combine(Path.GetTempPath(), "evberix-calib-" + Guid.NewGuid().ToString("N"));

        public CalibrationTests()
        {
            Params.X_COUNT = 8; Params.Y_COUNT = 2; Params.MemoryAddressCount = 2;
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            _params.Dispose();
            Directory.Delete(_dir, true);
        }

        // 16 pixels in an 8 x 2 frame. Every pixel alternates pedestal +/- noise over the frames, so
        // its mean is the pedestal and its RMS the noise. Pixel 5 has a low pedestal, pixel 10 a high
        // noise: each lies more than 3 population SD from the mean of all pixels.
        [Fact]
        public void CalibrationGivesPedestalNoiseAndBadPixelsAndSavesThemAsTiff()
        {
            double[] ped = Enumerable.Repeat(100.0, 16).ToArray();
            double[] noise = Enumerable.Repeat(1.0, 16).ToArray();
            ped[5] = 40; ped[9] = 103;
            noise[10] = 6; noise[3] = 2;
            ushort[] Frame(int sign) => Enumerable.Range(0, 16).Select(p => (ushort)(ped[p] + sign * noise[p])).ToArray();
            var events = new[] { Frame(+1), Frame(-1), new ushort[15], Frame(+1), Frame(-1) }; // a short frame is skipped

            var calib = new Calibration();
            calib.CalcPedestal(events, 1);
            calib.CalcNoise(events, 1);
            calib.CalcBadPixelMap(1);

            Assert.Equal(ped, calib.GetPedestal(1));
            Assert.Equal(noise, calib.GetInputNoise(1));
            double[] bad = new double[16];
            bad[5] = 1; bad[10] = 1;
            Assert.Equal(bad, calib.GetBadPixelMap(1));
            Assert.Equal(new double[16], calib.GetPedestal(0));

            string pedFile = Path.Combine(_dir, "ped1.tif"), badFile = Path.Combine(_dir, "bad1.tif");
            calib.SavePedestalTiff(pedFile, 1);
            calib.SaveBadPixelMapTiff(badFile, 1);
            Assert.Equal(ped, Tiff32IO.Load32TIFFtoArray(pedFile, out int w, out int h, true));
            Assert.Equal((8, 2), (w, h));
            Assert.Equal(bad, Tiff32IO.Load32TIFFtoArray(badFile, out _, out _, true));

            // Frames 2 above the stored pedestal: that offset, shared by every pixel, is taken off
            // the input noise.
            calib.CalcNoise(events.Select(e => e.Select(v => (ushort)(v + 2)).ToArray()).ToList(), 1);
            Assert.Equal(noise, calib.GetInputNoise(1));
        }
    }
}
