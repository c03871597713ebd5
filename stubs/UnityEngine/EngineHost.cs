// The stand-in's own host interface (not a Unity API): what Unity's player does around the scripts.
// The host program and the tests use it to step frames, register scene builders and prefabs,
// press keys and touches, read what the game asked of the device (URLs, quit, logs, scene loads),
// and reset everything between tests.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        /// <summary>Names of the scenes loaded so far, in order.</summary>
        public static List<string> LoadedScenes { get { return Engine.LoadedScenes; } }
        /// <summary>The name of the scene loaded last ("" before any load).</summary>
        public static string CurrentScene { get { return Engine.CurrentScene; } }
        /// <summary>URLs passed to Application.OpenURL, in order.</summary>
        public static readonly List<string> OpenedUrls = new List<string>();
        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested { get; set; }
        /// <summary>Every line written through Debug (newest last).</summary>
        public static readonly List<string> Logs = new List<string>();

        /// <summary>Runs one frame of dt seconds (scaled by Time.timeScale for scaled time): pending
        /// scene loads, Start, FixedUpdate, Update, Invoke, coroutines, LateUpdate, end of frame,
        /// destruction. A coroutine waiting on a WWW makes the frame wait for the request to end.</summary>
        public static void Step(float dt = 1f / 30f) { Engine.Step(dt); }
        /// <summary>Runs frames of dt until seconds of real time have passed.</summary>
        public static void Run(float seconds, float dt = 1f / 30f)
        {
            int frames = (int)Math.Ceiling(seconds / dt - 1e-4);
            for (int i = 0; i < frames; i++) Step(dt);
        }

        /// <summary>Registers the builder that makes a scene's objects when it is loaded. The objects
        /// it makes get Awake/OnEnable after it returns (so it can set their fields first), Start in the frame.</summary>
        public static void RegisterScene(string name, Action build) { Engine.Scenes[name] = build; }
        /// <summary>Makes objects like a scene's (Awake/OnEnable after build returns) without a scene load.</summary>
        public static void Build(Action build) { Engine.Build(build); }

        /// <summary>A new empty prefab template: not in the scene, never updated or found, its
        /// components get no Awake. Children parented to it become part of it.</summary>
        public static GameObject CreatePrefab(string name) { return new GameObject(name, false, false); }
        /// <summary>Registers a prefab that Resources.Load returns under path. An object still in the
        /// scene is taken out of it (made a template).</summary>
        public static void RegisterPrefab(string path, GameObject prefab)
        {
            if (prefab.transform.parent != null) prefab.transform.SetParentRaw(null);
            Engine.SetInScene(prefab, false);
            Resources.Prefabs[path] = prefab;
        }

        /// <summary>Holds a key down; GetKeyDown is true during the next frame.</summary>
        public static void PressKey(KeyCode key) { if (Input.held.Add(key)) Input.pendingDown.Add(key); }
        /// <summary>Lets a key go; GetKeyUp is true during the next frame.</summary>
        public static void ReleaseKey(KeyCode key) { if (Input.held.Remove(key)) Input.pendingUp.Add(key); }
        /// <summary>A press and release within the next frame (GetKeyDown and GetKeyUp both true then).</summary>
        public static void TapKey(KeyCode key) { Input.pendingDown.Add(key); Input.pendingUp.Add(key); }
        public static void SetAxis(string axisName, float value) { Input.axes[axisName] = value; }
        /// <summary>The touches on screen from now on (none to lift every finger).</summary>
        public static void SetTouches(params Touch[] touches) { Input.touchList = touches ?? new Touch[0]; }

        /// <summary>Destroys every object (scene, kept ones, prefabs), clears prefs in memory (the
        /// file is not read again), scenes, prefabs, input, time (0, timeScale 1), the records above,
        /// the application settings, lightmaps and the SDK stand-ins (SdkHost.Reset).</summary>
        public static void Reset()
        {
            Engine.Reset();
            Resources.Prefabs.Clear();
            Resources.Texts.Clear();
            PlayerPrefs.Clear();
            Input.Reset();
            Time.Reset();
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            Application.version = "1.0";
            Application.targetFrameRate = -1;
            OpenedUrls.Clear();
            QuitRequested = false;
            lock (Logs) Logs.Clear();
        }
    }
}
