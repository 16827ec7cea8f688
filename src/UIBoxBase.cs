using UnityEngine;

/// <summary>
/// 界面模块基类。Show/Hide 打开/关闭模块自己的 GameObject；Show 同时告诉 GameUIManager
/// 该模块在最上层（安卓返回键发给它）。Back 默认不响应返回键，需要响应的模块自己重写。
/// </summary>
public abstract class UIBoxBase : MonoBehaviour
{
    /// <summary>
    /// 由 GameUIManager.Init 调用，子类在这里设置自己的 Instance。
    /// </summary>
    public abstract void Init();

    public virtual void Show()
    {
        gameObject.SetActive(true);
        GameUIManager.Instance.SetOnScreen(this);
    }

    public virtual void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 安卓返回键。基类忽略返回键。
    /// </summary>
    public virtual void Back()
    {
    }
}
