// Stand-in for the Unity engine: plain 2D physics. Dynamic bodies fall, land on non-trigger colliders and
// stop at their sides; trigger overlaps send OnTriggerEnter2D / OnTriggerExit2D. Boxes are axis-aligned.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Steps plain 2D physics over Engine.objects: dynamic bodies take gravity and forces and are
    /// pushed out of solid colliders, and trigger pairs are compared with the previous step to send
    /// enter and exit messages.
    /// </summary>
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    public class Rigidbody2D : Component
    {
        RigidbodyType2D type = RigidbodyType2D.Dynamic;
        public Vector2 velocity;
        public float gravityScale = 1f;
        public float mass = 1f;
        internal Vector2 force;

        public RigidbodyType2D bodyType
        {
            get => type;
            set { type = value; if (value != RigidbodyType2D.Dynamic) velocity = Vector2.zero; }
        }

        public void AddForce(Vector2 f) => force += f;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        internal virtual Vector2 extents => Vector2.zero;

        internal Vector2 center => (Vector2)transform.position + offset;
        internal Rigidbody2D body
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody2D rb = t.gameObject.GetComponent<Rigidbody2D>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        /// <summary>
        /// The size is not scaled by the transform, unlike Unity, which scales the box by the
        /// object's scale.
        /// </summary>
        internal override Vector2 extents => size * 0.5f;
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        internal static void Clear() => contacts.Clear();

        static bool Overlap(Collider2D a, Collider2D b, out float dx, out float dy)
        {
            Vector2 d = b.center - a.center, e = a.extents + b.extents;
            dx = e.x - Mathf.Abs(d.x);
            dy = e.y - Mathf.Abs(d.y);
            return dx > 0 && dy > 0;
        }

        internal static void Simulate(float dt)
        {
            var colliders = new List<Collider2D>();
            var bodies = new Dictionary<Collider2D, Rigidbody2D>();
            var rigidbodies = new List<Rigidbody2D>();
            foreach (GameObject go in Engine.objects.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                {
                    if (c is Collider2D col && col.enabled) { colliders.Add(col); bodies[col] = col.body; }
                    if (c is Rigidbody2D body) rigidbodies.Add(body);
                }
            }

            // Dynamic bodies: gravity and forces, then pushed out of what they run or fall into.
            foreach (Rigidbody2D rb in rigidbodies)
            {
                // Only dynamic bodies move here, whereas in Unity a kinematic body also moves by
                // its velocity.
                if (rb.bodyType == RigidbodyType2D.Dynamic)
                {
                    rb.velocity += (gravity * rb.gravityScale + rb.force / rb.mass) * dt;
                    rb.transform.position += (Vector3)(rb.velocity * dt);
                    foreach (Collider2D own in colliders)
                    {
                        if (own.isTrigger || bodies[own] != rb) continue;
                        foreach (Collider2D other in colliders)
                        {
                            if (other.isTrigger || bodies[other] == rb || !Overlap(own, other, out float dx, out float dy)) continue;
                            // out along the shallower overlap: on top when landing, below when rising into it, else sideways
                            if (dy <= dx)
                            {
                                bool below = other.center.y < own.center.y;
                                if (below == rb.velocity.y > 0) continue;
                                rb.transform.position += new Vector3(0, below ? dy : -dy, 0);
                                // No OnCollisionEnter2D or related message is sent for this
                                // contact, unlike Unity.
                                rb.velocity = new Vector2(rb.velocity.x, 0);
                            }
                            else
                            {
                                rb.transform.position += new Vector3(own.center.x < other.center.x ? -dx : dx, 0, 0);
                                rb.velocity = new Vector2(0, rb.velocity.y);
                            }
                        }
                    }
                }
                rb.force = Vector2.zero;
            }

            // Triggers: one of the pair a trigger, one under a body, not both under the same body.
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                Collider2D a = colliders[i];
                if (bodies[a] == null) continue;
                for (int j = 0; j < colliders.Count; j++)
                {
                    Collider2D b = colliders[j];
                    // a pair of two colliders under bodies is taken once, from its first collider
                    if (j == i || (bodies[b] != null && j < i) || !(a.isTrigger || b.isTrigger) || bodies[a] == bodies[b]) continue;
                    if (Overlap(a, b, out _, out _)) now.Add((a, b));
                }
            }
            foreach (var pair in now)
                if (!contacts.Contains(pair)) Notify(pair, "OnTriggerEnter2D");
            foreach (var pair in contacts)
                if (!now.Contains(pair)) Notify(pair, "OnTriggerExit2D");
            contacts = now;
        }

        static void Notify((Collider2D a, Collider2D b) pair, string message)
        {
            Deliver(pair.a, pair.b, message);
            Deliver(pair.b, pair.a, message);
        }

        static void Deliver(Collider2D to, Collider2D other, string message)
        {
            Engine.SendAll(to.gameObject, message, other);
            Rigidbody2D rb = to.body;
            if (rb != null && rb.gameObject != to.gameObject) Engine.SendAll(rb.gameObject, message, other);
        }
    }
}
