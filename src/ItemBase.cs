using UnityEngine;
using PathologicalGames;

/// <summary>
/// 关卡中可回收物体（道具、陷阱、僵尸）的基类：从 ItemPool 生成，Init → ItemOtherInfo → SetData。
/// 主角的触发器碰到子物体上 tag 为 Item 的碰撞体时，调用其父物体上的 GetItem。
/// </summary>
public class ItemBase : MonoBehaviour
{
    public bool isActive = false;       // 是否仍可交互（被拾取/死亡后为 false）

    public virtual void Init()
    {
        isActive = true;
    }

    public virtual void SetData(int id)
    {
    }

    /// <summary>
    /// 被主角碰到；基类没有效果，由子类决定（道具拾取、陷阱伤害）。
    /// </summary>
    public virtual void GetItem()
    {
    }

    /// <summary>
    /// 回收到 ItemPool（隐藏并留待复用）。
    /// </summary>
    public void Recycle()
    {
        PoolManager.Pools["ItemPool"].Despawn(transform);
    }
}
