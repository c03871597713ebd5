// Stand-in for Unity's UnityEngine.SceneManagement: scenes are built by builders the host registers.
using System;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public bool IsValid() { return name != null; }
        public bool isLoaded { get { return name != null; } }
    }

    public enum LoadSceneMode { Single, Additive }

    public static partial class SceneManager
    {
        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { throw new NotImplementedException(); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { throw new NotImplementedException(); }
        public static Scene GetActiveScene() { throw new NotImplementedException(); }
        public static Scene GetSceneByName(string name) { throw new NotImplementedException(); }
        public static bool SetActiveScene(Scene scene) { throw new NotImplementedException(); }
    }
}
