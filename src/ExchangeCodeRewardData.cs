/*
 * Maps an exchange-code row id to its reward id, reward count and note, read from the lazily
 * loaded Data/ExchangeCodeRewardData singleton.
 */
using UnityEngine;

public class ExchangeCodeRewardData : IData
{
    #region 单件

    private static ExchangeCodeRewardData instance;
    private ExchangeCodeRewardData()
    {
        InitData("Data/ExchangeCodeRewardData");
    }

    public static ExchangeCodeRewardData Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new ExchangeCodeRewardData();
            }

            return instance;
        }
    }
    #endregion

    /// <summary>
    /// 获取奖励
    /// </summary>
    public int GetRewardId(int Id)
    {
        // An absent id or column makes GetProperty return an empty string, so int.Parse throws a
        // FormatException.
        return int.Parse(GetProperty("RewardId", Id));
    }

    /// <summary>
    /// 获取奖励数量
    /// </summary>
    /// <param name="Id">标识.</param>
    public int GetRewardCount(int Id)
    {
        // Same rule as GetRewardId: a missing or non-numeric cell throws.
        return int.Parse(GetProperty("RewardCount", Id));
    }

    /// <summary>
    /// 获取描述
    /// </summary>
    public string GetNote(int Id)
    {
        return GetProperty("Note", Id);
    }

}
