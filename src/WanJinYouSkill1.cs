/*
 * Runs a damage skill aimed the way the player faces: for its duration it damages each active
 * zombie in its trigger at every interval and fires one bullet effect per tick, then hides. Show
 * stores the facing direction, turns the skill to match and restarts the damage coroutine. The
 * trigger callbacks keep the target list that coroutine reads, and ParticleMove reads the stored
 * direction.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WanJinYouSkill1 : PlayerSkillBase
{
    private List<ZombieObs> colliderInZombieObs = new List<ZombieObs>();
    private Transform particle;
    /// <summary>
    /// Set by Show and read once by ParticleMove when a bullet starts, so each bullet keeps the
    /// direction stored at that moment.
    /// </summary>
    private Vector3 faceDir;

    public override void Init(int skillid)
    {
        base.Init(skillid);
        // Emptying the list on Init drops zombies collected during an earlier use.
        colliderInZombieObs.Clear();
    }

    public override void Show()
    {
		AudioManger.Instance.PlaySound(AudioManger.SoundName.AotemanSaiwenSkill2, 0);
		AudioManger.Instance.PlaySound(AudioManger.SoundName.AotemanSaiwenSkill2Sound, 0);

        base.Show();
        faceDir = (PlayerController.Instance.curFaceDirection == FaceDirection.Right) ? Vector3.right : Vector3.left;
        // A yaw of 180 degrees turns the skill's local right toward the left.
        transform.localEulerAngles = new Vector3(0, (faceDir.x > 0) ? 0 : 180);

        // Stopping the coroutine by name first means a repeated Show restarts the full duration
        // instead of running two damage loops.
        StopCoroutine("IEReduceZombieObsHP");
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
            if (iTime > interval)
            {
                iTime = 0;
                for (int i = 0, iMax = colliderInZombieObs.Count; i < iMax; i++)
                {
                    if (colliderInZombieObs[i].gameObject.activeInHierarchy)
                    {
                        colliderInZombieObs[i].BeAttack(realDamage, colliderInZombieObs[i].transform.position, isCriti, canAttackFlyZombie, BeAttackType.SkillAttack);
                        AttackZombieBack(colliderInZombieObs[i]);
                    }
                }

                // Each damage tick fires one bullet effect from the skill's current position.
                // Each bullet flies on its own on the particle controller, so it is recycled even when
                // the next one is fired or the skill hides before it lands.
                particle = SceneParticleController.Instance.PlayParticle("FX_zidan_jiatelin", transform.position, -1);
                SceneParticleController.Instance.StartCoroutine(ParticleMove(particle));
            }
            float dt = Time.deltaTime;
            dTime -= dt;
            iTime += dt;
            yield return null;
        }
        colliderInZombieObs.Clear();
        Hide();
		AudioManger.Instance.StopSound(AudioManger.SoundName.AotemanSaiwenSkill2Sound);
    }

    private IEnumerator ParticleMove(Transform particle)
    {
        float time = 0.3f;
        // Turning the bullet the same way as the skill makes its local right, along which
        // Translate moves it in local space, point in the facing direction.
        particle.localEulerAngles = new Vector3(0, (faceDir.x > 0) ? 0 : 180);
        while (time > 0)
        {
            float dt = Time.deltaTime;
            time -= dt;
            // At 40 units per second for 0.3 seconds, the bullet travels about 12 units before it
            // is recycled.
            particle.Translate(Vector3.right * 40 * dt);
            yield return null;
        }
        SceneParticleController.Instance.Recycle(particle);
    }

}
