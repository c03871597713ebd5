// Stand-in for the FMOD Studio API (namespace FMOD.Studio) as MenuSound, MusicEmitter and VoiceEmitter use it:
// EventInstance, ParameterInstance, ATTRIBUTES_3D, STOP_MODE and UnityUtil.to3DAttributes.
// No audio is played: an event instance keeps its path, parameters, volume, 3D attributes and playing state.
// Instances are made by FMOD_StudioSystem.instance.GetEvent(path). Every parameter name exists on every
// event (no banks are loaded); a released instance answers ERR_INVALID_HANDLE.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FMOD.Studio
{
    public enum STOP_MODE { IMMEDIATE }

    public struct ATTRIBUTES_3D
    {
        public VECTOR position, forward, up;
    }

    public static class UnityUtil
    {
        /// <summary>Position, forward and up of the object's transform.</summary>
        public static ATTRIBUTES_3D to3DAttributes(GameObject go)
        {
            Transform t = go.transform;
            return new ATTRIBUTES_3D { position = ToVector(t.position), forward = ToVector(t.forward), up = ToVector(t.up) };
        }

        static VECTOR ToVector(Vector3 v) { return new VECTOR { x = v.x, y = v.y, z = v.z }; }
    }

    public class EventInstance
    {
        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

        internal EventInstance(string path) { Path = path; Volume = 1f; }

        /// <summary>The event path it was made from (stand-in's own).</summary>
        public string Path { get; }
        /// <summary>Current parameter values by name (stand-in's own).</summary>
        public IReadOnlyDictionary<string, float> Parameters { get { return parameters; } }
        /// <summary>The volume last set (stand-in's own).</summary>
        public float Volume { get; private set; }
        /// <summary>The 3D attributes last set (stand-in's own).</summary>
        public ATTRIBUTES_3D Attributes { get; private set; }
        /// <summary>Between start and stop (stand-in's own).</summary>
        public bool IsPlaying { get; private set; }
        /// <summary>Once release has been called (stand-in's own).</summary>
        public bool IsReleased { get; private set; }

        // Every call on a released instance answers ERR_INVALID_HANDLE and changes nothing.
        RESULT Do(Action change)
        {
            if (IsReleased) return RESULT.ERR_INVALID_HANDLE;
            change();
            return RESULT.OK;
        }

        public RESULT start() { return Do(() => IsPlaying = true); }
        public RESULT stop(STOP_MODE mode) { return Do(() => IsPlaying = false); }
        public RESULT release() { return Do(() => { IsReleased = true; FMOD_StudioSystem.instance.Forget(this); }); }
        public RESULT setParameterValue(string name, float value) { return Do(() => parameters[name] = value); }
        public RESULT setVolume(float volume) { return Do(() => Volume = volume); }
        public RESULT set3DAttributes(ATTRIBUTES_3D attributes) { return Do(() => Attributes = attributes); }

        public RESULT getParameter(string name, out ParameterInstance instance)
        {
            instance = null;
            if (IsReleased) return RESULT.ERR_INVALID_HANDLE;
            if (!parameters.ContainsKey(name)) parameters[name] = 0f;
            instance = new ParameterInstance(this, name);
            return RESULT.OK;
        }
    }

    /// <summary>One named parameter of an event instance.</summary>
    public class ParameterInstance
    {
        readonly EventInstance owner;
        readonly string name;

        internal ParameterInstance(EventInstance owner, string name) { this.owner = owner; this.name = name; }

        public RESULT setValue(float value) { return owner.setParameterValue(name, value); }
    }
}
