// Stand-in for the Unity engine's 2D physics (and the little of 3D physics the scripts use).
// Colliders are shapes in world space: a skeleton (points or segments, closed for boxes) grown by
// a radius (circle, edge radius). Overlap, point and ray queries are computed for real;
// each fixed step moves rigidbodies by velocity and gravity, pushes a dynamic body's solid collider
// out of the other solid colliders it meets and takes away its velocity into them (no friction or
// bounce), and sends trigger and collision enter/stay/exit messages between overlapping colliders.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }
    public enum RigidbodyConstraints2D { FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4 }
    public enum CollisionDetectionMode2D { Discrete, Continuous }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
        public Bounds bounds
        {
            get
            {
                var (pts, _, r) = Shape();
                var b = new Bounds(pts[0], Vector3.zero);
                foreach (var p in pts) b.Encapsulate(p);
                b.extents += new Vector3(r, r, 0);
                return b;
            }
        }
        /// <summary>The shape in world space: skeleton points, whether they close a polygon, and the radius around them.</summary>
        internal abstract (Vector2[] pts, bool closed, float radius) Shape();
        internal Vector2 W(Vector2 local) => transform.TransformPoint(local + offset);
        internal float Scale => Mathf.Max(Mathf.Abs(transform.lossyScale.x), Mathf.Abs(transform.lossyScale.y));

        public bool OverlapPoint(Vector2 p) => Geometry2D.Contains(Shape(), p);
        /// <summary>
        /// This checks the two shapes' geometry at the moment of the call, and it does so for any
        /// pair of colliders, whether or not either has a rigidbody. Unity instead answers from the
        /// contacts found in the last physics update.
        /// </summary>
        public bool IsTouching(Collider2D other) => other != null && Geometry2D.Overlap(Shape(), other.Shape());
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        public float edgeRadius;
        internal override (Vector2[], bool, float) Shape()
        {
            var h = size / 2;
            return (new[] { W(new Vector2(-h.x, -h.y)), W(new Vector2(-h.x, h.y)), W(new Vector2(h.x, h.y)), W(new Vector2(h.x, -h.y)) }, true, edgeRadius * Scale);
        }
    }

    public sealed class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override (Vector2[], bool, float) Shape() => (new[] { W(Vector2.zero) }, false, radius * Scale);
    }

    public sealed class EdgeCollider2D : Collider2D
    {
        public Vector2[] points = { new Vector2(-0.5f, 0), new Vector2(0.5f, 0) };
        public float edgeRadius;
        internal override (Vector2[], bool, float) Shape() => (points.Select(W).ToArray(), false, edgeRadius * Scale);
    }

    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity, gravityScale = 1, drag, angularDrag = 0.05f, inertia = 1;
        [SerializeField] float m_Mass = 1;
        public bool useAutoMass, simulated = true, freezeRotation;
        public RigidbodyType2D bodyType;
        public RigidbodyConstraints2D constraints;
        public CollisionDetectionMode2D collisionDetectionMode;
        Vector2? movePosition; float? moveRotation;
        // A body moves on the fixed steps even when nothing has queried the physics yet.
        static Rigidbody2D() => System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Physics2D).TypeHandle);

        /// <summary>
        /// With useAutoMass the mass is the summed area of each child collider's bounding box. A
        /// circle of radius 0.5 therefore weighs 1 here. Unity uses each collider's density times
        /// its actual shape area, which gives about 0.785 for that circle at the default density of
        /// 1.
        /// </summary>
        public float mass { get => useAutoMass ? Mathf.Max(0.0001f, AutoArea()) : m_Mass; set => m_Mass = value; }
        float AutoArea() => GetComponentsInChildren<Collider2D>().Sum(c => { var b = c.bounds.size; return b.x * b.y; });
        public bool isKinematic { get => bodyType == RigidbodyType2D.Kinematic; set => bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
        public Vector2 position { get => transform.position; set => transform.position = new Vector3(value.x, value.y, transform.position.z); }
        public float rotation { get => transform.eulerAngles.z; set => transform.rotation = Quaternion.Euler(0, 0, value); }
        public void AddTorque(float t) => angularVelocity += t / Mathf.Max(inertia, 1e-4f) * Mathf.Rad2Deg * Time.fixedDeltaTime;

        internal void Step(float dt)
        {
            if (!simulated || !gameObject.activeInHierarchy || bodyType == RigidbodyType2D.Static) return;
            if (movePosition != null) { position = movePosition.Value; movePosition = null; }
            if (moveRotation != null) { rotation = moveRotation.Value; moveRotation = null; }
            if (bodyType == RigidbodyType2D.Dynamic)
            {
                velocity += Physics2D.gravity * gravityScale * dt;
                velocity *= 1f / (1f + drag * dt);
                angularVelocity *= 1f / (1f + angularDrag * dt);
            }
            var v = velocity;
            if ((constraints & RigidbodyConstraints2D.FreezePositionX) != 0) v.x = 0;
            if ((constraints & RigidbodyConstraints2D.FreezePositionY) != 0) v.y = 0;
            if (v != Vector2.zero) transform.position += (Vector3)(v * dt);
            if (angularVelocity != 0 && !freezeRotation && (constraints & RigidbodyConstraints2D.FreezeRotation) == 0)
                transform.rotation = Quaternion.AngleAxis(angularVelocity * dt, Vector3.forward) * transform.rotation;
        }
    }

    public struct RaycastHit2D
    {
        /// <summary>
        /// This hit carries only collider and distance. Unity's RaycastHit2D also gives point,
        /// normal, fraction and more, and converts to bool.
        /// </summary>
        public Collider2D collider { get; set; }
        public float distance { get; set; }
    }

    /// <summary>
    /// This holds only the other collider. Unity's Collision2D also gives otherCollider,
    /// relativeVelocity, contacts and more.
    /// </summary>
    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public Rigidbody2D rigidbody => collider?.attachedRigidbody;
        public GameObject gameObject => collider?.gameObject;
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2), AllLayers = -1;
        public static Vector2 gravity { get; set; } = new Vector2(0, -9.81f);
        public static bool queriesHitTriggers { get; set; } = true;
        public static bool queriesStartInColliders { get; set; } = true;
        public static bool autoSimulation { get; set; } = true;
        static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        static Physics2D()
        {
            Engine.FixedStep += () => { if (autoSimulation) Simulate(Time.fixedDeltaTime); };
            Engine.Resetting += () => { touching.Clear(); gravity = new Vector2(0, -9.81f); };
        }

        internal static IEnumerable<Collider2D> Colliders(int mask = AllLayers) =>
            Object.FindObjectsOfType<Collider2D>().Where(c => (mask & 1 << c.gameObject.layer) != 0 && (queriesHitTriggers || !c.isTrigger));

        public static Collider2D OverlapPoint(Vector2 p, int layerMask = DefaultRaycastLayers) => OverlapPointAll(p, layerMask).FirstOrDefault();
        public static Collider2D[] OverlapPointAll(Vector2 p, int layerMask = DefaultRaycastLayers) => Colliders(layerMask).Where(c => c.OverlapPoint(p)).ToArray();
        public static Collider2D OverlapBox(Vector2 point, Vector2 size, float angle, int layerMask = DefaultRaycastLayers) => OverlapBoxAll(point, size, angle, layerMask).FirstOrDefault();
        public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle, int layerMask = DefaultRaycastLayers)
        {
            var q = Quaternion.AngleAxis(angle, Vector3.forward); var h = size / 2;
            var box = (new[] { new Vector2(-h.x, -h.y), new Vector2(-h.x, h.y), new Vector2(h.x, h.y), new Vector2(h.x, -h.y) }.Select(v => point + (Vector2)(q * v)).ToArray(), true, 0f);
            return Colliders(layerMask).Where(c => Geometry2D.Overlap(c.Shape(), box)).ToArray();
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) => Raycast(origin, direction, float.PositiveInfinity, DefaultRaycastLayers);
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) => RaycastAll(origin, direction, distance, layerMask).FirstOrDefault();
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var dir = direction.normalized;
            var hits = new List<RaycastHit2D>();
            foreach (var c in Colliders(layerMask))
            {
                var s = c.Shape();
                if (Geometry2D.Contains(s, origin))
                {
                    if (queriesStartInColliders) hits.Add(new RaycastHit2D { collider = c, distance = 0 });
                    continue;
                }
                if (dir == Vector2.zero) continue;
                var t = Geometry2D.Ray(s, origin, dir);
                if (t <= distance) hits.Add(new RaycastHit2D { collider = c, distance = t });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        /// <summary>One physics step: move the bodies, push them out of what they meet, then send the contact messages.</summary>
        public static void Simulate(float dt)
        {
            foreach (var rb in Object.FindObjectsOfType<Rigidbody2D>()) rb.Step(dt);
            var cols = Object.FindObjectsOfType<Collider2D>();
            // A dynamic body's solid collider is pushed out of the other solid colliders it meets and
            // loses its velocity into them, so it rests on and slides along them. It is left a hair
            // inside, so a resting contact stays touching (collision Stay, not Exit and Enter again).
            foreach (var a in cols)
            {
                var body = a.attachedRigidbody;
                if (a.isTrigger || body == null || body.bodyType != RigidbodyType2D.Dynamic || !body.simulated) continue;
                foreach (var b in cols)
                {
                    if (b.isTrigger || b.attachedRigidbody == body) continue;
                    float depth = Geometry2D.Depth(a.Shape(), b.Shape(), out var n);
                    if (depth <= 0.001f) continue;
                    body.position += n * (depth - 0.001f);
                    body.velocity -= n * Mathf.Min(0, Vector2.Dot(body.velocity, n));
                }
            }
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < cols.Length; i++)
                for (int j = i + 1; j < cols.Length; j++)
                {
                    var a = cols[i]; var b = cols[j];
                    var ra = a.attachedRigidbody; var rb = b.attachedRigidbody;
                    if (ra == null && rb == null || ra == rb) continue;
                    if (!a.isTrigger && !b.isTrigger && !(ra != null && ra.bodyType == RigidbodyType2D.Dynamic || rb != null && rb.bodyType == RigidbodyType2D.Dynamic)) continue;
                    if (a.IsTouching(b)) now.Add((a, b));
                }
            foreach (var p in now) Contact(p, touching.Contains(p) ? "Stay" : "Enter");
            foreach (var p in touching.Where(p => !now.Contains(p)).ToArray()) Contact(p, "Exit");
            touching.Clear(); touching.UnionWith(now);
        }

        static void Contact((Collider2D a, Collider2D b) p, string phase)
        {
            bool trigger = p.a.isTrigger || p.b.isTrigger;
            Send(p.a, p.b, trigger, phase);
            Send(p.b, p.a, trigger, phase);
        }

        static void Send(Collider2D self, Collider2D other, bool trigger, string phase)
        {
            if (self == null || other == null || !self.gameObject.activeInHierarchy) return;
            object arg = other;
            if (!trigger) arg = new Collision2D { collider = other };
            var message = (trigger ? "OnTrigger" : "OnCollision") + phase + "2D";
            var targets = new List<GameObject> { self.gameObject };
            var body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject) targets.Add(body.gameObject);
            // Messages reach only active and enabled behaviours. Unity also sends trigger and
            // collision messages to disabled MonoBehaviours.
            foreach (var g in targets)
                foreach (var m in g.GetComponents<MonoBehaviour>())
                    if (m.isActiveAndEnabled) Engine.CallMessage(m, message, new[] { arg }, true);
        }
    }

    /// <summary>Distances, containment and ray casts on shapes given as skeleton + radius.</summary>
    static class Geometry2D
    {
        static IEnumerable<(Vector2, Vector2)> Segments((Vector2[] pts, bool closed, float r) s)
        {
            if (s.pts.Length == 1) { yield return (s.pts[0], s.pts[0]); yield break; }
            for (int i = 0; i + 1 < s.pts.Length; i++) yield return (s.pts[i], s.pts[i + 1]);
            if (s.closed && s.pts.Length > 2) yield return (s.pts[s.pts.Length - 1], s.pts[0]);
        }

        static bool InPolygon(Vector2[] p, Vector2 q)
        {
            bool inside = false;
            for (int i = 0, j = p.Length - 1; i < p.Length; j = i++)
                if ((p[i].y > q.y) != (p[j].y > q.y) && q.x < (p[j].x - p[i].x) * (q.y - p[i].y) / (p[j].y - p[i].y) + p[i].x) inside = !inside;
            return inside;
        }

        static Vector2 ClosestOnSegment(Vector2 a, Vector2 b, Vector2 q)
        {
            var ab = b - a; float l = ab.sqrMagnitude;
            return l < 1e-12f ? a : a + ab * Mathf.Clamp01(Vector2.Dot(q - a, ab) / l);
        }

        /// <summary>How far shape a must move along the normal to leave shape b, from the deepest skeleton point of either inside the other (0 when apart).</summary>
        internal static float Depth((Vector2[] pts, bool closed, float r) a, (Vector2[] pts, bool closed, float r) b, out Vector2 normal)
        {
            float best = 0; normal = Vector2.zero;
            foreach (var p in a.pts) Deepest(b, p, a.r + b.r, 1, ref best, ref normal);
            foreach (var p in b.pts) Deepest(a, p, a.r + b.r, -1, ref best, ref normal);
            return best;
        }

        static void Deepest((Vector2[] pts, bool closed, float r) s, Vector2 p, float reach, float sign, ref float best, ref Vector2 normal)
        {
            var away = p - Segments(s).Select(e => ClosestOnSegment(e.Item1, e.Item2, p)).OrderBy(c => (c - p).sqrMagnitude).First();
            float d = away.magnitude;
            if (d < 1e-6f) return;
            bool inside = s.closed && InPolygon(s.pts, p);
            float depth = inside ? reach + d : reach - d;
            if (depth <= best) return;
            best = depth; normal = (inside ? -away : away) / d * sign;
        }

        internal static bool Contains((Vector2[] pts, bool closed, float r) s, Vector2 q) =>
            s.closed && InPolygon(s.pts, q) || Segments(s).Any(e => (ClosestOnSegment(e.Item1, e.Item2, q) - q).magnitude <= s.r);

        static bool Cross(Vector2 a, Vector2 b, Vector2 c, Vector2 d)
        {
            float D(Vector2 p, Vector2 q, Vector2 r) => (q.x - p.x) * (r.y - p.y) - (q.y - p.y) * (r.x - p.x);
            float d1 = D(c, d, a), d2 = D(c, d, b), d3 = D(a, b, c), d4 = D(a, b, d);
            return (d1 > 0) != (d2 > 0) && (d3 > 0) != (d4 > 0);
        }

        static float SegDist(Vector2 a, Vector2 b, Vector2 c, Vector2 d)
        {
            if (Cross(a, b, c, d)) return 0;
            return Mathf.Min(Mathf.Min((ClosestOnSegment(c, d, a) - a).magnitude, (ClosestOnSegment(c, d, b) - b).magnitude),
                             Mathf.Min((ClosestOnSegment(a, b, c) - c).magnitude, (ClosestOnSegment(a, b, d) - d).magnitude));
        }

        internal static bool Overlap((Vector2[] pts, bool closed, float r) a, (Vector2[] pts, bool closed, float r) b)
        {
            if (a.closed && b.pts.Any(p => InPolygon(a.pts, p)) || b.closed && a.pts.Any(p => InPolygon(b.pts, p))) return true;
            float reach = a.r + b.r;
            foreach (var e in Segments(a)) foreach (var f in Segments(b)) if (SegDist(e.Item1, e.Item2, f.Item1, f.Item2) <= reach) return true;
            return false;
        }

        /// <summary>Distance along a unit ray to the shape's outline (infinity if missed).</summary>
        internal static float Ray((Vector2[] pts, bool closed, float r) s, Vector2 o, Vector2 dir)
        {
            float best = float.PositiveInfinity;
            foreach (var (a, b) in Segments(s))
            {
                if (s.r > 0)
                {
                    foreach (var c in new[] { a, b })
                    {
                        var oc = o - c; float bq = Vector2.Dot(oc, dir), cq = oc.sqrMagnitude - s.r * s.r, disc = bq * bq - cq;
                        if (disc < 0) continue;
                        float t = -bq - Mathf.Sqrt(disc);
                        if (t >= 0 && t < best) best = t;
                    }
                    var side = (b - a).sqrMagnitude > 0 ? new Vector2(-(b - a).y, (b - a).x).normalized * s.r : Vector2.zero;
                    foreach (var off in new[] { side, -side }) Edge(a + off, b + off, o, dir, ref best);
                }
                else Edge(a, b, o, dir, ref best);
            }
            return best;
        }

        static void Edge(Vector2 a, Vector2 b, Vector2 o, Vector2 dir, ref float best)
        {
            var e = b - a; float den = dir.x * e.y - dir.y * e.x;
            if (Mathf.Abs(den) < 1e-9f) return;
            var ao = a - o;
            float t = (ao.x * e.y - ao.y * e.x) / den, u = (ao.x * dir.y - ao.y * dir.x) / den;
            if (t < 0 || u < 0 || u > 1 || t >= best) return;
            best = t;
        }
    }

    // ---------- 3D: the few members the scripts use ----------
    public struct RaycastHit
    {
        /// <summary>
        /// This hit carries only the collider. Unity's RaycastHit also gives point, normal and
        /// distance.
        /// </summary>
        public Collider collider { get; set; }
    }

    public abstract class Collider : Behaviour
    {
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
        public abstract Bounds bounds { get; }
    }
    /// <summary>
    /// This stub has no members and nothing moves it. Unity's Rigidbody has velocity, mass, forces
    /// and simulation.
    /// </summary>
    public sealed class Rigidbody : Component { }
    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject => collider?.gameObject;
        public Rigidbody rigidbody => collider?.attachedRigidbody;
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2), AllLayers = -1;
        static IEnumerable<Collider> All(int mask) => Object.FindObjectsOfType<Collider>().Where(c => (mask & 1 << c.gameObject.layer) != 0);
        /// <summary>
        /// This tests the axis-aligned bounds of each collider against an axis-aligned box, so
        /// orientation is ignored. Unity tests the rotated box against the actual collider shapes.
        /// </summary>
        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask = AllLayers) =>
            All(layerMask).Where(c => c.bounds.Intersects(new Bounds(center, halfExtents * 2))).ToArray();
        public static bool Raycast(Ray ray, out RaycastHit hit) => Raycast(ray, out hit, float.PositiveInfinity, DefaultRaycastLayers);
        /// <summary>
        /// This casts against each collider's axis-aligned bounds rather than its shape. A ray that
        /// starts inside those bounds hits at distance 0, whereas Unity's Raycast does not detect
        /// colliders that contain its origin.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
        {
            hit = default; float best = maxDistance;
            foreach (var c in All(layerMask))
            {
                var b = c.bounds; float tmin = 0, tmax = best;
                bool ok = true;
                for (int i = 0; i < 3 && ok; i++)
                {
                    if (Mathf.Abs(ray.direction[i]) < 1e-9f) { ok = ray.origin[i] >= b.min[i] && ray.origin[i] <= b.max[i]; continue; }
                    float t1 = (b.min[i] - ray.origin[i]) / ray.direction[i], t2 = (b.max[i] - ray.origin[i]) / ray.direction[i];
                    tmin = Mathf.Max(tmin, Mathf.Min(t1, t2)); tmax = Mathf.Min(tmax, Mathf.Max(t1, t2)); ok = tmin <= tmax;
                }
                if (ok && tmin <= best) { best = tmin; hit = new RaycastHit { collider = c }; }
            }
            return hit.collider != null;
        }
    }
}
