// Stand-in for Unity's LayerMask: layer names. Only Unity's built-in layers are known; the project's
// own layers live in its settings, which are not in the repository, so their names give -1.
namespace UnityEngine
{
    public struct LayerMask
    {
        static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };

        public static int NameToLayer(string layerName)
        {
            for (int i = 0; i < builtIn.Length; i++) if (builtIn[i] != null && builtIn[i] == layerName) return i;
            return -1;
        }
    }
}
