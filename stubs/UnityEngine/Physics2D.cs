// Stand-in for Unity's 2D physics, plainly: colliders are their bounds (axis-aligned boxes), a
// Dynamic Rigidbody2D moves by its velocity and gravity, and each fixed step sends the trigger and
// collision messages of the bounds that touch. Rigidbody2D.Cast sweeps the same bounds. A Dynamic
// body's move is swept, along x and then along y, against the solid colliders of other bodies and
// of no body: it stops at the first hit, and its velocity along the hit's normal becomes 0. There
// is no friction or bounce, and joints are not simulated. The 3D Rigidbody turns by its angular
// velocity, slowed by Unity's default angular drag.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic }
    public enum RigidbodyInterpolation2D { None, Extrapolate }
    public enum ForceMode { Acceleration }

    [Flags]
    public enum RigidbodyConstraints2D
    {
        None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4
    }

    public struct Bounds
    {
        public Vector3 center, extents;

        public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size / 2; }

        public Vector3 size { get { return extents * 2; } }
        public Vector3 min { get { return center - extents; } }
        public Vector3 max { get { return center + extents; } }
    }

    public class Rigidbody2D : Component
    {
        public RigidbodyType2D bodyType;
        public Vector2 velocity;
        public float angularVelocity;
        public float gravityScale = 1;
        public float mass = 1;
        public RigidbodyConstraints2D constraints;
        public RigidbodyInterpolation2D interpolation;

        public bool isKinematic
        {
            get { return bodyType == RigidbodyType2D.Kinematic; }
            set { bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
        }

        public Vector2 position
        {
            get { return transform.position; }
            set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
        }

        // A force over one fixed step.
        public void AddForce(Vector2 force)
        {
            if (bodyType == RigidbodyType2D.Dynamic) velocity += force / mass * Time.fixedDeltaTime;
        }

        internal IEnumerable<Collider2D> Colliders()
        {
            return transform.Tree().SelectMany(t => t.gameObject.GetComponents<Collider2D>()).Where(c => c.attachedRigidbody == this);
        }

        // Sweeps this body's solid colliders along direction and lists what they would hit, nearest
        // first.
        public int Cast(Vector2 direction, ContactFilter2D filter, RaycastHit2D[] results, float distance)
        {
            Vector2 d = direction.normalized;
            var hits = new List<RaycastHit2D>();
            foreach (Collider2D own in Colliders().Where(c => c.Live && !c.isTrigger))
                foreach (Collider2D other in Physics2D.Colliders())
                {
                    if (other.attachedRigidbody == this || Physics2D.GetIgnoreCollision(own, other)) continue;
                    if (other.isTrigger && !filter.useTriggers) continue;
                    RaycastHit2D hit;
                    if (Physics2D.Sweep(own.bounds, other.bounds, d, distance, out hit))
                    {
                        hit.collider = other;
                        hits.Add(hit);
                    }
                }
            int n = 0;
            foreach (RaycastHit2D h in hits.OrderBy(h => h.distance))
            {
                if (n == results.Length) break;
                results[n++] = h;
            }
            return n;
        }

        // One fixed step of a Dynamic body: along x, then along y, up to the first solid hit.
        internal void Move(Vector2 move)
        {
            var hits = new RaycastHit2D[1];
            for (int k = 0; k < 2; k++)
            {
                Vector2 step = k == 0 ? new Vector2(move.x, 0) : new Vector2(0, move.y);
                float distance = step.magnitude;
                if (distance == 0) continue;
                if (Cast(step, new ContactFilter2D(), hits, distance) > 0)
                {
                    distance = hits[0].distance;
                    if (k == 0) velocity.x = 0;
                    else velocity.y = 0;
                }
                position += step.normalized * distance;
            }
        }
    }

    public struct ContactFilter2D
    {
        public bool useTriggers;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 normal;
        public float distance;
    }

    public struct ContactPoint2D
    {
        public Vector2 point, normal;
    }

    public class Collision2D
    {
        public Collider2D collider;
        public ContactPoint2D[] contacts;

        public Rigidbody2D rigidbody { get { return collider.attachedRigidbody; } }
        public GameObject gameObject { get { return rigidbody != null ? rigidbody.gameObject : collider.gameObject; } }
        public Transform transform { get { return gameObject.transform; } }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }

        internal bool Live { get { return enabled && !destroyed && gameObject.activeInHierarchy; } }

        internal virtual Vector2 Size { get { return Vector2.zero; } }

        public virtual Bounds bounds
        {
            get
            {
                // The box ignores the object's rotation, unlike Unity, whose bounds enclose the
                // rotated shape.
                Vector3 s = transform.lossyScale;
                Vector2 size = Size;
                return new Bounds(transform.TransformPoint(offset), new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), 0));
            }
        }

        internal Bounds PointBounds(Vector2[] points)
        {
            Vector3[] w = points.Select(p => transform.TransformPoint(p + offset)).ToArray();
            var min = new Vector3(w.Min(p => p.x), w.Min(p => p.y), 0);
            var max = new Vector3(w.Max(p => p.x), w.Max(p => p.y), 0);
            return new Bounds((min + max) / 2, max - min);
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override Vector2 Size { get { return size; } }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        /// <summary>
        /// In bounds each axis takes its own scale, unlike Unity, which scales a circle by the
        /// larger of its x and y scales.
        /// </summary>
        internal override Vector2 Size { get { return new Vector2(radius * 2, radius * 2); } }
    }

    public class CapsuleCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(0.5f, 1);
        internal override Vector2 Size { get { return size; } }
    }

    public class EdgeCollider2D : Collider2D
    {
        public Vector2[] points = { new Vector2(-0.5f, 0), new Vector2(0.5f, 0) };
        public override Bounds bounds { get { return PointBounds(points); } }
    }

    public class Joint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
    }

    public class HingeJoint2D : Joint2D { }

    public class DistanceJoint2D : Joint2D { }

    public static class Physics2D
    {
        // Colliders whose bounds lie this close count as touching, as Unity's contact offset does.
        const float ContactOffset = 0.02f;
        public static Vector2 gravity = new Vector2(0, -9.81f);
        static readonly HashSet<Tuple<Collider2D, Collider2D>> ignored = new HashSet<Tuple<Collider2D, Collider2D>>();
        static Dictionary<Tuple<Collider2D, Collider2D>, bool> touching = new Dictionary<Tuple<Collider2D, Collider2D>, bool>();

        internal static void Reset()
        {
            ignored.Clear();
            touching.Clear();
            gravity = new Vector2(0, -9.81f);
        }

        public static void IgnoreCollision(Collider2D a, Collider2D b) { IgnoreCollision(a, b, true); }

        public static void IgnoreCollision(Collider2D a, Collider2D b, bool ignore)
        {
            if (ignore) ignored.Add(Tuple.Create(a, b));
            else
            {
                ignored.Remove(Tuple.Create(a, b));
                ignored.Remove(Tuple.Create(b, a));
            }
        }

        public static bool GetIgnoreCollision(Collider2D a, Collider2D b)
        {
            return ignored.Contains(Tuple.Create(a, b)) || ignored.Contains(Tuple.Create(b, a));
        }

        internal static List<Collider2D> Colliders()
        {
            return Engine.Live().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Collider2D>()).Where(c => c.enabled).ToList();
        }

        // One fixed step: bodies move, then the touching pairs get their messages.
        internal static void Simulate(float dt)
        {
            foreach (Rigidbody2D rb in Engine.Live().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Rigidbody2D>()).ToList())
            {
                if (rb.bodyType == RigidbodyType2D.Dynamic) rb.velocity += gravity * rb.gravityScale * dt;
                if ((rb.constraints & RigidbodyConstraints2D.FreezePositionX) != 0) rb.velocity.x = 0;
                if ((rb.constraints & RigidbodyConstraints2D.FreezePositionY) != 0) rb.velocity.y = 0;
                // A 2D body's angularVelocity never turns it here, unlike Unity, which rotates the
                // body by it each step unless FreezeRotation is set.
                if (rb.velocity == Vector2.zero) continue;
                if (rb.bodyType == RigidbodyType2D.Dynamic) rb.Move(rb.velocity * dt);
                else rb.position += rb.velocity * dt;
            }
            foreach (Rigidbody body in Engine.Live().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Rigidbody>()).ToList())
                body.Turn(dt);

            List<Collider2D> all = Colliders();
            var now = new Dictionary<Tuple<Collider2D, Collider2D>, bool>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if (ra == rb || GetIgnoreCollision(a, b)) continue;
                    // Any pair with a body gets messages, including a Kinematic body touching
                    // another Kinematic body or a collider with no body. Unity, by default, sends
                    // those pairs trigger messages but no collision messages.
                    if (Touch(a.bounds, b.bounds)) now[Tuple.Create(a, b)] = a.isTrigger || b.isTrigger;
                }

            var before = touching;
            touching = now;
            foreach (var pair in now)
            {
                string stage = before.ContainsKey(pair.Key) ? "Stay2D" : "Enter2D";
                Notify(pair.Key.Item1, pair.Key.Item2, pair.Value, stage);
            }
            foreach (var pair in before.Where(p => !now.ContainsKey(p.Key)))
                Notify(pair.Key.Item1, pair.Key.Item2, pair.Value, "Exit2D");
        }

        static bool Touch(Bounds a, Bounds b)
        {
            return Math.Abs(a.center.x - b.center.x) <= a.extents.x + b.extents.x + ContactOffset
                && Math.Abs(a.center.y - b.center.y) <= a.extents.y + b.extents.y + ContactOffset;
        }

        static void Notify(Collider2D a, Collider2D b, bool trigger, string stage)
        {
            if (a.gameObject.destroyed || b.gameObject.destroyed) return;
            if (trigger)
            {
                Tell(a, "OnTrigger" + stage, b);
                Tell(b, "OnTrigger" + stage, a);
            }
            else
            {
                Tell(a, "OnCollision" + stage, Contact(b, a));
                Tell(b, "OnCollision" + stage, Contact(a, b));
            }
        }

        // The message goes to the collider's object and to its body's object.
        static void Tell(Collider2D c, string message, object arg)
        {
            Engine.Send(c.gameObject, message, arg);
            Rigidbody2D rb = c.attachedRigidbody;
            if (rb != null && rb.gameObject != c.gameObject) Engine.Send(rb.gameObject, message, arg);
        }

        static Collision2D Contact(Collider2D other, Collider2D self)
        {
            Bounds a = self.bounds, b = other.bounds;
            float dx = a.center.x - b.center.x, dy = a.center.y - b.center.y;
            float px = a.extents.x + b.extents.x - Math.Abs(dx), py = a.extents.y + b.extents.y - Math.Abs(dy);
            // One contact is made, at the middle of self's face along the normal, whereas Unity
            // reports the actual contact points, often two along a box edge.
            Vector2 normal = px < py ? new Vector2(Mathf.Sign(dx), 0) : new Vector2(0, Mathf.Sign(dy));
            return new Collision2D
            {
                collider = other,
                contacts = new[] { new ContactPoint2D { point = (Vector2)a.center - Vector2.Scale(normal, a.extents), normal = normal } }
            };
        }

        // Box a moving along d: where, within distance, it first meets box b.
        internal static bool Sweep(Bounds a, Bounds b, Vector2 d, float distance, out RaycastHit2D hit)
        {
            hit = new RaycastHit2D();
            float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
            int axis = -1;
            for (int k = 0; k < 2; k++)
            {
                float o = k == 0 ? a.center.x : a.center.y, dir = k == 0 ? d.x : d.y;
                float lo = (k == 0 ? b.min.x - a.extents.x : b.min.y - a.extents.y);
                float hi = (k == 0 ? b.max.x + a.extents.x : b.max.y + a.extents.y);
                if (Math.Abs(dir) < 1E-09f)
                {
                    if (o <= lo || o >= hi) return false;
                    continue;
                }
                float t1 = (lo - o) / dir, t2 = (hi - o) / dir;
                if (Math.Min(t1, t2) > enter)
                {
                    enter = Math.Min(t1, t2);
                    axis = k;
                }
                exit = Math.Min(exit, Math.Max(t1, t2));
            }
            if (axis < 0 || enter > exit || enter < -1E-05f || enter > distance) return false;
            float s = axis == 0 ? -Mathf.Sign(d.x) : -Mathf.Sign(d.y);
            hit.normal = axis == 0 ? new Vector2(s, 0) : new Vector2(0, s);
            hit.distance = Math.Max(0, enter);
            return true;
        }
    }

    /// <summary>
    /// The body never moves or falls here, only turns, unlike Unity, where useGravity is on by
    /// default.
    /// </summary>
    public class Rigidbody : Component
    {
        // Unity's default angular drag.
        const float AngularDrag = 0.05f;
        public Vector3 angularVelocity;
        public float maxAngularVelocity = 7;

        // Acceleration over one fixed step, in the body's own axes, up to maxAngularVelocity.
        public void AddRelativeTorque(Vector3 torque, ForceMode mode)
        {
            angularVelocity += transform.rotation * torque * Time.fixedDeltaTime;
            if (angularVelocity.magnitude > maxAngularVelocity) angularVelocity = angularVelocity.normalized * maxAngularVelocity;
        }

        // One fixed step: the body turns by angularVelocity (radians per second), and the drag slows it.
        internal void Turn(float dt)
        {
            if (angularVelocity == Vector3.zero) return;
            transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
            angularVelocity *= 1 - AngularDrag * dt;
        }
    }

    public class BoxCollider : Behaviour
    {
        public bool isTrigger;
        public Vector3 center;
        public Vector3 size = Vector3.one;

        // Whether a world point lies inside the box (its rotation left aside, like a 2D one).
        internal bool Contains(Vector3 p)
        {
            Vector3 c = transform.TransformPoint(center), e = Vector3.Scale(size, transform.lossyScale) / 2;
            return Math.Abs(p.x - c.x) <= Math.Abs(e.x) && Math.Abs(p.y - c.y) <= Math.Abs(e.y);
        }
    }
}
