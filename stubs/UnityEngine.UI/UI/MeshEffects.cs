// Stand-in for the Unity engine's BaseMeshEffect, Shadow and Outline (UnityEngine.UI): written from the
// game's calls. They hold the effect's colour (the game colours item names by quality through them);
// nothing is drawn.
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
    }

    public class Outline : Shadow
    {
    }
}
