// Stand-in for Unity's ParticleSystem: emission rate as data; no particles are made.
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        public float emissionRate { get; set; } = 10f;
    }
}
