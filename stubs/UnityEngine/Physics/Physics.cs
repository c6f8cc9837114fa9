// Stand-in for Unity's UnityEngine.Physics queries (Raycast, RaycastAll, OverlapSphere, OverlapBox, CheckSphere)
// against the enabled box, sphere and capsule colliders of active objects, with layer masks and distances; and the
// per-frame trigger pass that sends OnTriggerEnter/Stay/Exit(Collider) to the scripts of overlapping colliders.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = ~0;

        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);
        public static bool queriesHitTriggers { get; set; } = true;
        /// <summary>
        /// Only stored here: setting it false does not stop RestFrame from running the trigger pass
        /// every frame, whereas in Unity it turns off the automatic physics step.
        /// </summary>
        public static bool autoSimulation { get; set; } = true;

        private static bool Accept(Collider c, int layerMask, QueryTriggerInteraction q)
        {
            if (!c.IsLive) return false;
            if (((1 << c.gameObject.layer) & layerMask) == 0) return false;
            if (c.isTrigger)
            {
                if (q == QueryTriggerInteraction.Ignore) return false;
                if (q == QueryTriggerInteraction.UseGlobal && !queriesHitTriggers) return false;
            }
            return true;
        }

        private static Collider[] AllColliders() { return Object.FindObjectsOfType<Collider>(); }

        private static List<RaycastHit> CastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask, QueryTriggerInteraction q)
        {
            var hits = new List<RaycastHit>();
            if (direction.sqrMagnitude < 1e-12f) return hits;
            Vector3 d = direction.normalized;
            foreach (var c in AllColliders())
            {
                if (!Accept(c, layerMask, q)) continue;
                PhysicsShapes.Shape s;
                if (!c.GetShape(out s)) continue;
                float t; Vector3 n;
                if (!s.Raycast(origin, d, out t, out n) || t > maxDistance) continue;
                hits.Add(new RaycastHit { m_Point = origin + d * t, m_Normal = n, m_Distance = t, m_Collider = c });
            }
            return hits;
        }

        private static bool CastFirst(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction q)
        {
            hitInfo = default(RaycastHit);
            var hits = CastAll(origin, direction, maxDistance, layerMask, q);
            if (hits.Count == 0) return false;
            hitInfo = hits[0];
            for (int i = 1; i < hits.Count; i++) if (hits[i].m_Distance < hitInfo.m_Distance) hitInfo = hits[i];
            return true;
        }

        // ---- Raycast ----
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            RaycastHit h;
            return CastFirst(origin, direction, out h, maxDistance, layerMask, queryTriggerInteraction);
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return CastFirst(origin, direction, out hitInfo, maxDistance, layerMask, queryTriggerInteraction);
        }
        public static bool Raycast(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            RaycastHit h;
            return CastFirst(ray.origin, ray.direction, out h, maxDistance, layerMask, queryTriggerInteraction);
        }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return CastFirst(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask, queryTriggerInteraction);
        }
        public static bool Linecast(Vector3 start, Vector3 end, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            Vector3 dir = end - start;
            return Raycast(start, dir, dir.magnitude, layerMask, queryTriggerInteraction);
        }
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            Vector3 dir = end - start;
            return Raycast(start, dir, out hitInfo, dir.magnitude, layerMask, queryTriggerInteraction);
        }

        // ---- RaycastAll (unordered, as in Unity) ----
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return CastAll(origin, direction, maxDistance, layerMask, queryTriggerInteraction).ToArray();
        }
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return CastAll(ray.origin, ray.direction, maxDistance, layerMask, queryTriggerInteraction).ToArray();
        }
        public static int RaycastNonAlloc(Ray ray, RaycastHit[] results, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            var hits = CastAll(ray.origin, ray.direction, maxDistance, layerMask, queryTriggerInteraction);
            int n = Math.Min(hits.Count, results.Length);
            for (int i = 0; i < n; i++) results[i] = hits[i];
            return n;
        }

        // ---- Overlaps ----
        private static Collider[] OverlapShape(PhysicsShapes.Shape query, int layerMask, QueryTriggerInteraction q)
        {
            var list = new List<Collider>();
            foreach (var c in AllColliders())
            {
                if (!Accept(c, layerMask, q)) continue;
                PhysicsShapes.Shape s;
                if (!c.GetShape(out s)) continue;
                if (PhysicsShapes.Overlap(query, s)) list.Add(c);
            }
            return list.ToArray();
        }
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return OverlapShape(new PhysicsShapes.Shape { kind = PhysicsShapes.Kind.Sphere, center = position, radius = radius }, layerMask, queryTriggerInteraction);
        }
        public static int OverlapSphereNonAlloc(Vector3 position, float radius, Collider[] results, int layerMask = AllLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            var found = OverlapSphere(position, radius, layerMask, queryTriggerInteraction);
            int n = Math.Min(found.Length, results.Length);
            Array.Copy(found, results, n);
            return n;
        }
        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents)
        {
            return OverlapBox(center, halfExtents, Quaternion.identity, AllLayers, QueryTriggerInteraction.UseGlobal);
        }
        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask = AllLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return OverlapShape(PhysicsShapes.OrientedBox(center, halfExtents, orientation), layerMask, queryTriggerInteraction);
        }
        public static Collider[] OverlapCapsule(Vector3 point0, Vector3 point1, float radius, int layerMask = AllLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return OverlapShape(new PhysicsShapes.Shape { kind = PhysicsShapes.Kind.Capsule, center = (point0 + point1) * 0.5f, p0 = point0, p1 = point1, radius = radius }, layerMask, queryTriggerInteraction);
        }
        public static bool CheckSphere(Vector3 position, float radius, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return OverlapSphere(position, radius, layerMask, queryTriggerInteraction).Length > 0;
        }
        public static bool CheckBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return OverlapBox(center, halfExtents, orientation, layerMask, queryTriggerInteraction).Length > 0;
        }

        // ---- layer collision matrix ----
        private static readonly bool[,] s_IgnoreLayers = new bool[32, 32];
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true) { s_IgnoreLayers[layer1, layer2] = s_IgnoreLayers[layer2, layer1] = ignore; }
        public static bool GetIgnoreLayerCollision(int layer1, int layer2) { return s_IgnoreLayers[layer1, layer2]; }
        private static readonly HashSet<long> s_IgnorePairs = new HashSet<long>();
        private static long PairKey(Collider a, Collider b)
        {
            int x = a.GetInstanceID(), y = b.GetInstanceID();
            if (x > y) { int t = x; x = y; y = t; }
            return ((long)x << 32) | (uint)y;
        }
        public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true)
        {
            if (ignore) s_IgnorePairs.Add(PairKey(collider1, collider2)); else s_IgnorePairs.Remove(PairKey(collider1, collider2));
        }
        public static bool GetIgnoreCollision(Collider collider1, Collider collider2) { return s_IgnorePairs.Contains(PairKey(collider1, collider2)); }

        /// <summary>
        /// Empty body: does nothing in this stub, unlike Unity, where it applies pending Transform
        /// changes to the physics scene; the queries here call GetShape on each collider at query
        /// time instead.
        /// </summary>
        public static void SyncTransforms() { }
        /// <summary>
        /// The step is ignored: this runs one trigger pass and moves nothing, unlike Unity, which
        /// advances the simulation by step seconds. A call here comes on top of the pass RestFrame
        /// runs every frame, so a contact can go from Enter to Stay within one frame.
        /// </summary>
        public static void Simulate(float step) { TriggerPass.Run(); }

        /// <summary>
        /// The trigger pass (run once a frame by the engine loop after the fixed update): every pair of enabled colliders
        /// on different active objects whose shapes overlap is "in contact". The stand-in has no rigidbody dynamics and
        /// the prefabs' trigger flags are not on disk, so every contact is reported as a trigger contact: a new contact sends
        /// OnTriggerEnter(other), a continuing one OnTriggerStay(other), an one ended by moving apart OnTriggerExit(other), to the scripts
        /// (MonoBehaviours, disabled ones too, as Unity does) on the objects of both colliders.
        /// </summary>
        internal static class TriggerPass
        {
            private struct Pair
            {
                public Collider a, b;
            }

            private static Dictionary<long, Pair> s_Contacts = new Dictionary<long, Pair>();
            private static readonly Dictionary<Type, MethodInfo[]> s_Methods = new Dictionary<Type, MethodInfo[]>();
            private static readonly string[] s_Names = { "OnTriggerEnter", "OnTriggerStay", "OnTriggerExit" };

            /// <summary>Set false to stop trigger messages (e.g. a test of something else).</summary>
            internal static bool enabled = true;

            private static MethodInfo[] MethodsFor(Type t)
            {
                MethodInfo[] m;
                if (s_Methods.TryGetValue(t, out m)) return m;
                m = new MethodInfo[3];
                for (int i = 0; i < 3; i++)
                {
                    for (Type x = t; x != null && x != typeof(MonoBehaviour); x = x.BaseType)
                    {
                        var mi = x.GetMethod(s_Names[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, new[] { typeof(Collider) }, null)
                              ?? x.GetMethod(s_Names[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                        if (mi != null) { m[i] = mi; break; }
                    }
                }
                s_Methods[t] = m;
                return m;
            }

            private static bool Wants(GameObject go)
            {
                foreach (var c in go.GetComponents<MonoBehaviour>())
                {
                    if (c == null) continue;
                    var m = MethodsFor(c.GetType());
                    if (m[0] != null || m[1] != null || m[2] != null) return true;
                }
                return false;
            }

            private static void Send(Collider self, Collider other, int which)
            {
                if (self == null) return;
                var go = self.gameObject;
                if (go == null || !go.activeInHierarchy) return;
                foreach (var c in go.GetComponents<MonoBehaviour>())
                {
                    if (c == null) continue;
                    var mi = MethodsFor(c.GetType())[which];
                    if (mi == null) continue;
                    try { mi.Invoke(c, mi.GetParameters().Length == 1 ? new object[] { other } : null); }
                    catch (TargetInvocationException e) { EngineLoop.ReportException(e.InnerException ?? e); }
                }
            }

            internal static void Clear() { s_Contacts = new Dictionary<long, Pair>(); }

            internal static void Run()
            {
                if (!enabled) return;
                var colliders = new List<Collider>();
                var shapes = new List<PhysicsShapes.Shape>();
                var bounds = new List<Bounds>();
                var wants = new Dictionary<GameObject, bool>();
                foreach (var c in Object.FindObjectsOfType<Collider>())
                {
                    if (!c.IsLive) continue;
                    PhysicsShapes.Shape s;
                    if (!c.GetShape(out s)) continue;
                    colliders.Add(c);
                    shapes.Add(s);
                    bounds.Add(s.Bounds());
                }
                var current = new Dictionary<long, Pair>();
                var wantsList = new bool[colliders.Count];
                for (int i = 0; i < colliders.Count; i++)
                {
                    var go = colliders[i].gameObject;
                    bool w;
                    if (!wants.TryGetValue(go, out w)) { w = Wants(go); wants[go] = w; }
                    wantsList[i] = w;
                }
                for (int i = 0; i < colliders.Count; i++)
                {
                    for (int j = i + 1; j < colliders.Count; j++)
                    {
                        if (!wantsList[i] && !wantsList[j]) continue;
                        var a = colliders[i]; var b = colliders[j];
                        if (a.gameObject == b.gameObject) continue;
                        if (s_IgnoreLayers[a.gameObject.layer, b.gameObject.layer]) continue;
                        if (!bounds[i].Intersects(bounds[j])) continue;
                        if (!PhysicsShapes.Overlap(shapes[i], shapes[j])) continue;
                        long key = PairKey(a, b);
                        if (s_IgnorePairs.Contains(key)) continue;
                        current[key] = new Pair { a = a, b = b };
                    }
                }
                var previous = s_Contacts;
                s_Contacts = current;
                foreach (var kv in current)
                {
                    int which = previous.ContainsKey(kv.Key) ? 1 : 0;
                    Send(kv.Value.a, kv.Value.b, which);
                    Send(kv.Value.b, kv.Value.a, which);
                }
                foreach (var kv in previous)
                {
                    if (current.ContainsKey(kv.Key)) continue;
                    // as in Unity, a contact that ends because a collider was disabled, deactivated or destroyed sends no exit
                    if (!kv.Value.a.IsLive || !kv.Value.b.IsLive) continue;
                    Send(kv.Value.a, kv.Value.b, 2);
                    Send(kv.Value.b, kv.Value.a, 2);
                }
            }
        }
    }
}
