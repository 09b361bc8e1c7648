using System;

/// <summary>
/// Stored model of OGStats: days active, the last of them, and app time over all launches.
/// </summary>
public class OGStatsDb
{
    public int numOfDaysActive;
    public DateTime lastActiveDate = DateTime.MinValue;
    public int appTimeInSeconds;
}
