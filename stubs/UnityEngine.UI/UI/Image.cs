// Stand-in for the Unity engine's Image and RawImage (UnityEngine.UI): written from the game's calls.
// They hold what they show (sprite, fill amount, texture); nothing is drawn.
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private bool m_PreserveAspect;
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

        public bool preserveAspect
        {
            get { return m_PreserveAspect; }
            set
            {
                m_PreserveAspect = value;
                SetVerticesDirty();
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

    public class RawImage : MaskableGraphic
    {
        [SerializeField] private Texture m_Texture;

        public Texture texture
        {
            get { return m_Texture; }
            set
            {
                if (m_Texture == value)
                    return;
                m_Texture = value;
                SetVerticesDirty();
                SetMaterialDirty();
            }
        }
    }
}
