/// <summary>
/// 设备画质等级
/// </summary>
public enum DeviceQualityLevel
{
    Low,
    Middle,
    High,
}
