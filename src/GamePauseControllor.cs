/*
 * Freezes the run in Show and undoes the same three things on resume: GameController's pause
 * state, every DOTween tween and player input. The Android back key and the resume button share
 * one path.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 暂停界面（"GamePause"）：打开时暂停游戏（音乐、主角、僵尸、所有 Tween），继续/返回键恢复，重新开始重载游戏场景。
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
        // 死亡动作期间（返回键）不暂停
        if (PlayerController.Instance.isDead)
            return;
        base.Show();
        GameController.Instance.PauseGame();
        DOTween.PauseAll();
        // 按住的移动键在暂停中不再移动主角（PlayerController 的移动不看暂停）
        PlayerController.Instance.isCanHandlePlayer = false;
    }

    public override void Back()
    {
        // Back goes through the resume button handler, so the click sound plays and every pause
        // effect set in Show is undone.
        ResumeButtonOnClick();
    }

    public void ResumeButtonOnClick()
    {
        AudioManger.Instance.PlaySound(AudioManger.SoundName.ButtonClick);
        Hide();
        PlayerController.Instance.isCanHandlePlayer = true;
        DOTween.PlayAll();
        GameController.Instance.ResumeGame();
    }

    public void RestartButtonOnClick()
    {
        AudioManger.Instance.PlaySound(AudioManger.SoundName.ButtonClick);
        GameController.Instance.RestartGame();
    }
}
