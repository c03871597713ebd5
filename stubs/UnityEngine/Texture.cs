// Stand-in for Unity's Texture, Texture2D and Cubemap: sizes only; LoadImage reads a PNG header, no pixels.
namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { name = ""; this.width = width; this.height = height; }

        // Takes the size from a PNG header; other data is refused and leaves the texture as it was.
        public bool LoadImage(byte[] data)
        {
            byte[] sig = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
            if (data == null || data.Length < 24) return false;
            for (int i = 0; i < 8; i++) if (data[i] != sig[i]) return false;
            int w = BE32(data, 16), h = BE32(data, 20);
            if (w <= 0 || h <= 0) return false;
            width = w; height = h;
            return true;
        }

        static int BE32(byte[] d, int i) { return d[i] << 24 | d[i + 1] << 16 | d[i + 2] << 8 | d[i + 3]; }
    }

    public sealed class Cubemap : Texture
    {
    }
}
