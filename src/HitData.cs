/*
 * Maps a combo count to the sprite name of the HitData row whose Count equals it exactly. Counts
 * are cached in limitCount on first use, and RefreshData drops the cache so it is rebuilt from the
 * reloaded rows.
 */
using UnityEngine;

public class HitData : IData
{
    private int[] limitCount;       //一段一段的数据

    #region 单件

    private static HitData instance;
    private HitData()
    {
        InitData("Data/HitData");
    }

    public static HitData Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new HitData();
            }

            return instance;
        }
    }
    #endregion
    ///// <summary>
    ///// 刷新数据
    ///// </summary>
    public void RefreshData()
    {
        InitData("Data/HitData");
        limitCount = null;
    }

    /// <summary>
    /// 获取特效图名
    /// </summary>
    public string GetUseSpriteName(int Id)
    {
        return GetProperty("UseSpriteName", Id);
    }

    /// <summary>
    /// 获取连击数
    /// </summary>
    public int GetCount(int Id)
    {
        return int.Parse(GetProperty("Count", Id));
    }

    /// <summary>
    /// 获取精灵图名
    /// </summary>
    public string GetSprite(int count)
    {
        if (limitCount == null)   InitCount();
        // With Count values 10, 20 and 30, GetSprite(20) returns row 2's sprite, while 5 and 25
        // both return empty.
        if (count < limitCount[1]) return string.Empty;

        for (int i = 1; i < limitCount.Length; i++)
        {
            if (count == limitCount[i])
            {
                string sprite = GetUseSpriteName(i);
                return sprite;
            }
        }
        return string.Empty;
    }

    private void InitCount()
    {
        int row = GetDataRow();

        // Index 0 stays unused so that index i matches row id i. This needs ids to run from 1 to
        // DataRow and at least one row, since limitCount[1] is read.
        limitCount = new int[row + 1];

        for (int i = 1; i <= row; i++)
        {
            limitCount[i] = GetCount(i);
        }
    }
}
