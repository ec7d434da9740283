// Stand-in for the Unity engine's BaseEventData and PointerEventData (UnityEngine.EventSystems): written
// from the game's calls. Plain carriers of the event: nothing in them is read.
namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }
    }
}
