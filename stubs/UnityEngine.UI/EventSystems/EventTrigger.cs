// Stand-in for the Unity engine's EventTrigger (UnityEngine.EventSystems): written from what the views
// wire with it (views.txt "view : child down -> Method(arg)"), as a prefab's event trigger does: a
// pointer-down or pointer-up on its object runs the entries of that event, their persistent calls first.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    public enum EventTriggerType
    {
        PointerDown = 2,
        PointerUp = 3
    }

    public class EventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        [Serializable]
        public class TriggerEvent : UnityEvent<BaseEventData>
        {
        }

        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerDown;
            public TriggerEvent callback = new TriggerEvent();
        }

        public List<Entry> triggers = new List<Entry>();

        public void OnPointerDown(PointerEventData eventData) => Execute(EventTriggerType.PointerDown, eventData);
        public void OnPointerUp(PointerEventData eventData) => Execute(EventTriggerType.PointerUp, eventData);

        void Execute(EventTriggerType id, BaseEventData eventData)
        {
            foreach (Entry entry in triggers)
                if (entry.eventID == id) entry.callback.Invoke(eventData);
        }
    }
}
