// Stand-in for Unity's LayerMask: layer names and masks. Unity's built-in layers are named; the
// project's own layers (from its settings, not in the repository) are named by the host with DefineLayer.
namespace UnityEngine
{
    public struct LayerMask
    {
        static readonly string[] names = new string[32];
        static LayerMask() { ResetGlobals(); }

        public int value;
        public static implicit operator int(LayerMask m) { return m.value; }
        public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }

        public static int NameToLayer(string layerName)
        {
            for (int i = 0; i < 32; i++) if (names[i] != null && names[i] == layerName) return i;
            return -1;
        }
        public static string LayerToName(int layer) { return layer >= 0 && layer < 32 ? names[layer] ?? "" : ""; }
        public static int GetMask(params string[] layerNames)
        {
            int m = 0;
            foreach (string n in layerNames) { int l = NameToLayer(n); if (l >= 0) m |= 1 << l; }
            return m;
        }

        // Not a Unity API: the host's part names a project layer (Unity's Tags and Layers settings).
        public static void DefineLayer(int layer, string layerName) { names[layer] = layerName; }

        internal static void ResetGlobals()
        {
            for (int i = 0; i < 32; i++) names[i] = null;
            names[0] = "Default"; names[1] = "TransparentFX"; names[2] = "Ignore Raycast"; names[4] = "Water"; names[5] = "UI";
        }
    }
}
