// Stand-in for the Unity engine: a plain 2D physics step with box colliders. Written from the game's
// calls; it is not the engine.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
    }

    // A box of the given size, centred on its transform's position.
    public class Collider2D : Component
    {
        /// <summary>
        /// Unity's Collider2D has no size (its BoxCollider2D has one); here every collider is a box
        /// of this size, and none can be a trigger.
        /// </summary>
        public Vector2 size = new Vector2(1, 1);

        internal float Distance(Vector2 point)
        {
            Vector3 center = transform.position;
            float dx = Math.Max(Math.Abs(point.x - center.x) - size.x / 2, 0);
            float dy = Math.Max(Math.Abs(point.y - center.y) - size.y / 2, 0);
            return Mathf.Sqrt(dx * dx + dy * dy);
        }

        internal bool Overlaps(Collider2D other, Vector2 center, Vector2 boxSize, float margin)
        {
            Vector3 at = other.transform.position;
            return Math.Abs(center.x - at.x) < (boxSize.x + other.size.x) / 2 + margin
                && Math.Abs(center.y - at.y) < (boxSize.y + other.size.y) / 2 + margin;
        }
    }

    public class Collision2D
    {
        internal Collision2D(GameObject gameObject)
        {
            this.gameObject = gameObject;
        }

        public GameObject gameObject { get; }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        internal Vector2 force;

        public void AddForce(Vector2 force)
        {
            this.force += force;
        }
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        const float contactOffset = 0.0001f;
        internal static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        static List<Collider2D> Colliders() =>
            Engine.scene.Where(obj => obj.activeSelf).Select(obj => obj.GetComponent<Collider2D>()).Where(c => c != null).ToList();

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) =>
            Colliders().Where(c => c.Distance(point) <= radius).ToArray();

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) =>
            OverlapCircleAll(point, radius).FirstOrDefault(c => (layerMask & 1 << c.gameObject.layer) != 0);

        // Gravity, velocity and forces move the bodies; then OnCollisionEnter2D goes to both objects
        // when a body begins to touch another collider.
        internal static void Step()
        {
            List<Collider2D> colliders = Colliders();
            List<Collider2D> bodies = colliders.Where(c => c.GetComponent<Rigidbody2D>() != null).ToList();
            foreach (Collider2D box in bodies)
            {
                Rigidbody2D body = box.GetComponent<Rigidbody2D>();
                body.velocity += (gravity + body.force) * Time.deltaTime;
                body.force = new Vector2();
                Vector2 step = body.velocity * Time.deltaTime;
                // Each body moves along x and then along y and never turns, unlike Unity, where a
                // body in contact can rotate unless its rotation is frozen.
                Vector2 at = Move(box, colliders, box.transform.position, new Vector2(step.x, 0), ref body.velocity.x);
                box.transform.position = Move(box, colliders, at, new Vector2(0, step.y), ref body.velocity.y);
            }

            var touching = new HashSet<(Collider2D, Collider2D)>();
            foreach (Collider2D box in bodies)
            {
                foreach (Collider2D other in colliders)
                {
                    if (other == box || touching.Contains((other, box))
                        || !box.Overlaps(other, box.transform.position, box.size, contactOffset))
                    {
                        continue;
                    }
                    touching.Add((box, other));
                    if (!contacts.Contains((box, other)) && !contacts.Contains((other, box)))
                    {
                        Engine.Send(box.gameObject, "OnCollisionEnter2D", new Collision2D(other.gameObject));
                        Engine.Send(other.gameObject, "OnCollisionEnter2D", new Collision2D(box.gameObject));
                    }
                }
            }
            contacts = touching;
        }

        // Moves the box by step along one axis; it stops against the nearest collider that it moves
        // into, and its speed on that axis is zeroed.
        static Vector2 Move(Collider2D box, List<Collider2D> colliders, Vector2 at, Vector2 step, ref float speed)
        {
            Vector2 swept = new Vector2(box.size.x + Math.Abs(step.x), box.size.y + Math.Abs(step.y));
            Vector2 middle = at + step * 0.5f;
            List<Collider2D> hits = colliders.Where(c => c != box
                && box.Overlaps(c, middle, swept, -contactOffset)
                && !box.Overlaps(c, at, box.size, -contactOffset)).ToList();
            Vector2 to = at + step;
            if (hits.Count == 0)
            {
                return to;
            }
            speed = 0;
            if (step.x != 0)
            {
                to.x = hits.Select(c => c.transform.position.x - Math.Sign(step.x) * (box.size.x + c.size.x) / 2)
                    .OrderBy(x => Math.Abs(x - at.x)).First();
            }
            else
            {
                to.y = hits.Select(c => c.transform.position.y - Math.Sign(step.y) * (box.size.y + c.size.y) / 2)
                    .OrderBy(y => Math.Abs(y - at.y)).First();
            }
            return to;
        }
    }
}
