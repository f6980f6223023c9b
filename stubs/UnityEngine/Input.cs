// Stand-in for UnityEngine.Input: keys pressed by StandIn.Runtime.PressKey (KeyCode.Mouse0.. are the mouse buttons); no touches.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Insert = 277, Home = 278, End = 279,
        PageUp = 280, PageDown = 281,
        LeftShift = 304, LeftControl = 306, LeftAlt = 308, Menu = 319,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325,
    }

    public sealed class Input
    {
        internal static readonly HashSet<KeyCode> s_pending = new HashSet<KeyCode>();
        static HashSet<KeyCode> s_down = new HashSet<KeyCode>(), s_up = new HashSet<KeyCode>(), s_lastDown = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key); }
        public static bool GetKey(KeyCode key) { return s_down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_up.Contains(key); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
        public static bool anyKeyDown { get { return s_down.Count > 0; } }
        public static Vector3 mousePosition { get { return Vector3.zero; } }
        public static int touchCount { get { return 0; } }
        public static Touch GetTouch(int index) { throw new ArgumentException("Index out of bounds."); }

        // Frame start: keys pressed since the last frame are down now; last frame's keys are up.
        internal static void BeginFrame()
        {
            s_up = s_lastDown;
            s_down = new HashSet<KeyCode>(s_pending);
            s_pending.Clear();
        }

        internal static void EndFrame()
        {
            s_lastDown = s_down;
            s_down = new HashSet<KeyCode>();
        }

        internal static void Reset()
        {
            s_pending.Clear();
            s_down.Clear(); s_up.Clear(); s_lastDown.Clear();
        }
    }
}
