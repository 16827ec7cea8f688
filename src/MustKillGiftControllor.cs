/*
 * Missile gift box with the same buy and close flow as the currency gift, except that no currency
 * is granted; the stored callback is the whole reward. FreeMustKill skips BillingService entirely,
 * and isAuto only changes the log text on a failed payment.
 */
using UnityEngine;

/// <summary>
/// 必杀礼包（"MustKillGift"，回调发射飞弹）。调用方先暂停游戏再打开，关闭时恢复。
/// FreeMustKill 免费直接领取，MustKill 走计费；isAuto 表示由局内礼包道具自动弹出。
/// </summary>
public class MustKillGiftControllor : UIBoxBase
{
    public delegate void GiftBuyEventHandler();

    public static MustKillGiftControllor Instance;

    public tk2dTextMesh descText;

    private PayType payType;
    private GiftBuyEventHandler buyHandler;
    private bool isAuto;

    public override void Init()
    {
        Instance = this;
    }

    public void Show(PayType payType, GiftBuyEventHandler handler, bool isAuto)
    {
        this.payType = payType;
        this.buyHandler = handler;
        this.isAuto = isAuto;
        descText.text = payType == PayType.FreeMustKill ? "免费必杀：飞弹轰炸" : "必杀礼包：飞弹轰炸";
        Show();
    }

    public override void Back()
    {
        CloseButtonOnClick();
    }

    public void BuyButtonOnClick()
    {
        AudioManger.Instance.PlaySound(AudioManger.SoundName.ButtonClick);
        // The && short-circuits, so Pay is called only for paid types, and a free claim always
        // goes on to the callback.
        if (payType != PayType.FreeMustKill && !BillingService.Pay(payType.ToString()))
        {
            Debug.Log("MustKillGift " + payType + (isAuto ? " (auto)" : " (activate)") + ": unpaid");
            return;
        }
        GiftBuyEventHandler handler = buyHandler;
        buyHandler = null;
        Hide();
        // 先恢复游戏，飞弹在非暂停状态下发射
        GameController.Instance.ResumeGame();
        if (handler != null)
        {
            handler();
        }
    }

    public void CloseButtonOnClick()
    {
        AudioManger.Instance.PlaySound(AudioManger.SoundName.ButtonClick);
        buyHandler = null;
        Hide();
        GameController.Instance.ResumeGame();
    }
}
