using UnityEngine;

/// <summary>
/// 自动弹出礼包的检查。礼包由界面场景（不在本工程）在选关界面弹出：界面场景把要弹的礼包记为
/// PlayerPrefs "AutoGift_&lt;名字&gt;" = 1，弹出后清除。游戏场景只预先判断，用来决定重新开始时是否先去选关界面。
/// </summary>
public static class AutoGiftChecker
{
    /// <summary>
    /// 本次启动进入选关界面的次数（界面场景累加）
    /// </summary>
    public static int iEnterLevelSelectTimes = 0;

    /// <summary>
    /// 礼包已被安排自动弹出时为 true
    /// </summary>
    public static bool ForeseeAutoGiftCheck(AutomaticGiftName giftName)
    {
        return PlayerPrefs.GetInt("AutoGift_" + giftName, 0) == 1;
    }
}
