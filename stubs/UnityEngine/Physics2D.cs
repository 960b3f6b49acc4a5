// Stand-in for the Unity engine, not the engine itself: a small 2D physics of world boxes, rotation ignored.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force,
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        public bool isKinematic;

        public Vector2 position => transform.position;

        public void MovePosition(Vector2 newPosition)
        {
            // The stub moves the transform at once, whereas Unity moves the body during the next
            // physics step.
            transform.position = newPosition;
        }

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            // The mode and the mass are ignored here: the velocity changes by force times
            // deltaTime, as for a mass of 1. Unity divides the force by the body's mass.
            velocity += force * Time.deltaTime;
        }

        public void AddForceAtPosition(Vector2 force, Vector2 position)
        {
            // The position is ignored here, so no rotation results. Unity also applies torque
            // about the point.
            AddForce(force);
        }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        public Bounds bounds => new Bounds(transform.position + Vector3.Scale(transform.lossyScale, offset), Extents(transform.lossyScale));

        internal abstract Vector3 Extents(Vector3 scale);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal override Vector3 Extents(Vector3 scale) => new Vector3(Math.Abs(size.x * scale.x), Math.Abs(size.y * scale.y)) / 2;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override Vector3 Extents(Vector3 scale)
        {
            float r = radius * Math.Max(Math.Abs(scale.x), Math.Abs(scale.y));
            return new Vector3(r, r);
        }
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        internal float distance;

        public Transform transform => collider.transform;
    }

    public static class Physics2D
    {
        const float Tolerance = 0.001f;
        public static Vector2 gravity = new Vector2(0, -9.81f);
        static HashSet<(Collider2D, Collider2D)> _contacts = new HashSet<(Collider2D, Collider2D)>();

        /// <summary>
        /// Hits solid colliders only, nearest first; a ray that starts inside a collider hits it at
        /// distance 0.
        /// </summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance)
        {
            direction = direction.normalized;
            var hits = new List<RaycastHit2D>();
            // Triggers are skipped here, whereas Unity's raycasts hit them by default. Each
            // collider is tested as its axis-aligned bounds, so a circle is hit as its box.
            foreach (Collider2D collider in Colliders().Where(c => !c.isTrigger))
            {
                Bounds b = collider.bounds;
                float near = 0;
                float far = distance;
                for (int axis = 0; axis < 2 && near <= far; axis++)
                {
                    float o = axis == 0 ? origin.x : origin.y;
                    float d = axis == 0 ? direction.x : direction.y;
                    float min = axis == 0 ? b.min.x : b.min.y;
                    float max = axis == 0 ? b.max.x : b.max.y;
                    if (Math.Abs(d) < 1e-9f)
                    {
                        near = o < min || o > max ? float.MaxValue : near;
                        continue;
                    }
                    float t1 = (min - o) / d;
                    float t2 = (max - o) / d;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near <= far)
                {
                    hits.Add(new RaycastHit2D { collider = collider, point = origin + direction * near, distance = near });
                }
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        static List<Collider2D> Colliders() =>
            Engine.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<Collider2D>()).Where(c => c.enabled).ToList();

        /// <summary>
        /// Dynamic bodies fall, then move along x and along y, each time pushed out of solid colliders
        /// with that velocity component zeroed; kinematic bodies just move. Then the enter messages go
        /// to both sides of each new pair that holds a body.
        /// </summary>
        internal static void Step()
        {
            List<Collider2D> colliders = Colliders();
            foreach (Rigidbody2D body in Engine.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Rigidbody2D>()).Where(b => b != null).ToList())
            {
                if (body.isKinematic)
                {
                    body.transform.position += (Vector3)(body.velocity * Time.deltaTime);
                    continue;
                }
                body.velocity += gravity * (body.gravityScale * Time.deltaTime);
                List<Collider2D> own = colliders.Where(c => c.gameObject == body.gameObject && !c.isTrigger).ToList();
                for (int axis = 0; axis < 2; axis++)
                {
                    Vector3 move = axis == 0 ? new Vector3(body.velocity.x, 0) : new Vector3(0, body.velocity.y);
                    body.transform.position += move * Time.deltaTime;
                    foreach (Collider2D mine in own)
                    {
                        foreach (Collider2D other in colliders.Where(c => !c.isTrigger && c.gameObject != body.gameObject))
                        {
                            Bounds a = mine.bounds;
                            Bounds b = other.bounds;
                            if (Overlap(a, b, Tolerance))
                            {
                                float push = axis == 0
                                    ? (a.center.x < b.center.x ? b.min.x - a.max.x : b.max.x - a.min.x)
                                    : (a.center.y < b.center.y ? b.min.y - a.max.y : b.max.y - a.min.y);
                                body.transform.position += axis == 0 ? new Vector3(push, 0) : new Vector3(0, push);
                                body.velocity = axis == 0 ? new Vector2(0, body.velocity.y) : new Vector2(body.velocity.x, 0);
                            }
                        }
                    }
                }
            }

            var contacts = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i];
                    Collider2D b = colliders[j];
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (a.gameObject != b.gameObject && (a.GetComponent<Rigidbody2D>() != null || b.GetComponent<Rigidbody2D>() != null)
                        && Overlap(a.bounds, b.bounds, trigger ? Tolerance : -Tolerance) && contacts.Add((a, b)) && !_contacts.Contains((a, b)))
                    {
                        // Only enter messages are sent in this stub, whereas Unity also sends Stay
                        // and Exit messages. The Collision2D passed here carries only the other
                        // gameObject.
                        string message = trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D";
                        Engine.Send(a.gameObject, message, trigger ? b : new Collision2D { gameObject = b.gameObject });
                        Engine.Send(b.gameObject, message, trigger ? a : new Collision2D { gameObject = a.gameObject });
                    }
                }
            }
            _contacts = contacts;
        }

        internal static void Clear()
        {
            _contacts.Clear();
        }

        /// <summary>
        /// Boxes that only touch within the tolerance do not overlap; a negative tolerance counts touching.
        /// </summary>
        static bool Overlap(Bounds a, Bounds b, float tolerance) =>
            a.min.x < b.max.x - tolerance && b.min.x < a.max.x - tolerance && a.min.y < b.max.y - tolerance && b.min.y < a.max.y - tolerance;
    }
}
