// Stand-in for Unity's 2D physics: box and circle colliders as axis-aligned boxes, and raycasts against the
// solid (non-trigger) ones. Trigger messages are sent by the player loop in Engine.cs.
using System.Linq;

namespace UnityEngine
{
    public struct Bounds
    {
        public Vector3 center, extents;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }
        public Vector3 min { get { return center - extents; } }
        public Vector3 max { get { return center + extents; } }
        public Vector3 size { get { return extents * 2; } }
        /// <summary>
        /// Leaves z unchanged, unlike Unity, which grows all three extents by half the amount.
        /// </summary>
        public void Expand(float amount) { extents = extents + new Vector3(amount, amount, 0) * 0.5f; }

        public bool Intersects(Bounds b)
        {
            // Checks only x and y; Unity's Intersects also compares z.
            return min.x <= b.max.x && max.x >= b.min.x && min.y <= b.max.y && max.y >= b.min.y;
        }
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        internal abstract Vector2 Size { get; }

        public Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                Vector2 size = Size;
                // Ignores the transform's rotation, unlike Unity, where the bounds of a rotated
                // box enclose the turned shape.
                return new Bounds(transform.position + Vector3.Scale(offset, s), new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y)));
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override Vector2 Size { get { return size; } }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override Vector2 Size { get { return new Vector2(radius * 2, radius * 2); } }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float distance;
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public static class Physics2D
    {
        /// <summary>The nearest solid collider on the mask's layers along the ray; distance 0 when the ray starts inside one.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            RaycastHit2D best = default;
            var solids = GameObject.all.Where(g => g.activeInHierarchy && (layerMask & (1 << g.layer)) != 0)
                .SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled && !c.isTrigger);
            foreach (var c in solids)
            {
                Bounds b = c.bounds;
                float near = 0, far = distance;
                if (!Slab(origin.x, direction.x, b.min.x, b.max.x, ref near, ref far)) continue;
                if (!Slab(origin.y, direction.y, b.min.y, b.max.y, ref near, ref far)) continue;
                if (best.collider == null || near < best.distance) best = new RaycastHit2D { collider = c, distance = near };
            }
            return best;
        }

        static bool Slab(float o, float d, float min, float max, ref float near, ref float far)
        {
            if (d == 0) return o >= min && o <= max;
            float t1 = (min - o) / d, t2 = (max - o) / d;
            near = Mathf.Max(near, Mathf.Min(t1, t2));
            far = Mathf.Min(far, Mathf.Max(t1, t2));
            return near <= far;
        }
    }
}
