// Stand-in for Unity's ParticleSystem: emission rate and play state as data; no particles are made.
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        bool m_Playing = true, m_Paused;

        public float emissionRate { get; set; } = 10f;
        public bool isPlaying { get { return m_Playing; } }

        public void Play() { m_Playing = true; m_Paused = false; }
        public void Stop() { m_Playing = false; m_Paused = false; }
    }
}
