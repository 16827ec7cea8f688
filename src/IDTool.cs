/// <summary>
/// 模型与技能 Id 的拆分：Id = 类型*100 + 等级（如 301 为类型 3 的 1 级，1201 为技能种类 12 的 1 级）。
/// </summary>
public static class IDTool
{
    public static int GetModelType(int id)
    {
        return id / 100;
    }

    public static int GetModelLevel(int id)
    {
        return id % 100;
    }
}
