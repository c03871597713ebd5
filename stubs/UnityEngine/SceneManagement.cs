// Stand-in for Unity's UnityEngine.SceneManagement: scenes are built by builders the host registers
// with EngineHost.RegisterScene; a load happens at the start of the next frame (EngineHost.Step).
using System;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        internal bool IsValid() { return name != null; }
    }

    public static partial class SceneManager
    {
        /// <summary>Everything not kept with DontDestroyOnLoad is destroyed and the scene is built, at the next frame.</summary>
        public static void LoadScene(string sceneName) { Queue(sceneName, null); }
        /// <summary>The load happens at the next frame; the operation is done then (null for an unknown scene).</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation();
            return Queue(sceneName, op) ? op : null;
        }
        static bool Queue(string sceneName, AsyncOperation op)
        {
            if (sceneName == null || !Engine.Scenes.ContainsKey(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return false;
            }
            Engine.PendingLoads.Enqueue((sceneName, op));
            return true;
        }
        public static Scene GetActiveScene() { return new Scene { name = Engine.CurrentScene }; }
        /// <summary>The loaded scene of that name, or an invalid scene.</summary>
        public static Scene GetSceneByName(string name) { return new Scene { name = name == Engine.CurrentScene ? name : null }; }
        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.IsValid() || scene.name != Engine.CurrentScene) throw new ArgumentException("SceneManager.SetActiveScene failed; invalid scene");
            return true;
        }
    }
}
