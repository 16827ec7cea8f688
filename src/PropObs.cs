/*
 * GetItem clears isActive first, so any repeat call returns early. It then plays the named effect,
 * if one is set, and returns the object to the pool.
 */
using UnityEngine;

/// <summary>
/// 可拾取道具的基类：GetItem 做公共的拾取工作（失效、拾取特效、回收到 ItemPool），子类再加自己的效果。
/// </summary>
public class PropObs : ItemBase
{
    public string getEffectName = "";   // 拾取特效（ItemEffectsPool 中的预设名）；为空则不播放

    public override void GetItem()
    {
        if (!isActive)
        {
            return;
        }
        isActive = false;
        if (!string.IsNullOrEmpty(getEffectName))
        {
            ItemEffect.Instance.PlayItemEffect(transform.position, getEffectName, 0f);
        }
        Recycle();
    }
}
