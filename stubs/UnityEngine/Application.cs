// Stand-in for Unity's Application: OpenURL and Quit are logged; reachability and version are settings.
using System;

namespace UnityEngine
{
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum RuntimePlatform { Android, IPhonePlayer, WindowsEditor, OSXEditor, LinuxEditor, LinuxPlayer }

    public static partial class Application
    {
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static string version { get; set; } = "1.0";
        public static int targetFrameRate { get; set; } = -1;
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static bool isEditor { get { return false; } }
        public static string persistentDataPath { get; set; } = System.IO.Path.GetTempPath();
        public static void OpenURL(string url) { throw new NotImplementedException(); }
        public static void Quit() { throw new NotImplementedException(); }
        [Obsolete] public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadScene(name); }
        [Obsolete] public static void LoadLevel(int index) { throw new NotImplementedException(); }
    }
}
