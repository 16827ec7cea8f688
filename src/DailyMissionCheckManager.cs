/*
 * Keeps daily-mission progress counts in PlayerPrefs, adding each checked amount to the stored
 * total.
 */
using UnityEngine;

/// <summary>
/// 每日任务进度：Check 把数量累加到存档计数 "DailyMission_&lt;类型&gt;"。
/// </summary>
public class DailyMissionCheckManager : MonoSingletonBase<DailyMissionCheckManager>
{
    public override void Init()
    {
        DontDestroyOnLoad(gameObject);
    }

    public void Check(DailyMissionType type, int num)
    {
        // UseProp, for example, gives the key "DailyMission_UseProp".
        string key = "DailyMission_" + type;
        PlayerPrefs.SetInt(key, PlayerPrefs.GetInt(key, 0) + num);
    }
}
