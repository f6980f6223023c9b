// Stand-in for Unity's native side: the registry of live objects, messages, activation, destruction, scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine.StandIn
{
    // Message methods (Awake, Update, OnClick...) found by reflection whatever their access, cached per type.
    internal static class Messages
    {
        static readonly Dictionary<(Type, string, bool), MethodInfo> s_cache = new Dictionary<(Type, string, bool), MethodInfo>();
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // The most derived method of that name with one parameter (when preferOne) or none; else the other form.
        internal static MethodInfo Find(Type type, string name, bool preferOne)
        {
            var key = (type, name, preferOne);
            if (s_cache.TryGetValue(key, out MethodInfo found)) return found;
            MethodInfo zero = null, one = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && (zero == null || one == null); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(Flags))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    int n = m.GetParameters().Length;
                    if (n == 0 && zero == null) zero = m;
                    else if (n == 1 && one == null) one = m;
                }
            found = preferOne ? one ?? zero : zero ?? one;
            s_cache[key] = found;
            return found;
        }

        // Calls the message if the behaviour has it; exceptions are logged, as Unity does.
        internal static bool Call(MonoBehaviour mb, string name, object arg = null, bool hasArg = false)
        {
            MethodInfo m = Find(mb.GetType(), name, hasArg);
            if (m == null) return false;
            ParameterInfo[] ps = m.GetParameters();
            object[] args = null;
            if (ps.Length == 1)
            {
                Type pt = ps[0].ParameterType;
                if (arg != null && !pt.IsInstanceOfType(arg)) return false;
                args = new[] { arg ?? (pt.IsValueType ? Activator.CreateInstance(pt) : null) };
            }
            try
            {
                object result = m.Invoke(mb, args);
                if (result is IEnumerator routine && name == "Start") mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            return true;
        }
    }

    internal static class World
    {
        internal static readonly List<GameObject> s_objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        static readonly List<Object> s_pendingDestroy = new List<Object>();
        static readonly List<MonoBehaviour> s_deferred = new List<MonoBehaviour>();
        static int s_deferDepth;
        internal static int s_assetDepth;
        internal static string s_pendingScene;
        internal static AsyncOperation s_pendingOp;

        internal static object CreateInstance(Type t)
        {
            ConstructorInfo ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(t);
        }

        internal static void Register(GameObject go)
        {
            if (s_assetDepth > 0) go.m_isAsset = true;
            else s_objects.Add(go);
        }

        // Awake (and OnEnable) wait until the whole scene or copy is built.
        internal static void BeginDefer() { s_deferDepth++; }

        internal static void EndDefer()
        {
            if (--s_deferDepth > 0) return;
            MonoBehaviour[] list = s_deferred.ToArray();
            s_deferred.Clear();
            foreach (MonoBehaviour mb in list) mb.m_deferred = false;
            foreach (MonoBehaviour mb in list)
                if (mb.IsAlive && mb.m_gameObject.activeInHierarchy) Wake(mb);
        }

        internal static void BehaviourAdded(MonoBehaviour mb)
        {
            if (mb.m_gameObject.m_isAsset) return;
            s_behaviours.Add(mb);
            if (s_deferDepth > 0) { mb.m_deferred = true; s_deferred.Add(mb); }
            else if (mb.m_gameObject.activeInHierarchy) Wake(mb);
        }

        static void Wake(MonoBehaviour mb)
        {
            if (!mb.m_awoken)
            {
                mb.m_awoken = true;
                Messages.Call(mb, "Awake");
            }
            if (mb.m_enabled && !mb.m_live && mb.IsAlive && mb.m_gameObject.activeInHierarchy)
            {
                mb.m_live = true;
                Messages.Call(mb, "OnEnable");
            }
        }

        static void Sleep(MonoBehaviour mb)
        {
            if (!mb.m_live) return;
            mb.m_live = false;
            Messages.Call(mb, "OnDisable");
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (!mb.m_awoken || mb.m_deferred || !mb.IsAlive || !mb.m_gameObject.activeInHierarchy) return;
            if (mb.m_enabled) Wake(mb); else Sleep(mb);
        }

        static void CollectTree(Transform t, List<GameObject> list)
        {
            list.Add(t.m_gameObject);
            foreach (Transform c in t.m_children) CollectTree(c, list);
        }

        // Applies a change of activeSelf or parent, then wakes or sleeps what changed activeInHierarchy.
        internal static void ChangeActive(GameObject root, Action change)
        {
            var list = new List<GameObject>();
            CollectTree(root.m_transform, list);
            var before = new bool[list.Count];
            for (int i = 0; i < list.Count; i++) before[i] = list[i].activeInHierarchy;
            change();
            for (int i = 0; i < list.Count; i++)
            {
                GameObject go = list[i];
                if (go.m_destroyed || go.m_isAsset) continue;
                bool now = go.activeInHierarchy;
                if (now == before[i]) continue;
                foreach (Component c in go.m_components.ToArray())
                {
                    if (!(c is MonoBehaviour mb) || mb.m_deferred || !mb.IsAlive) continue;
                    if (now) { if (go.activeInHierarchy) Wake(mb); }
                    else { Sleep(mb); Coroutines.Stop(mb, x => true); }
                }
            }
        }

        /// <summary>
        /// Unlike Unity's SendMessage, this skips disabled behaviours, sends even when the
        /// GameObject is inactive, and logs no error when no behaviour has the method.
        /// </summary>
        internal static void SendMessage(GameObject go, string method, object arg, bool hasArg)
        {
            foreach (Component c in go.m_components.ToArray())
                if (c is MonoBehaviour mb && mb.m_enabled && mb.IsAlive) Messages.Call(mb, method, arg, hasArg);
        }

        internal static void Destroy(Object obj, bool now)
        {
            if ((object)obj == null || obj.m_destroyed) return;
            GameObject owner = obj as GameObject ?? (obj as Component)?.m_gameObject;
            if ((object)owner != null && owner.m_isAsset)
            {
                Debug.LogError("Destroying assets is not permitted to avoid data loss: " + obj.name);
                return;
            }
            if (obj is Transform)
            {
                Debug.LogError("Can't remove a Transform; destroy its GameObject instead: " + obj.name);
                return;
            }
            if (now) DestroyNow(obj);
            else if (!s_pendingDestroy.Contains(obj)) s_pendingDestroy.Add(obj);
        }

        internal static void FlushDestroy()
        {
            for (int i = 0; i < s_pendingDestroy.Count; i++) DestroyNow(s_pendingDestroy[i]);
            s_pendingDestroy.Clear();
        }

        static void DestroyNow(Object obj)
        {
            if (obj.m_destroyed) return;
            if (obj is GameObject go)
            {
                var list = new List<GameObject>();
                CollectTree(go.m_transform, list);
                foreach (GameObject g in list)
                    foreach (Component c in g.m_components.ToArray()) if (c is MonoBehaviour mb) Sleep(mb);
                foreach (GameObject g in list)
                    foreach (Component c in g.m_components.ToArray())
                        if (c is MonoBehaviour mb && !mb.m_destroyed)
                        {
                            Coroutines.Stop(mb, x => true);
                            if (mb.m_awoken) Messages.Call(mb, "OnDestroy");
                        }
                Transform parent = go.m_transform.m_parent;
                if ((object)parent != null) parent.m_children.Remove(go.m_transform);
                foreach (GameObject g in list)
                {
                    g.m_destroyed = true;
                    foreach (Component c in g.m_components) c.m_destroyed = true;
                }
            }
            else if (obj is Component comp)
            {
                if (comp is MonoBehaviour mb)
                {
                    Sleep(mb);
                    Coroutines.Stop(mb, x => true);
                    if (mb.m_awoken) Messages.Call(mb, "OnDestroy");
                }
                comp.m_gameObject?.m_components.Remove(comp);
                comp.m_destroyed = true;
            }
            else obj.m_destroyed = true;
        }

        internal static void Compact()
        {
            s_objects.RemoveAll(g => g.m_destroyed);
            s_behaviours.RemoveAll(b => !b.IsAlive);
        }

        internal static List<GameObject> Roots()
        {
            var roots = new List<GameObject>();
            foreach (GameObject go in s_objects)
                if (!go.m_destroyed && (object)go.m_transform.m_parent == null) roots.Add(go);
            return roots;
        }

        internal static void RequestLoad(string scene, AsyncOperation op)
        {
            if (!Runtime.HasScene(scene))
            {
                Debug.LogError("Level '" + scene + "' (-1) couldn't be loaded because it has not been added to the build settings.");
                if (op != null) op.m_done = true;
                return;
            }
            s_pendingScene = scene;
            s_pendingOp = op;
        }

        // Destroys every root not marked DontDestroyOnLoad, then builds the scene with Awake deferred to its end.
        internal static void LoadScene(string scene, Action build)
        {
            foreach (GameObject go in Roots()) if (!go.m_dontDestroyOnLoad) DestroyNow(go);
            Compact();
            BeginDefer();
            try { build(); }
            finally { EndDefer(); }
        }

        internal static void Reset()
        {
            foreach (GameObject go in Roots()) DestroyNow(go);
            s_objects.Clear();
            s_behaviours.Clear();
            s_pendingDestroy.Clear();
            s_deferred.Clear();
            s_deferDepth = 0;
            s_pendingScene = null;
            s_pendingOp = null;
            Coroutines.Clear();
        }
    }
}
