using System;
using System.Collections.Generic;
using SubBoardInterface;

namespace Seabas3Stub
{
    /// <summary>
    /// Builds the stand-in's event frames: the sub-board's header, the pixel data and its trailer,
    /// GetBufferSize bytes in all, in the mode the program wrote to the sub-board's check-box
    /// registers. Pixel values (big-endian, 14-bit) are a fixed per-pixel pedestal, noise around it,
    /// a few pixels far off and a few hits; each value is placed at the frame word the sub-board's
    /// pixel index map names for its pixel, so the program's sort puts it back at (x, y).
    /// </summary>
    public class EventSource
    {
        private const int MaxValue = 0x3FFF;

        private readonly ISubBoradInterface _subBoard;
        private readonly List<GuiParameter> _parameters;
        private Layout _layout;
        private uint _random = 2463534242;

        public EventSource(ISubBoradInterface subBoard)
        {
            _subBoard = subBoard;
            _parameters = subBoard.GuiParameters();
        }

        /// <summary>
        /// The next event; the frame buffer is reused, its first length bytes are the event.
        /// </summary>
        public byte[] NextFrame(Registers registers, out int length)
        {
            ISubBoardSetting setting = SettingFromRegisters(registers);
            string key = BitConverter.ToString(_subBoard.GetEventHeaderBytes(setting));
            if (_layout == null || _layout.Key != key)
            {
                _layout = new Layout(_subBoard, setting, key);
                Program.Print($"frames: header {key}, {_layout.XCount} x {_layout.YCount} pixels x {_layout.Memories}, {_layout.Frame.Length} bytes" +
                              (_layout.Mapped ? "" : " (index map unusable: values in plain order)"));
            }
            Fill(_layout);
            length = _layout.Frame.Length;
            return _layout.Frame;
        }

        /// <summary>
        /// The sub-board's check-box settings as the registers hold them, read through each
        /// parameter's own encoder, so negative logic is followed as the sub-board writes it.
        /// </summary>
        private ISubBoardSetting SettingFromRegisters(Registers registers)
        {
            ISubBoardSetting setting = _subBoard.GetSubBoardSetting();
            foreach (var parameter in _parameters)
            {
                var register = parameter.RegisterParameter;
                if (parameter.Control != ControlType.CheckBox || register == null || register.BitIndex < 0)
                    continue;
                byte mask = (byte)(1 << register.BitIndex);
                byte checkedByte = register.ToByteArray(true, 1, register.BitIndex)[0];
                bool value = (registers.Get(register.RegisterAddress) & mask) == (checkedByte & mask);
                setting.GetType().GetProperty(parameter.PropertyName)?.SetValue(setting, value);
            }
            return setting;
        }

        private void Fill(Layout layout)
        {
            int common = Gauss() * 3 / 148;

            _random = FillPixels(layout.Frame, layout.Word, layout.Pedestal, layout.Kind, common, _random);

            // A few hits: a small cluster; with several memory planes it shows from one plane on.
            int pixelCount = layout.XCount * layout.YCount;
            int hits = (int)(Next() % 4);
            for (int h = 0; h < hits; h++)
            {
                int x = (int)(Next() % (uint)layout.XCount);
                int y = (int)(Next() % (uint)layout.YCount);
                int amplitude = 300 + (int)(Next() % 3000);
                int firstMemory = (int)(Next() % (uint)layout.Memories);
                for (int m = firstMemory; m < layout.Memories; m++)
                {
                    int plane = m * pixelCount;
                    AddHit(layout, plane, x, y, amplitude);
                    AddHit(layout, plane, x - 1, y, amplitude / 4);
                    AddHit(layout, plane, x + 1, y, amplitude / 4);
                    AddHit(layout, plane, x, y - 1, amplitude / 4);
                    AddHit(layout, plane, x, y + 1, amplitude / 4);
                }
            }
        }

        /// <summary>
        /// Pedestal, common offset and noise for every pixel, written big-endian at the pixel's
        /// frame word. The random state (xorshift32) stays in a local for speed; the noise is the
        /// sum of four random bytes, standard deviation about 148, scaled to 6 (83 / 2048) for a
        /// normal pixel. Returns the random state.
        /// </summary>
        private static unsafe uint FillPixels(byte[] frame, int[] word, int[] pedestal, PixelKind[] kind, int common, uint r)
        {
            fixed (byte* frameStart = frame)
            fixed (int* wordStart = word, pedestalStart = pedestal)
            fixed (PixelKind* kindStart = kind)
            {
                byte* data = frameStart + 4;
                for (int p = 0; p < word.Length; p++)
                {
                    r ^= r << 13;
                    r ^= r >> 17;
                    r ^= r << 5;
                    int noise = (int)((r & 0xFF) + ((r >> 8) & 0xFF) + ((r >> 16) & 0xFF) + (r >> 24)) - 510;
                    int value = pedestalStart[p] + common + (kindStart[p] == PixelKind.Noisy ? noise : (noise * 83) >> 11);
                    value = value < 0 ? 0 : value > MaxValue ? MaxValue : value;
                    byte* at = data + 2 * wordStart[p];
                    at[0] = (byte)(value >> 8);
                    at[1] = (byte)value;
                }
            }
            return r;
        }

        private static void AddHit(Layout layout, int plane, int x, int y, int amount)
        {
            if (x < 0 || y < 0 || x >= layout.XCount || y >= layout.YCount)
                return;
            int at = 4 + 2 * layout.Word[plane + y * layout.XCount + x];
            int value = Math.Min(MaxValue, (layout.Frame[at] << 8 | layout.Frame[at + 1]) + amount);
            layout.Frame[at] = (byte)(value >> 8);
            layout.Frame[at + 1] = (byte)value;
        }

        private uint Next()
        {
            // xorshift32
            uint r = _random;
            r ^= r << 13;
            r ^= r >> 17;
            r ^= r << 5;
            _random = r;
            return r;
        }

        /// <summary>
        /// Roughly normal, mean 0, standard deviation about 148: the sum of four random bytes.
        /// </summary>
        private int Gauss()
        {
            uint r = Next();
            return (int)((r & 0xFF) + ((r >> 8) & 0xFF) + ((r >> 16) & 0xFF) + (r >> 24)) - 510;
        }

        private enum PixelKind : byte { Normal, Hot, Noisy }

        /// <summary>
        /// One frame mode: the frame with header and trailer in place, where each pixel's word
        /// lies, and the fixed pedestal and kind of each pixel.
        /// </summary>
        private class Layout
        {
            public readonly string Key;
            public readonly int XCount;
            public readonly int YCount;
            public readonly int Memories;
            public readonly bool Mapped;
            public readonly byte[] Frame;
            public readonly int[] Word;
            public readonly int[] Pedestal;
            public readonly PixelKind[] Kind;

            public Layout(ISubBoradInterface subBoard, ISubBoardSetting setting, string key)
            {
                Key = key;
                XCount = subBoard.GetXCount(setting);
                YCount = subBoard.GetYCount(setting);
                Memories = subBoard.MemoryPerPixel;
                int count = XCount * YCount * Memories;

                Frame = new byte[subBoard.GetBufferSize(setting)];
                byte[] header = subBoard.GetEventHeaderBytes(setting);
                byte[] trailer = subBoard.GetEventTrailerBytes(setting);
                Buffer.BlockCopy(header, 0, Frame, 0, header.Length);
                Buffer.BlockCopy(trailer, 0, Frame, Frame.Length - trailer.Length, trailer.Length);
                int words = (Frame.Length - header.Length - trailer.Length) / 2;

                // The program sorts with dst[p] = src[map[p]], so pixel p's value goes to word map[p].
                Word = subBoard.GetPixelIndexMap(setting);
                Mapped = Word.Length == count && Array.TrueForAll(Word, w => w >= 0 && w < words);
                if (!Mapped)
                {
                    Word = new int[count];
                    for (int p = 0; p < count; p++)
                        Word[p] = p;
                }

                Pedestal = new int[count];
                Kind = new PixelKind[count];
                for (int p = 0; p < count; p++)
                {
                    int m = p / (XCount * YCount);
                    int x = p % XCount;
                    int y = p / XCount % YCount;
                    uint h = Hash((uint)p);
                    Pedestal[p] = 900 + 100 * x / XCount + 60 * y / YCount + 10 * m + (int)(h % 21) - 10;
                    uint pick = (h >> 8) % 2000;
                    if (pick == 0)
                    {
                        Kind[p] = PixelKind.Hot;
                        Pedestal[p] = 9000 + (int)((h >> 16) % 3000);
                    }
                    else if (pick == 1)
                    {
                        Kind[p] = PixelKind.Noisy;
                    }
                }
            }

            private static uint Hash(uint v)
            {
                v ^= v >> 16;
                v *= 0x7FEB352D;
                v ^= v >> 15;
                v *= 0x846CA68B;
                v ^= v >> 16;
                return v;
            }
        }
    }
}
