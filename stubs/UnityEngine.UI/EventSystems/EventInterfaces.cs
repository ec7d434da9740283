// Stand-in for the Unity engine's event handler interfaces (UnityEngine.EventSystems): written from the
// game's calls. ExecuteEvents delivers an event to the components of an object that implement them.
namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }

    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData eventData); }
}
