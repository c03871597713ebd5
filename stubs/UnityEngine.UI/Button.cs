// Stand-in for Unity UI's Button: onClick runs its listeners when invoked. OnPointerClick is a user's
// tap: it clicks only while the button is active, enabled and interactable and an EventSystem is live.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (CanBeClicked()) onClick.Invoke();
        }
    }
}
