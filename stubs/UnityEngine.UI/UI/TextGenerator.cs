// Stand-in for the Unity engine's TextGenerator, TextGenerationSettings, HorizontalWrapMode and
// VerticalWrapMode (UnityEngine): written from the game's calls (ArtNumText, Text).
// There are no font files, so the generator lays text out with fixed metrics: a glyph is fontSize high;
// it is fontSize wide for CJK and full-width characters and half that for the others; a line is
// fontSize * lineSpacing high. Positions are in pixels (sizes times scaleFactor), relative to the
// rect's pivot, y up. verts holds four vertices per character (top-left, top-right, bottom-right,
// bottom-left; line breaks excepted, rich-text tags removed when richText is on), then one zero-size
// quad at the pen position after the last character, which marks the end of the text and is not drawn.
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    public enum HorizontalWrapMode
    {
        Wrap = 0
    }

    public enum VerticalWrapMode
    {
        Truncate = 0
    }

    public struct TextGenerationSettings
    {
        public Font font;
        public int fontSize;
        public float lineSpacing;
        public bool richText;
        public float scaleFactor;
        public TextAnchor textAnchor;
        public VerticalWrapMode verticalOverflow;
        public HorizontalWrapMode horizontalOverflow;
        public Vector2 generationExtents;
        public Vector2 pivot;
    }

    public sealed class TextGenerator
    {
        private static readonly Regex s_Tags = new Regex("</?(b|i|size|color|material|quad)(=[^>]*)?>");

        private readonly List<UIVertex> m_Verts = new List<UIVertex>();

        public IList<UIVertex> verts
        {
            get { return m_Verts; }
        }

        /// <summary>x: 0 left, 0.5 centre, 1 right; y: 0 lower, 0.5 middle, 1 upper.</summary>
        internal static Vector2 AnchorPivot(TextAnchor anchor)
        {
            return anchor == TextAnchor.MiddleCenter ? new Vector2(0.5f, 0.5f) : new Vector2(0f, 1f);
        }

        private static float Advance(char c, float size)
        {
            bool wide = (c >= '\u2E80' && c <= '\uD7FF') || (c >= '\uF900' && c <= '\uFAFF') || (c >= '\uFF00' && c <= '\uFF60');
            return wide ? size : size * 0.5f;
        }

        private static float Measure(string line, float size)
        {
            float w = 0f;
            foreach (char c in line)
                w += Advance(c, size);
            return w;
        }

        /// <summary>Lays out str; false (and no vertices) without a font.</summary>
        public bool Populate(string str, TextGenerationSettings settings)
        {
            m_Verts.Clear();
            if (settings.font == null)
                return false;

            float scale = settings.scaleFactor > 0f ? settings.scaleFactor : 1f;
            float size = settings.fontSize * scale;
            float lineHeight = size * settings.lineSpacing;
            float width = settings.generationExtents.x * scale;
            float height = settings.generationExtents.y * scale;
            float left = -settings.pivot.x * width;
            float bottom = -settings.pivot.y * height;
            string s = str ?? string.Empty;
            if (settings.richText)
                s = s_Tags.Replace(s, string.Empty);

            // Break into lines: at '\n', and before a character that would pass the right edge when
            // wrapping.
            List<string> lines = new List<string>();
            foreach (string para in s.Replace("\r", string.Empty).Split('\n'))
            {
                int start = 0;
                float w = 0f;
                if (settings.horizontalOverflow == HorizontalWrapMode.Wrap)
                {
                    for (int i = 0; i < para.Length; i++)
                    {
                        float adv = Advance(para[i], size);
                        if (i > start && w + adv > width)
                        {
                            lines.Add(para.Substring(start, i - start));
                            start = i;
                            w = 0f;
                        }
                        w += adv;
                    }
                }
                lines.Add(para.Substring(start));
            }
            // Truncate keeps only the lines that fit the height whole.
            if (settings.verticalOverflow == VerticalWrapMode.Truncate && lineHeight > 0f)
            {
                int fit = Mathf.Max(0, (int)Mathf.Floor(height / lineHeight + 0.0001f));
                if (fit < lines.Count)
                    lines.RemoveRange(fit, lines.Count - fit);
            }
            Vector2 ap = AnchorPivot(settings.textAnchor);
            float top = bottom + height * ap.y + lines.Count * lineHeight * (1f - ap.y);
            float penX = left + width * ap.x;
            float penY = top;
            UIVertex v = new UIVertex();
            for (int li = 0; li < lines.Count; li++)
            {
                string line = lines[li];
                float x = left + width * ap.x - Measure(line, size) * ap.x;
                float yTop = top - li * lineHeight;
                foreach (char c in line)
                {
                    float adv = Advance(c, size);
                    AddQuad(ref v, x, yTop, x + adv, yTop - size);
                    x += adv;
                }
                penX = x;
                penY = yTop;
            }
            AddQuad(ref v, penX, penY, penX, penY);
            return true;
        }

        private void AddQuad(ref UIVertex v, float x0, float y0, float x1, float y1)
        {
            v.position = new Vector3(x0, y0, 0f);
            m_Verts.Add(v);
            v.position = new Vector3(x1, y0, 0f);
            m_Verts.Add(v);
            v.position = new Vector3(x1, y1, 0f);
            m_Verts.Add(v);
            v.position = new Vector3(x0, y1, 0f);
            m_Verts.Add(v);
        }
    }
}
