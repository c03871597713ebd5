// Stand-in for Unity's BaseEventData, PointerEventData and IPointerClickHandler: the data a tap hands to
// the control it reaches (Button/Toggle.OnPointerClick).
namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}
