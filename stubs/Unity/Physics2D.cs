// Stand-in for Unity's 2D physics, triggers only: at each fixed step, a simulated dynamic Rigidbody2D
// falls by gravity and moves by its velocity (no collision pushes it), then enabled Collider2Ds (box
// or circle) of active objects that overlap, one of them a trigger, get OnTriggerEnter2D, then
// OnTriggerStay2D while they overlap and OnTriggerExit2D when they part or one is disabled.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [Serializable]
    public struct Bounds
    {
        public Vector3 center;
        public Vector3 size;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
        public Vector3 extents { get { return size * 0.5f; } }
        public Vector3 min { get { return center - extents; } }
        public Vector3 max { get { return center + extents; } }
        /// <summary>
        /// Tests x and y only, ignoring z, unlike Unity's Bounds.Intersects, which also checks the
        /// z extents.
        /// </summary>
        public bool Intersects(Bounds b) { return min.x <= b.max.x && max.x >= b.min.x && min.y <= b.max.y && max.y >= b.min.y; }
    }

    /// <summary>3D collider: only its enabled switch (nothing here uses 3D physics).</summary>
    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        internal Vector2 WorldCenter
        {
            get
            {
                Vector3 s = transform.lossyScale;
                // The offset is scaled but not rotated with the transform, unlike Unity, which
                // rotates it.
                return (Vector2)transform.position + new Vector2(offset.x * s.x, offset.y * s.y);
            }
        }

        public virtual Bounds bounds { get { return new Bounds(WorldCenter, Vector3.zero); } }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                // Ignores rotation, so a rotated box overlaps as if it were unrotated; Unity's
                // bounds enclose the rotated box.
                return new Bounds(WorldCenter, new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), 0f));
            }
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
            }
        }

        public override Bounds bounds { get { float d = WorldRadius * 2f; return new Bounds(WorldCenter, new Vector3(d, d, 0f)); } }
    }

    public static class Physics2D
    {
        private static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        internal static bool Overlap(Collider2D a, Collider2D b)
        {
            if (a is CircleCollider2D ca && b is CircleCollider2D cb)
                return (ca.WorldCenter - cb.WorldCenter).magnitude <= ca.WorldRadius + cb.WorldRadius;
            if (a is CircleCollider2D) return Overlap(b, a);
            Bounds box = a.bounds;
            if (b is CircleCollider2D c)
            {
                Vector2 p = c.WorldCenter;
                Vector2 nearest = new Vector2(Mathf.Clamp(p.x, box.min.x, box.max.x), Mathf.Clamp(p.y, box.min.y, box.max.y));
                return (p - nearest).magnitude <= c.WorldRadius;
            }
            return box.Intersects(b.bounds);
        }

        private static bool Live(Collider2D c) { return c && c.enabled && c.gameObject.activeInHierarchy; }

        public static Vector2 gravity = new Vector2(0f, -9.81f);

        internal static void Step()
        {
            foreach (Rigidbody2D body in UnityEngine.Object.FindObjectsOfType<Rigidbody2D>())
                if (body.simulated && !body.isKinematic && body.bodyType == RigidbodyType2D.Dynamic)
                {
                    body.velocity += gravity * body.gravityScale * Time.fixedDeltaTime;
                    body.transform.position += (Vector3)(body.velocity * Time.fixedDeltaTime);
                }
            Collider2D[] all = UnityEngine.Object.FindObjectsOfType<Collider2D>().Where(Live).ToArray();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Length; i++)
                for (int j = i + 1; j < all.Length; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    // A pair needs a trigger but no Rigidbody2D here; in Unity, two colliders with
                    // no Rigidbody2D on either get no trigger messages.
                    if (a.gameObject == b.gameObject || !(a.isTrigger || b.isTrigger)) continue;
                    if (Overlap(a, b)) now.Add(a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a));
                }
            foreach (var pair in touching.ToArray())
                if (!now.Contains(pair))
                {
                    touching.Remove(pair);
                    if (pair.Item1 && pair.Item2) Tell(pair, "OnTriggerExit2D");
                }
            foreach (var pair in now)
            {
                if (!Live(pair.Item1) || !Live(pair.Item2)) continue;
                Tell(pair, touching.Add(pair) ? "OnTriggerEnter2D" : "OnTriggerStay2D");
            }
        }

        private static void Tell((Collider2D, Collider2D) pair, string message)
        {
            foreach (Component c in pair.Item1.gameObject.GetComponents<MonoBehaviour>()) if (pair.Item2) EngineLoop.Send(c, message, pair.Item2);
            foreach (Component c in pair.Item2.gameObject.GetComponents<MonoBehaviour>()) if (pair.Item1) EngineLoop.Send(c, message, pair.Item1);
        }

        internal static void Forget(Component c)
        {
            if (c is Collider2D col) touching.RemoveWhere(p => p.Item1 == (object)col || p.Item2 == (object)col);
        }

        internal static void Reset() { touching.Clear(); }
    }
}
