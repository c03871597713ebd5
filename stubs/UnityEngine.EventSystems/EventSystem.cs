// Stand-in for Unity's EventSystem: a plain component the scenes hold; no input events are sent.
namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
    }
}
