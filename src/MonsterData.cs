using UnityEngine;
using System;

/// <summary>
/// 怪物数据库
/// </summary>
public class MonsterData : IData {
    /// <summary>
    /// Single instance, built on first Instance access, loaded from "Data/MonsterData".
    /// </summary>
    static MonsterData instance;
    MonsterData()
    {
        //这里如果需要初始化可以调用父类的InitData来初始化，例如
        InitData("Data/MonsterData");
    }
    public static MonsterData Instance
    {
        get {
            if (instance == null)
            {
                instance = new MonsterData();
            }
            return instance;
        }
    }

    /// <summary>
    /// 刷新数据
    /// </summary>
    public void RefreshData()
    {
        // Reloads into the same instance rather than replacing it.
        InitData("Data/MonsterData");
    }


    /// <summary>
    /// 根据指定ID获取对应数值 Name文本
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public string GetMonsterName(int id)
    {
        return GetProperty("Name", id);
    }

    /// <summary>
    /// 根据ID获取对应数值 Hp文本
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public int GetHp(int id)
    {
        // Int32.Parse throws FormatException on text such as "" or "12.5" and OverflowException
        // beyond Int32 range, so this column must hold a whole number.
        string Hp = GetProperty("Hp", id);
        return Int32.Parse(Hp);
    }
    /// <summary>
    /// 根据ID获取对应数值 Hurt文本
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public int GetHurt(int id)
    {
        // Same whole-number rule as Hp.
        string Hurt = GetProperty("Hurt", id);
        return Int32.Parse(Hurt);
    }
    /// <summary>
    /// 根据ID获取对应数值 CutterHurt文本
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public int GetCutterHurt(int id)
    {
        // Same whole-number rule as Hp.
        string CutterHurt = GetProperty("CutterHurt", id);
        return Int32.Parse(CutterHurt);
    }
    /// <summary>
    /// 根据ID获取对应数值 AddMp文本
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public int GetAddMp(int id)
    {
        // Same whole-number rule as Hp.
        string AddMp = GetProperty("AddMp", id);
        return Int32.Parse(AddMp);
    }
}
