// Stand-in for Unity's legacy Animation, AnimationState and AnimationClip: clip states (time, speed,
// enabled) as data; time advances only when set.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AnimationClip : Object
    {
        public float length { get; set; }
        public AnimationClip() { name = ""; }
    }

    public sealed class Animation : Behaviour
    {
        // One entry per clip; kept as parallel lists so a copied Animation has its own states.
        List<string> m_Names = new List<string>();
        List<AnimationClip> m_Clips = new List<AnimationClip>();
        List<float> m_Times = new List<float>(), m_Speeds = new List<float>();
        List<bool> m_Enabled = new List<bool>();

        public AnimationClip clip { get; set; }

        public void AddClip(AnimationClip clip, string newName)
        {
            int i = m_Names.IndexOf(newName);
            if (i >= 0) { m_Clips[i] = clip; return; }
            m_Names.Add(newName); m_Clips.Add(clip); m_Times.Add(0f); m_Speeds.Add(1f); m_Enabled.Add(false);
            if (this.clip == null) this.clip = clip;
        }

        // The state of the named clip, or null when there is no such clip.
        public AnimationState this[string name] { get { int i = m_Names.IndexOf(name); return i < 0 ? null : new AnimationState(this, i); } }

        public bool isPlaying { get { return m_Enabled.Contains(true); } }
        public bool IsPlaying(string name) { int i = m_Names.IndexOf(name); return i >= 0 && m_Enabled[i]; }
        public bool Play() { return clip != null && Play(m_Names[Mathf.Max(0, m_Clips.IndexOf(clip))]); }
        // Plays the named clip alone from its current time.
        public bool Play(string name)
        {
            int i = m_Names.IndexOf(name);
            if (i < 0) return false;
            for (int k = 0; k < m_Enabled.Count; k++) m_Enabled[k] = k == i;
            return true;
        }
        public void Stop() { for (int k = 0; k < m_Enabled.Count; k++) { m_Enabled[k] = false; m_Times[k] = 0f; } }
        public void Stop(string name) { int i = m_Names.IndexOf(name); if (i >= 0) { m_Enabled[i] = false; m_Times[i] = 0f; } }

        internal string NameAt(int i) { return m_Names[i]; }
        internal AnimationClip ClipAt(int i) { return m_Clips[i]; }
        internal float GetTime(int i) { return m_Times[i]; }
        internal void SetTime(int i, float t) { m_Times[i] = t; }
        internal float GetSpeed(int i) { return m_Speeds[i]; }
        internal void SetSpeed(int i, float s) { m_Speeds[i] = s; }
        internal bool GetEnabled(int i) { return m_Enabled[i]; }
        internal void SetEnabled(int i, bool e) { m_Enabled[i] = e; }
    }

    // A view of one clip's entry in its Animation.
    public sealed class AnimationState
    {
        readonly Animation m_Owner;
        readonly int m_Index;
        internal AnimationState(Animation owner, int index) { m_Owner = owner; m_Index = index; }

        public string name { get { return m_Owner.NameAt(m_Index); } }
        public AnimationClip clip { get { return m_Owner.ClipAt(m_Index); } }
        public float length { get { return clip != null ? clip.length : 0f; } }
        public float time { get { return m_Owner.GetTime(m_Index); } set { m_Owner.SetTime(m_Index, value); } }
        public float speed { get { return m_Owner.GetSpeed(m_Index); } set { m_Owner.SetSpeed(m_Index, value); } }
        public bool enabled { get { return m_Owner.GetEnabled(m_Index); } set { m_Owner.SetEnabled(m_Index, value); } }
    }
}
