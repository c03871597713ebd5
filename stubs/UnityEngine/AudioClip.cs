// Stand-in for Unity's AudioClip: a named sound asset; no audio data.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length { get; set; }
        public AudioClip() { name = ""; }
    }
}
