// Stand-in for Unity's PointerEventData: only the type, for the fields the scripts declare with it.
namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }
}
