// Stand-in for the Unity engine: 2D bodies, colliders, contact messages and overlap queries. There
// is no collision response: bodies pass through each other and only the messages are sent.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;

        /// <summary>
        /// Moves the transform at once, while Unity's MovePosition moves the body during the next
        /// physics step.
        /// </summary>
        public void MovePosition(Vector2 position) => transform.position = new Vector3(position.x, position.y, transform.position.z);
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        internal Vector2 Center => (Vector2)transform.position + offset;

        internal Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody2D body = t.gameObject.GetComponent<Rigidbody2D>();
                    if (body != null) return body;
                }
                return null;
            }
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
    }

    public struct LayerMask
    {
        public static int NameToLayer(string layerName) => Array.IndexOf(Engine.layerNames, layerName);

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string layerName in layerNames)
            {
                int layer = NameToLayer(layerName);
                if (layer >= 0) mask |= 1 << layer;
            }
            return mask;
        }
    }

    public static class Physics2D
    {
        private static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();
        private static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        /// <summary>The layer collision matrix: the host sets it as the project settings do, and scripts change it.</summary>
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            var pair = (Math.Min(layer1, layer2), Math.Max(layer1, layer2));
            if (ignore) ignoredLayers.Add(pair); else ignoredLayers.Remove(pair);
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask)
        {
            List<Collider2D> hits = new List<Collider2D>();
            foreach (Collider2D collider in Active())
            {
                if ((layerMask & (1 << collider.gameObject.layer)) != 0 && Overlaps(collider, point, radius)) hits.Add(collider);
            }
            return hits.ToArray();
        }

        internal static void Clear() => contacts.Clear();

        /// <summary>
        /// One fixed step: bodies move by their velocity, then every pair that starts or stops
        /// touching gets its trigger or collision messages.
        /// </summary>
        internal static void Step()
        {
            foreach (GameObject go in Engine.Live())
            {
                Rigidbody2D body = go.GetComponent<Rigidbody2D>();
                if (body != null && body.velocity != Vector2.zero)
                {
                    // Only velocity moves a body here, with no gravity or drag, whereas Unity
                    // gives a dynamic Rigidbody2D a default gravity scale of 1.
                    go.transform.position += (Vector3)(body.velocity * Time.fixedDeltaTime);
                }
            }

            List<Collider2D> colliders = Active();
            HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    Rigidbody2D bodyA = a.attachedRigidbody, bodyB = b.attachedRigidbody;
                    if (bodyA == null && bodyB == null || bodyA == bodyB) continue;
                    int layerA = a.gameObject.layer, layerB = b.gameObject.layer;
                    if (ignoredLayers.Contains((Math.Min(layerA, layerB), Math.Max(layerA, layerB)))) continue;
                    if (!Overlaps(a, b)) continue;
                    touching.Add((a, b));
                    if (!contacts.Contains((a, b))) Enter(a, b);
                }
            }
            foreach (var (a, b) in contacts)
            {
                // Only trigger pairs get an exit message here: Unity also sends OnCollisionExit2D
                // when a collision ends, and it sends stay messages, which this stub never does.
                if (!touching.Contains((a, b)) && IsActive(a) && IsActive(b) && (a.isTrigger || b.isTrigger))
                {
                    Engine.SendToObject(a.gameObject, "OnTriggerExit2D", b);
                    Engine.SendToObject(b.gameObject, "OnTriggerExit2D", a);
                }
            }
            contacts = touching;
        }

        private static void Enter(Collider2D a, Collider2D b)
        {
            if (a.isTrigger || b.isTrigger)
            {
                Engine.SendToObject(a.gameObject, "OnTriggerEnter2D", b);
                Engine.SendToObject(b.gameObject, "OnTriggerEnter2D", a);
            }
            else
            {
                Engine.SendToObject(a.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject });
                Engine.SendToObject(b.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject });
            }
        }

        private static List<Collider2D> Active()
        {
            List<Collider2D> colliders = new List<Collider2D>();
            foreach (GameObject go in Engine.Live())
            {
                foreach (Component component in go.components)
                {
                    if (component is Collider2D collider && collider.enabled) colliders.Add(collider);
                }
            }
            return colliders;
        }

        private static bool IsActive(Collider2D collider) => !collider.destroyed && collider.enabled && collider.gameObject.running;

        private static bool Overlaps(Collider2D a, Collider2D b)
        {
            if (a is CircleCollider2D circle) return Overlaps(b, a.Center, circle.radius);
            if (b is CircleCollider2D other) return Overlaps(a, b.Center, other.radius);
            BoxCollider2D boxA = (BoxCollider2D)a, boxB = (BoxCollider2D)b;
            Vector2 distance = a.Center - b.Center;
            // Boxes and circles ignore the transform's rotation and scale here, while Unity
            // rotates and scales 2D colliders with their transform.
            return Math.Abs(distance.x) < (boxA.size.x + boxB.size.x) / 2 && Math.Abs(distance.y) < (boxA.size.y + boxB.size.y) / 2;
        }

        private static bool Overlaps(Collider2D collider, Vector2 point, float radius)
        {
            Vector2 center = collider.Center;
            if (collider is CircleCollider2D circle) return Vector2.Distance(center, point) < circle.radius + radius;
            Vector2 half = ((BoxCollider2D)collider).size * 0.5f;
            Vector2 closest = new Vector2(Mathf.Clamp(point.x, center.x - half.x, center.x + half.x), Mathf.Clamp(point.y, center.y - half.y, center.y + half.y));
            return Vector2.Distance(closest, point) < radius;
        }
    }
}
