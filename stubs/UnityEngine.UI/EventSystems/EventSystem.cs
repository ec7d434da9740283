// Stand-in for the Unity engine's EventSystem (UnityEngine.EventSystems): written from the game's calls.
// current is the first enabled EventSystem; when there is none, one is made on demand on a new object
// named "EventSystem". There is no raycasting: IsPointerOverGameObject answers the static flag
// PointerOverGameObject, which the player (or a test) sets while the pointer is over a panel; it is
// cleared by EngineHost.Reset.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> s_Systems = new List<EventSystem>();

        /// <summary>Stand-in control: whether the pointer is over a UI object, as the player says.</summary>
        public static bool PointerOverGameObject { get; set; }

        static EventSystem()
        {
            EngineHost.Resetting += () =>
            {
                s_Systems.Clear();
                PointerOverGameObject = false;
            };
        }

        public static EventSystem current
        {
            get
            {
                s_Systems.RemoveAll(s => s == null);
                foreach (EventSystem s in s_Systems)
                {
                    if (s.isActiveAndEnabled)
                        return s;
                }
                return new GameObject("EventSystem").AddComponent<EventSystem>();
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (!s_Systems.Contains(this))
                s_Systems.Add(this);
        }

        protected override void OnDisable()
        {
            s_Systems.Remove(this);
            base.OnDisable();
        }

        public bool IsPointerOverGameObject()
        {
            return PointerOverGameObject;
        }
    }
}
