// Stand-in for Unity's Resources: TextAssets from files under Resources/ beside the program, prefabs
// the host registered (EngineHost.RegisterPrefab), and for art that has no file (textures, sprites) a
// blank placeholder named after its path.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static partial class Resources
    {
        internal static readonly Dictionary<string, GameObject> Prefabs = new Dictionary<string, GameObject>();
        internal static readonly Dictionary<string, TextAsset> Texts = new Dictionary<string, TextAsset>();

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        /// <summary>The registered prefab, else a blank texture or sprite named path when one is asked for,
        /// else a text file Resources/&lt;path&gt;.&lt;ext&gt; as a TextAsset, else null.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null) return null;
            if (Prefabs.TryGetValue(path, out GameObject prefab) && prefab) return systemTypeInstance.IsInstanceOfType(prefab) ? prefab : null;
            if (systemTypeInstance == typeof(Texture2D) || systemTypeInstance == typeof(Texture)) return new Texture2D(1, 1) { name = path };
            if (systemTypeInstance == typeof(Sprite)) return Sprite.Create(Load<Texture2D>(path), new Rect(0, 0, 1, 1), Vector2.zero);
            if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset))) return null;
            if (Texts.TryGetValue(path, out TextAsset cached)) return cached;
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            string file = Directory.GetFiles(dir, Path.GetFileName(full) + ".*")
                .FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(full));
            if (file == null) return null;
            var asset = new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(full) };
            Texts[path] = asset;
            return asset;
        }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        /// <summary>Every object not destroyed, inactive ones and prefabs included.</summary>
        public static T[] FindObjectsOfTypeAll<T>() where T : Object { return Engine.AllObjects().OfType<T>().ToArray(); }
        public static void UnloadAsset(Object assetToUnload) { }
    }

    public partial class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; internal set; }
    }
}
