/*
 * Exposes the pay version as read-only. SetGuangDianHideBtns deactivates every given button only
 * when the version is GuangDian and otherwise leaves the buttons untouched.
 */
using UnityEngine;

/// <summary>
/// 渠道/计费版本设置：Normal 普通版，ShenHe 审核版，GuangDian 广电版（隐藏部分按钮）。
/// </summary>
public class PlatformSetting : SingletonBase<PlatformSetting>
{
    private PayVersionItemType payVersionType = PayVersionItemType.Normal;

    public PayVersionItemType PayVersionType
    {
        get { return payVersionType; }
    }

    public void SetGuangDianHideBtns(GameObject[] buttons)
    {
        if (payVersionType != PayVersionItemType.GuangDian)
            return;

        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].SetActive(false);
        }
    }
}
