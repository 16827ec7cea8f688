/*
 * Runs an area skill that damages every zombie inside its trigger at a fixed interval for a set
 * duration. The trigger callbacks keep a list of zombies in range, and the coroutine started by
 * Show reads that list on each tick. When the duration runs out, the coroutine stops the effect,
 * clears the list, hides the skill and stops the looping sound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WuZangSkill1 : PlayerSkillBase
{
    public ParticleSystem particle;
    /// <summary>
    /// OnTriggerEnter fills this list and OnTriggerExit empties it. It has no duplicate check, so a
    /// zombie entering through two tagged colliders is listed twice and hit twice per tick.
    /// </summary>
    private List<ZombieObs> colliderInZombieObs = new List<ZombieObs>();

    public override void Init (int skillid)
    {        
        base.Init (skillid);
        // Clearing here drops zombies left over from a previous use.
        colliderInZombieObs.Clear ();
    }
    public override void Show ()
    {
        AudioManger.Instance.PlaySound (AudioManger.SoundName.AotemanAisiSkill1, 0.0f);
        AudioManger.Instance.PlaySound (AudioManger.SoundName.AotemanAisiSkill1Sound, 0.0f);
        base.Show ();
        if (null != particle) {
            particle.Play ();
        }        
        // The coroutine is started by name, and the list it reads is updated by the trigger
        // callbacks while it runs.
        StartCoroutine ("IEReduceZombieObsHP");
    }
    void OnTriggerEnter (Collider other)
    {
        if (other.CompareTag ("ZombieBeAttack")) {
            ZombieObs zombie = other.transform.parent.GetComponent<ZombieObs> ();
            if (null != zombie) {                
                colliderInZombieObs.Add (zombie);
            }
        }
    }
    void OnTriggerExit (Collider other)
    {
        if (other.CompareTag ("ZombieBeAttack")) {
            ZombieObs zombie = other.transform.parent.GetComponent<ZombieObs> ();
            if (null != zombie) {                
                if (colliderInZombieObs.Contains (zombie)) {
                    colliderInZombieObs.Remove (zombie);
                }
            }
        }
    }

    private IEnumerator IEReduceZombieObsHP ()
    {
        // Because iTime starts at interval, the first tick fires on the second pass. For example,
        // an interval of 0.5 plus a dt of 0.016 gives 0.516, which exceeds 0.5.
        float dTime = duration, iTime = interval;
        while (dTime > 0) {
            // While the game is paused, neither counter advances, so paused time counts toward
            // neither the duration nor the interval.
            while (GameData.Instance.IsPause) {
                yield return null;
            }
            if (iTime > interval) {
                iTime = 0;
                int lenght = colliderInZombieObs.Count;

                for (int i = 0; i < lenght; i++) {
                    ZombieObs zombie = colliderInZombieObs [i];
                    // Zombies deactivated while inside the area stay in the list but are skipped.
                    if (zombie.gameObject.activeInHierarchy) {
                        zombie.BeAttack (realDamage, zombie.transform.position, isCriti, canAttackFlyZombie, BeAttackType.SkillAttack);
                        AttackZombieBack(zombie);
                    }
                }
            }
            float dt = Time.deltaTime;
            dTime -= dt;
            iTime += dt;
            yield return null;
        }
        if (null != particle) {
            particle.Stop ();
        }
        // Clearing before Hide means the next Show starts with no stale entries.
        colliderInZombieObs.Clear ();
		base.Hide();
        AudioManger.Instance.StopSound (AudioManger.SoundName.AotemanAisiSkill1Sound);
    }
}
