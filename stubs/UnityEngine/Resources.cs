// Stand-in for UnityEngine.Resources and TextAsset: assets read from StandIn.Runtime.ResourcesFolder (see Prefabs.cs).
using System;
using System.Text;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public sealed class Resources
    {
        public static Object Load(string path) { return Assets.Load(path, null); }
        public static Object Load(string path, Type systemTypeInstance) { return Assets.Load(path, systemTypeInstance); }
        /// <summary>
        /// Unloads nothing and returns an operation that is already done, unlike Unity.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { m_done = true }; }
    }

    public class TextAsset : Object
    {
        internal byte[] m_bytes = new byte[0];

        public string text { get { return Encoding.UTF8.GetString(m_bytes).TrimStart('\uFEFF'); } }
        public override string ToString() { return text; }
    }
}
