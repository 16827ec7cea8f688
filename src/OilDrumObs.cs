/*
 * Explosive drum that blows up after enough hits and damages nearby zombies. SetData re-arms it by
 * activating it and clearing its hit tallies, so a reused drum starts fresh. BeAttack counts hits,
 * and once past the threshold it plays effects, damages tagged zombies inside effectRadius and
 * recycles itself, then passes the hit on to the base class.
 */
using UnityEngine;

public class OilDrumObs : ObstacleBase
{
    protected float beAttackDamage = 0;
    protected int beAttackCount = 0;
    ZombieObs zombie;
    /// <summary>
    /// Radius in world units of the blast's overlap sphere.
    /// </summary>
    float effectRadius = 8f;

    public override void SetData(int id)
    {
        base.SetData(id);
        isActive = true;
        beAttackDamage =  0f;
        beAttackCount = 0;
    }
    public override bool BeAttack(float damamge, int damageTimes = 1)
    {
        // An inactive drum ignores hits and reports false.
        if (!isActive)
        {
            return false;
        }
        beAttackDamage += damamge;
        beAttackCount += damageTimes;
        // Counts hits, not damage: with damageTimes 1, the fourth hit makes the count 4 and sets
        // off the blast.
        if (beAttackCount > 3)
        {
            SceneParticleController.Instance.PlayParticle("FX_feidabaozha", transform.position + new Vector3(0,0,-3f), 1f);
            CameraFollow.Instance.Shake(0.5f,0.5f,0f);
            AudioManger.Instance.PlaySound(AudioManger.SoundName.ArmFeiDanQiang);
            var colliders = Physics.OverlapSphere(transform.position, effectRadius);
            for (int i = 0; i < colliders.Length; i++)
            {
                if (!colliders[i].CompareTag("ZombieBeAttack"))
                {
                    continue;
                }
                // Only colliders tagged ZombieBeAttack count; the ZombieObs sits on the collider's
                // parent.
                if ((zombie = colliders[i].transform.parent.GetComponent<ZombieObs>()) != null)
                {
                    zombie.BeFlyBombDamage();
                }
            }
            Recycle();
        }
        return base.BeAttack(damamge, damageTimes);
    }
}
