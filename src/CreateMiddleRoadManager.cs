/*
 * Lays out a chain of pooled middle-road segments along the x axis for the current level and
 * despawns them from the front as the camera moves on. Init picks the id list, spawns the first
 * segment at the origin and then one or two more. CreateNextRoad cycles through the ids and butts
 * each new segment against the previous one. Every live segment sits in a table keyed by a running
 * index, which the check and recycle methods query. On low device quality Init returns at once and
 * fetches no pool, so no other method may be used.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using PathologicalGames;
public class CreateMiddleRoadManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the most recently awoken manager is the one other code reaches.
    /// </summary>
    public static CreateMiddleRoadManager Instance;

    SpawnPool roadPool;
    int levelId;
    /// <summary>
    /// Road ids kept as strings and parsed with int.Parse in CreateRoad.
    /// </summary>
    List<string> roadIdList = new List<string>();

    /// <summary>
    /// Position in roadIdList of the id used for the next spawn; wraps back to 0 after the last id.
    /// </summary>
    int roadIndex;
    /// <summary>
    /// Key of the newest spawned segment; it only grows, so keys stay unique even when ids repeat.
    /// </summary>
    int tableIndex;
    int roadCount;
    Hashtable roadTable = new Hashtable();
    /// <summary>
    /// Key of the oldest segment that RecycleFrontRoad will try to despawn next.
    /// </summary>
    int recycleTableIndex;

    void Awake()
    {
        Instance = this;
    }
    public void Init()
    {
        if (QualitySetting.deviceQualityLevel == DeviceQualityLevel.Low)
        {
            return;
        }
        roadTable.Clear();
        roadPool = PoolManager.Pools["RoadPool"];
        if (SingletonBase<PlayerData>.Instance.IsWuJinGameMode())
        {
            levelId = 10000;
            roadIdList = ZombieMiddleRoadData.Instance.GetRoadIdList(levelId);
            // Lists with fewer than three ids log an error and stop setup before any road is
            // spawned.
            if (roadIdList.Count < 3)
            {
                Debug.LogError("最少两段道路");
                return;
            }
        }
        else
        {
            levelId = SingletonBase<PlayerData>.Instance.GetSelectedLevel();
            roadIdList = ZombieMiddleRoadData.Instance.GetRoadIdList(levelId);
            if (roadIdList.Count < 3)
            {
                Debug.LogError("最少两段道路");
                return;
            }
        }
        roadCount = roadIdList.Count;
        roadIndex = 0;
        tableIndex = 0;
        recycleTableIndex = 0;

        //创建第一段道路
        Transform tr = CreateRoad();
        tr.position = Vector3.zero;
        // CreateNextRoad reads the entry at tableIndex - 1, so the first segment must already be
        // in the table.
        CreateNextRoad();
        if (SingletonBase<PlayerData>.Instance.GetNewPlayerState())
        {
            CreateNextRoad();
        }
    }

    public bool CheckRoadCreateById(int Id)
    {
        if (roadTable.ContainsKey(Id))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public void CreateNextRoad()
    {
        // With 4 ids, roadIndex runs 1, 2, 3, then 0, so segments repeat the list in order.
        if (roadIndex < roadCount - 1)
        {
            roadIndex++;
        }
        else
        {
            roadIndex = 0;
        }
        tableIndex++;
        Transform tr = CreateRoad();
        Road curRoad = tr.GetComponent<Road>();
        Road lastRoad = (Road)roadTable[tableIndex - 1];
        // If the previous end point has local x 10 and the new start point has local x -12,
        // interval is 22 and the new root lands 22 units right of the previous root.
        float interval = Mathf.Abs(lastRoad.EndPostion.localPosition.x) + Mathf.Abs(curRoad.StartPostion.localPosition.x);
        tr.position = lastRoad.transform.position + new Vector3(interval, 0, 0);
    }

    Transform CreateRoad()
    {
        string prefebName = MiddleRoadItemData.Instance.GetPrefableName(int.Parse(roadIdList[roadIndex]));
        Transform tr = roadPool.Spawn(prefebName);
        tr.parent = transform;
        tr.name = prefebName + "-Id:" + roadIdList[roadIndex] + "-Index:" + tableIndex;
        //配置
        Road road = tr.GetComponent<Road>();
        road.Init(tableIndex);
        // Hashtable.Add throws on a duplicate key; Init clears the table and resets tableIndex to
        // avoid that.
        roadTable.Add(tableIndex, road);
        return tr;
    }


    /// <summary>
    /// The inverse of CheckRoadCreateById: true once the key is absent, whether despawned or never
    /// created.
    /// </summary>
    public bool CheckRoadRecycleById(int Id)
    {
        if (roadTable.ContainsKey(Id))
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    public void RecycleRoadById(int Id)
    {
        if (roadTable.ContainsKey(Id))
        {
            roadPool.Despawn(((Road)roadTable[Id]).transform);
            roadTable.Remove(Id);
        }
    }

    public bool CheckFrontRoadRecycle()
    {
        if (roadTable.ContainsKey(recycleTableIndex))
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    public void RecycleFrontRoad()
    {
        if (roadTable.ContainsKey(recycleTableIndex))
        {
            Road road = (Road)roadTable[recycleTableIndex];
            Transform tr = road.transform;
            // With camera xMin 40 and segment end x 30 the gap is 10, so the segment stays; at
            // xMin 46 the gap is 16 and it is despawned.
            if (CameraFollow.Instance.xMin - road.EndPostion.position.x < 15)
            {
                return;
            }
            roadPool.Despawn(tr);
            roadTable.Remove(recycleTableIndex);
            // Advancing the key makes the next call target the following segment, keeping
            // recycling in spawn order.
            recycleTableIndex++;
        }
    }
}
