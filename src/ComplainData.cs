/*
 * Returns the description and content text for each complaint channel from Data/ComplainData,
 * using the enum's numeric value as the row id.
 */
using UnityEngine;

public class ComplainData : IData
{
    /// <summary>
    /// The values are the table's row ids, so Phone reads row 1 and Email row 2; GetDesc(Email)
    /// looks up "Desc_2".
    /// </summary>
    public enum ComplainType
    {
        Phone = 1,
        Email = 2,
    }

    #region 单件

    private static ComplainData instance;
    private ComplainData()
    {
        InitData("Data/ComplainData");
    }

    public static ComplainData Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new ComplainData();
            }

            return instance;
        }
    }
    #endregion

    string GetDesc(int id)
    {
        return GetProperty("Desc", id);
    }

    public string GetDesc(ComplainType type)
    {
        return GetDesc((int)type);
    }

    string GetContent(int id)
    {
        return GetProperty("Content", id);
    }

    public string GetContent(ComplainType type)
    {
        return GetContent((int)type);
    }
}
