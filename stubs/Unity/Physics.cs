// Stand-in for the game engine (Unity): 2D physics with circle colliders. Bodies move by their velocity; newly
// overlapping colliders get OnTriggerEnter2D (one of them a trigger) or OnCollisionEnter2D.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        /// <summary>
        /// Only circle colliders take part in contacts here; every other collider gives an empty
        /// box at its position, while Unity gives each shape its real box.
        /// </summary>
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; !ReferenceEquals(t, null); t = t.parent)
                {
                    var body = t.gameObject.GetComponent<Rigidbody2D>();
                    if (body != null) return body;
                }
                return null;
            }
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); } }
        public override Bounds bounds => new Bounds(transform.position, new Vector3(WorldRadius * 2, WorldRadius * 2, 0));
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool simulated = true;
    }

    public class Collision2D
    {
        public Collider2D collider, otherCollider;
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
        public Rigidbody2D rigidbody => collider.attachedRigidbody;
    }

    public static class Physics2D
    {
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        internal static void Reset() => touching.Clear();

        static bool Live(Component c) => !c.destroyed && c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled);

        /// <summary>
        /// Bodies move by their velocity alone, with no gravity, mass or pushing apart, where Unity
        /// applies gravity by default and separates solid colliders; only the enter messages are
        /// sent, never stay or exit.
        /// </summary>
        internal static void Step(float dt)
        {
            foreach (Rigidbody2D body in Engine.All<Rigidbody2D>())
                if (Live(body) && body.simulated) body.transform.position += (Vector3)(body.velocity * dt);

            var colliders = Engine.All<CircleCollider2D>().Where(Live)
                .Select(c => (c, pos: (Vector2)c.transform.position, r: c.WorldRadius, body: c.attachedRigidbody)).ToArray();
            var now = new HashSet<(Collider2D, Collider2D)>();
            var entered = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Length; i++)
            {
                var a = colliders[i];
                bool aMoves = a.body != null && a.body.simulated;
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    var b = colliders[j];
                    if (!aMoves && !(b.body != null && b.body.simulated)) continue;
                    if (a.body != null && ReferenceEquals(a.body, b.body)) continue;
                    float reach = a.r + b.r;
                    if ((a.pos - b.pos).sqrMagnitude >= reach * reach) continue;
                    var pair = (a.c, b.c);
                    now.Add(pair);
                    if (!touching.Contains(pair)) entered.Add(pair);
                }
            }
            touching = now;
            foreach (var (a, b) in entered)
            {
                if (a.isTrigger || b.isTrigger)
                {
                    Engine.SendToObject(a.gameObject, "OnTriggerEnter2D", b);
                    Engine.SendToObject(b.gameObject, "OnTriggerEnter2D", a);
                }
                else
                {
                    Engine.SendToObject(a.gameObject, "OnCollisionEnter2D", new Collision2D { collider = b, otherCollider = a });
                    Engine.SendToObject(b.gameObject, "OnCollisionEnter2D", new Collision2D { collider = a, otherCollider = b });
                }
            }
        }

        /// <summary>
        /// The angle and minDepth are ignored, and only circle colliders are found, while Unity
        /// turns the box by the angle and checks every collider shape.
        /// </summary>
        public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle, int layerMask = -1, float minDepth = float.NegativeInfinity)
        {
            var box = new Bounds(point, size);
            return Engine.All<CircleCollider2D>().Where(c => Live(c) && (layerMask & (1 << c.gameObject.layer)) != 0
                && ((Vector2)box.ClosestPoint(c.transform.position) - (Vector2)c.transform.position).magnitude <= c.WorldRadius)
                .ToArray<Collider2D>();
        }
    }
}
