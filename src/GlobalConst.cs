/// <summary>
/// 跨场景的全局状态
/// </summary>
public static class GlobalConst
{
    /// <summary>
    /// 游戏场景所有管理器初始化完毕（GameController.Start 末尾设置，LoadingPage 加载前清除）
    /// </summary>
    public static bool IsReady = false;

    /// <summary>
    /// 进入界面场景时要打开的模块
    /// </summary>
    public static UISceneModuleType ShowModuleType = UISceneModuleType.LevelSelect;

    /// <summary>
    /// LoadingPage 要加载的场景；本工程只有游戏场景，默认即它
    /// </summary>
    public static SceneType SceneName = SceneType.GameScene;
}
