// Stand-in for the Unity engine's ScrollRect (UnityEngine.UI): written from the game's calls.
// Nothing is drawn or dragged, so the scroll position is only held as the game sets it, and there is
// no inertia to stop.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour
    {
        /// <summary>1 = top.</summary>
        public float verticalNormalizedPosition { get; set; } = 1f;

        public virtual void StopMovement()
        {
        }
    }
}
