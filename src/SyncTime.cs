using System;

/// <summary>
/// Server time. SyncServerTime (from the server's time notification) records how far the server
/// clock is from the local one; CurServerTime is the local clock moved by that offset.
/// </summary>
public static class SyncTime
{
    private static TimeSpan s_Offset = TimeSpan.Zero;

    public static DateTime CurServerTime
    {
        get { return DateTime.Now + s_Offset; }
    }

    public static void SyncServerTime(DateTime serverNow)
    {
        s_Offset = serverNow - DateTime.Now;
    }

    /// <summary>
    /// Time left until target; negative once it has passed.
    /// </summary>
    public static TimeSpan DiffTimeSpan(DateTime target)
    {
        return target - CurServerTime;
    }

    public static float DiffSecondsTime(DateTime target)
    {
        return (float)DiffTimeSpan(target).TotalSeconds;
    }

    public static bool IsInValidPeriod(DateTime start, DateTime end)
    {
        DateTime now = CurServerTime;
        return now >= start && now <= end;
    }
}
