/*
 * Shows the beginner-guide finger and bubble on an object that stays active: the parameterless
 * Show and Hide overrides toggle only those children, and Show does not register with
 * GameUIManager as the base does. curGuideType holds the guide on screen; Hide(type) acts only for
 * that type, clears it and then asks PlayerController for the next step.
 */
using UnityEngine;

/// <summary>
/// 新手引导的手指和气泡（"UIGuide"）：物体本身保持激活，只开关 finger / bubbleTip。
/// 手指步骤由 PlayerController 在主角走到位置后 Hide，Hide 随即进入下一步引导。
/// </summary>
public class UIGuideControllor : UIBoxBase
{
    public static UIGuideControllor Instance;

    /// <summary>
    /// 僵尸是否可以走动：新手引导进行中僵尸原地不动，引导结束（第 6 步）时 PlayerController 设为 true
    /// </summary>
    public bool IsZombieMove = true;

    public GameObject finger;
    public GameObject bubbleTip;
    public tk2dTextMesh bubbleText;
    public Transform bubbleArrow;

    private UIGuideType curGuideType = UIGuideType.None;

    public override void Init()
    {
        Instance = this;
        // Zombies stand still while the new-player state is set.
        IsZombieMove = !PlayerData.Instance.GetNewPlayerState();
        curGuideType = UIGuideType.None;
    }

    public UIGuideType GetGuideType()
    {
        return curGuideType;
    }

    public void Show(UIGuideType type)
    {
        curGuideType = type;
        Show();
    }

    /// <summary>
    /// 只处理正在显示的那种引导：关闭并显示下一步
    /// </summary>
    public void Hide(UIGuideType type)
    {
        // Stale or None requests are ignored, so one step cannot advance the guide twice.
        if (curGuideType != type || type == UIGuideType.None)
            return;

        Hide();
        PlayerController.Instance.ShowNewPlayerGuide();
    }

    /// <summary>
    /// 气泡提示：desc 为文字，offset 为相对本物体的位置，direction 为箭头指向
    /// </summary>
    public void ShowBubbleTip(DirectionType direction, string desc, Vector3 offset)
    {
        bubbleTip.SetActive(true);
        bubbleText.text = desc;
        bubbleTip.transform.localPosition = offset;
        float angle = 0f;
        // Turns the arrow around z; any other direction keeps 0, the Down pose.
        switch (direction)
        {
            case DirectionType.Down: angle = 0f; break;
            case DirectionType.Up: angle = 180f; break;
            case DirectionType.Left: angle = -90f; break;
            case DirectionType.Right: angle = 90f; break;
        }
        bubbleArrow.localEulerAngles = new Vector3(0f, 0f, angle);
    }

    public override void Show()
    {
        // With no guide type set, the finger stays hidden.
        finger.SetActive(curGuideType != UIGuideType.None);
    }

    public override void Hide()
    {
        curGuideType = UIGuideType.None;
        finger.SetActive(false);
        bubbleTip.SetActive(false);
    }
}
