// Stand-in for the FMOD for Unity runtime manager (namespace FMODUnity): the factory that makes event
// instances from an event path (what the game's SoundManager.GetEvent calls). No banks are loaded, so
// every path gives an instance. Instances lists the ones made and not yet released (stand-in's own record).
using System.Collections.Generic;
using FMOD.Studio;

namespace FMODUnity
{
    public static class RuntimeManager
    {
        static readonly List<EventInstance> live = new List<EventInstance>();

        /// <summary>Event instances made and not released (stand-in's own).</summary>
        public static IReadOnlyList<EventInstance> Instances { get { return live; } }

        public static EventInstance CreateInstance(string path)
        {
            var e = new EventInstance(path);
            live.Add(e);
            return e;
        }

        internal static void Forget(EventInstance e) { live.Remove(e); }

        internal static void Reset() { live.Clear(); }
    }
}
