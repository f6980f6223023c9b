// Stand-in for UnityEngine.Component and UnityEngine.Behaviour.
using System;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_gameObject;

        public GameObject gameObject { get { return m_gameObject; } }
        public Transform transform { get { return (object)m_gameObject == null ? null : m_gameObject.m_transform; } }

        internal override string GetName() { return (object)m_gameObject == null ? base.GetName() : m_gameObject.name; }
        internal override void SetName(string value) { if ((object)m_gameObject != null) m_gameObject.name = value; }
        internal override bool IsAlive
        {
            get { return !m_destroyed && (object)m_gameObject != null && !m_gameObject.m_destroyed; }
        }

        // Per-frame hook for engine components that advance by themselves (see the engine contract).
        internal virtual void EngineUpdate() { }

        public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return m_gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return m_gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return m_gameObject.GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_gameObject.GetComponentsInChildren<T>(includeInactive); }

        public Animation animation { get { return m_gameObject.animation; } }
        public Collider collider { get { return m_gameObject.collider; } }
    }

    public class Behaviour : Component
    {
        internal bool m_enabled = true;

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                if (this is MonoBehaviour mb) World.EnabledChanged(mb);
            }
        }
    }
}
