// Stand-in for the Unity engine's ScrollRect (UnityEngine.UI): written from the game's calls.
// Nothing is drawn or dragged, so the scroll position is held as the normalized position the game and
// the player set (each axis kept between 0 and 1, 1 = top for vertical); a change raises onValueChanged.
// StopMovement ends any inertia (velocity zero).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour
    {
        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2>
        {
        }

        [SerializeField] private RectTransform m_Content;
        [SerializeField] private ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();
        [SerializeField] private Vector2 m_NormalizedPosition = new Vector2(0f, 1f);
        [NonSerialized] private Vector2 m_Velocity;

        public RectTransform content
        {
            get { return m_Content; }
            set { m_Content = value; }
        }

        public ScrollRectEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        public Vector2 velocity
        {
            get { return m_Velocity; }
            set { m_Velocity = value; }
        }

        public Vector2 normalizedPosition
        {
            get { return m_NormalizedPosition; }
            set { SetPosition(value.x, value.y); }
        }

        public float horizontalNormalizedPosition
        {
            get { return m_NormalizedPosition.x; }
            set { SetPosition(value, m_NormalizedPosition.y); }
        }

        public float verticalNormalizedPosition
        {
            get { return m_NormalizedPosition.y; }
            set { SetPosition(m_NormalizedPosition.x, value); }
        }

        private void SetPosition(float x, float y)
        {
            Vector2 p = new Vector2(Mathf.Clamp01(x), Mathf.Clamp01(y));
            if (p == m_NormalizedPosition)
                return;
            m_NormalizedPosition = p;
            m_OnValueChanged.Invoke(p);
        }

        public virtual void StopMovement()
        {
            m_Velocity = Vector2.zero;
        }
    }
}
