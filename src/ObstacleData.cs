using UnityEngine;
using System.Globalization;
/// <summary>
/// 障碍类
/// </summary>
public class ObstacleData : IData {
    static ObstacleData instance;
    ObstacleData()
    {
        //这里如果需要初始化可以调用父类的InitData来初始化，例如
        InitData("Data/ObstacleData");
    }
    public static ObstacleData Instance
    {
        get
        {
            // Loaded once. This class has no RefreshData, so values stay as first read.
            if (instance == null)
            {
                instance = new ObstacleData();
            }
            return instance;
        }
    }


    /// <summary>
    /// 根据指定ID获取对应数值 Damage文本
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public float GetDamage(int id)
    {
        string Damage = GetProperty("Damage", id);
        // The file's decimals use a dot whatever the device's culture.
        return float.Parse(Damage, CultureInfo.InvariantCulture);
    }
}
