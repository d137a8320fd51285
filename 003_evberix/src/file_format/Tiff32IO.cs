/*
 * Moves a flat, row-major array of doubles to and from a 32-bit, one-sample-per-pixel grayscale
 * TIFF through LibTiff. Saving turns each value into a float or a clamped unsigned integer and
 * writes one scanline per image row. Loading reads the scanlines back and widens each 4-byte
 * sample to a double. Loading reads the bytes by asFloat alone, not by the file's sample format
 * tag, so a load only gets the saved values back with the asFloat used to save.
 */
using System;
using BitMiracle.LibTiff.Classic;

namespace evberix.file_format
{
    /// <summary>
    /// Reads and writes one single-channel 32-bit image per TIFF file, a row after another from the
    /// top. With asFloat the samples are IEEE floats, otherwise unsigned integers.
    /// </summary>
    public static class Tiff32IO
    {
        public static void SaveArray32TIFF(double[] data, string path, uint width, uint height, bool asFloat)
        {
            // The product is taken as long so width*height cannot wrap around in uint arithmetic
            // before the comparison; for example, 640x480 needs exactly 307200 values.
            if (data.Length != (long)width * height)
                throw new ArgumentException($"Data length {data.Length} is not {width}x{height}.");

            using (Tiff tif = Tiff.Open(path, "w"))
            {
                // A null handle from Tiff.Open is turned into an IOException before any tag is
                // set.
                if (tif == null) throw new System.IO.IOException("Cannot create TIFF file: " + path);
                tif.SetField(TiffTag.IMAGEWIDTH, (int)width);
                tif.SetField(TiffTag.IMAGELENGTH, (int)height);
                tif.SetField(TiffTag.SAMPLESPERPIXEL, 1);
                tif.SetField(TiffTag.BITSPERSAMPLE, 32);
                tif.SetField(TiffTag.SAMPLEFORMAT, asFloat ? SampleFormat.IEEEFP : SampleFormat.UINT);
                tif.SetField(TiffTag.PHOTOMETRIC, Photometric.MINISBLACK);
                tif.SetField(TiffTag.PLANARCONFIG, PlanarConfig.CONTIG);
                // The whole image goes into one strip, so every scanline written below lands in
                // it.
                tif.SetField(TiffTag.ROWSPERSTRIP, (int)height);

                // One buffer of 4 bytes per pixel is reused and refilled for every row.
                byte[] row = new byte[width * 4];
                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        double v = data[y * width + x];
                        // Integer mode clamps to 0..uint.MaxValue before the cast, so -3.7 becomes
                        // 0, and the cast drops fractions, so 12.9 becomes 12.
                        byte[] b = asFloat ? BitConverter.GetBytes((float)v) : BitConverter.GetBytes((uint)Math.Max(0, Math.Min(uint.MaxValue, v)));
                        Buffer.BlockCopy(b, 0, row, x * 4, 4);
                    }
                    tif.WriteScanline(row, y);
                }
            }
        }

        public static double[] Load32TIFFtoArray(string path, out int width, out int height, bool asFloat)
        {
            using (Tiff tif = Tiff.Open(path, "r"))
            {
                if (tif == null) throw new System.IO.InvalidDataException("Not a TIFF file: " + path);
                width = tif.GetField(TiffTag.IMAGEWIDTH)[0].ToInt();
                height = tif.GetField(TiffTag.IMAGELENGTH)[0].ToInt();
                // A missing BITSPERSAMPLE tag counts as 1 bit, so the check below rejects such a
                // file.
                int bits = tif.GetField(TiffTag.BITSPERSAMPLE)?[0].ToInt() ?? 1;
                if (bits != 32)
                    throw new System.IO.InvalidDataException($"Not a 32-bit TIFF file ({bits} bits): " + path);

                double[] data = new double[width * height];
                // ScanlineSize is the byte length of one stored row; for a 32-bit single-sample
                // image it is width*4.
                byte[] row = new byte[tif.ScanlineSize()];
                for (int y = 0; y < height; y++)
                {
                    tif.ReadScanline(row, y);
                    for (int x = 0; x < width; x++)
                    {
                        // Each sample sits at byte offset x*4. It is read as a float when asFloat
                        // is set and as an unsigned integer otherwise, then widened to double.
                        data[y * width + x] = asFloat ? (double)BitConverter.ToSingle(row, x * 4) : BitConverter.ToUInt32(row, x * 4);
                    }
                }
                return data;
            }
        }
    }
}
