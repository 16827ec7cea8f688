/*
 * Currency gift box opened mid-run with a pay point and a callback; the caller pauses the game
 * before showing it. Only when BillingService.Pay reports success is the matching currency added
 * and saved. After that the box hides, the game resumes and the stored callback runs once. Closing
 * drops the callback and resumes without a reward.
 */
using UnityEngine;

/// <summary>
/// 金币/钻石礼包（"GiftPackage"）。HUD 道具钱不够时先暂停再打开，关闭时恢复游戏。
/// 购买走计费；支付成功后发放货币，关闭界面、恢复游戏，再调用回调（回调会重新检查钱够不够）。
/// </summary>
public class GiftPackageControllor : UIBoxBase
{
    public delegate void GiftBuyEventHandler();

    public static GiftPackageControllor Instance;

    // 礼包内容：金币礼包 1000 金币，钻石礼包 50 钻石（都够买任意一个局内道具，见 PlayerSkillData）
    private const int CoinGiftCoin = 1000;
    private const int JewelGiftJewel = 50;

    public tk2dTextMesh descText;

    private PayType payType;
    private GiftBuyEventHandler buyHandler;

    public override void Init()
    {
        Instance = this;
    }

    public void Show(PayType payType, GiftBuyEventHandler handler)
    {
        this.payType = payType;
        this.buyHandler = handler;
        if (payType == PayType.JewelGift)
            descText.text = "钻石礼包：" + JewelGiftJewel + " 钻石";
        else
            descText.text = "金币礼包：" + CoinGiftCoin + " 金币";
        Show();
    }

    public override void Back()
    {
        CloseButtonOnClick();
    }

    public void BuyButtonOnClick()
    {
        AudioManger.Instance.PlaySound(AudioManger.SoundName.ButtonClick);
        // On a failed payment the box stays open and the game stays paused, so the player can
        // retry or close.
        if (!BillingService.Pay(payType.ToString()))
        {
            Debug.Log("GiftPackage " + payType + ": unpaid");
            return;
        }
        if (payType == PayType.JewelGift)
            PlayerData.Instance.AddItemNum(PlayerData.ItemType.Jewel, JewelGiftJewel);
        else
            PlayerData.Instance.AddItemNum(PlayerData.ItemType.Coin, CoinGiftCoin);
        PlayerData.Instance.SaveData();

        // The handler is copied and the field cleared before Hide, so the callback runs at most
        // once per Show and a later Close cannot run it.
        GiftBuyEventHandler handler = buyHandler;
        buyHandler = null;
        Hide();
        // 先恢复游戏，回调（护盾、飞弹、能量瓶）在非暂停状态下开始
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
