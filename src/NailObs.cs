/*
 * Spike trap whose visible part and separate collider rise and fall in step, driven by two
 * matching DOTween loops. SetData reads the damage, fills zero timings with 1 second and rebuilds
 * both loops, and PauseEvent pauses or resumes them together when the game pauses. GetItem damages
 * the player and pushes them 5 units the way they face.
 */
using UnityEngine;
using DG.Tweening;


public class NailObs : ObstacleBase
{
    public float moveDelayTime;
    public float moveUseTime;
    public Transform moveTrans;
    public Transform moveCollider;
    float damage;
    Sequence quence;
    Sequence colliderQuence;
    public override void SetData(int id)
    {
        base.SetData(id);
        // Unsubscribing first leaves one handler however often SetData runs.
        GameData.Instance.IsPauseChangeEvent -= PauseEvent;
        GameData.Instance.IsPauseChangeEvent += PauseEvent;
        damage = ObstacleData.Instance.GetDamage(id);

        // A zero timing becomes 1 second, and the field keeps that value for later calls.
        if (moveDelayTime == 0)
        {
            moveDelayTime = 1f;
        }
        if (moveUseTime == 0)
        {
            moveUseTime = 1;
        }

        // Both sequences are always built together, so testing quence alone also covers
        // colliderQuence.
        if (quence != null)
        {
            quence.Kill();
            colliderQuence.Kill();
        }
        quence = DOTween.Sequence();
        // Rises 2.2 units after moveDelayTime, holds for moveDelayTime, then Yoyo reverses it.
        // With the defaults: 1s wait, 1s up, 1s hold, then the mirror.
        quence.Append(moveTrans.DOLocalMoveY(2.2f, moveUseTime).SetDelay(moveDelayTime).SetRelative());
        quence.AppendInterval(moveDelayTime);
        quence.SetLoops(-1, LoopType.Yoyo);
        quence.Play();

        colliderQuence = DOTween.Sequence();
        // Same timings as the visible part, so the hitbox stays aligned with the spikes.
        colliderQuence.Append(moveCollider.DOLocalMoveY(2.2f, moveUseTime).SetDelay(moveDelayTime).SetRelative());
        colliderQuence.AppendInterval(moveDelayTime);
        colliderQuence.SetLoops(-1, LoopType.Yoyo);
        colliderQuence.Play();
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
    void PauseEvent(bool ispause)
    {
        if (ispause)
        {
            quence.Pause();
            colliderQuence.Pause();
        }
        else
        {
            quence.Play();
            colliderQuence.Play();
        }
    }
}
