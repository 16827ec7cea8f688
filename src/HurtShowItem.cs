/*
 * Shows a damage number at a given position. Critical hits are drawn larger, shifted right and
 * white; other hits are smaller and green. The number then rises and returns to the drop pool when
 * the tween completes.
 */
using UnityEngine;
using DG.Tweening;

public class HurtShowItem : MonoBehaviour
{
    public tk2dTextMesh showText;

    public void Show(Vector3 pos, int hurtValue, bool isCritical)
    {
        transform.position = pos;
        showText.text = hurtValue.ToString();

        if (isCritical)
        {
            showText.transform.localScale = new Vector3(1.2f, 1.2f);
            showText.transform.localPosition = new Vector3(100, 13, 0);
            showText.color = new Color(1, 1, 1, 1);
        }
        else
        {
            showText.transform.localPosition = new Vector3(0, 13, 0);
            showText.transform.localScale = new Vector3(0.8f, 0.8f);
            showText.color = new Color(71f/255f, 1, 171f/255f, 1);
        }

        // SetRelative makes 20 an offset from the current y rather than an absolute height.
        transform.DOMoveY(20, 0.5f).SetEase(Ease.OutBack).SetRelative().OnComplete(() =>
        {
            SingletonBase<DropItemManage>.Instance.Recycle(transform);
        });
    }
}
