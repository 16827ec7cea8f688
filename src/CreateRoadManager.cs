/*
 * Builds the main road as a chain of pooled segments laid end to end along x and removes them
 * oldest first. Init chooses the level's road id list, clears the segment table, spawns segment 0
 * at the origin and one more, or two for a new player. Each CreateNextRoad call takes the next id,
 * wrapping at the end of the list, and places the segment against its predecessor. Segments live
 * in a table keyed by spawn index until a recycle method despawns them back to the pool. Unlike
 * the middle-road manager, it runs on every quality level and resolves prefab names through the
 * environment item data.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using PathologicalGames;
public class CreateRoadManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake; the last manager to wake replaces any earlier one.
    /// </summary>
    public static CreateRoadManager Instance;

    SpawnPool roadPool;
    int levelId;
    List<string> roadIdList = new List<string>();

    /// <summary>
    /// Index into roadIdList for the next spawn; reset to 0 when it passes the last id.
    /// </summary>
    int roadIndex;
    /// <summary>
    /// Spawn counter used as the table key; never wraps, so each segment gets its own key.
    /// </summary>
    int tableIndex;
    int roadCount;
    Hashtable roadTable = new Hashtable();
    /// <summary>
    /// Key of the front segment, the next one RecycleFrontRoad considers.
    /// </summary>
    int recycleTableIndex;

    void Awake()
    {
        Instance = this;
    }
    public void Init()
    {
        roadTable.Clear();
        roadPool = PoolManager.Pools["RoadPool"];
        // In this mode the ids come from fixed level 10000; otherwise from the player's selected
        // level.
        if (SingletonBase<PlayerData>.Instance.IsWuJinGameMode())
        {
            levelId = 10000;
            roadIdList = ZombieRoadData.Instance.GetRoadIdList(levelId);
            if (roadIdList.Count < 3)
            {
                Debug.LogError("最少两段道路");
                return;
            }
        }
        else
        {
            levelId = SingletonBase<PlayerData>.Instance.GetSelectedLevel();
            roadIdList = ZombieRoadData.Instance.GetRoadIdList(levelId);
            if (roadIdList.Count < 3)
            {
                Debug.LogError("最少两段道路");
                return;
            }
        }
        // Counters are reset only after the id list passes the length check.
        roadCount = roadIdList.Count;
        roadIndex = 0;
        tableIndex = 0;
        recycleTableIndex = 0;

        //创建第一段道路
        Transform tr = CreateRoad();
        tr.position = Vector3.zero;
        // The new segment is positioned relative to table entry tableIndex - 1, so segment 0 must
        // be spawned first.
        CreateNextRoad();
        if(SingletonBase<PlayerData>.Instance.GetNewPlayerState())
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
        // For a list of 3 ids the sequence of roadIndex values is 0, 1, 2, 0, 1, ...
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
        // Example: previous end local x 8 and new start local x -8 give interval 16, so the new
        // root is placed 16 units right of the previous root.
        float interval = Mathf.Abs(lastRoad.EndPostion.localPosition.x) + Mathf.Abs(curRoad.StartPostion.localPosition.x);
        tr.position = lastRoad.transform.position + new Vector3(interval, 0, 0);
    }

    Transform CreateRoad()
    {
        string prefebName = EnvironmentItemData.Instance.GetPrefableName(int.Parse(roadIdList[roadIndex]));
        Transform tr = roadPool.Spawn(prefebName);
        tr.parent = transform;
        // The name carries the id and table key, which shows each segment's identity in the
        // hierarchy.
        tr.name = prefebName + "-Id:" + roadIdList[roadIndex] + "-Index:" + tableIndex;
        //配置
        Road road = tr.GetComponent<Road>();
        road.Init(tableIndex);
        // Registers the segment so lookups, placement of the next segment and recycling can find
        // it by key.
        roadTable.Add(tableIndex, road);
        return tr;
    }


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
            // Despawns by key without moving recycleTableIndex.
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
            // Keeps the segment until the camera's left edge is at least 15 units past its end
            // point.
            if (CameraFollow.Instance.xMin - road.EndPostion.position.x < 15)
            {
                return;
            }
            roadPool.Despawn(tr);
            roadTable.Remove(recycleTableIndex);
            // Only advanced after a successful despawn, so a waiting segment is retried on the
            // next call.
            recycleTableIndex++;
        }
    }
}
