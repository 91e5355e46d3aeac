// Stand-in for Unity's physics, plainly: Bounds, Ray, Plane, colliders in world space, Raycast
// (skipping layer 2, Ignore Raycast), CharacterController on the floor y = 0, the OnMouse messages
// from a ray through the mouse of Camera.main, and OnTriggerEnter/Exit from overlapping colliders.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Bounds
    {
        Vector3 c, e;
        public Bounds(Vector3 center, Vector3 size) { c = center; e = size * 0.5f; }
        public Vector3 center { get => c; set => c = value; }
        public Vector3 size { get => e * 2f; set => e = value * 0.5f; }
        public Vector3 extents { get => e; set => e = value; }
        public Vector3 min { get => c - e; set => SetMinMax(value, max); }
        public Vector3 max { get => c + e; set => SetMinMax(min, value); }
        public void SetMinMax(Vector3 mn, Vector3 mx) { e = (mx - mn) * 0.5f; c = mn + e; }
        public void Encapsulate(Vector3 p) => SetMinMax(Vector3.Min(min, p), Vector3.Max(max, p));
        public void Encapsulate(Bounds b) { Encapsulate(b.min); Encapsulate(b.max); }
        public bool Intersects(Bounds b) => min.x <= b.max.x && max.x >= b.min.x && min.y <= b.max.y && max.y >= b.min.y && min.z <= b.max.z && max.z >= b.min.z;
        public bool IntersectRay(Ray r, out float distance)
        {
            distance = 0f;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float o = r.origin[i], d = r.direction[i], lo = min[i], hi = max[i];
                if (Math.Abs(d) < 1e-9f) { if (o < lo || o > hi) return false; continue; }
                float t1 = (lo - o) / d, t2 = (hi - o) / d;
                if (t1 > t2) (t1, t2) = (t2, t1);
                tmin = Math.Max(tmin, t1); tmax = Math.Min(tmax, t2);
                if (tmin > tmax) return false;
            }
            if (tmax < 0) return false;
            distance = Math.Max(0f, tmin);
            return true;
        }
        internal static Bounds Transformed(Bounds local, Transform t)
        {
            var b = new Bounds(t.TransformPoint(local.center), Vector3.zero);
            var mn = local.min; var mx = local.max;
            for (int i = 0; i < 8; i++)
                b.Encapsulate(t.TransformPoint(new Vector3((i & 1) == 0 ? mn.x : mx.x, (i & 2) == 0 ? mn.y : mx.y, (i & 4) == 0 ? mn.z : mx.z)));
            return b;
        }
        public override string ToString() => "Center: " + c + ", Extents: " + e;
    }

    public struct Ray
    {
        Vector3 o, d;
        public Ray(Vector3 origin, Vector3 direction) { o = origin; d = direction.normalized; }
        public Vector3 origin { get => o; set => o = value; }
        public Vector3 direction { get => d; set => d = value.normalized; }
        public Vector3 GetPoint(float distance) => o + d * distance;
        public override string ToString() => "Origin: " + o + ", Dir: " + d;
    }

    /// <summary>
    /// Has no normal, triangleIndex or textureCoord, unlike Unity's RaycastHit.
    /// </summary>
    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public float distance { get; set; }
        public Collider collider { get; set; }
        public Transform transform => collider != null ? collider.transform : null;
        public Rigidbody rigidbody => collider != null ? collider.attachedRigidbody : null;
    }

    public struct Plane
    {
        Vector3 n; float dist;
        public Plane(Vector3 inNormal, Vector3 inPoint) { n = inNormal.normalized; dist = -Vector3.Dot(n, inPoint); }
        public bool Raycast(Ray ray, out float enter)
        {
            float vdot = Vector3.Dot(ray.direction, n), ndot = -Vector3.Dot(ray.origin, n) - dist;
            if (Mathf.Approximately(vdot, 0f)) { enter = 0f; return false; }
            enter = ndot / vdot;
            return enter > 0f;
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
        internal virtual void OnAttached() { }
        internal virtual bool RaycastLocal(Ray r, out RaycastHit hit, float maxDistance) { hit = default; return false; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        internal override void OnAttached()
        {
            var r = GetComponent<Renderer>();
            var mf = GetComponent<MeshFilter>();
            if (mf != null && mf.sharedMesh != null) { center = mf.sharedMesh.bounds.center; size = mf.sharedMesh.bounds.size; }
        }
        public override Bounds bounds => Bounds.Transformed(new Bounds(center, size), transform);
        internal override bool RaycastLocal(Ray r, out RaycastHit hit, float maxDistance)
        {
            hit = default;
            var t = transform;
            var lo = t.InverseTransformPoint(r.origin);
            var ld = t.InverseTransformPoint(r.origin + r.direction) - lo;
            var lr = new Ray(lo, ld);
            // A ray that starts inside the box hits at its origin with distance 0, because
            // IntersectRay clamps tmin to 0, whereas Unity's raycasts do not detect a collider
            // that the ray starts inside.
            if (!new Bounds(center, size).IntersectRay(lr, out float ldist)) return false;
            var lp = lr.GetPoint(ldist);
            var wp = t.TransformPoint(lp);
            float dist = Vector3.Distance(r.origin, wp);
            if (dist > maxDistance) return false;
            var rel = lp - center; var ext = size * 0.5f; Vector3 ln = Vector3.zero; float best = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                float dd = Math.Abs(Math.Abs(rel[i]) - Math.Abs(ext[i]));
                if (dd < best) { best = dd; ln = Vector3.zero; ln[i] = Math.Sign(rel[i]); }
            }
            hit = new RaycastHit { point = wp, distance = dist, collider = this };
            return true;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        internal float WorldRadius { get { var s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); } }
        public override Bounds bounds { get { float r = WorldRadius; return new Bounds(transform.TransformPoint(center), new Vector3(r, r, r) * 2f); } }
        internal override bool RaycastLocal(Ray r, out RaycastHit hit, float maxDistance)
        {
            hit = default;
            var c = transform.TransformPoint(center); float rad = WorldRadius;
            var m = r.origin - c; float b = Vector3.Dot(m, r.direction), cc = Vector3.Dot(m, m) - rad * rad;
            if (cc > 0f && b > 0f) return false;
            float disc = b * b - cc;
            if (disc < 0f) return false;
            // Clamping to 0 likewise makes a ray that starts inside the sphere hit at its origin,
            // which Unity would not report.
            float tt = Math.Max(0f, -b - (float)Math.Sqrt(disc));
            if (tt > maxDistance) return false;
            var p = r.GetPoint(tt);
            hit = new RaycastHit { point = p, distance = tt, collider = this };
            return true;
        }
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }
        internal override void OnAttached() { sharedMesh = GetComponent<MeshFilter>()?.sharedMesh; }
        Bounds Local => sharedMesh != null ? sharedMesh.bounds : new Bounds(Vector3.zero, Vector3.one);
        public override Bounds bounds => Bounds.Transformed(Local, transform);
        /// <summary>
        /// Tests the ray against the mesh's bounding box, not its triangles as Unity does, so a hit
        /// can land in the empty corners of that box.
        /// </summary>
        internal override bool RaycastLocal(Ray r, out RaycastHit hit, float maxDistance)
        {
            hit = default;
            var t = transform;
            var lo = t.InverseTransformPoint(r.origin);
            var lr = new Ray(lo, t.InverseTransformPoint(r.origin + r.direction) - lo);
            if (!Local.IntersectRay(lr, out float ld)) return false;
            var wp = t.TransformPoint(lr.GetPoint(ld));
            float dist = Vector3.Distance(r.origin, wp);
            if (dist > maxDistance) return false;
            hit = new RaycastHit { point = wp, distance = dist, collider = this };
            return true;
        }
    }

    public enum CollisionFlags { None = 0, Below = 4 }
    public sealed class CharacterController : Collider
    {
        public float height { get; set; } = 2f;
        public float radius { get; set; } = 0.5f;
        public Vector3 center { get; set; }
        public bool isGrounded { get; private set; }
        public CollisionFlags collisionFlags { get; private set; }
        public override Bounds bounds => new Bounds(transform.TransformPoint(center), new Vector3(radius * 2, height, radius * 2));
        /// <summary>
        /// No collider is tested here, and the only obstacle is the floor, which pushes the capsule
        /// bottom back up to 0, whereas Unity also collides with scene colliders, slides along them
        /// and honours stepOffset and slopeLimit.
        /// </summary>
        public CollisionFlags Move(Vector3 motion)
        {
            var t = transform;
            var p = t.position + motion;
            float bottom = p.y + center.y - height * 0.5f;
            collisionFlags = CollisionFlags.None;
            if (bottom <= 0f) { p.y -= bottom; collisionFlags = CollisionFlags.Below; }
            isGrounded = collisionFlags == CollisionFlags.Below;
            t.position = p;
            return collisionFlags;
        }
    }

    /// <summary>
    /// Only stores its two flags, and nothing applies gravity or forces to it, whereas Unity
    /// simulates the body and offers velocity and AddForce.
    /// </summary>
    public sealed class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
    }

    public enum QueryTriggerInteraction { UseGlobal = 0, Ignore = 1 }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 4;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public static bool queriesHitTriggers { get; set; } = true;

        static IEnumerable<Collider> Colliders() =>
            Engine.SceneObjects(false).SelectMany(g => g.components).OfType<Collider>().Where(c => c.enabled && !c.destroyed);

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
        {
            var hits = new List<RaycastHit>();
            foreach (var c in Colliders())
            {
                if (((1 << c.gameObject.layer) & layerMask) == 0) continue;
                if (c.isTrigger && (q == QueryTriggerInteraction.Ignore || (q == QueryTriggerInteraction.UseGlobal && !queriesHitTriggers))) continue;
                // Character controllers are skipped, whereas Unity's raycasts do hit a
                // CharacterController's capsule.
                if (c is CharacterController) continue;
                if (c.RaycastLocal(ray, out var h, maxDistance)) hits.Add(h);
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
        {
            var all = RaycastAll(ray, maxDistance, layerMask, q);
            hit = all.Length > 0 ? all[0] : default;
            return all.Length > 0;
        }

        // ---- messages sent by the frame ----
        static GameObject mouseOver, mouseDownOn;
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static void SendMouseMessages()
        {
            var cam = Camera.main;
            GameObject target = null;
            if (cam != null && Raycast(cam.ScreenPointToRay(Input.mousePosition), out var hit, Mathf.Infinity, DefaultRaycastLayers)) target = hit.rigidbody != null ? hit.rigidbody.gameObject : hit.collider.gameObject;
            if (mouseOver != target)
            {
                if (mouseOver) Send(mouseOver, "OnMouseExit");
                mouseOver = target;
                if (target) Send(target, "OnMouseEnter");
            }
            if (target) Send(target, "OnMouseOver");
            if (Input.GetMouseButtonDown(0) && target) { mouseDownOn = target; Send(target, "OnMouseDown"); }
            else if (Input.GetMouseButton(0) && mouseDownOn) Send(mouseDownOn, "OnMouseDrag");
            if (Input.GetMouseButtonUp(0) && mouseDownOn)
            {
                Send(mouseDownOn, "OnMouseUp");
                if (mouseDownOn == target) Send(target, "OnMouseUpAsButton");
                mouseDownOn = null;
            }
        }

        static bool Overlaps(Collider a, Collider b)
        {
            if (a is SphereCollider sa && b is SphereCollider sb)
            {
                float r = sa.WorldRadius + sb.WorldRadius;
                return (a.transform.TransformPoint(sa.center) - b.transform.TransformPoint(sb.center)).sqrMagnitude <= r * r;
            }
            // Every pair other than two spheres is compared by world-axis bounding boxes, so a
            // rotated box can report a trigger overlap that Unity's exact shape test would not.
            return a.bounds.Intersects(b.bounds);
        }
        static Component Body(Collider c) => c is CharacterController ? c : (Component)c.attachedRigidbody;

        /// <summary>
        /// Sends only OnTriggerEnter and OnTriggerExit, once for each call, whereas Unity also
        /// sends OnTriggerStay on every physics step while a pair keeps overlapping.
        /// </summary>
        internal static void SendTriggerMessages()
        {
            var cols = Colliders().ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider a = cols[i], b = cols[j];
                    if (!a.isTrigger && !b.isTrigger) continue;
                    Component ba = Body(a), bb = Body(b);
                    if (ba == null && bb == null) continue;
                    if (ba != null && ReferenceEquals(ba, bb)) continue;
                    if (Overlaps(a, b)) now.Add(a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a));
                }
            foreach (var p in now.Where(p => !touching.Contains(p)).ToList()) { Send(p.Item1.gameObject, "OnTriggerEnter", p.Item2); Send(p.Item2.gameObject, "OnTriggerEnter", p.Item1); }
            foreach (var p in touching.Where(p => !now.Contains(p)).ToList())
            {
                if (p.Item1 && p.Item2) { Send(p.Item1.gameObject, "OnTriggerExit", p.Item2); Send(p.Item2.gameObject, "OnTriggerExit", p.Item1); }
            }
            touching.Clear();
            touching.UnionWith(now);
        }

        static void Send(GameObject g, string message, object arg = null)
        {
            if (!g) return;
            foreach (var mb in g.components.OfType<MonoBehaviour>().ToList())
                if (!mb.destroyed && mb.isActiveAndEnabled) Engine.InvokeMessage(mb, message, arg);
        }
    }
}
