// Stand-in for Unity's Texture, Texture2D and Cubemap: sizes only; LoadImage reads a PNG or JPEG header, no pixels.
using System;

namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { name = ""; this.width = width; this.height = height; }

        // Takes the size from a PNG or JPEG header; other data is refused and leaves the texture as it was.
        public bool LoadImage(byte[] data)
        {
            int w, h;
            if (data == null || !(PngSize(data, out w, out h) || JpegSize(data, out w, out h))) return false;
            width = w; height = h;
            return true;
        }

        static int BE16(byte[] d, int i) { return d[i] << 8 | d[i + 1]; }
        static bool PngSize(byte[] d, out int w, out int h)
        {
            w = h = 0;
            byte[] sig = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
            if (d.Length < 24) return false;
            for (int i = 0; i < 8; i++) if (d[i] != sig[i]) return false;
            w = BE16(d, 16) << 16 | BE16(d, 18);
            h = BE16(d, 20) << 16 | BE16(d, 22);
            return w > 0 && h > 0;
        }
        // Walks the JPEG segments to the first start-of-frame marker (SOF0..SOF15 except DHT, JPG, DAC).
        static bool JpegSize(byte[] d, out int w, out int h)
        {
            w = h = 0;
            if (d.Length < 4 || d[0] != 0xFF || d[1] != 0xD8) return false;
            int i = 2;
            while (i + 9 < d.Length)
            {
                if (d[i] != 0xFF) return false;
                byte m = d[i + 1];
                if (m == 0xFF) { i++; continue; }
                if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC)
                {
                    h = BE16(d, i + 5); w = BE16(d, i + 7);
                    return w > 0 && h > 0;
                }
                if (m == 0xD9 || m == 0xDA) return false;
                i += 2 + BE16(d, i + 2);
            }
            return false;
        }
    }

    public sealed class Cubemap : Texture
    {
    }
}
