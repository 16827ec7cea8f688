using UnityEngine;

/// <summary>
/// 陷阱的基类（飞刀、钉子、油桶）：被主角碰到后不回收，留在原地；可被主角的普通攻击打中。
/// </summary>
public class ObstacleBase : ItemBase
{
    /// <summary>
    /// 被主角攻击：返回是否起了作用（失效的陷阱返回 false）。
    /// </summary>
    public virtual bool BeAttack(float damage, int damageTimes = 1)
    {
        return isActive;
    }
}
