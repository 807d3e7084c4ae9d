// Stand-in for Unity's 2D physics (Collider2D, BoxCollider2D, Rigidbody2D, Physics2D, LayerMask):
// axis-aligned boxes, enter callbacks, ray casts and a MovePosition that walls stop.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Component
    {
        public bool isTrigger;
        public Vector2 size = new Vector2(1f, 1f);

        public Bounds bounds => new Bounds(transform.position, new Vector3(size.x * transform.localScale.x, size.y * transform.localScale.y));
    }

    public class BoxCollider2D : Collider2D { }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float distance;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 position => transform.position;

        /// <summary>Does not move into a solid collider that the body does not already touch.</summary>
        public void MovePosition(Vector2 position)
        {
            Vector3 delta = new Vector3(position.x - transform.position.x, position.y - transform.position.y);
            foreach (Collider2D mine in gameObject.components.OfType<Collider2D>())
            {
                Bounds moved = new Bounds(mine.bounds.center + delta, mine.bounds.size);
                if (Physics2D.Active().Any(c => !c.isTrigger && c.gameObject != gameObject && moved.Intersects(c.bounds) && !mine.bounds.Intersects(c.bounds)))
                {
                    return;
                }
            }
            transform.position += delta;
        }
    }

    public static class LayerMask
    {
        /// <summary>Stands in for the project's layer settings: a new name takes the next free layer.</summary>
        private static readonly List<string> layers = new List<string> { "Default" };

        public static int NameToLayer(string layerName)
        {
            if (!layers.Contains(layerName))
            {
                layers.Add(layerName);
            }
            return layers.IndexOf(layerName);
        }

        public static int GetMask(params string[] layerNames) => layerNames.Aggregate(0, (mask, name) => mask | 1 << NameToLayer(name));
    }

    public static class Physics2D
    {
        internal static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        internal static List<Collider2D> Active() => Engine.Components().OfType<Collider2D>().Where(c => c.gameObject.activeInHierarchy).ToList();

        /// <summary>The nearest collider on the masked layers along the ray; one around the origin counts at 0.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            Vector3 d = ((Vector3)direction).normalized;
            RaycastHit2D hit = new RaycastHit2D { distance = float.MaxValue };
            foreach (Collider2D c in Active().Where(c => (layerMask & 1 << c.gameObject.layer) != 0))
            {
                float near = 0f, far = distance;
                Vector3 min = c.bounds.min, max = c.bounds.max;
                for (int axis = 0; axis < 2; axis++)
                {
                    float o = axis == 0 ? origin.x : origin.y, v = axis == 0 ? d.x : d.y;
                    float lo = axis == 0 ? min.x : min.y, hi = axis == 0 ? max.x : max.y;
                    if (v == 0f)
                    {
                        far = o < lo || o > hi ? -1f : far;
                        continue;
                    }
                    float t1 = (lo - o) / v, t2 = (hi - o) / v;
                    near = System.Math.Max(near, System.Math.Min(t1, t2));
                    far = System.Math.Min(far, System.Math.Max(t1, t2));
                }
                if (near <= far && near < hit.distance)
                {
                    hit = new RaycastHit2D { collider = c, distance = near };
                }
            }
            return hit;
        }

        /// <summary>Enter callbacks for pairs with a rigidbody that overlap now and did not last step:
        /// OnTriggerEnter2D when either is a trigger, else OnCollisionEnter2D.</summary>
        internal static void Step()
        {
            List<Collider2D> colliders = Active();
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            foreach (Collider2D a in colliders.Where(c => c.GetComponent<Rigidbody2D>() != null))
            {
                foreach (Collider2D b in colliders.Where(b => b.gameObject != a.gameObject && a.bounds.Intersects(b.bounds) && !now.Contains((b, a))))
                {
                    now.Add((a, b));
                }
            }
            foreach ((Collider2D a, Collider2D b) in now.Where(p => !touching.Contains(p)).ToList())
            {
                if (!a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy)
                {
                    continue;
                }
                if (a.isTrigger || b.isTrigger)
                {
                    Engine.SendAll(a.gameObject, "OnTriggerEnter2D", b);
                    Engine.SendAll(b.gameObject, "OnTriggerEnter2D", a);
                }
                else
                {
                    Engine.SendAll(a.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject });
                    Engine.SendAll(b.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject });
                }
            }
            touching = now;
        }
    }
}
