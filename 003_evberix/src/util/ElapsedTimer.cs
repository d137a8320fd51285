/*
 * Measures elapsed milliseconds from a start tick taken from Environment.TickCount; GetMsec can
 * restart the count as it reads it.
 */
using System;

namespace evberix.util;

public class ElapsedTimer
{
    private int _startTick;

    public ElapsedTimer(int offset = 0)
    {
        _startTick = Environment.TickCount + offset;
    }

    public int GetMsec(bool reset = false)
    {
        var now = Environment.TickCount;
        var elapsed = now - _startTick;

        // A negative difference, as when a positive offset puts the start ahead of now, reads as
        // int.MaxValue.
        if (elapsed < 0)
            elapsed = int.MaxValue;

        if (reset)
            _startTick = now;

        return elapsed;
    }

    public void Reset()
    {
        _startTick = Environment.TickCount;
    }
}
