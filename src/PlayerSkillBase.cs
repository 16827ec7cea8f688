/*
 * Common base for the player skills. Init loads per-skill numbers from SkillData by id. Show marks
 * a skill active, records the facing, picks normal or doubled damage and shakes the camera, and
 * Hide clears the flag and deactivates the object. Subclasses call base.Show before using
 * realDamage, isCriti or faceRight, and call AttackZombieBack after hitting a zombie.
 */
using UnityEngine;

public class PlayerSkillBase : MonoBehaviour
{
    protected int skillID;
    public float CDTime;
    protected float damage;//技能伤害
    protected float duration;//技能持续时间
    protected float interval;//技能作用间隔（单段时间）
    protected bool canAttackFlyZombie;
    protected bool canAttackBackZombie;//能否伤害僵尸呗击飞
    protected float realDamage;
    protected bool isCriti;
    public float delayShowTime;

    public float shakeIntensity;
    public float shakeTime;
    public float shakeDelayTime;

    /// <summary>
    /// Init overwrites this default with the per-skill value.
    /// </summary>
    protected float attackBackZombieForce = 800f;
    protected bool faceRight = true;

    public virtual void Init(int skillid)
    {
        skillID = skillid;
        CDTime = SkillData.Instance.GetCDTime(skillID);
        damage = SkillData.Instance.GetDamage(skillID);
        interval = SkillData.Instance.GetInterval(skillID);
        duration = SkillData.Instance.GetLastTime(skillID);
        canAttackFlyZombie = SkillData.Instance.GetCanAttackZombieFly(skillID);
        canAttackBackZombie = SkillData.Instance.GetCanAttackZombieBack(skillID);
        attackBackZombieForce = SkillData.Instance.GetAttackZombieBackForce(skillID);
        delayShowTime = SkillData.Instance.GetDelayTime(skillID);
        shakeIntensity = 0.3f;
        shakeTime = SkillData.Instance.GetShakeTime(skillID);
        shakeDelayTime = SkillData.Instance.GetShakeDelayTime(skillID);
    }

    public void DelayShow()
    {
        // Cancelling first makes repeated calls restart the delay instead of queuing several Show
        // calls; calling by name reaches the subclass override.
        CancelInvoke("Show");
        Invoke("Show", delayShowTime);
    }

    public virtual void Show()
    {
        GameData.Instance.IsSkillActive = true;
        // Subclasses that need another starting spot set it after calling base.Show.
        this.transform.localPosition = new Vector3(0, 3, 0);
        this.gameObject.SetActive(true);
        if (PlayerController.Instance.curFaceDirection == FaceDirection.Right)
        {
            faceRight = true;
        } else
        {
            faceRight = false;
        }
        if (GameData.Instance.isViolentState)
        {
            // For example, damage 50 becomes realDamage 100, and isCriti is passed on to BeAttack.
            realDamage = damage * 2;//开启暴击 造成2倍伤害
            isCriti = true;
        }
        else
        {
            realDamage = damage;
            isCriti = false;
        }
        CameraFollow.Instance.Shake(shakeIntensity, shakeTime, shakeDelayTime);
    }


    public virtual void Hide()
    {
        GameData.Instance.IsSkillActive = false;
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Pushes the zombie along X in the facing recorded at Show: force 800 gives (800,0,0) facing
    /// right and (-800,0,0) facing left. It does nothing when canAttackBackZombie is false.
    /// </summary>
    public void AttackZombieBack(ZombieObs zombie)
    {
        if (!canAttackBackZombie) return;
        Vector3 backDir = new Vector3(attackBackZombieForce, 0, 0);
        if (!faceRight)
        {
            backDir = new Vector3(-attackBackZombieForce, 0, 0);
        }
        zombie.AddForce(backDir);
    }
}
