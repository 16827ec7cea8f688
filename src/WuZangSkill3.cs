/*
 * Fires a series of projectiles one after another in the player's facing direction, and each hits
 * any zombie it touches on trigger entry. Show resets every projectile and restarts the launch
 * coroutine. Tween completions hide finished projectiles, and pause changes freeze and resume
 * their tweens.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class WuZangSkill3 : PlayerSkillBase
{
    public Transform[] moveObjs;

    private Vector3 rotation;
    private Vector3 pos;
    private float posPSZ;

    public override void Init (int skillid)
    {
        base.Init (skillid);
        // Removing the handler before adding it keeps repeated Init calls from subscribing
        // PauseEvent more than once.
        GameData.Instance.IsPauseChangeEvent -= PauseEvent;
        GameData.Instance.IsPauseChangeEvent += PauseEvent;
    }
    public override void Show ()
    {
        AudioManger.Instance.PlaySound (AudioManger.SoundName.AotemanAisiSkill2, 0.0f);        
        AudioManger.Instance.PlaySound (AudioManger.SoundName.AotemanAisiSkill2Sound, 0.3f);
        base.Show ();
        for (int i = 0; i < moveObjs.Length; i++) {
            moveObjs[i].localPosition = new Vector3 (0, 0, 0);
            moveObjs[i].gameObject.SetActive (false);
        }
        // Stopping by name first means a second Show restarts the sequence instead of running two
        // sequences in parallel.
        StopCoroutine ("MoveSkill");
        StartCoroutine ("MoveSkill");
    }



    IEnumerator MoveSkill ()
    {
        for (int i = 0; i < moveObjs.Length; i++) {
            // The pause flag only gates the next launch; it does not lengthen the 0.3 second
            // waits.
            while (GameData.Instance.isPause) {
                yield return null;
            }
            // Direction is read per projectile, so turning mid-sequence sends later projectiles
            // the other way. The child's local z offset flips sign together with the 180 degree
            // turn.
            if (PlayerController.Instance.curFaceDirection == FaceDirection.Right) {
                rotation = new Vector3 (0, 0, 0);
                pos = transform.position + new Vector3 (20, 0, 0);
                posPSZ = -8;
            } else {
                rotation = new Vector3 (0, 180, 0);
                pos = transform.position + new Vector3 (-20, 0, 0);
                posPSZ = 8;
            }
            moveObjs [i].gameObject.SetActive (true);
            moveObjs[i].GetChild(0).transform.localPosition = new Vector3(moveObjs[i].GetChild(0).transform.localPosition.x,moveObjs[i].GetChild(0).transform.localPosition.y,posPSZ);
            moveObjs [i].rotation = Quaternion.Euler (rotation);           
            // Each flight lasts 0.4 seconds and starts 0.3 seconds after the previous one, so
            // neighbouring flights overlap by 0.1 seconds.
            moveObjs [i].DOMove (pos, 0.4f).SetEase (Ease.Linear).OnComplete (MoveEnd);
            yield return new WaitForSeconds (0.3f);
           
        }
		// With three projectiles, the last launches at 0.6 s and lands at 1.0 s, and Hide comes at
		// 1.1 s.
		yield return new WaitForSeconds(0.2f);
		base.Hide();
    }
    void MoveEnd ()
    {
        for (int i = 0; i < moveObjs.Length; i++) {
            // Any tween completion sweeps all projectiles, deactivating each one DOTween no longer
            // reports as tweening.
            if (!DOTween.IsTweening (moveObjs [i])) {
                moveObjs [i].gameObject.SetActive (false);            
            }
        }
    }

    void OnTriggerEnter (Collider col)
    {
        if (col.CompareTag ("ZombieBeAttack")) {
            ZombieObs zombie = col.transform.parent.GetComponent<ZombieObs> ();
            if (null != zombie) {
                // There is no interval or list here; each trigger entry deals one hit.
                zombie.BeAttack (realDamage, zombie.transform.position, isCriti, canAttackFlyZombie, BeAttackType.SkillAttack);
                AttackZombieBack(zombie);
            }
        }
    }
    void PauseEvent (bool ispause)
    {
        // Only the projectile tweens are paused here; the coroutine waits in MoveSkill keep
        // running.
        if (ispause) {
            for (int i = 0; i < moveObjs.Length; i++) {
                DOTween.Pause (moveObjs [i]);
            }
        } else {
            for (int i = 0; i < moveObjs.Length; i++) {
                DOTween.Play (moveObjs [i]);
            }
        }
    }
}
