// Stand-in for Unity's 2D physics (Physics2D casts, RaycastHit2D, LayerMask, Collider2D, CircleCollider2D,
// BoxCollider2D, Rigidbody2D), written for this project. Plain stand-in, not Unity's code: a cast is an overlap
// test of the cast shape swept along direction * distance against the active, enabled colliders on the mask's
// layers; bodies move by velocity, gravity and added forces each frame. There are no collision responses.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct LayerMask
    {
        int mask;
        public int value { get => mask; set => mask = value; }
        public static implicit operator int(LayerMask m) => m.mask;
        public static implicit operator LayerMask(int i) => new LayerMask { mask = i };

        static readonly string[] names = new string[32];
        static LayerMask() { names[0] = "Default"; names[1] = "TransparentFX"; names[2] = "Ignore Raycast"; names[4] = "Water"; names[5] = "UI"; }
        /// <summary>Stand-in only (not Unity's API): names a layer, as the project's settings would.</summary>
        public static void SetLayerName(int layer, string name) => names[layer] = name;
        public static string LayerToName(int layer) => layer >= 0 && layer < 32 ? names[layer] ?? "" : "";
        public static int NameToLayer(string layerName) => Array.IndexOf(names, layerName);
        public static int GetMask(params string[] layerNames)
        {
            int m = 0;
            foreach (string n in layerNames) { int l = NameToLayer(n); if (l >= 0) m |= 1 << l; }
            return m;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public Vector2 normal { get; internal set; }
        public Vector2 centroid { get; internal set; }
        public float distance { get; internal set; }
        public float fraction { get; internal set; }
        public Transform transform => collider != null ? collider.transform : null;
        public Rigidbody2D rigidbody => collider != null ? collider.attachedRigidbody : null;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public abstract class Collider2D : Behaviour
    {
        public Vector2 offset;
        public bool isTrigger;
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
        internal Vector2 WorldCenter => transform.TransformPoint(offset);
        internal bool Live => isActiveAndEnabled && !pendingDestroy;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); } }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal Vector2 WorldSize { get { Vector3 s = transform.lossyScale; return new Vector2(size.x * Math.Abs(s.x), size.y * Math.Abs(s.y)); } }
    }

    public enum ForceMode2D { Force = 0, Impulse = 1 }
    public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f;
        public float mass = 1f;
        public float drag;
        public float angularVelocity;
        public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;
        public bool simulated = true;
        public bool isKinematic { get => bodyType == RigidbodyType2D.Kinematic; set => bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
        internal Vector2 pendingForce;

        /// <summary>Force: applied over the next physics step (velocity += force * fixedDeltaTime / mass); Impulse: at once.</summary>
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (bodyType != RigidbodyType2D.Dynamic) return;
            if (mode == ForceMode2D.Impulse) velocity += force / mass;
            else pendingForce += force;
        }
        public Vector2 position { get => transform.position; set => transform.position = new Vector3(value.x, value.y, transform.position.z); }
        public void MovePosition(Vector2 p) => position = p;
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);

        /// <summary>Moves every simulated body on an active object: forces, gravity, drag, then position.</summary>
        internal static void Simulate(float dt)
        {
            if (dt <= 0) return;
            List<Component> all = Engine.allComponents;
            for (int k = 0; k < all.Count; k++)
            {
                if (!(all[k] is Rigidbody2D rb) || rb.destroyed || !rb.simulated || !rb.gameObject.activeInHierarchy) continue;
                if (rb.bodyType == RigidbodyType2D.Static) { rb.velocity = Vector2.zero; rb.pendingForce = Vector2.zero; continue; }
                if (rb.bodyType == RigidbodyType2D.Dynamic)
                {
                    rb.velocity += rb.pendingForce * (Time.fixedDeltaTime / rb.mass) + gravity * (rb.gravityScale * dt);
                    if (rb.drag > 0) rb.velocity *= 1f / (1f + rb.drag * dt);
                }
                rb.pendingForce = Vector2.zero;
                Vector3 p = rb.transform.position;
                rb.transform.position = new Vector3(p.x + rb.velocity.x * dt, p.y + rb.velocity.y * dt, p.z);
                if (rb.angularVelocity != 0) rb.transform.Rotate(new Vector3(0, 0, rb.angularVelocity * dt), Space.World);
            }
        }

        // ---- casts ----
        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = -5)
            => Cast(new Shape(radius), origin, direction, distance, layerMask).FirstOrDefault();
        public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = -5)
            => Cast(new Shape(radius), origin, direction, distance, layerMask).ToArray();
        public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = -5)
            => Cast(new Shape(size, angle), origin, direction, distance, layerMask).FirstOrDefault();
        public static RaycastHit2D[] BoxCastAll(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = -5)
            => Cast(new Shape(size, angle), origin, direction, distance, layerMask).ToArray();
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = -5)
            => CircleCast(point, radius, Vector2.zero, 0, layerMask).collider;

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
                    Vector2 centre = col.WorldCenter;
                    hits.Add((new RaycastHit2D
                    {
                        collider = col, distance = along, fraction = distance > 0 ? along / distance : 0,
                        centroid = at, point = centre, normal = (at - centre).normalized,
                    }, order++));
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
            if (col is BoxCollider2D bc)
            {
                Vector2 c = bc.WorldCenter, half = bc.WorldSize / 2;
                float ang = bc.transform.eulerAngles.z;
                return shape.box ? BoxBox(at, shape.half, shape.angle, c, half, ang) : BoxCircle(c, half, ang, at, shape.radius);
            }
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

        /// <summary>Separating axis test of two rotated boxes.</summary>
        static bool BoxBox(Vector2 ca, Vector2 ha, float da, Vector2 cb, Vector2 hb, float db)
        {
            Vector2[] axes = { Rotate(Vector2.right, da), Rotate(Vector2.up, da), Rotate(Vector2.right, db), Rotate(Vector2.up, db) };
            Vector2 d = cb - ca;
            foreach (Vector2 ax in axes)
            {
                float ra = ha.x * Math.Abs(Vector2.Dot(Rotate(Vector2.right, da), ax)) + ha.y * Math.Abs(Vector2.Dot(Rotate(Vector2.up, da), ax));
                float rb = hb.x * Math.Abs(Vector2.Dot(Rotate(Vector2.right, db), ax)) + hb.y * Math.Abs(Vector2.Dot(Rotate(Vector2.up, db), ax));
                if (Math.Abs(Vector2.Dot(d, ax)) > ra + rb) return false;
            }
            return true;
        }
    }
}
