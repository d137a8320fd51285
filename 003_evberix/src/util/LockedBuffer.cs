using System;
using System.Buffers;

namespace evberix.util;

/// <summary>
/// Fixed-size array guarded by one lock, with a long index copied and set together with the
/// contents.
/// </summary>
public class LockedBuffer<T>
{
    private readonly object _lock = new object();
    private readonly T[] _buffer;
    private long _index = -1;
    public object SyncRoot => _lock;
    public int Length => _buffer.Length;

    public LockedBuffer(int length)
    {
        _buffer = new T[length];
        _index = -1;
    }

    public LockedBuffer(T[] initial)
    {
        _buffer = initial ?? throw new ArgumentNullException(nameof(initial));
        _index = -1;
    }

    /// <summary>
    /// Returns the live array without locking; callers must take SyncRoot or use WithLock to stay
    /// consistent.
    /// </summary>
    public T[] GetBuffer()
    {
        return _buffer;
    }

    /// <summary>
    /// Copies the given data into the buffer.
    /// Throws if the source length does not match the buffer length.
    /// </summary>
    public void CopyFrom(ReadOnlySpan<T> source, long index = -1)
    {
        // Length is checked outside the lock; the array never changes size, so no lock is needed.
        if (source.Length != _buffer.Length)
            throw new ArgumentException("Source length mismatch.");

        lock (_lock)
        {
            source.CopyTo(_buffer); // Span extension automatically used
            // The index is stored under the same lock as the data so CopyTo always returns a
            // matching pair.
            _index = index;
        }
    }

    /// <summary>
    /// Copies the buffer content into the given span.
    /// Thread-safe copy operation.
    /// </summary>
    public void CopyTo(Span<T> destination, out long index)
    {
        if (destination.Length != _buffer.Length)
            throw new ArgumentException("Destination length mismatch.");

        lock (_lock)
        {
            _buffer.AsSpan().CopyTo(destination);
            index = _index;
        }
    }

    /// <summary>
    /// Returns the element at the specified index.
    /// Thread-safe read operation.
    /// </summary>
    public T Read(int index)
    {
        lock (_lock)
        {
            return _buffer[index];
        }
    }

    /// <summary>
    /// Sets the value at the specified index.
    /// Thread-safe write operation.
    /// </summary>
    public void Write(int index, T value)
    {
        lock (_lock)
        {
            _buffer[index] = value;
        }
    }

    /// <summary>
    /// Executes an action with the buffer locked.
    /// Useful for multiple operations in a single lock.
    /// </summary>
    public void WithLock(Action<T[]> action)
    {
        lock (_lock)
        {
            action(_buffer);
        }
    }
}
