// Stand-in for Unity's Rigidbody: velocity and gravity flag as data; there is no simulation.
namespace UnityEngine
{
    public sealed class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public bool useGravity { get; set; } = true;
    }
}
