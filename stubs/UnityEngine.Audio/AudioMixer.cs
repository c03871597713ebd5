// Stand-in for Unity's AudioMixer: only the type, so `using UnityEngine.Audio;` resolves.
namespace UnityEngine.Audio
{
    public class AudioMixer : Object { }
}
