using UnityEngine;

/// <summary>
/// 暂停界面（"GamePause"）：打开时暂停游戏，继续/返回键恢复，重新开始重载游戏场景。
/// </summary>
public class GamePauseControllor : UIBoxBase
{
    public static GamePauseControllor Instance;

    public override void Init()
    {
        Instance = this;
    }

    public override void Show()
    {
        base.Show();
        GameController.Instance.PauseGame();
    }

    public override void Back()
    {
        ResumeButtonOnClick();
    }

    public void ResumeButtonOnClick()
    {
        AudioManger.Instance.PlaySound(AudioManger.SoundName.ButtonClick);
        Hide();
        GameController.Instance.ResumeGame();
    }

    public void RestartButtonOnClick()
    {
        AudioManger.Instance.PlaySound(AudioManger.SoundName.ButtonClick);
        GameController.Instance.RestartGame();
    }
}
