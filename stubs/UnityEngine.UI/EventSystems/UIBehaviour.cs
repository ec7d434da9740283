// Stand-in for the Unity engine's UIBehaviour (UnityEngine.EventSystems): written from the game's calls.
// The base of every UI component: the lifecycle methods as protected virtuals (the engine finds them by
// reflection; an override in a subclass is what runs) and IsActive.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
        protected virtual void OnDestroy() { }

        /// <summary>True while the component is enabled and its object active in the hierarchy.</summary>
        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }
    }
}
