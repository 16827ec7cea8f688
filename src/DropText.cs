/*
 * Pops a pooled text object from zero scale to double scale over 0.5s and keeps it for two seconds
 * in total. It then deactivates itself and returns to the drop pool.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class DropText : MonoBehaviour
{
    public void Show()
    {
        // Restarting the coroutine lets a reused instance begin its timing afresh.
        StopCoroutine("MoveEffect");
        StartCoroutine("MoveEffect");
    }

    IEnumerator MoveEffect()
    {
        transform.localScale = Vector3.zero;
        transform.DOScale(Vector3.one * 2,0.5f).SetEase(Ease.OutExpo);

        yield return new WaitForSeconds(2f);

        Recycle();
    }

    void Recycle()
    {
        gameObject.SetActive(false);
        SingletonBase<DropItemManage>.Instance.Recycle(transform);
    }
}
