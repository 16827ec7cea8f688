/*
 * Toggles only the Camera component, never the GameObject, so the object stays active for code
 * that looks it up. Awake turns rendering off, so the guide camera stays dark until Show.
 */
using UnityEngine;

/// <summary>
/// 新手引导相机（"GuideCamera"，渲染第 9 层）：平时关闭，引导第 2 步打开，引导结束关闭。
/// 物体保持激活（CameraFollow 在 Start 里读取它的 Camera）。
/// </summary>
public class GuideCameraControllor : MonoBehaviour
{
    public static GuideCameraControllor Instance;

    private Camera guideCamera;

    void Awake()
    {
        Instance = this;
        guideCamera = GetComponent<Camera>();
        guideCamera.enabled = false;
    }

    public void Show()
    {
        guideCamera.enabled = true;
    }

    public void Hide()
    {
        guideCamera.enabled = false;
    }
}
