// Stand-in for the engine's 2D and 3D physics (UnityEngine): colliders, rigidbodies and shape queries, no simulation.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // 3D colliders: axis-aligned boxes from the transform's position and lossy scale (rotation is ignored).
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;

        public Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                Vector3 abs = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
                return new Bounds(transform.position + Vector3.Scale(LocalCenter, s), Vector3.Scale(LocalSize, abs));
            }
        }

        internal virtual Vector3 LocalCenter => Vector3.zero;
        internal virtual Vector3 LocalSize => Vector3.one;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;
        internal override Vector3 LocalCenter => center;
        internal override Vector3 LocalSize => size;
    }

    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        internal override Vector3 LocalCenter => center;
        /// <summary>
        /// The sphere's box is scaled per axis by the bounds getter, so a non-uniform scale gives a
        /// flattened box, unlike Unity, which scales the radius by the largest axis of the lossy
        /// scale.
        /// </summary>
        internal override Vector3 LocalSize => Vector3.one * (radius * 2f);
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        public float height = 2f;
        public int direction = 1;  // 0 = X, 1 = Y, 2 = Z

        internal override Vector3 LocalCenter => center;

        internal override Vector3 LocalSize
        {
            get
            {
                float d = radius * 2f, h = Math.Max(height, d);
                return new Vector3(direction == 0 ? h : d, direction == 1 ? h : d, direction == 2 ? h : d);
            }
        }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
    }

    public static class Physics
    {
        public static bool CheckBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask = -1)
        {
            // The orientation and the layerMask are ignored, so every enabled collider on an
            // active object is tested against an unrotated box, unlike Unity, which rotates the
            // box and filters by layer.
            var box = new Bounds(center, halfExtents * 2f);
            foreach (Collider c in Object.FindObjectsByType<Collider>(FindObjectsSortMode.None))
                if (c.enabled && c.gameObject.activeInHierarchy && c.bounds.Intersects(box))
                    return true;
            return false;
        }
    }

    // 2D colliders live in the XY plane; shapes follow the transform's position and lossy scale (rotation is ignored).
    public class Collider2D : Behaviour
    {
        public Vector2 offset = Vector2.zero;

        public Bounds bounds
        {
            get
            {
                Vector3 p = transform.position;
                Vector2 c = Center, h = HalfSize;
                return new Bounds(new Vector3(c.x, c.y, p.z), new Vector3(h.x * 2f, h.y * 2f, 0f));
            }
        }

        public bool OverlapPoint(Vector2 point) => Contains(point);

        internal Vector2 WorldScale => transform.lossyScale;
        internal Vector2 Center => (Vector2)transform.position + new Vector2(offset.x * WorldScale.x, offset.y * WorldScale.y);
        internal virtual Vector2 HalfSize => Vector2.zero;
        internal virtual bool Contains(Vector2 p) => false;
        // Distance along the unit direction d at which the ray from o first touches the shape (0 if o is inside), or -1.
        internal virtual float RayDistance(Vector2 o, Vector2 d) => -1f;
        internal virtual bool OverlapsBox(Vector2 min, Vector2 max) => false;

        internal bool Live => enabled && gameObject.activeInHierarchy;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal override Vector2 HalfSize => new Vector2(Math.Abs(size.x * WorldScale.x) / 2f, Math.Abs(size.y * WorldScale.y) / 2f);
        internal override bool Contains(Vector2 p) => Shapes.InBox(p, Center - HalfSize, Center + HalfSize);
        internal override float RayDistance(Vector2 o, Vector2 d) => Shapes.RayBox(o, d, Center - HalfSize, Center + HalfSize);
        internal override bool OverlapsBox(Vector2 min, Vector2 max) => Shapes.BoxBox(min, max, Center - HalfSize, Center + HalfSize);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal float WorldRadius => radius * Math.Max(Math.Abs(WorldScale.x), Math.Abs(WorldScale.y));
        internal override Vector2 HalfSize => new Vector2(WorldRadius, WorldRadius);
        internal override bool Contains(Vector2 p) => (p - Center).sqrMagnitude <= WorldRadius * WorldRadius;
        internal override float RayDistance(Vector2 o, Vector2 d) => Shapes.RayCircle(o, d, Center, WorldRadius);
        internal override bool OverlapsBox(Vector2 min, Vector2 max) => Shapes.BoxCircle(min, max, Center, WorldRadius);
    }

    // The capsule runs along its longer side: a rectangle with a half circle at each end.
    public class CapsuleCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(0.5f, 1f);

        internal override Vector2 HalfSize => new Vector2(Math.Abs(size.x * WorldScale.x) / 2f, Math.Abs(size.y * WorldScale.y) / 2f);

        // The two end circles' centres and radius.
        void Parts(out Vector2 a, out Vector2 b, out float r)
        {
            Vector2 h = HalfSize, c = Center;
            if (h.y >= h.x)
            {
                r = h.x;
                a = c + new Vector2(0f, h.y - r);
                b = c - new Vector2(0f, h.y - r);
            }
            else
            {
                r = h.y;
                a = c + new Vector2(h.x - r, 0f);
                b = c - new Vector2(h.x - r, 0f);
            }
        }

        internal override bool Contains(Vector2 p)
        {
            Parts(out Vector2 a, out Vector2 b, out float r);
            return (p - a).sqrMagnitude <= r * r || (p - b).sqrMagnitude <= r * r || Shapes.InBox(p, Min(a, b, r), Max(a, b, r));
        }

        internal override float RayDistance(Vector2 o, Vector2 d)
        {
            Parts(out Vector2 a, out Vector2 b, out float r);
            return Shapes.Nearest(Shapes.Nearest(Shapes.RayCircle(o, d, a, r), Shapes.RayCircle(o, d, b, r)), Shapes.RayBox(o, d, Min(a, b, r), Max(a, b, r)));
        }

        internal override bool OverlapsBox(Vector2 min, Vector2 max)
        {
            Parts(out Vector2 a, out Vector2 b, out float r);
            return Shapes.BoxCircle(min, max, a, r) || Shapes.BoxCircle(min, max, b, r) || Shapes.BoxBox(min, max, Min(a, b, r), Max(a, b, r));
        }

        // The rectangle between the end circles' centres, as wide as the capsule.
        Vector2 Min(Vector2 a, Vector2 b, float r) => a.x == b.x ? new Vector2(a.x - r, b.y) : new Vector2(b.x, a.y - r);
        Vector2 Max(Vector2 a, Vector2 b, float r) => a.x == b.x ? new Vector2(a.x + r, a.y) : new Vector2(a.x, a.y + r);
    }

    static class Shapes
    {
        public static bool InBox(Vector2 p, Vector2 min, Vector2 max) => p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y;

        public static bool BoxBox(Vector2 aMin, Vector2 aMax, Vector2 bMin, Vector2 bMax) =>
            aMin.x <= bMax.x && aMax.x >= bMin.x && aMin.y <= bMax.y && aMax.y >= bMin.y;

        public static bool BoxCircle(Vector2 min, Vector2 max, Vector2 c, float r)
        {
            var closest = new Vector2(Mathf.Clamp(c.x, min.x, max.x), Mathf.Clamp(c.y, min.y, max.y));
            return (closest - c).sqrMagnitude <= r * r;
        }

        public static float Nearest(float a, float b) => a < 0f ? b : b < 0f ? a : Math.Min(a, b);

        public static float RayBox(Vector2 o, Vector2 d, Vector2 min, Vector2 max)
        {
            float tMin = 0f, tMax = float.PositiveInfinity;
            for (int i = 0; i < 2; i++)
            {
                float oi = i == 0 ? o.x : o.y, di = i == 0 ? d.x : d.y;
                float lo = i == 0 ? min.x : min.y, hi = i == 0 ? max.x : max.y;
                if (Math.Abs(di) < 1e-12f)
                {
                    if (oi < lo || oi > hi) return -1f;
                    continue;
                }
                float t1 = (lo - oi) / di, t2 = (hi - oi) / di;
                if (t1 > t2) (t1, t2) = (t2, t1);
                tMin = Math.Max(tMin, t1);
                tMax = Math.Min(tMax, t2);
                if (tMin > tMax) return -1f;
            }
            return tMin;
        }

        public static float RayCircle(Vector2 o, Vector2 d, Vector2 c, float r)
        {
            Vector2 m = o - c;
            float cc = m.sqrMagnitude - r * r;
            if (cc <= 0f) return 0f;
            float b = m.x * d.x + m.y * d.y;
            float disc = b * b - cc;
            if (b > 0f || disc < 0f) return -1f;
            return -b - (float)Math.Sqrt(disc);
        }
    }

    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    public class Rigidbody2D : Component
    {
        public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; set; }
        public Vector2 point { get; set; }
        public float distance { get; set; }
        public Transform transform => collider != null ? collider.transform : null;

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        static IEnumerable<Collider2D> Live()
        {
            foreach (Collider2D c in Object.FindObjectsByType<Collider2D>(FindObjectsSortMode.None))
                if (c.Live)
                    yield return c;
        }

        // Hits sorted by distance along the ray, ties (e.g. a zero direction, which tests the origin point) by z, front first.
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = -1)
        {
            var hits = new List<RaycastHit2D>();
            bool point = direction.sqrMagnitude < 1e-12f;
            Vector2 d = direction.normalized;
            // The layerMask is not applied, so colliders on every layer are tested, unlike Unity,
            // which skips layers outside the mask.
            foreach (Collider2D c in Live())
            {
                float t = point ? (c.Contains(origin) ? 0f : -1f) : c.RayDistance(origin, d);
                if (t >= 0f && t <= distance)
                    hits.Add(new RaycastHit2D { collider = c, point = origin + d * t, distance = t });
            }
            hits.Sort((a, b) => a.distance != b.distance ? a.distance.CompareTo(b.distance) : a.transform.position.z.CompareTo(b.transform.position.z));
            return hits.ToArray();
        }

        // The box is swept from origin along direction by distance (the swept area is taken as one axis-aligned box; angle is ignored).
        public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = -1)
        {
            Vector2 h = new Vector2(Math.Abs(size.x), Math.Abs(size.y)) / 2f;
            Vector2 d = direction.normalized;
            // An infinite distance is cut to a fixed reach of 1e6 units, so colliders farther
            // along the cast than that are missed.
            float reach = float.IsInfinity(distance) ? 1e6f : Math.Max(distance, 0f);
            Vector2 end = origin + d * reach;
            Vector2 min = new Vector2(Math.Min(origin.x, end.x), Math.Min(origin.y, end.y)) - h;
            Vector2 max = new Vector2(Math.Max(origin.x, end.x), Math.Max(origin.y, end.y)) + h;
            var best = new RaycastHit2D();
            float bestDist = float.PositiveInfinity;
            foreach (Collider2D c in Live())
            {
                if (!c.OverlapsBox(min, max))
                    continue;
                Vector2 cc = c.Center;
                // The distance is estimated as the projection of the collider centre onto the
                // direction, minus both half sizes projected onto it, then clamped to 0..reach,
                // and the hit point lies on the cast line; Unity instead reports the exact first
                // contact and a point on the collider's surface.
                float t = Math.Max(0f, (cc.x - origin.x) * d.x + (cc.y - origin.y) * d.y - (Math.Abs(d.x) * (h.x + c.HalfSize.x) + Math.Abs(d.y) * (h.y + c.HalfSize.y)));
                t = Math.Min(t, reach);
                if (t < bestDist)
                {
                    bestDist = t;
                    best = new RaycastHit2D { collider = c, point = origin + d * t, distance = t };
                }
            }
            return best;
        }
    }
}
