/*
 * Converts between Unix timestamps in seconds and DateTime values, measuring from the epoch
 * shifted to the local time zone.
 */
using System;

public class TimeTool
{
    //时间戳转为C#格式时间
    public static DateTime TimestampToDateTime(string timeStamp)
    {
        DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
        // Appending seven zeros turns seconds into 100-nanosecond ticks, so "60" becomes 600000000
        // ticks, which is one minute.
        long lTime = long.Parse(timeStamp + "0000000");
        TimeSpan toNow = new TimeSpan(lTime);
        return dtStart.Add(toNow);
    }

    //DateTime时间格式转换为Unix时间戳格式
    public static long DateTimeToTimestamp(DateTime time)
    {
        DateTime startDateTime = System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1)); // 当地时区
        // The cast drops fractional seconds, so 1.9 seconds becomes 1.
        long timeStamp = (long)(time - startDateTime).TotalSeconds; // 相差秒数
        return timeStamp;
    }
}
