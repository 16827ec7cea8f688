using UnityEngine;

/// <summary>
/// Effect names for attacks and shields from "Data/ParticleData". Getters return raw column text
/// without parsing.
/// </summary>
public class ParticleData : IData {
    static ParticleData instance;
    ParticleData()
    {
        //这里如果需要初始化可以调用父类的InitData来初始化，例如
        InitData("Data/ParticleData");
    }
    public static ParticleData Instance
    {
        get
        {
            // Loaded once on first access. With no RefreshData here, file changes are not picked
            // up.
            if (instance == null)
            {
                instance = new ParticleData();
            }
            return instance;
        }
    }
    

    /// <summary>
    /// 根据指定ID获取对应数值 Attack1文本
    /// </summary>
    /// <param name="Id"></param>
    /// <returns></returns>
    public string GetAttack1(int Id)
    {
        // Attack1 to Attack3 are separate columns, each looked up by the same row ID.
        return GetProperty("Attack1", Id);
    }
    /// <summary>
    /// 根据指定ID获取对应数值 Attack2文本
    /// </summary>
    /// <param name="Id"></param>
    /// <returns></returns>
    public string GetAttack2(int Id)
    {
        return GetProperty("Attack2", Id);
    }
    /// <summary>
    /// 根据指定ID获取对应数值 Attack3文本
    /// </summary>
    /// <param name="Id"></param>
    /// <returns></returns>
    public string GetAttack3(int Id)
    {
        return GetProperty("Attack3", Id);
    }
    /// <summary>
    /// 根据指定ID获取对应数值 Shield文本
    /// </summary>
    /// <param name="Id"></param>
    /// <returns></returns>
    public string GetShield(int Id)
    {
        return GetProperty("Shield", Id);
    }
}
