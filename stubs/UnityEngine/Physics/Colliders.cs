// Stand-in for Unity's 3D colliders (Collider, BoxCollider, SphereCollider, CapsuleCollider, MeshCollider), Rigidbody,
// RaycastHit, Collision and ContactPoint. Colliders have real world-space shapes for the Physics queries and triggers.
using System;

namespace UnityEngine
{
    public enum QueryTriggerInteraction { UseGlobal = 0, Ignore = 1, Collide = 2 }
    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }
    public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126 }
    public enum CollisionDetectionMode { Discrete = 0, Continuous = 1, ContinuousDynamic = 2, ContinuousSpeculative = 3 }
    public enum RigidbodyInterpolation { None = 0, Interpolate = 1, Extrapolate = 2 }

    public class PhysicMaterial : Object
    {
        public PhysicMaterial() { }
        public PhysicMaterial(string name) { this.name = name; }
        public float dynamicFriction { get; set; } = 0.6f;
        public float staticFriction { get; set; } = 0.6f;
        public float bounciness { get; set; }
    }

    public class Collider : Component
    {
        private bool m_Enabled = true;
        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public bool isTrigger { get; set; }
        internal override void EngineOnCreated() { RestFrame.Hook(); }
        public float contactOffset { get; set; } = 0.01f;
        public PhysicMaterial material { get; set; }
        public PhysicMaterial sharedMaterial { get; set; }
        public Rigidbody attachedRigidbody { get { return PhysicsShapes.FindRigidbody(transform); } }

        /// <summary>World-space shape of the collider (none for colliders without geometry).</summary>
        internal virtual bool GetShape(out PhysicsShapes.Shape shape) { shape = default(PhysicsShapes.Shape); return false; }

        internal bool IsLive { get { return this != null && m_Enabled && gameObject.activeInHierarchy; } }

        public Bounds bounds
        {
            get
            {
                PhysicsShapes.Shape s;
                if (!GetShape(out s)) return new Bounds(transform.position, Vector3.zero);
                return s.Bounds();
            }
        }

        public Vector3 ClosestPoint(Vector3 position)
        {
            PhysicsShapes.Shape s;
            if (!GetShape(out s)) return position;
            return s.ClosestPoint(position);
        }
        public Vector3 ClosestPointOnBounds(Vector3 position)
        {
            Bounds b = bounds;
            return b.ClosestPoint(position);
        }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default(RaycastHit);
            PhysicsShapes.Shape s;
            if (!IsLive || !GetShape(out s)) return false;
            Vector3 dir = ray.direction.normalized;
            float t; Vector3 n;
            if (!s.Raycast(ray.origin, dir, out t, out n) || t > maxDistance) return false;
            hitInfo = new RaycastHit { m_Point = ray.origin + dir * t, m_Normal = n, m_Distance = t, m_Collider = this };
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public Vector3 size { get; set; } = Vector3.one;
        internal override bool GetShape(out PhysicsShapes.Shape shape)
        {
            shape = PhysicsShapes.Box(transform, center, size);
            return true;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public float radius { get; set; } = 0.5f;
        internal override bool GetShape(out PhysicsShapes.Shape shape)
        {
            shape = PhysicsShapes.Sphere(transform, center, radius);
            return true;
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        /// <summary>Axis of the capsule: 0 = X, 1 = Y, 2 = Z.</summary>
        public int direction { get; set; } = 1;
        internal override bool GetShape(out PhysicsShapes.Shape shape)
        {
            shape = PhysicsShapes.Capsule(transform, center, radius, height, direction);
            return true;
        }
    }

    /// <summary>A mesh collider takes the box of its mesh's bounds (no mesh: no shape, as in Unity).</summary>
    public class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }
        public bool convex { get; set; }
        internal override bool GetShape(out PhysicsShapes.Shape shape)
        {
            shape = default(PhysicsShapes.Shape);
            if (sharedMesh == null) return false;
            Bounds b = sharedMesh.bounds;
            if (b.size == Vector3.zero) return false;
            shape = PhysicsShapes.Box(transform, b.center, b.size);
            return true;
        }
    }

    /// <summary>Kept state only: the stand-in runs no dynamics (positions move only where the scripts move them).</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public bool detectCollisions { get; set; } = true;
        public RigidbodyConstraints constraints { get; set; }
        public CollisionDetectionMode collisionDetectionMode { get; set; }
        public RigidbodyInterpolation interpolation { get; set; }
        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
        public void MovePosition(Vector3 position) { transform.position = position; }
        public void MoveRotation(Quaternion rot) { transform.rotation = rot; }
        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
        public void AddForce(Vector3 force, ForceMode mode)
        {
            // Only Impulse and VelocityChange change velocity here. Unity applies Force and
            // Acceleration over the physics step, but in this stub they have no effect. Mass is
            // clamped to 1e-6 so the division never divides by zero.
            if (mode == ForceMode.Impulse) velocity += force / Mathf.Max(mass, 1e-6f);
            else if (mode == ForceMode.VelocityChange) velocity += force;
        }
        public void Sleep() { velocity = Vector3.zero; angularVelocity = Vector3.zero; }
        /// <summary>
        /// This does nothing here. Sleep and IsSleeping are based only on velocity being zero, not
        /// on Unity's sleep state.
        /// </summary>
        public void WakeUp() { }
        public bool IsSleeping() { return velocity == Vector3.zero; }
    }

    public struct RaycastHit
    {
        internal Vector3 m_Point;
        internal Vector3 m_Normal;
        internal float m_Distance;
        internal Collider m_Collider;

        public Vector3 point { get { return m_Point; } set { m_Point = value; } }
        public Vector3 normal { get { return m_Normal; } set { m_Normal = value; } }
        public float distance { get { return m_Distance; } set { m_Distance = value; } }
        public Collider collider { get { return m_Collider; } }
        public Transform transform { get { return m_Collider != null ? m_Collider.transform : null; } }
        public Rigidbody rigidbody { get { return m_Collider != null ? m_Collider.attachedRigidbody : null; } }
        /// <summary>
        /// These are fixed values here. Unity fills barycentricCoordinate, triangleIndex and
        /// textureCoord for hits on a MeshCollider.
        /// </summary>
        public Vector3 barycentricCoordinate { get { return Vector3.zero; } }
        public int triangleIndex { get { return -1; } }
        public Vector2 textureCoord { get { return Vector2.zero; } }
    }

    public struct ContactPoint
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public Collider thisCollider { get; internal set; }
        public Collider otherCollider { get; internal set; }
        public float separation { get; internal set; }
    }

    public class Collision
    {
        internal Collider m_Collider;
        internal ContactPoint[] m_Contacts = new ContactPoint[0];
        public Vector3 relativeVelocity { get; internal set; }
        public Rigidbody rigidbody { get { return m_Collider != null ? m_Collider.attachedRigidbody : null; } }
        public Collider collider { get { return m_Collider; } }
        public Transform transform { get { return m_Collider != null ? m_Collider.transform : null; } }
        public GameObject gameObject { get { return m_Collider != null ? m_Collider.gameObject : null; } }
        public ContactPoint[] contacts { get { return m_Contacts; } }
        public int contactCount { get { return m_Contacts.Length; } }
        public ContactPoint GetContact(int index) { return m_Contacts[index]; }
        /// <summary>
        /// This is always zero here, while Unity reports the total impulse of the contact.
        /// </summary>
        public Vector3 impulse { get { return Vector3.zero; } }
    }
}
