/// <summary>
/// 引导气泡的箭头方向（GuideDescData 里按名字解析）
/// </summary>
public enum DirectionType
{
    Up,
    Down,
    Left,
    Right,
}
