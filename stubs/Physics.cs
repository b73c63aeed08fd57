// Stand-in for the Unity engine's physics, plain: Rigidbody velocity with drag and no gravity,
// sphere and axis-aligned box colliders, trigger and collision messages, bounces and raycasts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints { None = 0, FreezeAll = 126 }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float drag;
        public RigidbodyConstraints constraints;
    }

    public abstract class Collider : Component
    {
        public bool isTrigger;
        public Vector3 center;

        internal abstract Vector3 Closest(Vector3 p);
        internal abstract float Radius { get; }
        /// <summary>
        /// Adds center without rotating or scaling it, while Unity moves the center with the
        /// transform's rotation and scale.
        /// </summary>
        internal Vector3 worldCenter => transform.position + center;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;

        internal override float Radius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            }
        }

        internal override Vector3 Closest(Vector3 p)
        {
            Vector3 d = p - worldCenter;
            return d.magnitude <= Radius ? p : worldCenter + d.normalized * Radius;
        }
    }

    /// <summary>
    /// The box stays aligned to the world axes whatever the transform's rotation, unlike Unity,
    /// where it turns with its transform.
    /// </summary>
    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        internal override float Radius => 0;
        internal Vector3 half => Vector3.Scale(size, transform.lossyScale) * 0.5f;

        internal override Vector3 Closest(Vector3 p)
        {
            Vector3 c = worldCenter, h = half;
            return new Vector3(Mathf.Clamp(p.x, c.x - Math.Abs(h.x), c.x + Math.Abs(h.x)),
                Mathf.Clamp(p.y, c.y - Math.Abs(h.y), c.y + Math.Abs(h.y)),
                Mathf.Clamp(p.z, c.z - Math.Abs(h.z), c.z + Math.Abs(h.z)));
        }
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
        /// <summary>
        /// Unity gives the transform of the attached Rigidbody when there is one, while this stub
        /// always gives the collider's transform.
        /// </summary>
        public Transform transform => collider.transform;
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        internal static void Step(float dt)
        {
            foreach (Rigidbody rb in Engine.Components<Rigidbody>().ToList())
            {
                if (rb.constraints == RigidbodyConstraints.FreezeAll)
                    continue;
                rb.velocity *= Mathf.Clamp01(1 - rb.drag * dt);
                rb.transform.position += rb.velocity * dt;
            }
            List<Collider> all = Engine.Components<Collider>().ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    Rigidbody ra = a.GetComponent<Rigidbody>(), rb = b.GetComponent<Rigidbody>();
                    if (ra == null && rb == null || a.gameObject == b.gameObject || !Overlap(a, b))
                        continue;
                    if (a.isTrigger || b.isTrigger)
                    {
                        // Only OnTriggerStay is sent, on each step of overlap, while Unity also
                        // sends OnTriggerEnter and OnTriggerExit.
                        Message(a.gameObject, "OnTriggerStay", b);
                        Message(b.gameObject, "OnTriggerStay", a);
                        continue;
                    }
                    now.Add((a, b));
                    if (contacts.Contains((a, b)))
                        continue;
                    // Only one body is bounced, the one on collider a when both have one, while
                    // Unity responds on both dynamic bodies.
                    if (ra != null)
                        Bounce(ra, a, b);
                    else
                        Bounce(rb, b, a);
                    // Only OnCollisionEnter is sent, while Unity also sends OnCollisionStay and
                    // OnCollisionExit.
                    Message(a.gameObject, "OnCollisionEnter", new Collision { gameObject = b.gameObject });
                    Message(b.gameObject, "OnCollisionEnter", new Collision { gameObject = a.gameObject });
                }
            contacts = now;
        }

        static void Message(GameObject g, string message, object arg)
        {
            foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour>().ToList())
                Engine.Send(m, message, arg);
        }

        static bool Overlap(Collider a, Collider b)
        {
            if (a is BoxCollider ba && b is BoxCollider bb)
            {
                Vector3 d = ba.worldCenter - bb.worldCenter, h = ba.half + bb.half;
                return Math.Abs(d.x) < Math.Abs(h.x) && Math.Abs(d.y) < Math.Abs(h.y) && Math.Abs(d.z) < Math.Abs(h.z);
            }
            if (a is BoxCollider)
                (a, b) = (b, a);
            return Vector3.Distance(a.worldCenter, b.Closest(a.worldCenter)) < a.Radius;
        }

        // the part of the velocity into the other collider is reversed and halved
        static void Bounce(Rigidbody body, Collider own, Collider other)
        {
            Vector3 n = (own.worldCenter - other.Closest(own.worldCenter)).normalized;
            if (n == Vector3.zero)
                n = -body.velocity.normalized;
            float into = Vector3.Dot(body.velocity, n);
            if (into < 0)
                body.velocity -= n * (1.5f * into);
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance)
        {
            var hits = new List<RaycastHit>();
            Vector3 d = direction.normalized;
            foreach (Collider c in Engine.Components<Collider>())
            {
                float t = Hit(c, origin, d);
                if (t >= 0 && t <= maxDistance)
                    hits.Add(new RaycastHit { point = origin + d * t, distance = t, collider = c });
            }
            return hits.ToArray();
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit)
        {
            hit = RaycastAll(origin, direction, float.MaxValue).OrderBy(h => h.distance).FirstOrDefault();
            return hit.collider != null;
        }

        // distance along the ray to the collider, or -1; a ray starting inside does not hit
        static float Hit(Collider c, Vector3 o, Vector3 d)
        {
            if (c is SphereCollider)
            {
                Vector3 m = o - c.worldCenter;
                float b = Vector3.Dot(m, d), q = m.sqrMagnitude - c.Radius * c.Radius;
                if (q <= 0 || b > 0)
                    return -1;
                float disc = b * b - q;
                return disc < 0 ? -1 : -b - (float)Math.Sqrt(disc);
            }
            Vector3 lo = c.worldCenter - ((BoxCollider)c).half, hi = c.worldCenter + ((BoxCollider)c).half;
            float near = 0, far = float.MaxValue;
            float[] oa = { o.x, o.y, o.z }, da = { d.x, d.y, d.z }, la = { lo.x, lo.y, lo.z }, ha = { hi.x, hi.y, hi.z };
            bool inside = true;
            for (int i = 0; i < 3; i++)
            {
                float min = Math.Min(la[i], ha[i]), max = Math.Max(la[i], ha[i]);
                inside &= oa[i] > min && oa[i] < max;
                if (Math.Abs(da[i]) < 1e-6f)
                {
                    if (oa[i] < min || oa[i] > max)
                        return -1;
                    continue;
                }
                float t1 = (min - oa[i]) / da[i], t2 = (max - oa[i]) / da[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return inside || near > far ? -1 : near;
        }
    }
}
