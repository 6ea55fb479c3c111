// Stand-in for Unity's 2D physics (Physics2D, BoxCollider2D, Rigidbody2D, LayerMask) and the 3D
// Collider that takes clicks: a plain replacement with axis-aligned boxes, casts, gravity and
// trigger events, and only the members the game's scripts call. It is not Unity's physics.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct LayerMask
    {
        static readonly Dictionary<string, int> layers = new Dictionary<string, int>
        { { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 } };
        int mask;
        public static implicit operator int(LayerMask m) { return m.mask; }
        public static implicit operator LayerMask(int m) { return new LayerMask { mask = m }; }
        public static int NameToLayer(string layerName)
        {
            // A name that is not in the table gets the next free number from 8 up and is
            // remembered, where Unity returns -1 for a layer that is not defined. As a result,
            // GetMask here sets a bit for every name it is given.
            if (!layers.TryGetValue(layerName, out int l))
                layers[layerName] = l = Math.Max(7, layers.Values.Max()) + 1;
            return l;
        }
        public static int GetMask(params string[] layerNames)
        {
            return layerNames.Aggregate(0, (m, n) => m | 1 << NameToLayer(n));
        }
    }

    /// <summary>The 3D collider: here it only marks what takes clicks.</summary>
    public class Collider : Behaviour { }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;
        internal Vector2 Min { get { return (Vector2)transform.position + offset - size * 0.5f; } }
        internal Vector2 Max { get { return (Vector2)transform.position + offset + size * 0.5f; } }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f;
        /// <summary>One fixed step (0.02 s) of the force, on a mass of 1.</summary>
        public void AddForce(Vector2 force) { velocity = velocity + force * 0.02f; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        static HashSet<Tuple<BoxCollider2D, BoxCollider2D>> touching = new HashSet<Tuple<BoxCollider2D, BoxCollider2D>>();

        static IEnumerable<BoxCollider2D> Colliders()
        {
            foreach (GameObject o in Engine.objects.ToArray())
                if (!o.destroyed && o.activeInHierarchy)
                    foreach (Component c in o.components)
                        if (c is BoxCollider2D b && b.enabled && !b.destroyed) yield return b;
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            return BoxCast(origin, Vector2.zero, 0f, direction, distance, layerMask);
        }

        /// <summary>The nearest collider swept by a box of this size along the direction (angle 0).</summary>
        public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance, int layerMask)
        {
            RaycastHit2D best = new RaycastHit2D();
            float bestT = float.MaxValue;
            Vector2 half = size * 0.5f;
            foreach (BoxCollider2D b in Colliders())
            {
                if ((layerMask & 1 << b.gameObject.layer) == 0) continue;
                Vector2 min = b.Min - half, max = b.Max + half;
                float t0 = 0f, t1 = distance;
                if (!Slab(origin.x, direction.x, min.x, max.x, ref t0, ref t1) || !Slab(origin.y, direction.y, min.y, max.y, ref t0, ref t1)) continue;
                if (t0 < bestT) { bestT = t0; best.collider = b; }
            }
            return best;
        }

        static bool Slab(float o, float d, float min, float max, ref float t0, ref float t1)
        {
            if (Math.Abs(d) < 1e-6f) return o >= min && o <= max;
            float a = (min - o) / d, b = (max - o) / d;
            t0 = Math.Max(t0, Math.Min(a, b));
            t1 = Math.Min(t1, Math.Max(a, b));
            return t0 <= t1;
        }

        static bool Overlap(BoxCollider2D a, BoxCollider2D b)
        {
            Vector2 amin = a.Min, amax = a.Max, bmin = b.Min, bmax = b.Max;
            return amin.x <= bmax.x && bmin.x <= amax.x && amin.y <= bmax.y && bmin.y <= amax.y;
        }

        /// <summary>Moves the bodies, then sends OnTriggerEnter2D for each pair that starts to overlap.</summary>
        internal static void Step()
        {
            float dt = Time.deltaTime;
            foreach (GameObject o in Engine.objects.ToArray())
            {
                Rigidbody2D rb = o.activeInHierarchy ? o.GetComponent<Rigidbody2D>() : null;
                if (rb == null) continue;
                rb.velocity = rb.velocity + new Vector2(0, -9.81f * rb.gravityScale * dt);
                // Bodies only fall and move by their velocity, and nothing stops them at solid
                // colliders, unlike Unity, which resolves contacts. Gravity is fixed at 9.81
                // downward, scaled by gravityScale, and is not taken from a settable
                // Physics2D.gravity.
                o.transform.position = o.transform.position + (Vector3)(rb.velocity * dt);
            }
            List<BoxCollider2D> all = Colliders().ToList();
            var now = new HashSet<Tuple<BoxCollider2D, BoxCollider2D>>();
            var enter = new List<Tuple<BoxCollider2D, BoxCollider2D>>();
            foreach (BoxCollider2D a in all.Where(c => c.GetComponent<Rigidbody2D>() != null))
                foreach (BoxCollider2D b in all)
                {
                    if (a == b || !(a.isTrigger || b.isTrigger) || !Overlap(a, b)) continue;
                    var key = a.GetHashCode() < b.GetHashCode() ? Tuple.Create(a, b) : Tuple.Create(b, a);
                    if (now.Add(key) && !touching.Contains(key)) enter.Add(key);
                }
            touching = now;
            foreach (var pair in enter)
            {
                if (pair.Item1.enabled && !pair.Item1.destroyed) pair.Item1.gameObject.SendMessage("OnTriggerEnter2D", pair.Item2);
                if (pair.Item2.enabled && !pair.Item2.destroyed) pair.Item2.gameObject.SendMessage("OnTriggerEnter2D", pair.Item1);
            }
        }
    }
}
