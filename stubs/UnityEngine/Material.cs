// Stand-in for Unity's Material and Shader: the shader by name, material properties as data; global shader
// keywords are accepted and ignored.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        // Properties as (kind + name, value) pairs in a list so a copy gets its own list.
        List<KeyValuePair<string, object>> m_Props = new List<KeyValuePair<string, object>>();

        internal Renderer instanceOwner;
        public Shader shader { get; set; }

        public Material(Shader shader) { this.shader = shader; name = ""; }
        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            m_Props = new List<KeyValuePair<string, object>>(source.m_Props);
        }

        object Get(string key)
        {
            foreach (var p in m_Props) if (p.Key == key) return p.Value;
            return null;
        }
        void Set(string key, object value)
        {
            int i = m_Props.FindIndex(p => p.Key == key);
            if (i >= 0) m_Props[i] = new KeyValuePair<string, object>(key, value);
            else m_Props.Add(new KeyValuePair<string, object>(key, value));
        }

        // A property exists once anything (the host's material setup or a script) has set it.
        public bool HasProperty(string name) { return m_Props.Exists(p => p.Key.Substring(2) == name); }

        public void SetFloat(string name, float value) { Set("f:" + name, value); }
        public float GetFloat(string name) { return Get("f:" + name) is float f ? f : 0f; }
        public void SetColor(string name, Color value) { Set("c:" + name, value); }
        public void SetTexture(string name, Texture value) { Set("t:" + name, value); }
        public Texture GetTexture(string name) { return Get("t:" + name) as Texture; }
        public void SetTextureOffset(string name, Vector2 value) { Set("o:" + name, value); }
        public Vector2 GetTextureOffset(string name) { return Get("o:" + name) is Vector2 v ? v : Vector2.zero; }
        public void SetTextureScale(string name, Vector2 value) { Set("s:" + name, value); }
        public Vector2 GetTextureScale(string name) { return Get("s:" + name) is Vector2 v ? v : Vector2.one; }

        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
    }

    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();

        Shader(string name) { this.name = name; }

        // There are no shader files: every name finds one shader object of that name.
        public static Shader Find(string name)
        {
            if (name == null) return null;
            Shader s;
            if (!found.TryGetValue(name, out s) || s == null) found[name] = s = new Shader(name);
            return s;
        }

        public static void EnableKeyword(string keyword) { }
        public static void DisableKeyword(string keyword) { }
    }
}
