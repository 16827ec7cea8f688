/*
 * A pooled text label that slides in from x = -600 to the origin with a bounce, waits 0.8 seconds,
 * slides out to x = 600, then deactivates and returns itself to DropItemManage.
 */
using DG.Tweening;
using UnityEngine;

public class ShowLabel : MonoBehaviour
{
    public EasyFontTextMesh coutText;

    private void Recycle()
    {
        base.gameObject.SetActive(false);
        SingletonBase<DropItemManage>.Instance.Recycle(base.transform);
    }

    public void Show(string text)
    {
        // The text mesh is fetched again on every Show, so it replaces any value set in the
        // inspector.
        this.coutText = base.GetComponent<EasyFontTextMesh>();
        base.gameObject.SetActive(true);
        this.coutText.text = text;
        base.transform.position = new Vector3(-600f, 0f, 0f);
        Sequence sequence = DOTween.Sequence();
        sequence.Append(base.transform.DOMove(Vector3.zero, 0.4f, false).SetEase(Ease.OutBounce));
        sequence.Append(base.transform.DOMove(new Vector3(600f, 0f, 0f), 0.4f, false).SetEase(Ease.InBounce).SetDelay(0.8f));
        sequence.OnComplete(this.Recycle);
    }
}
