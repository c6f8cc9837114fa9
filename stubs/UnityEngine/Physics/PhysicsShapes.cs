// Stand-in for Unity's physics geometry (part of the Physics stand-in): world-space sphere, capsule and oriented box
// shapes of colliders, with ray casts, closest points and overlap tests.
using System;

namespace UnityEngine
{
    internal static class PhysicsShapes
    {
        /// <summary>
        /// Shapes come in only three kinds, spheres, capsules and oriented boxes, so this stub has
        /// no geometry for Unity's mesh, terrain or wheel colliders, which Unity's physics queries
        /// do handle.
        /// </summary>
        internal enum Kind { Sphere, Capsule, Box }

        internal struct Shape
        {
            public Kind kind;
            public Vector3 center;
            public float radius;        // sphere, capsule
            public Vector3 p0, p1;      // capsule segment
            public Vector3 ax, ay, az;  // box axes (unit)
            public Vector3 half;        // box half extents along ax, ay, az

            public Bounds Bounds()
            {
                switch (kind)
                {
                    case Kind.Sphere: return new Bounds(center, Vector3.one * (radius * 2f));
                    case Kind.Capsule:
                        {
                            Vector3 min = Vector3.Min(p0, p1) - Vector3.one * radius;
                            Vector3 max = Vector3.Max(p0, p1) + Vector3.one * radius;
                            return new Bounds((min + max) * 0.5f, max - min);
                        }
                    default:
                        {
                            Vector3 e = new Vector3(
                                Mathf.Abs(ax.x) * half.x + Mathf.Abs(ay.x) * half.y + Mathf.Abs(az.x) * half.z,
                                Mathf.Abs(ax.y) * half.x + Mathf.Abs(ay.y) * half.y + Mathf.Abs(az.y) * half.z,
                                Mathf.Abs(ax.z) * half.x + Mathf.Abs(ay.z) * half.y + Mathf.Abs(az.z) * half.z);
                            return new Bounds(center, e * 2f);
                        }
                }
            }

            public Vector3 ClosestPoint(Vector3 p)
            {
                switch (kind)
                {
                    case Kind.Sphere:
                        {
                            Vector3 d = p - center;
                            float m = d.magnitude;
                            return m <= radius ? p : center + d * (radius / m);
                        }
                    case Kind.Capsule:
                        {
                            Vector3 s = ClosestOnSegment(p0, p1, p);
                            Vector3 d = p - s;
                            float m = d.magnitude;
                            return m <= radius ? p : s + d * (radius / m);
                        }
                    default:
                        {
                            Vector3 d = p - center;
                            float x = Mathf.Clamp(Vector3.Dot(d, ax), -half.x, half.x);
                            float y = Mathf.Clamp(Vector3.Dot(d, ay), -half.y, half.y);
                            float z = Mathf.Clamp(Vector3.Dot(d, az), -half.z, half.z);
                            return center + ax * x + ay * y + az * z;
                        }
                }
            }

            /// <summary>First hit of a ray (unit direction) entering the shape from outside; rays starting inside miss it, as in Unity.</summary>
            public bool Raycast(Vector3 o, Vector3 d, out float t, out Vector3 normal)
            {
                t = 0; normal = Vector3.zero;
                switch (kind)
                {
                    case Kind.Sphere:
                        if (!RaySphere(o, d, center, radius, out t)) return false;
                        normal = (o + d * t - center).normalized;
                        return true;
                    case Kind.Capsule: return RayCapsule(o, d, out t, out normal);
                    default: return RayBox(o, d, out t, out normal);
                }
            }

            private bool RayCapsule(Vector3 o, Vector3 d, out float t, out Vector3 normal)
            {
                t = float.MaxValue; normal = Vector3.zero;
                if ((ClosestOnSegment(p0, p1, o) - o).sqrMagnitude <= radius * radius) return false; // starts inside
                bool hit = false;
                float ts;
                if (RaySphere(o, d, p0, radius, out ts) && ts < t) { t = ts; hit = true; }
                if (RaySphere(o, d, p1, radius, out ts) && ts < t) { t = ts; hit = true; }
                Vector3 axis = p1 - p0;
                float len = axis.magnitude;
                if (len > 1e-6f)
                {
                    Vector3 u = axis / len;
                    Vector3 oc = o - p0;
                    Vector3 dPerp = d - u * Vector3.Dot(d, u);
                    Vector3 oPerp = oc - u * Vector3.Dot(oc, u);
                    float a = Vector3.Dot(dPerp, dPerp);
                    float b = 2f * Vector3.Dot(dPerp, oPerp);
                    float c = Vector3.Dot(oPerp, oPerp) - radius * radius;
                    float disc = b * b - 4 * a * c;
                    if (a > 1e-9f && disc >= 0)
                    {
                        float tc = (-b - Mathf.Sqrt(disc)) / (2 * a);
                        if (tc >= 0)
                        {
                            float along = Vector3.Dot(oc + d * tc, u);
                            if (along >= 0 && along <= len && tc < t) { t = tc; hit = true; }
                        }
                    }
                }
                if (hit)
                {
                    Vector3 p = o + d * t;
                    normal = (p - ClosestOnSegment(p0, p1, p)).normalized;
                }
                return hit;
            }

            private bool RayBox(Vector3 o, Vector3 d, out float t, out Vector3 normal)
            {
                t = 0; normal = Vector3.zero;
                Vector3 rel = o - center;
                Vector3[] axes = { ax, ay, az };
                float[] h = { half.x, half.y, half.z };
                float tmin = float.MinValue, tmax = float.MaxValue;
                int enterAxis = -1; float enterSign = 0;
                bool inside = true;
                for (int i = 0; i < 3; i++)
                {
                    float e = Vector3.Dot(axes[i], rel);
                    float f = Vector3.Dot(axes[i], d);
                    if (Mathf.Abs(e) > h[i]) inside = false;
                    if (Mathf.Abs(f) > 1e-9f)
                    {
                        float t1 = (-h[i] - e) / f;
                        float t2 = (h[i] - e) / f;
                        float sign = -1f;
                        if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; sign = 1f; }
                        if (t1 > tmin) { tmin = t1; enterAxis = i; enterSign = sign; }
                        if (t2 < tmax) tmax = t2;
                        if (tmin > tmax) return false;
                    }
                    else if (Mathf.Abs(e) > h[i]) return false;
                }
                if (inside || tmin < 0 || enterAxis < 0) return false;
                t = tmin;
                normal = axes[enterAxis] * enterSign;
                return true;
            }
        }

        internal static bool RaySphere(Vector3 o, Vector3 d, Vector3 c, float r, out float t)
        {
            t = 0;
            Vector3 m = o - c;
            float b = Vector3.Dot(m, d);
            float cc = Vector3.Dot(m, m) - r * r;
            if (cc <= 0f) return false; // starts inside
            if (b > 0f) return false;
            float disc = b * b - cc;
            if (disc < 0f) return false;
            t = -b - Mathf.Sqrt(disc);
            return t >= 0f;
        }

        internal static Vector3 ClosestOnSegment(Vector3 a, Vector3 b, Vector3 p)
        {
            Vector3 ab = b - a;
            float l2 = Vector3.Dot(ab, ab);
            if (l2 < 1e-12f) return a;
            float t = Mathf.Clamp01(Vector3.Dot(p - a, ab) / l2);
            return a + ab * t;
        }

        /// <summary>Squared distance between segments p1q1 and p2q2 (Ericson, Real-Time Collision Detection 5.1.9).</summary>
        internal static float SegmentSegmentDistSq(Vector3 p1, Vector3 q1, Vector3 p2, Vector3 q2)
        {
            Vector3 d1 = q1 - p1, d2 = q2 - p2, r = p1 - p2;
            float a = Vector3.Dot(d1, d1), e = Vector3.Dot(d2, d2), f = Vector3.Dot(d2, r);
            float s, t;
            const float eps = 1e-9f;
            if (a <= eps && e <= eps) return Vector3.Dot(r, r);
            if (a <= eps) { s = 0; t = Mathf.Clamp01(f / e); }
            else
            {
                float c = Vector3.Dot(d1, r);
                if (e <= eps) { t = 0; s = Mathf.Clamp01(-c / a); }
                else
                {
                    float b = Vector3.Dot(d1, d2);
                    float denom = a * e - b * b;
                    s = denom != 0 ? Mathf.Clamp01((b * f - c * e) / denom) : 0f;
                    t = (b * s + f) / e;
                    if (t < 0) { t = 0; s = Mathf.Clamp01(-c / a); }
                    else if (t > 1) { t = 1; s = Mathf.Clamp01((b - c) / a); }
                }
            }
            Vector3 c1 = p1 + d1 * s, c2 = p2 + d2 * t;
            return (c1 - c2).sqrMagnitude;
        }

        /// <summary>Closest distance between a segment and a box, by alternating projections (both sets are convex).</summary>
        private static float SegmentBoxDist(Vector3 a, Vector3 b, Shape box)
        {
            Vector3 p = (a + b) * 0.5f;
            for (int i = 0; i < 12; i++)
            {
                Vector3 q = box.ClosestPoint(p);
                Vector3 np = ClosestOnSegment(a, b, q);
                if ((np - p).sqrMagnitude < 1e-10f) { p = np; break; }
                p = np;
            }
            return (box.ClosestPoint(p) - p).magnitude;
        }

        private static bool BoxBox(Shape A, Shape B)
        {
            Vector3[] a = { A.ax, A.ay, A.az };
            Vector3[] b = { B.ax, B.ay, B.az };
            float[] ea = { A.half.x, A.half.y, A.half.z };
            float[] eb = { B.half.x, B.half.y, B.half.z };
            Vector3 T = B.center - A.center;
            var axes = new System.Collections.Generic.List<Vector3>(15);
            axes.AddRange(a);
            axes.AddRange(b);
            for (int i = 0; i < 3; i++)
                for (int j = 0; j < 3; j++)
                {
                    Vector3 c = Vector3.Cross(a[i], b[j]);
                    if (c.sqrMagnitude > 1e-8f) axes.Add(c.normalized);
                }
            foreach (var L in axes)
            {
                float ra = 0, rb = 0;
                for (int i = 0; i < 3; i++) { ra += ea[i] * Mathf.Abs(Vector3.Dot(a[i], L)); rb += eb[i] * Mathf.Abs(Vector3.Dot(b[i], L)); }
                if (Mathf.Abs(Vector3.Dot(T, L)) > ra + rb) return false;
            }
            return true;
        }

        /// <summary>True when two shapes touch or overlap.</summary>
        internal static bool Overlap(Shape a, Shape b)
        {
            if (a.kind > b.kind) { Shape t = a; a = b; b = t; }
            switch (a.kind)
            {
                case Kind.Sphere:
                    return (b.ClosestPoint(a.center) - a.center).sqrMagnitude <= a.radius * a.radius;
                case Kind.Capsule:
                    if (b.kind == Kind.Capsule)
                    {
                        float r = a.radius + b.radius;
                        return SegmentSegmentDistSq(a.p0, a.p1, b.p0, b.p1) <= r * r;
                    }
                    return SegmentBoxDist(a.p0, a.p1, b) <= a.radius;
                default:
                    return BoxBox(a, b);
            }
        }

        private static Vector3 AbsScale(Transform t)
        {
            Vector3 s = t.lossyScale;
            return new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
        }

        internal static Shape Sphere(Transform t, Vector3 center, float radius)
        {
            Vector3 s = AbsScale(t);
            return new Shape { kind = Kind.Sphere, center = t.TransformPoint(center), radius = Mathf.Abs(radius) * Mathf.Max(s.x, Mathf.Max(s.y, s.z)) };
        }

        internal static Shape Capsule(Transform t, Vector3 center, float radius, float height, int direction)
        {
            Vector3 s = AbsScale(t);
            Quaternion rot = t.rotation;
            Vector3 axisLocal = direction == 0 ? Vector3.right : (direction == 2 ? Vector3.forward : Vector3.up);
            float axisScale = direction == 0 ? s.x : (direction == 2 ? s.z : s.y);
            float radScale = direction == 0 ? Mathf.Max(s.y, s.z) : (direction == 2 ? Mathf.Max(s.x, s.y) : Mathf.Max(s.x, s.z));
            float r = Mathf.Abs(radius) * radScale;
            float halfH = Mathf.Max(Mathf.Abs(height) * axisScale * 0.5f, r);
            Vector3 c = t.TransformPoint(center);
            Vector3 axis = rot * axisLocal;
            float seg = halfH - r;
            return new Shape { kind = Kind.Capsule, center = c, radius = r, p0 = c - axis * seg, p1 = c + axis * seg };
        }

        internal static Shape Box(Transform t, Vector3 center, Vector3 size)
        {
            Vector3 s = AbsScale(t);
            Quaternion rot = t.rotation;
            return new Shape
            {
                kind = Kind.Box,
                center = t.TransformPoint(center),
                ax = rot * Vector3.right,
                ay = rot * Vector3.up,
                az = rot * Vector3.forward,
                half = new Vector3(Mathf.Abs(size.x) * s.x, Mathf.Abs(size.y) * s.y, Mathf.Abs(size.z) * s.z) * 0.5f
            };
        }

        internal static Shape OrientedBox(Vector3 center, Vector3 halfExtents, Quaternion orientation)
        {
            return new Shape
            {
                kind = Kind.Box,
                center = center,
                ax = orientation * Vector3.right,
                ay = orientation * Vector3.up,
                az = orientation * Vector3.forward,
                half = new Vector3(Mathf.Abs(halfExtents.x), Mathf.Abs(halfExtents.y), Mathf.Abs(halfExtents.z))
            };
        }

        internal static Rigidbody FindRigidbody(Transform t)
        {
            while (t != null)
            {
                foreach (var c in t.gameObject.GetComponents<Component>())
                {
                    var rb = c as Rigidbody;
                    if (rb != null) return rb;
                }
                t = t.parent;
            }
            return null;
        }
    }
}
