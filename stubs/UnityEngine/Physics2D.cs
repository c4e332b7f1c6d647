// Stand-in for the Unity engine: Physics2D queries, geometric tests against enabled BoxCollider2D of active objects (no simulation).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Physics2D
    {
        const int DefaultRaycastLayers = ~(1 << 2);

        struct Box { public BoxCollider2D col; public float minX, minY, maxX, maxY; }

        // Box = transform.position + offset, size scaled by |localScale|.
        static IEnumerable<Box> Boxes(int layerMask)
        {
            foreach (var go in Engine.SceneObjects())
            {
                if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
                foreach (var c in go.components)
                {
                    var b = c as BoxCollider2D;
                    if (b == null || b.destroyed || !b.enabled) continue;
                    var p = go.transform.position;
                    var s = go.transform.localScale;
                    // Boxes stay axis-aligned: the transform's rotation is ignored, and the offset
                    // is scaled by |localScale| so a mirrored object keeps its offset, whereas
                    // Unity rotates and mirrors the collider with its transform.
                    float cx = p.x + b.offset.x * Math.Abs(s.x), cy = p.y + b.offset.y * Math.Abs(s.y);
                    float hw = b.size.x * Math.Abs(s.x) / 2, hh = b.size.y * Math.Abs(s.y) / 2;
                    yield return new Box { col = b, minX = cx - hw, maxX = cx + hw, minY = cy - hh, maxY = cy + hh };
                }
            }
        }

        static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
        {
            return Boxes(layerMask).Where(b =>
            {
                float dx = point.x - Mathf.Clamp(point.x, b.minX, b.maxX), dy = point.y - Mathf.Clamp(point.y, b.minY, b.maxY);
                return dx * dx + dy * dy <= radius * radius;
            }).Select(b => (Collider2D)b.col).ToArray();
        }
        public static int OverlapCircleNonAlloc(Vector2 point, float radius, Collider2D[] results, int layerMask = DefaultRaycastLayers)
        {
            var all = OverlapCircleAll(point, radius, layerMask);
            int n = Math.Min(all.Length, results.Length);
            Array.Copy(all, results, n);
            return n;
        }

        static RaycastHit2D[] LinecastAll(Vector2 start, Vector2 end, int layerMask = DefaultRaycastLayers)
        {
            var hits = new List<RaycastHit2D>();
            var d = end - start;
            foreach (var b in Boxes(layerMask))
            {
                // slab test on the segment start + t*d, t in [0,1]
                float t0 = 0f, t1 = 1f;
                if (!Slab(start.x, d.x, b.minX, b.maxX, ref t0, ref t1)) continue;
                if (!Slab(start.y, d.y, b.minY, b.maxY, ref t0, ref t1)) continue;
                hits.Add(new RaycastHit2D { collider = b.col, fraction = t0 });
            }
            return hits.OrderBy(h => h.fraction).ToArray();
        }

        static bool Slab(float s, float d, float min, float max, ref float t0, ref float t1)
        {
            if (Math.Abs(d) < 1e-9f) return s >= min && s <= max;
            float a = (min - s) / d, b = (max - s) / d;
            if (a > b) { var tmp = a; a = b; b = tmp; }
            if (a > t0) t0 = a;
            if (b < t1) t1 = b;
            return t0 <= t1;
        }

        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask = DefaultRaycastLayers)
        {
            var all = LinecastAll(start, end, layerMask);
            return all.Length > 0 ? all[0] : new RaycastHit2D();
        }
        public static int LinecastNonAlloc(Vector2 start, Vector2 end, RaycastHit2D[] results, int layerMask = DefaultRaycastLayers)
        {
            var all = LinecastAll(start, end, layerMask);
            int n = Math.Min(all.Length, results.Length);
            Array.Copy(all, results, n);
            return n;
        }
    }
}
