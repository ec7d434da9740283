// Stand-in for the Unity engine's Text (UnityEngine.UI): written from the game's calls (the panels,
// ArtNumText). Holds the text and its settings; TextGenerator lays it out (see TextGenerator.cs for the
// fixed metrics used in place of font files).
using System;

namespace UnityEngine.UI
{
    /// <summary>
    /// Holds a label's text and layout settings and copies them into TextGenerationSettings for
    /// TextGenerator; the dirty calls it makes do nothing here. pixelsPerUnit is only the canvas
    /// scale factor, whereas Unity uses the font's size over fontSize for a non-dynamic font.
    /// GetTextAnchorPivot gives (0.5, 0.5) for MiddleCenter and (0, 1) for every other anchor,
    /// unlike Unity, which maps all nine anchors.
    /// </summary>
    public class Text : MaskableGraphic
    {
        [SerializeField] private Font m_Font;
        [SerializeField] private int m_FontSize = 14;
        [SerializeField] private TextAnchor m_Alignment = TextAnchor.UpperLeft;
        [SerializeField] private float m_LineSpacing = 1f;
        [SerializeField] private bool m_RichText = true;
        [SerializeField] private HorizontalWrapMode m_HorizontalOverflow = HorizontalWrapMode.Wrap;
        [SerializeField] private VerticalWrapMode m_VerticalOverflow = VerticalWrapMode.Truncate;
        [SerializeField] protected string m_Text = string.Empty;

        [NonSerialized] private TextGenerator m_TextCache;

        // Set while a mesh is built, so a font texture rebuild then is not taken for a change of text.
        [NonSerialized] protected bool m_DisableFontTextureRebuiltCallback = false;

        public virtual string text
        {
            get { return m_Text; }
            set
            {
                string v = value ?? string.Empty;
                if (m_Text == v)
                    return;
                m_Text = v;
                SetVerticesDirty();
                SetLayoutDirty();
            }
        }

        public Font font
        {
            get { return m_Font; }
            set
            {
                if (m_Font == value)
                    return;
                m_Font = value;
                SetAllDirty();
            }
        }

        public int fontSize
        {
            get { return m_FontSize; }
            set { m_FontSize = value; SetVerticesDirty(); SetLayoutDirty(); }
        }

        public TextAnchor alignment
        {
            get { return m_Alignment; }
            set { m_Alignment = value; SetVerticesDirty(); SetLayoutDirty(); }
        }

        public float lineSpacing
        {
            get { return m_LineSpacing; }
            set { m_LineSpacing = value; SetVerticesDirty(); SetLayoutDirty(); }
        }

        public bool supportRichText
        {
            get { return m_RichText; }
            set { m_RichText = value; SetVerticesDirty(); SetLayoutDirty(); }
        }

        public HorizontalWrapMode horizontalOverflow
        {
            get { return m_HorizontalOverflow; }
            set { m_HorizontalOverflow = value; SetVerticesDirty(); SetLayoutDirty(); }
        }

        public VerticalWrapMode verticalOverflow
        {
            get { return m_VerticalOverflow; }
            set { m_VerticalOverflow = value; SetVerticesDirty(); SetLayoutDirty(); }
        }

        public TextGenerator cachedTextGenerator
        {
            get { return m_TextCache ?? (m_TextCache = new TextGenerator()); }
        }

        /// <summary>Pixels per UI unit: the canvas's scale factor (1 without a canvas).</summary>
        public float pixelsPerUnit
        {
            get
            {
                Canvas c = canvas;
                return c == null || c.scaleFactor <= 0f ? 1f : c.scaleFactor;
            }
        }

        public TextGenerationSettings GetGenerationSettings(Vector2 extents)
        {
            RectTransform rt = rectTransform;
            TextGenerationSettings settings = new TextGenerationSettings();
            settings.font = font;
            settings.fontSize = fontSize;
            settings.lineSpacing = lineSpacing;
            settings.richText = supportRichText;
            settings.scaleFactor = pixelsPerUnit;
            settings.textAnchor = alignment;
            settings.horizontalOverflow = horizontalOverflow;
            settings.verticalOverflow = verticalOverflow;
            settings.generationExtents = extents;
            settings.pivot = rt != null ? rt.pivot : new Vector2(0.5f, 0.5f);
            return settings;
        }

        public static Vector2 GetTextAnchorPivot(TextAnchor anchor)
        {
            return TextGenerator.AnchorPivot(anchor);
        }
    }
}
