/*
 * A dialog that shows and hides only its content child, so the object stays active. The close
 * button then either advances the newbie guide or resumes the game.
 */
using UnityEngine;

/// <summary>
/// 对话框（"DialogBox"）：物体本身保持激活，只开关 content。
/// Show 为新手引导的一步，关闭后进入下一步；ShowBoss 为 Boss 介绍，关闭后恢复战斗。
/// </summary>
public class DialogBox : UIBoxBase
{
    public static DialogBox Instance;

    public GameObject content;
    public tk2dTextMesh descText;

    /// <summary>
    /// Set by whichever Show call ran last, and read on close to choose between resuming and
    /// advancing the guide.
    /// </summary>
    private bool isBossDialog = false;

    public override void Init()
    {
        Instance = this;
    }

    public void Show(string desc)
    {
        isBossDialog = false;
        descText.text = desc;
        Show();
    }

    public void ShowBoss(string desc)
    {
        isBossDialog = true;
        descText.text = desc;
        Show();
    }

    public override void Show()
    {
        content.SetActive(true);
    }

    public override void Hide()
    {
        content.SetActive(false);
    }

    public void CloseButtonOnClick()
    {
        // A click while the content is hidden does nothing, so the guide cannot advance twice.
        if (!content.activeSelf)
            return;

        AudioManger.Instance.PlaySound(AudioManger.SoundName.ButtonClick);
        Hide();
        if (isBossDialog)
            GamePlayerUIControllor.Instance.ResumeGame();
        else
            PlayerController.Instance.ShowNewPlayerGuide();
    }
}
