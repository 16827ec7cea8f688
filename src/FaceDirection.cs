/// <summary>
/// 主角朝向
/// </summary>
public enum FaceDirection
{
    Left,
    Right,
}
