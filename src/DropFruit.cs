/*
 * Animates a dropped item in two eased stages: first from startPos to endPos in half a second,
 * then to a fixed local spot chosen by whether the object's name contains coin. Afterwards it
 * hands the transform back to DropItemManage for reuse. Calling Move again stops and restarts the
 * sequence.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;


public class DropFruit : MonoBehaviour
{
    private Vector3 startPos;
    private Vector3 endPos;

    public void Move(Vector3 startPos, Vector3 endPos)
    {
        StopCoroutine("MoveEffect");
        this.startPos = startPos;
        this.endPos = endPos;
        StartCoroutine("MoveEffect");
    }

    private IEnumerator MoveEffect()
    {
        transform.localPosition = startPos;
        transform.DOLocalMove(endPos, 0.5f).SetEase(Ease.OutQuint);
        yield return new WaitForSeconds(0.5f);
        if (transform.name.Contains("coin"))
        {
            endPos = new Vector3(-185, 207);
        }
        else
        {
            endPos = new Vector3(-351, 195);
        }

        transform.DOLocalMove(endPos, 1f).SetEase(Ease.OutQuint);
        yield return new WaitForSeconds(1f);
        SingletonBase<DropItemManage>.Instance.Recycle(transform);
    }
}
