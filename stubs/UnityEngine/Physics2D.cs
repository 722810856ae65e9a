// Stand-in for the Unity engine's 2D physics: box, circle and polygon colliders placed by their
// transforms, ray queries against them with layer masks, and each frame the trigger messages
// (Enter once, Stay while, Exit when they part, are disabled or destroyed) between overlapping
// colliders of which one is a trigger. Colliders on the same Rigidbody2D do not meet. There is no
// simulation of bodies; 3D colliders keep only their bounds, and 3D queries meet nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }
    public enum ForceMode2D { Force = 0, Impulse = 1 }

    public class Rigidbody2D : Component
    {
        public bool isKinematic;
        /// <summary>
        /// Not read by any query or trigger pass here; in Unity, turning it off takes the body's
        /// colliders out of the physics world.
        /// </summary>
        public bool simulated = true;
        public float gravityScale = 1f;
        public float mass = 1f;
        public Vector2 velocity;
        public float angularVelocity;
        /// <summary>
        /// Static is stored in the kinematic flag, so a body set to Static reads back as Kinematic
        /// here, where Unity keeps the three types apart.
        /// </summary>
        public RigidbodyType2D bodyType { get { return isKinematic ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; } set { isKinematic = value != RigidbodyType2D.Dynamic; } }
        public Vector2 position { get { return transform.position; } set { transform.position = new Vector3(value.x, value.y, transform.position.z); } }
        /// <summary>
        /// Moves the transform at once, where Unity applies MovePosition during the next physics
        /// step.
        /// </summary>
        public void MovePosition(Vector2 p) { position = p; }
        /// <summary>
        /// The mode is ignored: both modes add force divided by mass to the velocity at once, as an
        /// impulse would in Unity, where Force is spread over the time step.
        /// </summary>
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) { velocity += force / mass; }
    }

    public abstract class Collider2D : Behaviour
    {
        internal static readonly List<Collider2D> s_All = new List<Collider2D>();

        public bool isTrigger;
        public Vector2 offset;
        public bool usedByEffector;

        protected Collider2D() { s_All.Add(this); }

        public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }

        internal bool Live { get { return this && m_Enabled && gameObject.activeInHierarchy; } }

        /// <summary>The shape in world space: a polygon (x, y) or, for a circle, center and radius.</summary>
        internal abstract List<Vector2> WorldPolygon();
        internal virtual bool IsCircle(out Vector2 center, out float radius) { center = Vector2.zero; radius = 0f; return false; }

        internal Vector2 Point(Vector2 local)
        {
            Vector3 p = transform.TransformPoint(new Vector3(local.x, local.y, 0f));
            return new Vector2(p.x, p.y);
        }

        internal static Vector2 Point(Matrix4x4 m, Vector2 local)
        {
            Vector3 p = m.MultiplyPoint3x4(new Vector3(local.x, local.y, 0f));
            return new Vector2(p.x, p.y);
        }

        public Bounds bounds
        {
            get
            {
                Vector2 min, max;
                if (IsCircle(out Vector2 c, out float r)) { min = c - Vector2.one * r; max = c + Vector2.one * r; }
                else
                {
                    min = new Vector2(float.MaxValue, float.MaxValue);
                    max = new Vector2(float.MinValue, float.MinValue);
                    foreach (Vector2 p in WorldPolygon()) { min = Vector2.Min(min, p); max = Vector2.Max(max, p); }
                    if (min.x > max.x) min = max = (Vector2)transform.position;
                }
                Bounds b = new Bounds();
                b.SetMinMax(new Vector3(min.x, min.y, transform.position.z), new Vector3(max.x, max.y, transform.position.z));
                return b;
            }
        }

        public bool OverlapPoint(Vector2 point)
        {
            if (IsCircle(out Vector2 c, out float r)) return (point - c).sqrMagnitude <= r * r;
            return Geometry2D.Contains(WorldPolygon(), point);
        }

        /// <summary>
        /// Tests the shapes where they stand now, for any pair of live colliders, where Unity
        /// answers from the contacts found in the last physics step.
        /// </summary>
        public bool IsTouching(Collider2D other) { return Live && other != null && other.Live && Geometry2D.Overlap(this, other); }

        internal override void OnDeactivate() { Physics2D.Removed(this); }

        internal override void OnEnabledChanged(bool value)
        {
            if (!value) Physics2D.Removed(this);
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        /// <summary>
        /// Not read: the shape stays the plain rectangle, where Unity grows it by this radius with
        /// rounded corners.
        /// </summary>
        public float edgeRadius;
        public bool autoTiling;

        internal override List<Vector2> WorldPolygon()
        {
            Vector2 h = size * 0.5f;
            Matrix4x4 m = transform.localToWorldMatrix;
            return new List<Vector2>
            {
                Point(m, offset + new Vector2(-h.x, -h.y)), Point(m, offset + new Vector2(h.x, -h.y)),
                Point(m, offset + new Vector2(h.x, h.y)), Point(m, offset + new Vector2(-h.x, h.y))
            };
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override List<Vector2> WorldPolygon()
        {
            List<Vector2> list = new List<Vector2>();
            IsCircle(out Vector2 c, out float r);
            for (int i = 0; i < 16; i++)
            {
                float a = i * Mathf.PI * 2f / 16f;
                list.Add(c + new Vector2(Mathf.Cos(a), Mathf.Sin(a)) * r);
            }
            return list;
        }

        internal override bool IsCircle(out Vector2 center, out float r)
        {
            center = Point(offset);
            Vector3 s = transform.lossyScale;
            r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y));
            return true;
        }
    }

    public class PolygonCollider2D : Collider2D
    {
        List<Vector2[]> m_Paths = new List<Vector2[]> { new[] { new Vector2(0f, 0.5f), new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f) } };

        public Vector2[] points
        {
            get { return m_Paths.Count > 0 ? (Vector2[])m_Paths[0].Clone() : new Vector2[0]; }
            set { if (m_Paths.Count == 0) m_Paths.Add(null); m_Paths[0] = (Vector2[])value.Clone(); }
        }

        public int pathCount
        {
            get { return m_Paths.Count; }
            set
            {
                while (m_Paths.Count < value) m_Paths.Add(new Vector2[0]);
                if (m_Paths.Count > value) m_Paths.RemoveRange(value, m_Paths.Count - value);
            }
        }

        public int GetTotalPointCount()
        {
            int n = 0;
            foreach (Vector2[] p in m_Paths) n += p.Length;
            return n;
        }

        public Vector2[] GetPath(int index) { return (Vector2[])m_Paths[index].Clone(); }

        public void SetPath(int index, Vector2[] points)
        {
            if (index >= m_Paths.Count) pathCount = index + 1;
            m_Paths[index] = (Vector2[])points.Clone();
        }

        /// <summary>
        /// Only the first path is used by point tests, overlaps and trigger pairs, unlike Unity,
        /// which uses every path; only RayHit reads all paths, through WorldPaths.
        /// </summary>
        internal override List<Vector2> WorldPolygon()
        {
            List<Vector2> list = new List<Vector2>();
            Matrix4x4 m = transform.localToWorldMatrix;
            if (m_Paths.Count > 0) foreach (Vector2 p in m_Paths[0]) list.Add(Point(m, offset + p));
            return list;
        }

        internal List<List<Vector2>> WorldPaths()
        {
            List<List<Vector2>> all = new List<List<Vector2>>();
            foreach (Vector2[] path in m_Paths)
            {
                List<Vector2> list = new List<Vector2>();
                foreach (Vector2 p in path) list.Add(Point(offset + p));
                all.Add(list);
            }
            return all;
        }
    }

    public struct RaycastHit2D
    {
        public Vector2 point { get; set; }
        public Vector2 normal { get; set; }
        public Vector2 centroid { get; set; }
        public float distance { get; set; }
        public float fraction { get; set; }
        public Collider2D collider { get; set; }
        public Rigidbody2D rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
        public Transform transform { get { return collider != null ? collider.transform : null; } }

        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public const int AllLayers = -1;
        public static bool queriesHitTriggers { get; set; } = true;
        public static bool queriesStartInColliders { get; set; } = true;
        public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);

        static readonly HashSet<(Collider2D, Collider2D)> s_Touching = new HashSet<(Collider2D, Collider2D)>();

        static IEnumerable<Collider2D> Candidates(int layerMask, float minDepth, float maxDepth)
        {
            s_All.RemoveAll(c => c.m_Destroyed);
            foreach (Collider2D c in s_All.ToArray())
            {
                if (!c.Live) continue;
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (c.isTrigger && !queriesHitTriggers) continue;
                float z = c.transform.position.z;
                if (z < minDepth || z > maxDepth) continue;
                yield return c;
            }
        }

        static List<Collider2D> s_All { get { return Collider2D.s_All; } }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity)
        {
            RaycastHit2D[] all = RaycastAll(origin, direction, distance, layerMask, minDepth, maxDepth);
            return all.Length > 0 ? all[0] : new RaycastHit2D();
        }

        /// <summary>Every collider the ray meets within distance, nearest first; a ray starting inside a
        /// collider meets it at its origin.</summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity)
        {
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            Vector2 dir = direction.normalized;
            if (dir == Vector2.zero) return hits.ToArray();
            foreach (Collider2D c in Candidates(layerMask, minDepth, maxDepth))
            {
                float t;
                Vector2 normal;
                if (c.OverlapPoint(origin))
                {
                    if (!queriesStartInColliders) continue;
                    t = 0f;
                    normal = -dir;
                }
                else if (!Geometry2D.RayHit(c, origin, dir, out t, out normal) || t > distance) continue;
                hits.Add(new RaycastHit2D
                {
                    collider = c, point = origin + dir * t, normal = normal, distance = t, centroid = origin + dir * t,
                    fraction = float.IsInfinity(distance) ? t : (distance > 0f ? t / distance : 0f)
                });
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(start, end - start, (end - start).magnitude, layerMask);
        }

        /// <summary>A 3D ray against the 2D colliders, each lying in the plane of its transform's z:
        /// the first one met along the ray.</summary>
        public static RaycastHit2D GetRayIntersection(Ray ray, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit2D[] all = GetRayIntersectionAll(ray, distance, layerMask);
            return all.Length > 0 ? all[0] : new RaycastHit2D();
        }

        public static RaycastHit2D[] GetRayIntersectionAll(Ray ray, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            foreach (Collider2D c in Candidates(layerMask, float.NegativeInfinity, float.PositiveInfinity))
            {
                float z = c.transform.position.z;
                float t;
                if (Mathf.Abs(ray.direction.z) < 1e-6f)
                {
                    if (Mathf.Abs(ray.origin.z - z) > 1e-4f) continue;
                    t = 0f;
                }
                else t = (z - ray.origin.z) / ray.direction.z;
                if (t < 0f || t > distance) continue;
                Vector3 p = ray.GetPoint(t);
                if (!c.OverlapPoint(p)) continue;
                hits.Add(new RaycastHit2D { collider = c, point = p, centroid = p, distance = t, fraction = t, normal = -(Vector2)ray.direction });
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        public static Collider2D OverlapPoint(Vector2 point, int layerMask = DefaultRaycastLayers)
        {
            foreach (Collider2D c in Candidates(layerMask, float.NegativeInfinity, float.PositiveInfinity))
                if (c.OverlapPoint(point)) return c;
            return null;
        }

        public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask = DefaultRaycastLayers)
        {
            List<Collider2D> list = new List<Collider2D>();
            foreach (Collider2D c in Candidates(layerMask, float.NegativeInfinity, float.PositiveInfinity))
                if (c.OverlapPoint(point)) list.Add(c);
            return list.ToArray();
        }

        internal static void Removed(Collider2D c)
        {
            foreach ((Collider2D, Collider2D) pair in new List<(Collider2D, Collider2D)>(s_Touching))
            {
                if (pair.Item1 != c && !ReferenceEquals(pair.Item1, c) && pair.Item2 != c && !ReferenceEquals(pair.Item2, c)) continue;
                s_Touching.Remove(pair);
                Send(pair.Item1, pair.Item2, "OnTriggerExit2D");
            }
        }

        static void Send(Collider2D a, Collider2D b, string message)
        {
            Deliver(a, b, message);
            Deliver(b, a, message);
        }

        /// <summary>Sends the message to the scripts on self's object (and on its rigidbody's object).</summary>
        static void Deliver(Collider2D self, Collider2D other, string message)
        {
            if (ReferenceEquals(self.gameObject, null) || self.gameObject.m_Destroyed || ReferenceEquals(other.gameObject, null)) return;
            List<GameObject> targets = new List<GameObject> { self.gameObject };
            Rigidbody2D body = self.gameObject.activeInHierarchy ? self.attachedRigidbody : null;
            if (body != null && body.gameObject != self.gameObject) targets.Add(body.gameObject);
            foreach (GameObject go in targets)
                foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
                    if (mb) mb.CallMessage(message, other);
        }

        /// <summary>Runs once a frame: finds the overlapping pairs and sends the trigger messages.</summary>
        /// <summary>A collider placed for this frame: its outline (or circle) and its bounding box.</summary>
        class Placed
        {
            public Collider2D m_Collider;
            public List<Vector2> m_Polygon;
            public Vector2 m_Min, m_Max;
        }

        static Placed Place(Collider2D c)
        {
            Placed p = new Placed { m_Collider = c };
            if (c.IsCircle(out Vector2 center, out float r))
            {
                p.m_Min = center - Vector2.one * r;
                p.m_Max = center + Vector2.one * r;
                return p;
            }
            p.m_Polygon = c.WorldPolygon();
            p.m_Min = new Vector2(float.MaxValue, float.MaxValue);
            p.m_Max = new Vector2(float.MinValue, float.MinValue);
            foreach (Vector2 v in p.m_Polygon) { p.m_Min = Vector2.Min(p.m_Min, v); p.m_Max = Vector2.Max(p.m_Max, v); }
            return p;
        }

        /// <summary>Runs once a frame: finds the overlapping pairs (boxes swept along x first) and sends
        /// the trigger messages.</summary>
        internal static void Simulate()
        {
            s_All.RemoveAll(c => c.m_Destroyed);
            List<Placed> live = s_All.FindAll(c => c.Live).ConvertAll(Place);
            live.Sort((a, b) => a.m_Min.x.CompareTo(b.m_Min.x));
            Dictionary<Collider2D, List<Vector2>> shapes = new Dictionary<Collider2D, List<Vector2>>();
            foreach (Placed p in live) if (p.m_Polygon != null) shapes[p.m_Collider] = p.m_Polygon;
            Func<Collider2D, List<Vector2>> shape = c => shapes[c];
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count && live[j].m_Min.x <= live[i].m_Max.x; j++)
                {
                    if (live[j].m_Min.y > live[i].m_Max.y || live[j].m_Max.y < live[i].m_Min.y) continue;
                    Collider2D a = live[i].m_Collider, b = live[j].m_Collider;
                    // Pairs with no trigger are skipped, so collision messages such as
                    // OnCollisionEnter2D are never sent. No Rigidbody2D is needed on either side,
                    // unlike Unity, where two colliders with no body between them exchange no
                    // trigger messages.
                    if (!a.isTrigger && !b.isTrigger) continue;
                    if (a.gameObject == b.gameObject) continue;
                    if (!Geometry2D.Overlap(a, b, shape)) continue;
                    Rigidbody2D ra = a.attachedRigidbody;
                    if (ra != null && ra == b.attachedRigidbody) continue;
                    now.Add(a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a));
                }
            }
            foreach ((Collider2D, Collider2D) pair in new List<(Collider2D, Collider2D)>(s_Touching))
            {
                if (now.Contains(pair)) continue;
                s_Touching.Remove(pair);
                Send(pair.Item1, pair.Item2, "OnTriggerExit2D");
            }
            foreach ((Collider2D, Collider2D) pair in now)
            {
                if (!pair.Item1.Live || !pair.Item2.Live) continue;
                if (s_Touching.Add(pair)) Send(pair.Item1, pair.Item2, "OnTriggerEnter2D");
                else Send(pair.Item1, pair.Item2, "OnTriggerStay2D");
            }
        }
    }

    /// <summary>The geometry behind the queries: points in polygons, rays against edges and circles,
    /// and overlap of two shapes.</summary>
    static class Geometry2D
    {
        internal static bool Contains(List<Vector2> poly, Vector2 p)
        {
            bool inside = false;
            for (int i = 0, j = poly.Count - 1; i < poly.Count; j = i++)
            {
                Vector2 a = poly[i], b = poly[j];
                if ((a.y > p.y) != (b.y > p.y) && p.x < (b.x - a.x) * (p.y - a.y) / (b.y - a.y) + a.x) inside = !inside;
            }
            if (inside) return true;
            for (int i = 0, j = poly.Count - 1; i < poly.Count; j = i++)
                if (DistanceToSegment(p, poly[j], poly[i]) < 1e-5f) return true;
            return false;
        }

        internal static float DistanceToSegment(Vector2 p, Vector2 a, Vector2 b)
        {
            Vector2 ab = b - a;
            float len = ab.sqrMagnitude;
            float t = len > 0f ? Mathf.Clamp01(Vector2.Dot(p - a, ab) / len) : 0f;
            return (p - (a + ab * t)).magnitude;
        }

        internal static bool RayHit(Collider2D c, Vector2 origin, Vector2 dir, out float t, out Vector2 normal)
        {
            t = float.PositiveInfinity;
            normal = Vector2.zero;
            if (c.IsCircle(out Vector2 center, out float r))
            {
                Vector2 oc = origin - center;
                float b = Vector2.Dot(oc, dir);
                float disc = b * b - (oc.sqrMagnitude - r * r);
                if (disc < 0f) return false;
                float hit = -b - Mathf.Sqrt(disc);
                if (hit < 0f) return false;
                t = hit;
                normal = (origin + dir * t - center).normalized;
                return true;
            }
            List<List<Vector2>> paths = c is PolygonCollider2D pc ? pc.WorldPaths() : new List<List<Vector2>> { c.WorldPolygon() };
            foreach (List<Vector2> poly in paths)
            {
                for (int i = 0, j = poly.Count - 1; i < poly.Count; j = i++)
                {
                    if (SegmentHit(origin, dir, poly[j], poly[i], out float s) && s < t)
                    {
                        t = s;
                        Vector2 e = poly[i] - poly[j];
                        normal = new Vector2(-e.y, e.x).normalized;
                        if (Vector2.Dot(normal, dir) > 0f) normal = -normal;
                    }
                }
            }
            return !float.IsInfinity(t);
        }

        static bool SegmentHit(Vector2 o, Vector2 d, Vector2 a, Vector2 b, out float t)
        {
            t = 0f;
            Vector2 e = b - a;
            float den = d.x * e.y - d.y * e.x;
            if (Mathf.Abs(den) < 1e-9f) return false;
            Vector2 ao = a - o;
            float s = (ao.x * e.y - ao.y * e.x) / den;
            float u = (ao.x * d.y - ao.y * d.x) / den;
            if (s < 0f || u < 0f || u > 1f) return false;
            t = s;
            return true;
        }

        static bool SegmentsCross(Vector2 a, Vector2 b, Vector2 c, Vector2 d)
        {
            float d1 = Cross(d - c, a - c), d2 = Cross(d - c, b - c), d3 = Cross(b - a, c - a), d4 = Cross(b - a, d - a);
            return ((d1 > 0f) != (d2 > 0f)) && ((d3 > 0f) != (d4 > 0f));
        }

        static float Cross(Vector2 a, Vector2 b) { return a.x * b.y - a.y * b.x; }

        internal static bool Overlap(Collider2D a, Collider2D b, Func<Collider2D, List<Vector2>> shape = null)
        {
            if (shape == null) shape = c => c.WorldPolygon();
            bool ca = a.IsCircle(out Vector2 pa, out float ra), cb = b.IsCircle(out Vector2 pb, out float rb);
            if (ca && cb) return (pa - pb).sqrMagnitude <= (ra + rb) * (ra + rb);
            if (ca) return CirclePolygon(pa, ra, shape(b));
            if (cb) return CirclePolygon(pb, rb, shape(a));
            List<Vector2> A = shape(a), B = shape(b);
            if (A.Count == 0 || B.Count == 0) return false;
            for (int i = 0, j = A.Count - 1; i < A.Count; j = i++)
                for (int k = 0, l = B.Count - 1; k < B.Count; l = k++)
                    if (SegmentsCross(A[j], A[i], B[l], B[k])) return true;
            return Contains(A, B[0]) || Contains(B, A[0]);
        }

        static bool CirclePolygon(Vector2 c, float r, List<Vector2> poly)
        {
            if (poly.Count == 0) return false;
            if (Contains(poly, c)) return true;
            for (int i = 0, j = poly.Count - 1; i < poly.Count; j = i++)
                if (DistanceToSegment(c, poly[j], poly[i]) <= r) return true;
            return false;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get { return null; } }
        public Transform transform { get { return null; } }
    }

    /// <summary>3D collider: only its bounds are kept (LaserHeal reads a box's); no 3D query meets it.</summary>
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Bounds bounds { get { return WorldBounds(); } }
        internal virtual Bounds WorldBounds() { return new Bounds(transform.position, Vector3.zero); }
    }

    /// <summary>A 3D box: its bounds enclose the box (center, size) placed by the transform.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override Bounds WorldBounds()
        {
            Bounds b = new Bounds(transform.TransformPoint(center), Vector3.zero);
            for (int i = 0; i < 8; i++)
                b.Encapsulate(transform.TransformPoint(center + Vector3.Scale(size * 0.5f, new Vector3(i % 2 * 2 - 1, i / 2 % 2 * 2 - 1, i / 4 * 2 - 1))));
            return b;
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = new RaycastHit();
            return false;
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) { return false; }
    }
}
