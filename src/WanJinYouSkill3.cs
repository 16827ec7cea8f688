/*
 * Skill that fires each object in moveObjs in turn, 0.3 s apart, flying 20 units in the player's
 * facing direction over 0.4 s. Zombies reaching this component's trigger take damage and
 * knockback. Show hides and recentres all objects and restarts the launch coroutine. Before each
 * launch it waits out any pause, while flying tweens are paused and resumed by the handler
 * subscribed in Init. The skill hides itself 0.2 s after the last launch interval.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class WanJinYouSkill3 : PlayerSkillBase
{
    public Transform[] moveObjs;
    Vector3 rotation;
    Vector3 pos;
    float posPSZ;

    public override void Init(int skillid)
    {
        base.Init(skillid);
        // Removing before adding keeps repeated Init calls from subscribing the handler twice.
        GameData.Instance.IsPauseChangeEvent -= PauseEvent;
        GameData.Instance.IsPauseChangeEvent += PauseEvent;
    }

    public override void Show()
    {
        AudioManger.Instance.PlaySound(AudioManger.SoundName.AotemanSaiwenSkill1);
        base.Show();
        for (int i = 0; i < moveObjs.Length; i++)
        {
            moveObjs[i].localPosition = new Vector3(0, 0, 0);
            moveObjs[i].gameObject.SetActive(false);
        }
        // Stopping by name ends any sequence still running, so a second Show starts again from the
        // first object.
        StopCoroutine("MoveSkill");
        StartCoroutine("MoveSkill");
    }

    IEnumerator MoveSkill()
    {
        for (int i = 0; i < moveObjs.Length; i++)
        {
            // Pause is only checked before each launch, not during the waits between launches.
            while(GameData.Instance.isPause)
            {
                yield return null;
            }
            //计算方向和目标距离
            if (PlayerController.Instance.curFaceDirection == FaceDirection.Right)
            {
                rotation = new Vector3(0, 0, 0);
                // The target is taken from the skill's position at each launch, so later objects
                // start from wherever the skill is then.
                pos = transform.position + new Vector3(20, 0, 0);
                posPSZ = -8;
            }
            else
            {
                rotation = new Vector3(0, 180, 0);
                pos = transform.position + new Vector3(-20, 0, 0);
                posPSZ = 8;
            }
            AudioManger.Instance.PlaySound(AudioManger.SoundName.AotemanSaiwenSkill1Sound);
            
            moveObjs[i].gameObject.SetActive(true);
            moveObjs[i].GetChild(0).transform.localPosition = new Vector3(moveObjs[i].GetChild(0).transform.localPosition.x, moveObjs[i].GetChild(0).transform.localPosition.y, posPSZ);
            moveObjs[i].rotation = Quaternion.Euler(rotation);
            // Each tween lasts 0.4 s but the next launch comes after 0.3 s, so consecutive objects
            // overlap for 0.1 s in flight.
            moveObjs[i].DOMove(pos, 0.4f).SetEase(Ease.Linear).OnComplete(MoveEnd);
            yield return new WaitForSeconds(0.3f);
        }
        // The last object launches, then 0.3 s plus 0.2 s pass, so its 0.4 s flight ends 0.1 s
        // before the skill hides.
        yield return new WaitForSeconds(0.2f);
        FinishSkill();
    }

    void MoveEnd()
    {
        // Runs on every tween's completion and hides only objects no longer tweening, so ones
        // still in flight stay visible.
        for (int i = 0; i < moveObjs.Length; i++)
        {
            if (!moveObjs[i].DOIsTweening())
                moveObjs[i].gameObject.SetActive(false);
        }
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("ZombieBeAttack"))
        {
            ZombieObs zo = col.transform.parent.GetComponent<ZombieObs>();
            if (zo != null)
            {
                zo.BeAttack(realDamage, zo.transform.position, isCriti, canAttackFlyZombie, BeAttackType.SkillAttack);
                // Knockback is applied after damage, using the base class helper.
                AttackZombieBack(zo);
            }
        }
    }

    /// <summary>
    /// Pauses or resumes the DOTween tweens on every object, keeping flights in step with the
    /// game's pause state.
    /// </summary>
    void PauseEvent(bool ispause)
    {
        if (ispause)
        {
            for (int i = 0; i < moveObjs.Length; i++)
            {
                moveObjs[i].DOPause();
            }
        }
        else
        {
            for (int i = 0; i < moveObjs.Length; i++)
            {
                moveObjs[i].DOPlay();
            }
        }
    }
    void FinishSkill()
    {
        Hide();
    }
}
