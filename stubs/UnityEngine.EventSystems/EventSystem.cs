// Stand-in for Unity's EventSystem: `current` is the first one enabled on an active object that is
// still live; with none, taps reach no control (see UnityEngine.UI.Selectable).
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        static readonly List<EventSystem> live = new List<EventSystem>();

        public static EventSystem current
        {
            get { live.RemoveAll(e => e == null); return live.Count > 0 ? live[0] : null; }
        }

        void OnEnable() { if (!live.Contains(this)) live.Add(this); }
        void OnDisable() { live.Remove(this); }
    }
}
