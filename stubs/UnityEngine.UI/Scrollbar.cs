// Stand-in for Unity UI's Scrollbar: its value, 0..1. A ScrollRect that names it keeps it up to date.
using System;

namespace UnityEngine.UI
{
    public class Scrollbar : Selectable
    {
        float m_Value;

        public float value { get { return m_Value; } set { m_Value = Math.Clamp(value, 0f, 1f); } }
    }
}
