using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Pops in over 0.2 s, holds, then shrinks over 0.3 s from 1 s and returns itself to the pool;
/// visible about 1.3 s in all.
/// </summary>
public class MissionTextItem : MonoBehaviour
{
    public void Show()
    {
        transform.localScale = Vector3.zero;
        transform.DOScale(new Vector3(1,1,1),0.2f);
        transform.DOScale(Vector3.zero,0.3f).SetDelay(1f).OnComplete(Recycle);
    }
    void Recycle()
    {
        DropItemManage.Instance.Recycle(transform);
    }
}
