// Stand-in for Unity's Collider and its Box, Sphere, Capsule and Mesh shapes: shape data and world bounds.
// No physics runs; the host's part sends the trigger and collision messages.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger { get; set; }

        internal virtual Bounds LocalBounds() { return new Bounds(); }
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        internal override Bounds LocalBounds() { return new Bounds(center, size); }
    }

    public sealed class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        internal override Bounds LocalBounds() { return new Bounds(center, Vector3.one * (2f * radius)); }
    }

    public sealed class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        // Axis of the capsule: 0 = x, 1 = y, 2 = z.
        public int direction { get; set; } = 1;
        internal override Bounds LocalBounds()
        {
            Vector3 s = Vector3.one * (2f * radius);
            s[direction] = Mathf.Max(height, 2f * radius);
            return new Bounds(center, s);
        }
    }

    public sealed class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }
        internal override Bounds LocalBounds() { return sharedMesh != null ? sharedMesh.bounds : new Bounds(); }
    }
}
