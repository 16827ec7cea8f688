/// <summary>
/// 主角跑动方向，None 为停下
/// </summary>
public enum RunDirection
{
    None,
    Left,
    Right,
}
