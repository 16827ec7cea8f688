/*
 * Sends two waves from the skill's centre, one left and one right, with trigger contacts damaging
 * zombies. Each wave travels 20 units out and returns, and the skill hides once neither is still
 * tweening. PauseEvent, registered in Init, pauses and resumes both wave tweens with the game's
 * pause flag.
 */
using UnityEngine;
using DG.Tweening;

public class QiaoQiaoSkill3 : PlayerSkillBase
{
    public Transform leftObj;
    public Transform rightObj;
    public ParticleSystem leftPS;
    public ParticleSystem rightPS;

    public override void Init(int skillid)
    {
        base.Init(skillid);
        // Removing the handler before adding it keeps it registered once even when Init runs
        // again.
        GameData.Instance.IsPauseChangeEvent -= PauseEvent;
        GameData.Instance.IsPauseChangeEvent += PauseEvent;
    }

    public override void Show()
    {
        AudioManger.Instance.PlaySound(AudioManger.SoundName.AotemanTailuoSkill2, 0);
        AudioManger.Instance.PlaySound(AudioManger.SoundName.AotemanTailuoSkill2Sound, 0);
        base.Show();
        leftPS.Play();
        rightPS.Play();
        // Resetting to the centre lets a new cast start from the origin even if an earlier run
        // ended early.
        leftObj.localPosition = new Vector3(0, 0, 0);
        // Two Yoyo loops go 0 to -20 in 1 s and back to 0 in 1 s, 2 s in total, with OutQuad
        // applied on each leg.
        leftObj.DOLocalMove(new Vector3(-20f, 0, 0), 1f).SetLoops(2, LoopType.Yoyo).SetEase(Ease.OutQuad).OnComplete(SkillEnd);
        rightObj.localPosition = new Vector3(0, 0, 0);
        rightObj.DOLocalMove(new Vector3(20, 0, 0), 1f).SetLoops(2, LoopType.Yoyo).SetEase(Ease.OutQuad).OnComplete(SkillEnd);
    }

    void SkillEnd()
    {
        // Both tweens call SkillEnd; the early return waits until neither wave is still running
        // before hiding.
        if (DOTween.IsTweening(leftObj) || DOTween.IsTweening(rightObj))
            return;
        Hide();
    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("ZombieBeAttack"))
        {
            ZombieObs zombie = col.transform.parent.GetComponent<ZombieObs>();
            if (zombie != null)
            {
                zombie.BeAttack(realDamage, zombie.transform.position, isCriti, canAttackFlyZombie, BeAttackType.SkillAttack);
                AttackZombieBack(zombie);
            }
        }
    }

    void PauseEvent(bool ispause)
    {
        if (ispause)
        {
            // Both waves must pause together, or SkillEnd would keep waiting on the paused one.
            leftObj.DOPause();
            rightObj.DOPause();
        }
        else
        {
            leftObj.DOPlay();
            rightObj.DOPlay();
        }
    }
}
