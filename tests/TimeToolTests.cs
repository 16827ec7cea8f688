/*
 * Tests TimeTool's conversions between DateTime values and their timestamp strings against each
 * other, covering round trips, counting in seconds and rejecting malformed input.
 */
using System;
using Xunit;

// Time stamps: seconds since the local-time 1970 epoch, both ways.
public class TimeToolTests
{
    [Fact]
    public void Timestamp_RoundTripsAndCountsSeconds()
    {
        DateTime local = new DateTime(2020, 5, 17, 8, 30, 15);
        long stamp = TimeTool.DateTimeToTimestamp(local);
        Assert.Equal(local, TimeTool.TimestampToDateTime(stamp.ToString()));
        // One minute later must raise the stamp by exactly 60, which pins the unit to seconds.
        Assert.Equal(stamp + 60, TimeTool.DateTimeToTimestamp(local.AddMinutes(1)));
        Assert.Equal(1500000000L, TimeTool.DateTimeToTimestamp(TimeTool.TimestampToDateTime("1500000000")));
        Assert.Equal(TimeTool.TimestampToDateTime("0").AddSeconds(60), TimeTool.TimestampToDateTime("60"));
    }

    [Fact]
    public void Timestamp_WithNonDigitsThrows()
    {
        // The stamp must be rejected outright rather than read as its leading digits.
        Assert.Throws<FormatException>(() => TimeTool.TimestampToDateTime("12a"));
    }
}
