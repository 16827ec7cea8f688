using System;
using UnityEngine;

public static class ToolController
{
    /// <summary>
    /// 以 center 为圆心、radius 为半径的圆上的点；角度单位为度，从 +x 逆时针量（90 为正上方）。
    /// </summary>
    public static Vector3 GetDropPosition(Vector3 center, float radius, float angle)
    {
        double rad = angle * Math.PI / 180.0;
        return center + new Vector3((float)Math.Cos(rad), (float)Math.Sin(rad), 0f) * radius;
    }
}
