// Stand-in for the Bloom camera image effect that GameLogic switches by post-effect quality: a plain component
// (global namespace) that keeps enabled and enableFlare; nothing is rendered.
using UnityEngine;

public class Bloom : MonoBehaviour
{
    public bool enableFlare;
}
