// Stand-in for the Unity engine's Image (UnityEngine.UI): written from the game's calls.
// It holds what it shows (sprite, fill amount); nothing is drawn.
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private float m_FillAmount = 1f;
        [System.NonSerialized] private Sprite m_OverrideSprite;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set
            {
                if (m_Sprite == value)
                    return;
                m_Sprite = value;
                SetAllDirty();
            }
        }

        /// <summary>Shown instead of sprite while set.</summary>
        public Sprite overrideSprite
        {
            get { return m_OverrideSprite != null ? m_OverrideSprite : sprite; }
            set
            {
                m_OverrideSprite = value;
                SetAllDirty();
            }
        }

        /// <summary>How much of a filled image shows, kept between 0 and 1.</summary>
        public float fillAmount
        {
            get { return m_FillAmount; }
            set
            {
                float v = Mathf.Clamp01(value);
                if (m_FillAmount == v)
                    return;
                m_FillAmount = v;
                SetVerticesDirty();
            }
        }

        /// <summary>Sizes the rect to the shown sprite's own size in pixels.</summary>
        public override void SetNativeSize()
        {
            Sprite s = overrideSprite;
            RectTransform rt = rectTransform;
            if (s == null || rt == null)
                return;
            rt.sizeDelta = new Vector2(s.rect.width, s.rect.height);
            SetAllDirty();
        }
    }
}
