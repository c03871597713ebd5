// The stand-in's own host interface (not a Unity API): what Unity's player does around the scripts.
// The host program and the tests use it to step frames, register scene builders and prefabs,
// press keys and touches, and reset everything between tests.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        /// <summary>Runs one frame of dt seconds (scaled by Time.timeScale for scaled time).</summary>
        public static void Step(float dt = 1f / 30f) { throw new NotImplementedException(); }
        /// <summary>Runs frames until seconds of real time have passed.</summary>
        public static void Run(float seconds, float dt = 1f / 30f) { throw new NotImplementedException(); }
        /// <summary>Registers the builder that makes a scene's objects when it is loaded.</summary>
        public static void RegisterScene(string name, Action build) { throw new NotImplementedException(); }
        /// <summary>Registers a prefab that Resources.Load returns under path.</summary>
        public static void RegisterPrefab(string path, GameObject prefab) { throw new NotImplementedException(); }
        public static void PressKey(KeyCode key) { throw new NotImplementedException(); }
        public static void ReleaseKey(KeyCode key) { throw new NotImplementedException(); }
        public static void SetAxis(string axisName, float value) { throw new NotImplementedException(); }
        public static void SetTouches(params Touch[] touches) { throw new NotImplementedException(); }
        /// <summary>Destroys every object, clears prefs, scenes, prefabs, input and time.</summary>
        public static void Reset() { throw new NotImplementedException(); }
    }
}
