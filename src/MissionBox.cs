/*
 * HUD task line: Init caches the selected level, subscribes to GameData's kill-count event and
 * writes the current count at once. It then spawns a mission pop-up from DropItemPool under this
 * object. The float count is cast to int for display, so 12.7 shows as 12.
 */
using UnityEngine;
using PathologicalGames;

/// <summary>
/// HUD 上的关卡任务（无尽模式不显示）：显示当前关卡和本局击杀数。
/// </summary>
public class MissionBox : MonoBehaviour
{
    public tk2dTextMesh missionText;

    private int level;

    public void Init()
    {
        level = PlayerData.Instance.GetSelectedLevel();
        // GameData.OnDisable 会清空订阅，先退订再订阅避免重复
        GameData.Instance.KillCountChangeEvent -= UpdateKillCount;
        GameData.Instance.KillCountChangeEvent += UpdateKillCount;
        UpdateKillCount(GameData.Instance.curKillCount);
        // 开局弹出任务提示（MissionTextItem 自己回收到 DropItemPool）
        Transform missionTextItem = PoolManager.Pools["DropItemPool"].Spawn("MissionTextItem");
        missionTextItem.SetParent(transform);
        missionTextItem.localPosition = Vector3.zero;
        missionTextItem.GetComponent<MissionTextItem>().Show();
    }

    private void UpdateKillCount(float killCount)
    {
        missionText.text = "第" + level + "关 击杀僵尸：" + (int)killCount;
    }
}
