using System;
using System.Collections.Generic;

namespace evberix.model
{
    public partial class CalibEventGetStage
    {
        /// <summary>
        /// Copies each memory address's pixels (big-endian 16-bit, one address after another as
        /// PeriodicCopyStage reads them) into the preallocated dst[address][eventIndex].
        /// </summary>
        static unsafe void CopyEventUnsafe(byte[] src, List<ushort[]>[] dst, int eventIndex)
        {
            int pixelCount = Params.PixelCount;
            fixed (byte* pSrc = src)
            {
                for (int addr = 0; addr < dst.Length; addr++)
                {
                    byte* p = pSrc + addr * pixelCount * Params.PixelByteSize;
                    fixed (ushort* pDst = dst[addr][eventIndex])
                    {
                        for (int i = 0; i < pixelCount; i++)
                        {
                            pDst[i] = (ushort)((p[2 * i] << 8) | p[2 * i + 1]);
                        }
                    }
                }
            }
        }
    }
}
