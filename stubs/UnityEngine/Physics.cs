// Stand-in for Unity's physics queries: colliders' world-space bounds and Physics.Raycast against them (no simulation).
using System;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public struct Bounds
    {
        private Vector3 m_Center;
        private Vector3 m_Extents;

        public Bounds(Vector3 center, Vector3 size)
        {
            m_Center = center;
            m_Extents = size * 0.5f;
        }

        public Vector3 center { get { return m_Center; } set { m_Center = value; } }
        public Vector3 extents { get { return m_Extents; } set { m_Extents = value; } }
        public Vector3 min { get { return m_Center - m_Extents; } set { SetMinMax(value, max); } }
        public Vector3 max { get { return m_Center + m_Extents; } set { SetMinMax(min, value); } }

        public void SetMinMax(Vector3 min, Vector3 max)
        {
            m_Extents = (max - min) * 0.5f;
            m_Center = min + m_Extents;
        }

        public void Encapsulate(Vector3 point)
        {
            Vector3 a = min, b = max;
            SetMinMax(new Vector3(Math.Min(a.x, point.x), Math.Min(a.y, point.y), Math.Min(a.z, point.z)),
                      new Vector3(Math.Max(b.x, point.x), Math.Max(b.y, point.y), Math.Max(b.z, point.z)));
        }

        public bool Contains(Vector3 point)
        {
            Vector3 a = min, b = max;
            return point.x >= a.x && point.x <= b.x && point.y >= a.y && point.y <= b.y && point.z >= a.z && point.z <= b.z;
        }

        public override string ToString()
        {
            return "Center: " + m_Center + ", Extents: " + m_Extents;
        }
    }

    public struct Ray
    {
        private Vector3 m_Origin;
        private Vector3 m_Direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            m_Origin = origin;
            m_Direction = direction.normalized;
        }

        public Vector3 origin { get { return m_Origin; } set { m_Origin = value; } }
        public Vector3 direction { get { return m_Direction; } set { m_Direction = value.normalized; } }

        public override string ToString() { return "Origin: " + m_Origin + ", Dir: " + m_Direction; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; internal set; }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        // The collider's box in its own space (center, size before the transform).
        internal virtual Vector3 LocalCenter { get { return Vector3.zero; } }
        internal virtual Vector3 LocalSize { get { return Vector3.zero; } }

        public Bounds bounds { get { return SpaceMath.WorldBounds(transform, LocalCenter, LocalSize); } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        internal override Vector3 LocalCenter { get { return center; } }
        internal override Vector3 LocalSize { get { return size; } }
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

        /// <summary>
        /// Colliders are tested only by their world-space axis-aligned bounds, so a rotated box is
        /// hit on the larger box around it and the normal always lies along a world axis; Unity
        /// tests the collider's real shape.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(origin, direction, out hitInfo, distance, layerMask);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(ray.origin, ray.direction, out hitInfo, distance, layerMask);
        }

        // The nearest collider bounds the ray enters within distance. As in Unity, a collider the ray
        // starts inside is not hit.
        private static bool Cast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            float len = direction.magnitude;
            if (len <= 0f) return false;
            Vector3 dir = direction * (1f / len);
            bool found = false;
            float best = maxDistance;
            foreach (GameObject root in Runtime.RootObjects())
            {
                foreach (Collider c in root.GetComponentsInChildren<Collider>())
                {
                    if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                    Bounds b = c.bounds;
                    Vector3 e = b.extents;
                    if ((e.x == 0f && e.y == 0f && e.z == 0f) || b.Contains(origin)) continue;
                    float d;
                    int axis;
                    if (!SpaceMath.RayBox(origin, dir, b.min, b.max, out d, out axis) || d > best) continue;
                    best = d;
                    found = true;
                    float s = axis == 0 ? -Math.Sign(dir.x) : axis == 1 ? -Math.Sign(dir.y) : -Math.Sign(dir.z);
                    hitInfo.point = origin + dir * d;
                    hitInfo.normal = new Vector3(axis == 0 ? s : 0f, axis == 1 ? s : 0f, axis == 2 ? s : 0f);
                    hitInfo.distance = d;
                    hitInfo.collider = c;
                }
            }
            return found;
        }
    }

    // Small space helpers shared by the physics, rendering and camera stand-ins.
    internal static class SpaceMath
    {
        public static Vector3 Rotate(Quaternion q, Vector3 v)
        {
            float tx = 2f * (q.y * v.z - q.z * v.y);
            float ty = 2f * (q.z * v.x - q.x * v.z);
            float tz = 2f * (q.x * v.y - q.y * v.x);
            return new Vector3(v.x + q.w * tx + (q.y * tz - q.z * ty),
                               v.y + q.w * ty + (q.z * tx - q.x * tz),
                               v.z + q.w * tz + (q.x * ty - q.y * tx));
        }

        public static Vector3 InverseRotate(Quaternion q, Vector3 v)
        {
            return Rotate(new Quaternion(-q.x, -q.y, -q.z, q.w), v);
        }

        public static Vector3 LossyScale(Transform t)
        {
            Vector3 s = Vector3.one;
            for (; !ReferenceEquals(t, null); t = t.parent)
            {
                Vector3 l = t.localScale;
                s = new Vector3(s.x * l.x, s.y * l.y, s.z * l.z);
            }
            return s;
        }

        // World-space axis-aligned box around a local box (center, size) under the transform.
        public static Bounds WorldBounds(Transform t, Vector3 center, Vector3 size)
        {
            Vector3 sc = LossyScale(t);
            Quaternion rot = t.rotation;
            Vector3 pos = t.position;
            Bounds b = new Bounds();
            for (int i = 0; i < 8; i++)
            {
                Vector3 local = new Vector3(center.x + size.x * ((i & 1) == 0 ? -0.5f : 0.5f),
                                            center.y + size.y * ((i & 2) == 0 ? -0.5f : 0.5f),
                                            center.z + size.z * ((i & 4) == 0 ? -0.5f : 0.5f));
                Vector3 w = pos + Rotate(rot, new Vector3(local.x * sc.x, local.y * sc.y, local.z * sc.z));
                if (i == 0) b = new Bounds(w, Vector3.zero);
                else b.Encapsulate(w);
            }
            return b;
        }

        // Slab test of a ray against the box [min, max]; axis is the one the ray enters through.
        public static bool RayBox(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float distance, out int axis)
        {
            float tmin = 0f, tmax = float.PositiveInfinity;
            axis = -1;
            distance = 0f;
            float[] oo = { o.x, o.y, o.z }, dd = { d.x, d.y, d.z }, lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(dd[i]) < 1e-9f)
                {
                    if (oo[i] < lo[i] || oo[i] > hi[i]) return false;
                    continue;
                }
                float t1 = (lo[i] - oo[i]) / dd[i], t2 = (hi[i] - oo[i]) / dd[i];
                if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
                if (t1 > tmin) { tmin = t1; axis = i; }
                if (t2 < tmax) tmax = t2;
                if (tmin > tmax) return false;
            }
            distance = tmin;
            if (axis < 0) axis = 1;
            return true;
        }
    }
}
