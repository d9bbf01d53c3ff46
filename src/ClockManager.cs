using System;
using System.Diagnostics;

/// <summary>
/// The server clock. SetServerTime takes the server's current time (unix seconds, as curUTC,
/// tomorrowUTC and season_end_time are); serverTime then goes on from it with the real clock.
/// </summary>
public class ClockManager : Singleton<ClockManager>
{
    private long _lastServerTime;
    private readonly Stopwatch _sinceLastServerTime = new Stopwatch();

    public void SetServerTime(long time)
    {
        _lastServerTime = time;
        _sinceLastServerTime.Reset();
        _sinceLastServerTime.Start();
    }

    /// <summary>
    /// Unix seconds: the last server time plus the real seconds since it was set.
    /// </summary>
    public long serverTime
    {
        get { return _lastServerTime + (long)_sinceLastServerTime.Elapsed.TotalSeconds; }
    }

    public DateTime serverTimeAsLocalDateTime
    {
        get { return TimeUtil.TimestampToLocalDateTime(serverTime); }
    }
}
