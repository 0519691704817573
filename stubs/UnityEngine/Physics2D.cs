// Stand-in for Unity's 2D physics: Rigidbody2D, Collider2D, BoxCollider2D, CircleCollider2D, Collision2D, ContactPoint2D, RaycastHit2D, WheelJoint2D, Physics2D.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>How AddForce applies its force.</summary>
    public enum ForceMode2D
    {
        Force,
        Impulse
    }

    /// <summary>Whether a body is pushed by forces, moved only by its velocity, or never moves.</summary>
    public enum RigidbodyType2D
    {
        Dynamic,
        Kinematic,
        Static
    }

    /// <summary>A body that the physics step moves by its velocity and turns by its angular velocity; no gravity.</summary>
    public class Rigidbody2D : Component
    {
        public Vector2 centerOfMass;

        private Vector2 linearVelocity;
        private float spin;
        private float bodyMass = 1f;
        private RigidbodyType2D type = RigidbodyType2D.Dynamic;
        private Vector2 pendingForce;
        private float pendingTorque;
        private bool hasMoveTarget;
        private Vector2 moveTarget;

        public Vector2 velocity
        {
            get => linearVelocity;
            set
            {
                if (type != RigidbodyType2D.Static)
                {
                    linearVelocity = value;
                }
            }
        }

        /// <summary>Degrees per second around z.</summary>
        public float angularVelocity
        {
            get => spin;
            set
            {
                if (type != RigidbodyType2D.Static)
                {
                    spin = value;
                }
            }
        }

        public float mass
        {
            get => bodyMass;
            set => bodyMass = Mathf.Max(value, 0.0001f);
        }

        public RigidbodyType2D bodyType
        {
            get => type;
            set
            {
                type = value;
                if (type == RigidbodyType2D.Static)
                {
                    linearVelocity = Vector2.zero;
                    spin = 0f;
                    pendingForce = Vector2.zero;
                    pendingTorque = 0f;
                    hasMoveTarget = false;
                }
            }
        }

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (type != RigidbodyType2D.Dynamic)
            {
                return;
            }
            if (mode == ForceMode2D.Impulse)
            {
                linearVelocity += force / bodyMass;
            }
            else
            {
                pendingForce += force;
            }
        }

        public void AddTorque(float torque)
        {
            if (type == RigidbodyType2D.Dynamic)
            {
                pendingTorque += torque;
            }
        }

        public void MovePosition(Vector2 position)
        {
            if (type != RigidbodyType2D.Static)
            {
                moveTarget = position;
                hasMoveTarget = true;
            }
        }

        internal void Integrate(float dt)
        {
            if (type == RigidbodyType2D.Static)
            {
                return;
            }
            linearVelocity += pendingForce / bodyMass * dt;
            // Torque is divided by mass here. Unity divides it by the body's rotational inertia,
            // which comes from its colliders, so spin rates from AddTorque differ from Unity's.
            spin += pendingTorque / bodyMass * dt;
            pendingForce = Vector2.zero;
            pendingTorque = 0f;

            Vector3 position = transform.position;
            if (hasMoveTarget)
            {
                hasMoveTarget = false;
                transform.position = new Vector3(moveTarget.x, moveTarget.y, position.z);
            }
            else if (linearVelocity.x != 0f || linearVelocity.y != 0f)
            {
                transform.position = new Vector3(position.x + linearVelocity.x * dt, position.y + linearVelocity.y * dt, position.z);
            }
            if (spin != 0f)
            {
                transform.rotation = Quaternion.Euler(0f, 0f, spin * dt) * transform.rotation;
            }
        }
    }

    /// <summary>A collider, seen by the stand-in as its world box (rotation ignored).</summary>
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        public Bounds bounds
        {
            get
            {
                Box2D box = WorldBox();
                return new Bounds(new Vector3((box.minX + box.maxX) / 2f, (box.minY + box.maxY) / 2f, transform.position.z),
                    new Vector3(box.maxX - box.minX, box.maxY - box.minY, 0f));
            }
        }

        /// <summary>Half width and half height of the box for the given absolute scale.</summary>
        internal virtual Vector2 HalfSize(Vector3 absScale) => Vector2.zero;

        internal Box2D WorldBox()
        {
            Vector3 position = transform.position;
            Vector3 scale = transform.lossyScale;
            Vector2 half = HalfSize(new Vector3(Mathf.Abs(scale.x), Mathf.Abs(scale.y), Mathf.Abs(scale.z)));
            float x = position.x + offset.x * scale.x;
            float y = position.y + offset.y * scale.y;
            return new Box2D(x - half.x, y - half.y, x + half.x, y + half.y);
        }

        /// <summary>The first live Rigidbody2D on this object or the nearest parent that has one.</summary>
        internal Rigidbody2D AttachedBody()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                foreach (Rigidbody2D body in t.gameObject.GetComponents<Rigidbody2D>())
                {
                    if (body != null)
                    {
                        return body;
                    }
                }
            }
            return null;
        }

        internal bool IsLive => this != null && enabled && gameObject.activeInHierarchy;
    }

    /// <summary>A box collider of the given size.</summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal override Vector2 HalfSize(Vector3 absScale) => new Vector2(size.x * absScale.x / 2f, size.y * absScale.y / 2f);
    }

    /// <summary>A circle collider, seen as the square around the circle.</summary>
    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override Vector2 HalfSize(Vector3 absScale)
        {
            float r = radius * Mathf.Max(absScale.x, absScale.y);
            return new Vector2(r, r);
        }
    }

    /// <summary>A wheel joint; the stand-in keeps only whether its motor is on.</summary>
    public class WheelJoint2D : Behaviour
    {
        public bool useMotor;
    }

    /// <summary>One contact of a collision, seen from the side that receives it.</summary>
    public struct ContactPoint2D
    {
        internal ContactPoint2D(Collider2D collider)
        {
            this.collider = collider;
        }

        /// <summary>
        /// Only the collider is kept. Unity's ContactPoint2D also reports the contact point, normal
        /// and separation, which this stub does not provide.
        /// </summary>
        public Collider2D collider { get; }
    }

    /// <summary>What OnCollisionEnter2D receives: the other side of the collision.</summary>
    public class Collision2D
    {
        internal Collision2D(Collider2D other, Vector2 relativeVelocity)
        {
            collider = other;
            gameObject = other.gameObject;
            this.relativeVelocity = relativeVelocity;
            contacts = new[] { new ContactPoint2D(other) };
        }

        public GameObject gameObject { get; }
        public Collider2D collider { get; }
        public Vector2 relativeVelocity { get; }
        public ContactPoint2D[] contacts { get; }
    }

    /// <summary>The result of a raycast; true when something was hit.</summary>
    public struct RaycastHit2D
    {
        internal RaycastHit2D(Collider2D collider, Vector2 point, float distance)
        {
            this.collider = collider;
            this.point = point;
            this.distance = distance;
        }

        public Collider2D collider { get; }
        public Vector2 point { get; }
        /// <summary>
        /// Unity's RaycastHit2D also gives the surface normal, the fraction along the ray and the
        /// hit rigidbody, while this stub gives only collider, point and distance.
        /// </summary>
        public float distance { get; }
        public Transform transform => collider != null ? collider.transform : null;

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    /// <summary>An axis-aligned world box.</summary>
    internal readonly struct Box2D
    {
        public readonly float minX;
        public readonly float minY;
        public readonly float maxX;
        public readonly float maxY;

        public Box2D(float minX, float minY, float maxX, float maxY)
        {
            this.minX = minX;
            this.minY = minY;
            this.maxX = maxX;
            this.maxY = maxY;
        }

        public bool Overlaps(Box2D o) => minX <= o.maxX && o.minX <= maxX && minY <= o.maxY && o.minY <= maxY;

        public bool TouchesCircle(Vector2 c, float r)
        {
            float dx = c.x - Mathf.Clamp(c.x, minX, maxX);
            float dy = c.y - Mathf.Clamp(c.y, minY, maxY);
            return dx * dx + dy * dy <= r * r;
        }

        /// <summary>Entry distance along the unit direction d from o, within maxDistance; 0 when o is inside.</summary>
        public bool Crosses(Vector2 o, Vector2 d, float maxDistance, out float distance)
        {
            float near = 0f;
            float far = maxDistance;
            distance = 0f;
            if (!Slab(o.x, d.x, minX, maxX, ref near, ref far) || !Slab(o.y, d.y, minY, maxY, ref near, ref far))
            {
                return false;
            }
            distance = near;
            return true;
        }

        private static bool Slab(float o, float d, float min, float max, ref float near, ref float far)
        {
            if (Mathf.Abs(d) < 1e-9f)
            {
                return o >= min && o <= max;
            }
            float t1 = (min - o) / d;
            float t2 = (max - o) / d;
            if (t1 > t2)
            {
                (t1, t2) = (t2, t1);
            }
            near = Mathf.Max(near, t1);
            far = Mathf.Min(far, t2);
            return near <= far;
        }
    }

    /// <summary>Queries over collider boxes and the step that moves bodies and reports new overlaps.</summary>
    public static class Physics2D
    {
        private static HashSet<ColliderPair> touching = new HashSet<ColliderPair>();

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            Vector2 dir = direction.normalized;
            RaycastHit2D nearest = default;
            float best = float.PositiveInfinity;
            foreach (Collider2D collider in LiveColliders(layerMask))
            {
                if (collider.WorldBox().Crosses(origin, dir, distance, out float d) && d < best)
                {
                    best = d;
                    nearest = new RaycastHit2D(collider, origin + dir * d, d);
                }
            }
            return nearest;
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask)
        {
            List<Collider2D> found = new List<Collider2D>();
            foreach (Collider2D collider in LiveColliders(layerMask))
            {
                if (collider.WorldBox().TouchesCircle(point, radius))
                {
                    found.Add(collider);
                }
            }
            return found.ToArray();
        }

        internal static void Step(float dt)
        {
            List<GameObject> objects = new List<GameObject>(Engine.Objects);
            foreach (GameObject go in objects)
            {
                if (go.activeInHierarchy)
                {
                    foreach (Rigidbody2D body in go.GetComponents<Rigidbody2D>())
                    {
                        if (body != null)
                        {
                            body.Integrate(dt);
                        }
                    }
                }
            }

            // Every layer is gathered here and no layer pair is skipped, so this stub ignores
            // Unity's layer collision matrix when it looks for overlaps.
            List<Collider2D> colliders = LiveColliders(~0);
            Box2D[] boxes = new Box2D[colliders.Count];
            Rigidbody2D[] bodies = new Rigidbody2D[colliders.Count];
            for (int i = 0; i < colliders.Count; i++)
            {
                boxes[i] = colliders[i].WorldBox();
                bodies[i] = colliders[i].AttachedBody();
            }

            // Overlaps are only found and reported. Unlike Unity, no contact is resolved, so
            // bodies pass through each other and keep their velocities.
            HashSet<ColliderPair> now = new HashSet<ColliderPair>();
            List<ColliderPair> entered = new List<ColliderPair>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    bool sameBody = bodies[i] != null && ReferenceEquals(bodies[i], bodies[j]);
                    if (sameBody || colliders[i].gameObject == colliders[j].gameObject || !boxes[i].Overlaps(boxes[j]))
                    {
                        continue;
                    }
                    ColliderPair pair = new ColliderPair(colliders[i], colliders[j]);
                    now.Add(pair);
                    if (!touching.Contains(pair) && (bodies[i] != null || bodies[j] != null))
                    {
                        entered.Add(pair);
                    }
                }
            }
            touching = now;

            // Only entry is reported. Unity also sends OnCollisionStay2D, OnCollisionExit2D,
            // OnTriggerStay2D and OnTriggerExit2D, which this stub never sends.
            foreach (ColliderPair pair in entered)
            {
                Collider2D a = pair.a;
                Collider2D b = pair.b;
                if (!a.IsLive || !b.IsLive)
                {
                    continue;
                }
                if (a.isTrigger || b.isTrigger)
                {
                    Deliver(a, "OnTriggerEnter2D", b);
                    Deliver(b, "OnTriggerEnter2D", a);
                }
                else
                {
                    Vector2 va = VelocityOf(a.AttachedBody());
                    Vector2 vb = VelocityOf(b.AttachedBody());
                    Deliver(a, "OnCollisionEnter2D", new Collision2D(b, vb - va));
                    Deliver(b, "OnCollisionEnter2D", new Collision2D(a, va - vb));
                }
            }
        }

        internal static void Reset()
        {
            touching.Clear();
        }

        /// <summary>Sends to the collider's object and, as Unity does, to its body's object when that is another one.</summary>
        private static void Deliver(Collider2D receiver, string message, object argument)
        {
            GameObject own = receiver.gameObject;
            if (own.activeInHierarchy)
            {
                Engine.SendMessage(own, message, argument);
            }
            Rigidbody2D body = receiver.AttachedBody();
            if (body != null && body.gameObject != own && body.gameObject.activeInHierarchy)
            {
                Engine.SendMessage(body.gameObject, message, argument);
            }
        }

        private static Vector2 VelocityOf(Rigidbody2D body) => body != null ? body.velocity : Vector2.zero;

        private static List<Collider2D> LiveColliders(int layerMask)
        {
            List<Collider2D> result = new List<Collider2D>();
            foreach (GameObject go in Engine.Objects)
            {
                if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0)
                {
                    continue;
                }
                foreach (Collider2D collider in go.GetComponents<Collider2D>())
                {
                    if (collider != null && collider.enabled)
                    {
                        result.Add(collider);
                    }
                }
            }
            return result;
        }

        /// <summary>An unordered pair of colliders, compared by reference.</summary>
        private readonly struct ColliderPair : System.IEquatable<ColliderPair>
        {
            public readonly Collider2D a;
            public readonly Collider2D b;

            public ColliderPair(Collider2D a, Collider2D b)
            {
                this.a = a;
                this.b = b;
            }

            public bool Equals(ColliderPair o) =>
                (ReferenceEquals(a, o.a) && ReferenceEquals(b, o.b)) || (ReferenceEquals(a, o.b) && ReferenceEquals(b, o.a));

            public override bool Equals(object obj) => obj is ColliderPair o && Equals(o);

            public override int GetHashCode() => RuntimeHelpers.GetHashCode(a) ^ RuntimeHelpers.GetHashCode(b);
        }
    }
}
