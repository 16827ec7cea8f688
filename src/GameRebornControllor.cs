/*
 * Both buttons recycle zombies before changing state. Reborn clears all but the boss ahead of
 * GameController.Reborn. Give up clears every zombie and hides this box before the ending-score
 * module is shown, so that module becomes the newest entry in GameUIManager's list and gets the
 * back key.
 */
using UnityEngine;

/// <summary>
/// 复活界面（"GameReborn"）：复活清掉除 Boss 外的僵尸并复活主角；放弃清掉所有僵尸并显示结算。
/// 返回键等于放弃。
/// </summary>
public class GameRebornControllor : UIBoxBase
{
    public static GameRebornControllor Instance;

    public override void Init()
    {
        Instance = this;
    }

    public override void Back()
    {
        GiveUpButtonOnClick();
    }

    public void RebornButtonOnClick()
    {
        AudioManger.Instance.PlaySound(AudioManger.SoundName.ButtonClick);
        CreateSectionManager.Instance.RecycleAllZombieWithoutBoss();
        GameController.Instance.Reborn();
        Hide();
    }

    public void GiveUpButtonOnClick()
    {
        AudioManger.Instance.PlaySound(AudioManger.SoundName.ButtonClick);
        CreateSectionManager.Instance.RecycleAllZombie();
        Hide();
        GameUIManager.Instance.ShowModule(UISceneModuleType.GameEndingScore);
    }
}
