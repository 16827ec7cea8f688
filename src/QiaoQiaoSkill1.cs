/*
 * Fires a projectile that starts four units ahead of the player at height 3 and slides 15 units in
 * the facing direction over 0.3 s. It hits zombies its trigger touches and hides when the move
 * completes.
 */
using UnityEngine;
using DG.Tweening;

public class QiaoQiaoSkill1 : PlayerSkillBase
{
    public override void Show()
    {
        AudioManger.Instance.PlaySound(AudioManger.SoundName.AotemanTailuoSkill1, 0);
        AudioManger.Instance.PlaySound(AudioManger.SoundName.AotemanTailuoSkill1Sound, 0.3f);
        base.Show();
        if (PlayerController.Instance.curFaceDirection == FaceDirection.Right)
        {
            this.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
            // Setting the local position first makes the DOMove target read the new start, so the
            // end is 15 units past it in world space.
            this.transform.localPosition = new Vector3(4, 3, 0);
            this.transform.DOMove(this.transform.position + new Vector3(15, 0, 0), 0.3f).SetEase(Ease.Linear).OnComplete(SkillEnd);
        }
        else
        {
            // A 180 degree turn about Y mirrors the visual to face left.
            this.transform.rotation = Quaternion.Euler(new Vector3(0, 180, 0));
            this.transform.localPosition = new Vector3(-4, 3, 0);
            this.transform.DOMove(this.transform.position + new Vector3(-15, 0, 0), 0.3f).SetEase(Ease.Linear).OnComplete(SkillEnd);
        }
    }

    void SkillEnd()
    {
        Hide();
    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("ZombieBeAttack"))
        {
            // The tagged collider is a child object; the ZombieObs is found on its parent.
            ZombieObs zombie = col.transform.parent.GetComponent<ZombieObs>();
            if (zombie != null)
            {
                zombie.BeAttack(realDamage, zombie.transform.position, isCriti, canAttackFlyZombie, BeAttackType.SkillAttack);
                AttackZombieBack(zombie);
            }
        }
    }
}
