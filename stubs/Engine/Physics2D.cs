// Stand-in for the game engine's 2D physics, plain: dynamic bodies fall under gravity and move by
// their velocity, boxes that start to overlap tell both sides, and a ray finds the first box.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyType2D
    {
        Dynamic,
        Kinematic
    }

    public enum ForceMode2D
    {
        Force,
        Impulse
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float gravityScale = 1;
        public float mass = 1;
        RigidbodyType2D type;

        /// <summary>
        /// A kinematic body does not move; turning one kinematic stops it.
        /// </summary>
        public RigidbodyType2D bodyType
        {
            get { return type; }
            set
            {
                type = value;
                if (value == RigidbodyType2D.Kinematic)
                {
                    velocity = Vector2.zero;
                    angularVelocity = 0;
                }
            }
        }

        public bool isKinematic
        {
            get { return type == RigidbodyType2D.Kinematic; }
            set { bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
        }

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (!isKinematic)
            {
                velocity = velocity + force * ((mode == ForceMode2D.Impulse ? 1 : Time.fixedDeltaTime) / mass);
            }
        }

        public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force)
        {
            if (!isKinematic)
            {
                angularVelocity += torque * (mode == ForceMode2D.Impulse ? 1 : Time.fixedDeltaTime) / mass;
            }
        }

        internal void Move()
        {
            if (isKinematic)
            {
                return;
            }
            velocity.y += Physics2D.gravity * gravityScale * Time.fixedDeltaTime;
            transform.position = transform.position + (Vector3)velocity * Time.fixedDeltaTime;
            transform.Rotate(new Vector3(0, 0, 1), angularVelocity * Time.fixedDeltaTime);
        }
    }

    public class Collider2D : Behaviour
    {
        internal virtual Vector2 extents
        {
            get { return Vector2.zero; }
        }

        internal Vector2 center
        {
            get { return transform.position; }
        }

        internal Rigidbody2D body
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                {
                    var body = t.GetComponent<Rigidbody2D>();
                    if (body != null)
                    {
                        return body;
                    }
                }
                return null;
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal override Vector2 extents
        {
            get { return size * 0.5f; }
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        internal const float gravity = -9.81f;
        internal static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        static List<Collider2D> Colliders()
        {
            return Engine.Active<Collider2D>().Where(c => c.enabled).ToList();
        }

        internal static void Step()
        {
            foreach (var body in Engine.Active<Rigidbody2D>().ToList())
            {
                body.Move();
            }
            var colliders = Colliders();
            var now = new HashSet<(Collider2D, Collider2D)>();
            var entered = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    Rigidbody2D bodyA = a.body, bodyB = b.body;
                    if ((bodyA == null && bodyB == null) || bodyA == bodyB || !Overlap(a, b))
                    {
                        continue;
                    }
                    now.Add((a, b));
                    now.Add((b, a));
                    if (!touching.Contains((a, b)))
                    {
                        entered.Add((a, b));
                    }
                }
            }
            touching = now;
            foreach (var (a, b) in entered)
            {
                Tell(a, b);
                Tell(b, a);
            }
        }

        static void Tell(Collider2D self, Collider2D other)
        {
            foreach (var behaviour in self.gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                if (behaviour.live)
                {
                    behaviour.Send("OnTriggerEnter2D", other);
                }
            }
        }

        static bool Overlap(Collider2D a, Collider2D b)
        {
            Vector2 d = a.center - b.center, e = a.extents + b.extents;
            return Math.Abs(d.x) < e.x && Math.Abs(d.y) < e.y;
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
        {
            var hit = new RaycastHit2D();
            float nearest = float.MaxValue;
            float length = (float)Math.Sqrt(direction.x * direction.x + direction.y * direction.y);
            Vector2 step = direction * (distance / length);
            foreach (var c in Colliders())
            {
                Vector2 min = c.center - c.extents, max = c.center + c.extents;
                float enter = 0, exit = 1;
                if (Slab(origin.x, step.x, min.x, max.x, ref enter, ref exit) && Slab(origin.y, step.y, min.y, max.y, ref enter, ref exit) && enter < nearest)
                {
                    nearest = enter;
                    hit.collider = c;
                }
            }
            return hit;
        }

        static bool Slab(float start, float step, float min, float max, ref float enter, ref float exit)
        {
            if (step == 0)
            {
                return start >= min && start <= max;
            }
            float t1 = (min - start) / step, t2 = (max - start) / step;
            enter = Math.Max(enter, Math.Min(t1, t2));
            exit = Math.Min(exit, Math.Max(t1, t2));
            return enter <= exit;
        }
    }
}
