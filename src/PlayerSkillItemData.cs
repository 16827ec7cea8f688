/*
 * InitData must run first. It maps the button type to the ItemType with the same name, where
 * Enum.Parse throws if there is none, and caches the price; itemCount then asks PlayerData on
 * every read.
 */
using System;
using UnityEngine;

/// <summary>
/// HUD 道具按钮的数据：拥有数量实时读 PlayerData，购买花费读 PlayerSkillData（Id 即 PlayerSkillItemType 的值）。
/// </summary>
public class PlayerSkillItemData : MonoBehaviour
{
    public PlayerData.ItemType costType;
    public int costCount;

    private PlayerData.ItemType ownItemType;

    public int itemCount
    {
        get { return PlayerData.Instance.GetItemNum(ownItemType); }
    }

    public void InitData(PlayerSkillItemType type)
    {
        ownItemType = (PlayerData.ItemType)Enum.Parse(typeof(PlayerData.ItemType), type.ToString());
        costType = PlayerSkillData.Instance.GetCostType((int)type);
        costCount = PlayerSkillData.Instance.GetCostCount((int)type);
    }
}
