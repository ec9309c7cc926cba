// Stand-in of the Unity engine (UnityEngine): colliders, rigid bodies, ray casts and contact messages.
// Boxes stay axis-aligned; spheres scale with the largest axis.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Only two modes exist here, while Unity also has Acceleration and VelocityChange.
    /// </summary>
    public enum ForceMode { Force, Impulse }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
        public bool useGravity = true;
        public float mass = 1f;
        public Vector3 position { get => transform.position; set => transform.position = value; }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) =>
            velocity += force * (1f / mass) * (mode == ForceMode.Impulse ? 1f : Time.fixedDeltaTime);
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center;
        internal bool Takes => enabled && gameObject.activeInHierarchy && !destroyed;
        internal Vector3 Center => transform.position + transform.rotation * Vector3.Scale(transform.lossyScale, center);
        internal Rigidbody Body => GetComponent<Rigidbody>();
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal float Radius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal Vector3 Half
        {
            get
            {
                Vector3 s = Vector3.Scale(transform.lossyScale, size) * 0.5f;
                return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
            }
        }
    }

    public struct ContactPoint
    {
        public Vector3 point;
        public Vector3 normal;
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
        /// <summary>
        /// This holds one point, the nearest on the other collider, where Unity can report several.
        /// </summary>
        public ContactPoint[] contacts { get; internal set; }
    }

    public static class Physics
    {
        static readonly Dictionary<Rigidbody, Vector3> before = new Dictionary<Rigidbody, Vector3>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        /// <summary>
        /// With no mask every layer is tested, while Unity's default leaves out the Ignore Raycast
        /// layer.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hit) => Raycast(ray, out hit, float.PositiveInfinity, -1);
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) => Raycast(ray, out hit, maxDistance, -1);
        /// <summary>The nearest collider on a layer in the mask that the ray enters within the distance; one that holds the origin is not hit.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
        {
            hit = new RaycastHit();
            float best = maxDistance;
            foreach (Collider c in Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0))
            {
                float? d = Enter(c, ray);
                if (d.HasValue && d.Value <= best)
                {
                    best = d.Value;
                    // Only collider, distance and point are filled in, while Unity also gives the
                    // surface normal.
                    hit = new RaycastHit { collider = c, distance = d.Value, point = ray.origin + ray.direction * d.Value };
                }
            }
            return hit.collider != null;
        }

        static List<Collider> Colliders() => Engine.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Collider>().Where(c => c.Takes).ToList();

        static float? Enter(Collider c, Ray r)
        {
            if (c is SphereCollider s)
            {
                Vector3 m = r.origin - s.Center;
                float rad = s.Radius, b = Vector3.Dot(m, r.direction), q = m.sqrMagnitude - rad * rad;
                if (q <= 0) return null;
                float disc = b * b - q;
                if (b > 0 || disc < 0) return null;
                return -b - (float)Math.Sqrt(disc);
            }
            BoxCollider box = (BoxCollider)c;
            Vector3 min = box.Center - box.Half, max = box.Center + box.Half;
            float[] o = { r.origin.x, r.origin.y, r.origin.z }, d = { r.direction.x, r.direction.y, r.direction.z };
            float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
            if (Enumerable.Range(0, 3).All(i => o[i] >= lo[i] - 1e-4f && o[i] <= hi[i] + 1e-4f)) return null;
            float tmin = 0, tmax = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) return null;
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                tmin = Math.Max(tmin, Math.Min(t1, t2));
                tmax = Math.Min(tmax, Math.Max(t1, t2));
            }
            return tmin <= tmax ? tmin : (float?)null;
        }

        static Vector3 Closest(Collider c, Vector3 p)
        {
            if (c is SphereCollider s)
            {
                Vector3 d = p - s.Center;
                return d.sqrMagnitude <= s.Radius * s.Radius ? p : s.Center + d.normalized * s.Radius;
            }
            BoxCollider b = (BoxCollider)c;
            Vector3 lo = b.Center - b.Half, hi = b.Center + b.Half;
            return new Vector3(Mathf.Clamp(p.x, lo.x, hi.x), Mathf.Clamp(p.y, lo.y, hi.y), Mathf.Clamp(p.z, lo.z, hi.z));
        }

        static bool Overlap(Collider a, Collider b)
        {
            if (a is SphereCollider s) return (Closest(b, s.Center) - s.Center).sqrMagnitude <= s.Radius * s.Radius;
            if (b is SphereCollider) return Overlap(b, a);
            BoxCollider p = (BoxCollider)a, q = (BoxCollider)b;
            Vector3 d = p.Center - q.Center, h = p.Half + q.Half;
            return Math.Abs(d.x) <= h.x && Math.Abs(d.y) <= h.y && Math.Abs(d.z) <= h.z;
        }

        static bool Related(Collider a, Collider b) => a.transform.Root() == b.transform.Root() && (a.Body == null || b.Body == null || a.gameObject == b.gameObject);

        /// <summary>One fixed step: bodies move by their velocity, a move into a solid collider is undone, then contact messages.</summary>
        internal static void Simulate()
        {
            float dt = Time.fixedDeltaTime;
            List<Collider> all = Colliders();
            var contacts = new HashSet<(Collider, Collider)>();
            var bodies = Engine.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Rigidbody>().ToList();
            foreach (Rigidbody rb in bodies.Where(b => !b.isKinematic))
            {
                // Gravity is fixed at 9.81 downward, while Unity takes it from Physics.gravity,
                // which scripts can change.
                if (rb.useGravity) rb.velocity += new Vector3(0, -9.81f * dt, 0);
                rb.position += rb.velocity * dt;
            }
            foreach (Rigidbody rb in bodies.Where(b => !b.isKinematic && before.ContainsKey(b)))
            {
                Vector3 now = rb.position, was = before[rb];
                if (now == was) continue;
                foreach (Collider own in all.Where(c => c.gameObject == rb.gameObject && !c.isTrigger))
                    foreach (Collider other in all.Where(c => c != own && !c.isTrigger && !Related(own, c) && Overlap(own, c)).ToList())
                    {
                        rb.position = was;
                        bool blocks = !Overlap(own, other);
                        rb.position = now;
                        if (!blocks) continue;
                        // The body goes back to where it was and loses all its velocity, with none
                        // of the sliding or bounce Unity would give.
                        rb.position = was;
                        rb.velocity = Vector3.zero;
                        contacts.Add((own, other));
                        break;
                    }
            }
            before.Clear();
            foreach (Rigidbody rb in bodies) before[rb] = rb.position;
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                    if ((all[i].Body != null || all[j].Body != null) && all[i].gameObject != all[j].gameObject && Overlap(all[i], all[j]))
                        contacts.Add((all[i], all[j]));
            var now2 = new HashSet<(Collider, Collider)>(contacts.Select(p => p.Item1.GetHashCode() < p.Item2.GetHashCode() ? p : (p.Item2, p.Item1)));
            foreach (var (a, b) in now2)
            {
                bool trigger = a.isTrigger || b.isTrigger, first = !touching.Contains((a, b));
                if (trigger)
                {
                    // Trigger pairs get no OnTriggerStay while they stay in contact, unlike Unity.
                    if (first) { Message(a, b, "OnTriggerEnter", b); Message(b, a, "OnTriggerEnter", a); }
                }
                else
                {
                    string m = first ? "OnCollisionEnter" : "OnCollisionStay";
                    Message(a, b, m, Hit(a, b));
                    Message(b, a, m, Hit(b, a));
                }
            }
            // Only trigger pairs get an exit message; no OnCollisionExit is sent, unlike Unity.
            foreach (var (a, b) in touching.Where(p => !now2.Contains(p) && p.Item1.Takes && p.Item2.Takes && (p.Item1.isTrigger || p.Item2.isTrigger)))
            {
                Message(a, b, "OnTriggerExit", b);
                Message(b, a, "OnTriggerExit", a);
            }
            touching = now2;
        }

        static Collision Hit(Collider self, Collider other)
        {
            Vector3 p = Closest(other, self.Center);
            return new Collision { collider = other, contacts = new[] { new ContactPoint { point = p, normal = (self.Center - p).normalized } } };
        }

        static void Message(Collider to, Collider other, string name, object arg)
        {
            if (!to.Takes || !other.Takes) return;
            // Disabled scripts get nothing here, while Unity also sends collision and trigger
            // messages to disabled scripts.
            foreach (MonoBehaviour b in to.gameObject.components.OfType<MonoBehaviour>().Where(b => b.enabled && b.awoken).ToList())
                Engine.Send(b, name, arg);
        }
    }
}
