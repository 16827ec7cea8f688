/*
 * Builds a level as a chain of sections from a list of section ids, keeps the live sections in a
 * table keyed by a running index, and tracks every spawned zombie. Init picks the id list, places
 * the first section at the origin, flags it and builds the second one. After that, each
 * ActivePreFlagById call for an index not yet in the table builds one more section at the previous
 * section's road end. The table index keeps counting up, while the list index wraps to 0 in
 * endless mode and stops at the last id otherwise. A shared counter and the live zombie list
 * decide when the arrow appears and when the camera's right limit grows by the next queued road
 * length.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CreateSectionManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake so other scripts, and Init's own call to CameraAddMax, reach this manager.
    /// </summary>
    public static CreateSectionManager Instance;
    public int testLevel = 0;            // 测试模式下的关卡Id；为0时使用testSectionIdArr；
    public string[] testSectionIdArr;    // 测试模式下的sectionId；
    private int levelId;                    // 关卡的Id；
    
    public bool IsTestMode = false;
    
    private List<string> sectionIdList = new List<string>(); //关卡由多个部分组成（section)
    private int sectionCount;
    private int sectionIndex;   // sectionList中的顺序;
    private int tableIndex;     // table中的顺序;
    /// <summary>
    /// Maps the running table index (a boxed int) to its ZombieSection. CreateSection adds entries
    /// and RecycleSectionById removes them, so a recycled or not yet built index is missing here.
    /// </summary>
    private Hashtable zombieSectionTable = new Hashtable();
    private List<Transform> zombieList = new List<Transform>();     // 场景中存在的僵尸或道具
    /// <summary>
    /// Counts zombies still expected. It goes up by a group's whole wave total when that group's
    /// road flag is set and down once per removed zombie. The arrow can only show when it is back
    /// at zero.
    /// </summary>
    private int zombieCount = 0;                    // 游戏中存在的僵尸数量；

    /// <summary>
    /// Set when the next section is pre-flagged while its road flag is still off, and cleared when
    /// that road flag is set; RemoveZombieFromList needs it before showing the arrow.
    /// </summary>
    private bool showArrowFlag = false;

    /// <summary>
    /// Consumed front first by CameraAddMax and filled by RoadGroup.Init outside endless mode.
    /// </summary>
    public List<float> roadLengthList = new List<float>(); // 因为在CreateSection中创建后就会马上让摄像机Mask0显示，这时道路还没有初始化好

    /// <summary>
    /// Live-list size at which maxZombieCountFlag turns on. For example, the 20th registered zombie
    /// sets the flag and the first removal that leaves 19 clears it; ZombieGroup skips its wave and
    /// spawn steps while the flag is on.
    /// </summary>
    private int maxZombieCount = 20;
    [HideInInspector]
    public bool maxZombieCountFlag = false;     // 是否达到了僵尸数量上限

    [HideInInspector]
    public bool stopCreateZombie = false;   // 是否停止创建僵尸：boss战时，等待boss出现后，在boss出现前停止创建僵尸，因为如果在boss出现前靠近玩家，小僵尸会起飞，让boss战显得非常奇怪。

    void Awake()
    {
        Instance = this;
    }

    public void Init()
    {
        // Resets per-run state; the static cache tables at the end are not cleared, so parsed data
        // stays available across runs.
        zombieSectionTable.Clear();
        zombieList.Clear();
        zombieCount = 0;
        showArrowFlag = false;
        roadLengthList.Clear();
        maxZombieCount = 20;
        maxZombieCountFlag = false;
        stopCreateZombie = false;
        if (IsTestMode)
        {
            if (testLevel != 0)
            {
                levelId = testLevel;
                sectionIdList = LevelRoadData.Instance.GetSectionIDList(levelId);
            }
            else if (testSectionIdArr != null && testSectionIdArr.Length > 0)
            {
                sectionIdList.Clear();
                // Repeats the test ids 100 times, for example 3 ids give 300 entries, so a test
                // run can pass through that many sections before it reaches the last one.
                for (int w = 0; w < 100; w++)
                {
                    for (int i = 0; i < testSectionIdArr.Length; i++)
                    {
                        sectionIdList.Add(testSectionIdArr[i]);
                    }
                }
            }
        }
        else
        {
            if (PlayerData.Instance.IsWuJinGameMode())
            {
                // In the shown code, endless mode reads the section list stored under level id
                // 10000.
                levelId = 10000;
                sectionIdList = LevelRoadData.Instance.GetSectionIDList(levelId);
                if (sectionIdList.Count < 1)
                {
                    Debug.LogError("No SectionId Exist");
                }
            }
            else
            {
                levelId = PlayerData.Instance.GetSelectedLevel();
                sectionIdList = LevelRoadData.Instance.GetSectionIDList(levelId);
                if (sectionIdList.Count < 1)
                {
                    Debug.LogError("No SectionId Exist");
                }
            }
        }
        // Both indices restart at 0: sectionIndex points into sectionIdList, and tableIndex is the
        // table key of the section being built.
        sectionCount = sectionIdList.Count;
        sectionIndex = 0;
        tableIndex = 0;

        // 游戏刚开始时，做一些初始化工作；
        Transform firstSection = CreateSection();   // 第一块;
        firstSection.position = new Vector3(0f, 0f, 0f);
        // Index 0 gets both flags at once, so its zombie group can start as soon as the level
        // begins.
        ActivePreFlagById(tableIndex);              // 激活第start块
        ActiveRoadFlagById(tableIndex);             // 激活第start块

        // The second section is built ahead of time, so its start sits at the end of the first
        // road.
        CreateNextSection();                        // 创建第next块
        // Opens the camera's right limit by the first queued road length.
        Instance.CameraAddMax();
    }

    // 创建下一个Section；
    public void CreateNextSection()
    {
        // 战役模式
        if (sectionIndex < sectionCount - 1)
        {
            sectionIndex++;
        }
        // 无尽模式循环
        else if (PlayerData.Instance.IsWuJinGameMode())
        {
            // Endless mode wraps to the first id; with 4 ids the list index runs 0,1,2,3,0,1 while
            // the table index keeps growing.
            sectionIndex = 0;
        }
        // 不能创建新的Section
        else
        {
            // In campaign mode nothing is built after the last id, so tableIndex stays on the last
            // section.
            return;
        }
        tableIndex++;
        Transform sectionTran = CreateSection();
        // The new section is offset from the previous one (key tableIndex - 1) by the local end
        // point of that section's road group, so sections join end to start. The previous entry
        // must still be in the table.
        ZombieSection lastSection = (ZombieSection)zombieSectionTable[tableIndex - 1];
        sectionTran.position = (lastSection.transform.position + lastSection.roadGroupScr.EndPostion.localPosition);
    }

    /// <summary>
    /// Recycles the road and prop parts of one section; unknown ids are ignored.
    /// </summary>
    public void RecycleRoadGroupById(int Id)
    {
        if (zombieSectionTable.ContainsKey(Id))
        {
            ((ZombieSection)zombieSectionTable[Id]).RecycleRoadGroup();
            ((ZombieSection)zombieSectionTable[Id]).RecyclePropGroup();
        }
    }
    public void RecycleZombieGroupById(int Id)
    {
        if (zombieSectionTable.ContainsKey(Id))
        {
            ((ZombieSection)zombieSectionTable[Id]).RecycleZombieGroup();
        }
    }
    public bool CheckSectionCreateById(int Id)
    {
        if (zombieSectionTable.ContainsKey(Id))
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Returns false only while the section exists and still holds its road group; a missing id
    /// counts as recycled.
    /// </summary>
    public bool CheckSectionRecycleById(int Id)
    {
        if (zombieSectionTable.ContainsKey(Id) && ((ZombieSection)zombieSectionTable[Id]).roadGroupScr != null)
        {
            return false;
        }
        return true;
    }
    // Section被回收时调用
    public void RecycleSectionById(int Id)
    {
        if (zombieSectionTable.ContainsKey(Id))
        {
            zombieSectionTable.Remove(Id);
        }
    }

    /// <summary>
    /// Builds a section object under this manager from sectionIdList[sectionIndex] and stores it
    /// under tableIndex, so callers set both indices first. int.Parse throws for an id that is not
    /// a number.
    /// </summary>
    Transform CreateSection()
    {
        GameObject SectionObj = new GameObject();
        SectionObj.transform.parent = this.transform;
        SectionObj.name = "Section:" + sectionIdList[sectionIndex];
        ZombieSection zombieSectionScr = SectionObj.AddComponent<ZombieSection>();
        zombieSectionScr.Init(tableIndex);
        zombieSectionScr.CreateSectionById(int.Parse(sectionIdList[sectionIndex]));
        zombieSectionTable[tableIndex] = zombieSectionScr;
        // The last-section mark only matters outside endless mode: it enables the banner in
        // ShowBossComingById and keeps spawning going while stopCreateZombie is on.
        if (PlayerData.Instance.IsWuJinGameMode())
        {
            zombieSectionScr.IsLastSection = false;
        }
        else if (sectionIndex == sectionCount - 1)
        {
            zombieSectionScr.IsLastSection = true;
        }
        else
        {
            zombieSectionScr.IsLastSection = false;
        }
        return SectionObj.transform;
    }

    public void ActivePreFlagById(int Id)
    {
        ZombieSection currentSection;
        if (zombieSectionTable.ContainsKey(Id))
        {
            currentSection = (ZombieSection)zombieSectionTable[Id];
        }
        else
        {
            // A missing index means the following section is not built yet, so it is built here.
            // If CreateNextSection stopped at the last id, the Hashtable lookup yields null and
            // the method returns below.
            CreateNextSection();
            currentSection = (ZombieSection)zombieSectionTable[Id];
        }
        if (currentSection == null || currentSection.zombieGroupScr == null)
        {
            return;
        }
        currentSection.zombieGroupScr.PreFlag = true;
        if (PlayerData.Instance.IsWuJinGameMode())
        {
            return;
        }
        // Outside endless mode, a section whose road flag is still off is waiting for the player,
        // so the arrow is armed for when the remaining zombies are cleared.
        if (!currentSection.zombieGroupScr.RoadFlag)
        {
            showArrowFlag = true;
        }
    }

    /// <summary>
    /// Marks that the player reached this section: its group's road flag is set once, its zombie
    /// total is added to zombieCount, and the arrow is hidden. Endless mode skips this because
    /// ZombieGroup.Init already sets the road flag there.
    /// </summary>
    public void ActiveRoadFlagById(int Id)
    {
        if (PlayerData.Instance.IsWuJinGameMode())
        {
            return;
        }
        if (zombieSectionTable.ContainsKey(Id))
        {
            ZombieSection currentSection = (ZombieSection)zombieSectionTable[Id];
            if (currentSection.zombieGroupScr == null || currentSection.zombieGroupScr.RoadFlag)
            {
                return;
            }
            currentSection.zombieGroupScr.RoadFlag = true;
            currentSection.zombieGroupScr.AddZombieCount();
            showArrowFlag = false;
            //箭头取消
            if (GamePlayerUIControllor.Instance != null)
            {
                GamePlayerUIControllor.Instance.HideArrow();
            }
        }
    }

    public void AddxMinById(int Id)
    {
        if (zombieSectionTable.ContainsKey(Id))
        {
            ZombieSection currentSection = (ZombieSection)zombieSectionTable[Id];
            if (currentSection.IsAddxMin)
            {
                return;
            }
            if (currentSection.roadGroupScr==null)
            {
                return;
            }
            // Raises the camera's left limit once per section, by the road length minus 20; a
            // 100-unit road gives 80.
            CameraFollow.Instance.AddxMin(currentSection.roadGroupScr.roadLength - 20f);
            currentSection.IsAddxMin = true;
        }
    }
    
    
    /// <summary>
    /// Runs once per section through IsPlayerEnter. Only the last section shows a banner:
    /// "BossComing" when its group found a prefab name containing Boss, and "WaveComing" otherwise.
    /// </summary>
    public void ShowBossComingById(int Id)
    {
        if (zombieSectionTable.ContainsKey(Id))
        {
            ZombieSection currentSection = (ZombieSection)zombieSectionTable[Id];
            if (currentSection.IsPlayerEnter)
            {
                return;
            }
            currentSection.IsPlayerEnter = true;

            if (!currentSection.IsLastSection)
            {
                return;
            }
            if (currentSection.IsHasBoss)
            {
                GamePlayerUIControllor.Instance.ShowBossComing("BossComing");
            }
            else
            {
                GamePlayerUIControllor.Instance.ShowBossComing("WaveComing");
            }
        }
    }

    public void AddZombieToList(Transform zombieTran)
    {
        // 子弹时间中，僵尸一生成就为子弹时间状态；
        if (GameData.Instance.IsBulletTime)
        {
            zombieTran.GetComponent<ZombieObs>().BeBulletTime();
        }
        zombieList.Add(zombieTran);
        if (zombieList.Count >= maxZombieCount)
        {
            maxZombieCountFlag = true;
        }
    }
    public void RemoveZombieFromList(Transform zombieTran)
    {
        zombieCount--;
        zombieList.Remove(zombieTran);
        // The arrow shows and the camera limit grows only when no zombie is alive, none is still
        // expected, and the next section is waiting for the player.
        if (zombieList.Count == 0 && zombieCount == 0 && showArrowFlag)
        {
            GamePlayerUIControllor.Instance.ShowArrow();
            Instance.CameraAddMax();
        }
        if (zombieList.Count < maxZombieCount)
        {
            maxZombieCountFlag = false;
        }
    }
    public void AddZombieCount(int zombieCount)
    {
        this.zombieCount += zombieCount;
    }
    public void SetZombieBulletTime()
    {
        for (int i = 0; i < zombieList.Count; i++)
        {
            zombieList[i].GetComponent<ZombieObs>().BeBulletTime();
        }
    }
    public void StopZombieBulletTime()
    {
        for (int i = 0; i < zombieList.Count; i++)
        {
            zombieList[i].GetComponent<ZombieObs>().StopBulletTime();
        }
    }
    public void SetZombiePause(bool isPause)
    {
        for (int i = 0; i < zombieList.Count; i++)
        {
            zombieList[i].GetComponent<ZombieObs>().Pause(isPause);
        }
    }
    /// <summary>
    /// 回收场景内所有僵尸（复活回收所有僵尸）, 保留boss
    /// </summary>
    public void RecycleAllZombieWithoutBoss()
    {
        for (int i = 0; i < zombieList.Count; i++)
        {
            // A zombie counts as the boss when its transform name contains Boss; every other one
            // is told to die.
            if (!zombieList[i].name.Contains("Boss"))
            {
                zombieList[i].GetComponent<ZombieObs>().Dead();
            }
        }
    }

    public Transform GetBossTran()
    {
        for (int i = 0; i < zombieList.Count; i++)
        {
            if (zombieList[i].name.Contains("Boss"))
            {
                return zombieList[i];
            }
        }
        return null;
    }

    // 回收场景内所有僵尸（游戏结束回收所有僵尸）
    public void RecycleAllZombie()
    {
        for (int i = 0; i < zombieList.Count; i++)
        {
            zombieList[i].GetComponent<ZombieObs>().Dead();
        }
    }
    public void SetAllZombieLayer(int layer)
    {
        for (int i = 0; i < zombieList.Count; i++)
        {
            zombieList[i].GetComponent<ZombieObs>().SetZombieLayer(layer);
        }
    }
    /// <summary>
    /// Takes road lengths in the order RoadGroup.Init queued them; with [40, 60] the first call
    /// adds 40 to the camera's right limit and leaves [60]. Endless mode skips this because
    /// RoadGroup.Init adds the length directly.
    /// </summary>
    public void CameraAddMax()
    {
        if (PlayerData.Instance.IsWuJinGameMode())
        {
            return;
        }
        if (roadLengthList == null || roadLengthList.Count == 0)
        {
            return;
        }
        CameraFollow.Instance.AddxMax(roadLengthList[0]);
        roadLengthList.RemoveAt(0);
    }

    #region 缓存相关代码：
    /// <summary>
    /// Static caches keyed by data id, shared by every group and kept across runs. PropGroup and
    /// ZombieGroup store their parsed lists here and reuse them.
    /// </summary>
    static public Hashtable propCacheTable = new Hashtable();
    static public Hashtable zombieCacheTable = new Hashtable();
    static public Hashtable roadCacheTable = new Hashtable();
    static public Hashtable sectionCacheTable = new Hashtable();
    #endregion
}
