/*
 * Timed hint box: InitData must be called before Show to set the hint type and the callback. Show
 * restarts the IEShowHint coroutine by name, so showing it again while a hint is up resets the
 * timer instead of running two timers.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 局内提示（"HintInGame"）：显示提示文字 showTime 秒后关闭并调用回调。
/// </summary>
public class HintInGameControllor : UIBoxBase
{
    public enum HintType
    {
        Win,    // 通关
    }

    public delegate void HintCallBack();

    public static HintInGameControllor Instance;

    public tk2dTextMesh hintText;
    public float showTime = 2f;

    private HintType hintType;
    private HintCallBack callBack;

    public override void Init()
    {
        Instance = this;
    }

    public void InitData(HintType type, HintCallBack callBack)
    {
        this.hintType = type;
        this.callBack = callBack;
    }

    public override void Show()
    {
        base.Show();
        switch (hintType)
        {
            case HintType.Win:
                hintText.text = "通关成功！";
                break;
        }
        StopCoroutine("IEShowHint");
        StartCoroutine("IEShowHint");
    }

    IEnumerator IEShowHint()
    {
        yield return new WaitForSeconds(showTime);
        // The callback is taken and cleared before Hide, so it runs once and only after the box is
        // already closed.
        HintCallBack finished = callBack;
        callBack = null;
        Hide();
        if (finished != null)
        {
            finished();
        }
    }
}
