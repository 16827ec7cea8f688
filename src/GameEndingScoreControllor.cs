/*
 * Fills the result screen from the shared GameData each time it is shown: win or loss text, score,
 * coins, kills, distance and a one-line list of collected rewards. Init only registers the static
 * Instance, so it must run before anything reaches this box through Instance. The restart button
 * hands control straight to GameController.
 */
using System.Text;
using UnityEngine;

/// <summary>
/// 结算界面（"GameEndingScore"）：显示本局结果（GameData），重新开始重载游戏场景。
/// </summary>
public class GameEndingScoreControllor : UIBoxBase
{
    public static GameEndingScoreControllor Instance;

    public tk2dTextMesh resultText;
    public tk2dTextMesh scoreText;
    public tk2dTextMesh coinText;
    public tk2dTextMesh killText;
    public tk2dTextMesh distanceText;
    public tk2dTextMesh rewardText;

    public override void Init()
    {
        Instance = this;
    }

    public override void Show()
    {
        base.Show();
        GameData data = GameData.Instance;
        resultText.text = data.IsWin ? "通关成功" : "挑战失败";
        // Score, kill count and distance are cast to int, which truncates toward zero, so a score
        // of 1234.9 shows as 1234.
        scoreText.text = ((int)data.curScore).ToString();
        coinText.text = data.curCoin.ToString();
        killText.text = ((int)data.curKillCount).ToString();
        distanceText.text = ((int)data.curDistance).ToString();

        // 本局收集的水果/药材，例如 "Apple x2 Banana x0 ..."
        StringBuilder sb = new StringBuilder();
        foreach (var pair in data.RewardDictionary)
        {
            if (sb.Length > 0)
                sb.Append(' ');
            sb.Append(pair.Key).Append(" x").Append(pair.Value);
        }
        rewardText.text = sb.ToString();
    }

    public void RestartButtonOnClick()
    {
        AudioManger.Instance.PlaySound(AudioManger.SoundName.ButtonClick);
        GameController.Instance.RestartGame();
    }
}
