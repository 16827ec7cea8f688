/*
 * Clamps progress into 0..1 and writes it as fill's x scale, so 1.3 becomes 1 and -0.2 becomes 0.
 */
using UnityEngine;

/// <summary>
/// 不用遮罩的进度条：按比例（0..1）缩放 fill 的 localScale.x。
/// </summary>
public class ProgressBarNoMask : MonoBehaviour
{
    public Transform fill;
    public float value = 1f;

    public void SetProgress(float progress)
    {
        value = Mathf.Max(0f, Mathf.Min(1f, progress));
        Vector3 scale = fill.localScale;
        fill.localScale = new Vector3(value, scale.y, scale.z);
    }
}
