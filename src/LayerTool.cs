using UnityEngine;

/// <summary>
/// 层工具
/// </summary>
public static class LayerTool
{
    /// <summary>
    /// 设置 root 的层，includeChildren 为 true 时包括所有子孙物体
    /// </summary>
    public static void ChangeGameObjLayer(Transform root, int layer, bool includeChildren)
    {
        root.gameObject.layer = layer;
        if (!includeChildren)
            return;

        for (int i = 0; i < root.childCount; i++)
        {
            ChangeGameObjLayer(root.GetChild(i), layer, true);
        }
    }
}
