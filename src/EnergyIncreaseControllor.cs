/*
 * Sells a permanent energy increase through billing. It saves ownership, hides the HUD buy button
 * and resumes the game whether the player buys or closes.
 */
using UnityEngine;

/// <summary>
/// 永久能量提升（"EnergyIncrease"，技能冷却减半）。GamePlayerUIControllor 打开前已暂停游戏，
/// 关闭时恢复。购买走计费，未支付则界面保持打开。
/// </summary>
public class EnergyIncreaseControllor : UIBoxBase
{
    public override void Init()
    {
    }

    /// <summary>
    /// Back behaves like close, so the game is resumed either way.
    /// </summary>
    public override void Back()
    {
        CloseButtonOnClick();
    }

    public void BuyButtonOnClick()
    {
        AudioManger.Instance.PlaySound(AudioManger.SoundName.ButtonClick);
        // The product id is the enum name. If payment fails, the window stays open and the game
        // stays paused.
        if (!BillingService.Pay(UISceneModuleType.EnergyIncrease.ToString()))
        {
            Debug.Log("EnergyIncrease: unpaid");
            return;
        }
        PlayerData.Instance.SetForeverEnergyIncrease(1);
        PlayerData.Instance.SaveData();
        // 已拥有，HUD 上的购买按钮隐藏（与 GamePlayerUIControllor.Init 一致）
        GamePlayerUIControllor.Instance.energyIncreaseButtonGO.SetActive(false);
        Hide();
        GameController.Instance.ResumeGame();
    }

    public void CloseButtonOnClick()
    {
        AudioManger.Instance.PlaySound(AudioManger.SoundName.ButtonClick);
        Hide();
        GameController.Instance.ResumeGame();
    }
}
