// Stand-in for the Unity engine's BaseMeshEffect, Shadow and Outline (UnityEngine.UI): written from the
// game's calls. They hold the effect's colour, distance and useGraphicAlpha (the game colours item names
// by quality through them); nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class BaseMeshEffect : UIBehaviour
    {
        /// <summary>The graphic on the same object whose mesh the effect changes.</summary>
        protected Graphic graphic
        {
            get
            {
                Graphic[] g = GetComponents<Graphic>();
                return g.Length > 0 ? g[0] : null;
            }
        }
    }

    public class Shadow : BaseMeshEffect
    {
        [SerializeField] private Color m_EffectColor = new Color(0f, 0f, 0f, 0.5f);
        [SerializeField] private Vector2 m_EffectDistance = new Vector2(1f, -1f);
        [SerializeField] private bool m_UseGraphicAlpha = true;

        public Color effectColor
        {
            get { return m_EffectColor; }
            set
            {
                m_EffectColor = value;
                Graphic g = graphic;
                if (g != null)
                    g.SetVerticesDirty();
            }
        }

        /// <summary>Offset of the copy, each axis kept within -600..600.</summary>
        public Vector2 effectDistance
        {
            get { return m_EffectDistance; }
            set
            {
                m_EffectDistance = new Vector2(Mathf.Clamp(value.x, -600f, 600f), Mathf.Clamp(value.y, -600f, 600f));
                Graphic g = graphic;
                if (g != null)
                    g.SetVerticesDirty();
            }
        }

        public bool useGraphicAlpha
        {
            get { return m_UseGraphicAlpha; }
            set { m_UseGraphicAlpha = value; }
        }
    }

    public class Outline : Shadow
    {
    }
}
