/*
 * Holds one separately locked buffer per address, all created up front with the same length, so
 * each address is locked on its own.
 */
using System;

namespace evberix.util;

public class LockedBufferByAddress<T>
{
    private readonly LockedBuffer<T>[] _buffers;
    public DateTime? eventDateTime; // Date the event was acquired.
    public int AddressCount => _buffers.Length;
    /// <summary>
    /// Reads buffer 0, which always exists because the constructor rejects an addressCount below 1.
    /// </summary>
    public int LengthPerAddress => _buffers[0].Length;

    public LockedBufferByAddress(int addressCount, int lengthPerAddress)
    {
        if (addressCount <= 0)
            throw new ArgumentOutOfRangeException(nameof(addressCount));
        if (lengthPerAddress <= 0)
            throw new ArgumentOutOfRangeException(nameof(lengthPerAddress));

        _buffers = new LockedBuffer<T>[addressCount];
        for (int i = 0; i < addressCount; i++)
        {
            _buffers[i] = new LockedBuffer<T>(lengthPerAddress);
        }
    }

    public LockedBuffer<T> this[int addr]
    {
        get => _buffers[addr];
    }
}
