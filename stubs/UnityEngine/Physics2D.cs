// Stand-in for Unity's 2D physics: bodies move by velocity each fixed step; a solid circle that
// overlaps a solid box is pushed out, its velocity reflected (no friction, no loss), and
// OnCollisionEnter2D goes to both objects; a circle entering a trigger sends OnTriggerEnter2D.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// This stub has no gravity or mass, so velocity changes only when a circle bounces off a box,
    /// unlike Unity, where a dynamic Rigidbody2D falls under a gravityScale of 1 by default.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool isKinematic;
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public abstract Bounds bounds { get; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public override Bounds bounds
        {
            get { Vector3 s = transform.lossyScale; return new Bounds(transform.position, new Vector3(size.x * Math.Abs(s.x), size.y * Math.Abs(s.y), 0)); }
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        public float worldRadius { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); } }
        public override Bounds bounds => new Bounds(transform.position, Vector3.one * (2 * worldRadius));
    }

    public struct ContactPoint2D { public Vector2 point, normal; }

    public class Collision2D
    {
        public Collider2D collider;
        public ContactPoint2D[] contacts;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point, normal;
        public float distance;
    }

    public static class Physics2D
    {
        static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        static bool Live(Collider2D c) => c.enabled && c.gameObject.activeInHierarchy;

        static List<Collider2D> Colliders() =>
            Lifecycle.AllObjects().SelectMany(g => g.components.OfType<Collider2D>()).Where(Live).ToList();

        internal static void Step(float dt)
        {
            var colliders = Colliders();
            var boxes = colliders.OfType<BoxCollider2D>().Where(b => !b.isTrigger).ToList();
            // Triggers that carry their own Rigidbody2D are left out here, and OnTriggerExit2D and
            // OnTriggerStay2D are never sent, unlike Unity, which reports both.
            var triggers = colliders.Where(c => c.isTrigger && c.GetComponent<Rigidbody2D>() == null).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            foreach (var body in colliders.Select(c => c.GetComponent<Rigidbody2D>()).Where(b => b != null && !b.isKinematic).Distinct().ToList())
            {
                var circles = body.GetComponents<CircleCollider2D>();
                // A body with no circle collider passes through everything, and circles meet only
                // boxes, whereas Unity resolves contacts between all 2D collider shapes.
                if (circles.Length == 0) { body.transform.position += (Vector3)(body.velocity * dt); continue; }
                float r = circles.Min(c => c.worldRadius);
                int steps = Math.Max(1, (int)Math.Ceiling(body.velocity.magnitude * dt / (r * 0.5f)));
                for (int i = 0; i < steps && !body.isKinematic; i++)
                {
                    body.transform.position += (Vector3)(body.velocity * (dt / steps));
                    foreach (var circle in circles.Where(c => Live(c) && !c.isTrigger))
                        foreach (var box in boxes)
                            if (Live(box) && Live(circle) && !body.isKinematic) Collide(body, circle, box);
                    foreach (var circle in circles.Where(Live))
                        foreach (var trig in triggers.Where(t => t.gameObject != body.gameObject && Live(t)))
                            if (Overlap(circle, trig, out _, out _))
                            {
                                now.Add((circle, trig));
                                if (touching.Add((circle, trig)))
                                {
                                    Send(trig.gameObject, "OnTriggerEnter2D", circle);
                                    Send(circle.gameObject, "OnTriggerEnter2D", trig);
                                }
                            }
                }
            }
            touching.IntersectWith(now);
        }

        static void Send(GameObject go, string message, object arg)
        {
            foreach (var mb in go.components.OfType<MonoBehaviour>().Where(m => m.enabled).ToList()) Lifecycle.Call(mb, message, arg);
        }

        static bool Overlap(CircleCollider2D circle, Collider2D other, out Vector2 normal, out float depth)
        {
            Vector2 c = circle.transform.position;
            float r = circle.worldRadius;
            normal = Vector2.zero; depth = 0;
            if (other is CircleCollider2D oc)
            {
                Vector2 d = c - (Vector2)oc.transform.position;
                depth = r + oc.worldRadius - d.magnitude;
                normal = d.normalized;
                return depth > 0;
            }
            Bounds b = other.bounds;
            Vector2 near = new Vector2(Mathf.Clamp(c.x, b.min.x, b.max.x), Mathf.Clamp(c.y, b.min.y, b.max.y));
            Vector2 diff = c - near;
            if (diff.magnitude > 1e-6f)
            {
                depth = r - diff.magnitude;
                normal = diff.normalized;
                return depth > 0;
            }
            // The centre is inside the box: leave by the nearest face.
            float[] d4 = { c.x - b.min.x, b.max.x - c.x, c.y - b.min.y, b.max.y - c.y };
            int k = Array.IndexOf(d4, d4.Min());
            normal = k == 0 ? new Vector2(-1, 0) : k == 1 ? new Vector2(1, 0) : k == 2 ? new Vector2(0, -1) : new Vector2(0, 1);
            depth = d4[k] + r;
            return true;
        }

        static void Collide(Rigidbody2D body, CircleCollider2D circle, BoxCollider2D box)
        {
            if (!Overlap(circle, box, out Vector2 n, out float depth)) return;
            // As Unity's default contact offset, the shapes are left 0.01 apart.
            body.transform.position += (Vector3)(n * (depth + 0.01f));
            if (Vector2.Dot(body.velocity, n) >= 0) return;
            // The bounce is a full mirror with no friction, unlike Unity, whose default material
            // has bounciness 0 and friction 0.4.
            body.velocity = Vector2.Reflect(body.velocity, n);
            Vector2 point = (Vector2)circle.transform.position - n * circle.worldRadius;
            var contact = new[] { new ContactPoint2D { point = point, normal = n } };
            Send(circle.gameObject, "OnCollisionEnter2D", new Collision2D { collider = box, contacts = contact });
            Send(box.gameObject, "OnCollisionEnter2D", new Collision2D { collider = circle, contacts = new[] { new ContactPoint2D { point = point, normal = -n } } });
        }

        /// <summary>The nearest hit along the ray among enabled colliders on the mask's layers.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            Vector2 d = direction.normalized;
            var best = new RaycastHit2D { distance = float.MaxValue };
            foreach (var c in Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0))
            {
                if (!Cast(c, origin, d, out float t, out Vector2 n) || t > distance || t >= best.distance) continue;
                best = new RaycastHit2D { collider = c, point = origin + d * t, normal = n, distance = t };
            }
            return best.collider == null ? new RaycastHit2D() : best;
        }

        static bool Cast(Collider2D c, Vector2 o, Vector2 d, out float t, out Vector2 n)
        {
            t = 0; n = -d;
            if (c is CircleCollider2D cc)
            {
                Vector2 m = o - (Vector2)cc.transform.position;
                float r = cc.worldRadius, b = Vector2.Dot(m, d), q = Vector2.Dot(m, m) - r * r;
                if (q <= 0) return true;
                float disc = b * b - q;
                if (b > 0 || disc < 0) return false;
                t = -b - (float)Math.Sqrt(disc);
                n = (o + d * t - (Vector2)cc.transform.position).normalized;
                return true;
            }
            Bounds bb = c.bounds;
            float tmin = 0, tmax = float.MaxValue;
            float[] oo = { o.x, o.y }, dd = { d.x, d.y }, lo = { bb.min.x, bb.min.y }, hi = { bb.max.x, bb.max.y };
            for (int i = 0; i < 2; i++)
            {
                if (Math.Abs(dd[i]) < 1e-8f) { if (oo[i] < lo[i] || oo[i] > hi[i]) return false; continue; }
                float t1 = (lo[i] - oo[i]) / dd[i], t2 = (hi[i] - oo[i]) / dd[i];
                Vector2 face = i == 0 ? new Vector2(-Math.Sign(dd[i]), 0) : new Vector2(0, -Math.Sign(dd[i]));
                if (t1 > t2) (t1, t2) = (t2, t1);
                if (t1 > tmin) { tmin = t1; n = face; }
                tmax = Math.Min(tmax, t2);
                if (tmin > tmax) return false;
            }
            t = tmin;
            return true;
        }
    }
}
