/// <summary>
/// 每日任务类型
/// </summary>
public enum DailyMissionType
{
    UseProp,
}
