/*
 * Defines what a sub-board supplies: fixed names and pixel geometry, plus methods that take a
 * settings object, of the kind GetSubBoardSetting returns, to derive pixel maps, counts, buffer
 * size and event header and trailer bytes. GuiParameter entries describe settings controls, and
 * each can link its control to a register through RegisterParameter.
 */
using System;
using System.Collections.Generic;

namespace SubBoardInterface
{
    public interface ISubBoradInterface
    {
        string Name { get; }
        string EventBinaryName { get; }

        int PixelBlockSize { get; }
        int OutputChannel { get; }
        int MemoryPerPixel { get; }
        int RowPixelCount { get; }
        int ColumnPixelCount { get; }
        int BinningRowPixelCount { get; }
        int BinningColumnPixelCount { get; }

        string TooltipFileName { get; }

        List<GuiParameter> GuiParameters();
        int[] GetPixelIndexMap(ISubBoardSetting subBoardSetting);

        ISubBoardSetting GetSubBoardSetting();
        Type GetSubBoardSettingType();

        byte[] GetEventHeaderBytes(ISubBoardSetting subBoardSetting);
        byte[] GetEventTrailerBytes(ISubBoardSetting subBoardSetting);

        int GetXCount(ISubBoardSetting subBoardSetting);
        int GetYCount(ISubBoardSetting subBoardSetting);
        int GetBufferSize(ISubBoardSetting subBoardSetting);

        // For ASIC type check
        int AsicTypeRegisterAddress { get; }
        int AsicTypeValue { get; }
        bool CheckAsicTypeValue(byte[] asicTypeValueByte);
    }

    public interface ISubBoardSetting
    {
        bool InvertAduValue { get; set; }
        bool GetBinning();
    }

    public enum ControlType
    {
        /// <summary>
        /// Explicit values keep each member's number fixed even if the members are reordered.
        /// </summary>
        ComboBox = 0,
        CheckBox = 1,
        NumericUpDown = 2,
    }

    public class RegisterParameter
    {
        public uint RegisterAddress { get; set; }
        public int RegisterLength { get; set; }
        public Func<object, int, int, byte[]> ToByteArray { get; set; }
        public int WriteMode { get; set; }
        /// <summary>
        /// The default of -1 cannot be a real bit position, so an unset index can be told apart
        /// from bit 0.
        /// </summary>
        public int BitIndex { get; set; } = -1;
    }

    public class GuiParameter
    {
        public string Name { get; set; }
        public string Label { get; set; }
        public string PropertyName { get; set; }
        public ControlType Control { get; set; }

        /// <summary>
        /// Nullable, so a limit that was never set reads as null rather than zero.
        /// </summary>
        public double? Min { get; set; }
        public double? Max { get; set; }
        public double? Step { get; set; }
        public int? Place { get; set; }

        /// <summary>
        /// Stays null unless assigned.
        /// </summary>
        public RegisterParameter RegisterParameter { get; set; }
    }
}
