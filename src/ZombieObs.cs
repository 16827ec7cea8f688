/*
 * Runs one pooled zombie. SetData copies its stats and rewards from ZombieItemData. Update gives
 * each frame to the first active state, in the order knockback slide, freeze, DOTween flight;
 * otherwise it walks along x toward the hero and strikes once it is within AttackRange with the
 * cooldown spent. BeAttack subtracts HP and either calls Die or may launch Fly. Die pays rewards
 * and drops and Dead pays none; both hand over to IEDeadRecycle, which unlists the zombie from
 * CreateSectionManager and recycles it. Init must run first, since it fetches the Rigidbody that
 * StopBody, AddForce and Pause use.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// 僵尸：从 ItemPool 生成（Init → ItemOtherInfo → SetData(ZombieItemData Id)），走向主角，进入攻击范围后
/// 每 CoolTime 秒攻击一次；受击、击飞、冰冻、死亡奖励与掉落。受击碰撞体是 tag 为 ZombieBeAttack 的子物体。
/// </summary>
public class ZombieObs : ItemBase
{
    public ZombieType zombieType = ZombieType.Zombie1;
    public bool isCanBeAttacke = true;      // boss 在主角靠近、对话结束前不可被攻击
    public bool isBoss = false;

    /// <summary>
    /// Set to maxHp by SetData, lowered by BeAttack and forced to 0 by Die; the killing blow can
    /// take it below 0 before Die resets it.
    /// </summary>
    public float curHp;
    public float maxHp;
    public float Damage;
    public float CoolTime;
    public float MoveSpeed;
    public float AttackRange;
    public float AttackFlyDistance;
    public float AttackFlyLayDownTime;
    public float FlyBombDamagePercent;      // 飞弹伤害占最大血量的比例（1 = 一击致死）

    /// <summary>
    /// Paid by Die. Score is added on every kill and MP whenever addMp is above 0; coin and jewel
    /// are paid only when Random.value falls under addCoinRate or addJewelRate.
    /// </summary>
    private int addMp, addCoin, addJewel, addScore;
    private float addCoinRate, addJewelRate;
    /// <summary>
    /// Passed unparsed to DropItemManage.DropFruit and DropProp, which interpret them.
    /// </summary>
    private string dropFruitArr, dropFruitRateArr, dropPropArr, dropPropRateArr;

    private const float deadTime = 1f;              // 死亡动作时长，之后才从列表移除并回收
    private const float knockBackTime = 0.2f;       // 被击退时由刚体滑行的时间
    /// <summary>
    /// Peak of the flight arc, in units above groundY.
    /// </summary>
    private const float flyHeight = 2f;
    /// <summary>
    /// Rise and fall halves of the arc, so a flight lasts 0.5 s plus AttackFlyLayDownTime.
    /// </summary>
    private const float flyUpTime = 0.25f;
    private const float flyDownTime = 0.25f;
    private const float obstacleHurtPercent = 0.3f; // 被陷阱（飞刀）割到：最大血量的 30%

    private Rigidbody rb;
    /// <summary>
    /// Set only by Pause(). GameData.isPause is separate: it halts walking and the freeze
    /// countdown, but knockback and flight keep running.
    /// </summary>
    private bool isPause = false;
    private bool isIdle = false;
    private bool isFlying = false;
    /// <summary>
    /// Makes Die and Dead run only once per life.
    /// </summary>
    private bool isDying = false;
    /// <summary>
    /// Seconds of freeze left; it counts down only while GameData is not paused.
    /// </summary>
    private float frozenTime = 0f;
    private float knockTime = 0f;
    private float timeFactor = 1f;          // 子弹时间的速度系数（GameData.bulletTime）
    /// <summary>
    /// Counts down by dt*timeFactor while the zombie may act; a strike needs it at or below 0.
    /// </summary>
    private float attackTimer = 0f;
    /// <summary>
    /// Ground height, captured when a flight starts from the ground. A hit in mid-air keeps the old
    /// value, so the zombie still lands at the original height.
    /// </summary>
    private float groundY = 0f;
    /// <summary>
    /// Velocity saved by Pause(true) and restored by Pause(false).
    /// </summary>
    private Vector3 pausedVelocity = Vector3.zero;
    /// <summary>
    /// Non-null only while a flight arc runs; EndFly and KillFly clear it.
    /// </summary>
    private Sequence flySequence;

    public override void Init()
    {
        // Pooled objects are reused, so every per-life flag, timer and leftover flight is reset
        // here before the next SetData.
        base.Init();
        isDying = false;
        isPause = false;
        isIdle = false;
        isFlying = false;
        frozenTime = 0f;
        knockTime = 0f;
        timeFactor = 1f;
        KillFly();
        rb = GetComponent<Rigidbody>();
        // rb must be fetched first, because StopBody writes its velocity.
        StopBody();
    }

    public override void SetData(int id)
    {
        base.SetData(id);
        ZombieItemData data = ZombieItemData.Instance;
        // MonType 存的是 ZombieType 的数值（boss 为 11），也是 BossDescData 的 Id
        zombieType = (ZombieType)Enum.Parse(typeof(ZombieType), data.GetMonType(id));
        maxHp = data.GetHP(id);
        curHp = maxHp;
        Damage = data.GetDamage(id);
        CoolTime = data.GetCoolTime(id);
        MoveSpeed = data.GetMoveSpeed(id);
        addMp = data.GetAddMP(id);
        addCoin = data.GetAddCoin(id);
        addJewel = data.GetAddJewel(id);
        addScore = data.GetAddScore(id);
        addCoinRate = data.GetAddCoinRate(id);
        addJewelRate = data.GetAddJewelRate(id);
        dropFruitArr = data.GetDropFruitArr(id);
        dropFruitRateArr = data.GetDropFruitRateArr(id);
        dropPropArr = data.GetDropPropArr(id);
        dropPropRateArr = data.GetDropPropRateArr(id);
        FlyBombDamagePercent = data.GetFlyBombDamagePercent(id);
        AttackRange = data.GetAttackRange(id);
        AttackFlyDistance = data.GetAttackFlyDistance(id);
        AttackFlyLayDownTime = data.GetAttackFlyLayDownTime(id);

        // boss 只靠名字区分（与 CreateSectionManager 相同）
        isBoss = gameObject.name.Contains("Boss");
        isCanBeAttacke = !isBoss;
        // A new zombie waits a full CoolTime before its first strike, even if it spawns within
        // range.
        attackTimer = CoolTime;
        AudioManger.Instance.PlaySound(AudioManger.SoundName.ZombieShow, zombieType, 0);
    }

    void Update()
    {
        // Nothing ticks while the zombie is inactive or self-paused, not even the freeze or
        // knockback timers.
        if (!isActive || isPause)
        {
            return;
        }
        float dt = Time.deltaTime;
        // A knockback slide lets the rigidbody move for knockTime seconds and then stops it. The
        // countdown uses plain Time.deltaTime, so bullet time does not affect it.
        if (knockTime > 0f)
        {
            knockTime -= dt;
            if (knockTime <= 0f)
            {
                StopBody();
            }
            return;
        }
        if (frozenTime > 0f)
        {
            // A frozen zombie stays still, and the freeze only wears off while the game runs.
            if (!GameData.Instance.isPause)
            {
                frozenTime -= dt;
            }
            return;
        }
        // During a flight, DOTween owns the position.
        if (isFlying)
        {
            return;
        }
        PlayerController hero = PlayerController.Instance;
        // In these cases attackTimer also holds, so the cooldown resumes where it stopped.
        if (isIdle || GameData.Instance.isPause || hero.isDead
            || !UIGuideControllor.Instance.IsZombieMove)
        {
            return;
        }

        // Bullet time slows walking and the cooldown alike: a timeFactor of 0.5 with a 0.02 s
        // frame gives a 0.01 step.
        float step = dt * timeFactor;
        if (attackTimer > 0f)
        {
            attackTimer -= step;
        }
        float dx = hero.transform.position.x - transform.position.x;
        // 面向主角：向左时转 180°
        transform.rotation = Quaternion.Euler(0f, dx < 0f ? 180f : 0f, 0f);
        if (Mathf.Abs(dx) > AttackRange)
        {
            // Clamped so the zombie stops exactly at AttackRange. With range 1.5, speed 4 and step
            // 0.5, a zombie at dx 5 moves 2, but one at dx 2 moves only 0.5.
            float move = Mathf.Min(MoveSpeed * step, Mathf.Abs(dx) - AttackRange);
            transform.position += new Vector3(Mathf.Sign(dx) * move, 0f, 0f);
        }
        else if (attackTimer <= 0f)
        {
            // The timer restarts before the hit, so strikes come CoolTime apart. Because the timer
            // also runs while walking, a zombie can strike on the frame it arrives.
            attackTimer = CoolTime;
            hero.BeAttack(Damage);
            AudioManger.Instance.PlaySound(AudioManger.SoundName.ZombieAttack, zombieType, 0);
        }
    }

    /// <summary>
    /// Returns false when the hit is ignored (the zombie is inactive or not yet attackable) and
    /// true otherwise, including for a killing blow.
    /// </summary>
    public bool BeAttack(float damage, Vector3 hitPos, bool isCrit, bool canAttackFly, BeAttackType type)
    {
        if (!isActive || !isCanBeAttacke)
        {
            return false;
        }
        curHp -= damage;
        // The shown number is the damage truncated to an int, placed 3 units above the zombie, so
        // 12.7 shows as 12.
        SingletonBase<DropItemManage>.Instance.DropHurtValue(transform.position + Vector3.up * 3f, (int)damage, isCrit);
        AudioManger.Instance.PlaySound(AudioManger.SoundName.ZombieHurt);
        if (curHp <= 0f)
        {
            // A killing blow never also launches a flight.
            Die();
            return true;
        }
        if (type == BeAttackType.HardAttack || canAttackFly)
        {
            // 向远离击打点的一侧飞出；击打点与僵尸重合时远离主角
            float side = transform.position.x - hitPos.x;
            if (Mathf.Abs(side) < 0.01f)
            {
                side = transform.position.x - PlayerController.Instance.transform.position.x;
            }
            // dir 1 means +x: a hitPos.x of 3 against a zombie x of 5 gives side 2 and a flight
            // toward +x. A side of exactly 0 also counts as +x.
            Fly(side >= 0f ? 1f : -1f);
        }
        return true;
    }

    /// <summary>
    /// 飞弹 / 油桶爆炸 / 狂暴开启：按比例扣最大血量并击飞。
    /// </summary>
    public void BeFlyBombDamage()
    {
        // Using the hero's position as the hit point sends the zombie flying away from the hero,
        // unless AttackFlyDistance is 0 or less.
        Vector3 hitPos = PlayerController.Instance.transform.position;
        // Damage is a share of maxHp: a percent of 0.5 on 200 HP deals 100, so two hits kill.
        BeAttack(FlyBombDamagePercent * maxHp, hitPos, false, true, BeAttackType.SkillAttack);
    }

    /// <summary>
    /// 被陷阱（飞刀）割到：固定扣最大血量的 obstacleHurtPercent，不击飞。
    /// </summary>
    public void BeObstacleHurt()
    {
        // Passing LightAttack with canAttackFly false means no flight. At 30% of 100 HP, the
        // fourth cut kills (70, 40, 10, then below 0).
        BeAttack(maxHp * obstacleHurtPercent, transform.position, false, false, BeAttackType.LightAttack);
    }

    void Fly(float dir)
    {
        // AttackFlyDistance 为 0（如 boss）表示不会被击飞
        if (AttackFlyDistance <= 0f)
        {
            return;
        }
        if (!isFlying)
        {
            groundY = transform.position.y;
        }
        // Cancelling the previous arc lets a second hit restart the flight from the current point.
        // KillFly clears isFlying, so it is set again below.
        KillFly();
        StopBody();
        // A flight replaces any knockback slide.
        knockTime = 0f;
        isFlying = true;
        Vector3 start = transform.position;
        // The arc peaks halfway, at flyHeight above the ground: x 0, dir -1 and distance 6 give a
        // peak at (-3, groundY+2) and a landing at (-6, groundY), with z unchanged.
        Vector3 peak = new Vector3(start.x + dir * AttackFlyDistance * 0.5f, groundY + flyHeight, start.z);
        Vector3 land = new Vector3(start.x + dir * AttackFlyDistance, groundY, start.z);
        flySequence = DOTween.Sequence();
        flySequence.Append(transform.DOMove(peak, flyUpTime).SetEase(Ease.OutQuad));
        flySequence.Append(transform.DOMove(land, flyDownTime).SetEase(Ease.Linear));
        // 落地后躺 AttackFlyLayDownTime 秒再走
        flySequence.AppendInterval(AttackFlyLayDownTime);
        // EndFly runs only after the lie-down interval, so the zombie stays still until then.
        flySequence.OnComplete(EndFly);
        // A flight started while self-paused begins paused, and Pause(false) resumes it.
        if (isPause)
        {
            flySequence.Pause();
        }
    }

    void EndFly()
    {
        isFlying = false;
        flySequence = null;
    }

    /// <summary>
    /// Stops an arc where it is, without running EndFly.
    /// </summary>
    void KillFly()
    {
        if (flySequence != null)
        {
            flySequence.Kill();
            flySequence = null;
        }
        isFlying = false;
    }

    void StopBody()
    {
        rb.velocity = Vector3.zero;
    }

    /// <summary>
    /// 技能击退：力加在刚体上，滑行 knockBackTime 秒后停下。
    /// </summary>
    public void AddForce(Vector3 force)
    {
        // Ignored while flying, since DOTween positions the body then.
        if (!isActive || isFlying)
        {
            return;
        }
        rb.AddForce(force);
        // Each push restarts the slide at 0.2 s rather than adding to it.
        knockTime = knockBackTime;
    }

    public void BeFrozen(float seconds)
    {
        if (!isActive)
        {
            return;
        }
        // The longer freeze wins: with 1.5 s left, BeFrozen(1) keeps 1.5, while BeFrozen(3) raises
        // it to 3.
        frozenTime = Mathf.Max(frozenTime, seconds);
    }

    public void BeBulletTime()
    {
        // Reads GameData.bulletTime once; a later change there is not picked up until this is
        // called again.
        timeFactor = GameData.Instance.bulletTime;
    }

    public void StopBulletTime()
    {
        timeFactor = 1f;
    }

    public void Pause(bool isPause)
    {
        // A repeated call returns here, so a second Pause(true) cannot overwrite pausedVelocity
        // with zero.
        if (this.isPause == isPause)
        {
            return;
        }
        this.isPause = isPause;
        if (isPause)
        {
            pausedVelocity = rb.velocity;
            rb.velocity = Vector3.zero;
            if (flySequence != null)
            {
                flySequence.Pause();
            }
        }
        else
        {
            rb.velocity = pausedVelocity;
            if (flySequence != null)
            {
                flySequence.Play();
            }
        }
    }

    public void SetZombieIdle()
    {
        isIdle = true;
        // Zeroes any remaining slide velocity.
        StopBody();
    }

    public void SetZombieWalk()
    {
        isIdle = false;
    }

    public void SetZombieLayer(int layer)
    {
        LayerTool.ChangeGameObjLayer(transform, layer, true);
    }

    /// <summary>
    /// 血量打空：给奖励、掉落，boss 死亡即通关；延时回收。
    /// </summary>
    void Die()
    {
        if (isDying)
        {
            return;
        }
        isDying = true;
        // Clearing isActive stops Update and makes further BeAttack calls return false during the
        // death delay.
        isActive = false;
        curHp = 0f;
        Vector3 pos = transform.position;
        GameData gameData = GameData.Instance;
        DropItemManage dropManage = SingletonBase<DropItemManage>.Instance;

        gameData.curScore += addScore;
        // Random.value lies in 0..1, so a rate of 0.25 pays on about a quarter of kills and a rate
        // of 0 never pays.
        if (addCoin > 0 && Random.value < addCoinRate)
        {
            gameData.curCoin += addCoin;
            dropManage.DropItem(PlayerData.ItemType.Coin, pos, addCoin);
        }
        if (addJewel > 0 && Random.value < addJewelRate)
        {
            gameData.curJewel += addJewel;
            dropManage.DropItem(PlayerData.ItemType.Jewel, pos, addJewel);
        }
        if (addMp > 0)
        {
            gameData.curMp += addMp;
            dropManage.DropPower(pos);
        }
        gameData.curKillCount++;
        if (isBoss)
        {
            gameData.curKillBossCount++;
        }
        dropManage.DropFruit(pos, dropFruitArr, dropFruitRateArr);
        dropManage.DropProp(pos, dropPropArr, dropPropRateArr);
        AudioManger.Instance.PlaySound(AudioManger.SoundName.ZombieDead);

        StartCoroutine(IEDeadRecycle(deadTime));
        if (isBoss)
        {
            // A boss kill also ends the level; the recycle coroutine has already started.
            GameController.Instance.Win();
        }
    }

    /// <summary>
    /// 不给奖励的清除（复活、boss 出场、游戏结束时 CreateSectionManager 调用）：这些不是玩家击杀。
    /// 移除放到下一帧，因为调用方正在正向遍历僵尸列表。
    /// </summary>
    public void Dead()
    {
        if (isDying)
        {
            return;
        }
        isDying = true;
        isActive = false;
        StartCoroutine(IEDeadRecycle(0f));
    }

    /// <summary>
    /// Shared tail of Die and Dead. After the delay, or one frame when it is 0, it unlists the
    /// zombie, cancels any flight and motion so nothing moves the pooled object, then recycles it.
    /// </summary>
    IEnumerator IEDeadRecycle(float delay)
    {
        if (delay > 0f)
        {
            yield return new WaitForSeconds(delay);
        }
        else
        {
            yield return null;
        }
        CreateSectionManager.Instance.RemoveZombieFromList(transform);
        KillFly();
        StopBody();
        Recycle();
    }
}
