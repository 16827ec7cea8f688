/*
 * Base for the table classes: it loads a comma-separated text resource and takes row 0 as column
 * names and the first cell of each later row as that row's id. Each cell is stored in a hashtable
 * under "column_id". Subclasses call InitData from their constructors and read cells through
 * GetProperty.
 */
using UnityEngine;
using System.Collections;

public class IData
{

    protected System.Collections.Hashtable DataTable;
    private int DataRow;

    protected string[][] levelArray;

    /// <summary>
    /// 初始化数据
    /// </summary>
    protected void InitData(string fileName)
    {
        DataTable = new Hashtable();

        //读取头部数据行列数量
        TextAsset textAsset = Resources.Load(fileName, typeof(TextAsset)) as TextAsset;

        // Splitting on '\r' leaves a leading "\n" on later rows, which Trim strips from the key.
        // Files with only '\n' endings fall back to the second split.
        string[] parts = textAsset.text.Split('\r');

        if (parts.Length <= 1)
        {
            parts = textAsset.text.Split('\n');
        }

        levelArray = new string[parts.Length][];
        for (int i = 0; i < parts.Length; ++i)
        {
            levelArray[i] = parts[i].Split(',');
        }
        int row = levelArray.Length;
        int line = levelArray[0].Length;

        // Row 0 is the header. "h\r\n1\r\n2\r\n" splits into "h", "\n1", "\n2", "\n"; each blank
        // line is skipped and not counted, so DataRow ends at 2.
        DataRow = row - 1;
        for (int i = 1; i < row; i++)
        {
            if (levelArray[i][0] == "\n" || levelArray[i][0] == string.Empty)
            {
                this.DataRow--;
            }
            else
            {
                string keyStr = levelArray[i][0].Trim();
                for (int j = 1; j < line; j++)
                {
                    // Hashtable.Add throws on a repeated key, so row ids must be unique, and each
                    // data row needs at least as many cells as the header.
                    DataTable.Add(levelArray[0][j] + "_" + keyStr, levelArray[i][j]);
                }
            }
        }
    }

    #region 辅助函数

    /// <summary>
    /// 获取数据行数量
    /// </summary>
    public int GetDataRow()
    {
        return DataRow;
    }


    /// <summary>
    /// 获得数据
    /// </summary>
    protected virtual string GetProperty(string name, int id)
    {
        return GetProperty(name, id.ToString());
    }



    ///// <summary>
    ///// 获得数据
    ///// </summary>
    protected virtual string GetProperty(string name, string id)
    {
        string keyStr = name + "_" + id;

        if (DataTable.ContainsKey(keyStr))
        {
            return DataTable[keyStr].ToString();
        }

        return string.Empty;
    }

    /// <summary>
    /// Calling this through a subclass's Instance property is enough to run that subclass's
    /// constructor and load its table.
    /// </summary>
    public void JustInit()
    {
        //让中的构造函数被调用
    }

    #endregion
}
