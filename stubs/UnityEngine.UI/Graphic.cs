// Stand-in for Unity UI's Graphic: the base of Text, Image and RawImage (colour and the RectTransform it
// sits on; a UI object is made with a RectTransform). Nothing is drawn.
namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        public Color color = new Color(1f, 1f, 1f, 1f);
        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }
}
