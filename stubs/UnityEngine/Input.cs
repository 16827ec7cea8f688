// Stand-in for Unity's UnityEngine.Input and KeyCode; the host sets the state (SetMouseButton, SetMousePosition, PressKey).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        /// <summary>
        /// Only a few of Unity's key codes are defined here, with the same numbers Unity gives
        /// them.
        /// </summary>
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Home = 278, Menu = 319
    }

    public static class Input
    {
        static readonly bool[] buttons = new bool[3];
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>(), downThisFrame = new HashSet<KeyCode>();
        static Vector3 mouse;

        public static Vector3 mousePosition { get { return mouse; } }
        public static bool GetMouseButton(int button) { return button >= 0 && button < 3 && buttons[button]; }
        public static bool GetKeyDown(KeyCode key) { return downThisFrame.Contains(key); }

        // Host side.
        public static void SetMouseButton(int button, bool down) { buttons[button] = down; }
        public static void SetMousePosition(Vector3 p) { mouse = p; }
        public static void PressKey(KeyCode k) { pressed.Add(k); }

        internal static void BeginFrame()
        {
            downThisFrame.UnionWith(pressed);
            pressed.Clear();
        }

        internal static void EndFrame() { downThisFrame.Clear(); }
    }
}
