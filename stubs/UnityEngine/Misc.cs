// Stand-in for Unity's small services: Debug, Application, Screen, SystemInfo, LayerMask, attributes, UnityEngine.UI.
using System;
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>
        /// Every level goes to standard output, with warnings and errors marked only by a text
        /// prefix, not to Unity's console.
        /// </summary>
        public static void Log(object message) { Console.Out.WriteLine(message); }
        public static void LogWarning(object message) { Console.Out.WriteLine("[Warning] " + message); }
        public static void LogError(object message) { Console.Out.WriteLine("[Error] " + message); }
    }

    public static class Application
    {
        public static int targetFrameRate = -1;
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 1280 by 720, where Unity reports the real screen.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
        public static int sleepTimeout = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    // Host/test side sets these; the defaults describe a mid-range device.
    public static class SystemInfo
    {
        public static GraphicsDeviceType graphicsDeviceType { get; set; } = GraphicsDeviceType.OpenGLES3;
        public static string graphicsDeviceVersion { get; set; } = "OpenGL ES 3.0";
        public static int graphicsMemorySize { get; set; } = 1024;
        public static int processorCount { get; set; } = 4;
        public static int systemMemorySize { get; set; } = 3072;
    }

    public struct LayerMask
    {
        static readonly Dictionary<string, int> builtin = new Dictionary<string, int>
        { { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 } };
        int mask;
        public int value { get { return mask; } set { mask = value; } }
        public static implicit operator int(LayerMask m) { return m.mask; }
        public static implicit operator LayerMask(int i) { return new LayerMask { mask = i }; }
        /// <summary>
        /// Only Unity's built-in layer names are known, so a project's own layers give -1 here.
        /// </summary>
        public static int NameToLayer(string layerName) { int l; return builtin.TryGetValue(layerName, out l) ? l : -1; }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
}

namespace UnityEngine.Rendering
{
    public enum GraphicsDeviceType { Direct3D11 = 2, Null = 4, OpenGLES2 = 8, OpenGLES3 = 11, Metal = 16, Vulkan = 21 }
}

namespace UnityEngine.UI
{
    // Only named in `using` directives by the scripts.
    internal static class Placeholder { }
}
