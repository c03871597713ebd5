// Stand-in for Unity's Application: OpenURL and Quit are logged and recorded (EngineHost.OpenedUrls,
// EngineHost.QuitRequested); reachability and version are settings.
using System;

namespace UnityEngine
{
    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public static partial class Application
    {
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static string version { get; set; } = "1.0";
        public static int targetFrameRate { get; set; } = -1;
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); EngineHost.OpenedUrls.Add(url); }
        public static void Quit() { Debug.Log("Application.Quit"); EngineHost.QuitRequested = true; }
        [Obsolete] public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadScene(name); }
    }
}
