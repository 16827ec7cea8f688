/*
 * Skill that slides itself 20 units in the player's facing direction at 30 units per second, then
 * hides. Show plays sounds and particles, records the start position and starts ForwardMove. Every
 * zombie entering the trigger on the way is frozen and then damaged and knocked back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WuZangSkill2 : PlayerSkillBase
{
    public ParticleSystem particle;

    Vector3 startPos;
    List<ZombieObs> colliderInZombieObs = new List<ZombieObs>();
    float moveDis = 20f;
    float speed = 30;

    public override void Init(int skillid)
    {
        base.Init(skillid);
        colliderInZombieObs.Clear();
    }

    public override void Show()
    {
        AudioManger.Instance.PlaySound(AudioManger.SoundName.AotemanAisiSkill3);
        AudioManger.Instance.PlaySound(AudioManger.SoundName.AotemanAisiSkill3Sound,0.3f);
        base.Show();
        if (particle != null)
        {
            particle.Play();
        }
        startPos = transform.position;
        // Started by name.
        StartCoroutine("ForwardMove");
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("ZombieBeAttack"))
        {
            ZombieObs zo = other.transform.parent.GetComponent<ZombieObs>();

            if (zo != null)
            {
                // The freeze is applied before the damage hit.
                zo.BeFrozen(2);
                zo.BeAttack(realDamage, zo.transform.position, isCriti, canAttackFlyZombie, BeAttackType.SkillAttack);
                AttackZombieBack(zo);
            }
        }
    }

    IEnumerator ForwardMove()
    {
        Vector3 dir;
        if (PlayerController.Instance.curFaceDirection == FaceDirection.Right)
        {
            dir = Vector3.right;
        }
        else
        {
            dir = Vector3.left;
        }
        // Distance is measured from startPos, so 20 units at 30 per second take about 0.67 s, with
        // at most one frame's step of overshoot.
        while ((transform.position - startPos).magnitude < moveDis)
        {
            // Scaling by Time.deltaTime keeps the speed frame-rate independent.
            transform.Translate(dir * speed * Time.deltaTime);
            yield return null;
        }
        FinishSkill();
    }

    void FinishSkill()
    {
        Hide();
    }
}
