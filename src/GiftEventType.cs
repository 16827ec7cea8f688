/// <summary>
/// 礼包统计事件：玩家主动打开或自动弹出
/// </summary>
public enum GiftEventType
{
    Activate,
    Auto,
}
