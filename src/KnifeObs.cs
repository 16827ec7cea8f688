/*
 * Moving knife hazard. SetData reads its damage, subscribes to pause changes and starts an endless
 * DOTween up-and-down loop, which PauseEvent pauses and resumes. GetItem hurts the player and
 * shoves them 5 units along the way they face, while OnTriggerEnter hurts zombies the knife
 * touches.
 */
using UnityEngine;
using DG.Tweening;

public class KnifeObs : ObstacleBase
{
    public float moveDelayTime;
    public float moveUseTime;
    float damage;
    Sequence quence;
    ZombieObs zombie;
    public override void SetData(int id)
    {
        base.SetData(id);
        // Removing before adding keeps a single subscription when SetData runs again, so one pause
        // change never calls PauseEvent twice.
        GameData.Instance.IsPauseChangeEvent -= PauseEvent;
        GameData.Instance.IsPauseChangeEvent += PauseEvent;
        damage = ObstacleData.Instance.GetDamage(id);
  
        // The old loop is killed first so two tweens never drive the same transform.
        if (quence != null)
        {
            quence.Kill();
        }
        quence = DOTween.Sequence();
        // Rises 8 units from where it is after moveDelayTime and holds 1 second; the Yoyo loop
        // then plays it back down, forever.
        quence.Append(transform.DOLocalMoveY(8f, moveUseTime).SetDelay(moveDelayTime).SetRelative());
        quence.AppendInterval(1f);
        quence.SetLoops(-1, LoopType.Yoyo);
        quence.Play();
    }
    public override void GetItem()
    {
        base.GetItem();
        PlayerController.Instance.BeAttack(damage);
        if (PlayerController.Instance.curFaceDirection == FaceDirection.Right)
        {
            PlayerController.Instance.transform.DOLocalMoveX(5, 0.3f).SetRelative();
        }
        else
        {
            PlayerController.Instance.transform.DOLocalMoveX(-5, 0.3f).SetRelative();
        }
    }
    void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("ZombieBeAttack"))
        {
            // The hit collider is a child; its ZombieObs sits on the parent.
            if ((zombie = col.transform.parent.GetComponent<ZombieObs>()) != null)
            {
                zombie.BeObstacleHurt();
            }
        }
    }
    void PauseEvent(bool ispause)
    {
        if (ispause)
        {
            quence.Pause();
        }
        else
        {
            quence.Play();
        }
    }
}
