/*
 * Holds the mutable state of one run on a static Instance: health, mana, score, currency,
 * counters, pause and win flags, combat stats and skill switches. Distance, score, badge, coin,
 * jewel, health, mana, star and kill counts are properties. Their setters store the value and then
 * raise a matching DataChangeHandle event, so listeners get pushed updates instead of polling.
 * Init must run before play: it reloads the selected model's stats from ModelData and skill
 * durations from PlayerSkillData, and it leaves IsPause true. OnDisable drops all subscribers, and
 * a coroutine times out the temporary weapon damage bonus.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameData : MonoBehaviour
{
    public static GameData Instance = null;
    #region DataSource
    public float maxHp = 100f; 
    public float maxMp = 100f;

    /// <summary>
    /// Like the other event-backed setters, this one raises its event on every assignment, even
    /// when the value is unchanged, and passes the stored value.
    /// </summary>
    public float curDistance { 
        get { return _curDistance; }
        set {
            
            _curDistance = value;
            if (DistanceChangeEvent != null)
                DistanceChangeEvent(_curDistance);
            
        } 
    }
    private float _curDistance;
    public float curScore
    { 
        get { return _curScore; }
        set
        {
                _curScore = value;
                if (ScoreChangeEvnet != null)
                    ScoreChangeEvnet(_curScore);
           
        }
    }
    private float _curScore;


    public float curBadge { 
        get { return _curBadge; }
        set {
            
            _curBadge = value;
            if (BadgeChangeEvent != null)
                BadgeChangeEvent(_curBadge);
            
        } 
    }
    private float _curBadge;


    public int curCoin { 
        get { return _curCoin; }
        set {
            
            _curCoin = value;
            if (CoinChangeEvnet != null)
                CoinChangeEvnet(_curCoin);
            
        } 
    }
    private int _curCoin;


    public int curJewel
    { 
        get { return _curJewel; }
        set {
            
            _curJewel = value;
            if (JewelChangeEvnet != null)
                JewelChangeEvnet(_curJewel);
            
        } 
    }
    private int _curJewel;

    public float curHp
    { 
        get { return _curHp; }
        set
        {
            
            // Only the upper bound is enforced: with maxHp 100, assigning 130 stores 100, but
            // assigning -5 stores -5. Lowering maxHp later does not re-clamp the stored value.
            _curHp = value > maxHp ? maxHp : value;
            if (HpChangeEvent != null)
                HpChangeEvent(_curHp);
        }
    }
    private float _curHp;

    public float curMp
    { 
        get { return _curMp; }
        set
        {
            
            // Uses the same one-sided clamp against maxMp, which Init never reloads, so maxMp
            // keeps whatever value it holds (100 by default).
            _curMp = value > maxMp ? maxMp : value;
            if (MpChangeEvent != null)
                MpChangeEvent(_curMp);
            
        }
    }
    private float _curMp;

    public int curStarCount { 
        get { return _curStarCount; }
        set {
            
            _curStarCount = value;
            if (StarCountChangeEvent != null){
                StarCountChangeEvent(_curStarCount);
            }
            
        } 
    }
    private int _curStarCount;
    public float curKillCount
    { 
        get { return _curKillCount; }
        set
        {
            
            _curKillCount = value;
            if (KillCountChangeEvent != null)
                KillCountChangeEvent(_curKillCount);
            
        }
    }
    private float _curKillCount;

    public float curKillBossCount
    { 
        get { return _curKillBossCount; }
        set
        {
            
            _curKillBossCount = value;
            if (KillBossCountChangeEvent != null)
                KillBossCountChangeEvent(_curKillBossCount);
            
        }
    }
    private float _curKillBossCount;

    public float walkSpeed = .3f;
    public bool IsPlayerCanControl = true;

    /// <summary>
    /// Multiplier set by WeaponDamageAdd and put back to 1 when its countdown ends.
    /// </summary>
    public float weaponDamageAddition = 1;

    /// <summary>
    /// 武器伤害的 持续时间
    /// </summary>
    public float weaponDamageCountTime;

    public float violentTime = 10f;
    /// <summary>
    /// 当前使用的武器ID
    /// </summary>
    public int curUseWeaponId;
    /// <summary>
    /// 正在使用的 武器ID
    /// </summary>
    public int tryUseWeaponId;

    public bool isViolentState;
    public float critRate;
    public float playerAttackDamage;
    public bool isFlyBombing;
    public float playerAttackSpeed = .5f ;
    public float playerAttackAddDamage = 1.0f;
    public float playerAttack1AddDamage = 1.0f;
    public float playerAttack2AddDamage = 1.0f;
    public float playerAttack3AddDamage = 1.0f;
    #endregion

    #region TemporaryState
    public float distance;
    public bool IsWin;
    /// <summary>
    /// 一般情况下 game逻辑 不暂停
    /// 游戏进入UIScene后 game逻辑 暂停
    /// </summary>
    public bool isPause;
    /// <summary>
    /// GameController's pause, resume and death methods go through this property so
    /// IsPauseChangeEvent fires. Writing isPause directly skips the event.
    /// </summary>
    public bool IsPause
    {
        get { return isPause; }
        set
        {
            isPause = value;
            if (IsPauseChangeEvent != null)
                IsPauseChangeEvent(isPause);
        }
    }
    public int selectedModelId, selectedModelLevel, selectedModelType;
    /// <summary>
    /// Per-run reward counts by item type; Init resets six item types to zero, and the indexer adds
    /// a key if it is missing.
    /// </summary>
    public Dictionary<PlayerData.ItemType, int> RewardDictionary = new Dictionary<PlayerData.ItemType, int>();

    public List<int> completeMissionIdList = new List<int>();

   
    #endregion

    #region SkillExtra
    public float protectShieldValue = 15;
    //子弹时间加成值
    public float bulletTimeValue = 15;
    //喷射液加成值
    public float powerBottleValue = 10;

    //子弹时间开启后的时间增加
    public float bulletTime = 1;
    //是否为B技能->子弹时间
    public bool isSkillActive;
    public bool IsSkillActive
    {
        get { return isSkillActive; }
        set { isSkillActive = value; }
    }

    public bool isBulletTime;
    public bool IsBulletTime
    {
        get { return isBulletTime; }
        set { isBulletTime = value; }
    }

    public bool isProtectShield;
    public bool IsProtectShield
    {
        get { return isProtectShield; }
        set { isProtectShield = value; }
    }
    #endregion

    /// <summary>
    /// A generic handler, so one delegate type serves the int, float and bool change events below.
    /// </summary>
    public delegate void DataChangeHandle<T>(T curNum);

    public event DataChangeHandle<int> CoinChangeEvnet;
    public event DataChangeHandle<int> JewelChangeEvnet;
    public event DataChangeHandle<int> StarCountChangeEvent;
    public event DataChangeHandle<float> ScoreChangeEvnet;
    public event DataChangeHandle<float> HpChangeEvent;
    public event DataChangeHandle<float> MpChangeEvent;
    public event DataChangeHandle<float> KillCountChangeEvent;
    public event DataChangeHandle<float> KillBossCountChangeEvent;
    public event DataChangeHandle<float> DistanceChangeEvent;
    public event DataChangeHandle<float> BadgeChangeEvent;
    public event DataChangeHandle<bool> IsPauseChangeEvent; 

    void Awake()
    {
        Instance = this;

    }

    /// <summary>
    /// Clears the invocation list of every event, so subscribers registered before disabling are
    /// not called later and must subscribe again after re-enabling.
    /// </summary>
    void OnDisable()
    {
        ScoreChangeEvnet = null;
        CoinChangeEvnet = null;
        JewelChangeEvnet = null;
        StarCountChangeEvent = null;
        HpChangeEvent = null;
        MpChangeEvent = null;
        IsPauseChangeEvent = null;
        KillCountChangeEvent = null;
        KillBossCountChangeEvent = null;
        DistanceChangeEvent = null;
        BadgeChangeEvent = null;
    }

    public void Init()
    {
        // Raises IsPauseChangeEvent with true; GameController's PlayerDownRoadToRun or ResumeGame
        // later unpauses.
        IsPause = true;

        IsSkillActive = false;
        IsPlayerCanControl = true;
           
        tryUseWeaponId = 0;

        //读表取得技能时间
        bulletTimeValue = PlayerSkillData.Instance.GetSkillTime((int)PlayerSkillItemType.BulletTime);
        protectShieldValue = PlayerSkillData.Instance.GetSkillTime((int)PlayerSkillItemType.ProtectShield);
        powerBottleValue = PlayerSkillData.Instance.GetSkillTime((int)PlayerSkillItemType.BulletTime);
        bulletTime = 1f;// 子弹时间加成

        IsBulletTime = false;//开启子弹时间开关

        IsProtectShield = false;//开启护盾开关

        isFlyBombing = false;

        // The model id selects every stat read below, and IDTool derives the model's level and
        // type from the same id.
        selectedModelId = PlayerData.Instance.GetSelectedModel();
        selectedModelLevel = IDTool.GetModelLevel(selectedModelId);
        selectedModelType = IDTool.GetModelType(selectedModelId);
        RewardDictionary[PlayerData.ItemType.Apple] = 0;
        RewardDictionary[PlayerData.ItemType.Banana] = 0;
        RewardDictionary[PlayerData.ItemType.Ganoderma] = 0;
        RewardDictionary[PlayerData.ItemType.Ginseng] = 0;
        RewardDictionary[PlayerData.ItemType.Pear] = 0;
        RewardDictionary[PlayerData.ItemType.Grape] = 0;


        // maxHp must be assigned before curHp because the curHp setter clamps to maxHp. In the
        // other order, the new health would be clipped to the previous model's maximum.
        maxHp = ModelData.Instance.GetHP(selectedModelId);
        curHp = maxHp;
        walkSpeed = ModelData.Instance.GetSpeed(selectedModelId);

        isViolentState = false;
        violentTime = ModelData.Instance.GetViolentTime(selectedModelId);
        critRate = (ModelData.Instance.GetCritRate(selectedModelId));
        playerAttackDamage = ModelData.Instance.GetAttack(selectedModelId);
        playerAttackSpeed = ModelData.Instance.GetAttackSpeed(selectedModelId);
        playerAttack1AddDamage = ModelData.Instance.GetAttack1AddDamage(selectedModelId);
        playerAttack2AddDamage = ModelData.Instance.GetAttack2AddDamage(selectedModelId);
        playerAttack3AddDamage = ModelData.Instance.GetAttack3AddDamage(selectedModelId);
        // Mana restarts empty each run and raises MpChangeEvent.
        curMp = 0;
    }


    // 武器伤害增加
    public void WeaponDamageAdd(float percent, float time)
    {
        // A new call replaces any running bonus rather than stacking: the old countdown is stopped
        // and a fresh one starts with the new time. Both coroutine calls use the method name,
        // which lets StopCoroutine find the one started by name.
        weaponDamageAddition = percent;
        weaponDamageCountTime = time;
        StopCoroutine("WeaponDamageCountDown");
        StartCoroutine("WeaponDamageCountDown");
    }

    IEnumerator WeaponDamageCountDown()
    {
        // Copies the duration at start, so later changes to weaponDamageCountTime only take effect
        // through another WeaponDamageAdd call.
        float count = weaponDamageCountTime;
        while (count > 0) 
        {
            // The countdown freezes while the pause flag is set, and Time.deltaTime is scaled
            // time. With time 5, the bonus lasts about five seconds of unpaused play.
            while (isPause)
            { 
                yield return null; 
            }
            count -= Time.deltaTime; 
            yield return null;
        }
        // Restores the neutral multiplier, which Init does not reset.
        weaponDamageAddition = 1;
    }
}
