// Stand-in for the Unity engine: the input device, fed by the host one key or mouse move at a time.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Return = 13,
        Escape = 27,
        A = 97, D = 100, E = 101, F = 102, S = 115, W = 119,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        LeftShift = 304,
        Mouse0 = 323,
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> pressedOnce = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; private set; }

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetMouseButton(int button) => held.Contains(KeyCode.Mouse0 + button);

        /// <summary>-1, 0 or 1 from the held arrow or WASD keys.</summary>
        public static float GetAxisRaw(string axisName)
        {
            if (axisName == "Horizontal") return Axis(KeyCode.RightArrow, KeyCode.D) - Axis(KeyCode.LeftArrow, KeyCode.A);
            if (axisName == "Vertical") return Axis(KeyCode.UpArrow, KeyCode.W) - Axis(KeyCode.DownArrow, KeyCode.S);
            return 0f;
        }

        private static float Axis(KeyCode arrow, KeyCode letter) => held.Contains(arrow) || held.Contains(letter) ? 1f : 0f;

        /// <summary>The host's part: the key goes down in the next frame and stays held.</summary>
        public static void Hold(KeyCode key) => pressed.Add(key);

        /// <summary>The host's part: the key goes down in the next frame and up after it.</summary>
        public static void Press(KeyCode key)
        {
            pressed.Add(key);
            pressedOnce.Add(key);
        }

        public static void Release(KeyCode key) => held.Remove(key);

        /// <summary>The host's part: the pointer's screen position in pixels, from the bottom left.</summary>
        public static void MoveMouse(float x, float y) => mousePosition = new Vector3(x, y, 0);

        internal static void BeginFrame()
        {
            foreach (KeyCode key in pressed)
            {
                if (held.Add(key)) down.Add(key);
            }
            pressed.Clear();
        }

        internal static void EndFrame()
        {
            down.Clear();
            foreach (KeyCode key in pressedOnce) held.Remove(key);
            pressedOnce.Clear();
        }

        internal static void Clear()
        {
            held.Clear();
            down.Clear();
            pressed.Clear();
            pressedOnce.Clear();
            mousePosition = Vector3.zero;
        }
    }
}
