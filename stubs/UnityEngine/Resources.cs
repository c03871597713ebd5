// Stand-in for Unity's Resources: TextAssets from files under Resources/, prefabs the host registered, null for missing art.
using System;

namespace UnityEngine
{
    public static partial class Resources
    {
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static Object Load(string path, Type systemTypeInstance) { throw new NotImplementedException(); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static T[] FindObjectsOfTypeAll<T>() where T : Object { throw new NotImplementedException(); }
        public static Object[] FindObjectsOfTypeAll(Type type) { throw new NotImplementedException(); }
        public static void UnloadAsset(Object assetToUnload) { }
    }

    public partial class TextAsset : Object
    {
        public TextAsset() { }
        public TextAsset(string text) { this.text = text; }
        public string text { get; internal set; }
        public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(text ?? ""); } }
    }
}
