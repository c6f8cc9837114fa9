// Stand-in for Unity's UnityEngine.AI navigation: NavMeshAgent (moves each frame toward its destination at its speed,
// in a straight line — no baked navmesh exists), NavMeshObstacle, NavMesh queries (every point is on the mesh),
// NavMeshPath (straight-line corners), NavMeshHit.
using System;
using System.Collections.Generic;

namespace UnityEngine.AI
{
    public enum NavMeshPathStatus { PathComplete = 0, PathPartial = 1, PathInvalid = 2 }
    public enum ObstacleAvoidanceType { NoObstacleAvoidance = 0, LowQualityObstacleAvoidance = 1, MedQualityObstacleAvoidance = 2, GoodQualityObstacleAvoidance = 3, HighQualityObstacleAvoidance = 4 }
    public enum NavMeshObstacleShape { Capsule = 0, Box = 1 }
    public enum OffMeshLinkType { LinkTypeManual = 0, LinkTypeDropDown = 1, LinkTypeJumpAcross = 2 }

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
        internal Vector3[] m_Corners = new Vector3[0];
        public NavMeshPath() { }
        public Vector3[] corners { get { return (Vector3[])m_Corners.Clone(); } }
        public NavMeshPathStatus status { get; internal set; } = NavMeshPathStatus.PathInvalid;
        public int GetCornersNonAlloc(Vector3[] results)
        {
            int n = Math.Min(results.Length, m_Corners.Length);
            Array.Copy(m_Corners, results, n);
            return n;
        }
        public void ClearCorners() { m_Corners = new Vector3[0]; status = NavMeshPathStatus.PathInvalid; }
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;
        public static float avoidancePredictionTime { get; set; } = 2f;
        public static int pathfindingIterationsPerFrame { get; set; } = 100;

        /// <summary>Every point lies on the (absent) navmesh: the nearest point is the point itself.</summary>
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            // Always true with the source point itself at distance 0, whatever maxDistance and
            // areaMask are; Unity returns false when no navmesh lies within maxDistance.
            hit = new NavMeshHit { position = sourcePosition, normal = Vector3.up, distance = 0f, mask = 1, hit = true };
            return true;
        }
        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
        {
            if (path == null) throw new ArgumentNullException("path");
            // Always a complete two-corner straight path; Unity routes around the mesh and can
            // give a partial or invalid path.
            path.m_Corners = new[] { sourcePosition, targetPosition };
            path.status = NavMeshPathStatus.PathComplete;
            return true;
        }
        /// <summary>Nothing blocks a straight line on the stand-in navmesh.</summary>
        public static bool Raycast(Vector3 sourcePosition, Vector3 targetPosition, out NavMeshHit hit, int areaMask)
        {
            hit = new NavMeshHit { position = targetPosition, normal = Vector3.zero, distance = Vector3.Distance(sourcePosition, targetPosition), mask = 1, hit = false };
            return false;
        }
        public static bool FindClosestEdge(Vector3 sourcePosition, out NavMeshHit hit, int areaMask)
        {
            // Returns the source point with distance 0; Unity gives the nearest navmesh boundary
            // edge and its distance.
            hit = new NavMeshHit { position = sourcePosition, normal = Vector3.up, distance = 0f, mask = 1, hit = true };
            return true;
        }
        /// <summary>
        /// Only the three built-in area names map to indices and any other name gives -1, while
        /// Unity also finds areas added in the project settings.
        /// </summary>
        public static int GetAreaFromName(string areaName) { return areaName == "Walkable" ? 0 : (areaName == "Not Walkable" ? 1 : (areaName == "Jump" ? 2 : -1)); }
        public static void RemoveAllNavMeshData() { }
    }

    /// <summary>
    /// Moves its object toward the destination in a straight line each frame (speed reached through acceleration,
    /// turning toward the motion at angularSpeed), while enabled on an active object and not stopped.
    /// </summary>
    public sealed class NavMeshAgent : Behaviour
    {
        private Vector3 m_Destination;
        private bool m_HasPath;
        private Vector3 m_Velocity;
        private Vector3 m_DesiredVelocity;

        public float speed { get; set; } = 3.5f;
        public float acceleration { get; set; } = 8f;
        public float angularSpeed { get; set; } = 120f;
        public float stoppingDistance { get; set; }
        /// <summary>
        /// radius, height, baseOffset, avoidancePriority and obstacleAvoidanceType are only stored:
        /// Step ignores them, so agents overlap freely and baseOffset doesn't shift the object,
        /// unlike Unity.
        /// </summary>
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public float baseOffset { get; set; }
        public int avoidancePriority { get; set; } = 50;
        public ObstacleAvoidanceType obstacleAvoidanceType { get; set; } = ObstacleAvoidanceType.HighQualityObstacleAvoidance;
        public bool autoBraking { get; set; } = true;
        public bool autoRepath { get; set; } = true;
        public bool autoTraverseOffMeshLink { get; set; } = true;
        public bool updatePosition { get; set; } = true;
        public bool updateRotation { get; set; } = true;
        public bool updateUpAxis { get; set; } = true;
        public int areaMask { get; set; } = NavMesh.AllAreas;
        public int agentTypeID { get; set; }
        public bool isStopped { get; set; }

        /// <summary>
        /// True whenever the agent is active and enabled, wherever it stands; Unity also needs the
        /// agent to be placed on a navmesh.
        /// </summary>
        public bool isOnNavMesh { get { return isActiveAndEnabled; } }
        public bool isOnOffMeshLink { get { return false; } }
        /// <summary>
        /// Paths are set at once here, so this stays false; in Unity it can be true while a path
        /// asked for by SetDestination is still being computed.
        /// </summary>
        public bool pathPending { get { return false; } }
        public bool hasPath { get { return m_HasPath; } }
        public bool isPathStale { get { return false; } }
        public NavMeshPathStatus pathStatus { get { return m_HasPath ? NavMeshPathStatus.PathComplete : NavMeshPathStatus.PathInvalid; } }
        public Vector3 pathEndPosition { get { return m_HasPath ? m_Destination : transform.position; } }
        public Vector3 steeringTarget { get { return m_HasPath ? m_Destination : transform.position; } }
        public Vector3 velocity { get { return m_Velocity; } set { m_Velocity = value; } }
        public Vector3 desiredVelocity { get { return m_DesiredVelocity; } }
        public Vector3 nextPosition { get { return transform.position; } set { transform.position = value; } }

        public NavMeshPath path
        {
            get
            {
                var p = new NavMeshPath();
                if (m_HasPath) { p.m_Corners = new[] { transform.position, m_Destination }; p.status = NavMeshPathStatus.PathComplete; }
                return p;
            }
            set { SetPath(value); }
        }

        public Vector3 destination
        {
            get { return m_HasPath ? m_Destination : transform.position; }
            set { SetDestination(value); }
        }

        /// <summary>Straight-line distance left to the destination (0 without a path).</summary>
        public float remainingDistance
        {
            get
            {
                if (!m_HasPath) return 0f;
                return Vector3.Distance(transform.position, m_Destination);
            }
        }

        private bool CheckActive(string what)
        {
            if (isActiveAndEnabled) return true;
            Debug.LogError("\"" + what + "\" can only be called on an active agent that has been placed on a NavMesh.");
            return false;
        }

        public bool SetDestination(Vector3 target)
        {
            if (!CheckActive("SetDestination")) return false;
            m_Destination = target;
            m_HasPath = true;
            return true;
        }

        public bool SetPath(NavMeshPath path)
        {
            if (!CheckActive("SetPath")) return false;
            if (path == null || path.m_Corners.Length == 0) { ResetPath(); return false; }
            m_Destination = path.m_Corners[path.m_Corners.Length - 1];
            m_HasPath = true;
            return true;
        }

        public void ResetPath()
        {
            m_HasPath = false;
            m_Velocity = Vector3.zero;
            m_DesiredVelocity = Vector3.zero;
        }

        public bool CalculatePath(Vector3 targetPosition, NavMeshPath path)
        {
            if (path == null) throw new ArgumentNullException("path");
            path.m_Corners = new[] { transform.position, targetPosition };
            path.status = NavMeshPathStatus.PathComplete;
            return true;
        }

        /// <summary>
        /// Always true since every point counts as on the mesh; Unity returns false when the
        /// position is not near a navmesh.
        /// </summary>
        public bool Warp(Vector3 newPosition)
        {
            transform.position = newPosition;
            m_Velocity = Vector3.zero;
            return true;
        }

        public void Move(Vector3 offset) { if (isActiveAndEnabled) transform.position = transform.position + offset; }
        public void Stop() { isStopped = true; }
        public void Resume() { isStopped = false; }
        public bool SamplePathPosition(int areaMask, float maxDistance, out NavMeshHit hit)
        {
            hit = new NavMeshHit { position = transform.position, hit = false, distance = 0 };
            return false;
        }
        public bool FindClosestEdge(out NavMeshHit hit) { return NavMesh.FindClosestEdge(transform.position, out hit, areaMask); }
        public bool Raycast(Vector3 targetPosition, out NavMeshHit hit) { return NavMesh.Raycast(transform.position, targetPosition, out hit, areaMask); }
        public void CompleteOffMeshLink() { }
        public void ActivateCurrentOffMeshLink(bool activated) { }

        // Unity clears the path and velocity when the agent is disabled.
        internal override void EngineOnEnabledChanged() { if (!enabled) ResetPath(); }
        internal override void ResetRuntimeState() { m_HasPath = false; m_Velocity = Vector3.zero; m_DesiredVelocity = Vector3.zero; }
        internal override void EngineOnCreated() { RestFrame.Register(this); }
        internal override void EngineOnDestroy() { RestFrame.Unregister(this); }

        /// <summary>One frame of movement (called by the engine's frame loop for every agent).</summary>
        internal void Step(float dt)
        {
            if (!isActiveAndEnabled || dt <= 0f) return;
            if (!m_HasPath || isStopped)
            {
                if (isStopped && m_Velocity != Vector3.zero)
                {
                    float sp = Mathf.Max(0f, m_Velocity.magnitude - acceleration * dt);
                    m_Velocity = sp > 0f ? m_Velocity.normalized * sp : Vector3.zero;
                    if (updatePosition) transform.position = transform.position + m_Velocity * dt;
                }
                m_DesiredVelocity = Vector3.zero;
                return;
            }
            Vector3 pos = transform.position;
            Vector3 to = m_Destination - pos;
            float dist = to.magnitude;
            if (dist <= Mathf.Max(stoppingDistance, 1e-4f))
            {
                m_Velocity = Vector3.zero;
                m_DesiredVelocity = Vector3.zero;
                if (stoppingDistance <= 0f && updatePosition) transform.position = m_Destination;
                return;
            }
            Vector3 dir = to / dist;
            m_DesiredVelocity = dir * speed;
            float current = m_Velocity.magnitude;
            float target = speed;
            if (autoBraking && acceleration > 0f)
            {
                // slow down so as to stop at the stopping distance
                float brake = Mathf.Sqrt(2f * acceleration * Mathf.Max(0f, dist - stoppingDistance));
                target = Mathf.Min(target, Mathf.Max(brake, Mathf.Min(speed, acceleration * dt)));
            }
            float newSpeed = current < target ? Mathf.Min(target, current + acceleration * dt) : target;
            if (acceleration <= 0f) newSpeed = target;
            float step = newSpeed * dt;
            Vector3 newPos = step >= dist - stoppingDistance && stoppingDistance <= 0f ? m_Destination : pos + dir * Mathf.Min(step, dist);
            m_Velocity = dir * newSpeed;
            if (updatePosition) transform.position = newPos;
            if (updateRotation && angularSpeed > 0f)
            {
                Vector3 flat = new Vector3(dir.x, 0f, dir.z);
                if (flat.sqrMagnitude > 1e-8f)
                    transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(flat), angularSpeed * dt);
            }
        }
    }

    /// <summary>
    /// Shape, carving and the other settings are only stored: no agent avoids or is blocked by an
    /// obstacle here, unlike Unity.
    /// </summary>
    public sealed class NavMeshObstacle : Behaviour
    {
        public NavMeshObstacleShape shape { get; set; } = NavMeshObstacleShape.Box;
        public Vector3 center { get; set; } = Vector3.zero;
        public Vector3 size { get; set; } = Vector3.one;
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 1f;
        public Vector3 velocity { get; set; }
        public bool carving { get; set; }
        public bool carveOnlyStationary { get; set; } = true;
        public float carvingMoveThreshold { get; set; } = 0.1f;
        public float carvingTimeToStationary { get; set; } = 0.5f;
    }
}
