using DG.Tweening;
using UnityEngine;

public class ShowLabel : MonoBehaviour
{
    public EasyFontTextMesh coutText;

    public ShowLabel()
    {
        return;
    }

    private void Recycle()
    {
        base.gameObject.SetActive(false);
        SingletonBase<DropItemManage>.Instance.Recycle(base.transform);
        return;
    }

    public void Show(string text)
    {
        Sequence sequence1;
        // The text mesh is fetched again on every Show, replacing any value set in the inspector.
        this.coutText = base.GetComponent<EasyFontTextMesh>();
        base.gameObject.SetActive(true);
        this.coutText.text = text;
        // The label slides in from x -600 to the origin, waits 0.8 seconds, then slides out to x
        // 600, about 1.6 seconds in all.
        base.transform.position = new Vector3(-600f, 0f, 0f);
        sequence1 = DOTween.Sequence();
        Sequence sequence2 = sequence1;
        Transform transform1 = base.transform;
        Vector3 vector1 = Vector3.zero;
        sequence2.Append(transform1.DOMove(vector1, 0.4f, false).SetEase(Ease.OutBounce));
        sequence1.Append(base.transform.DOMove(new Vector3(600f, 0f, 0f), 0.4f, false).SetEase(Ease.InBounce).SetDelay(0.8f));
        // Recycling runs only after the sequence completes; a killed sequence leaves the label
        // active.
        sequence1.OnComplete(new TweenCallback(this.Recycle));
        return;
    }
}
