/*
 * Keeps one lazily created shared instance that loads the Data/LevelRoadData table through the
 * inherited InitData and reads fields by ID through GetProperty. GetSectionIDList turns a level's
 * Content text into its list of section IDs.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelRoadData : IData {
    static LevelRoadData instance;
    LevelRoadData()
    {
        //这里如果需要初始化可以调用父类的InitData来初始化，例如
        InitData("Data/LevelRoadData");
    }
    public static LevelRoadData Instance
    {
        get {
            if (instance == null)
            {
                // Built on first access, so the table loads then rather than at startup.
                instance = new LevelRoadData();
            }
            return instance;
        }
    }

    /// <summary>
    /// 刷新数据
    /// </summary>
    public void RefreshData()
    {
        InitData("Data/LevelRoadData");
    }


    /// <summary>
    /// 根据指定ID获取对应数值 Content文本
    /// </summary>
    /// <param name="Id"></param>
    /// <returns></returns>
    public string GetContent(int Id)
    {
        return GetProperty("Content", Id);
    }

    /// <summary>
    /// 取得大路段
    /// </summary>
    /// <param name="levelID">关卡ID</param>
    /// <returns>返回由String组成的小路段ID列表</returns>
    public List<string> GetSectionIDList(int levelID)
    {
        string sectionIDListStr = GetContent(levelID);
        List<string> sectionIDList = new List<string>();
        // An empty Content gives an empty list, not the single empty entry that Split would
        // return.
        if (sectionIDListStr == string.Empty)
        {
            return sectionIDList;
        }
        // For example, "3|7|12" becomes "3", "7" and "12". The IDs stay strings and are not parsed
        // to numbers.
        string[] split = sectionIDListStr.Split('|');
        for (int i = 0; i < split.Length; i++)
            sectionIDList.Add((split[i]));

        return sectionIDList;
    }


    public string GetTypeData(int Id)
    {
        return GetProperty("Type", Id);
    }
}
