/// <summary>
/// 局内道具按钮，值即 PlayerSkillData 的 Id
/// </summary>
public enum PlayerSkillItemType
{
    ProtectShield = 1,
    FlyBomb = 2,
    BulletTime = 3,
}
