// Stand-in for Unity's legacy Animation, AnimationState and AnimationClip: each clip state's time as data;
// time advances only when set.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AnimationClip : Object
    {
        public AnimationClip() { name = ""; }
    }

    public sealed class Animation : Behaviour
    {
        // One entry per clip; kept as parallel lists so a copied Animation has its own states.
        List<string> m_Names = new List<string>();
        List<float> m_Times = new List<float>();

        public void AddClip(AnimationClip clip, string newName)
        {
            if (!m_Names.Contains(newName)) { m_Names.Add(newName); m_Times.Add(0f); }
        }

        // The state of the named clip, or null when there is no such clip.
        public AnimationState this[string name] { get { int i = m_Names.IndexOf(name); return i < 0 ? null : new AnimationState(this, i); } }

        internal float GetTime(int i) { return m_Times[i]; }
        internal void SetTime(int i, float t) { m_Times[i] = t; }
    }

    // A view of one clip's entry in its Animation.
    public sealed class AnimationState
    {
        readonly Animation m_Owner;
        readonly int m_Index;
        internal AnimationState(Animation owner, int index) { m_Owner = owner; m_Index = index; }

        public float time { get { return m_Owner.GetTime(m_Index); } set { m_Owner.SetTime(m_Index, value); } }
    }
}
