// Stand-in for UnityEngine.Input: the pointer and keys that EngineHost sets (no touch screen).
using System;

namespace UnityEngine
{
    public static class Input
    {
        public static Vector3 mousePosition => EngineHost.pointer;
        /// <summary>
        /// Only button 0 is reported here; Unity also reports the right and middle buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && EngineHost.pressedThisFrame;
        public static bool GetMouseButtonUp(int button) => button == 0 && EngineHost.releasedThisFrame;
        public static bool GetKey(KeyCode key) => EngineHost.keys.Contains(key);
        public static bool touchSupported => false;
        public static int touchCount => 0;
        public static Touch GetTouch(int index) => throw new ArgumentOutOfRangeException(nameof(index), "no touches");
    }

    public struct Touch
    {
        public int fingerId;
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32
    }
}
