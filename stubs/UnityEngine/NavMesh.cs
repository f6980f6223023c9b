// Stand-in for Unity 4 navigation on a flat, wholly walkable world: straight paths, agents walk straight to their destination.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Unity also has MedQualityObstacleAvoidance and GoodQualityObstacleAvoidance between these
    /// two values; the stub leaves them out.
    /// </summary>
    public enum ObstacleAvoidanceType
    {
        NoObstacleAvoidance = 0,
        LowQualityObstacleAvoidance = 1,
        HighQualityObstacleAvoidance = 4
    }

    public enum NavMeshPathStatus
    {
        PathComplete = 0,
        PathInvalid = 2
    }

    public struct NavMeshHit
    {
        public Vector3 position { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public int mask { get; set; }
        public bool hit { get; set; }
    }

    public sealed class NavMeshPath
    {
        private Vector3[] m_Corners = new Vector3[0];

        public Vector3[] corners { get { return (Vector3[])m_Corners.Clone(); } }
        public NavMeshPathStatus status { get; internal set; }

        public NavMeshPath() { status = NavMeshPathStatus.PathInvalid; }

        internal void Set(Vector3[] corners, NavMeshPathStatus status)
        {
            m_Corners = corners;
            this.status = status;
        }
    }

    public static class NavMesh
    {
        // Unity 4's navmesh layer table.
        private static readonly string[] s_Layers = { "Default", "Not Walkable", "Jump" };

        public static int GetNavMeshLayerFromName(string layerName) { return Array.IndexOf(s_Layers, layerName); }

        // Everything is walkable: the path is the straight line from sourcePosition to targetPosition.
        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int passableMask, NavMeshPath path)
        {
            // passableMask is ignored and the call never fails, whereas Unity returns false when
            // no path can be found.
            path.Set(new Vector3[] { sourcePosition, targetPosition }, NavMeshPathStatus.PathComplete);
            return true;
        }

        // Every point is on the navmesh: the point itself.
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int allowedMask)
        {
            hit = new NavMeshHit();
            hit.position = sourcePosition;
            hit.normal = new Vector3(0f, 1f, 0f);
            hit.distance = 0f;
            hit.mask = 1;
            hit.hit = true;
            return true;
        }
    }

    public sealed class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        public bool updatePosition = true;
        public bool updateRotation = true;
        public float radius = 0.5f;
        public ObstacleAvoidanceType obstacleAvoidanceType = ObstacleAvoidanceType.HighQualityObstacleAvoidance;

        private Vector3 m_Destination;
        private bool m_HasPath;

        public bool SetDestination(Vector3 target)
        {
            m_Destination = target;
            m_HasPath = true;
            return true;
        }

        public void ResetPath()
        {
            m_HasPath = false;
        }

        public bool Warp(Vector3 newPosition)
        {
            transform.position = newPosition;
            ResetPath();
            return true;
        }

        /// <summary>
        /// The agent moves at a constant speed with no acceleration and turns instantly to face the
        /// destination, unlike Unity's agent, which accelerates and turns at a limited angular
        /// speed.
        /// </summary>
        internal override void EngineUpdate()
        {
            if (!m_HasPath) return;
            Vector3 pos = transform.position;
            Vector3 to = m_Destination - pos;
            float dist = to.magnitude;
            float step = speed * Time.deltaTime;
            if (dist <= stoppingDistance || dist <= 1e-4f)
            {
                m_HasPath = false;
                return;
            }
            Vector3 dir = to * (1f / dist);
            if (updateRotation && (dir.x != 0f || dir.z != 0f))
                transform.rotation = Quaternion.Euler(0f, MathF.Atan2(dir.x, dir.z) * (180f / MathF.PI), 0f);
            if (step >= dist - stoppingDistance)
            {
                step = Math.Max(0f, dist - stoppingDistance);
                m_HasPath = false;
            }
            if (updatePosition) transform.position = pos + dir * step;
        }
    }
}
