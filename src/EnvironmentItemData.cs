/*
 * Singleton lookup over Data/EnvironmentItemData that returns the ItemId, EditName and
 * PrefableName cells of a row as raw strings; RefreshData rebuilds the table from the resource.
 */
using UnityEngine;

public class EnvironmentItemData : IData
{
    #region 单件

    private static EnvironmentItemData instance;
    private EnvironmentItemData()
    {
        InitData("Data/EnvironmentItemData");
    }

    public static EnvironmentItemData Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new EnvironmentItemData();
            }

            return instance;
        }
    }
    #endregion

    public void RefreshData()
    {
        InitData("Data/EnvironmentItemData");
    }

    /// <summary>
    /// The ItemId cell is returned unparsed, and a missing id gives an empty string rather than an
    /// error.
    /// </summary>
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
