/*
 * Stands in for an analytics service by logging each event as one line, with the event name
 * followed by key=value pairs.
 */
using System.Text;
using UnityEngine;

/// <summary>
/// 统计事件：每个事件打印一行日志（统计服务本身不在本工程）。参数为 key, value 交替排列。
/// </summary>
public static class CollectInfoEvent
{
    public enum EventType
    {
        Dead,
        Guide,
        ProtectShield_Buy,
        FlyBomb_Buy,
        BulletTime_Buy,
        Gift_MustKill,
        Gift_EnergyIncrease,
    }

    /// <summary>
    /// level 为 0 表示无尽模式
    /// </summary>
    public static void StartLevel(int level)
    {
        Debug.Log("CollectInfoEvent StartLevel " + level);
    }

    public static void SendEvent(EventType eventType, params string[] keyValues)
    {
        Debug.Log("CollectInfoEvent " + eventType + JoinPairs(keyValues));
    }

    public static void SendGiftEvent(EventType eventType, GiftEventType giftEventType, params string[] keyValues)
    {
        Debug.Log("CollectInfoEvent " + eventType + " " + giftEventType + JoinPairs(keyValues));
    }

    private static string JoinPairs(string[] keyValues)
    {
        StringBuilder sb = new StringBuilder();
        // The arguments are read two at a time: ("level","3","coin","10") gives " level=3
        // coin=10". A trailing key with no value is printed without "=", and no arguments leave
        // only the event name.
        for (int i = 0; i < keyValues.Length; i += 2)
        {
            sb.Append(' ').Append(keyValues[i]);
            if (i + 1 < keyValues.Length)
                sb.Append('=').Append(keyValues[i + 1]);
        }
        return sb.ToString();
    }
}
