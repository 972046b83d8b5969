// Stand-in for Unity's 2D physics (Physics2D casts, RaycastHit2D, LayerMask, Collider2D, CircleCollider2D,
// Rigidbody2D), written for this project. Plain stand-in, not Unity's code: a cast is an overlap test of the
// cast shape swept along direction * distance against the active, enabled colliders on the mask's layers;
// bodies move by velocity, gravity and added forces each frame. There are no collision responses.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct LayerMask
    {
        int mask;
        public static implicit operator int(LayerMask m) => m.mask;
        public static implicit operator LayerMask(int i) => new LayerMask { mask = i };
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public float distance { get; internal set; }
    }

    public abstract class Collider2D : Behaviour
    {
        internal Vector2 WorldCenter => transform.TransformPoint(Vector3.zero);
        internal bool Live => isActiveAndEnabled && !pendingDestroy;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); } }
    }

    /// <summary>A dynamic body of mass 1, without drag or spin.</summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f;
        internal Vector2 pendingForce;

        /// <summary>Applied over the next physics step (velocity += force * fixed time step).</summary>
        public void AddForce(Vector2 force)
        {
            pendingForce += force;
        }
    }

    public static class Physics2D
    {
        const float FixedDeltaTime = 0.02f;
        static readonly Vector2 gravity = new Vector2(0, -9.81f);

        /// <summary>Moves every body on an active object: forces, gravity, then position.</summary>
        internal static void Simulate(float dt)
        {
            if (dt <= 0) return;
            List<Component> all = Engine.allComponents;
            for (int k = 0; k < all.Count; k++)
            {
                if (!(all[k] is Rigidbody2D rb) || rb.destroyed || !rb.gameObject.activeInHierarchy) continue;
                rb.velocity += rb.pendingForce * FixedDeltaTime + gravity * (rb.gravityScale * dt);
                rb.pendingForce = Vector2.zero;
                Vector3 p = rb.transform.position;
                rb.transform.position = new Vector3(p.x + rb.velocity.x * dt, p.y + rb.velocity.y * dt, p.z);
            }
        }

        // ---- casts ----
        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = -5)
            => Cast(new Shape(radius), origin, direction, distance, layerMask).FirstOrDefault();
        public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = -5)
            => Cast(new Shape(radius), origin, direction, distance, layerMask).ToArray();
        public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = -5)
            => Cast(new Shape(size, angle), origin, direction, distance, layerMask).FirstOrDefault();

        /// <summary>The cast's shape: a circle, or a box rotated by angle degrees.</summary>
        readonly struct Shape
        {
            public readonly bool box; public readonly float radius; public readonly Vector2 half; public readonly float angle;
            public Shape(float r) { box = false; radius = r; half = default; angle = 0; }
            public Shape(Vector2 size, float deg) { box = true; radius = 0; half = new Vector2(Math.Abs(size.x) / 2, Math.Abs(size.y) / 2); angle = deg; }
        }

        /// <summary>Hits sorted by the distance along the sweep at which each collider is first touched.</summary>
        static List<RaycastHit2D> Cast(Shape shape, Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            Vector2 dir = direction.normalized;
            if (float.IsInfinity(distance) || float.IsNaN(distance)) distance = 1000f;
            if (dir == Vector2.zero) distance = 0;
            float size = shape.box ? Math.Min(shape.half.x, shape.half.y) * 2 : shape.radius * 2;
            // Unlike Unity, which finds the exact point of first contact, this stub tests the
            // sweep at evenly spaced points, at most 201 of them, and caps an infinite or NaN
            // distance at 1000. A reported distance is therefore the first sampled point that
            // overlaps, and a thin collider lying between two samples can be missed.
            int steps = distance <= 0 ? 0 : (int)Math.Min(200, Math.Ceiling(distance / Math.Max(0.05f, size * 0.5f)));
            var hits = new List<(RaycastHit2D hit, int order)>();
            int order = 0;
            List<Component> all = Engine.allComponents;
            for (int k = 0; k < all.Count; k++)
            {
                if (!(all[k] is Collider2D col) || col.destroyed || !col.Live) continue;
                if ((layerMask & (1 << col.gameObject.layer)) == 0) continue;
                for (int i = 0; i <= steps; i++)
                {
                    float along = steps == 0 ? 0 : distance * i / steps;
                    Vector2 at = origin + dir * along;
                    if (!Overlaps(shape, at, col)) continue;
                    hits.Add((new RaycastHit2D { collider = col, distance = along }, order++));
                    break;
                }
            }
            return hits.OrderBy(h => h.hit.distance).ThenBy(h => h.order).Select(h => h.hit).ToList();
        }

        static bool Overlaps(Shape shape, Vector2 at, Collider2D col)
        {
            if (col is CircleCollider2D cc)
            {
                Vector2 c = cc.WorldCenter;
                float r = cc.WorldRadius;
                return shape.box ? BoxCircle(at, shape.half, shape.angle, c, r) : (c - at).sqrMagnitude <= (r + shape.radius) * (r + shape.radius);
            }
            // Only circle colliders are tested here, so in this stub any other Collider2D is never
            // hit, whereas Unity tests every collider shape.
            return false;
        }

        static Vector2 Rotate(Vector2 v, float deg)
        {
            double r = deg * Math.PI / 180.0, cs = Math.Cos(r), sn = Math.Sin(r);
            return new Vector2((float)(v.x * cs - v.y * sn), (float)(v.x * sn + v.y * cs));
        }

        static bool BoxCircle(Vector2 boxC, Vector2 half, float boxDeg, Vector2 circleC, float r)
        {
            Vector2 local = Rotate(circleC - boxC, -boxDeg);
            float dx = Math.Max(Math.Abs(local.x) - half.x, 0), dy = Math.Max(Math.Abs(local.y) - half.y, 0);
            return dx * dx + dy * dy <= r * r;
        }
    }
}
