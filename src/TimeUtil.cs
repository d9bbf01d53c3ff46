using System;

public static class TimeUtil
{
    /// <summary>
    /// Turns a server timestamp (Unix seconds, UTC) into the device's local time.
    /// </summary>
    public static DateTime TimestampToLocalDateTime(long timestamp)
    {
        return DateTimeOffset.FromUnixTimeSeconds(timestamp).LocalDateTime;
    }
}
