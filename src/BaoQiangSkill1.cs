/*
 * Sweeps the skill object out in its local space to x = 20 or -20, on the side the player faces,
 * and back again, then hides it. Every collider tagged "ZombieBeAttack" that it touches on the way
 * is damaged and knocked back. Init subscribes to the global pause event so that the sweep tween
 * freezes and resumes with the game.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 巨斧攻击
/// </summary>
public class BaoQiangSkill1 : PlayerSkillBase
{
    private ZombieObs zombie;
    /// <summary>
    /// 起始位置
    /// </summary>
    private Vector3 startPos;
    /// <summary>
    /// 目标位置
    /// </summary>
    private Vector3 endPos;

    public override void Init(int skillid)
    {
        base.Init(skillid);

        // Removing the handler before adding it keeps a single subscription when Init runs more
        // than once on the same object.
        GameData.Instance.IsPauseChangeEvent -= PauseEvent;
        GameData.Instance.IsPauseChangeEvent += PauseEvent;
    }

    public override void Show()
    {
        AudioManger.Instance.PlaySound(AudioManger.SoundName.AotemanChudaiSkill2, 0);
        AudioManger.Instance.PlaySound(AudioManger.SoundName.AotemanChudaiSkill2Sound, 0.3f);

        // Stops any sweep tween left over from an earlier Show so two tweens don't drive the
        // transform at once; passing false kills it without completing it, so its Hide callback
        // does not fire.
        transform.DOKill(false);
        base.Show();
        
        startPos = new Vector3(0, 3, 0);
        if (PlayerController.Instance.curFaceDirection == FaceDirection.Right)
        {
            endPos = new Vector3(20, 3, 0);
        }
        else
        {
            endPos = new Vector3(-20, 3, 0);
        }
        // Two Yoyo loops of 1 second each give 1 second out to endPos and 1 second back, so Hide
        // runs about 2 seconds after Show unless the game is paused.
        transform.DOLocalMove(endPos, 1).SetLoops(2, LoopType.Yoyo).SetEase(Ease.OutQuad).OnComplete(() =>
        {
            Hide();
        });
    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("ZombieBeAttack"))
        {
            zombie = col.transform.parent.GetComponent<ZombieObs>();
            if (zombie != null)
            {
                // The hit point passed to BeAttack sits 3 units in front of the skill on the side
                // given by faceRight.
                zombie.BeAttack(realDamage, transform.position + new Vector3(faceRight ? 3 : -3, 0, 0), isCriti, canAttackFlyZombie, BeAttackType.SkillAttack);
                AttackZombieBack(zombie);
            }
        }
    }

    /// <summary>
    /// 暂停游戏时的处理
    /// </summary>
    /// <param name="ispause"></param>
    private void PauseEvent(bool ispause)
    {
        if (ispause)
        {
            DOTween.Pause(transform);
        }
        else
        {
            DOTween.Play(transform);
        }
    }
}
