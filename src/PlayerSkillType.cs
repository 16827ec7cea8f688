/// <summary>
/// 主角三个技能，值即技能数组下标
/// </summary>
public enum PlayerSkillType
{
    Skill1 = 0,
    Skill2 = 1,
    Skill3 = 2,
}
