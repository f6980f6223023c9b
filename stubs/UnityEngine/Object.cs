// Stand-in for UnityEngine.Object: identity, Unity's "destroyed equals null", Instantiate, Destroy.
using System;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class Object
    {
        static int s_nextId;
        internal int m_id = ++s_nextId;
        internal static int NewId() { return ++s_nextId; }
        internal bool m_destroyed;
        string m_name = "";

        public string name { get { return GetName(); } set { SetName(value); } }
        internal virtual string GetName() { return m_name; }
        internal virtual void SetName(string value) { m_name = value ?? ""; }

        internal virtual bool IsAlive { get { return !m_destroyed; } }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }
        public override int GetHashCode() { return m_id; }

        public override bool Equals(object other)
        {
            if (other != null && !(other is Object)) return false;
            return Compare(this, other as Object);
        }

        static bool Compare(Object a, Object b)
        {
            bool an = (object)a == null, bn = (object)b == null;
            if (an && bn) return true;
            if (bn) return !a.IsAlive;
            if (an) return !b.IsAlive;
            return ReferenceEquals(a, b);
        }

        public static bool operator ==(Object a, Object b) { return Compare(a, b); }
        public static bool operator !=(Object a, Object b) { return !Compare(a, b); }
        public static implicit operator bool(Object o) { return !Compare(o, null); }

        public static Object Instantiate(Object original)
        {
            return Cloner.Instantiate(original, false, Vector3.zero, Quaternion.identity);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Cloner.Instantiate(original, true, position, rotation);
        }

        public static void Destroy(Object obj) { World.Destroy(obj, false); }
        public static void DestroyImmediate(Object obj) { World.Destroy(obj, true); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if ((object)go != null) go.transform.root.gameObject.m_dontDestroyOnLoad = true;
        }

        internal Object CloneBare()
        {
            Object copy = (Object)MemberwiseClone();
            copy.m_id = NewId();
            copy.m_destroyed = false;
            return copy;
        }
    }
}
