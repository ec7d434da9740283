// Stand-in for the Unity engine's Color, Color32 and ColorUtility (UnityEngine): written from the game's calls.
using System;
using System.Globalization;

namespace UnityEngine
{
    public struct Color : IEquatable<Color>
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public Color(float r, float g, float b) : this(r, g, b, 1f) { }

        public static Color white => new Color(1f, 1f, 1f, 1f);

        public static bool operator ==(Color x, Color y) => (Vector4)x == (Vector4)y;
        public static bool operator !=(Color x, Color y) => !(x == y);

        public static implicit operator Vector4(Color c) => new Vector4(c.r, c.g, c.b, c.a);

        public bool Equals(Color other) => r.Equals(other.r) && g.Equals(other.g) && b.Equals(other.b) && a.Equals(other.a);
        public override bool Equals(object other) => other is Color c && Equals(c);
        public override int GetHashCode() => ((Vector4)this).GetHashCode();
        public override string ToString()
        {
            CultureInfo inv = CultureInfo.InvariantCulture;
            return $"RGBA({r.ToString("F3", inv)}, {g.ToString("F3", inv)}, {b.ToString("F3", inv)}, {a.ToString("F3", inv)})";
        }
    }

    public struct Color32
    {
        public byte r;
        public byte g;
        public byte b;
        public byte a;

        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
        public override string ToString() => $"RGBA({r}, {g}, {b}, {a})";
    }

    public static class ColorUtility
    {
        // "#RGB", "#RGBA", "#RRGGBB", "#RRGGBBAA" or one of the engine's colour names.
        public static bool TryParseHtmlString(string htmlString, out Color color)
        {
            color = new Color(0f, 0f, 0f, 1f);
            if (string.IsNullOrEmpty(htmlString)) return false;
            string s = htmlString.Trim();
            if (s[0] != '#')
            {
                string hex = Named(s.ToLowerInvariant());
                if (hex == null) return false;
                s = hex;
            }
            s = s.Substring(1);
            if (s.Length == 3 || s.Length == 4)
            {
                char[] wide = new char[s.Length * 2];
                for (int i = 0; i < s.Length; i++) { wide[2 * i] = s[i]; wide[2 * i + 1] = s[i]; }
                s = new string(wide);
            }
            if (s.Length != 6 && s.Length != 8) return false;
            if (!uint.TryParse(s, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out uint v)) return false;
            if (s.Length == 6) v = (v << 8) | 0xFF;
            color = new Color32((byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v);
            return true;
        }

        static string Named(string name)
        {
            switch (name)
            {
                case "red": return "#FF0000";
                case "cyan": case "aqua": return "#00FFFF";
                case "blue": return "#0000FF";
                case "darkblue": return "#0000A0";
                case "lightblue": return "#ADD8E6";
                case "purple": return "#800080";
                case "yellow": return "#FFFF00";
                case "lime": return "#00FF00";
                case "fuchsia": case "magenta": return "#FF00FF";
                case "white": return "#FFFFFF";
                case "silver": return "#C0C0C0";
                case "grey": case "gray": return "#808080";
                case "black": return "#000000";
                case "orange": return "#FFA500";
                case "brown": return "#A52A2A";
                case "maroon": return "#800000";
                case "green": return "#008000";
                case "olive": return "#808000";
                case "navy": return "#000080";
                case "teal": return "#008080";
                default: return null;
            }
        }
    }
}
