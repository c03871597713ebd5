// Stand-in for Unity UI's LayoutGroup, HorizontalOrVerticalLayoutGroup and HorizontalLayoutGroup:
// the spacing between children, kept as data (no layout pass is run).
namespace UnityEngine.UI
{
    public abstract class LayoutGroup : MonoBehaviour { }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public float spacing;
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
}
