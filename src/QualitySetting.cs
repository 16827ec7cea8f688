/*
 * Classifies the device as Low, Middle or High quality once, from graphics API and hardware specs,
 * and stores the result in a shared static field.
 */
using UnityEngine;
using UnityEngine.Rendering;

public static class QualitySetting {

  public static DeviceQualityLevel deviceQualityLevel = DeviceQualityLevel.Low;

  public static bool IsHighQuality {
    get {
      return deviceQualityLevel == DeviceQualityLevel.High;
    }
  }

  public static void Init() {
    // Any graphics API other than OpenGLES3 falls into Low, not just OpenGL ES 2.
    if (SystemInfo.graphicsDeviceVersion.ToLower().Contains("opengl es 2") || SystemInfo.graphicsDeviceType != GraphicsDeviceType.OpenGLES3) {
      deviceQualityLevel = DeviceQualityLevel.Low;//配置为低质量的设备
      return;
    }

    // Memory sizes are in megabytes, so 512 graphics, 2048 system and 4 cores gives High.
    if (SystemInfo.graphicsMemorySize > 180 && SystemInfo.systemMemorySize > 1024 && SystemInfo.processorCount > 2) {
      deviceQualityLevel = DeviceQualityLevel.High;//配置都高的设备
    } else {
      deviceQualityLevel = DeviceQualityLevel.Middle;//默认其他设备都是中等质量
    }
  }
}
