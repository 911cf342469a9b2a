// Stand-in for Unity's 2D physics: bodies move by their velocity or MovePosition, boxes report
// contacts and rays find the nearest box. It does not render, play sound or simulate physics
// response: no gravity, no pushing apart.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyType2D
    {
        Dynamic,
        Kinematic,
        Static
    }

    public enum CollisionDetectionMode2D
    {
        Discrete,
        Continuous
    }

    public enum RigidbodyInterpolation2D
    {
        None,
        Interpolate
    }

    public class Rigidbody2D : Component
    {
        internal Vector2? target;

        public RigidbodyType2D bodyType { get; set; }
        public float gravityScale { get; set; } = 1f;
        public bool freezeRotation { get; set; }
        public CollisionDetectionMode2D collisionDetectionMode { get; set; }
        public RigidbodyInterpolation2D interpolation { get; set; }
        public Vector2 linearVelocity { get; set; }

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }

        public void MovePosition(Vector2 position) => target = position;
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public abstract Bounds bounds { get; }
    }

    /// <summary>
    /// An axis-aligned box of size at the position plus offset.
    /// </summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1, 1);
        public Vector2 offset { get; set; }
        /// <summary>
        /// The box ignores the transform's rotation and scale, both of which Unity applies to a
        /// BoxCollider2D's bounds.
        /// </summary>
        public override Bounds bounds => new Bounds(transform.position + (Vector3)offset, size);
    }

    public class Collision2D
    {
        internal Collision2D(Collider2D other)
        {
            collider = other;
            rigidbody = other.GetComponent<Rigidbody2D>();
        }

        public Collider2D collider { get; }
        public Rigidbody2D rigidbody { get; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
    }

    public static class Physics2D
    {
        internal static readonly HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        /// <summary>
        /// The nearest box the ray meets within distance; a box the ray starts in is not met.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
        {
            direction.Normalize();
            RaycastHit2D hit = new RaycastHit2D();
            foreach (Collider2D c in Colliders())
            {
                float near = float.NegativeInfinity, far = float.PositiveInfinity;
                Bounds b = c.bounds;
                // The near > 0 test drops a box that holds the origin, which Unity's default
                // setting for queries starting in colliders would report as a hit at distance
                // zero.
                if (Slab(origin.x, direction.x, b.min.x, b.max.x, ref near, ref far)
                    && Slab(origin.y, direction.y, b.min.y, b.max.y, ref near, ref far)
                    && near > 0 && near <= far && near <= distance)
                {
                    distance = near;
                    hit.collider = c;
                }
            }
            return hit;
        }

        private static bool Slab(float o, float d, float min, float max, ref float near, ref float far)
        {
            if (Mathf.Abs(d) < 1e-6f)
            {
                return o >= min && o <= max;
            }
            float t1 = (min - o) / d, t2 = (max - o) / d;
            near = System.Math.Max(near, System.Math.Min(t1, t2));
            far = System.Math.Min(far, System.Math.Max(t1, t2));
            return true;
        }

        private static List<Collider2D> Colliders() =>
            Host.Active<Collider2D>().Where(c => c.enabled).ToList();

        private static bool Dynamic(Collider2D c) => c.GetComponent<Rigidbody2D>()?.bodyType == RigidbodyType2D.Dynamic;

        // One fixed step: bodies move, then boxes that began, kept or stopped overlapping are told.
        internal static void Step()
        {
            foreach (Rigidbody2D rb in Host.Active<Rigidbody2D>().ToList())
            {
                if (rb.target is Vector2 target)
                {
                    rb.position = target;
                    rb.target = null;
                }
                else if (rb.bodyType != RigidbodyType2D.Static)
                {
                    rb.position += rb.linearVelocity * Time.fixedDeltaTime;
                }
            }

            List<Collider2D> colliders = Colliders();
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (a.gameObject == b.gameObject || !Overlap(a.bounds, b.bounds) || !trigger && !Dynamic(a) && !Dynamic(b))
                    {
                        continue;
                    }
                    bool began = !contacts.Contains((a, b));
                    now.Add((a, b));
                    // Triggers get only OnTriggerEnter2D here, while Unity also sends
                    // OnTriggerStay2D on each step they overlap and OnTriggerExit2D when they
                    // part.
                    if (trigger && began)
                    {
                        Tell(a, "OnTriggerEnter2D", b);
                        Tell(b, "OnTriggerEnter2D", a);
                    }
                    else if (!trigger)
                    {
                        string message = began ? "OnCollisionEnter2D" : "OnCollisionStay2D";
                        Tell(a, message, new Collision2D(b));
                        Tell(b, message, new Collision2D(a));
                    }
                }
            }
            foreach ((Collider2D a, Collider2D b) in contacts.Except(now).Where(p => !p.Item1.isTrigger && !p.Item2.isTrigger))
            {
                Tell(a, "OnCollisionExit2D", new Collision2D(b));
                Tell(b, "OnCollisionExit2D", new Collision2D(a));
            }
            contacts.Clear();
            contacts.UnionWith(now);
        }

        private static bool Overlap(Bounds a, Bounds b) =>
            a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y;

        // Contact messages reach every script of the object, enabled or not, as in Unity.
        private static void Tell(Collider2D to, string message, object other)
        {
            foreach (MonoBehaviour b in to.gameObject.components.OfType<MonoBehaviour>().ToArray())
            {
                if (!b.destroyed)
                {
                    Host.Call(b, message, other);
                }
            }
        }
    }
}
