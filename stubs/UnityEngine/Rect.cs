// Stand-in for the Unity engine's Rect (UnityEngine): written from the game's calls.
using System;

namespace UnityEngine
{
    public struct Rect : IEquatable<Rect>
    {
        float m_X, m_Y, m_Width, m_Height;

        public Rect(float x, float y, float width, float height) { m_X = x; m_Y = y; m_Width = width; m_Height = height; }

        public float x { get => m_X; set => m_X = value; }
        public float y { get => m_Y; set => m_Y = value; }
        public float width { get => m_Width; set => m_Width = value; }
        public float height { get => m_Height; set => m_Height = value; }
        public Vector2 size { get => new Vector2(m_Width, m_Height); set { m_Width = value.x; m_Height = value.y; } }

        public float xMin { get => Math.Min(m_X, m_X + m_Width); set { float old = xMax; m_X = value; m_Width = old - m_X; } }
        public float yMin { get => Math.Min(m_Y, m_Y + m_Height); set { float old = yMax; m_Y = value; m_Height = old - m_Y; } }
        public float xMax { get => Math.Max(m_X, m_X + m_Width); set { m_Width = value - m_X; } }
        public float yMax { get => Math.Max(m_Y, m_Y + m_Height); set { m_Height = value - m_Y; } }

        public static bool operator ==(Rect a, Rect b) => a.m_X == b.m_X && a.m_Y == b.m_Y && a.m_Width == b.m_Width && a.m_Height == b.m_Height;
        public static bool operator !=(Rect a, Rect b) => !(a == b);
        /// <summary>
        /// Equals goes through ==, so a rect with a NaN field is not equal to itself here, while
        /// Unity compares the fields with float.Equals, where NaN equals NaN.
        /// </summary>
        public bool Equals(Rect other) => this == other;
        public override bool Equals(object other) => other is Rect r && Equals(r);
        public override int GetHashCode() => m_X.GetHashCode() ^ (m_Width.GetHashCode() << 2) ^ (m_Y.GetHashCode() >> 2) ^ (m_Height.GetHashCode() >> 1);
        public override string ToString() => $"(x:{m_X.ToString("F2", Fmt.Inv)}, y:{m_Y.ToString("F2", Fmt.Inv)}, width:{m_Width.ToString("F2", Fmt.Inv)}, height:{m_Height.ToString("F2", Fmt.Inv)})";
    }
}
