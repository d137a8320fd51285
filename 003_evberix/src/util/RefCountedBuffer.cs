using System;
using System.Buffers;
using System.Collections.Concurrent;
using System.Threading;

namespace evberix.util;

// Reference Count and buffer in one class for efficiency
// Object pool for class instance re-use
public class RefCountedBuffer
{
    /// <summary>
    /// Recycles wrapper objects; the byte arrays themselves come from ArrayPool.
    /// </summary>
    private static readonly ConcurrentBag<RefCountedBuffer> _pool = new ConcurrentBag<RefCountedBuffer>();
    private static int _poolCount = 0;      // object count loaded in _pool
    private const int MaxPoolCount = 1000;  // Limit memory usage
    private int _refCount;
    public int RefCount => _refCount;
    public byte[] Buffer { get; private set; }

    // defined valiables
    public int Length { get; set; }
    public uint EventDataNumber { get; set; }
    public uint SubEventDataNumber { get; set; }
    public DateTime? Timestamp { get; set; }

    public static RefCountedBuffer Rent(int size)
    {
        RefCountedBuffer rbuf;
        // Try to rent an object from the pool
        if (_pool.TryTake(out rbuf))
        {
            // Decrement the pool count as we are removing one 
            Interlocked.Decrement(ref _poolCount);

            // Initialize the retrieved rbuf
            rbuf._refCount = 1;
            // ArrayPool may return a larger array, so Length holds the valid byte count.
            rbuf.Buffer = ArrayPool<byte>.Shared.Rent(size); // Note: This might differ from 'size'
            rbuf.Length = 0; // Default length
            rbuf.EventDataNumber = 0;
            rbuf.SubEventDataNumber = 0;
            rbuf.Timestamp = null;

            return rbuf;
        }

        return new RefCountedBuffer(size);
    }

    private RefCountedBuffer(int size)
    {
        _refCount = 1;
        Buffer = ArrayPool<byte>.Shared.Rent(size);
    }

    public void AddRef()
    {
        int newCount = Interlocked.Increment(ref _refCount);
        // A count reaching only 1 means it was 0, so the buffer was already released.
        if (newCount <= 1)
        {
            // Rollback: tried to increment a disposed object
            Interlocked.Decrement(ref _refCount);
            throw new ObjectDisposedException(nameof(RefCountedBuffer), "The buffer has already been released.");
        }
    }

    public void Release()
    {
        int newCount = Interlocked.Decrement(ref _refCount);
        if (newCount < 0)
        {
            // Rollback: already freed
            Interlocked.Increment(ref _refCount);
            throw new ObjectDisposedException(nameof(RefCountedBuffer), "The buffer has already been released.");
        }
        else if (newCount == 0)
        {
            // After this point the buffer must not be touched; holders must stop using it before
            // their final Release.
            ArrayPool<byte>.Shared.Return(Buffer, clearArray: false); // optional clear
            Buffer = null!;

            // Add to pool if there is space.
            if (Interlocked.Increment(ref _poolCount) <= MaxPoolCount)
            {
                _pool.Add(this);
            }
            else
            {
                // Rollback count.
                Interlocked.Decrement(ref _poolCount);
            }
        }
    }
}
