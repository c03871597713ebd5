// Stand-in for Unity UI's Selectable: the base of Button, Slider, Toggle and Scrollbar
// (interactable, the graphic it tints, given as targetGraphic; `image` is that graphic as an Image).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
        public Graphic targetGraphic;
        public Image image { get { return targetGraphic as Image; } set { targetGraphic = value; } }

        // What a user's tap may reach: an active, enabled, interactable control while an EventSystem is live.
        protected bool CanBeClicked() { return isActiveAndEnabled && interactable && EventSystem.current != null; }
    }
}
