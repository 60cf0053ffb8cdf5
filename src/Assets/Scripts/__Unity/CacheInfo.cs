using System;

/// <summary>
/// Holds a fixed UTC timestamp in year 1, shared as a static.
/// </summary>
public class CacheInfo
{
    public static DateTime MiTime = new DateTime(0x1, 1, 1, 1, 1, 1, 1, DateTimeKind.Utc);
}
