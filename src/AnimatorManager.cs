/*
 * Tracks the hero's action as a state-name string. Setters and calls such as IsMoveForward,
 * IsDead, OpenScene, Skill, BeAttack and Attack set flags and timers, and Update advances those
 * timers scaled by speed. RefreshState then chooses one name by priority: dead, swinging,
 * transient, opening, and otherwise run or idle. Attack and EndSwing also switch
 * PlayerController.isAttacking and the attack particle on and off. Init returns every field to its
 * starting value.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 主角模型上的动作状态机（每个 CharactersPool 主角预设的根物体上）。没有 Animator：当前动作记在 currentState。
/// 普通攻击连招 Attack1→2→3：挥击中拒绝新的攻击，挥击结束后 comboWindow 秒内再点接下一段。
/// </summary>
public class AnimatorManager : MonoBehaviour
{
    public enum AttackState
    {
        Attack1,
        Attack2,
        Attack3,
    }

    public string currentState = "Idle";    // Idle / Run / Attack1..3 / Skill1..3 / Hurt / Dead / OpenScene
    public bool hasZombieBeAttack = false;  // 本次挥击是否打中了东西（PlayerController 写入）
    public float attackBaseTime = 0.4f;     // 攻速为 1 时一次挥击的时长
    public float comboWindow = 0.8f;        // 挥击结束后多久内的点击能接下一段
    public float openSceneTime = 1f;        // 出场动作时长
    public float transientTime = 0.5f;      // 技能、受击动作的时长

    private bool isMoveForward = false;
    private bool isDead = false;
    private bool isOpenScene = false;
    private float speed = 1f;
    private bool isSwinging = false;
    private float swingLeftTime = 0f;
    /// <summary>
    /// MaxValue means no swing has ended yet, so no combo is possible and Update does not count it
    /// up.
    /// </summary>
    private float sinceSwingEnd = float.MaxValue;
    /// <summary>
    /// Starting at Attack3 means the combo test in Attack fails and the first hit is Attack1.
    /// </summary>
    private AttackState lastAttackState = AttackState.Attack3;
    private string transientState = null;
    private float transientLeftTime = 0f;

    public bool IsMoveForward
    {
        set { isMoveForward = value; RefreshState(); }
    }

    public bool IsDead
    {
        set
        {
            isDead = value;
            // Dying mid-swing ends the swing, which clears isAttacking and hides the particle.
            if (isDead && isSwinging)
            {
                EndSwing();
            }
            RefreshState();
        }
    }

    public void Init()
    {
        isMoveForward = false;
        isDead = false;
        isOpenScene = false;
        speed = 1f;
        isSwinging = false;
        swingLeftTime = 0f;
        sinceSwingEnd = float.MaxValue;
        lastAttackState = AttackState.Attack3;
        transientState = null;
        transientLeftTime = 0f;
        hasZombieBeAttack = false;
        RefreshState();
    }

    /// <summary>
    /// 出场动作，结束时让主角开跑（GameController.PlayerDownRoadToRun）。
    /// </summary>
    public void OpenScene()
    {
        StopCoroutine("IEOpenScene");
        StartCoroutine("IEOpenScene");
    }

    IEnumerator IEOpenScene()
    {
        isOpenScene = true;
        RefreshState();
        float time = openSceneTime;
        while (time > 0f)
        {
            // Because the countdown is scaled by speed, a speed of 0 holds the opening until the
            // game resumes, and only then does PlayerDownRoadToRun fire.
            time -= Time.deltaTime * speed;
            yield return null;
        }
        isOpenScene = false;
        RefreshState();
        GameController.Instance.PlayerDownRoadToRun();
    }

    public void BeAttack()
    {
        PlayTransient("Hurt");
    }

    public void Skill(int index)
    {
        PlayTransient("Skill" + (index + 1));
    }

    void PlayTransient(string state)
    {
        // A new transient replaces the old one and restarts its timer. It only shows while not
        // dead and not swinging.
        transientState = state;
        transientLeftTime = transientTime;
        RefreshState();
    }

    /// <summary>
    /// 开始一次普通攻击；挥击中或死亡时拒绝（返回 false）。
    /// </summary>
    public bool Attack(out AttackState state)
    {
        // The out value is set before the checks, so a rejected call reports the last attack.
        state = lastAttackState;
        if (isDead || isSwinging)
        {
            return false;
        }
        // With comboWindow 0.8, a click 0.3 seconds after Attack1 ends gives Attack2. A click
        // after Attack3, or 1 second after any swing ends, restarts at Attack1.
        if (sinceSwingEnd <= comboWindow && lastAttackState != AttackState.Attack3)
        {
            state = lastAttackState + 1;
        }
        else
        {
            state = AttackState.Attack1;
        }
        lastAttackState = state;
        isSwinging = true;
        hasZombieBeAttack = false;
        float attackSpeed = GameData.Instance.playerAttackSpeed;
        // For example, a base of 0.4 with attack speed 2 gives a 0.2-second swing.
        swingLeftTime = attackBaseTime / attackSpeed;
        PlayerController.Instance.isAttacking = true;
        PlayerParticleControllor.Instance.Show(GetParticleType(state));
        switch (state)
        {
            case AttackState.Attack1:
                AudioManger.Instance.PlaySound(AudioManger.SoundName.FirstAttack);
                break;
            case AttackState.Attack2:
                AudioManger.Instance.PlaySound(AudioManger.SoundName.SeconedAttack);
                break;
            default:
                AudioManger.Instance.PlaySoundByName(ModelData.Instance.GetAotemanSound(GameData.Instance.selectedModelId) + "Attack");
                break;
        }
        RefreshState();
        return true;
    }

    void EndSwing()
    {
        isSwinging = false;
        // Ending a swing starts the combo clock that Attack compares with comboWindow.
        sinceSwingEnd = 0f;
        PlayerController.Instance.isAttacking = false;
        PlayerParticleControllor.Instance.Hide(GetParticleType(lastAttackState));
    }

    PlayerParticleType GetParticleType(AttackState state)
    {
        switch (state)
        {
            case AttackState.Attack1:
                return PlayerParticleType.Attack1;
            case AttackState.Attack2:
                return PlayerParticleType.Attack2;
            default:
                return PlayerParticleType.Attack3;
        }
    }

    /// <summary>
    /// 动作播放速度：暂停时为 0（挥击、出场都停住），恢复时为 1。
    /// </summary>
    public void SetSpeed(float speed)
    {
        this.speed = speed;
    }

    void Update()
    {
        float dt = Time.deltaTime * speed;
        if (isSwinging)
        {
            swingLeftTime -= dt;
            if (swingLeftTime <= 0f)
            {
                EndSwing();
            }
        }
        else if (sinceSwingEnd < float.MaxValue)
        {
            sinceSwingEnd += dt;
        }
        if (transientLeftTime > 0f)
        {
            // The transient timer also runs during a swing, so a Hurt or Skill shorter than the
            // swing is never shown.
            transientLeftTime -= dt;
            if (transientLeftTime <= 0f)
            {
                transientState = null;
            }
        }
        RefreshState();
    }

    void RefreshState()
    {
        // The branches are tried in priority order, so being dead hides every other state.
        if (isDead)
        {
            currentState = "Dead";
        }
        else if (isSwinging)
        {
            currentState = lastAttackState.ToString();
        }
        else if (transientState != null)
        {
            currentState = transientState;
        }
        else if (isOpenScene)
        {
            currentState = "OpenScene";
        }
        else
        {
            currentState = isMoveForward ? "Run" : "Idle";
        }
    }
}
