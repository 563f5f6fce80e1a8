// A plain stand-in for the Unity engine, not Unity: points that move against axis-aligned boxes, no gravity.
using System;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyConstraints2D { None = 0, FreezeRotation = 4, FreezeAll = 7 }

    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public RigidbodyConstraints2D constraints;

        /// <summary>Mass 1: an impulse adds straight to the velocity.</summary>
        public void AddForce(Vector2 force, ForceMode2D mode) => velocity += force;
        /// <summary>
        /// Both force modes add the value straight to the velocity, and AddTorque likewise ignores
        /// its mode, unlike Unity, where Force mode spreads the push over the physics step and mass
        /// or inertia scale it.
        /// </summary>
        public void AddTorque(float torque, ForceMode2D mode) => angularVelocity += torque;
    }

    public class Collider2D : Component
    {
        public bool enabled = true;
    }

    /// <summary>Centred on its transform and axis-aligned.</summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public Vector2 normal;
        internal float distance;
    }

    public struct ContactPoint2D
    {
        public Vector2 point;
    }

    public class Collision2D
    {
        public GameObject gameObject;
        internal ContactPoint2D contact;
        /// <summary>
        /// Any index returns the single stored contact, unlike Unity, which reads the contact at
        /// that index.
        /// </summary>
        public ContactPoint2D GetContact(int index) => contact;
    }

    public static class Physics2D
    {
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) =>
            Cast(origin, direction.normalized, distance, layerMask, null);

        static RaycastHit2D Cast(Vector2 origin, Vector2 direction, float distance, int layerMask, GameObject skip)
        {
            RaycastHit2D nearest = default;
            // Only enabled BoxCollider2D shapes are tested, unlike Unity, which casts against
            // every Collider2D type.
            foreach (BoxCollider2D box in Engine.Objects.Where(g => g != skip && g.activeInHierarchy && (layerMask & 1 << g.layer) != 0)
                         .SelectMany(g => g.components).OfType<BoxCollider2D>().Where(b => b.enabled))
            {
                Vector2 c = box.transform.position;
                float enter = 0, exit = distance;
                Vector2 normal = Vector2.zero;
                bool miss = false;
                for (int axis = 0; axis < 2 && !miss; axis++)
                {
                    float o = axis == 0 ? origin.x : origin.y, d = axis == 0 ? direction.x : direction.y;
                    float lo = (axis == 0 ? c.x - box.size.x / 2 : c.y - box.size.y / 2) - o;
                    float hi = lo + (axis == 0 ? box.size.x : box.size.y);
                    if (Math.Abs(d) < 1e-7f)
                    {
                        miss = lo > 0 || hi < 0;
                        continue;
                    }
                    float t1 = Math.Min(lo / d, hi / d), t2 = Math.Max(lo / d, hi / d);
                    if (t1 >= enter)
                    {
                        enter = t1;
                        normal = axis == 0 ? new Vector2(-Math.Sign(d), 0) : new Vector2(0, -Math.Sign(d));
                    }
                    exit = Math.Min(exit, t2);
                    miss = enter > exit;
                }
                // An origin inside the box gets no entry face, and the box is passed through.
                if (miss || normal.x == 0 && normal.y == 0 || nearest.collider != null && nearest.distance <= enter)
                    continue;
                nearest = new RaycastHit2D { collider = box, point = origin + direction * enter, normal = normal, distance = enter };
            }
            return nearest;
        }

        /// <summary>Moves every unfrozen body as a point; on a hit it stops there, bounces and both sides are told.</summary>
        internal static void Simulate(float deltaTime)
        {
            foreach (Rigidbody2D rb in Engine.Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Rigidbody2D>().ToList())
            {
                if (rb.constraints == RigidbodyConstraints2D.None)
                    rb.transform.rotation = new Quaternion(rb.transform.rotation.degrees + rb.angularVelocity * deltaTime);
                Vector2 move = rb.velocity * deltaTime;
                if (rb.constraints == RigidbodyConstraints2D.FreezeAll || move.magnitude == 0)
                    continue;
                RaycastHit2D hit = Cast(rb.transform.position, move.normalized, move.magnitude, ~0, rb.gameObject);
                if (hit.collider == null)
                {
                    rb.transform.position += (Vector3)move;
                    continue;
                }
                rb.transform.position = hit.point + hit.normal * 0.001f;
                // Every hit reflects the velocity at full speed, unlike Unity, where a collider
                // with no bouncy physics material does not bounce.
                rb.velocity = Vector2.Reflect(rb.velocity, hit.normal);
                var contact = new ContactPoint2D { point = hit.point };
                Tell(rb.gameObject, new Collision2D { gameObject = hit.collider.gameObject, contact = contact });
                Tell(hit.collider.gameObject, new Collision2D { gameObject = rb.gameObject, contact = contact });
            }
        }

        static void Tell(GameObject g, Collision2D collision)
        {
            foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour>().ToList())
                m.Send("OnCollisionEnter2D", collision);
        }
    }
}
