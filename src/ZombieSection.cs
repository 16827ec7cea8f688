using UnityEngine;
using System.Collections.Generic;
using PathologicalGames;
using System.Globalization;

/// <summary>
/// 关卡分段
/// </summary>
public class ZombieSection : MonoBehaviour {

    PathologicalGames.SpawnPool itemPool;
    //僵尸组控制脚本
    [HideInInspector]
    public ZombieGroup zombieGroupScr;
    //路道组控制脚本
    [HideInInspector]
    public RoadGroup roadGroupScr;
    //道具组控制脚本
    [HideInInspector]
    public PropGroup propGroupScr;
    //是否增加过里程数
    [HideInInspector]
    public bool IsAddxMin;
    //玩家是进入后回收
    [HideInInspector]
    public bool IsPlayerEnter;
    //最后一段
    [HideInInspector]
    public bool IsLastSection;
    //是否有Boss的关卡段
    [HideInInspector]
    public bool IsHasBoss;

    /// <summary>
    /// 关卡段的索引
    /// </summary>
    int tableIndex;


    public void Init(int tableIndex)
    {
        itemPool = PathologicalGames.PoolManager.Pools["ItemPool"];

        this.tableIndex = tableIndex;
        IsAddxMin = false;
        IsPlayerEnter = false;
        IsLastSection = false;
        IsHasBoss = false;
    }

    public int GetTableIndex()
    {
        return tableIndex;
    }


    /// <summary>
    /// 通过 Id 读取 关卡信息数据 并 创建
    /// </summary>
    /// <param name="Id">Identifier.</param>
    public void CreateSectionById(int Id)
    {
        List<SectionStru> strList;

        //如果缓存里有 此数据
        if (CreateSectionManager.sectionCacheTable.Contains(Id) && (List<SectionStru>)CreateSectionManager.sectionCacheTable[Id] != null 
                && ((List<SectionStru>)CreateSectionManager.sectionCacheTable[Id]).Count>0)
        {
            //判断缓存 是否 缓存了此关卡
            strList = (List<SectionStru>)CreateSectionManager.sectionCacheTable[Id];
        }
        else
        {
            //读取数据 并 解析
            string readFileContent = SectionData.Instance.GetContent(Id);

            // A section string looks like "RoadGroup:3|ZombieGroup:7", which parses to two entries
            // created in that order.
            strList = ExplainSectionContentStr(readFileContent);

            //往缓存里，存储此段落数据
            CreateSectionManager.sectionCacheTable.Add(Id, strList);
            
        }

        for (int i = 0; i < strList.Count; i++)
        {
            SectionStru tmpStru = strList[i];
            if (tmpStru.prefabName.CompareTo("ZombieGroup") == 0)
            {
                //僵尸
                CreateZombieGroupById(tmpStru.itemId);
            }
            else if (tmpStru.prefabName.CompareTo("RoadGroup") == 0)
            {
                CreateRoadGroupById(tmpStru.itemId);
            }
            else if (tmpStru.prefabName.CompareTo("PropGroup") == 0)
            {
                CreatePropGroupById(tmpStru.itemId);
            }
            else
            {
                // An unknown prefab name stops the loop, so groups listed before it stay created
                // and those after it are skipped.
                Debug.LogError("Data Error");
                return;
            }
        }

    }


    /// <summary>
    /// 解析 文本里的 关卡段数据
    /// </summary>
    /// <returns>The section content string.</returns>
    /// <param name="strContent">String content.</param>
    public static List<SectionStru> ExplainSectionContentStr(string strContent)
    {
        List<SectionStru> strList = new List<SectionStru>();

        // Every '|' piece must hold "name:number"; an empty piece or one without ':' throws, and a
        // non-integer id makes int.Parse throw.
        string[] strArr = strContent.Split('|');
        for (int i = 0; i < strArr.Length; i++)
        {
            SectionStru stru = new SectionStru();
            string[] detailStrArr = strArr[i].Split(':');

            stru.prefabName = detailStrArr[0];
            stru.itemId = int.Parse(detailStrArr[1]);

            strList.Add(stru);
        }

        return strList;
    }



    /// <summary>
    /// 创建 道具组数据 通过道具组Id
    /// </summary>
    /// <param name="Id">Identifier.</param>
    void CreatePropGroupById(int Id)
    {
        GameObject propGroupGO = new GameObject();
        propGroupGO.transform.parent = transform;
        propGroupGO.name = "PropGroup:" + Id;

        propGroupScr = propGroupGO.AddComponent<PropGroup>();
        propGroupScr.Init();
        propGroupScr.CreatePropGroupById(Id);

    }

    /// <summary>
    /// 创建 RoadGroup 数据 通过RoadGroup ID
    /// </summary>
    /// <param name="Id">Identifier.</param>
    void CreateRoadGroupById(int Id)
    {
        RoadStru roadStru;

        //如果缓存里有 此数据
        if (CreateSectionManager.roadCacheTable.Contains(Id) && (RoadStru)CreateSectionManager.roadCacheTable[Id] != null)
        {
            //判断缓存 是否 缓存了此关卡
            roadStru = (RoadStru)CreateSectionManager.roadCacheTable[Id];
        }
        else
        {
            //读取数据 并 解析
            string readFileContent = RoadGroupData.Instance.GetContent(Id);

            // The road text is one "prefabName:length" pair, e.g. "Road01:30.5" gives length 30.5;
            // the dot is read the same whatever the device's culture.
            roadStru = ExplainRoadContentStr(readFileContent);

            //往缓存里，存储此路数据
            CreateSectionManager.roadCacheTable.Add(Id, roadStru);

        }

        //创建路
        Transform tmpTransform = itemPool.Spawn(roadStru.prefabName);
        tmpTransform.parent = transform;
        tmpTransform.name = "RoadGroup-Id:" + Id + "-Length:" + roadStru.roadLength;

        // Only the last road group created is kept, so a section listing several road groups
        // recycles just that last one here.
        roadGroupScr = tmpTransform.GetComponent<RoadGroup>();     //方便回收
        roadGroupScr.Init(roadStru.roadLength);
    }

    /// <summary>
    /// 解析 关卡信息 的 路组信息
    /// </summary>
    /// <returns>The section content string.</returns>
    /// <param name="strContent">String content.</param>
    public static RoadStru ExplainRoadContentStr(string strContent)
    {
        RoadStru roadStru = new RoadStru();

        string[] strArr = strContent.Split(':');

        roadStru.prefabName = strArr[0];
        roadStru.roadLength = float.Parse(strArr[1], CultureInfo.InvariantCulture);

        return roadStru;
    }



    /// <summary>
    /// 创建僵尸组数据 通过僵尸组Id
    /// </summary>
    /// <param name="Id">Identifier.</param>
    void CreateZombieGroupById(int Id)
    {
        GameObject zombieGroupGO = new GameObject();
        zombieGroupGO.transform.parent = transform;
        zombieGroupGO.name = "ZombieGroup:" + Id;

        zombieGroupScr = zombieGroupGO.AddComponent<ZombieGroup>();
        zombieGroupScr.Init(tableIndex);
        zombieGroupScr.CreateZombieGroupById(Id);

    }




    /// <summary>
    /// 回收 道路组
    /// </summary>
    public void RecycleRoadGroup()
    {
        if (roadGroupScr != null)
        {
            // Reparenting before Despawn moves the road out of this section, so childCount below
            // can reach zero.
            roadGroupScr.transform.parent = CreateSectionManager.Instance.transform;
            itemPool.Despawn(roadGroupScr.transform);
            roadGroupScr = null;
        }


        //如果没有 孩子节点 则销毁自身结点
        if (transform.childCount == 0)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// 回收 道具组
    /// </summary>
    public void RecyclePropGroup()
    {
        if (propGroupScr != null)
        {
            //回收当前组上的所有道具 (如果有道具，因为激活了，就会当作一条路去碰撞取回收地板的路道组了)
            while (propGroupScr.transform.childCount > 0)
            {
                Transform tmpTransform = propGroupScr.transform.GetChild(0);
                // Each child is moved off the group first; without that, GetChild(0) would return
                // the same child and the loop would never end.
                tmpTransform.parent = CreateSectionManager.Instance.transform;//防止在 当前脚本对象未激活的情况下调用Despawn
                if (!tmpTransform.gameObject.activeSelf)
                {
                    // An inactive child is only moved off; the others are still despawned and the
                    // group and section recycled.
                    continue;
                }


                itemPool.Despawn(tmpTransform);
            }

            propGroupScr.transform.parent = CreateSectionManager.Instance.transform;
            Destroy(propGroupScr.gameObject);
            propGroupScr = null;
        }


        //如果没有 孩子节点 则销毁自身结点
        if (transform.childCount == 0)
        {
            //回收 地段
            CreateSectionManager.Instance.RecycleSectionById(tableIndex);

            Destroy(gameObject);
        }
    }



    /// <summary>
    /// 回收 僵尸组
    /// </summary>
    public void RecycleZombieGroup()
    {
        if (zombieGroupScr != null)
        {
            zombieGroupScr.transform.parent = CreateSectionManager.Instance.transform;
            Destroy(zombieGroupScr.gameObject);
            zombieGroupScr = null;
        }

        //如果没有 孩子节点 则销毁自身结点
        if (transform.childCount == 0)
        {
            //回收 地段
            CreateSectionManager.Instance.RecycleSectionById(tableIndex);

            Destroy(gameObject);
        }

    }


}


public class SectionStru
{
    /// <summary>
    /// 所属组
    /// </summary>
    public int itemId;

    /// <summary>
    /// 预设名
    /// </summary>
    public string prefabName;
}

public class RoadStru
{
    /// <summary>
    /// 路的名字
    /// </summary>
    public string prefabName;

    /// <summary>
    ///  路长
    /// </summary>
    public float roadLength;

}
