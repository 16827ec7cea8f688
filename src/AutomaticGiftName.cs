/// <summary>
/// 自动弹出的礼包
/// </summary>
public enum AutomaticGiftName
{
    DoubleCoin,
}
