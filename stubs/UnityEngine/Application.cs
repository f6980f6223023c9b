// Stand-in for UnityEngine.Application: scene loads go through StandIn.Runtime's scene table.
using System;
using System.IO;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public sealed class Application
    {
        public static AsyncOperation LoadLevelAsync(string name)
        {
            var op = new AsyncOperation();
            World.RequestLoad(name, op);
            return op;
        }

        public static int targetFrameRate { get; set; } = -1;

        /// <summary>
        /// This is the program's base folder, unlike a Unity player, whose dataPath is the data
        /// folder beside the executable.
        /// </summary>
        public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }

        public static RuntimePlatform platform
        {
            get
            {
                if (OperatingSystem.IsWindows()) return RuntimePlatform.WindowsPlayer;
                if (OperatingSystem.IsMacOS()) return RuntimePlatform.OSXPlayer;
                return RuntimePlatform.LinuxPlayer;
            }
        }

        // Downloads are read from Runtime.DownloadFolder: reachable while that folder exists.
        public static NetworkReachability internetReachability
        {
            get
            {
                return Directory.Exists(Runtime.DownloadFolder)
                    ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
            }
        }

        public static void Quit() { Runtime.s_quitRequested = true; }
    }
}
