// Stand-in for the FMOD Studio Unity integration's system object (global namespace FMOD_StudioSystem): the
// factory the game's SoundManager.GetEvent calls to make an event instance from an event path
// (FMOD_StudioSystem.instance.GetEvent("event:/...")). No banks are loaded, so every path gives an instance.
// Instances lists the ones made and not yet released (stand-in's own record).
using System.Collections.Generic;
using FMOD.Studio;

public class FMOD_StudioSystem
{
    static FMOD_StudioSystem system;
    readonly List<EventInstance> live = new List<EventInstance>();

    public static FMOD_StudioSystem instance { get { return system ?? (system = new FMOD_StudioSystem()); } }

    /// <summary>Event instances made and not released (stand-in's own).</summary>
    public IReadOnlyList<EventInstance> Instances { get { return live; } }

    public EventInstance GetEvent(string path)
    {
        var e = new EventInstance(path);
        live.Add(e);
        return e;
    }

    internal void Forget(EventInstance e) { live.Remove(e); }

    internal static void Reset() { system = null; }
}
