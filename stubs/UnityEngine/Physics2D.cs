// Stand-in for UnityEngine's 2D physics as the game uses it: Rigidbody2D, and colliders with a plain
// shape centred on transform.position + offset (no scale): CircleCollider2D a circle of `radius`,
// PolygonCollider2D a box of `size`. EngineHost uses them for pointer picking (OnMouse*) and for
// the trigger messages (OnTriggerEnter2D/Stay2D/Exit2D).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public Vector2 offset;
        public bool isTrigger;

        internal Vector2 Center
        {
            get { var p = transform.position; return new Vector2(p.x + offset.x, p.y + offset.y); }
        }

        // A circle has a radius; anything else is a box of this half size.
        internal float Radius => this is CircleCollider2D c ? c.radius : -1;
        internal Vector2 HalfSize => this is PolygonCollider2D p ? new Vector2(p.size.x / 2, p.size.y / 2) : new Vector2(0, 0);

        internal bool Contains(Vector2 p)
        {
            Vector2 c = Center, h = HalfSize;
            if (Radius >= 0) return Distance2(p, c) <= Radius * Radius;
            return Math.Abs(p.x - c.x) <= h.x && Math.Abs(p.y - c.y) <= h.y;
        }

        internal static bool Overlaps(Collider2D a, Collider2D b)
        {
            if (a.Radius < 0 && b.Radius < 0)
            {
                Vector2 ca = a.Center, cb = b.Center, ha = a.HalfSize, hb = b.HalfSize;
                return Math.Abs(ca.x - cb.x) <= ha.x + hb.x && Math.Abs(ca.y - cb.y) <= ha.y + hb.y;
            }
            if (a.Radius < 0) (a, b) = (b, a);
            // a is a circle: measure from its centre to b's centre, or to the nearest point of b's box.
            Vector2 c = a.Center, q = b.Center;
            if (b.Radius < 0)
            {
                var h = b.HalfSize;
                q = new Vector2(Math.Clamp(c.x, q.x - h.x, q.x + h.x), Math.Clamp(c.y, q.y - h.y, q.y + h.y));
            }
            float r = a.Radius + Math.Max(b.Radius, 0);
            return Distance2(c, q) <= r * r;
        }

        static float Distance2(Vector2 a, Vector2 b) => (a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    /// <summary>Stands in with a box of `size`, not a polygon.</summary>
    public class PolygonCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    [Flags]
    public enum RigidbodyConstraints2D
    {
        None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezePosition = 3, FreezeRotation = 4, FreezeAll = 7
    }

    public class Rigidbody2D : Component
    {
        public float gravityScale = 1;
        public RigidbodyConstraints2D constraints;
        public bool freezeRotation;
    }

    public static partial class EngineHost
    {
        static List<(Collider2D a, Collider2D b)> touching = new List<(Collider2D, Collider2D)>();

        static IEnumerable<Collider2D> LiveColliders()
        {
            return LiveObjects().Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<Collider2D>()).Where(c => c.enabled);
        }

        /// <summary>The object under a world point: lowest z, then deeper in the hierarchy, then made later.</summary>
        static GameObject Pick(Vector2 world)
        {
            return LiveColliders().Where(c => c.Contains(world)).Select(c => c.gameObject)
                .OrderBy(go => go.transform.position.z).ThenByDescending(Depth).ThenByDescending(go => go.instanceId)
                .FirstOrDefault();
        }

        static int Depth(GameObject go) => go.transform.parentTransform == null ? 0 : 1 + Depth(go.transform.parentTransform.gameObject);

        static Rigidbody2D Body(Collider2D c)
        {
            for (var t = c.transform; t != null; t = t.parentTransform)
                foreach (var comp in t.gameObject.components)
                    if (comp is Rigidbody2D rb) return rb;
            return null;
        }

        /// <summary>Enter, Stay and Exit for trigger pairs where a side has a Rigidbody2D (on it or an ancestor).</summary>
        static void CheckTriggers()
        {
            var all = LiveColliders().ToList();
            var bodies = all.Select(Body).ToList();
            var current = new List<(Collider2D a, Collider2D b)>();
            for (int i = 0; i < all.Count; i++)
            {
                if (bodies[i] == null) continue;
                for (int j = 0; j < all.Count; j++)
                {
                    if (j == i || (bodies[j] != null && j < i) || ReferenceEquals(bodies[i], bodies[j])) continue;
                    Collider2D a = all[i], b = all[j];
                    if ((a.isTrigger || b.isTrigger) && Collider2D.Overlaps(a, b))
                        current.Add(a.instanceId < b.instanceId ? (a, b) : (b, a));
                }
            }
            bool Same((Collider2D a, Collider2D b) x, (Collider2D a, Collider2D b) y) => ReferenceEquals(x.a, y.a) && ReferenceEquals(x.b, y.b);
            var before = touching;
            touching = current;
            foreach (var pair in current) SendPair(pair, before.Any(p => Same(p, pair)) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
            foreach (var pair in before) if (!current.Any(p => Same(p, pair))) SendPair(pair, "OnTriggerExit2D");
        }

        static void SendPair((Collider2D a, Collider2D b) pair, string message)
        {
            SendToObject(pair.a.gameObject, message, pair.b);
            SendToObject(pair.b.gameObject, message, pair.a);
        }
    }
}
