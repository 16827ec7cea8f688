/*
 * Spawns a section's props from pooled prefabs, using placement data parsed from config text.
 * CreatePropGroupById takes the prop list for an id from the shared cache, or parses and caches
 * it, then places each item under this object. Init must run first so that the item pool is set.
 */
using UnityEngine;
using System.Collections.Generic;
using PathologicalGames;
using System.Globalization;
public class PropGroup : MonoBehaviour
{
    private SpawnPool itemPool;
    private List<PropItemStru> propList;
    private bool createFlag = false;
    public void Init()
    {
        itemPool = PoolManager.Pools["ItemPool"];
        createFlag = false;
    }

    /// <summary>                                   // 解析Prop配置文件：
    /// 把道具（一个格子）数据字符串解析成道具数据列表;    // 因为可能一个格子有多个道具
    /// </summary>
    /// <param name="strContent">道具（一个格子）数据字符串</param>
    /// <returns></returns>
    static public List<PropItemStru> ExplainPropListContentStr(string strContent)
    {
        List<PropItemStru> tempList = new List<PropItemStru>();
        // Items are split by '|' and fields by '^': [0] id, [2] position x*y*z, [3] rotation
        // x*y*z*w, optional [4] scale and [5] extra info; field [1] is not read. For example,
        // 7^-^1.0*0.0*2.5^ gives id 7 at (1, 0, 2.5) with identity rotation and unit scale. Fewer
        // than four fields throws.
        string[] itemArr = strContent.Split('|');
        for (int i = 0; i < itemArr.Length; i++)
        {
            string[] partArr = itemArr[i].Split('^');
            PropItemStru itemStru = new PropItemStru();
            itemStru.itemId = partArr[0];
            itemStru.prefabName = PropItemData.Instance.GetPrefableName(int.Parse(itemStru.itemId));
            string[] positionArr = partArr[2].Split('*');
            // Invariant culture makes '.' the decimal sign whatever the device locale.
            Vector3 position = new Vector3(float.Parse(positionArr[0], CultureInfo.InvariantCulture), float.Parse(positionArr[1], CultureInfo.InvariantCulture), float.Parse(positionArr[2], CultureInfo.InvariantCulture));
            itemStru.position = position;
            Quaternion rotation;
            // An empty field or the literal identity text skips parsing.
            if (partArr[3] == string.Empty || partArr[3] == "0.0*0.0*0.0*1.0")
            {
                rotation = new Quaternion(0f, 0f, 0f, 1f);
            }
            else
            {
                string[] rotationArr = partArr[3].Split('*');
                rotation = new Quaternion(float.Parse(rotationArr[0], CultureInfo.InvariantCulture), float.Parse(rotationArr[1], CultureInfo.InvariantCulture), float.Parse(rotationArr[2], CultureInfo.InvariantCulture), float.Parse(rotationArr[3], CultureInfo.InvariantCulture));
            }
            itemStru.rotation = rotation;
            if (partArr.Length >= 5)
            {
                Vector3 scale;
                if (partArr[4] == string.Empty || partArr[4] == "1.0*1.0*1.0")
                {
                    scale = Vector3.one;
                }
                else
                {
                    string[] scaleArr = partArr[4].Split('*');
                    scale = new Vector3(float.Parse(scaleArr[0], CultureInfo.InvariantCulture), float.Parse(scaleArr[1], CultureInfo.InvariantCulture), float.Parse(scaleArr[2], CultureInfo.InvariantCulture));
                }
                itemStru.scale = scale;
            }
            else
            {
                itemStru.scale = new Vector3(1f, 1f, 1f);
            }

            if (partArr.Length >= 6)
            {
                itemStru.otherInfo=partArr[5];
            }

            tempList.Add(itemStru);
        }
        return tempList;
    }

    public void CreatePropGroupById(int Id)
    {
        // A cached non-empty list is reused as is, so every group with this id shares one list,
        // which is only read here.
        if (CreateSectionManager.propCacheTable.Contains(Id) && (List<PropItemStru>)CreateSectionManager.propCacheTable[Id] != null && ((List<PropItemStru>)CreateSectionManager.propCacheTable[Id]).Count > 0)
        {
            propList = ((List<PropItemStru>)CreateSectionManager.propCacheTable[Id]);
        }
        else
        {
            string PropContent = PropGroupData.Instance.GetContent(Id);
            propList = ExplainPropListContentStr(PropContent);
            CreateSectionManager.propCacheTable.Add(Id, propList);
        }
        for (int i = 0; i < propList.Count; i++)
        {
            CreatePrefab(propList[i]);
        }
    }

    /// <summary>
    /// Values are set as local, so they are relative to this group. The item's Init runs before its
    /// extra info is applied and before SetData receives the parsed id.
    /// </summary>
    void CreatePrefab(PropItemStru itemStru)
    {
        Transform tempGameObject = itemPool.Spawn(itemStru.prefabName);
        tempGameObject.parent = transform;
        tempGameObject.localPosition = itemStru.position;
        tempGameObject.localRotation = itemStru.rotation;
        tempGameObject.localScale = itemStru.scale;
        tempGameObject.GetComponent<ItemBase>().Init();
        ItemOtherInfo.Instance.SetOtherInfoOfTrans(tempGameObject, itemStru.otherInfo);
        tempGameObject.GetComponent<ItemBase>().SetData(int.Parse(itemStru.itemId));
    }
}

/// <summary>
/// 道具的数据结构：位置、旋转、缩放等；
/// </summary>
public class PropItemStru
{
    public string itemId;
    public string prefabName;
    public Vector3 position;
    public Quaternion rotation;
    public Vector3 scale;
    public string otherInfo;
}
