// Stand-in for the Unity player loop: the control surface the host and the tests drive (frames, scenes, input).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine.StandIn
{
    public static class Runtime
    {
        static string s_resources, s_save, s_download;
        static readonly Dictionary<string, KeyValuePair<string, Action>> s_scenes =
            new Dictionary<string, KeyValuePair<string, Action>>(StringComparer.OrdinalIgnoreCase);
        internal static bool s_quitRequested;

        public static string ResourcesFolder
        {
            get { return s_resources ?? Path.Combine(AppContext.BaseDirectory, "Resources"); }
            set { s_resources = value; Assets.Clear(); }
        }

        public static string SaveFolder
        {
            get
            {
                if (s_save != null) return s_save;
                string env = Environment.GetEnvironmentVariable("GAME_SAVE_DIR");
                if (!string.IsNullOrEmpty(env)) return env;
                string local = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                if (string.IsNullOrEmpty(local)) local = Path.GetTempPath();
                return Path.Combine(local, "WesternGame", "save");
            }
            set { s_save = value; }
        }

        public static string DownloadFolder
        {
            get
            {
                if (s_download != null) return s_download;
                string env = Environment.GetEnvironmentVariable("GAME_DOWNLOAD_DIR");
                if (!string.IsNullOrEmpty(env)) return env;
                string save = Path.GetFullPath(SaveFolder).TrimEnd('/', '\\');
                return Path.Combine(Path.GetDirectoryName(save) ?? save, "downloads");
            }
            set { s_download = value; }
        }

        public static float FixedStep { get; set; } = 1f / 30f;
        public static TextWriter Log { get; set; } = Console.Error;

        public static void RegisterScene(string name, Action build)
        {
            s_scenes[name] = new KeyValuePair<string, Action>(name, build);
        }

        internal static bool HasScene(string name) { return name != null && s_scenes.ContainsKey(name); }

        public static string CurrentScene { get; private set; }

        public static void LoadScene(string name)
        {
            if (!s_scenes.TryGetValue(name, out var scene)) throw new ArgumentException("No scene registered as " + name);
            CurrentScene = scene.Key;
            World.LoadScene(scene.Key, scene.Value);
        }

        static bool Runs(MonoBehaviour mb)
        {
            return mb.m_started && mb.m_enabled && mb.IsAlive && mb.m_gameObject.activeInHierarchy;
        }

        public static void Step()
        {
            // Each frame advances time by the same FixedStep, unlike Unity, where frame time
            // varies with the real frame rate.
            Time.Advance(FixedStep);
            Input.BeginFrame();
            for (int pass = 0; pass < 10; pass++)
            {
                bool any = false;
                foreach (MonoBehaviour mb in World.s_behaviours.ToArray())
                {
                    if (mb.m_started || !mb.m_awoken || mb.m_deferred || !mb.m_enabled || !mb.IsAlive || !mb.m_gameObject.activeInHierarchy) continue;
                    mb.m_started = any = true;
                    Messages.Call(mb, "Start");
                }
                if (!any) break;
            }
            // Step sends no FixedUpdate, unlike Unity, which runs FixedUpdate on fixed-time steps
            // before Update.
            foreach (MonoBehaviour mb in World.s_behaviours.ToArray()) if (Runs(mb)) Messages.Call(mb, "Update");
            Coroutines.RunPass();
            foreach (GameObject go in World.s_objects.ToArray())
            {
                if (go.m_destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.m_components.ToArray())
                {
                    if (c.m_destroyed || (c is Behaviour b && !b.m_enabled)) continue;
                    try { c.EngineUpdate(); }
                    catch (Exception e) { Debug.LogException(e); }
                }
            }
            foreach (MonoBehaviour mb in World.s_behaviours.ToArray()) if (Runs(mb)) Messages.Call(mb, "LateUpdate");
            Coroutines.RunEndOfFrame();
            World.FlushDestroy();
            if (World.s_pendingScene != null)
            {
                string scene = World.s_pendingScene;
                AsyncOperation op = World.s_pendingOp;
                World.s_pendingScene = null;
                World.s_pendingOp = null;
                LoadScene(scene);
                if (op != null) op.m_done = true;
            }
            World.Compact();
            Input.EndFrame();
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / FixedStep - 1e-4);
            for (int i = 0; i < frames; i++) Step();
        }

        public static void PressKey(KeyCode key) { Input.s_pending.Add(key); }

        static IEnumerable<MonoBehaviour> LiveBehaviours()
        {
            foreach (MonoBehaviour mb in World.s_behaviours.ToArray())
                if (mb.m_awoken && mb.IsAlive && mb.m_gameObject.activeInHierarchy) yield return mb;
        }

        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour mb in LiveBehaviours()) Messages.Call(mb, "OnApplicationPause", paused, true);
        }

        public static void Quit()
        {
            // Only OnApplicationQuit is sent and the prefs are saved. Unlike Unity, no object is
            // then disabled or destroyed, so no OnDisable or OnDestroy follows.
            foreach (MonoBehaviour mb in LiveBehaviours()) Messages.Call(mb, "OnApplicationQuit");
            PlayerPrefs.SaveIfLoaded();
        }

        public static bool QuitRequested { get { return s_quitRequested; } }

        public static IEnumerable<GameObject> RootObjects() { return World.Roots(); }

        public static GameObject Find(string nameOrPath)
        {
            string[] want = nameOrPath.Split('/');
            foreach (GameObject root in World.Roots())
            {
                GameObject hit = FindIn(root.m_transform, want);
                if ((object)hit != null) return hit;
            }
            return null;
        }

        static GameObject FindIn(Transform t, string[] want)
        {
            if (!t.m_gameObject.m_activeSelf) return null;
            Transform up = t;
            int i = want.Length - 1;
            while (i >= 0 && (object)up != null && Matches(up, want[i])) { up = up.m_parent; i--; }
            if (i < 0) return t.m_gameObject;
            foreach (Transform c in t.m_children)
            {
                GameObject hit = FindIn(c, want);
                if ((object)hit != null) return hit;
            }
            return null;
        }

        // A path part is a name, or "name[N]": the N-th (from 0) active one of that name among its siblings
        // (rows of a list copied from one template all carry the same name).
        static bool Matches(Transform t, string part)
        {
            int open = part.EndsWith("]") ? part.LastIndexOf('[') : -1;
            int n;
            if (open < 0 || !int.TryParse(part.Substring(open + 1, part.Length - open - 2), out n)) return t.m_gameObject.name == part;
            string name = part.Substring(0, open);
            if (t.m_gameObject.name != name || (object)t.m_parent == null) return false;
            foreach (Transform sibling in t.m_parent.m_children)
            {
                if (sibling.m_gameObject.name != name || !sibling.m_gameObject.m_activeSelf) continue;
                if (n-- == 0) return (object)sibling == t;
            }
            return false;
        }

        public static void SendMessage(GameObject go, string method, object arg)
        {
            World.SendMessage(go, method, arg, arg != null);
        }

        public static void Reset()
        {
            World.Reset();
            Time.Reset();
            Input.Reset();
            Assets.Clear();
            PlayerPrefs.Forget();
            CurrentScene = null;
            s_quitRequested = false;
        }
    }
}
