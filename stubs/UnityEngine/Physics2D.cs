// Stand-in for the game engine's 2D physics (UnityEngine): bodies fall with gravity on scaled
// time, box colliders are axis-aligned boxes, and each pair that starts to overlap gets
// OnTriggerEnter2D or OnCollisionEnter2D; a body that hits a collider without a body bounces.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;

        /// <summary>
        /// Mass is taken as 1 here, while Unity divides the force or the impulse by the body's
        /// mass.
        /// </summary>
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) =>
            velocity += mode == ForceMode2D.Impulse ? force : force * Engine.Step;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        /// <summary>
        /// The box ignores rotation and has no offset here, while Unity turns and shifts the
        /// collider with its transform and its offset.
        /// </summary>
        internal Vector2 Half => new Vector2(size.x * Math.Abs(transform.localScale.x), size.y * Math.Abs(transform.localScale.y)) / 2;
    }

    public struct ContactPoint2D
    {
        public Vector2 point;
    }

    public class Collision2D
    {
        public GameObject gameObject;
        public Collider2D collider;
        public Rigidbody2D rigidbody;
        public ContactPoint2D[] contacts;
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        internal static void Reset() => touching.Clear();

        internal static void Simulate(float dt)
        {
            var objects = Engine.ActiveObjects();
            foreach (var body in objects.SelectMany(g => g.components.OfType<Rigidbody2D>()))
            {
                body.velocity += gravity * body.gravityScale * dt;
                body.transform.position += (Vector3)(body.velocity * dt);
            }

            var colliders = objects.SelectMany(g => g.components.OfType<BoxCollider2D>()).Where(c => c.enabled).ToArray();
            var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            var started = new List<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    BoxCollider2D a = colliders[i], b = colliders[j];
                    var bodyA = a.GetComponent<Rigidbody2D>();
                    var bodyB = b.GetComponent<Rigidbody2D>();
                    if (bodyA == null && bodyB == null || a.gameObject == b.gameObject || !Overlap(a, b, out _))
                    {
                        continue;
                    }
                    // Only a body against a collider without a body is pushed out. Two bodies
                    // overlap freely here, while Unity separates them.
                    if (!a.isTrigger && !b.isTrigger && (bodyA == null) != (bodyB == null))
                    {
                        if (bodyA != null)
                        {
                            Bounce(a, bodyA, b);
                        }
                        else
                        {
                            Bounce(b, bodyB, a);
                        }
                    }
                    now.Add((a, b));
                    if (!touching.Contains((a, b)))
                    {
                        started.Add((a, b));
                    }
                }
            }
            touching = now;

            // Only enter messages are sent here, while Unity also sends the Stay and Exit
            // messages.
            foreach (var (a, b) in started)
            {
                if (!a || !b)
                {
                    continue;
                }
                if (a.isTrigger || b.isTrigger)
                {
                    Engine.SendToObject(a.gameObject, "OnTriggerEnter2D", b);
                    Engine.SendToObject(b.gameObject, "OnTriggerEnter2D", a);
                }
                else
                {
                    Vector2 point = Contact(a, b);
                    Engine.SendToObject(a.gameObject, "OnCollisionEnter2D", Hit(b, point));
                    Engine.SendToObject(b.gameObject, "OnCollisionEnter2D", Hit(a, point));
                }
            }
        }

        static Collision2D Hit(BoxCollider2D other, Vector2 point) => new Collision2D
        {
            gameObject = other.gameObject,
            collider = other,
            rigidbody = other.GetComponent<Rigidbody2D>(),
            contacts = new[] { new ContactPoint2D { point = point } },
        };

        /// <summary>Penetration depth on each axis; both above zero when the boxes overlap.</summary>
        static bool Overlap(BoxCollider2D a, BoxCollider2D b, out Vector2 depth)
        {
            Vector2 d = a.transform.position - b.transform.position;
            depth = a.Half + b.Half - new Vector2(Math.Abs(d.x), Math.Abs(d.y));
            return depth.x > 0 && depth.y > 0;
        }

        /// <summary>The middle of the overlapping area.</summary>
        static Vector2 Contact(BoxCollider2D a, BoxCollider2D b)
        {
            Vector2 pa = a.transform.position, pb = b.transform.position;
            float left = Math.Max(pa.x - a.Half.x, pb.x - b.Half.x), right = Math.Min(pa.x + a.Half.x, pb.x + b.Half.x);
            float bottom = Math.Max(pa.y - a.Half.y, pb.y - b.Half.y), top = Math.Min(pa.y + a.Half.y, pb.y + b.Half.y);
            return new Vector2((left + right) / 2, (bottom + top) / 2);
        }

        /// <summary>Pushes the body out along the shallower axis and reverses its velocity there.</summary>
        static void Bounce(BoxCollider2D moving, Rigidbody2D body, BoxCollider2D still)
        {
            Overlap(moving, still, out Vector2 depth);
            Vector3 d = moving.transform.position - still.transform.position;
            Vector3 push = depth.x < depth.y ? new Vector3(Math.Sign(d.x) * depth.x, 0) : new Vector3(0, Math.Sign(d.y) * depth.y);
            body.transform.position += push;
            // The velocity is reversed in full, a perfect bounce. Unity's default material has no
            // bounciness, so there the body would stop along that axis.
            if (push.x * body.velocity.x < 0)
            {
                body.velocity.x = -body.velocity.x;
            }
            if (push.y * body.velocity.y < 0)
            {
                body.velocity.y = -body.velocity.y;
            }
        }
    }
}
