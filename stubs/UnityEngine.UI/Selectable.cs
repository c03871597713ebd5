// Stand-in for Unity UI's Selectable: the base of Button, Slider, Toggle and Scrollbar
// (interactable, the graphic it tints, given as targetGraphic; `image` is that graphic as an Image).
namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
        public Graphic targetGraphic;
        public Image image { get { return targetGraphic as Image; } set { targetGraphic = value; } }
    }
}
