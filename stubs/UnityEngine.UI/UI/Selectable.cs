// Stand-in for the Unity engine's Selectable and Button (UnityEngine.UI): written from the game's calls.
// A Button runs its onClick listeners on a click (IPointerClickHandler) or a submit
// (ISubmitHandler), when it is enabled, its object active in the hierarchy and it is interactable
// (its own flag and every CanvasGroup above it), as a tap on the screen would.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Selectable : UIBehaviour
    {
        [SerializeField] private bool m_Interactable = true;
        [SerializeField] private Graphic m_TargetGraphic;

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        /// <summary>
        /// The target graphic as an Image. When none was set, the Image on the control's own object is
        /// taken (a control in a view has its Image there).
        /// </summary>
        public Image image
        {
            get
            {
                if (m_TargetGraphic == null)
                    m_TargetGraphic = GetComponent<Image>();
                return m_TargetGraphic as Image;
            }
            set { m_TargetGraphic = value; }
        }

        /// <summary>Its own flag, and no CanvasGroup on it or above it turned off interaction.</summary>
        public virtual bool IsInteractable()
        {
            if (!m_Interactable)
                return false;
            for (Transform t = transform; t != null; t = t.parent)
            {
                foreach (CanvasGroup g in t.GetComponents<CanvasGroup>())
                {
                    if (g.enabled && !g.interactable)
                        return false;
                }
            }
            return true;
        }
    }

    public class Button : Selectable, IPointerClickHandler, ISubmitHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick; }
            set { m_OnClick = value; }
        }

        private void Press()
        {
            if (!IsActive() || !IsInteractable())
                return;
            m_OnClick.Invoke();
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            Press();
        }

        public virtual void OnSubmit(BaseEventData eventData)
        {
            Press();
        }
    }
}
