/*
 * Parses a register text file into a list of address, data and write-mode entries. Each line holds
 * "address,data,mode", and anything after '#' is ignored. Spaces are removed and the fields
 * uppercased before the address is read as hex, the data as a hex byte string and the mode as 0, 1
 * or 2. Any bad line throws at once, naming the raw line. The finished list is echoed to the
 * logger at DEBUG level.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace evberix.util;

public static class RegisterFile
{
    public class Item
    {
        public uint Address { get; set; }
        public byte[] Data { get; set; } = null!;
        /// <summary>
        /// Entries built by hand default to WriteAlways; Read always sets the mode from the file.
        /// </summary>
        public WriteMode WriteMode { get; set; } = WriteMode.WriteAlways;
    }

    public enum WriteMode
    {
        /// <summary>
        /// Write always.
        /// </summary>
        WriteAlways = 0,

        /// <summary>
        /// Compares the byte array as hexadecimal.
        /// </summary>
        WriteIfDifferent = 1,

        /// <summary>
        /// Compares the byte array as byte.
        /// </summary>
        WriteIfDifferentByteByByte = 2
    }

    public static List<Item> Read(string filePath)
    {
        if (!File.Exists(filePath))
            throw new FileNotFoundException("Register file not found: " + filePath);

        var items = new List<Item>();

        foreach (var rawLine in File.ReadLines(filePath))
        {
            var line = rawLine;

            // comment removal ('#' and after)
            int commentIndex = line.IndexOf('#');
            // A '#' anywhere ends the line, so a line holding only a comment becomes empty and is
            // skipped.
            if (commentIndex >= 0)
                line = line.Substring(0, commentIndex);

            line = line.Trim();

            // empty line skip
            if (line.Length == 0) continue;

            // parse "address,data,mode"
            string[] parts = line.Split(',')
                .Select(str => str.Replace(" ", "").ToUpper().Trim())
                .ToArray();

            // Example: "10, 0a 0b, 1 # note" gives the parts "10", "0A0B" and "1". A line with a
            // trailing comma or a missing field fails this count.
            if (parts.Length != 3)
                throw new Exception($"s3register.txt read Error. Invalid raw format: expected 3 comma-separated values, but got {parts.Length}. Raw input: [{rawLine}]");

            uint address;
            try
            {
                // Base-16 parsing accepts up to eight hex digits and an optional 0x prefix. Longer
                // values overflow, and an empty field also fails; both land in the catch.
                address = Convert.ToUInt32(parts[0], 16);
            }
            catch
            {
                throw new Exception($"s3register.txt read Error. Invalid address format: expected a 8byte hexadecimal number, but got '{parts[0]}'. Raw input: [{rawLine}]");
            }

            byte[] data;
            try
            {
                // An empty data field passes and gives a zero-length array.
                data = HexStringToByteArray(parts[1]);
            }
            catch
            {
                throw new Exception($"s3register.txt read Error. Invalid data format: expected a hex string, but got '{parts[1]}'. Raw input: [{rawLine}]");
            }

            WriteMode mode;
            // The mode has to be exactly one digit after the spaces are removed.
            if (parts[2] == "0") mode = WriteMode.WriteAlways;
            else if (parts[2] == "1") mode = WriteMode.WriteIfDifferent;
            else if (parts[2] == "2") mode = WriteMode.WriteIfDifferentByteByByte;
            else
                throw new Exception($"s3register.txt read Error. Invalid write mode: expected '0' or '1' or '2', but got '{parts[2]}'. Raw input: [{rawLine}]");

            // address range check
            if (address < 0x00000000 /*0*/ )
                throw new Exception(
                    $"s3register.txt read Error. Address out of range: address {address:X} is below minimum allowed {0x00000000:X}. Raw input: [{rawLine}]");

            // address length check (byte array end address)
            if ((address + data.Length - 1) > 0xFFFFFFFF)
                throw new Exception(
                    $"s3register.txt read Error. Address out of range: end address {address + data.Length - 1:X} exceeds maximum allowed {0xFFFFFFFF:X}. Raw input: [{rawLine}]");

            // data length check (only RBCP ,255 byte fixed)
            if (data.Length > 0xFF)
                throw new Exception($"s3register.txt read Error. Data length exceeds maximum: {data.Length} bytes (max 255). Raw input: [{rawLine}]");

            // Items keep the order of the file, and an address that appears twice is added twice.
            items.Add(new Item
            {
                Address = address,
                Data = data,
                WriteMode = mode
            });
        }

        // Logger.Instance throws if the logger was never initialized, so Read needs it even when
        // DEBUG is off.
        if (Logger.Instance.IsEnabled(LogLevel.DEBUG))
        {
            Logger.Instance.Debug($"Register file read: {filePath}");
            foreach (var item in items)
            {
                // BitConverter.ToString prints bytes dash-separated, for example 0A-0B.
                Logger.Instance.Debug($"  Address:0x{item.Address:X8}, Data:{BitConverter.ToString(item.Data)}, WriteMode:{item.WriteMode}");
            }
        }

        return items;
    }

    public static byte[] HexStringToByteArray(string hex)
    {
        // An odd count of digits cannot split into whole bytes, so "ABC" is rejected.
        if (hex.Length % 2 != 0)
            throw new ArgumentException("Invalid hex length");

        var bytes = new byte[hex.Length / 2];

        for (int i = 0; i < bytes.Length; i++)
        {
            var substring = hex.Substring(i * 2, 2);

            // Each pair of characters becomes one byte, so "0A0B" gives 0x0A, 0x0B; a non-hex pair
            // makes Convert.ToByte throw.
            bytes[i] = Convert.ToByte(substring, 16);
        }

        return bytes;
    }
}
