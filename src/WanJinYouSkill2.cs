/*
 * At cast time, a ray along the facing direction collects the zombies in a 17-unit line. The skill
 * then moves down at a slant from a high local start until its local height falls to 5. On impact
 * it plays a particle and a sound and damages the collected zombies that are still active. It then
 * clears the list and hides, so its targets are fixed when cast, not when it lands.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WanJinYouSkill2 : PlayerSkillBase
{
    public List<ZombieObs> colliderInZombieObs = new List<ZombieObs>();
    public ParticleSystem particle;
    float forwardSpeed = 50;//向前的速度
    float downSpeed = 27;//重力
    Vector3 faceDir;

    public override void Init(int skillid)
    {
        base.Init(skillid);
    }

    public override void Show()
    {
        AudioManger.Instance.PlaySound(AudioManger.SoundName.AotemanSaiwenSkill3, 0);
        base.Show();
        if (particle != null)
        {
            particle.Play();
        }
        StartCoroutine("ForwardMove");
    }

    IEnumerator ForwardMove()
    {
        faceDir = PlayerController.Instance.curFaceDirection == FaceDirection.Right ? Vector3.right : Vector3.left;
        // Starting 1.5 units behind and one unit below lets zombies right beside the player be
        // caught.
        Vector3 startPos = transform.position - Vector3.up - faceDir * 1.5f;
        // RaycastAll returns every collider along the ray, not just the first, so the whole line
        // is struck.
        var rayHits = Physics.RaycastAll(startPos, faceDir, 17);
        foreach (var hit in rayHits)
        {
            ZombieObs zombieobs = hit.transform.GetComponent<ZombieObs>();
            if (zombieobs != null)
            {
                colliderInZombieObs.Add(zombieobs);
            }
        }
        transform.localPosition = new Vector3(-2, 13f, 0);
        // Each second it moves 50 units forward and 27 down, so falling from 13 to 5 takes about 8
        // / 27 ≈ 0.3 s.
        while (transform.localPosition.y > 5f)
        {
            transform.Translate((faceDir * forwardSpeed + -Vector3.up * downSpeed) * Time.deltaTime);
            yield return null;
        }
        SceneParticleController.Instance.PlayParticle("FX_wanjinyou_jn02_02", transform.position - Vector3.up * 4, 1f, null);
        AudioManger.Instance.PlaySound(AudioManger.SoundName.AotemanSaiwenSkill3Sound, 0);
        for (int i = 0; i < colliderInZombieObs.Count; i++)
        {
            // Zombies gathered at cast time are damaged only if they are still isActive at impact.
            if (colliderInZombieObs[i].isActive)
            {
                colliderInZombieObs[i].BeAttack(realDamage, colliderInZombieObs[i].transform.position, isCriti, canAttackFlyZombie, BeAttackType.SkillAttack);
                AttackZombieBack(colliderInZombieObs[i]);
            }
        }
        // Clearing the list keeps this cast's targets from being hit again by the next Show.
        colliderInZombieObs.Clear();
        Hide();
    }
}
