using System;
using UnityEngine;

[Serializable]
public partial class ScrollUV : MonoBehaviour {
    public ScrollUV() {
        this.scrollSpeed_X = 0.5f;
        this.scrollSpeed_Y = 0.5f;
    }

    /// <summary>
    /// Offset grows with Time.time and is never wrapped, so very long sessions lose float
    /// precision.
    /// </summary>
    public virtual void Update () {
        float offset_X = Time.time * scrollSpeed_X;
        float offset_Y = Time.time * scrollSpeed_Y;
        // Accessing material creates a per-renderer instance, so other objects sharing the
        // material do not scroll.
        this.GetComponent<Renderer>().material.mainTextureOffset = new Vector2(offset_X, offset_Y);
    }

    public void Main () {}
}
