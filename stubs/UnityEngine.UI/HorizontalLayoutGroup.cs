// Stand-in for Unity UI's HorizontalLayoutGroup: the spacing between children, kept as data (no layout
// pass is run).
namespace UnityEngine.UI
{
    public class HorizontalLayoutGroup : MonoBehaviour
    {
        public float spacing;
    }
}
