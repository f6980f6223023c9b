// Stand-in for Unity 4 navigation on a flat, wholly walkable world: straight paths, agents walk straight to their destination.
using System;

namespace UnityEngine
{
    public enum ObstacleAvoidanceType
    {
        NoObstacleAvoidance = 0,
        LowQualityObstacleAvoidance = 1,
        MedQualityObstacleAvoidance = 2,
        GoodQualityObstacleAvoidance = 3,
        HighQualityObstacleAvoidance = 4
    }

    public enum NavMeshPathStatus
    {
        PathComplete = 0,
        PathPartial = 1,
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

        public void ClearCorners()
        {
            m_Corners = new Vector3[0];
            status = NavMeshPathStatus.PathInvalid;
        }
    }

    public static class NavMesh
    {
        // Unity 4's navmesh layer table.
        private static readonly string[] s_Layers = { "Default", "Not Walkable", "Jump" };

        public static int GetNavMeshLayerFromName(string layerName) { return Array.IndexOf(s_Layers, layerName); }
        public static int GetAreaFromName(string areaName) { return GetNavMeshLayerFromName(areaName); }

        // Everything is walkable: the path is the straight line from sourcePosition to targetPosition.
        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int passableMask, NavMeshPath path)
        {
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
        public float angularSpeed = 120f;
        public float acceleration = 8f;
        public float stoppingDistance;
        public bool autoBraking = true;
        public bool autoRepath = true;
        public bool updatePosition = true;
        public bool updateRotation = true;
        public float radius = 0.5f;
        public float height = 2f;
        public float baseOffset;
        public ObstacleAvoidanceType obstacleAvoidanceType = ObstacleAvoidanceType.HighQualityObstacleAvoidance;
        public int avoidancePriority = 50;
        public int walkableMask = -1;

        private Vector3 m_Destination;
        private bool m_HasPath;
        private bool m_Stopped;
        private Vector3 m_Velocity;

        public int areaMask { get { return walkableMask; } set { walkableMask = value; } }

        public Vector3 destination
        {
            get { return m_Destination; }
            set { SetDestination(value); }
        }

        public bool SetDestination(Vector3 target)
        {
            m_Destination = target;
            m_HasPath = true;
            return true;
        }

        public bool hasPath { get { return m_HasPath; } }
        public bool pathPending { get { return false; } }
        public bool isOnNavMesh { get { return true; } }
        public NavMeshPathStatus pathStatus { get { return NavMeshPathStatus.PathComplete; } }
        public Vector3 velocity { get { return m_Velocity; } set { m_Velocity = value; } }
        public Vector3 nextPosition { get { return transform.position; } }

        public NavMeshPath path
        {
            get
            {
                NavMeshPath p = new NavMeshPath();
                if (m_HasPath) p.Set(new Vector3[] { transform.position, m_Destination }, NavMeshPathStatus.PathComplete);
                return p;
            }
        }

        // Straight-line distance left to the destination (0 with no path).
        public float remainingDistance
        {
            get { return m_HasPath ? (m_Destination - transform.position).magnitude : 0f; }
        }

        public void Stop() { Stop(false); }
        public void Stop(bool stopUpdates) { m_Stopped = true; m_Velocity = Vector3.zero; }
        public void Resume() { m_Stopped = false; }

        public void ResetPath()
        {
            m_HasPath = false;
            m_Velocity = Vector3.zero;
        }

        public bool Warp(Vector3 newPosition)
        {
            transform.position = newPosition;
            ResetPath();
            return true;
        }

        public bool CalculatePath(Vector3 targetPosition, NavMeshPath path)
        {
            return NavMesh.CalculatePath(transform.position, targetPosition, walkableMask, path);
        }

        internal override void EngineUpdate()
        {
            if (!m_HasPath || m_Stopped) return;
            Vector3 pos = transform.position;
            Vector3 to = m_Destination - pos;
            float dist = to.magnitude;
            float step = speed * Time.deltaTime;
            if (dist <= stoppingDistance || dist <= 1e-4f)
            {
                m_Velocity = Vector3.zero;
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
                m_Velocity = Vector3.zero;
            }
            else
            {
                m_Velocity = dir * speed;
            }
            if (updatePosition) transform.position = pos + dir * step;
        }
    }
}
