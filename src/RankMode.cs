/// <summary>
/// 编辑器排路方式
/// </summary>
public enum RankMode
{
    None,
    Spiral,
}
