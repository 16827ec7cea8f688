// Stand-in for Unity's physics: colliders (box/sphere, world-space bounds), Rigidbody integration, triggers, overlap and ray queries.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        internal static readonly List<Collider> all = new List<Collider>();
        public bool enabled = true;
        public bool isTrigger;

        internal override void OnCreated() { all.Add(this); }
        internal override void OnRemoved() { all.Remove(this); }
        internal bool Live { get { return !destroyed && enabled && go.activeInHierarchy; } }

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody rb = t.gameObject.GetComponent<Rigidbody>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        // World centre and axis-aligned half extents; returns true (with the radius) for a sphere.
        internal virtual bool Shape(out Vector3 center, out Vector3 extents, out float radius)
        {
            center = transform.position; extents = Vector3.zero; radius = 0f;
            return false;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        /// <summary>
        /// A rotated box is reduced to the world axis-aligned box around it, so overlaps and
        /// raycasts here see a larger box than the oriented one Unity tests.
        /// </summary>
        internal override bool Shape(out Vector3 c, out Vector3 e, out float radius)
        {
            c = transform.TransformPoint(center);
            Vector3 s = Vector3.Scale(size, transform.lossyScale) * 0.5f;
            Vector3 h = new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
            Quaternion q = transform.rotation;
            Vector3 ax = q * Vector3.right, ay = q * Vector3.up, az = q * Vector3.forward;
            e = new Vector3(Mathf.Abs(ax.x) * h.x + Mathf.Abs(ay.x) * h.y + Mathf.Abs(az.x) * h.z,
                            Mathf.Abs(ax.y) * h.x + Mathf.Abs(ay.y) * h.y + Mathf.Abs(az.y) * h.z,
                            Mathf.Abs(ax.z) * h.x + Mathf.Abs(ay.z) * h.y + Mathf.Abs(az.z) * h.z);
            radius = 0f;
            return false;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal override bool Shape(out Vector3 c, out Vector3 e, out float r)
        {
            c = transform.TransformPoint(center);
            Vector3 s = transform.lossyScale;
            r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
            e = new Vector3(r, r, r);
            return true;
        }
    }

    public class Rigidbody : Component
    {
        internal static readonly List<Rigidbody> all = new List<Rigidbody>();
        public Vector3 velocity;
        public float mass = 1f, drag;
        public bool isKinematic;

        internal override void OnCreated() { all.Add(this); }
        internal override void OnRemoved() { all.Remove(this); }

        public void AddForce(Vector3 force)
        {
            // The velocity changes at once by force / mass × fixedDeltaTime, even on a kinematic
            // body; Unity holds the force for the next physics step and ignores it on kinematic
            // bodies.
            velocity += force / mass * Time.fixedDeltaTime;
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        /// <summary>
        /// Only the collider and the distance are filled; Unity's hit also carries the point, the
        /// normal and more.
        /// </summary>
        public Collider collider { get; internal set; }
        public float distance { get; internal set; }
        public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
        public Transform transform { get { Rigidbody rb = rigidbody; return rb != null ? rb.transform : collider == null ? null : collider.transform; } }
    }

    // Gravity is not applied: the side-scroller keeps its own heights.
    public static class Physics
    {
        static Dictionary<long, Collider[]> touching = new Dictionary<long, Collider[]>();

        internal static void Simulate(float dt)
        {
            foreach (Rigidbody rb in Rigidbody.all.ToArray())
            {
                if (rb.destroyed || rb.isKinematic || !rb.gameObject.activeInHierarchy) continue;
                if (rb.velocity != Vector3.zero) rb.transform.position += rb.velocity * dt;
                rb.velocity *= 1f / (1f + rb.drag * dt);
            }
            var live = new List<Collider>();
            foreach (Collider c in Collider.all) if (c.Live) live.Add(c);
            int n = live.Count;
            var rbs = new Rigidbody[n]; var cs = new Vector3[n]; var es = new Vector3[n]; var rs = new float[n]; var sph = new bool[n];
            for (int i = 0; i < n; i++) { rbs[i] = live[i].attachedRigidbody; sph[i] = live[i].Shape(out cs[i], out es[i], out rs[i]); }
            var now = new Dictionary<long, Collider[]>();
            var events = new List<KeyValuePair<Collider[], bool>>();
            for (int i = 0; i < n; i++)
                for (int j = i + 1; j < n; j++)
                {
                    // Pairs with no trigger are skipped, so solid colliders never stop or push
                    // each other here and get no OnCollision messages, unlike Unity.
                    if (!live[i].isTrigger && !live[j].isTrigger) continue;
                    if ((rbs[i] == null && rbs[j] == null) || rbs[i] == rbs[j]) continue;
                    if (!Overlap(cs[i], es[i], rs[i], sph[i], cs[j], es[j], rs[j], sph[j])) continue;
                    long key = Key(live[i], live[j]);
                    Collider[] pair = { live[i], live[j] };
                    now[key] = pair;
                    // Only enter and exit are reported; Unity also sends OnTriggerStay each step
                    // to pairs that stay overlapping.
                    if (!touching.ContainsKey(key)) events.Add(new KeyValuePair<Collider[], bool>(pair, true));
                }
            // A pair whose collider was disabled, deactivated or destroyed is forgotten without OnTriggerExit, as in Unity.
            foreach (var kv in touching)
                if (!now.ContainsKey(kv.Key) && kv.Value[0].Live && kv.Value[1].Live) events.Add(new KeyValuePair<Collider[], bool>(kv.Value, false));
            touching = now;
            foreach (var ev in events)
            {
                Notify(ev.Key[0], ev.Key[1], ev.Value);
                Notify(ev.Key[1], ev.Key[0], ev.Value);
            }
        }

        static long Key(Collider a, Collider b)
        {
            int x = Math.Min(a.instanceId, b.instanceId), y = Math.Max(a.instanceId, b.instanceId);
            return ((long)x << 32) | (uint)y;
        }

        static void Notify(Collider self, Collider other, bool enter)
        {
            if (self.destroyed) return;
            Send(self.gameObject, other, enter);
            Rigidbody rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != self.gameObject) Send(rb.gameObject, other, enter);
        }

        // Trigger messages reach disabled behaviours too, as in Unity; inactive objects get none.
        static void Send(GameObject g, Collider other, bool enter)
        {
            foreach (Component c in g.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.destroyed || !g.activeInHierarchy) continue;
                mb.Send(enter ? mb.messages.OnTriggerEnter : mb.messages.OnTriggerExit, other);
            }
        }

        static bool Overlap(Vector3 ca, Vector3 ea, float ra, bool sa, Vector3 cb, Vector3 eb, float rb, bool sb)
        {
            if (sa && sb) return (ca - cb).sqrMagnitude < (ra + rb) * (ra + rb);
            if (sa) return SphereBox(ca, ra, cb, eb);
            if (sb) return SphereBox(cb, rb, ca, ea);
            return Mathf.Abs(ca.x - cb.x) < ea.x + eb.x && Mathf.Abs(ca.y - cb.y) < ea.y + eb.y && Mathf.Abs(ca.z - cb.z) < ea.z + eb.z;
        }

        static bool SphereBox(Vector3 c, float r, Vector3 bc, Vector3 be)
        {
            Vector3 q = new Vector3(Mathf.Clamp(c.x, bc.x - be.x, bc.x + be.x), Mathf.Clamp(c.y, bc.y - be.y, bc.y + be.y), Mathf.Clamp(c.z, bc.z - be.z, bc.z + be.z));
            return (q - c).sqrMagnitude < r * r;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            var result = new List<Collider>();
            foreach (Collider c in Collider.all.ToArray())
            {
                if (!c.Live) continue;
                Vector3 cc, e; float r;
                bool sphere = c.Shape(out cc, out e, out r);
                if (Overlap(position, new Vector3(radius, radius, radius), radius, true, cc, e, r, sphere)) result.Add(c);
            }
            return result.ToArray();
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity)
        {
            RaycastHit[] hits = RaycastAll(ray.origin, ray.direction, maxDistance);
            hitInfo = hits.Length > 0 ? hits[0] : default(RaycastHit);
            return hits.Length > 0;
        }

        // Hits sorted by distance; a ray that starts inside a collider does not hit it (as in Unity).
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity)
        {
            Vector3 d = direction.normalized;
            var hits = new List<RaycastHit>();
            foreach (Collider c in Collider.all.ToArray())
            {
                if (!c.Live || d == Vector3.zero) continue;
                Vector3 cc, e; float r, t;
                if (c.Shape(out cc, out e, out r))
                {
                    Vector3 oc = origin - cc;
                    float b = Vector3.Dot(oc, d), k = oc.sqrMagnitude - r * r, disc = b * b - k;
                    if (k <= 0f || disc < 0f) continue;
                    t = -b - Mathf.Sqrt(disc);
                    if (t < 0f) continue;
                }
                else
                {
                    float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
                    bool miss = false;
                    for (int a = 0; a < 3 && !miss; a++)
                    {
                        float lo = cc[a] - e[a], hi = cc[a] + e[a];
                        if (Mathf.Abs(d[a]) < 1e-8f) { miss = origin[a] <= lo || origin[a] >= hi; continue; }
                        float t1 = (lo - origin[a]) / d[a], t2 = (hi - origin[a]) / d[a];
                        if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; }
                        if (t1 > tmin) tmin = t1;
                        tmax = Mathf.Min(tmax, t2);
                    }
                    if (miss || tmin > tmax || tmin < 0f) continue;
                    t = tmin;
                }
                if (t <= maxDistance) hits.Add(new RaycastHit { collider = c, distance = t });
            }
            hits.Sort((x, y) => x.distance.CompareTo(y.distance));
            return hits.ToArray();
        }
    }
}
