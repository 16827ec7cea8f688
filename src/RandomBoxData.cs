/*
 * A singleton over the RandomBoxData table with one text column and a set of integer columns read
 * through a shared parser. There is no RefreshData here, so the constructor's InitData call is the
 * only one this class makes.
 */
using UnityEngine;

public class RandomBoxData : IData
{
    private static RandomBoxData instance;

    private RandomBoxData()
    {
        InitData("Data/RandomBoxData");
    }

    public static RandomBoxData Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new RandomBoxData();
            }
            return instance;
        }
    }

    public string GetDesc(int Id)
    {
        return GetProperty("Desc", Id);
    }

    /// <summary>
    /// int.Parse throws on empty or non-integer text, so a value such as "1.5" in any of these
    /// columns raises an exception instead of being rounded.
    /// </summary>
    private int GetInt(string field, int Id)
    {
        string content = GetProperty(field, Id);
        return int.Parse(content);
    }

    public int GetHurtReduce(int Id)
    {
        return GetInt("HurtReduce", Id);
    }

    public int GetSliverToCoin(int Id)
    {
        return GetInt("SliverToCoin", Id);
    }

    public int GetMagnetDelay(int Id)
    {
        return GetInt("MagnetDelay", Id);
    }

    public int GetAddHP(int Id)
    {
        return GetInt("AddHP", Id);
    }

    public int GetUseShield(int Id)
    {
        return GetInt("UseShield", Id);
    }

    public int GetUseMagnet(int Id)
    {
        return GetInt("UseMagnet", Id);
    }

    public int GetBloodAdd(int Id)
    {
        return GetInt("BloodAdd", Id);
    }

    public int GetScoreAdd(int Id)
    {
        return GetInt("ScoreAdd", Id);
    }

    public int GetMultiCoin(int Id)
    {
        return GetInt("MultiCoin", Id);
    }
}
