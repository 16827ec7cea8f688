/// <summary>
/// 场景名，ToString 即场景名
/// </summary>
public enum SceneType
{
    UIScene,
    GameScene,
}
