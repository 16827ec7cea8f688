/// <summary>
/// 主角身上的特效
/// </summary>
public enum PlayerParticleType
{
    ProtectShield,
    Attack1,
    Attack2,
    Attack3,
}
