/*
 * Animates a spawned power pickup in local space. It moves from the start point to a landing point
 * over 0.5s, then to a fixed corner position over 1s, and finally hands itself back to the drop
 * pool.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class DropPower : MonoBehaviour
{
    private Vector3 startPos;
    private Vector3 endPos;

    public void Move(Vector3 startPos, Vector3 endPos)
    {
        // Stopping the coroutine first means a reused instance restarts its sequence instead of
        // running two at once.
        StopCoroutine("MoveEffect");
        this.startPos = startPos;
        this.endPos = endPos;
        StartCoroutine("MoveEffect");
    }

    IEnumerator MoveEffect()
    {
        transform.localPosition = startPos;
        transform.DOLocalMove(endPos, 0.5f).SetEase(Ease.OutQuint);

        yield return new WaitForSeconds(0.5f);

        endPos = new Vector3(-170, 170, 0);
        transform.DOLocalMove(endPos, 1f).SetEase(Ease.OutQuint);

        yield return new WaitForSeconds(1f);

        SingletonBase<DropItemManage>.Instance.Recycle(transform);
    }
}
