// Stand-in for UnityEngine.Physics: queries over collider volumes and the per-step trigger/collision messages.
using System;
using System.Collections.Generic;
using System.Linq;
namespace UnityEngine
{
    public struct RaycastHit
    {
        public Vector3 point, normal; public float distance; public Collider collider;
        public Transform transform => collider ? collider.transform : null;
        public Rigidbody rigidbody => collider ? collider.attachedRigidbody : null;
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 4, DefaultRaycastLayers = ~IgnoreRaycastLayer, AllLayers = ~0;
        /// <summary>
        /// Rigidbody.Step never applies this value, so bodies do not fall as they do in Unity.
        /// </summary>
        public static Vector3 gravity = new(0, -9.81f, 0);
        public static bool queriesHitTriggers = true;
        static readonly HashSet<int> ignoredLayers = new();
        static int LayerPair(int a, int b) => Math.Min(a, b) * 32 + Math.Max(a, b);
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true) { if (ignore) ignoredLayers.Add(LayerPair(layer1, layer2)); else ignoredLayers.Remove(LayerPair(layer1, layer2)); }

        static IEnumerable<Collider> Live() => Object.FindObjectsOfType<Collider>().Where(c => c.enabled && (!c.attachedRigidbody || c.attachedRigidbody.detectCollisions));
        static IEnumerable<Collider> Query(int mask, QueryTriggerInteraction q) =>
            Live().Where(c => (mask & (1 << c.gameObject.layer)) != 0 && (!c.isTrigger || (q == QueryTriggerInteraction.Collide || q == QueryTriggerInteraction.UseGlobal && queriesHitTriggers)));

        /// <summary>
        /// Boxes, meshes and base colliders are hit as their axis-aligned world box, so rotated or
        /// non-box shapes can be hit where Unity would miss them, or at other points. The normal is
        /// the axis of the box face.
        /// </summary>
        static bool Hit(Collider c, Ray ray, out RaycastHit hit)
        {
            hit = default;
            if (c is SphereCollider s)
            {
                Vector3 oc = ray.origin - s.WorldCenter; float r = s.WorldRadius, b = Vector3.Dot(oc, ray.direction), k = oc.sqrMagnitude - r * r, d = b * b - k;
                if (k <= 0 || d < 0 || -b - Mathf.Sqrt(d) < 0) return false;
                hit.distance = -b - Mathf.Sqrt(d); hit.point = ray.GetPoint(hit.distance); hit.normal = (hit.point - s.WorldCenter).normalized;
            }
            else
            {
                var bb = c.bounds;
                if (bb.Contains(ray.origin) || !bb.IntersectRay(ray, out var dist)) return false;
                hit.distance = dist; hit.point = ray.GetPoint(dist);
                Vector3 l = hit.point - bb.center, e = bb.extents; int ax = 0; float best = -1;
                for (int i = 0; i < 3; i++) { var f = e[i] > 0 ? Mathf.Abs(l[i]) / e[i] : 1; if (f > best) { best = f; ax = i; } }
                var n = Vector3.zero; n[ax] = Mathf.Sign(l[ax]); hit.normal = n;
            }
            hit.collider = c; return true;
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
        {
            var hits = new List<RaycastHit>();
            foreach (var c in Query(layerMask, q)) if (Hit(c, ray, out var h) && h.distance <= maxDistance) hits.Add(h);
            return hits.ToArray();
        }
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal) => RaycastAll(new Ray(origin, direction), maxDistance, layerMask, q);
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
        {
            var all = RaycastAll(ray, maxDistance, layerMask, q);
            hit = all.OrderBy(h => h.distance).FirstOrDefault(); return all.Length > 0;
        }
        public static bool Raycast(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal) => Raycast(ray, out _, maxDistance, layerMask, q);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal) => Raycast(new Ray(origin, direction), out hit, maxDistance, layerMask, q);
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal) => Raycast(new Ray(origin, direction), out _, maxDistance, layerMask, q);

        /// <summary>
        /// Non-sphere colliders are tested by their world box, not by their true shape as in Unity.
        /// </summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal) =>
            Query(layerMask, q).Where(c => c is SphereCollider s ? (s.WorldCenter - position).sqrMagnitude <= (s.WorldRadius + radius) * (s.WorldRadius + radius) : c.bounds.SqrDistance(position) <= radius * radius).ToArray();

        static bool Overlap(Collider a, Bounds ba, Collider b, Bounds bb)
        {
            if (!ba.Intersects(bb)) return false;
            if (a is SphereCollider sa && b is SphereCollider sb) { var r = sa.WorldRadius + sb.WorldRadius; return (sa.WorldCenter - sb.WorldCenter).sqrMagnitude <= r * r; }
            if (a is SphereCollider s1) return bb.SqrDistance(s1.WorldCenter) <= s1.WorldRadius * s1.WorldRadius;
            if (b is SphereCollider s2) return ba.SqrDistance(s2.WorldCenter) <= s2.WorldRadius * s2.WorldRadius;
            return true;
        }

        sealed class Pair { public Collider a, b; public bool trigger; }
        static Dictionary<(Collider, Collider), Pair> pairs = new();

        /// <summary>
        /// This only reports overlaps: colliders are never pushed apart, bounced or given contact
        /// forces, unlike Unity's simulation.
        /// </summary>
        public static void Simulate(float dt)
        {
            foreach (var rb in Object.FindObjectsOfType<Rigidbody>()) rb.Step(dt);
            var cols = Live().Select(c => (c, b: c.bounds)).OrderBy(x => x.b.min.x).ToArray();
            var now = new Dictionary<(Collider, Collider), Pair>();
            for (int i = 0; i < cols.Length; i++)
                for (int j = i + 1; j < cols.Length && cols[j].b.min.x <= cols[i].b.max.x; j++)
                {
                    var (a, ba) = cols[i]; var (b, bb) = cols[j];
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if (ra && ra == rb) continue;
                    if (ignoredLayers.Contains(LayerPair(a.gameObject.layer, b.gameObject.layer))) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (trigger ? !ra && !rb : !(ra && !ra.isKinematic) && !(rb && !rb.isKinematic)) continue;
                    if (!Overlap(a, ba, b, bb)) continue;
                    var key = a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a);
                    now[key] = pairs.TryGetValue(key, out var p) && p.trigger == trigger ? p : new Pair { a = key.Item1, b = key.Item2, trigger = trigger };
                }
            var old = pairs; pairs = now;
            foreach (var kv in old) if (!now.TryGetValue(kv.Key, out var p) || p != kv.Value) Send(kv.Value, "Exit");
            foreach (var kv in now) Send(kv.Value, old.TryGetValue(kv.Key, out var p) && p == kv.Value ? "Stay" : "Enter");
        }

        static void Send(Pair p, string phase)
        {
            if (p.trigger) { Deliver(p.a, "OnTrigger" + phase, p.b); Deliver(p.b, "OnTrigger" + phase, p.a); return; }
            Deliver(p.a, "OnCollision" + phase, Contact(p.a, p.b)); Deliver(p.b, "OnCollision" + phase, Contact(p.b, p.a));
        }

        /// <summary>
        /// impulse and separation stay zero. The single contact is the centre of the two boxes'
        /// overlap, not points on the touching surfaces as Unity reports.
        /// </summary>
        static Collision Contact(Collider self, Collider other)
        {
            if (!self || !other) return new Collision { collider = other ? other : null };
            Rigidbody rs = self.attachedRigidbody, ro = other.attachedRigidbody;
            Vector3 vs = rs ? rs.velocity : Vector3.zero, vo = ro ? ro.velocity : Vector3.zero;
            Bounds bs = self.bounds, bo = other.bounds; var mn = Vector3.Max(bs.min, bo.min); var mx = Vector3.Min(bs.max, bo.max);
            var pt = (mn + mx) * 0.5f;
            return new Collision
            {
                collider = other, rigidbody = ro, relativeVelocity = vo - vs,
                contacts = new[] { new ContactPoint { point = pt, normal = (bs.center - bo.center).normalized, thisCollider = self, otherCollider = other } }
            };
        }

        static void Deliver(Collider c, string msg, object arg)
        {
            if (!c || !c.gameObject || !c.gameObject.activeInHierarchy) return;
            c.gameObject.SendMessage(msg, arg, SendMessageOptions.DontRequireReceiver);
            var rb = c.attachedRigidbody;
            if (rb && rb.gameObject != c.gameObject) rb.gameObject.SendMessage(msg, arg, SendMessageOptions.DontRequireReceiver);
        }
    }
}
