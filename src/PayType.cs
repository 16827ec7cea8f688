/// <summary>
/// 礼包/计费点
/// </summary>
public enum PayType
{
    CoinGift,
    JewelGift,
    MustKill,
    FreeMustKill,
}
