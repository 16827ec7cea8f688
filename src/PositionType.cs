/// <summary>
/// 僵尸出生位置的参照（ZombieGroupData 里按名字解析）：玩家、摄像机或本段道路起点
/// </summary>
public enum PositionType
{
    PlayerPosition,
    CameraPosition,
    RoadPosition,
}
