/*
 * Runs an area-of-effect spark attack on the side the player faces. Show places the box trigger
 * and the particle emitter to the left or right of the skill, then starts a coroutine. While the
 * duration lasts, that coroutine hits every zombie currently inside the trigger once per interval,
 * then it hides the skill. Trigger enter and exit events keep zombieList equal to the set of
 * zombies inside, and Show clears the list each time. Time does not count down while the game is
 * paused.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 玛格丽特机器狗技能
/// </summary>
public class BaoQiangSkill2 : PlayerSkillBase
{
    /// <summary>
    /// 电火花粒子
    /// </summary>
    public ParticleSystem skillPS;

    private Transform psTran;
    private BoxCollider boxCollider;
    private ZombieObs zombie;
    /// <summary>
    /// Zombies currently inside the box trigger, each listed at most once; filled by OnTriggerEnter
    /// and trimmed by OnTriggerExit and HurtAllZombie.
    /// </summary>
    private List<ZombieObs> zombieList = new List<ZombieObs>();

    public override void Init(int skillid)
    {
        base.Init(skillid);

        psTran = skillPS.transform;
        boxCollider = transform.GetComponent<BoxCollider>();
    }

    public override void Show()
    {
        AudioManger.Instance.PlaySound(AudioManger.SoundName.AotemanChudaiSkill3, 0);
        zombieList.Clear();
        base.Show();

        if (PlayerController.Instance.curFaceDirection == FaceDirection.Right)
        {
            boxCollider.center = new Vector3(5, 0, 0);
            // Facing right, the sparks sit 2 units below the centre with no rotation. Facing left,
            // they sit 1 unit above it and are turned 180 degrees about z, mirroring the effect
            // toward the -5 collider centre.
            psTran.localPosition = new Vector3(0, -2, -2);
            psTran.localEulerAngles = Vector3.zero;
        }
        else
        {
            boxCollider.center = new Vector3(-5, 0, 0);
            psTran.localPosition = new Vector3(0, 1, -2);
            psTran.localEulerAngles = new Vector3(0,0,180);
        }

        // Started by name, so it can also be stopped by the same string.
        StartCoroutine("IEHurtAllZombie");
    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("ZombieBeAttack"))
        {
            zombie = col.transform.parent.GetComponent<ZombieObs>();
            if (zombie != null && !zombieList.Contains(zombie))
            {
                zombieList.Add(zombie);
            }
        }
    }

    private void OnTriggerExit(Collider col)
    {
        if (col.CompareTag("ZombieBeAttack"))
        {
            zombie = col.transform.parent.GetComponent<ZombieObs>();
            if (zombie != null && zombieList.Contains(zombie))
            {
                zombieList.Remove(zombie);
            }
        }
    }

    /// <summary>
    /// 对区内的攻击所有僵尸
    /// </summary>
    /// <returns></returns>
    private IEnumerator IEHurtAllZombie()
    {
        float dTime = duration;
        // iTime begins equal to interval and the test below is strictly greater, so the first hit
        // lands on the second frame, once one frame's deltaTime has been added. For example, with
        // interval 0.5 and 60 fps, hits land at about 0.017 s, then every 0.5 s after that.
        float iTime = interval;
        while (dTime > 0)
        {
            // While paused, neither dTime nor iTime changes, so a pause does not shorten the skill
            // or trigger a hit.
            while (GameData.Instance.IsPause)
            {
                yield return null;
            }

            if (iTime > interval)
            {
                skillPS.Play();
                iTime = 0;
                HurtAllZombie();
            }
            float dt = Time.deltaTime;
            dTime -= dt;
            iTime += dt;
            yield return null;
        }
        Hide();
    }

    /// <summary>
    /// 攻击列表内的单位
    /// </summary>
    private void HurtAllZombie()
    {
        // First every active zombie is damaged, then inactive ones are pruned in a second pass
        // that runs backward, so RemoveAt never shifts an index that has not been checked yet.
        int count = zombieList.Count;
        for (int i = 0; i < count; i++)
        {
            if (zombieList[i].isActive)
            {
                zombieList[i].BeAttack(realDamage, zombieList[i].transform.position, isCriti, canAttackFlyZombie, BeAttackType.SkillAttack);
                AttackZombieBack(zombieList[i]);
            }
        }

        for (int i = count - 1; i >= 0; i--)
        {
            if (!zombieList[i].isActive)
            {
                zombieList.RemoveAt(i);
            }
        }
    }
}
