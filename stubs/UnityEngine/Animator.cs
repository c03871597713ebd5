// Stand-in for Unity's Animator: nothing animates; triggers and Play calls are recorded.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        // Every SetTrigger name, oldest first.
        public List<string> triggers = new List<string>();
        // Every state name passed to Play, oldest first.
        public List<string> played = new List<string>();

        public void SetTrigger(string name) { triggers.Add(name); }
        public void Play(string stateName, int layer, float normalizedTime) { played.Add(stateName); }
    }
}
