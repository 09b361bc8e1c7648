/// <summary>
/// Contract for app and session time in seconds and minutes, a stats db, printing, and per-second
/// and per-minute delegates.
/// </summary>
public interface IOGStats
{
    bool LogEnabled { get; set; }

    void Init();

    OGStatsDb db { get; }

    void PrintStats();

    int AppTimeInSeconds { get; }
    int AppTimeInMinutes { get; }
    int SessionTimeInSeconds { get; }
    int SessionTimeInMinutes { get; }

    OGStats.OnEverySecondDelegate onEverySecondDelegate { get; set; }
    OGStats.OnEveryMinuteDelegate onEveryMinuteDelegate { get; set; }
}
