// Stand-in for Unity's Collider and its Capsule and Mesh shapes: shape data only.
// No physics runs; the host's part sends the trigger and collision messages.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger { get; set; }
    }

    public sealed class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        // Axis of the capsule: 0 = x, 1 = y, 2 = z.
        public int direction { get; set; } = 1;
    }

    public sealed class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }
    }
}
