// Stand-in for Unity UI's Selectable: the base of Button, Slider, Toggle and Scrollbar
// (interactable, and the Image it tints).
namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
        public Image image;
    }
}
