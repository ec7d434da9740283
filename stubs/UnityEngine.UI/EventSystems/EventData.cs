// Stand-in for the Unity engine's BaseEventData and PointerEventData (UnityEngine.EventSystems): written
// from the game's calls. Plain carriers of what the player's input says (screen positions in pixels).
namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        private readonly EventSystem m_EventSystem;

        public BaseEventData(EventSystem eventSystem)
        {
            m_EventSystem = eventSystem;
        }

        /// <summary>True once a handler has taken the event.</summary>
        public bool used { get; private set; }

        public void Use() { used = true; }

        public void Reset() { used = false; }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton
        {
            Left = 0,
            Right = 1,
            Middle = 2
        }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }

        public int pointerId { get; set; } = -1;
        public Vector2 position { get; set; }
        public Vector2 pressPosition { get; set; }
        public Vector2 delta { get; set; }
        public InputButton button { get; set; } = InputButton.Left;
        public int clickCount { get; set; } = 1;
        public float clickTime { get; set; }
        public bool dragging { get; set; }
    }
}
