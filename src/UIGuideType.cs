/// <summary>
/// 新手引导的界面提示类型，None 为没有显示中的引导（GuideDescData 里按名字解析）
/// </summary>
public enum UIGuideType
{
    None,
    GamePlayerUIRightGuide,
}
