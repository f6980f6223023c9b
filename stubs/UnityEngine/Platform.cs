// Stand-in for Unity's platform types: LayerMask, Screen, SystemInfo, NetworkReachability, RuntimePlatform, Touch.
using System;

namespace UnityEngine
{
    public struct LayerMask
    {
        // The project's layer table (Unity's built-in layers, then the game's user layers from 8 on).
        private static readonly string[] s_Names = new string[32];

        static LayerMask()
        {
            s_Names[0] = "Default"; s_Names[1] = "TransparentFX"; s_Names[2] = "Ignore Raycast";
            s_Names[4] = "Water"; s_Names[5] = "UI";
            string[] game = { "Player", "Enemy", "MyHorse", "Animal", "MissionPlayer", "ShootTarget", "Collectable", "UIPlayer" };
            for (int i = 0; i < game.Length; i++) s_Names[8 + i] = game[i];
        }

        private int m_Mask;

        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
        public static implicit operator LayerMask(int intVal) { LayerMask m; m.m_Mask = intVal; return m; }

        // -1 for a name that is not in the layer table, as in Unity.
        public static int NameToLayer(string layerName)
        {
            return Array.IndexOf(s_Names, layerName);
        }
    }

    // A plain 1280x720 screen.
    public static class Screen
    {
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
    }

    public static class SystemInfo
    {
        // This machine's memory in MB, as the runtime sees it.
        public static int systemMemorySize
        {
            get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); }
        }

        // No graphics device here: a plain mid value in MB.
        public static int graphicsMemorySize { get { return 512; } }
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaLocalAreaNetwork = 2
    }

    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        WindowsPlayer = 2,
        Android = 11,
        LinuxPlayer = 13
    }

    public enum TouchPhase
    {
        Began = 0
    }

    public struct Touch
    {
        public TouchPhase phase { get; set; }
    }
}
