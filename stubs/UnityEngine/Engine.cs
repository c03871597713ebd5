// Part of the Unity stand-in (not a Unity API): the player loop behind EngineHost.Step — the live
// object list, life cycle messages, coroutines, Invoke, delayed destruction and scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal sealed class Invocation { internal MonoBehaviour owner; internal string method; internal float due; internal int frame; }

        internal static readonly List<GameObject> Live = new List<GameObject>();     // the scene's objects, in creation order
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> Invokes = new List<Invocation>();
        internal static readonly List<Object> PendingDestroy = new List<Object>();
        internal static readonly Queue<(string name, AsyncOperation op)> PendingLoads = new Queue<(string, AsyncOperation)>();
        static readonly List<WeakReference<Object>> all = new List<WeakReference<Object>>();
        static readonly Dictionary<(Type, string, Type), MethodInfo> methods = new Dictionary<(Type, string, Type), MethodInfo>();
        static bool stepping, inEndOfFrame;
        static int registered;
        internal static int suspend;    // > 0 while a scene is being built: Awake/OnEnable wait until it is done
        static float fixedAccum;

        internal static void Register(Object o)
        {
            if (++registered % 4096 == 0) all.RemoveAll(w => !w.TryGetTarget(out Object x) || x.destroyed);
            all.Add(new WeakReference<Object>(o));
        }
        internal static IEnumerable<Object> AllObjects()
        {
            foreach (var w in all.ToArray()) if (w.TryGetTarget(out Object o) && !o.destroyed) yield return o;
        }

        /// <summary>List search by reference (Object's == treats all destroyed objects as equal).</summary>
        internal static int IndexOfRef<T>(List<T> list, T item) where T : class { return list.FindIndex(x => ReferenceEquals(x, item)); }
        internal static void RemoveRef<T>(List<T> list, T item) where T : class { int i = IndexOfRef(list, item); if (i >= 0) list.RemoveAt(i); }

        internal static bool IsLive(GameObject go) { return !ReferenceEquals(go, null) && go.inScene && !go.destroyed && go.activeInHierarchy; }

        // ---- messages -------------------------------------------------------------------------
        /// <summary>A method found by name on the script's own classes (any access level), taking
        /// no argument or one that fits arg.</summary>
        internal static MethodInfo FindMessage(Type type, string name, object arg = null)
        {
            var key = (type, name, arg?.GetType());
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                var candidates = t.GetMethods(flags).Where(m => m.Name == name && !m.IsGenericMethodDefinition).ToArray();
                found = candidates.FirstOrDefault(m => m.GetParameters().Length == 1 && arg != null && m.GetParameters()[0].ParameterType.IsInstanceOfType(arg))
                     ?? candidates.FirstOrDefault(m => m.GetParameters().Length == 0)
                     ?? candidates.FirstOrDefault(m => m.GetParameters().Length == 1 && arg == null && !m.GetParameters()[0].ParameterType.IsValueType);
            }
            return methods[key] = found;
        }

        /// <summary>Calls a script method like Unity: an exception is logged, an IEnumerator result runs as a coroutine.</summary>
        internal static void Call(MonoBehaviour b, MethodInfo m, object[] args = null)
        {
            try
            {
                object r = m.Invoke(b, args);
                if (r is IEnumerator e && !b.destroyed) b.StartCoroutine(e);
            }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); }
            catch (Exception ex) { Debug.LogException(ex); }
        }
        internal static void Send(MonoBehaviour b, string name)
        {
            MethodInfo m = FindMessage(b.GetType(), name);
            if (m != null && !b.destroyed) Call(b, m);
        }

        // ---- life cycle -----------------------------------------------------------------------
        /// <summary>Awake (once) then OnEnable (if enabled) for a behaviour whose object is live.</summary>
        internal static void Wake(MonoBehaviour b)
        {
            if (b.destroyed) return;
            if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
            if (b.enabledFlag && !b.onEnabled && !b.destroyed && IsLive(b.gameObject)) { b.onEnabled = true; Send(b, "OnEnable"); }
        }
        internal static void EnabledChanged(MonoBehaviour b)
        {
            if (b.enabledFlag) { if (b.awoken && IsLive(b.gameObject)) Wake(b); }
            else if (b.onEnabled) { b.onEnabled = false; Send(b, "OnDisable"); }
        }
        /// <summary>After an object's activity, parent or scene changed: wakes what became live, disables what stopped being live.</summary>
        internal static void LivenessChanged(GameObject go, bool wasLive)
        {
            bool live = IsLive(go);
            if (live && !wasLive && suspend == 0) Activate(go);
            else if (!live && wasLive) Deactivate(go);
        }
        internal static void Activate(GameObject go)
        {
            if (!IsLive(go)) return;
            foreach (Component c in go.components.ToArray()) if (c is MonoBehaviour b) Wake(b);
            foreach (Transform child in go.tr.children.ToArray()) Activate(child.gameObject);
        }
        static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour b)
                {
                    if (b.onEnabled) { b.onEnabled = false; Send(b, "OnDisable"); }
                    StopCoroutines(b);
                }
            foreach (Transform child in go.tr.children.ToArray()) Deactivate(child.gameObject);
        }
        /// <summary>Moves a tree into or out of the scene (prefab templates are out of it).</summary>
        internal static void SetInScene(GameObject go, bool inScene)
        {
            bool wasLive = IsLive(go);
            Mark(go, inScene);
            LivenessChanged(go, wasLive);
        }
        internal static void Mark(GameObject go, bool inScene)
        {
            if (go.inScene != inScene) { go.inScene = inScene; if (inScene) Live.Add(go); else RemoveRef(Live, go); }
            foreach (Transform child in go.tr.children) Mark(child.gameObject, inScene);
        }
        internal static void StopCoroutines(MonoBehaviour b)
        {
            foreach (Coroutine c in Coroutines.Where(c => c.owner == b).ToArray()) c.Stop();
        }

        // ---- destruction ----------------------------------------------------------------------
        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            if (obj is GameObject go)
            {
                if (IsLive(go)) Deactivate(go);
                if (go.destroyed) return;
                go.tr.SetParentRaw(null);
                SendDestroy(go);
                Live.RemoveAll(g => g.destroyed);
            }
            else if (obj is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            else if (obj is Component c)
            {
                if (c is MonoBehaviour b) { if (b.onEnabled) { b.onEnabled = false; Send(b, "OnDisable"); } EndBehaviour(b); }
                RemoveRef(c.gameObject.components, c);
                c.destroyed = true;
            }
            else obj.destroyed = true;
        }
        static void SendDestroy(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour b) EndBehaviour(b);
                c.destroyed = true;
            }
            go.destroyed = true;
            foreach (Transform child in go.tr.children.ToArray()) SendDestroy(child.gameObject);
        }
        static void EndBehaviour(MonoBehaviour b)
        {
            StopCoroutines(b);
            Invokes.RemoveAll(i => i.owner == b);
            if (b.awoken && !b.destroyed) Send(b, "OnDestroy");
            b.destroyed = true;
        }
        static void FlushDestroys()
        {
            while (PendingDestroy.Count > 0)
            {
                Object o = PendingDestroy[0];
                PendingDestroy.RemoveAt(0);
                DestroyNow(o);
            }
        }

        // ---- coroutines -----------------------------------------------------------------------
        /// <summary>Runs a coroutine to its next yield and records what it waits for.</summary>
        internal static void Advance(Coroutine c)
        {
            if (c.done) return;
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception ex) { Debug.LogException(ex); more = false; }
            if (c.done) return;
            if (!more)
            {
                c.Stop();
                Coroutine w = c.waiter;
                if (w != null && !w.done && w.wait == c) Advance(w);
                return;
            }
            object y = c.routine.Current;
            c.wait = y;
            c.endOfFrame = y is WaitForEndOfFrame;
            c.readyFrame = c.endOfFrame && stepping && !inEndOfFrame ? Time.frameCount : Time.frameCount + 1;
            if (y is WaitForSeconds ws) c.until = Time.time + ws.seconds;
            else if (y is WaitForSecondsRealtime wr) c.until = Time.realtimeSinceStartup + wr.seconds;
            else if (y is Coroutine other) { if (!other.done) other.waiter = c; }
            else if (y is IEnumerator nested)
            {
                var child = new Coroutine(c.owner, nested) { waiter = c };
                c.wait = child;
                Coroutines.Add(child);
                Advance(child);
            }
        }
        static bool Ready(Coroutine c)
        {
            if (c.readyFrame > Time.frameCount) return false;
            switch (c.wait)
            {
                case Coroutine other: return other.done;
                case AsyncOperation op: return op.isDone;
                case WWW www: return www.WaitUntilDone();
            }
            if (c.wait is WaitForSeconds) return Time.time >= c.until;
            if (c.wait is WaitForSecondsRealtime) return Time.realtimeSinceStartup >= c.until;
            return true;
        }
        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in Coroutines.ToArray())
                if (!c.done && c.endOfFrame == endOfFrame && Ready(c)) Advance(c);
        }

        // ---- the frame ------------------------------------------------------------------------
        static List<MonoBehaviour> Behaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject go in Live.ToArray())
                foreach (Component c in go.components)
                    if (c is MonoBehaviour b && b.onEnabled) list.Add(b);
            return list;
        }
        static void SendAll(List<MonoBehaviour> list, string name)
        {
            foreach (MonoBehaviour b in list) if (b.onEnabled && b.started && !b.destroyed) Send(b, name);
        }

        /// <summary>One frame: scene loads, time, Start, FixedUpdate, Update, Invoke, coroutines,
        /// LateUpdate, end-of-frame coroutines, destruction, then input edges are cleared.</summary>
        internal static void Step(float dt)
        {
            if (stepping) throw new InvalidOperationException("EngineHost.Step called from inside a frame");
            stepping = true;
            try
            {
                FlushDestroys();
                while (PendingLoads.Count > 0) { var load = PendingLoads.Dequeue(); LoadNow(load.name); if (load.op != null) load.op.isDone = true; }
                Time.frameCount++;
                // Real time moves only by the dt passed to each Step, whereas Unity's
                // realtimeSinceStartup reads the system clock.
                Time.realtimeSinceStartup += dt;
                // dt is used as given, with no clamp, whereas Unity caps deltaTime at
                // Time.maximumDeltaTime.
                Time.deltaTime = dt * Time.timeScale;
                Time.time += Time.deltaTime;
                Input.BeginFrame();

                List<MonoBehaviour> list = Behaviours();
                foreach (MonoBehaviour b in list)
                    if (!b.started && b.onEnabled && !b.destroyed) { b.started = true; Send(b, "Start"); }

                float frameDelta = Time.deltaTime;
                fixedAccum += frameDelta;
                // At most 10 fixed steps run per frame, and any time left over beyond one step is
                // dropped, whereas Unity bounds the catch-up with Time.maximumDeltaTime. During
                // these calls Time.time keeps the frame's value, whereas in Unity it reads as the
                // fixed step's time inside FixedUpdate. No physics is simulated between steps,
                // unlike Unity.
                for (int n = 0; fixedAccum >= Time.fixedDeltaTime && n < 10; n++)
                {
                    fixedAccum -= Time.fixedDeltaTime;
                    Time.deltaTime = Time.fixedDeltaTime;
                    SendAll(list, "FixedUpdate");
                }
                if (fixedAccum > Time.fixedDeltaTime) fixedAccum = 0;
                Time.deltaTime = frameDelta;

                SendAll(list, "Update");
                foreach (Invocation inv in Invokes.Where(i => i.due <= Time.time && i.frame < Time.frameCount).OrderBy(i => i.due).ToArray())
                {
                    if (!Invokes.Remove(inv) || inv.owner.destroyed) continue;
                    MethodInfo m = FindMessage(inv.owner.GetType(), inv.method);
                    if (m == null) Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
                    else Call(inv.owner, m);
                }
                RunCoroutines(false);
                SendAll(list, "LateUpdate");
                inEndOfFrame = true;
                RunCoroutines(true);
                FlushDestroys();
            }
            finally
            {
                inEndOfFrame = false;
                stepping = false;
                Input.EndFrame();
            }
        }

        // ---- scenes ---------------------------------------------------------------------------
        internal static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        internal static string CurrentScene = "";
        internal static readonly List<string> LoadedScenes = new List<string>();

        /// <summary>Destroys every root object not kept with DontDestroyOnLoad, then builds the scene.</summary>
        internal static void LoadNow(string name)
        {
            foreach (GameObject go in Live.Where(g => ReferenceEquals(g.tr.parentTr, null) && !g.keepOnLoad).ToArray()) DestroyNow(go);
            FlushDestroys();
            CurrentScene = name;
            LoadedScenes.Add(name);
            Time.levelLoadTime = Time.time;
            LightmapSettings.ResetGlobals();
            Build(Scenes[name]);
        }

        /// <summary>Runs a builder with Awake/OnEnable held back, then wakes what it made, like a scene's objects after loading.</summary>
        internal static void Build(Action build)
        {
            suspend++;
            try { build(); }
            catch (Exception ex) { Debug.LogException(ex); }
            finally { suspend--; }
            if (suspend == 0) foreach (GameObject go in Live.Where(g => ReferenceEquals(g.tr.parentTr, null)).ToArray()) Activate(go);
        }

        /// <summary>Destroys everything (scene, kept objects, prefabs) and clears the engine's state.</summary>
        internal static void Reset()
        {
            foreach (GameObject go in AllObjects().OfType<GameObject>().Where(g => ReferenceEquals(g.tr.parentTr, null)).ToArray()) DestroyNow(go);
            foreach (Object o in AllObjects().ToArray()) o.destroyed = true;
            Live.Clear(); Coroutines.Clear(); Invokes.Clear(); PendingDestroy.Clear(); PendingLoads.Clear();
            all.Clear(); Scenes.Clear(); LoadedScenes.Clear();
            CurrentScene = "";
            fixedAccum = 0;
            LightmapSettings.ResetGlobals();
            SdkHost.Reset();
        }
    }
}
