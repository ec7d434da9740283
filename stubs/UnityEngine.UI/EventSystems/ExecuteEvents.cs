// Stand-in for the Unity engine's ExecuteEvents (UnityEngine.EventSystems): written from the game's calls.
// Execute sends an event to every component of the target object that implements the handler interface
// and is enabled (a Behaviour must be active and enabled); an exception from a handler is logged
// (Debug.LogException), not thrown to the caller.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        public static T ValidateEventData<T>(BaseEventData data) where T : class
        {
            T t = data as T;
            if (t == null)
                throw new ArgumentException(string.Format("Invalid type: {0} passed to event expecting {1}", data == null ? "null" : data.GetType().Name, typeof(T).Name));
            return t;
        }

        public static EventFunction<IPointerClickHandler> pointerClickHandler { get; } = (h, d) => h.OnPointerClick(ValidateEventData<PointerEventData>(d));
        public static EventFunction<IPointerDownHandler> pointerDownHandler { get; } = (h, d) => h.OnPointerDown(ValidateEventData<PointerEventData>(d));
        public static EventFunction<IPointerUpHandler> pointerUpHandler { get; } = (h, d) => h.OnPointerUp(ValidateEventData<PointerEventData>(d));
        public static EventFunction<ISubmitHandler> submitHandler { get; } = (h, d) => h.OnSubmit(d);

        private static List<T> GetHandlers<T>(GameObject go) where T : IEventSystemHandler
        {
            List<T> handlers = new List<T>();
            if (go == null || !go.activeInHierarchy)
                return handlers;
            foreach (Component c in go.GetComponents<Component>())
            {
                if (!(c is T))
                    continue;
                Behaviour b = c as Behaviour;
                if (b != null && !b.isActiveAndEnabled)
                    continue;
                handlers.Add((T)(object)c);
            }
            return handlers;
        }

        /// <summary>Calls functor on each handler of target; true when there was at least one.</summary>
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            List<T> handlers = GetHandlers<T>(target);
            foreach (T h in handlers)
            {
                // As in the engine, a handler that throws is logged and the others still run.
                try
                {
                    functor(h, eventData);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            return handlers.Count > 0;
        }
    }
}
