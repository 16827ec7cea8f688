/// <summary>
/// 受击类型：普通攻击、重击（第三段，可击飞）、技能
/// </summary>
public enum BeAttackType
{
    LightAttack,
    HardAttack,
    SkillAttack,
}
