/*
 * Thin wrapper over PlayerPrefs with one key per value and first-launch defaults: level 1, model
 * 101, Level mode, sound and music on, and no items. Item counts use keys built from the ItemType
 * name. Add and Reduce read the count and write it back, and SaveData calls PlayerPrefs.Save to
 * write the changes out.
 */
using UnityEngine;

/// <summary>
/// 玩家存档，全部存在 PlayerPrefs（界面场景写入选择，游戏场景读取）。
/// Id 规则：模型 = 类型*100+等级，技能 = (类型*10+槽位)*100+等级。
/// </summary>
public class PlayerData : SingletonBase<PlayerData>
{
    public enum ItemType
    {
        Coin,
        Jewel,
        ProtectShield,
        FlyBomb,
        BulletTime,
        ColorEgg,
        Apple,
        Banana,
        Pear,
        Grape,
        Ginseng,
        Ganoderma,
    }

    public enum GameMode
    {
        Level,      // 关卡模式
        WuJin,      // 无尽模式
    }

    public int GetSelectedLevel()
    {
        return PlayerPrefs.GetInt("SelectedLevel", 1);
    }

    public int GetSelectedModel()
    {
        return PlayerPrefs.GetInt("SelectedModel", 101);
    }

    public string GetGameMode()
    {
        return PlayerPrefs.GetString("GameMode", GameMode.Level.ToString());
    }

    public bool IsWuJinGameMode()
    {
        // The mode is stored as the enum's name and compared as text, so any other stored value,
        // including the Level default, is not WuJin mode.
        return GetGameMode().CompareTo(GameMode.WuJin.ToString()) == 0;
    }

    /// <summary>
    /// 新手引导还没完成时为 true
    /// </summary>
    public bool GetNewPlayerState()
    {
        // Defaults to 1, so a fresh install counts as a new player until the key is written with
        // another value.
        return PlayerPrefs.GetInt("NewPlayer", 1) == 1;
    }

    public int GetCurrentChallengeLevel()
    {
        return PlayerPrefs.GetInt("CurrentChallengeLevel", 1);
    }

    /// <summary>
    /// 模型的三个技能 Id：(类型*10+槽位)*100+等级，槽位 1..3，等级默认 1
    /// </summary>
    public int[] GetSkillStateByModel(int modelId)
    {
        int modelType = IDTool.GetModelType(modelId);
        int[] skillIds = new int[3];
        for (int slot = 1; slot <= 3; slot++)
        {
            // Example: model 301 is type 3, so slot 2 gives skill type 32. With no saved level the
            // default is 1, which yields 3201.
            int skillType = modelType * 10 + slot;
            int level = PlayerPrefs.GetInt("SkillLevel_" + skillType, 1);
            skillIds[slot - 1] = skillType * 100 + level;
        }
        return skillIds;
    }

    public int GetItemNum(ItemType type)
    {
        return PlayerPrefs.GetInt("ItemNum_" + type, 0);
    }

    public void AddItemNum(ItemType type, int num)
    {
        PlayerPrefs.SetInt("ItemNum_" + type, GetItemNum(type) + num);
    }

    public void ReduceItemNum(ItemType type, int num)
    {
        PlayerPrefs.SetInt("ItemNum_" + type, GetItemNum(type) - num);
    }

    public bool GetSoundState()
    {
        return PlayerPrefs.GetInt("SoundState", 1) == 1;
    }

    public bool GetMusicState()
    {
        return PlayerPrefs.GetInt("MusicState", 1) == 1;
    }

    public void SetSoundVolume(float volume)
    {
        PlayerPrefs.SetFloat("SoundVolume", volume);
    }

    public void SetMusicVolume(float volume)
    {
        PlayerPrefs.SetFloat("MusicVolume", volume);
    }

    /// <summary>
    /// 无尽模式的接力（隐身）技能是否开启
    /// </summary>
    public bool GetRoleRelaySkill()
    {
        return PlayerPrefs.GetInt("RoleRelaySkill", 0) == 1;
    }

    /// <summary>
    /// 1 表示已购买永久能量提升
    /// </summary>
    public int GetForeverEnergyIncrease()
    {
        return PlayerPrefs.GetInt("ForeverEnergyIncrease", 0);
    }

    public void SetForeverEnergyIncrease(int state)
    {
        PlayerPrefs.SetInt("ForeverEnergyIncrease", state);
    }

    public void SaveData()
    {
        PlayerPrefs.Save();
    }
}
