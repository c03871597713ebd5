// Stand-in for Unity's LightmapSettings and LightmapData: the scene's baked lightmap textures.
namespace UnityEngine
{
    public sealed class LightmapData
    {
        public Texture2D lightmapColor { get; set; }
    }

    public static class LightmapSettings
    {
        public static LightmapData[] lightmaps { get; set; } = new LightmapData[0];

        // For EngineHost.Reset and scene loads: no lightmaps.
        internal static void ResetGlobals() { lightmaps = new LightmapData[0]; }
    }
}
