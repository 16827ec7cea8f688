/*
 * Keeps achievement progress counts in PlayerPrefs, adding each checked amount to the stored
 * total.
 */
using UnityEngine;

/// <summary>
/// 成就进度：Check 把数量累加到存档计数 "Achievement_&lt;类型&gt;"。
/// </summary>
public class AchievementCheckManager : MonoSingletonBase<AchievementCheckManager>
{
    public override void Init()
    {
        DontDestroyOnLoad(gameObject);
    }

    public void Check(AchievementType type, int num)
    {
        // Use_Prop, for example, gives the key "Achievement_Use_Prop".
        string key = "Achievement_" + type;
        PlayerPrefs.SetInt(key, PlayerPrefs.GetInt(key, 0) + num);
    }
}
