/// <summary>
/// 计费版本：普通版、审核版、广电版
/// </summary>
public enum PayVersionItemType
{
    Normal,
    ShenHe,
    GuangDian,
}
