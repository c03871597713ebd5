// Stand-in for Unity's Animator: nothing animates; parameters are kept and triggers and Play calls recorded.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        // Every SetTrigger name, oldest first.
        public List<string> triggers = new List<string>();
        // Every state name passed to Play, oldest first.
        public List<string> played = new List<string>();
        List<string> m_Keys = new List<string>();
        List<float> m_Values = new List<float>();

        float GetParam(string n) { int i = m_Keys.IndexOf(n); return i < 0 ? 0f : m_Values[i]; }
        void SetParam(string n, float v) { int i = m_Keys.IndexOf(n); if (i < 0) { m_Keys.Add(n); m_Values.Add(v); } else m_Values[i] = v; }

        public void SetTrigger(string name) { triggers.Add(name); }
        public void SetBool(string name, bool value) { SetParam(name, value ? 1f : 0f); }
        public bool GetBool(string name) { return GetParam(name) != 0f; }
        public void SetFloat(string name, float value) { SetParam(name, value); }
        public float GetFloat(string name) { return GetParam(name); }
        public void SetInteger(string name, int value) { SetParam(name, value); }
        public void Play(string stateName) { played.Add(stateName); }
        public void Play(string stateName, int layer) { played.Add(stateName); }
        public void Play(string stateName, int layer, float normalizedTime) { played.Add(stateName); }
    }
}
