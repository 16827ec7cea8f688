/*
 * Keeps one lazily created instance that loads Data/MiddleRoadItemData through the inherited
 * InitData on first access. It returns ItemId, EditName and PrefableName for an ID as raw strings
 * from GetProperty.
 */
using UnityEngine;

public class MiddleRoadItemData : IData
{
    static MiddleRoadItemData instance;
    MiddleRoadItemData()
    {
        //这里如果需要初始化可以调用父类的InitData来初始化，例如
        InitData("Data/MiddleRoadItemData");
    }
    public static MiddleRoadItemData Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new MiddleRoadItemData();
            }
            return instance;
        }
    }

    /// <summary>
    /// 刷新数据
    /// </summary>
    public void RefreshData()
    {
        // Repeats the constructor's load, so the table can be reloaded once the singleton already
        // exists.
        InitData("Data/MiddleRoadItemData");
    }

    public string GetItemId(int Id)
    {
        return GetProperty("ItemId", Id);
    }
    public string GetEditName(int Id)
    {
        return GetProperty("EditName", Id);
    }
    public string GetPrefableName(int Id)
    {
        return GetProperty("PrefableName", Id);
    }

}
