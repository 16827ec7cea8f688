/// <summary>
/// 成就类型
/// </summary>
public enum AchievementType
{
    Use_Prop,
}
