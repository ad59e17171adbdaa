using System;
using System.Collections.Generic;

/// <summary>
/// Small helpers for parsing table cells, countdown texts and timestamps (milliseconds since the
/// Unix epoch, UTC).
/// </summary>
public static class Utils
{
    private static readonly DateTime mEpoch = new DateTime(1970, 1, 1, 0, 0, 0);

    /// <summary>
    /// Appends the integers of a separated cell to list; a blank cell adds nothing.
    /// </summary>
    public static void ParseStrings(string str, ref List<int> list, char separator = ';')
    {
        if (string.IsNullOrEmpty(str))
        {
            return;
        }
        foreach (string item in str.Split(separator))
        {
            if (!string.IsNullOrWhiteSpace(item))
            {
                list.Add(int.Parse(item.Trim()));
            }
        }
    }

    /// <summary>
    /// The leading integer of str ("12;13" gives 12); 0 when it does not start with digits.
    /// </summary>
    public static int IntParseByString(string str)
    {
        if (string.IsNullOrEmpty(str))
        {
            return 0;
        }
        int len = 0;
        while (len < str.Length && char.IsDigit(str[len]))
        {
            len++;
        }
        int number;
        return int.TryParse(str.Substring(0, len), out number) ? number : 0;
    }

    /// <summary>
    /// Countdown text of a number of seconds: "mm:ss", or "HH:mm:ss" from one hour up.
    /// </summary>
    public static string GetTime(long seconds)
    {
        if (seconds < 0)
        {
            seconds = 0;
        }
        long hour = seconds / 3600;
        long minute = seconds % 3600 / 60;
        long second = seconds % 60;
        if (hour > 0)
        {
            return string.Format("{0:D2}:{1:D2}:{2:D2}", hour, minute, second);
        }
        return string.Format("{0:D2}:{1:D2}", minute, second);
    }

    public static long TimestampNow()
    {
        return TimeHelper.ClientNow();
    }

    /// <summary>
    /// Timestamp of a wall-clock time read in the zone UTC+timeZoneHour.
    /// </summary>
    public static long DateTimeToTimestamp(DateTime dateTime, int timeZoneHour)
    {
        return (long)(dateTime - mEpoch).TotalMilliseconds - timeZoneHour * 3600000L;
    }

    /// <summary>
    /// Wall-clock time of a timestamp in the zone UTC+timeZoneHour.
    /// </summary>
    public static DateTime TimestampToDateTime(long timestamp, int timeZoneHour)
    {
        return mEpoch.AddMilliseconds(timestamp + timeZoneHour * 3600000L);
    }

    /// <summary>
    /// Calendar days from timestampB to timestampA in the game's zone (Config.TIMEZONE_OFFSET_HOUR);
    /// above 0 when A falls on a later day.
    /// </summary>
    public static int GetLocalDaysInterval(long timestampA, long timestampB)
    {
        long offset = Config.TIMEZONE_OFFSET_HOUR * 3600000L;
        return (int)(Math.Floor((timestampA + offset) / 86400000d) - Math.Floor((timestampB + offset) / 86400000d));
    }
}
