/*
 * Runs an area that is placed beside the player and, at each interval until its duration runs out,
 * damages every active zombie inside its trigger, then hides itself. Show mirrors the start offset
 * by facing direction and starts the coroutine; the trigger callbacks keep the list of zombies
 * that the coroutine hits.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class QiaoQiaoSkill2 : PlayerSkillBase
{

    public ParticleSystem leftParticle;

    public ParticleSystem rightParticle;

    public Vector3 startPos = new Vector3(6, 3, 0);


    private List<ZombieObs> colliderInZombieObs = new List<ZombieObs>();


    public override void Show()
    {
		AudioManger.Instance.PlaySound(AudioManger.SoundName.AotemanTailuoSkill3, 0);
		AudioManger.Instance.PlaySound(AudioManger.SoundName.AotemanTailuoSkill3Sound, 0);
        base.Show();

        if (PlayerController.Instance.curFaceDirection == FaceDirection.Right)
        {
            this.transform.localPosition = startPos;
            rightParticle.gameObject.SetActive(true);
            leftParticle.gameObject.SetActive(false);
        }
        else{
            // When facing left the x offset is negated, so (6, 3, 0) becomes (-6, 3, 0), and the
            // left particle is shown instead.
            Vector3 tempStartPos = startPos;
            tempStartPos.x = -tempStartPos.x;
            this.transform.localPosition = tempStartPos;
            rightParticle.gameObject.SetActive(false);
            leftParticle.gameObject.SetActive(true);
        }
        StartCoroutine("IEReduceZombieObsHP");
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("ZombieBeAttack"))
        {
            ZombieObs z = other.transform.parent.GetComponent<ZombieObs>();
            if (z != null)
            {
                colliderInZombieObs.Add(z);
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("ZombieBeAttack"))
        {
            ZombieObs z = other.transform.parent.GetComponent<ZombieObs>();
            if (z != null && colliderInZombieObs.Contains(z))
            {
                colliderInZombieObs.Remove(z);
            }
        }
    }


    private IEnumerator IEReduceZombieObsHP()
    {

        float dTime = duration;
        float iTime = interval;
        while (dTime > 0)
        {
            while (GameData.Instance.IsPause) yield return null;
            // iTime starts equal to interval and the test is strict, so the first hit lands on the
            // second frame, after one frame's delta has been added.
            if (iTime > interval)
            {
                iTime = 0;
                for (int i = 0, iMax = colliderInZombieObs.Count; i < iMax; i++)
                {
                    // Inactive zombies stay in the list but are skipped.
                    if (colliderInZombieObs[i].gameObject.activeInHierarchy)
                    {
                        colliderInZombieObs[i].BeAttack(realDamage, colliderInZombieObs[i].transform.position, isCriti, canAttackFlyZombie, BeAttackType.SkillAttack);
                        AttackZombieBack(colliderInZombieObs[i]);
                    }
                }
            }
            float dt = Time.deltaTime;
            dTime -= dt;
            iTime += dt;
            yield return null;
        }
        // The list is emptied before hiding so that a later Show starts with no zombies left over.
        colliderInZombieObs.Clear();
        Hide();
		AudioManger.Instance.StopSound(AudioManger.SoundName.AotemanTailuoSkill3Sound);
    }
}
