// Stand-in for Unity's ParticleSystem: emission rate and play state as data; no particles are made.
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        bool m_Playing = true, m_Paused;

        public float emissionRate { get; set; } = 10f;
        public bool isPlaying { get { return m_Playing; } }
        public bool isPaused { get { return m_Paused; } }
        public bool isStopped { get { return !m_Playing && !m_Paused; } }

        public void Play() { m_Playing = true; m_Paused = false; }
        public void Stop() { m_Playing = false; m_Paused = false; }
        public void Pause() { if (m_Playing) { m_Playing = false; m_Paused = true; } }
    }
}
