/*
 * Parses a section's zombie waves from config text and spawns them over time. Update waits until
 * both the pre flag and the road flag are set, then moves each wave's zombies into a queue after
 * that wave's wait time. FixedUpdate spawns queued zombies one at a time, spaced by a per-group
 * delay. When the last wave is released the next section is pre-flagged, and once the queue is
 * empty the group asks CreateSectionManager to recycle it. Both steps halt while the game is
 * paused or the manager's zombie cap is reached.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// 一波僵尸的数据结构；
/// </summary>
public class ZombieWaveStru
{
    public List<ZombieItemStru> zombieDataList;
    /// <summary>
    /// Seconds after the previous wave was released, or after the group starts for wave 0.
    /// </summary>
    public float waitTime;
    public bool showParticle;
    public Vector3 particlePosition;
}

/// <summary>
/// 僵尸的数据结构；
/// </summary>
public class ZombieItemStru
{
    public string itemId;
    public string prefabName;
    public Vector3 position;
    /// <summary>
    /// Chooses the anchor that CreatePrefab adds the position to.
    /// </summary>
    public PositionType positionType;
    public Quaternion rotation;
    public Vector3 scale;
    public string otherInfo;
}

/// <summary>
/// 怪物集群,对应的每条路线上面一个怪物集群节点
/// </summary>
public class ZombieGroup : MonoBehaviour
{
	//用于创建怪物的Prefab池
	private PathologicalGames.SpawnPool itemPool;
	//是否是第一个怪物集群
	private bool preFlag = false;
    /// <summary>
    /// Set when the player reaches this section; both flags must be true before waves start.
    /// </summary>
    private bool roadFlag = false;

    public bool PreFlag { get { return preFlag; } set { preFlag = value; } }
    public bool RoadFlag
    {
        get { return roadFlag; }
        set { roadFlag = value; }
    }
	//下次创建怪物的时间
	private float nextSpawnTime = 0;
    /// <summary>
    /// The same list object as the cache entry for this id, so it is only read.
    /// </summary>
    private List<ZombieWaveStru> waveList;
	//当前创建波次
	private int waveIndex = 0;
    private int waveCount;
	//是否正式创建眶物
    private bool createFlag = false;
    //是否回收的标志
    private bool recycleFlag = false;

    //个小波怪物列表
    private List<ZombieItemStru> zombieList = new List<ZombieItemStru>();

    private int tableIndex;

    /// <summary>
    /// Earliest time for the next single spawn; 0 means spawn at once. The value carries over
    /// between waves.
    /// </summary>
    private float nextCreateTime = 0f;
    /// <summary>
    /// Gap between single spawns, read from data for this group's id.
    /// </summary>
    private float deltaTime = 0f;

    private ZombieSection zombieSection;

    /// <summary>
    /// Init the specified index.
    /// </summary>
    /// <param name="tableIndex">Index.</param>
    public void Init(int tableIndex)
    {
        itemPool = PathologicalGames.PoolManager.Pools["ItemPool"];

        this.tableIndex = tableIndex;

        preFlag = false;
        //判断路标志位完成情况
        if (SingletonBase<PlayerData>.Instance.IsWuJinGameMode())
        {
            // Endless mode sets the road flag here because ActiveRoadFlagById returns early in
            // that mode.
            roadFlag = true;
        }
        else
        {
            roadFlag = false;
        }
        //初始化波次时间
        nextSpawnTime = 0;
        //最初始化波次编号
        waveIndex = 0;
        //初始化方法执行标志位
        createFlag = false;
        //回收标志
        recycleFlag = false;
    }

    /// <summary>
    /// 根据Id创建一个怪物集群
    /// </summary>
    /// <param name="Id"></param>
    public void CreateZombieGroupById(int Id)
    {
        // Cached wave lists are reused; otherwise the text is parsed and cached.
        if (CreateSectionManager.zombieCacheTable.Contains(Id) && CreateSectionManager.zombieCacheTable[Id] != null && (CreateSectionManager.zombieCacheTable[Id] as List<ZombieWaveStru>).Count > 0)
        {
            waveList = CreateSectionManager.zombieCacheTable[Id] as List<ZombieWaveStru>;
        }
        else
        {
            string strContent = ZombieGroupData.Instance.GetContent(Id);
            waveList = ExplainZombieGroupContentStr(strContent);
            CreateSectionManager.zombieCacheTable.Add(Id, waveList);
        }
        waveCount = waveList.Count;

        deltaTime = ZombieGroupData.Instance.GetDeltaTime(Id);

        // The parent must carry a ZombieSection; it is told whether any wave holds a boss.
        zombieSection = transform.parent.GetComponent<ZombieSection>();
        zombieSection.IsHasBoss = CheckHasBoss();
    }

    private bool CheckHasBoss()
    {
        for (int i = 0; i < waveCount; i++)
        {
            for (int k = 0; k < waveList[i].zombieDataList.Count; k++)
            {
                ZombieItemStru stru = waveList[i].zombieDataList[k];
                // A prefab whose name contains Boss counts as a boss.
                if (stru.prefabName.Contains("Boss"))
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Adds the total of all waves to the manager's expected count; waves of 3 and 4 zombies add 7,
    /// which RemoveZombieFromList counts back down.
    /// </summary>
    public void AddZombieCount()
    {
        int zombieCount = 0;
        for(int i=0;i<waveCount;i++)
        {
            zombieCount += waveList[i].zombieDataList.Count;
        }
        CreateSectionManager.Instance.AddZombieCount(zombieCount);
    }

    /// <summary>
    /// 将字符串转化为 怪物生成数据列表
    /// </summary>
    /// <param name="strContent">String content.</param>
    public static List<ZombieItemStru> ExplainZombieListContentStr(string strContent)
    {
        List<ZombieItemStru> zombieSubList = new List<ZombieItemStru>();
        // Entries are split by '#' and fields by '^': [0] id, [2] position x*y*z, [3] a
        // PositionType name, [4] rotation x*y*z*w, optional [5] scale and [6] extra info; field
        // [1] is not read. Enum.Parse throws for an unknown type name.
        string[] strList = strContent.Split('#');
        for (int j = 0; j < strList.Length; j++)
        {
            string[] subStrList = strList[j].Split('^');
            ZombieItemStru stru = new ZombieItemStru();
            stru.itemId = subStrList[0];
            stru.prefabName = ZombieItemData.Instance.GetPrefableName(int.Parse(stru.itemId));
            string[] valueArray = subStrList[2].Split('*');
            Vector3 vector3Position = new Vector3(float.Parse(valueArray[0], CultureInfo.InvariantCulture), float.Parse(valueArray[1], CultureInfo.InvariantCulture), float.Parse(valueArray[2], CultureInfo.InvariantCulture));
            stru.position = vector3Position;
            stru.positionType = (PositionType)System.Enum.Parse(typeof(PositionType), subStrList[3]);
            Quaternion rotation;
            if (subStrList[4] == string.Empty || subStrList[4] == "0.0*0.0*0.0*1.0")
            {
                rotation = new Quaternion(0, 0, 0, 1);
            }
            else
            {
                string[] rotationvalueArray = subStrList[4].Split('*');
                rotation = new Quaternion(float.Parse(rotationvalueArray[0], CultureInfo.InvariantCulture), float.Parse(rotationvalueArray[1], CultureInfo.InvariantCulture), float.Parse(rotationvalueArray[2], CultureInfo.InvariantCulture), float.Parse(rotationvalueArray[3], CultureInfo.InvariantCulture));
            }
            stru.rotation = rotation;
            if (subStrList.Length >= 6)
            {
                Vector3 scale;
                if (subStrList[5] == string.Empty || subStrList[5] == "1.0*1.0*1.0")
                {
                    scale = Vector3.one;
                }
                else
                {
                    string[] scalevalueArray = subStrList[5].Split('*');
                    scale = new Vector3(float.Parse(scalevalueArray[0], CultureInfo.InvariantCulture), float.Parse(scalevalueArray[1], CultureInfo.InvariantCulture), float.Parse(scalevalueArray[2], CultureInfo.InvariantCulture));
                }
                stru.scale = scale;
            }
            else
            {
                stru.scale = new Vector3(1, 1, 1);
            }
            //判断当前的 数据中是否包含 otherInfo信息
            if (subStrList.Length >= 7)
            {
                stru.otherInfo = subStrList[6];
            }
            zombieSubList.Add(stru);
        }
        return zombieSubList;
    }

    /// <summary>
    /// 将字符串转化为 怪物WaveList
    /// </summary>
    /// <param name="strContent">String content.</param>
    public static List<ZombieWaveStru> ExplainZombieGroupContentStr(string strContent)
    {
        List<ZombieWaveStru> waveList = new List<ZombieWaveStru>();
        // Waves are split by '|' and fields by ':': [0] wait time, [1] zombie list, and optionally
        // [2] a bool and [3] the particle offset x*y*z. Since ':' splits the whole wave, the
        // zombie list cannot contain ':'.
        string[] strList = strContent.Split('|');
        for (int i = 0; i < strList.Length; i++)
        {
            string[] subStrList = strList[i].Split(':');
            ZombieWaveStru stru = new ZombieWaveStru();
            stru.waitTime = float.Parse(subStrList[0], CultureInfo.InvariantCulture);
            stru.zombieDataList = ExplainZombieListContentStr(subStrList[1]);
            if (subStrList.Length > 2)
            {
                stru.showParticle = bool.Parse(subStrList[2]);
                string[] valueArray = subStrList[3].Split('*');
                stru.particlePosition = new Vector3(float.Parse(valueArray[0], CultureInfo.InvariantCulture), float.Parse(valueArray[1], CultureInfo.InvariantCulture), float.Parse(valueArray[2], CultureInfo.InvariantCulture));
            }
            else
            {
                stru.showParticle = false;
                stru.particlePosition = Vector3.zero;
            }
            waveList.Add(stru);
        }
        return waveList;
    }

    void Update()
    {
        //判断当前条件
        if (!preFlag || !roadFlag)
        {//判断如果还没有被触发进入这个区域则直接不继续执行了
            return;
        }
        //判断是否已经执行完整队列的回收
        if (recycleFlag)
        {
            return;
        }

        if (CreateSectionManager.Instance.maxZombieCountFlag)
            return;

        //判断当前游戏是否处于 暂停状态
        if (GameData.Instance.IsPause)
        {
            // While paused, the deadline moves forward by each frame's delta time, so the
            // remaining wait is kept; 0 means no wave has been scheduled yet.
            if (nextSpawnTime != 0)
            {//根据其时间，顺延当前的波次时间
                nextSpawnTime = nextSpawnTime + Time.deltaTime;
            }
            return;
        }
        // Reached on the frame after the last wave was released. The next section is pre-flagged,
        // and built first if needed, and this group stops scheduling.
        if (waveIndex >= waveCount)
        {
            //最后一波怪出了以后 开始激活下一条路线
            CreateSectionManager.Instance.ActivePreFlagById(tableIndex + 1);
            recycleFlag = true;
            return;
        }
        //判断如果是还没创建过那么开始创建
        if (nextSpawnTime == 0)
        {
            // The first pass enables FixedUpdate spawning and schedules wave 0; a nextSpawnTime of
            // 0 serves as the not-started mark.
            createFlag = true;
            nextSpawnTime = Time.time + waveList[waveIndex].waitTime;
        }

        // Releases the due wave into the spawn queue and schedules the next one from now; waits of
        // 2 and 5 release the waves about 2 and 7 seconds after the start.
        if (nextSpawnTime < Time.time)
        {
            zombieList.AddRange(waveList[waveIndex].zombieDataList);
            if (waveList[waveIndex].showParticle)
            {
                SceneParticleController.Instance.PlayParticle("FX_guaiwuchuchang01", this.transform.parent.position + waveList[waveIndex].particlePosition, 1f, null);
            }
            
            //主动计数减一
            waveIndex++;
            // No deadline is set after the last wave; the completion check above runs on the next
            // frame.
            if (waveIndex >= waveCount)
            {
                return;
            }
            //下次时间戳
            nextSpawnTime = Time.time + waveList[waveIndex].waitTime;
        }
    }
    /// <summary>
    /// 具体执行生成操作
    /// </summary>
    void FixedUpdate()
    {
        //判断当前条件
        if (!createFlag)
        {//判断如果还没有被触发进入这个区域则直接不继续执行了
            return;
        }

        // While the manager holds back spawning, only the last section keeps spawning.
        if (CreateSectionManager.Instance.stopCreateZombie && !zombieSection.IsLastSection)
        {
            return;
        }
            

        if (CreateSectionManager.Instance.maxZombieCountFlag)
            return;

        //判断当前游戏是否处于 暂停状态
        if (GameData.Instance.IsPause)
        {
            return;
        }

        if (zombieList.Count > 0)
        {
            // One queued zombie per pass, at least deltaTime apart; with 0.5 and three queued they
            // spawn at about t, t+0.5 and t+1.0, each on the next fixed step.
            if (nextCreateTime == 0 || nextCreateTime < Time.time)
            {
                ZombieItemStru itemStru = zombieList[0];
                CreatePrefab(itemStru);
                zombieList.RemoveAt(0);
                nextCreateTime = Time.time + deltaTime;
            }
        }
        else
        {
            // Recycling is requested only after the last wave was released and the queue is
            // drained.
            if (recycleFlag)
            {
                CreateSectionManager.Instance.RecycleZombieGroupById(tableIndex);
            }
        }
    }

    private void CreatePrefab(ZombieItemStru itemStru)
    {
        Transform element = itemPool.Spawn(itemStru.prefabName);
        // The offset is added to the player, the camera or the parent section position;
        // RoadPosition with the section at (100, 0, 0) and offset (5, 1, 0) gives (105, 1, 0).
        switch (itemStru.positionType)
        {
            case PositionType.PlayerPosition:
                element.position = PlayerController.Instance.transform.position + itemStru.position;
                break;
            case PositionType.CameraPosition:
                element.position = CameraFollow.Instance.transform.position + itemStru.position;
                break;
            case PositionType.RoadPosition:
                element.position = transform.parent.position + itemStru.position;
                break;
        }
        element.localRotation = itemStru.rotation;
        element.localScale = itemStru.scale;

        //先调用每个对象自己的初始化方法
        element.GetComponent<ZombieObs>().Init();
        //增加对于 otherInfo的数据传递
        ItemOtherInfo.Instance.SetOtherInfoOfTrans(element, itemStru.otherInfo);
        //再调用每个对象统一的 SetData 方法
        element.GetComponent<ZombieObs>().SetData(int.Parse(itemStru.itemId));
        element.GetComponent<ZombieObs>().SetZombieLayer(0);

        // Registering applies bullet time and the zombie cap to the new zombie.
        CreateSectionManager.Instance.AddZombieToList(element);
    }
}
