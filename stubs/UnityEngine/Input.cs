// Stand-in for UnityEngine.Input: keys pressed by StandIn.Runtime.PressKey (KeyCode.Mouse0.. are the mouse buttons); no touches.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Escape = 27,
        Mouse0 = 323
    }

    public sealed class Input
    {
        internal static readonly HashSet<KeyCode> s_pending = new HashSet<KeyCode>();
        static HashSet<KeyCode> s_down = new HashSet<KeyCode>(), s_up = new HashSet<KeyCode>(), s_lastDown = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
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
