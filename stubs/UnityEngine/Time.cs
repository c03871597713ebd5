// Stand-in for Unity's Time: scaled and real time, advanced by EngineHost.Step (not by the wall clock).
namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        /// <summary>Scale of time; 0 freezes time, deltaTime, WaitForSeconds and Invoke.</summary>
        public static float timeScale { get; set; } = 1f;
        public static float realtimeSinceStartup { get; internal set; }
        public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; internal set; }
        internal static float levelLoadTime;

        internal static void Reset()
        {
            time = deltaTime = realtimeSinceStartup = levelLoadTime = 0;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
            frameCount = 0;
        }
    }
}
