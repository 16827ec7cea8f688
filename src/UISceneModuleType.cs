/// <summary>
/// 界面模块
/// </summary>
public enum UISceneModuleType
{
    /// <summary>
    /// Values follow declaration order: GamePlayerUI is 0 and LevelSelect is 6.
    /// </summary>
    GamePlayerUI,
    GamePause,
    GameReborn,
    HintInGame,
    GameEndingScore,
    EnergyIncrease,
    LevelSelect,
}
