// Stand-in for Unity's AudioClip: a named sound asset; no audio data.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
    }
}
